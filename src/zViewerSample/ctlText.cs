// Campo di testo con etichetta (usato da ctlWeld).
using System.Windows.Forms;

namespace zViewerSample
{
	public class ctlText : UserControl
	{
		private Label lblEtichetta = new Label();
		private TextBox txtTesto = new TextBox();

		public ctlText()
		{
			lblEtichetta.Dock = DockStyle.Top;
			lblEtichetta.Height = 16;
			txtTesto.Dock = DockStyle.Top;
			// The label is added last, so it docks first and sits above the text box. Etichetta
			// and Testo pass straight through to these two children.
			Controls.Add(txtTesto);
			Controls.Add(lblEtichetta);
		}

		public string Etichetta { get { return lblEtichetta.Text; } set { lblEtichetta.Text = value; } }
		public string Testo { get { return txtTesto.Text; } set { txtTesto.Text = value; } }
	}
}
