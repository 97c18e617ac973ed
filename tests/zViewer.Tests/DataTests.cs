// Issue 2: the first tests through code that compiles on its own: XML of the lists, world files, frame searches, frustum.
using System;
using System.IO;
using System.Linq;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;
using zViewer.localhost;
using zViewerSample;
using Viewer = zViewerSample.zViewer;

namespace zViewer.Tests
{
	public class DataTests : IDisposable
	{
		// SerialEnrich and zWorldX save noname.xml in the current folder at every element they write.
		readonly string cartella = Path.Combine(Path.GetTempPath(), "zviewer-dati-" + Guid.NewGuid().ToString("N")), prima = Environment.CurrentDirectory;

		public DataTests()
		{
			Directory.CreateDirectory(cartella);
			Environment.CurrentDirectory = cartella;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = prima;
			Directory.Delete(cartella, true);
		}

		[Fact]
		public void ListaOggetti_ScrittaInXmlSiRileggeConITestiSpeciali()
		{
			zObjectInfo a = new zObjectInfo { xID = 4, worldId = 1, xName = "ingresso", Titolo = "Ingresso", SottoTitolo = "<HOME>", Testo = "Sale & scende", Texture = "", Links = "ingresso" };
			zObjectInfo b = new zObjectInfo { xID = 2, worldId = 1, xName = "cassa", Titolo = "Cassa", SottoTitolo = "", Testo = "Una cassa.", Texture = "legno.jpg", Links = "" };
			string xml = new zObjectInfoListX { thiss = new zObjectInfoList { collezione = new object[] { a, b } } }.toXML(false);

			zObjectInfoListX letta = new zObjectInfoListX();
			letta.CreateXML(xml);
			Assert.Equal(new[] { a, b }.Select(Campi), letta.thiss.collezione.Cast<zObjectInfo>().Select(Campi));
		}

		static string Campi(zObjectInfo o) { return string.Join("|", o.xID, o.worldId, o.xName, o.Titolo, o.SottoTitolo, o.Testo, o.Texture, o.Links); }

		[Fact]
		public void ListaInfoPoint_ScrittaInXmlSiRilegge()
		{
			zInfoPoint p = new zInfoPoint { id = 5, worldId = 1, Nome = "Fontana", descrizione = "<b>acqua</b>", urlAnteprima = "f.jpg", xName = "fontana", x = 1.5f, y = -2.25f, z = 30f };
			string xml = new zInfoPointListX { thiss = new zInfoPointList { collezione = new object[] { p, p } } }.toXML(false);

			zInfoPointListX letta = new zInfoPointListX();
			letta.CreateXML(xml);
			Assert.Equal(2, letta.thiss.collezione.Length);
			zInfoPoint q = (zInfoPoint)letta.thiss.collezione[1];
			Assert.Equal(new object[] { 5, 1, "Fontana", "<b>acqua</b>", "f.jpg", "fontana", 1.5f, -2.25f, 30f }, new object[] { q.id, q.worldId, q.Nome, q.descrizione, q.urlAnteprima, q.xName, q.x, q.y, q.z });
		}

		[Fact]
		public void Mondo_ScrittoSuFileSiRileggeComeLaCacheTCache()
		{
			zWorld w = new zWorld { worldId = "7", worldName = "Prova", worldDescription = "d", worldServer = "localhost", xName = "prova.x", owner = "admin", owner_id = 3, ambient = 90, diffuse = 200, specular = 50, specularsharpness = 20.5f, cx = 1, cy = 10, cz = -50, sx = 100, sy = 200, sz = -100 };
			new zWorldX(w).toXML();
			Directory.CreateDirectory("TCache");
			File.Move("noname.xml", "TCache/prova.x.xml");

			zWorld r = new zWorldX("TCache/prova.x.xml").thiss;
			Assert.Equal(new object[] { "7", "Prova", "d", "localhost", "prova.x", "admin", 3L, 90, 200, 50, 20.5f, 1f, 10f, -50f, 100f, 200f, -100f },
				new object[] { r.worldId, r.worldName, r.worldDescription, r.worldServer, r.xName, r.owner, r.owner_id, r.ambient, r.diffuse, r.specular, r.specularsharpness, r.cx, r.cy, r.cz, r.sx, r.sy, r.sz });
		}

		[Fact]
		public void Mondo_UnNumeroMancanteFermaLaLetturaSenzaErrore()
		{
			File.WriteAllText("mondo.xml", "<XML><worldId>7</worldId><worldName>Prova</worldName><xName>prova.x</xName></XML>");
			zWorld r = new zWorldX("mondo.xml").thiss;
			Assert.Equal("7", r.worldId);
			// ambient is the first number read: nothing after it is read, the scene's file name included.
			Assert.Null(r.xName);
			Assert.Null(r.worldName);
		}

		static Viewer.dFrame Nodo(string nome, params Viewer.dFrame[] figli)
		{
			Viewer.dFrame f = new Viewer.dFrame();
			f.Name = nome;
			foreach (Viewer.dFrame c in figli)
				Frame.AppendChild(f, c);
			return f;
		}

		[Fact]
		public void RicercheDeiFrame_IFigliDirettiPrimaDeiSottoalberi()
		{
			Viewer.dFrame profondo = Nodo("x"), vicino = Nodo("x"), a1 = Nodo("a1", profondo), a = Nodo("a", a1), b = Nodo("b", Nodo("b1")), radice = Nodo("radice", a, vicino, b);
			Assert.Same(vicino, Viewer.getFrameByName(radice, "x"));
			Assert.Same(profondo, Viewer.getFrameByName(a, "x"));
			Assert.Equal("b1", Viewer.getFrameByName(radice, "b1").Name);
			Assert.Null(Viewer.getFrameByName(radice, "radice"));
			Assert.Null(Viewer.getFrameByName(radice, "nessuno"));

			Viewer v = new Viewer(new Framework());
			GC.SuppressFinalize(v);
			Assert.Same(a1, v.getFrameParent(radice, profondo));
			Assert.Same(radice, v.getFrameParent(radice, b));
			Assert.Null(v.getFrameParent(radice, radice));
			Assert.Null(v.getFrameParent(radice, Nodo("fuori")));
		}

		[Fact]
		public void Frustum_DentroFuoriEACavalloDiUnPiano()
		{
			// 90 degrees, near 1, far 100, looking along +z from the origin: the left plane is x = -z.
			Matrix vp = Matrix.LookAtLH(new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 1, 0)) * Matrix.PerspectiveFovLH((float)Math.PI / 2, 1, 1, 100);
			Viewer.frustrum f = new Viewer.frustrum(vp, true);
			Assert.True(f.ContainsSphere(new Vector3(0, 0, 10), 0));
			Assert.False(f.ContainsSphere(new Vector3(0, 0, -5), 1));
			Assert.False(f.ContainsSphere(new Vector3(0, 0, 150), 10));
			// The centre is 1.41 outside the left plane: a radius of 1 leaves the sphere out, 2 makes it straddle.
			Assert.False(f.ContainsSphere(new Vector3(-12, 0, 10), 1));
			Assert.True(f.ContainsSphere(new Vector3(-12, 0, 10), 2));
		}
	}
}
