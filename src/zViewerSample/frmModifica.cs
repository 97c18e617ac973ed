// Editor dei frame: albero, posizione/rotazione/scala, nome, matrice; il menu dell'albero alza gli eventi gestiti da zViewer.
using System;
using System.Windows.Forms;

namespace zViewerSample
{
	public class frmModifica : Form
	{
		/// <summary>
		/// The six delegate types all share the EventHandler signature. Handlers receive this form
		/// and empty args, so they must read the chosen node from frameTree themselves.
		/// </summary>
		public delegate void DeleteEventHandler(object sender, EventArgs e);
		public delegate void IstanziaEventHandler(object sender, EventArgs e);
		public delegate void CopyEventHandler(object sender, EventArgs e);
		public delegate void MostraEventHandler(object sender, EventArgs e);
		public delegate void PasteEventHandler(object sender, EventArgs e);
		public delegate void SelectEventHandler(object sender, EventArgs e);
		public event DeleteEventHandler onDelete;
		public event IstanziaEventHandler onIstanziaOggetto;
		public event CopyEventHandler onCopiaOggetto;
		public event MostraEventHandler onMostraOggetto;
		public event PasteEventHandler onPasteOggetto;
		public event SelectEventHandler onSelezionaOggetto;

		/// <summary>
		/// These controls are public so the owning viewer can fill and read them directly.
		/// </summary>
		public TreeView frameTree = new TreeView();
		public global::Util.ctlScala ctlPosizione = new global::Util.ctlScala();
		public global::Util.ctlScala ctlRotazione = new global::Util.ctlScala();
		public global::Util.ctlScala ctlScala = new global::Util.ctlScala();
		public TextBox txtFrameName = new TextBox();
		public TextBox txtNomeFrame = new TextBox();
		public TextBox txtMatrix = new TextBox();
		public Button cmdSalvaFrame = new Button();
		public Button cmdExport = new Button();

		public frmModifica()
		{
			Text = "Modifica";
			ClientSize = new System.Drawing.Size(475, 330);
			frameTree.Dock = DockStyle.Left;
			frameTree.Width = 215;
			// Keeps the selected node highlighted while the user works in the other controls.
			frameTree.HideSelection = false;
			ContextMenu menu = new ContextMenu();
			// Each anonymous handler reads the event field when the item is clicked, not when the
			// menu is built. Subscribers added after construction are therefore still raised.
			menu.MenuItems.Add("Seleziona", delegate { alza(onSelezionaOggetto); });
			menu.MenuItems.Add("Copia", delegate { alza(onCopiaOggetto); });
			menu.MenuItems.Add("Incolla", delegate { alza(onPasteOggetto); });
			menu.MenuItems.Add("Istanzia", delegate { alza(onIstanziaOggetto); });
			menu.MenuItems.Add("Mostra", delegate { alza(onMostraOggetto); });
			menu.MenuItems.Add("Elimina", delegate { alza(onDelete); });
			frameTree.ContextMenu = menu;
			// Only the rotation axes get a minimum of -10. Position and scale keep the default
			// minimum of ctlScala.
			ctlRotazione.X.Minimum = ctlRotazione.Y.Minimum = ctlRotazione.Z.Minimum = -10;
			ctlPosizione.visualizzaChiudi = ctlRotazione.visualizzaChiudi = ctlScala.visualizzaChiudi = false;
			cmdSalvaFrame.Text = "Rinomina";
			cmdExport.Text = "Esporta";
			txtMatrix.Multiline = true;
			// frameTree is added directly because it is docked, while every other control goes
			// through posa with fixed bounds.
			Controls.Add(frameTree);
			posa(new Label { Text = "Posizione" }, 225, 5, 80, 16);
			posa(new Label { Text = "Rotazione" }, 310, 5, 80, 16);
			posa(new Label { Text = "Scala" }, 395, 5, 80, 16);
			posa(ctlPosizione, 225, 22, 79, 66);
			posa(ctlRotazione, 310, 22, 79, 66);
			posa(ctlScala, 395, 22, 79, 66);
			posa(new Label { Text = "Nome" }, 225, 95, 240, 16);
			posa(txtFrameName, 225, 112, 240, 20);
			posa(cmdSalvaFrame, 225, 137, 80, 23);
			posa(cmdExport, 310, 137, 80, 23);
			posa(new Label { Text = "Selezionato" }, 225, 170, 240, 16);
			posa(txtNomeFrame, 225, 187, 240, 20);
			posa(txtMatrix, 225, 212, 240, 110);
		}

		private void posa(Control c, int x, int y, int larghezza, int altezza)
		{
			c.SetBounds(x, y, larghezza, altezza);
			Controls.Add(c);
		}

		/// <summary>
		/// alza does nothing when the event has no subscribers, no node is selected, or the
		/// selected node has no Tag. DynamicInvoke lets one helper raise any of the six event types
		/// and calls every subscriber of the multicast delegate.
		/// </summary>
		private void alza(Delegate evento)
		{
			if (evento != null && frameTree.SelectedNode != null && frameTree.SelectedNode.Tag != null)
				evento.DynamicInvoke(this, EventArgs.Empty);
		}
	}
}
