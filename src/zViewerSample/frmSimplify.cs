// Finestra di saldatura e semplificazione del mesh selezionato; il titolo mostra i conteggi prima e dopo.
using System.Windows.Forms;

namespace zViewerSample
{
	public class frmSimplify : Form
	{
		public ctlWeld ctlWeld1 = new ctlWeld();

		public frmSimplify()
		{
			Text = "Semplifica";
			ctlWeld1.Dock = DockStyle.Fill;
			ClientSize = new System.Drawing.Size(260, 335);
			Controls.Add(ctlWeld1);
		}
	}
}
