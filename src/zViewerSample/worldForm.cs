// Dialog to choose a world among those of the world server (zViewer.mondi).
using System;
using System.Drawing;
using System.Windows.Forms;
using zViewer.localhost;

namespace zViewerSample
{
	public class worldForm : Form
	{
		public zWorld selectedWorld;
		private ListBox lista = new ListBox();

		public worldForm()
		{
			Text = "Scegli il mondo";
			StartPosition = FormStartPosition.CenterScreen;
			Size = new Size(360, 260);
			lista.Dock = DockStyle.Fill;
			lista.DisplayMember = "worldName";
			lista.DoubleClick += new EventHandler(cmdOk_Click);
			Button cmdOk = new Button();
			cmdOk.Text = "OK";
			cmdOk.Dock = DockStyle.Bottom;
			cmdOk.Click += new EventHandler(cmdOk_Click);
			Controls.Add(lista);
			Controls.Add(cmdOk);
			AcceptButton = cmdOk;
			VisibleChanged += new EventHandler(worldForm_VisibleChanged);
			FormClosing += new FormClosingEventHandler(worldForm_FormClosing);
		}

		/// <summary>
		/// La lista si rilegge dal server ogni volta che la finestra compare; un server irraggiungibile lascia la lista vuota.
		/// </summary>
		private void worldForm_VisibleChanged(object sender, EventArgs e)
		{
			if (!Visible)
				return;
			lista.Items.Clear();
			try
			{
				Service1 s = new Service1();
				s.Timeout = 6000;
				lista.Items.AddRange(s.getWorldList());
			}
			catch (Exception)
			{
			}
			if (lista.Items.Count > 0)
				lista.SelectedIndex = 0;
		}

		private void cmdOk_Click(object sender, EventArgs e)
		{
			if (lista.SelectedItem == null)
				return;
			selectedWorld = (zWorld)lista.SelectedItem;
			if (Modal)
				DialogResult = DialogResult.OK;
			else
				Hide();
		}

		/// <summary>
		/// Aperta dal menu la finestra si nasconde invece di chiudersi, perché mondi resta la stessa per tutto il programma.
		/// </summary>
		private void worldForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!Modal && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
		}
	}
}
