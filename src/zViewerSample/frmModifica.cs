// Editor dei frame: albero, posizione/rotazione/scala, nome, matrice; il menu dell'albero alza gli eventi gestiti da zViewer.
using System;
using System.Windows.Forms;

namespace zViewerSample
{
	public class frmModifica : Form
	{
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
			ClientSize = new System.Drawing.Size(480, 400);
			frameTree.Dock = DockStyle.Left;
			frameTree.Width = 220;
			frameTree.HideSelection = false;
			ContextMenu menu = new ContextMenu();
			menu.MenuItems.Add("Seleziona", delegate { alza(onSelezionaOggetto); });
			menu.MenuItems.Add("Copia", delegate { alza(onCopiaOggetto); });
			menu.MenuItems.Add("Incolla", delegate { alza(onPasteOggetto); });
			menu.MenuItems.Add("Istanzia", delegate { alza(onIstanziaOggetto); });
			menu.MenuItems.Add("Mostra", delegate { alza(onMostraOggetto); });
			menu.MenuItems.Add("Elimina", delegate { alza(onDelete); });
			frameTree.ContextMenu = menu;
			ctlRotazione.X.Minimum = ctlRotazione.Y.Minimum = ctlRotazione.Z.Minimum = -10;
			ctlPosizione.visualizzaChiudi = ctlRotazione.visualizzaChiudi = ctlScala.visualizzaChiudi = false;
			cmdSalvaFrame.Text = "Rinomina";
			cmdExport.Text = "Esporta";
			txtMatrix.Multiline = true;
			txtMatrix.Height = 60;
			FlowLayoutPanel p = new FlowLayoutPanel();
			p.Dock = DockStyle.Fill;
			p.Controls.AddRange(new Control[] { etichetta("Posizione"), ctlPosizione, etichetta("Rotazione"), ctlRotazione, etichetta("Scala"), ctlScala,
				etichetta("Nome"), txtFrameName, cmdSalvaFrame, cmdExport, etichetta("Selezionato"), txtNomeFrame, txtMatrix });
			txtFrameName.Width = txtNomeFrame.Width = txtMatrix.Width = 240;
			Controls.Add(p);
			Controls.Add(frameTree);
		}

		private static Label etichetta(string testo)
		{
			Label l = new Label();
			l.Text = testo;
			l.Width = 60;
			return l;
		}

		private void alza(Delegate evento)
		{
			if (evento != null && frameTree.SelectedNode != null && frameTree.SelectedNode.Tag != null)
				evento.DynamicInvoke(this, EventArgs.Empty);
		}
	}
}
