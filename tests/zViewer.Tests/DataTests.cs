// Issue 2: the first tests through code that compiles on its own: world files, frame searches, frustum.
using System;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;
using zViewer.localhost;
using zViewerSample;
using Viewer = zViewerSample.zViewer;

namespace zViewer.Tests
{
	public class DataTests
	{
		[Fact]
		public void Mondo_ScrittoSuFileSiRileggeEUnNumeroMancanteFermaLaLettura()
		{
			Avvio.Cartella(false);
			zWorld w = new zWorld { worldId = "7", worldName = "Prova", worldDescription = "d", worldServer = "localhost", xName = "prova.x", owner = "admin", owner_id = 3, ambient = 90, diffuse = 200, specular = 50, specularsharpness = 20.5f, cx = 1, cy = 10, cz = -50, sx = 100, sy = 200, sz = -100 };
			// toXML saves noname.xml in the current folder.
			new zWorldX(w).toXML();
			zWorld r = new zWorldX("noname.xml").thiss;
			Assert.Equal(new object[] { "7", "Prova", "d", "localhost", "prova.x", "admin", 3L, 90, 200, 50, 20.5f, 1f, 10f, -50f, 100f, 200f, -100f },
				new object[] { r.worldId, r.worldName, r.worldDescription, r.worldServer, r.xName, r.owner, r.owner_id, r.ambient, r.diffuse, r.specular, r.specularsharpness, r.cx, r.cy, r.cz, r.sx, r.sy, r.sz });

			File.WriteAllText("mondo.xml", "<XML><worldId>7</worldId><worldName>Prova</worldName><xName>prova.x</xName></XML>");
			r = new zWorldX("mondo.xml").thiss;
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
		public void Giunzioni_UnBraccioDiDueTrattiRaggiungeIlPunto()
		{
			// Two links of 10 along x from the origin; the solver stops within 0.2 of the point.
			Giunzione a = new Giunzione(Matrix.Identity), b = new Giunzione(Matrix.Translation(10, 0, 0)), c = new Giunzione(Matrix.Translation(10, 0, 0));
			a.attaccaPadre(b, (float)Math.PI);
			b.attaccaPadre(c, (float)Math.PI);
			c.startIK(new Vector3(0, 15, 0));
			Assert.True((c.getEndPointPosition() - new Vector3(0, 15, 0)).Length() < 0.2f, "fine: " + c.getEndPointPosition());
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
