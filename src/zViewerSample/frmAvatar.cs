// Dialog to choose the avatar among the server's list.
using System;
using System.Drawing;
using System.Windows.Forms;
using zViewer.localhost;

namespace zViewerSample
{
	public class frmAvatar : Form
	{
		/// <summary>
		/// listaAvatar must be set before the form loads. Its items are cast to zAvatar when OK is
		/// pressed and are shown by their Nome property.
		/// </summary>
		public zAvatarList listaAvatar;
		public int avatar_id;
		private ListBox lista = new ListBox();

		public frmAvatar()
		{
			Text = "Scegli l'avatar";
			StartPosition = FormStartPosition.CenterScreen;
			Size = new Size(300, 260);
			lista.Dock = DockStyle.Fill;
			lista.DisplayMember = "Nome";
			lista.DoubleClick += new EventHandler(cmdOk_Click);
			Button cmdOk = new Button();
			cmdOk.Text = "OK";
			cmdOk.Dock = DockStyle.Bottom;
			cmdOk.Click += new EventHandler(cmdOk_Click);
			Controls.Add(lista);
			Controls.Add(cmdOk);
			AcceptButton = cmdOk;
			Load += new EventHandler(frmAvatar_Load);
		}

		private void frmAvatar_Load(object sender, EventArgs e)
		{
			lista.Items.Clear();
			lista.Items.AddRange(listaAvatar.collezione);
			// The first avatar is preselected, so OK without a choice picks it.
			if (lista.Items.Count > 0)
				lista.SelectedIndex = 0;
		}

		private void cmdOk_Click(object sender, EventArgs e)
		{
			// With no selection, avatar_id keeps its previous value while the dialog still returns
			// OK. Setting DialogResult closes a modal dialog.
			if (lista.SelectedItem != null)
				avatar_id = ((zAvatar)lista.SelectedItem).id;
			DialogResult = DialogResult.OK;
		}
	}
}
