// Splash window shown while zViewer starts.
using System.Drawing;
using System.Windows.Forms;

namespace zViewerSample.Finestre
{
	public class frmSplash : Form
	{
		public frmSplash()
		{
			// The border is removed, so the 360 by 140 size is all label: the label docks to fill
			// the form and centres its two lines.
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			Size = new Size(360, 140);
			BackColor = Color.FromArgb(0x99, 0x99, 0x88);
			Label l = new Label();
			l.Dock = DockStyle.Fill;
			l.TextAlign = ContentAlignment.MiddleCenter;
			l.Font = new Font("Tahoma", 18, FontStyle.Bold);
			l.ForeColor = Color.White;
			l.Text = "zViewer\r\navvio in corso...";
			Controls.Add(l);
		}
	}
}
