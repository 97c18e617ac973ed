// Modifica di un info point (zInfoPoint) o delle informazioni di un oggetto (zObjectInfo): OK le salva sul server.
using System;
using System.Collections;
using System.Windows.Forms;
using zViewer.localhost;

namespace zViewerSample
{
	public class Form2 : Form
	{
		public delegate void OnConfirmation(object sender, EventArgs e);
		public event OnConfirmation OnOk;
		public bool insert = false;
		public object Info;
		public Hashtable listaCategorie;
		public Hashtable coloriCategorie;
		private FlowLayoutPanel pannello = new FlowLayoutPanel();

		public Form2()
		{
			Text = "Informazioni";
			ClientSize = new System.Drawing.Size(290, 300);
			pannello.Dock = DockStyle.Fill;
			pannello.FlowDirection = FlowDirection.TopDown;
			pannello.WrapContents = false;
			pannello.AutoScroll = true;
			Controls.Add(pannello);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Info must be a zInfoPoint or a zObjectInfo, because anything else gets the second
			// set of fields and is cast to zObjectInfo when OK is pressed.
			if (Info is zInfoPoint)
			{
				aggiungi("Nome", "Nome");
				aggiungi("Descrizione", "descrizione");
				aggiungi("Anteprima (url)", "urlAnteprima");
				aggiungi("Categoria", "xName");
			}
			else
			{
				aggiungi("Titolo", "Titolo");
				aggiungi("Sottotitolo", "SottoTitolo");
				aggiungi("Testo", "Testo");
				aggiungi("Texture", "Texture");
				aggiungi("Links", "Links");
			}
			Button cmdOk = new Button();
			cmdOk.Text = "OK";
			cmdOk.Click += new EventHandler(cmdOk_Click);
			pannello.Controls.Add(cmdOk);
			AcceptButton = cmdOk;
		}

		private void aggiungi(string etichetta, string proprieta)
		{
			// Each field's Tag holds the name of the property it edits. Only the category property
			// becomes a combo of listaCategorie's keys, and only when that table is set.
			Control c = new TextBox();
			if (proprieta == "xName" && listaCategorie != null)
			{
				ComboBox cmb = new ComboBox();
				foreach (object k in listaCategorie.Keys)
					cmb.Items.Add(k);
				c = cmb;
			}
			Label l = new Label();
			l.Text = etichetta;
			l.AutoSize = true;
			c.Tag = proprieta;
			c.Width = 270;
			// The value is read by reflection and cast to string, so each named property must
			// exist on Info and be a string, or this line throws.
			c.Text = (string)Info.GetType().GetProperty(proprieta).GetValue(Info, null);
			pannello.Controls.Add(l);
			pannello.Controls.Add(c);
		}

		/// <summary>
		/// Copia i campi nell'informazione e la scrive sul server (un info point nuovo si inserisce); poi OnOk.
		/// </summary>
		private void cmdOk_Click(object sender, EventArgs e)
		{
			// Labels and the OK button have no Tag, so only the edit controls are written back.
			// Each control's Text goes into the property its Tag names.
			foreach (Control c in pannello.Controls)
				if (c.Tag != null)
					Info.GetType().GetProperty((string)c.Tag).SetValue(Info, c.Text, null);
			Service1 ws = new Service1();
			zInfoPoint ip = Info as zInfoPoint;
			// Object information is always updated. An info point is inserted when insert is set
			// and takes the id the server returns; otherwise it is updated.
			if (ip == null)
				ws.UpdateObjectData((zObjectInfo)Info);
			else if (insert)
				ip.id = ws.InsertInfoPoint(ip);
			else
				ws.UpdateInfoPoint(ip);
			ws.Dispose();
			// OnOk fires after the server call, so listeners see Info already saved and, after an
			// insert, carrying its new id.
			if (OnOk != null)
				OnOk(this, EventArgs.Empty);
			Close();
		}
	}
}
