// Plain stand-in for the world server: SOAP calls of Service1 at /Service1.asmx, files of the media folder at /media/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using zViewer.localhost;

namespace WorldServer
{
	class Program
	{
		const string SOAP = "http://schemas.xmlsoap.org/soap/envelope/", NS = "http://tempuri.org/";
		static Mondo mondo;
		static string media;
		static Dictionary<string, XmlSerializer[]> serializzatori = new Dictionary<string, XmlSerializer[]>();

		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
			media = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../media"));
			mondo = new Mondo(Path.Combine(media, "world.xml"));
			HttpListener l = new HttpListener();
			l.Prefixes.Add("http://localhost:" + port + "/");
			l.Start();
			Console.WriteLine("WorldServer on http://localhost:" + port + "/ media " + media);
			while (true)
			{
				HttpListenerContext c = l.GetContext();
				try
				{
					string path = Uri.UnescapeDataString(c.Request.Url.AbsolutePath);
					// Calls are told apart by the first element inside the SOAP body, whatever the
					// SOAPAction header says, unlike ASP.NET .asmx services, which route by that
					// header by default.
					if (path.EndsWith("/Service1.asmx", StringComparison.OrdinalIgnoreCase))
						Soap(c);
					else if (path.StartsWith("/media/") && c.Request.HttpMethod == "POST")
						Upload(c);
					else if (path.StartsWith("/media/") && File.Exists(Path.Combine(media, Path.GetFileName(path))))
						Rispondi(c, 200, "application/octet-stream", File.ReadAllBytes(Path.Combine(media, Path.GetFileName(path))));
					else
						Rispondi(c, 404, "text/plain", Encoding.ASCII.GetBytes("not found"));
				}
				catch (Exception e)
				{
					Console.WriteLine(e);
					try { Rispondi(c, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch { }
				}
			}
		}

		static void Rispondi(HttpListenerContext c, int status, string tipo, byte[] dati)
		{
			c.Response.StatusCode = status;
			c.Response.ContentType = tipo;
			c.Response.ContentLength64 = dati.Length;
			c.Response.OutputStream.Write(dati, 0, dati.Length);
			c.Response.Close();
		}

		// Request and response serializers built like the proxy's: wrapped literal members of the Service1 method.
		static XmlSerializer[] Serializzatori(string nome)
		{
			if (!serializzatori.ContainsKey(nome))
			{
				MethodInfo m = typeof(Service1).GetMethod(nome);
				XmlReflectionImporter imp = new XmlReflectionImporter(NS);
				imp.IncludeTypes(typeof(Service1));
				XmlReflectionMember[] richiesta = m.GetParameters().Select(p => new XmlReflectionMember { MemberName = p.Name, MemberType = p.ParameterType }).ToArray();
				XmlReflectionMember[] risposta = m.ReturnType == typeof(void) ? new XmlReflectionMember[0]
					: new[] { new XmlReflectionMember { MemberName = nome + "Result", MemberType = m.ReturnType } };
				serializzatori[nome] = XmlSerializer.FromMappings(new XmlMapping[] {
					imp.ImportMembersMapping(nome, NS, richiesta, true), imp.ImportMembersMapping(nome + "Response", NS, risposta, true) });
			}
			return serializzatori[nome];
		}

		static void Soap(HttpListenerContext c)
		{
			MemoryStream uscita = new MemoryStream();
			int status = 200;
			using (XmlWriter w = XmlWriter.Create(uscita, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
			{
				w.WriteStartElement("soap", "Envelope", SOAP);
				w.WriteStartElement("soap", "Body", SOAP);
				try
				{
					XmlReader r = XmlReader.Create(c.Request.InputStream);
					r.ReadToFollowing("Body", SOAP);
					r.Read();
					r.MoveToContent();
					string nome = r.LocalName;
					XmlSerializer[] s = Serializzatori(nome);
					object[] argomenti = (object[])s[0].Deserialize(r);
					object esito = typeof(Mondo).GetMethod(nome).Invoke(mondo, argomenti);
					s[1].Serialize(w, typeof(Service1).GetMethod(nome).ReturnType == typeof(void) ? new object[0] : new[] { esito });
				}
				catch (Exception e)
				{
					Console.WriteLine(e);
					status = 500;
					w.WriteStartElement("soap", "Fault", SOAP);
					w.WriteElementString("faultcode", "soap:Server");
					w.WriteElementString("faultstring", (e.InnerException ?? e).Message);
					w.WriteEndElement();
				}
				w.WriteEndElement();
				w.WriteEndElement();
			}
			Rispondi(c, status, "text/xml; charset=utf-8", uscita.ToArray());
		}

		// WebClient.UploadFile posts multipart/form-data: the file part's filename names the file kept in the media folder.
		static void Upload(HttpListenerContext c)
		{
			MemoryStream m = new MemoryStream();
			c.Request.InputStream.CopyTo(m);
			byte[] b = m.ToArray();
			string testo = Encoding.GetEncoding(28591).GetString(b);
			string confine = "--" + c.Request.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1].Trim('"');
			int inizio = testo.IndexOf("\r\n\r\n") + 4;
			string intestazione = testo.Substring(0, inizio);
			int f = intestazione.IndexOf("filename=\"") + 10;
			string nome = Path.GetFileName(intestazione.Substring(f, intestazione.IndexOf('"', f) - f).Replace('\\', '/'));
			int fine = testo.IndexOf("\r\n" + confine, inizio);
			using (FileStream fs = File.Create(Path.Combine(media, nome)))
				fs.Write(b, inizio, fine - inizio);
			Rispondi(c, 200, "text/plain", Encoding.ASCII.GetBytes("OK " + nome));
		}
	}
}
