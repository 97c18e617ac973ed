// Issue 10: info points, object information, frame editor, weld/simplify, materials, set to view, added models, scene saving.
using System;
using System.IO;
using System.Linq;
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
	public class EditingTests
	{
		static Framework fw;
		static readonly Viewer v = Avvio.Avvia(out fw);

		static object Campo(string nome) { return Avvio.Campo(v, nome); }
		static T Aperta<T>() where T : Form { return Application.OpenForms.OfType<T>().Last(); }

		static ListBox Lista(Control browser) { return browser.Controls.OfType<ListBox>().First(); }
		static Viewer.dFrame Frame(string nome) { return v.getFrame(nome, (Viewer.dFrame)Viewer.ar.FrameHierarchy); }
		static Form2 ApriForm2(Action apri) { apri(); return Aperta<Form2>(); }
		static Control Campo2(Form2 f, string proprieta) { return f.Controls[0].Controls.Cast<Control>().First(c => proprieta.Equals(c.Tag)); }
		static void Ok(Form f) { f.AcceptButton.PerformClick(); }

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

		// The frame's position in the world, to the thousandth.
		static float[] Posizione(Viewer.dFrame frame)
		{
			Matrix m;
			v.getFrameTransformByFrame(frame, (Viewer.dFrame)Viewer.ar.FrameHierarchy, (Matrix)Campo("worldFix"), out m);
			return new[] { m.M41, m.M42, m.M43 }.Select(x => (float)Math.Round(x, 3)).ToArray();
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
			Avvio.Chiama(v, "c_onCambiamento", punto.zInfo.xName, false);
			Assert.False(v.InfoPointVisibile(punto));
			Avvio.Chiama(v, "c_onCambiamento", punto.zInfo.xName, true);
		}

		[Fact]
		public void InformazioneOggettoModificataECancellata()
		{
			zObjectInfo originale = new Service1().getObjectDataList(1).collezione.Cast<zObjectInfo>().Single(o => o.xID == 4);
			ListBox lista = Lista(v.windowform.ctlObjBrowserX2);
			lista.SelectedItem = lista.Items.Cast<zObjectInfo>().Single(o => o.xID == 4);
			// Selected, the object is flown to: its mesh's centre in the world.
			Viewer.dFrame ingresso = v.getFrameH(4);
			Matrix m;
			v.getFrameTransformByFrame(ingresso, (Viewer.dFrame)Viewer.ar.FrameHierarchy, (Matrix)Campo("worldFix"), out m);
			Assert.True((Vector3.TransformCoordinate(ingresso.GetMeshContainer.Centro, m) - v.destPathPos).Length() < 0.001f, "volo verso " + v.destPathPos);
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
		public void EditorDeiFrame_SoloConLEditingConfermato()
		{
			LoadXF dd = (LoadXF)Campo("dd");
			using (Avvio.Utente(f => false))
				dd.chkEdit.Checked = true;
			Assert.False(dd.chkEdit.Checked || Viewer.Editing);
			using (Avvio.Utente(f => true))
				dd.chkEdit.Checked = true;
			Assert.True(Viewer.Editing);

			Viewer.dFrame colonna = Frame("colonna"), cassa = Frame("cassa");
			cassa.TransformationMatrix = Matrix.Translation(0, 0, 7);
			Avvio.Imposta(v, "currentFrame", colonna);
			Avvio.Clic(v, "cmdModifica_Click");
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
			Assert.Equal(Posizione(colonna)[2], Posizione(v.getFrame("colonna201", cassa))[2]);
			Assert.Null(Viewer.mem_Frame);

			Menu(f, colonna, "Istanzia");
			Viewer.dFrame istanza = (Viewer.dFrame)v.getFrameParent(Viewer.ar.FrameHierarchy, colonna).FrameFirstChild;
			while (istanza.instancedfrom != colonna)
				istanza = (Viewer.dFrame)istanza.FrameSibling;
			Assert.Null(istanza.MeshContainer);

			colonna.saveO("colonna.x");
			Assert.Contains("colonna2", File.ReadAllText("colonna.x"));

			f.Close();
			Avvio.Clic(v, "cmdModifica_Click");
			Menu(v.f, istanza, "Elimina");
			Assert.EndsWith("-deleted", istanza.Name);
			Assert.Null(Nodo(v.f.frameTree.Nodes, istanza));
			v.f.Close();
			using (Avvio.Utente(f => true))
				dd.chkEdit.Checked = false;
			Assert.False(Viewer.Editing);
		}

		// A left-button drag of one node dropped on another, as the tree hands it to the editor.
		static void Trascina(frmModifica f, TreeNode nodo, TreeNode su)
		{
			System.Drawing.Point p = f.frameTree.PointToScreen(new System.Drawing.Point(su.Bounds.X + 2, su.Bounds.Y + su.Bounds.Height / 2));
			Avvio.Chiama(v, "frameTree_DragDrop", f.frameTree, new DragEventArgs(new DataObject(nodo), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move));
		}

		[Fact]
		public void EditorDeiFrame_SpostatoOMostratoTieneIFigliEIlNodo()
		{
			Viewer.dFrame radice = (Viewer.dFrame)Viewer.ar.FrameHierarchy;
			Viewer.dFrame padre = new Viewer.dFrame { Name = "padre" }, figlio = new Viewer.dFrame { Name = "figlio" }, meta = new Viewer.dFrame { Name = "meta" };
			Microsoft.DirectX.Direct3D.Frame.AppendChild(padre, figlio);
			Microsoft.DirectX.Direct3D.Frame.AppendChild(radice, padre);
			Microsoft.DirectX.Direct3D.Frame.AppendChild(radice, meta);
			Avvio.Imposta(v, "currentFrame", padre);
			Avvio.Clic(v, "cmdModifica_Click");
			frmModifica f = v.f;
			f.frameTree.ExpandAll();
			TreeNode nodo = Nodo(f.frameTree.Nodes, padre);
			Trascina(f, nodo, Nodo(f.frameTree.Nodes, meta));
			// The copy under the new parent has the children, the node and the edited frame are the copy.
			Viewer.dFrame copia = (Viewer.dFrame)meta.FrameFirstChild;
			Assert.Equal(new object[] { "padre", figlio, copia, copia, null }, new object[] { copia.Name, copia.FrameFirstChild, nodo.Tag, Campo("currentFrame"), padre.FrameFirstChild });
			// Dropped on ROOT, which has no frame, nothing moves.
			Trascina(f, nodo, f.frameTree.Nodes[0]);
			Assert.Same(copia, meta.FrameFirstChild);

			Menu(f, copia, "Mostra");
			Viewer.dFrame mostrata = (Viewer.dFrame)nodo.Tag;
			Assert.Equal(new object[] { "padre", figlio, mostrata, null }, new object[] { mostrata.Name, mostrata.FrameFirstChild, Campo("currentFrame"), copia.FrameFirstChild });
			Assert.EndsWith("-deleted", copia.Name);

			// The export dialog cancelled, nothing is saved (saving an empty name only prints its error; texture loads may print too).
			TextWriter console = Console.Out;
			StringWriter scritto = new StringWriter();
			Console.SetOut(scritto);
			using (Avvio.Utente(d => false))
				f.cmdExport.PerformClick();
			Console.SetOut(console);
			Assert.DoesNotContain("Empty path", scritto.ToString());
			f.Close();
			meta.CANCELLA();
		}

		[Fact]
		public void SaldaESemplificaLaMeshSelezionata()
		{
			Avvio.Imposta(v, "currentFrame", Frame("cassa"));
			WeldEpsilons eps = (WeldEpsilons)Campo("epsilons");
			eps.Position = 1;
			eps.Normal = 2;
			eps.TextureCoordinate[0] = 2;
			Avvio.Clic(v, "cmdSimplifyWindow_Click");
			frmSimplify s = v.finestraSemplifica;
			Button go = s.ctlWeld1.Controls.OfType<Button>().Single();
			go.PerformClick();
			Assert.Equal("orig: 24 dest:8orig: 12 dest:12", s.Text);
			CheckBox semplifica = s.ctlWeld1.Controls.OfType<CheckBox>().Single(c => c.Text == "Simplify");
			semplifica.Checked = true;
			s.ctlWeld1.Controls.OfType<ctlText>().Single(c => c.Etichetta == "MinVertex").Testo = "6";
			go.PerformClick();
			Viewer.MeshContainerDerived c = Frame("cassa").GetMeshContainer;
			// Reduced toward the target, never to nothing.
			Assert.InRange(c.destFacenumber, 1, 6);
			Assert.Equal("orig: 24 dest:" + c.destnumber + "orig: 12 dest:" + c.destFacenumber, s.Text);
			s.Close();
		}

		[Fact]
		public void ColoreDelMaterialeDelSubsetScelto()
		{
			Viewer.dFrame pavimento = Frame("pavimento");
			File.Copy("pavimento.jpg", "TCache/pavimento.jpg", true);
			Avvio.Imposta(v, "currentFrame", pavimento);
			Avvio.Imposta(v, "frameSubset", 0);
			Viewer.Editing = true;
			Avvio.Clic(v, "ctlzWorld2_DoubleClick");
			Viewer.Editing = false;
			frmMaterial m = Aperta<frmMaterial>();
			m.Controls.OfType<DravoRa.CustomColorPicker>().Single().Controls.OfType<TrackBar>().First().Value = 10;
			Assert.Equal(10, pavimento.GetMeshContainer.GetMaterials()[0].Material3D.Diffuse.R);
			Assert.Equal("pavimento.jpg", pavimento.GetMeshContainer.GetMaterials()[0].TextureFilename);
			m.Close();
		}

		[Fact]
		public void UnFrameNellaVisualeEUnModelloAlCursoreSiSalvanoConLaScena()
		{
			zWorld mondo = Viewer.mondi.selectedWorld;
			Viewer.dFrame ingresso = Frame("ingresso");
			Avvio.Imposta(v, "currentFrame", ingresso);
			v.FPcamera.SetViewParameters(new Vector3(7, 8, 9), new Vector3(7, 8, 20));
			((cursore3D)Campo("curs")).posizione = new Vector3(50, 0, 60);
			Viewer.Editing = true;
			Avvio.Clic(v, "cmdSetToView_Click");
			Control[] elenchi = { v.windowform.ctlObjBrowserX1, v.windowform.ctlObjBrowserX2, v.windowform.ctlPercorsi };
			int[] voci = elenchi.Select(e => Lista(e).Items.Count).ToArray();
			using (Avvio.Utente(f => true))
				Avvio.Clic(v, "cmdAggiungiModello_Click");
			// The save dialog cancelled, nothing is saved (saving an empty name only prints its error).
			TextWriter console = Console.Out;
			StringWriter scritto = new StringWriter();
			Console.SetOut(scritto);
			using (Avvio.Utente(f => false))
				Avvio.Clic(v, "cmdSalvaX_Click");
			Console.SetOut(console);
			Viewer.Editing = false;
			Assert.DoesNotContain("Empty path", scritto.ToString());
			// The window's lists keep their entries, not filled a second time.
			Assert.Equal(voci, elenchi.Select(e => Lista(e).Items.Count));
			Assert.Equal(new[] { 7f, 8f, 9f }, Posizione(ingresso));
			Viewer.dFrame modello = Frame("sample.x");
			Assert.Equal(new[] { 50f, 60f }, new[] { Posizione(modello)[0], Posizione(modello)[2] });
			Assert.Same(mondo, Viewer.mondi.selectedWorld);

			((Viewer.dFrame)Viewer.ar.FrameHierarchy).saveO("scena.x");
			Viewer.dFrame letta = (Viewer.dFrame)Mesh.LoadHierarchyFromFile("scena.x", MeshFlags.Managed, fw.Device, new Viewer.allH { alDevice = fw.Device }, null).FrameHierarchy;
			Assert.Equal(ingresso.TransformationMatrix.M41, v.getFrame("ingresso", letta).TransformationMatrix.M41, 3);
			Assert.Equal(v.getFrame("cassa", modello).GetMeshContainer.MeshData.Mesh.NumberVertices, v.getFrame("cassa", v.getFrame("sample.x", letta)).GetMeshContainer.MeshData.Mesh.NumberVertices);
		}
	}
}
