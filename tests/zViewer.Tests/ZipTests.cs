// Issue 6: scenes zipped as .xz: decompressFile over the vjslib stand-in, and POST_SCENA's zip of the scene uploaded.
using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;
using zViewerSample;
using Viewer = zViewerSample.zViewer;

namespace zViewer.Tests
{
	[Collection("server")]
	public class ZipTests
	{
		readonly WorldServerFixture server;

		public ZipTests(WorldServerFixture f) { server = f; }

		[Fact]
		public void DecompressFileMetteLaXColNomeDatoELAltroInTCacheMaNienteFuori()
		{
			Avvio.Cartella(false);
			File.Copy(Path.Combine(Avvio.Media, "sample.xz"), "scena.xz");
			using (ZipArchive z = ZipFile.Open("scena.xz", ZipArchiveMode.Update))
			using (StreamWriter w = new StreamWriter(z.CreateEntry("../fuori.jpg").Open()))
				w.Write("fuori");
			Viewer v = new Viewer(new Framework());
			GC.SuppressFinalize(v);

			Avvio.Chiama(v, "decompressFile", "scena.xz", "null.x");

			Assert.Equal(File.ReadAllBytes(Path.Combine(Avvio.Media, "sample.x")), File.ReadAllBytes("null.x"));
			foreach (string t in new[] { "legno.jpg", "pavimento.jpg", "pietra.jpg" })
				Assert.Equal(File.ReadAllBytes(Path.Combine(Avvio.Media, t)), File.ReadAllBytes(Path.Combine("TCache", t)));
			Assert.False(File.Exists("fuori.jpg"));
			// The J# libraries missing beside vjslib.dll come from the media server.
			Assert.True(File.Exists("vjscor.dll") && File.Exists("vjsnativ.dll"));
			// One that the server lacks is not written (the error shown is answered).
			using (Avvio.Utente(f => true))
				v.downloadfile("assente.dll");
			Assert.False(File.Exists("assente.dll"));
		}

		[Fact]
		public void PostScenaCaricaSulServerLoZipDellaScenaEDelleTextureCheSiRiscompatta()
		{
			Framework fw;
			Viewer v = Avvio.Avvia(out fw);
			for (int i = 0; i < 100 && v.al.SharedTextures.Count < 3; i++)
				System.Threading.Thread.Sleep(50);
			// The textures also where the scene's .xz left them, one with its low resolution copy.
			foreach (string t in new[] { "legno.jpg", "pavimento.jpg", "pietra.jpg", "0/legno.jpg" })
				File.Copy(Path.GetFileName(t), Path.Combine("TCache", t));
			// A world named by an earlier published zip is published again under today's date.
			Viewer.mondi.selectedWorld.worldName = @"C:\mondi\01-02-2003Sample.xz";
			using (Avvio.Utente(f => true))
				v.POST_SCENA();

			string zip = DateTime.Today.ToShortDateString().Replace("/", "-") + "Sample.xz";
			using (ZipArchive z = ZipFile.OpenRead(zip))
				Assert.Equal(new[] { "0/legno.jpg", "legno.jpg", "pavimento.jpg", "pietra.jpg", "tmpo.x" }, z.Entries.Select(e => e.FullName).OrderBy(n => n));
			Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(Path.Combine(server.Media, zip)));
			Directory.Delete("TCache", true);
			Directory.CreateDirectory("TCache/0");
			Avvio.Chiama(v, "decompressFile", zip, "di nuovo.x");
			Assert.Equal(File.ReadAllBytes("tmpo.x"), File.ReadAllBytes("di nuovo.x"));
			Assert.Equal(File.ReadAllBytes("legno.jpg"), File.ReadAllBytes("TCache/0/legno.jpg"));
			Assert.Equal(File.ReadAllBytes("pietra.jpg"), File.ReadAllBytes("TCache/pietra.jpg"));
		}

		[Fact]
		public void WebUtil_LUploadPortaICampiLeRisposteSiChiudonoLaRicezioneFinisceAllaChiusura()
		{
			Avvio.Cartella(false);
			File.WriteAllText("scena.xz", "zip");
			// The upload carries the fields of the form along with the file.
			TcpListener libera = new TcpListener(IPAddress.Loopback, 0);
			libera.Start();
			string url = "http://localhost:" + ((IPEndPoint)libera.LocalEndpoint).Port + "/";
			libera.Stop();
			using (HttpListener ascolto = new HttpListener())
			{
				ascolto.Prefixes.Add(url);
				ascolto.Start();
				new Thread(() => WebUtil.UploadFile(url + "upload.cgi", "scena.xz")) { IsBackground = true }.Start();
				HttpListenerContext c = ascolto.GetContext();
				Assert.Equal(new[] { "vai", "xz" }, new[] { c.Request.QueryString["dowork"], c.Request.QueryString["tipologia"] });
				c.Response.Close();
			}

			// Every httpget closes its response, so more of them than a server's connections go through.
			Thread letture = new Thread(() => { for (int i = 0; i < 4; i++) WebUtil.httpget(ConfigurationManager.AppSettings["mediaURL"] + "version.txt"); }) { IsBackground = true };
			letture.Start();
			Assert.True(letture.Join(10000));

			// The receiving thread ends when the server closes the connection after its reply.
			TcpListener remoto = new TcpListener(IPAddress.Loopback, 0);
			remoto.Start();
			TcpClient client = new TcpClient();
			client.Connect(IPAddress.Loopback, ((IPEndPoint)remoto.LocalEndpoint).Port);
			using (TcpClient altro = remoto.AcceptTcpClient())
				altro.GetStream().Write(new byte[] { 99, 105, 97, 111 }, 0, 4);
			remoto.Stop();
			Thread ricezione = new Thread(new WebUtil().receivethreadtcp) { IsBackground = true };
			ricezione.Start(client);
			Assert.True(ricezione.Join(10000));
		}
	}
}
