// Domanda con risposta (nome di un percorso, conferma dell'editing).
using System;
using System.Windows.Forms;

namespace zViewerSample
{
	/// <summary>
	/// The caller reads ok and risposta after the form closes. risposta stays empty unless OK was
	/// pressed.
	/// </summary>
	public class frmAsk : Form
	{
		public string risposta = "";
		public bool ok = false;
		private Label lblDomanda = new Label();
		private TextBox txtRisposta = new TextBox();

		public bool password
		{
			get { return txtRisposta.UseSystemPasswordChar; }
			// The prompt label switches with this setting. The constructor sets it to true, so a
			// plain question needs password set to false afterwards.
			set { txtRisposta.UseSystemPasswordChar = value; lblDomanda.Text = value ? "Password" : "Risposta"; }
		}

		public frmAsk()
		{
			Button cmdOk = new Button();
			Button cmdAnnulla = new Button();
			Text = "zViewer";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new System.Drawing.Size(260, 80);
			lblDomanda.SetBounds(8, 8, 244, 16);
			txtRisposta.SetBounds(8, 26, 244, 20);
			cmdOk.SetBounds(96, 52, 75, 23);
			cmdAnnulla.SetBounds(177, 52, 75, 23);
			cmdOk.Text = "OK";
			cmdAnnulla.Text = "Annulla";
			cmdOk.Click += new EventHandler(cmdOk_Click);
			cmdAnnulla.Click += new EventHandler(cmdAnnulla_Click);
			// Enter runs cmdOk_Click and Escape runs cmdAnnulla_Click. Closing the window with its
			// close box leaves ok false.
			AcceptButton = cmdOk;
			CancelButton = cmdAnnulla;
			Controls.AddRange(new Control[] { lblDomanda, txtRisposta, cmdOk, cmdAnnulla });
			password = true;
		}

		private void cmdOk_Click(object sender, EventArgs e)
		{
			risposta = txtRisposta.Text;
			ok = true;
			Close();
		}

		private void cmdAnnulla_Click(object sender, EventArgs e)
		{
			ok = false;
			Close();
		}
	}
}
