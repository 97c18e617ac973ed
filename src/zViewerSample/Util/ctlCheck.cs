// Layers panel: one check per category, drawn in the category's colour.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace zViewerSample.Util
{
	public class ctlCheck : UserControl
	{
		public delegate void gestoreCambiamento(object o, bool valore);
		public event gestoreCambiamento onCambiamento;
		public Hashtable lista;
		public Hashtable listaColori;

		public ctlCheck()
		{
			AutoScroll = true;
		}

		/// <summary>
		/// Le caselle si creano quando il pannello viene mostrato, dopo che lista e listaColori sono stati assegnati.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			int y = 2;
			foreach (object chiave in lista.Keys)
			{
				CheckBox c = new CheckBox();
				c.Text = chiave.ToString();
				c.Tag = chiave;
				c.Checked = (bool)lista[chiave];
				c.ForeColor = (Color)listaColori[chiave];
				c.SetBounds(2, y, Width - 4, 18);
				c.CheckedChanged += new EventHandler(c_CheckedChanged);
				Controls.Add(c);
				y += 18;
			}
		}

		private void c_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox c = (CheckBox)sender;
			if (onCambiamento != null)
				onCambiamento(c.Tag, c.Checked);
		}
	}
}
