// Issue 10: info points, object information, frame editor, weld/simplify, materials, added models, scene saving.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;
using zViewer.localhost;
using zViewerSample;
using Viewer = zViewerSample.zViewer;

namespace zViewer.Tests
{
	[Collection("server")]
	public class EditingTests : IDisposable
	{
		static Viewer v;
		static Framework fw;
		static string dir;
		readonly string cwd = Environment.CurrentDirectory;

		public EditingTests(WorldServerFixture server)
		{
			if (v == null)
				Avvia(server);
			Environment.CurrentDirectory = dir;
			Viewer.sample = v;
		}

		public void Dispose() { Environment.CurrentDirectory = cwd; }

		static object Campo(string nome) { return typeof(Viewer).GetField(nome, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(v); }
		static void Imposta(string nome, object valore) { typeof(Viewer).GetField(nome, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(v, valore); }
		static object Chiama(string nome, params object[] a) { return typeof(Viewer).GetMethod(nome, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(v, a); }
		static T Aperta<T>() where T : Form { return Application.OpenForms.OfType<T>().Last(); }

		// The server's sample world, started as Main does after InitializeApplication's dialogs (their settings set here).
		static void Avvia(WorldServerFixture server)
		{
			dir = Path.Combine(Path.GetTempPath(), "zviewer-edit-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "TCache"));
			AppDomain.CurrentDomain.ProcessExit += delegate { Directory.Delete(dir, true); };
			foreach (string f in Directory.GetFiles(server.Media))
				if (!f.EndsWith(".xz"))
					File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vjslib.dll"), Path.Combine(dir, "vjslib.dll"));
			Environment.CurrentDirectory = dir;
			Viewer.mondi.selectedWorld = new zWorld { worldId = "1", xName = "sample.x", worldName = "Sample" };
			fw = new Framework();
			v = new Viewer(fw);
			Imposta("myMesh", new Mesh[50]);
			Imposta("nmat", new int[50]);
			Imposta("meshTextures", new Texture[50][]);
			Imposta("meshTexturesLoaded", new bool[50][]);
			Imposta("meshTexturesNames", new string[50][]);
			Imposta("materials", new ExtendedMaterial[50][]);
			Imposta("adj", new GraphicsStream[50]);
			DirectionWidget[] luci = (DirectionWidget[])Campo("lightControl");
			for (int i = 0; i < luci.Length; i++)
				luci[i] = new DirectionWidget();
			v.windowform = new zViewerMain();
			v.windowform.ctlzWorld2.Size = new System.Drawing.Size(640, 480);
			fw.DeviceCreated += v.OnCreateDevice;
			fw.DeviceReset += v.OnResetDevice;
			fw.SetWinformWindow(v.windowform.ctlzWorld2, v.windowform.ctlzWorld2, v.windowform.ctlzWorld2);
			fw.CreateDevice(0, true, 640, 480, v);
		}

		static ListBox Lista(Control browser) { return browser.Controls.OfType<ListBox>().First(); }
		static Viewer.dFrame Frame(string nome) { return v.getFrame(nome, (Viewer.dFrame)Viewer.ar.FrameHierarchy); }
		static Form2 ApriForm2(Action apri) { apri(); return Aperta<Form2>(); }
		static Control Campo2(Form2 f, string proprieta) { return f.Controls[0].Controls.Cast<Control>().First(c => proprieta.Equals(c.Tag)); }
		static void Ok(Form f) { f.AcceptButton.PerformClick(); }

		// Answers the next `volte` modal dialogs of type T from a timer of the UI thread (the modal loop runs it).
		static void Rispondi<T>(Action<T> risposta, int volte = 1) where T : Form
		{
			Timer t = new Timer { Interval = 50 };
			T ultima = null;
			t.Tick += delegate
			{
				T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && x.Modal && x != ultima);
				if (f == null)
					return;
				if (--volte == 0)
					t.Dispose();
				risposta(ultima = f);
			};
			t.Start();
		}

		static TreeNode Nodo(TreeNodeCollection nodi, object frame)
		{
			foreach (TreeNode n in nodi)
			{
				TreeNode trovato = n.Tag == frame ? n : Nodo(n.Nodes, frame);
				if (trovato != null)
					return trovato;
			}
			return null;
		}

		static void Menu(frmModifica f, Viewer.dFrame frame, string voce)
		{
			f.frameTree.SelectedNode = Nodo(f.frameTree.Nodes, frame);
			f.frameTree.ContextMenu.MenuItems.Cast<MenuItem>().First(m => m.Text == voce).PerformClick();
		}

		static Matrix Mondo(Viewer.dFrame frame)
		{
			Matrix m;
			v.getFrameTransformByFrame(frame, (Viewer.dFrame)Viewer.ar.FrameHierarchy, (Matrix)Campo("worldFix"), out m);
			return m;
		}

		[Fact]
		public void InfoPointCreatoSullaCameraModificatoElencatoERaggiunto()
		{
			v.FPcamera.SetViewParameters(new Vector3(3, 4, 5), new Vector3(3, 4, 20));
			Form2 f = ApriForm2(v.InfoPointCreateOnCam);
			Campo2(f, "Nome").Text = "fontana";
			Ok(f);
			zInfoPoint ip = new Service1().getInfoPointList(1).collezione.Cast<zInfoPoint>().Single(i => i.Nome == "fontana");
			Assert.Equal(new[] { 3f, 4f, 5f }, new[] { ip.x, ip.y, ip.z });
			Assert.Equal("sample.x", ip.xName);

			ListBox lista = Lista(v.windowform.ctlObjBrowserX1);
			lista.SelectedItem = lista.Items.Cast<zInfoPoint>().Single(i => i.id == ip.id);
			Assert.Equal("flyto", v.command);
			Assert.Equal(new Vector3(3, 4, 5), v.posTo);

			f = ApriForm2(() => v.windowform.ctlObjBrowserX1.contextMenu1.MenuItems[0].PerformClick());
			Campo2(f, "descrizione").Text = "acqua";
			Ok(f);
			Assert.Equal("acqua", new Service1().getInfoPointList(1).collezione.Cast<zInfoPoint>().Single(i => i.id == ip.id).descrizione);
			Assert.Contains(((Info3D[])Campo("infopoints")), i => i.zInfo.descrizione == "acqua");
			v.command = "";
		}

		[Fact]
		public void IlPannelloDeiLivelliNascondeLaCategoria()
		{
			Info3D punto = ((Info3D[])Campo("infopoints")).First();
			Assert.True(v.InfoPointVisibile(punto));
			Assert.Equal((System.Drawing.Color)v.coloriCategorie[punto.zInfo.xName], punto.colore);
			Chiama("c_onCambiamento", punto.zInfo.xName, false);
			Assert.False(v.InfoPointVisibile(punto));
			Chiama("c_onCambiamento", punto.zInfo.xName, true);
		}

		[Fact]
		public void InformazioneOggettoModificataECancellata()
		{
			zObjectInfo originale = new Service1().getObjectDataList(1).collezione.Cast<zObjectInfo>().Single(o => o.xID == 4);
			ListBox lista = Lista(v.windowform.ctlObjBrowserX2);
			lista.SelectedItem = lista.Items.Cast<zObjectInfo>().Single(o => o.xID == 4);
			Form2 f = ApriForm2(() => v.windowform.ctlObjBrowserX2.contextMenu1.MenuItems[0].PerformClick());
			Campo2(f, "Titolo").Text = "Porta";
			Ok(f);
			Assert.Equal("Porta", new Service1().getObjectDataList(1).collezione.Cast<zObjectInfo>().Single(o => o.xID == 4).Titolo);
			Assert.Equal("Porta", v.getFrameH(4).Titolo);

			lista.SelectedItem = lista.Items.Cast<zObjectInfo>().Single(o => o.xID == 4);
			v.windowform.ctlObjBrowserX2.contextMenu1.MenuItems[1].PerformClick();
			Assert.DoesNotContain(new Service1().getObjectDataList(1).collezione.Cast<zObjectInfo>(), o => o.xID == 4);
			Assert.DoesNotContain(lista.Items.Cast<zObjectInfo>(), o => o.xID == 4);
			new Service1().InsertObjectData(originale);
		}

		[Fact]
		public void EditorDeiFrame()
		{
			Rispondi<frmAsk>(Ok);
			((LoadXF)Campo("dd")).chkEdit.Checked = true;
			Application.DoEvents();
			Assert.True(Viewer.Editing);

			Viewer.dFrame colonna = Frame("colonna"), cassa = Frame("cassa");
			cassa.TransformationMatrix = Matrix.Translation(0, 0, 7);
			Imposta("currentFrame", colonna);
			Chiama("cmdModifica_Click", null, EventArgs.Empty);
			frmModifica f = v.f;
			f.ctlPosizione.X.Value = 5;
			f.ctlScala.X.Value = 2;
			Assert.Equal(10f, colonna.TransformationMatrix.M41, 3);
			Assert.Equal(2f, colonna.TransformationMatrix.M11, 3);
			f.ctlRotazione.X.Value = 1.5708m;
			Assert.Equal(-1f, colonna.TransformationMatrix.M13, 3);

			f.txtFrameName.Text = "colonna2";
			f.cmdSalvaFrame.PerformClick();
			Assert.Equal("colonna2", Nodo(f.frameTree.Nodes, colonna).Text);

			Menu(f, colonna, "Copia");
			Menu(f, cassa, "Incolla");
			Viewer.dFrame copia = v.getFrame("colonna201", cassa);
			Assert.Equal(Mondo(colonna).M43, Mondo(copia).M43, 3);
			Assert.Null(Viewer.mem_Frame);

			Menu(f, colonna, "Istanzia");
			Viewer.dFrame istanza = (Viewer.dFrame)v.getFrameParent(Viewer.ar.FrameHierarchy, colonna).FrameFirstChild;
			while (istanza.instancedfrom != colonna)
				istanza = (Viewer.dFrame)istanza.FrameSibling;
			Assert.Null(istanza.MeshContainer);

			string file = Path.Combine(dir, "colonna.x");
			colonna.saveO(file);
			Assert.Contains("colonna2", File.ReadAllText(file));

			f.Close();
			Chiama("cmdModifica_Click", null, EventArgs.Empty);
			Menu(v.f, istanza, "Elimina");
			Assert.EndsWith("-deleted", istanza.Name);
			Assert.Null(Nodo(v.f.frameTree.Nodes, istanza));
			v.f.Close();
			Rispondi<frmAsk>(Ok);
			((LoadXF)Campo("dd")).chkEdit.Checked = false;
			Assert.False(Viewer.Editing);
		}

		[Fact]
		public void EditingRifiutatoNonSiAttiva()
		{
			LoadXF dd = (LoadXF)Campo("dd");
			Rispondi<frmAsk>(f => f.CancelButton.PerformClick(), 2);
			dd.chkEdit.Checked = true;
			Assert.False(dd.chkEdit.Checked);
			Assert.False(Viewer.Editing);
		}

		[Fact]
		public void SaldaESemplificaLaMeshSelezionata()
		{
			Imposta("currentFrame", Frame("cassa"));
			WeldEpsilons eps = (WeldEpsilons)Campo("epsilons");
			eps.Position = 1;
			eps.Normal = 2;
			eps.TextureCoordinate[0] = 2;
			Chiama("cmdSimplifyWindow_Click", null, EventArgs.Empty);
			frmSimplify s = v.finestraSemplifica;
			Button go = s.ctlWeld1.Controls.OfType<Button>().Single();
			go.PerformClick();
			Assert.Equal("orig: 24 dest:8orig: 12 dest:12", s.Text);
			CheckBox semplifica = s.ctlWeld1.Controls.OfType<CheckBox>().Single(c => c.Text == "Simplify");
			semplifica.Checked = true;
			s.ctlWeld1.Controls.OfType<ctlText>().Single(c => c.Etichetta == "MinVertex").Testo = "10";
			go.PerformClick();
			Viewer.MeshContainerDerived c = Frame("cassa").GetMeshContainer;
			Assert.InRange(c.destFacenumber, 0, 10);
			Assert.Equal("orig: 24 dest:" + c.destnumber + "orig: 12 dest:" + c.destFacenumber, s.Text);
			semplifica.Checked = false;
			go.PerformClick();
			s.Close();
		}

		[Fact]
		public void ColoreDelMaterialeDelSubsetScelto()
		{
			Viewer.dFrame pavimento = Frame("pavimento");
			File.Copy("pavimento.jpg", Path.Combine("TCache", "pavimento.jpg"), true);
			Imposta("currentFrame", pavimento);
			Imposta("frameSubset", 0);
			Viewer.Editing = true;
			Chiama("ctlzWorld2_DoubleClick", null, EventArgs.Empty);
			Viewer.Editing = false;
			frmMaterial m = Aperta<frmMaterial>();
			m.Controls.OfType<DravoRa.CustomColorPicker>().Single().Controls.OfType<TrackBar>().First().Value = 10;
			Assert.Equal(10, pavimento.GetMeshContainer.GetMaterials()[0].Material3D.Diffuse.R);
			Assert.Equal("pavimento.jpg", pavimento.GetMeshContainer.GetMaterials()[0].TextureFilename);
			m.Close();
		}

		[Fact]
		public void AggiungeUnModelloNelPuntoDelCursore()
		{
			zWorld mondo = Viewer.mondi.selectedWorld;
			((cursore3D)Campo("curs")).posizione = new Vector3(50, 0, 60);
			Viewer.Editing = true;
			Rispondi<worldForm>(Ok);
			Chiama("cmdAggiungiModello_Click", null, EventArgs.Empty);
			Viewer.Editing = false;
			Viewer.dFrame modello = Frame("sample.x");
			Assert.Equal(50f, Mondo(modello).M41, 3);
			Assert.Equal(60f, Mondo(modello).M43, 3);
			Assert.NotNull(v.getFrame("cassa", modello));
			Assert.Same(mondo, Viewer.mondi.selectedWorld);
		}

		[Fact]
		public void PortaUnFrameNellaVisualeESalvaLaScena()
		{
			Viewer.dFrame ingresso = Frame("ingresso");
			Imposta("currentFrame", ingresso);
			v.FPcamera.SetViewParameters(new Vector3(7, 8, 9), new Vector3(7, 8, 20));
			Viewer.Editing = true;
			Chiama("cmdSetToView_Click", null, EventArgs.Empty);
			Viewer.Editing = false;
			Matrix mondo = Mondo(ingresso);
			Assert.Equal(new[] { 7f, 8f, 9f }, new[] { mondo.M41, mondo.M42, mondo.M43 }.Select(x => (float)Math.Round(x, 3)));

			string file = Path.Combine(dir, "scena.x");
			((Viewer.dFrame)Viewer.ar.FrameHierarchy).saveO(file);
			AnimationRootFrame letta = Mesh.LoadHierarchyFromFile(file, MeshFlags.Managed, fw.Device, new Viewer.allH { alDevice = fw.Device }, null);
			Viewer.dFrame salvato = v.getFrame("ingresso", (Viewer.dFrame)letta.FrameHierarchy);
			Assert.Equal(ingresso.TransformationMatrix.M41, salvato.TransformationMatrix.M41, 3);
			Assert.Equal(Frame("cassa").GetMeshContainer.MeshData.Mesh.NumberVertices, v.getFrame("cassa", (Viewer.dFrame)letta.FrameHierarchy).GetMeshContainer.MeshData.Mesh.NumberVertices);
		}
	}
}
