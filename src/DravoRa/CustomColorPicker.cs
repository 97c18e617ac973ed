// Selettore di colore: tre cursori R, G, B e l'anteprima; ColorChanged solo quando l'utente lo cambia.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DravoRa
{
	public class ColorChangedEventArgs : EventArgs
	{
		private Color m_color;
		public ColorChangedEventArgs(Color color) { m_color = color; }
		public Color Color { get { return m_color; } }
	}

	public delegate void ColorChangedEventHandler(object sender, ColorChangedEventArgs e);

	public class CustomColorPicker : UserControl
	{
		public event ColorChangedEventHandler ColorChanged;
		/// <summary>
		/// Index 0, 1 and 2 are the red, green and blue sliders, each spanning 0..255 (one channel
		/// byte), stacked 30 pixels apart.
		/// </summary>
		private TrackBar[] rgb = new TrackBar[3];
		private Panel anteprima = new Panel();
		/// <summary>
		/// True while the Color setter moves the sliders, so the ValueChanged events it causes
		/// neither rebuild the preview one channel at a time nor raise ColorChanged.
		/// </summary>
		private bool impostando = false;

		public CustomColorPicker()
		{
			for (int i = 0; i < 3; i++)
			{
				rgb[i] = new TrackBar();
				rgb[i].Maximum = 255;
				rgb[i].TickStyle = TickStyle.None;
				rgb[i].AutoSize = false;
				rgb[i].SetBounds(0, i * 30, 150, 30);
				rgb[i].ValueChanged += new EventHandler(rgb_ValueChanged);
				Controls.Add(rgb[i]);
			}
			anteprima.SetBounds(155, 0, 40, 85);
			anteprima.BackColor = Color.Black;
			Controls.Add(anteprima);
			Size = new Size(200, 90);
		}

		public Color Color
		{
			get { return anteprima.BackColor; }
			set
			{
				impostando = true;
				rgb[0].Value = value.R;
				rgb[1].Value = value.G;
				rgb[2].Value = value.B;
				// Alpha is dropped: the preview, and so the getter, is always opaque with only the
				// three channels of value.
				anteprima.BackColor = Color.FromArgb(value.R, value.G, value.B);
				impostando = false;
			}
		}

		private void rgb_ValueChanged(object sender, EventArgs e)
		{
			if (impostando)
				return;
			// Built from all three sliders, so dragging one keeps the other two channels as they
			// are.
			anteprima.BackColor = Color.FromArgb(rgb[0].Value, rgb[1].Value, rgb[2].Value);
			if (ColorChanged != null)
				ColorChanged(this, new ColorChangedEventArgs(anteprima.BackColor));
		}
	}
}
