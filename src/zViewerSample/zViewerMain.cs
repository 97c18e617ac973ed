// The main window: the 3D view (ctlzWorld2), the lists of info points, objects and tours, the buttons and the chat line.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace zViewerSample
{
	/// <summary>
	/// Builds the layout and forwards key, button, scroll, chat and resize events; the 3D logic
	/// hooks in through the public controls and events, as zViewer.Start does.
	/// </summary>
	public class zViewerMain : Form
	{
		public delegate void keypresshandler(object sender, KeyEventArgs e);
		public delegate void scrollAnimEvH(object sender, EventArgs e);
		public event keypresshandler keydown;
		public event keypresshandler keyup;
		public event EventHandler onMyWorld;
		public event scrollAnimEvH onScrollAnim;
		public event EventHandler onSendText;
		public event EventHandler onResizeH;
		public event EventHandler onResizing;

		/// <summary>
		/// Static: one value shared by every window, set from the scroll bar before onScrollAnim
		/// fires.
		/// </summary>
		public static int currentFrame = 0;
		public string aprifile = "";
		/// <summary>
		/// The panel the Direct3D device draws into; OnCreateDevice takes its Handle.
		/// </summary>
		public Panel ctlzWorld2 = new Panel();
		public Util.ctlObjBrowserX ctlObjBrowserX1 = new Util.ctlObjBrowserX();
		public Util.ctlObjBrowserX ctlObjBrowserX2 = new Util.ctlObjBrowserX();
		public Util.ctlObjBrowserX ctlPercorsi = new Util.ctlObjBrowserX();
		public HScrollBar scrollAnim = new HScrollBar();
		public RichTextBox rtfSend = new RichTextBox();
		public global::Util.ctlPulsante cmdHome, cmdBack, cmdLoop0, cmdModifica, cmdPDI, cmdCreaPuntoN, cmdCat, cmdRicaricaFX;
		public global::Util.ctlPulsante cmdNuovoKF, cmdNewGT, cmdEliminaKF, cmdImposta;

		public zViewerMain()
		{
			Text = "zViewer";
			Size = new Size(1260, 900);
			StartPosition = FormStartPosition.CenterScreen;
			Panel vista = new Panel();
			vista.Dock = DockStyle.Fill;
			ctlzWorld2.Dock = DockStyle.Fill;
			ctlzWorld2.BackColor = Color.Black;
			ctlzWorld2.ForeColor = Color.White;
			// Keys reach keydown and keyup only while this panel has focus; zViewerMain_MouseUp
			// gives focus back to it.
			ctlzWorld2.KeyDown += new KeyEventHandler(ctlzWorld2_KeyDown);
			ctlzWorld2.KeyUp += new KeyEventHandler(ctlzWorld2_KeyUp);
			vista.Controls.Add(ctlzWorld2);

			FlowLayoutPanel barra = new FlowLayoutPanel();
			barra.Dock = DockStyle.Top;
			barra.AutoSize = true;
			cmdHome = pulsante(barra, "Home");
			cmdBack = pulsante(barra, "Indietro");
			cmdLoop0 = pulsante(barra, "Loop");
			cmdModifica = pulsante(barra, "Modifica");
			cmdPDI = pulsante(barra, "PDI");
			cmdCreaPuntoN = pulsante(barra, "Crea punto");
			cmdRicaricaFX = pulsante(barra, "Ricarica FX");
			pulsante(barra, "Mio mondo").caption.Click += new EventHandler(cmdMioMondo_Click);

			FlowLayoutPanel sinistra = new FlowLayoutPanel();
			sinistra.Dock = DockStyle.Left;
			sinistra.Width = 200;
			sinistra.FlowDirection = FlowDirection.TopDown;
			sinistra.WrapContents = false;
			elenco(sinistra, "Punti di informazione", ctlObjBrowserX1);
			elenco(sinistra, "Oggetti", ctlObjBrowserX2);
			elenco(sinistra, "Percorsi", ctlPercorsi);
			scrollAnim.Width = 190;
			// With LargeChange 1 the highest value a user can scroll to equals Maximum; Maximum 0
			// and Enabled false keep the bar idle until a range is set.
			scrollAnim.LargeChange = 1;
			scrollAnim.Maximum = 0;
			scrollAnim.Enabled = false;
			scrollAnim.Scroll += new ScrollEventHandler(scrollAnim_Scroll);
			sinistra.Controls.Add(scrollAnim);
			cmdNuovoKF = pulsante(sinistra, "Nuovo KF");
			cmdImposta = pulsante(sinistra, "Imposta KF");
			cmdEliminaKF = pulsante(sinistra, "Elimina KF");
			cmdNewGT = pulsante(sinistra, "Nuovo giro");
			cmdCat = pulsante(sinistra, "Livelli");

			Panel chat = new Panel();
			chat.Dock = DockStyle.Bottom;
			chat.Height = 40;
			rtfSend.Dock = DockStyle.Fill;
			rtfSend.KeyDown += new KeyEventHandler(rtfSend_KeyDown);
			Button cmdInvia = new Button();
			cmdInvia.Text = "Invia";
			cmdInvia.Dock = DockStyle.Right;
			cmdInvia.Click += new EventHandler(cmdInvia_Click);
			chat.Controls.Add(rtfSend);
			chat.Controls.Add(cmdInvia);

			// Docking goes from the last control added to the first: chat takes the full-width
			// bottom, barra the full-width top, sinistra the left between them, and vista fills
			// the rest; another Add order changes which strips span the full width.
			Controls.Add(vista);
			Controls.Add(sinistra);
			Controls.Add(barra);
			Controls.Add(chat);
			// The form's MouseUp fires only for clicks on the form's own surface, not on its child
			// controls.
			MouseUp += new MouseEventHandler(zViewerMain_MouseUp);
			ResizeBegin += new EventHandler(zViewerMain_ResizeBegin);
			ResizeEnd += new EventHandler(zViewerMain_ResizeEnd);
		}

		private global::Util.ctlPulsante pulsante(Control contenitore, string testo)
		{
			global::Util.ctlPulsante p = new global::Util.ctlPulsante();
			p.ETICHETTA = testo;
			p.Width = 100;
			p.BackColor = Color.SteelBlue;
			// La didascalia alta 13 pixel non mostra il testo con i caratteri sostitutivi di Tahoma.
			p.caption.SetBounds(20, 2, 78, 18);
			contenitore.Controls.Add(p);
			return p;
		}

		private void elenco(Control contenitore, string titolo, Util.ctlObjBrowserX lista)
		{
			Label l = new Label();
			l.Text = titolo;
			l.Size = new Size(190, 16);
			// Each list is 140 pixels high; labels and lists flow top-down in the 200-pixel column
			// without wrapping.
			lista.Size = new Size(190, 140);
			contenitore.Controls.Add(l);
			contenitore.Controls.Add(lista);
		}

		/// <summary>
		/// Finestra la cui immagine viene copiata nella texture del desktop.
		/// </summary>
		public IntPtr getBrowseHandler()
		{
			return Handle;
		}

		/// <summary>
		/// Un clic fuori dalla vista restituisce la tastiera alla vista 3D.
		/// </summary>
		public void zViewerMain_MouseUp(object sender, MouseEventArgs e)
		{
			ctlzWorld2.Focus();
		}

		private void ctlzWorld2_KeyDown(object sender, KeyEventArgs e)
		{
			if (keydown != null)
				keydown(this, e);
		}

		private void ctlzWorld2_KeyUp(object sender, KeyEventArgs e)
		{
			if (keyup != null)
				keyup(this, e);
		}

		private void cmdMioMondo_Click(object sender, EventArgs e)
		{
			if (onMyWorld != null)
				onMyWorld(this, e);
		}

		private void scrollAnim_Scroll(object sender, ScrollEventArgs e)
		{
			// currentFrame is set before the event fires, so handlers read the new position.
			currentFrame = e.NewValue;
			if (onScrollAnim != null)
				onScrollAnim(this, e);
		}

		private void rtfSend_KeyDown(object sender, KeyEventArgs e)
		{
			// Return sends; Shift+Return falls through and adds a new line. SuppressKeyPress keeps
			// the sending Return out of the box.
			if (e.KeyCode == Keys.Return && !e.Shift)
			{
				e.SuppressKeyPress = true;
				cmdInvia_Click(sender, e);
			}
		}

		private void cmdInvia_Click(object sender, EventArgs e)
		{
			if (onSendText != null)
				onSendText(this, e);
		}

		private void zViewerMain_ResizeBegin(object sender, EventArgs e)
		{
			// onResizing fires when a drag starts, and onResizeH fires once when it ends.
			if (onResizing != null)
				onResizing(this, e);
		}

		private void zViewerMain_ResizeEnd(object sender, EventArgs e)
		{
			if (onResizeH != null)
				onResizeH(this, e);
		}
	}
}
