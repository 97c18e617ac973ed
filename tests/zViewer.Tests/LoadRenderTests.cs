// Issue 8: the sample scene loaded by caricaScena, the frame transforms, the Octree and a render pass.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;
using zViewerSample;
using Viewer = zViewerSample.zViewer;

namespace zViewer.Tests
{
	[Collection("server")]
	public class LoadRenderTests
	{
		static Framework fw;
		static readonly Viewer v = Avvio.Avvia(out fw);
		readonly Viewer.dFrame radice = (Viewer.dFrame)Viewer.ar.FrameHierarchy;
		readonly WorldServerFixture server;

		public LoadRenderTests(WorldServerFixture f) { server = f; }

		Viewer.dFrame Figlio(string nome)
		{
			for (Frame f = radice.FrameFirstChild; f != null; f = f.FrameSibling)
				if (f.Name == nome)
					return (Viewer.dFrame)f;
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

			Viewer.MeshContainerDerived cassa = Figlio("cassa").GetMeshContainer;
			Assert.Equal(12, cassa.MeshData.Mesh.NumberFaces);
			Assert.Equal("legno.jpg", cassa.GetMaterials()[0].TextureFilename);
			Assert.Same(v.al, cassa.GerarchiaBase);
			Assert.True(cassa.raggio > 0);

			Assert.True(Figlio("collisioni").GetMeshContainer.isCollision);
			Assert.Same(Figlio("collisioni").MeshContainer.MeshData.Mesh, v.collMesh);
			Assert.True(Figlio("OMBRE").GetMeshContainer.isOmbre);
			Assert.Same(Figlio("OMBRE").MeshContainer.MeshData.Mesh, v.al.shadowMesh);
			Assert.False(cassa.isCollision || cassa.isOmbre);

			// Every texture of the scene went through the background loading: none is left marked as loading.
			for (int i = 0; i < 100 && v.al.SharedLoadingTextures.Count > 0; i++)
				System.Threading.Thread.Sleep(50);
			Assert.Empty(v.al.SharedLoadingTextures);
		}

		// What f gives, once it has ended within ten seconds.
		static T Entro<T>(Func<T> f)
		{
			T r = default(T);
			Thread t = new Thread(() => r = f()) { IsBackground = true };
			t.Start();
			Assert.True(t.Join(10000), "il caricamento non finisce");
			return r;
		}

		[Fact]
		public void TextureIllegibiliOAssenti_IlCaricamentoFinisceSenza_SenzaImpostazioneWebDaFile()
		{
			Avvio.Cartella(false);
			File.WriteAllText("TCache/rotta.jpg", "non un'immagine");
			File.WriteAllText(Path.Combine(server.Media, "guasta.jpg"), "non un'immagine");
			File.Copy(Path.Combine(Avvio.Media, "legno.jpg"), "legno.jpg");
			Viewer.MeshContainerDerived cassa = Figlio("cassa").GetMeshContainer;
			Func<string, Texture> carica = nome => cassa.OBSOLETOcaricaTexture(nome, new Texture[1], new ExtendedMaterial[1], new bool[1], 0, fw.Device);
			NameValueCollection impostazioni = ConfigurationManager.AppSettings;
			PropertyInfo solaLettura = typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance);
			solaLettura.SetValue(impostazioni, false);
			string web = impostazioni["web"];
			try
			{
				// Without the "web" setting the texture is read from the current folder.
				impostazioni.Remove("web");
				Assert.NotNull(carica("legno.jpg"));
				// From the cache or the media server, a file that is no image or is missing gives no texture.
				impostazioni["web"] = "true";
				foreach (string nome in new[] { "rotta.jpg", "guasta.jpg", "assente.jpg" })
					Assert.Null(Entro(() => carica(nome)));
				// So for the single mesh's texture ("Carica X"), with the error in the chat text.
				ExtendedMaterial m = new ExtendedMaterial();
				m.TextureFilename = "guasta.jpg";
				((ExtendedMaterial[][])Avvio.Campo(v, "materials"))[0] = new[] { m };
				Avvio.Imposta(v, "meshcaricate", 1);
				Entro(() => Avvio.Chiama(v, "textureLoad"));
				Assert.Null(((Texture[][])Avvio.Campo(v, "meshTextures"))[0][0]);
				Assert.Contains("Errore caricamento textures", (string)Avvio.Campo(v, "chatText"));
			}
			finally
			{
				Avvio.Imposta(v, "meshcaricate", 0);
				impostazioni["web"] = web;
				solaLettura.SetValue(impostazioni, true);
			}
		}

		[Fact]
		public void GetFrameTransform_CombinaFiglioEPadre()
		{
			Viewer.dFrame padre = new Viewer.dFrame(), figlio = new Viewer.dFrame();
			padre.Name = "padre";
			padre.TransformationMatrix = Matrix.RotationY(1.0f) * Matrix.Translation(10, 0, 0);
			figlio.Name = "x3ds_figlio";
			figlio.TransformationMatrix = Matrix.Translation(0, 0, 5);
			Frame.AppendChild(padre, figlio);
			int livello = 0, contati = 0;
			Matrix m;
			v.getFrameTransform("figlio", padre, Matrix.Scaling(2, 2, 2), ref livello, ref contati, out m);
			Vector3 atteso = Vector3.TransformCoordinate(Vector3.TransformCoordinate(new Vector3(0, 0, 5), padre.TransformationMatrix), Matrix.Scaling(2, 2, 2));
			Assert.True((Vector3.TransformCoordinate(new Vector3(), m) - atteso).Length() < 1e-4f);

			// A name that is not there gives the identity.
			v.getFrameTransform("nessuno", padre, Matrix.Scaling(2, 2, 2), ref livello, ref contati, out m);
			Assert.Equal(Matrix.Identity, m);
		}

		[Fact]
		public void Octree_DaLoStessoColpoDiIntersectDelMesh()
		{
			Mesh coll = v.collMesh;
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
				Assert.Equal(new[] { b.FaceIndex, b.Dist, b.U, b.V }, new[] { a.FaceIndex, a.Dist, a.U, a.V });
				if (ha)
					colpi++;
			}
			Assert.True(colpi > 20);
		}

		[Fact]
		public void MioMondo_UnaScatolaPerCartellaDiC()
		{
			// Under Mono the drive C: that "my world" reads is the folder C: in the current folder.
			Avvio.Cartella(false);
			System.IO.Directory.CreateDirectory("C:/foto/sotto");
			System.IO.Directory.CreateDirectory("C:/vuota");
			System.IO.File.Copy(System.IO.Path.Combine(Avvio.Media, "legno.jpg"), "C:/foto/sotto/legno.jpg");
			v.windowform_onMyWorld(v.windowform, EventArgs.Empty);
			cartella[] cartelle = (cartella[])v.cartelle.ToArray(typeof(cartella));
			// The render pass draws each box, the last one at its position, with its name as label.
			v.OnFrameRender(fw.Device, 2.0, 0.02f);
			v.cartelle = null;
			Matrix mondo = fw.Device.Transform.World;
			Assert.Equal(cartelle.Last().posizione, new Vector3(mondo.M41, mondo.M42, mondo.M43));
			Assert.Equal(cartelle.Last().nome, cartelle.Last().label);
			Assert.Equal(new[] { "foto", "vuota" }, Array.ConvertAll(cartelle, c => c.nome).OrderBy(n => n));
			// A folder shows the first picture found below it; one without pictures has no texture.
			Assert.NotNull(Array.Find(cartelle, c => c.nome == "foto").meshTextures[0]);
			Assert.Null(Array.Find(cartelle, c => c.nome == "vuota").meshTextures[0]);
		}

		[Fact]
		public void OnFrameRender_DisegnaLaScenaNelleListeELeMappeNelPannello()
		{
			Device d = fw.Device;
			Figlio("colonna").selected = true;
			v.FPcamera.SetViewParameters(new Vector3(0, 10, -150), new Vector3(0, 10, 0));
			try
			{
				v.OnFrameRender(d, 1.0, 0.02f);
				Assert.Contains(v.listaRenderStandard.ToArray(), r => ((Viewer.rendernode)r).myFrame == Figlio("cassa"));
				Assert.Contains(v.listaRenderStandard.ToArray(), r => ((Viewer.rendernode)r).evid);
				// With sphere and cube mapping on, the maps are made, drawn and shown in the settings panel.
				LoadXF.sphereMapping = Viewer.cubeMapping = true;
				Avvio.Imposta(v, "dd_visible", true);
				v.OnFrameRender(d, 1.05, 0.02f);
				Assert.NotNull(Viewer.cubeMap);
				Assert.Same(v.sphereMap, Viewer.allH.sphereTexture);
				Assert.NotNull(((LoadXF)Avvio.Campo(v, "dd")).TexturePreview.Image);
				// Looking away from the scene nothing is in the lists.
				v.FPcamera.SetViewParameters(new Vector3(0, 10, -150), new Vector3(0, 10, -300));
				v.OnFrameRender(d, 1.1, 0.02f);
				Assert.Empty(v.listaRenderStandard);
				// Meshes with alpha are drawn far to near: the column, farther from this eye, before the box.
				Figlio("cassa").GetMeshContainer.isAlpha = Figlio("colonna").GetMeshContainer.isAlpha = true;
				v.FPcamera.SetViewParameters(new Vector3(-30, 10, -150), new Vector3(-30, 10, 0));
				v.OnFrameRender(d, 1.15, 0.02f);
				Assert.Equal(new[] { "colonna", "cassa" }, v.listaRenderAlpha.Cast<Viewer.rendernode>().Select(r => r.myFrame.Name));
			}
			finally
			{
				Figlio("cassa").GetMeshContainer.isAlpha = Figlio("colonna").GetMeshContainer.isAlpha = false;
				LoadXF.sphereMapping = Viewer.cubeMapping = false;
				Viewer.cubeMap = null;
				Viewer.allH.sphereTexture = null;
				Avvio.Imposta(v, "dd_visible", false);
				Figlio("colonna").selected = false;
			}
		}
	}
}
