// Modifica del materiale del subset scelto: colore diffuso e texture; ogni modifica alza onQualcosaCambia.
using System;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace zViewerSample
{
	/// <summary>
	/// Both the colour picker and the Applica button run cambia. A colour change is applied at
	/// once, but a typed texture name is only picked up on a click or on the next colour change.
	/// </summary>
	public class frmMaterial : Form
	{
		public event EventHandler onQualcosaCambia;
		private ExtendedMaterial m_materiale;
		private DravoRa.CustomColorPicker colore = new DravoRa.CustomColorPicker();
		private TextBox txtTexture = new TextBox();

		public frmMaterial()
		{
			Button cmdApplica = new Button();
			Text = "Materiale";
			ClientSize = new System.Drawing.Size(205, 150);
			txtTexture.SetBounds(0, 95, 200, 20);
			cmdApplica.SetBounds(0, 120, 75, 23);
			cmdApplica.Text = "Applica";
			colore.ColorChanged += new DravoRa.ColorChangedEventHandler(cambia);
			cmdApplica.Click += new EventHandler(cambia);
			Controls.AddRange(new Control[] { colore, txtTexture, cmdApplica });
		}

		public ExtendedMaterial materiale
		{
			get { return m_materiale; }
			// Set this before any change can fire, because cambia edits m_materiale. Setting it
			// only fills the controls and raises no event.
			set
			{
				m_materiale = value;
				colore.Color = value.Material3D.Diffuse;
				txtTexture.Text = value.TextureFilename;
			}
		}

		private void cambia(object sender, EventArgs e)
		{
			// Material3D is read into a local, changed, and assigned back, so the new diffuse is
			// actually stored in m_materiale.
			Material m = m_materiale.Material3D;
			m.Diffuse = colore.Color;
			m_materiale.Material3D = m;
			m_materiale.TextureFilename = txtTexture.Text;
			// Subscribers read the edited material back through materiale.
			if (onQualcosaCambia != null)
				onQualcosaCambia(this, EventArgs.Empty);
		}
	}
}
