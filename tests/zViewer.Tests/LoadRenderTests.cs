using System;
using System.IO;
using System.Reflection;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;
using zViewerSample;

namespace zViewer.Tests
{
	// Loading the sample scene with caricaScena, the frame transforms, the Octree and a render pass (issue 8).
	public class LoadRenderTests : IClassFixture<LoadRenderTests.Scena>
	{
		// The viewer as InitializeApplication leaves it (without its dialogs), then caricaScena on sample.x in a temp folder.
		public class Scena : IDisposable
		{
			public readonly zViewerSample.zViewer v;
			public readonly Device device;
			readonly string cartella = Path.Combine(Path.GetTempPath(), "zviewer-scena-" + Guid.NewGuid().ToString("N"));
			readonly string prima = Environment.CurrentDirectory;
			readonly localhost.zWorld mondo = zViewerSample.zViewer.mondi.selectedWorld;

			public Scena()
			{
				string media = Path.Combine(WorldServerFixture.Repo, "stubs/WorldServer/media");
				Directory.CreateDirectory(cartella);
				foreach (string f in new string[] { "sample.x", "curs3.x", "zViewer.fx" })
					File.Copy(Path.Combine(media, f), Path.Combine(cartella, f));
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vjslib.dll"), Path.Combine(cartella, "vjslib.dll"));
				Environment.CurrentDirectory = cartella;

				Framework fw = new Framework();
				fw.CreateDevice(0, true, 640, 480, null);
				device = fw.Device;
				v = new zViewerSample.zViewer(fw);
				v.windowform = new zViewerMain();
				zViewerSample.zViewer.mondi.selectedWorld = new localhost.zWorld() { xName = "sample.x", worldId = "1", worldName = "Sample" };
				zViewerSample.zViewer.ar = new AnimationRootFrame();
				v.listaObjectInfo = new localhost.zObjectInfoList() { collezione = new object[0] };
				v.listaPercorsi = new object[0];
				Campo("infopoints").SetValue(v, new Info3D[0]);
				DirectionWidget[] luci = (DirectionWidget[])Campo("lightControl").GetValue(v);
				for (int i = 0; i < luci.Length; i++)
					luci[i] = new DirectionWidget();
				typeof(zViewerSample.zViewer).GetMethod("caricaScena", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(v, null);
			}

			public static FieldInfo Campo(string nome)
			{
				return typeof(zViewerSample.zViewer).GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance);
			}

			public void Dispose()
			{
				Environment.CurrentDirectory = prima;
				zViewerSample.zViewer.ar = null;
				zViewerSample.zViewer.s = null;
				zViewerSample.zViewer.mondi.selectedWorld = mondo;
				try { Directory.Delete(cartella, true); } catch (IOException) { }
			}
		}

		readonly Scena scena;
		readonly zViewerSample.zViewer.dFrame radice;

		public LoadRenderTests(Scena s)
		{
			scena = s;
			radice = (zViewerSample.zViewer.dFrame)zViewerSample.zViewer.ar.FrameHierarchy;
		}

		zViewerSample.zViewer.dFrame Figlio(string nome)
		{
			for (Frame f = radice.FrameFirstChild; f != null; f = f.FrameSibling)
				if (f.Name == nome)
					return (zViewerSample.zViewer.dFrame)f;
			return null;
		}

		[Fact]
		public void CaricaScena_CostruisceLaGerarchiaConCollisioniEOmbre()
		{
			Assert.Equal("scena", radice.Name);
			string nomi = "";
			for (Frame f = radice.FrameFirstChild; f != null; f = f.FrameSibling)
				nomi += f.Name + " ";
			Assert.Equal("pavimento cassa colonna ingresso OMBRE collisioni ", nomi);
			// WorldIds follow the loading order: the object infos of the world name the box as 2.
			Assert.Equal(2, Figlio("cassa").WorldId);

			zViewerSample.zViewer.MeshContainerDerived cassa = Figlio("cassa").GetMeshContainer;
			Assert.Equal(12, cassa.MeshData.Mesh.NumberFaces);
			Assert.Equal("legno.jpg", cassa.GetMaterials()[0].TextureFilename);
			Assert.Same(scena.v.al, cassa.GerarchiaBase);
			Assert.True(cassa.raggio > 0);

			Assert.True(Figlio("collisioni").GetMeshContainer.isCollision);
			Assert.Same(Figlio("collisioni").MeshContainer.MeshData.Mesh, scena.v.collMesh);
			Assert.True(Figlio("OMBRE").GetMeshContainer.isOmbre);
			Assert.Same(Figlio("OMBRE").MeshContainer.MeshData.Mesh, scena.v.al.shadowMesh);
			Assert.False(cassa.isCollision || cassa.isOmbre);

			// Every texture of the scene went through the background loading: none is left marked as loading.
			for (int i = 0; i < 100 && scena.v.al.SharedLoadingTextures.Count > 0; i++)
				System.Threading.Thread.Sleep(50);
			Assert.Empty(scena.v.al.SharedLoadingTextures);
		}

		[Fact]
		public void GetFrameTransform_CombinaFiglioEPadre()
		{
			zViewerSample.zViewer.dFrame padre = new zViewerSample.zViewer.dFrame(), figlio = new zViewerSample.zViewer.dFrame();
			padre.Name = "padre";
			padre.TransformationMatrix = Matrix.RotationY(1.0f) * Matrix.Translation(10, 0, 0);
			figlio.Name = "x3ds_figlio";
			figlio.TransformationMatrix = Matrix.Translation(0, 0, 5);
			Frame.AppendChild(padre, figlio);
			int livello = 0, contati = 0;
			Matrix m;
			scena.v.getFrameTransform("figlio", padre, Matrix.Scaling(2, 2, 2), ref livello, ref contati, out m);

			Vector3 p = Vector3.TransformCoordinate(new Vector3(0, 0, 0), m);
			Vector3 atteso = Vector3.TransformCoordinate(Vector3.TransformCoordinate(new Vector3(0, 0, 5), padre.TransformationMatrix), Matrix.Scaling(2, 2, 2));
			Assert.True((p - atteso).Length() < 1e-4f);

			// A name that is not there gives the identity.
			scena.v.getFrameTransform("nessuno", padre, Matrix.Scaling(2, 2, 2), ref livello, ref contati, out m);
			Assert.Equal(Matrix.Identity.M11, m.M11);
			Assert.Equal(0f, m.M41);
		}

		[Fact]
		public void Octree_DaLoStessoColpoDiIntersectDelMesh()
		{
			Mesh coll = scena.v.collMesh;
			welneTro.Octree albero = new welneTro.Octree();
			int avanzamento = 0;
			albero.OnTriangleOp += delegate(object o, int tri) { avanzamento = tri; };
			albero.costruisci(coll);
			Assert.Equal(coll.NumberFaces, albero.currentTriangleSetNumber);
			Assert.Equal(coll.NumberFaces, avanzamento);

			Random r = new Random(8);
			int colpi = 0;
			for (int i = 0; i < 200; i++)
			{
				Vector3 o = new Vector3(r.Next(-120, 120), r.Next(-5, 60), r.Next(-120, 120));
				Vector3 d = new Vector3((float)r.NextDouble() - 0.5f, (float)r.NextDouble() - 0.5f, (float)r.NextDouble() - 0.5f);
				IntersectInformation a, b;
				bool ha = albero.Intersect(coll, o, d, out a), hb = coll.Intersect(o, d, out b);
				Assert.Equal(hb, ha);
				Assert.Equal(b.FaceIndex, a.FaceIndex);
				Assert.Equal(b.Dist, a.Dist);
				Assert.Equal(b.U, a.U);
				Assert.Equal(b.V, a.V);
				if (ha)
					colpi++;
			}
			Assert.True(colpi > 20);
		}

		[Fact]
		public void OnFrameRender_DisegnaLaScenaNelleListe()
		{
			Device d = scena.device;
			Scena.Campo("curs").SetValue(scena.v, new cursore3D(d, Effect.FromFile(d, "zViewer.fx", null, null, ShaderFlags.None, null)));
			scena.v.cartelle = new System.Collections.ArrayList() { new cartella() };
			Figlio("colonna").selected = true;
			scena.v.FPcamera.SetViewParameters(new Vector3(0, 10, -150), new Vector3(0, 10, 0));
			scena.v.FPcamera.SetProjectionParameters((float)Math.PI / 4, 1.3f, 0.1f, 1000f);
			try
			{
				scena.v.OnFrameRender(d, 1.0, 0.02f);
				Assert.Contains(scena.v.listaRenderStandard.ToArray(), r => ((zViewerSample.zViewer.rendernode)r).myFrame == Figlio("cassa"));
				Assert.Contains(scena.v.listaRenderStandard.ToArray(), r => ((zViewerSample.zViewer.rendernode)r).evid);
				// With sphere and cube mapping on, the maps are made, drawn and shown in the settings panel; the text is drawn.
				Scena.Campo("dd").SetValue(scena.v, new LoadXF());
				Scena.Campo("dd_visible").SetValue(scena.v, true);
				Scena.Campo("statsFont").SetValue(scena.v, new Microsoft.DirectX.Direct3D.Font(d, new System.Drawing.Font("Tahoma", 12)));
				Scena.Campo("textSprite").SetValue(scena.v, new Sprite(d));
				LoadXF.sphereMapping = zViewerSample.zViewer.cubeMapping = true;
				scena.v.OnFrameRender(d, 1.05, 0.02f);
				Assert.NotNull(zViewerSample.zViewer.cubeMap);
				Assert.Same(scena.v.sphereMap, zViewerSample.zViewer.allH.sphereTexture);
				Assert.NotNull(((LoadXF)Scena.Campo("dd").GetValue(scena.v)).TexturePreview.Image);
				// Looking away from the scene nothing is in the lists.
				scena.v.FPcamera.SetViewParameters(new Vector3(0, 10, -150), new Vector3(0, 10, -300));
				scena.v.OnFrameRender(d, 1.1, 0.02f);
				Assert.Empty(scena.v.listaRenderStandard);
			}
			finally
			{
				LoadXF.sphereMapping = zViewerSample.zViewer.cubeMapping = false;
				zViewerSample.zViewer.cubeMap = null;
				zViewerSample.zViewer.allH.sphereTexture = null;
				Scena.Campo("dd").SetValue(scena.v, null);
				Figlio("colonna").selected = false;
				scena.v.cartelle = null;
				Scena.Campo("curs").SetValue(scena.v, null);
			}
		}
	}
}
