/*
 * A borderless, topmost form that reports loading progress. update shows bytes received against
 * max, with a speed and a time-remaining estimate; updateOggetti shows a count of loaded objects;
 * Octree_update shows triangles processed. Callers set the public fields max, nomeScena and
 * nomeOggetto, and may reset lasttime, before reporting. streamCopy copies a stream in chunks and
 * raises Transfer with a running byte count. update and updateOggetti also call avanza, which
 * steps the same four-bar animation that timer1 runs while the form is visible.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Threading;

/// <summary>
/// Gestisce il caricamento della scena
/// </summary>
namespace zViewerSample
{
	public class formCaricamentoScena : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblLoadingWorld;
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.ProgressBar progressBar1;
		/// <summary>
		/// The total that progress is measured against. The update methods divide by it and print
		/// it, so set it before any of them runs.
		/// </summary>
		public long max;
		public string nomeScena;
		public string nomeOggetto;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Label l_NomeForm;
		private System.Windows.Forms.Label lblSpeed;
		private System.Windows.Forms.Label lblSpeedValue;
		private System.Windows.Forms.Label lblTimeRemaining;
		private System.Windows.Forms.Label lblTimeRemainingValue;
		private System.Windows.Forms.Label lblOggetto;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel t4;
		private System.Windows.Forms.Panel t3;
		private System.Windows.Forms.Panel t2;
		private System.Windows.Forms.Panel t1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The tt counters start at 0, 2, 4 and 6, which puts each bar at a different phase. For t1
		/// over four ticks: three ticks move it up 2 each, then the fourth resets tt1 and moves it
		/// down 8 and up 2. The net change is zero, so the bars ripple in place.
		/// </summary>
		private int ts1;
		private int ts2;
		private int ts3;
		private int ts4;
		private int tt1;
		private int tt2 = 2;
		private int tt3 = 4;
		private int tt4 = 6;

		public formCaricamentoScena()
		{
			//
			// Necessario per il supporto della finestra di progettazione
			//
			InitializeComponent();
		}


		/// <summary>
		/// Pulire le risorse in uso.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Codice generato da Progettazione Windows Form
		/// <summary>
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formCaricamentoScena));
			this.lblLoadingWorld = new System.Windows.Forms.Label();
			this.lblProgress = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.l_NomeForm = new System.Windows.Forms.Label();
			this.lblSpeed = new System.Windows.Forms.Label();
			this.lblSpeedValue = new System.Windows.Forms.Label();
			this.lblTimeRemaining = new System.Windows.Forms.Label();
			this.lblTimeRemainingValue = new System.Windows.Forms.Label();
			this.lblOggetto = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.panel4 = new System.Windows.Forms.Panel();
			this.t4 = new System.Windows.Forms.Panel();
			this.t3 = new System.Windows.Forms.Panel();
			this.t2 = new System.Windows.Forms.Panel();
			this.t1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// lblLoadingWorld
			// 
			this.lblLoadingWorld.BackColor = System.Drawing.Color.Transparent;
			this.lblLoadingWorld.Font = new System.Drawing.Font("ELEGANCE", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(2)));
			this.lblLoadingWorld.ForeColor = System.Drawing.Color.Coral;
			this.lblLoadingWorld.Location = new System.Drawing.Point(109, 160);
			this.lblLoadingWorld.Name = "lblLoadingWorld";
			this.lblLoadingWorld.Size = new System.Drawing.Size(280, 24);
			this.lblLoadingWorld.TabIndex = 0;
			this.lblLoadingWorld.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblLoadingWorld.Click += new System.EventHandler(this.lblLoadingWorld_Click);
			// 
			// lblProgress
			// 
			this.lblProgress.BackColor = System.Drawing.Color.Transparent;
			this.lblProgress.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(128)), ((System.Byte)(0)));
			this.lblProgress.Location = new System.Drawing.Point(8, 240);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(480, 16);
			this.lblProgress.TabIndex = 1;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(8, 192);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(480, 16);
			this.progressBar1.TabIndex = 2;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(560, 136);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(32, 32);
			this.pictureBox2.TabIndex = 8;
			this.pictureBox2.TabStop = false;
			this.pictureBox2.Visible = false;
			// 
			// l_NomeForm
			// 
			this.l_NomeForm.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(2)));
			this.l_NomeForm.Location = new System.Drawing.Point(576, 32);
			this.l_NomeForm.Name = "l_NomeForm";
			this.l_NomeForm.Size = new System.Drawing.Size(328, 16);
			this.l_NomeForm.TabIndex = 7;
			this.l_NomeForm.Text = "   Attendi il caricamento";
			this.l_NomeForm.Visible = false;
			this.l_NomeForm.Click += new System.EventHandler(this.l_NomeForm_Click);
			// 
			// lblSpeed
			// 
			this.lblSpeed.BackColor = System.Drawing.Color.Transparent;
			this.lblSpeed.Font = new System.Drawing.Font("Tahoma", 8F);
			this.lblSpeed.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(45)), ((System.Byte)(159)), ((System.Byte)(215)));
			this.lblSpeed.Location = new System.Drawing.Point(359, 208);
			this.lblSpeed.Name = "lblSpeed";
			this.lblSpeed.Size = new System.Drawing.Size(41, 16);
			this.lblSpeed.TabIndex = 10;
			this.lblSpeed.Text = "Vel.";
			// 
			// lblSpeedValue
			// 
			this.lblSpeedValue.BackColor = System.Drawing.Color.Transparent;
			this.lblSpeedValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(128)), ((System.Byte)(0)));
			this.lblSpeedValue.Location = new System.Drawing.Point(398, 208);
			this.lblSpeedValue.Name = "lblSpeedValue";
			this.lblSpeedValue.Size = new System.Drawing.Size(89, 16);
			this.lblSpeedValue.TabIndex = 11;
			// 
			// lblTimeRemaining
			// 
			this.lblTimeRemaining.BackColor = System.Drawing.Color.Transparent;
			this.lblTimeRemaining.Font = new System.Drawing.Font("Tahoma", 8F);
			this.lblTimeRemaining.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(45)), ((System.Byte)(159)), ((System.Byte)(215)));
			this.lblTimeRemaining.Location = new System.Drawing.Point(8, 208);
			this.lblTimeRemaining.Name = "lblTimeRemaining";
			this.lblTimeRemaining.Size = new System.Drawing.Size(104, 16);
			this.lblTimeRemaining.TabIndex = 12;
			this.lblTimeRemaining.Text = "Tempo rimanente";
			// 
			// lblTimeRemainingValue
			// 
			this.lblTimeRemainingValue.BackColor = System.Drawing.Color.Transparent;
			this.lblTimeRemainingValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(128)), ((System.Byte)(0)));
			this.lblTimeRemainingValue.Location = new System.Drawing.Point(111, 208);
			this.lblTimeRemainingValue.Name = "lblTimeRemainingValue";
			this.lblTimeRemainingValue.Size = new System.Drawing.Size(249, 16);
			this.lblTimeRemainingValue.TabIndex = 13;
		
			// 
			// lblOggetto
			// 
			this.lblOggetto.BackColor = System.Drawing.Color.Transparent;
			this.lblOggetto.Location = new System.Drawing.Point(8, 145);
			this.lblOggetto.Name = "lblOggetto";
			this.lblOggetto.Size = new System.Drawing.Size(479, 16);
			this.lblOggetto.TabIndex = 14;
			this.lblOggetto.Visible = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(500, 286);
			this.pictureBox1.TabIndex = 15;
			this.pictureBox1.TabStop = false;
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 300;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.Color.Silver;
			this.panel4.Location = new System.Drawing.Point(228, 266);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(12, 8);
			this.panel4.TabIndex = 30;
			// 
			// t4
			// 
			this.t4.BackColor = System.Drawing.Color.Silver;
			this.t4.Location = new System.Drawing.Point(265, 252);
			this.t4.Name = "t4";
			this.t4.Size = new System.Drawing.Size(7, 16);
			this.t4.TabIndex = 29;
			// 
			// t3
			// 
			this.t3.BackColor = System.Drawing.Color.Silver;
			this.t3.Location = new System.Drawing.Point(257, 254);
			this.t3.Name = "t3";
			this.t3.Size = new System.Drawing.Size(7, 16);
			this.t3.TabIndex = 28;
			// 
			// t2
			// 
			this.t2.BackColor = System.Drawing.Color.Silver;
			this.t2.Location = new System.Drawing.Point(249, 256);
			this.t2.Name = "t2";
			this.t2.Size = new System.Drawing.Size(7, 16);
			this.t2.TabIndex = 27;
			// 
			// t1
			// 
			this.t1.BackColor = System.Drawing.Color.Silver;
			this.t1.Location = new System.Drawing.Point(241, 258);
			this.t1.Name = "t1";
			this.t1.Size = new System.Drawing.Size(7, 16);
			this.t1.TabIndex = 26;
			// 
			// formCaricamentoScena
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(500, 286);
			this.ControlBox = false;
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.t4);
			this.Controls.Add(this.t3);
			this.Controls.Add(this.t2);
			this.Controls.Add(this.t1);
			this.Controls.Add(this.lblOggetto);
			this.Controls.Add(this.lblTimeRemainingValue);
			this.Controls.Add(this.lblTimeRemaining);
			this.Controls.Add(this.lblSpeedValue);
			this.Controls.Add(this.lblSpeed);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.lblProgress);
			this.Controls.Add(this.lblLoadingWorld);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.l_NomeForm);
			this.Controls.Add(this.pictureBox1);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "formCaricamentoScena";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.formCaricamentoScena_Load);
			this.VisibleChanged += new System.EventHandler(this.formCaricamentoScena_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Puts any text in the time-remaining label. Refresh repaints at once instead of waiting
		/// for the message loop.
		/// </summary>
		public void setmessage ( string msg )
		{
			lblTimeRemainingValue.Text = msg;
			Refresh();
		}
		/// <summary>
		/// Rappreseta gli stati del form
		/// </summary>
		public void update ( long byteRicevuti )
		{

		    	// Any exception is written to the console, and the label updates after the failing
		    	// step are skipped.
		    	try 
				{			
				avanza();
				DateTime t = DateTime.Now;
												

				// Elapsed time is counted from lasttime, which is the construction time unless a
				// caller resets it.
				TimeSpan tempo = t.Subtract(lasttime);

				lblLoadingWorld.Text = nomeScena;				 
				lblProgress.Text = byteRicevuti.ToString() + " bytes ricevuti su " +
					max.ToString();
				progressBar1.Maximum = 100;
				
				float percentualetotale = ((float)byteRicevuti/(float)max)*100;				
				// Above 100% the bar keeps its last value, because ProgressBar rejects a Value
				// above Maximum; at 100% it is full.
				if(percentualetotale<=progressBar1.Maximum)
				   progressBar1.Value = (int)((float)byteRicevuti/(float)max*100);

				// Average speed since lasttime. For example, 2,048,000 bytes in 4 s gives 512,000
				// B/s, which the label shows as 500KB/S.
				float velocitainbyte = (float)(byteRicevuti/tempo.TotalSeconds) ;
				lblSpeedValue.Text = ((int)(byteRicevuti/tempo.TotalSeconds)/1024).ToString()+"KB/S";

				// -1 stands for no estimate, so zero speed shows " -- ". With max 10,000,000 and
				// the speed above, 7,952,000 / 512,000 truncates to 15 secondi.
				long time = -1;
				long rimangono = (max - byteRicevuti);
				if(velocitainbyte > 0)
				{
				   time = (long)(rimangono / velocitainbyte);
				}
				if(time < 0)
				{	lblTimeRemainingValue.Text = " -- ";
				}
				else if(time == 1)
					lblTimeRemainingValue.Text = " Un secondo";
				else
					lblTimeRemainingValue.Text = " "+time.ToString()+"secondi";

			    lblOggetto.Text = nomeOggetto;
				Refresh();
				}
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
				}
		}

		/// <summary>
		/// Switches the bar from a percentage scale to a raw count, with max as its Maximum.
		/// </summary>
		public void updateOggetti ( long oggettiCaricati )
		{
			avanza();
			lblProgress.Text = oggettiCaricati.ToString() + " oggetti caricati su " +
				max.ToString();
			// oggettiCaricati must lie between 0 and max, and max must fit in an int, or the bar
			// throws. Nothing catches it here.
			progressBar1.Maximum = (int)max;
			progressBar1.Value = (int)oggettiCaricati;
			Refresh();
		}

		
		public delegate void TransferEventHandler(Object sender,
			TransferEventArgs e);
		
		/// <summary>
		/// Holds the combined Transfer handlers and stays null until one is added.
		/// </summary>
		private TransferEventHandler transferDelegate;

		public event TransferEventHandler Transfer
		{
			// Synchronized locks on the instance, so concurrent add and remove calls cannot lose a
			// handler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				transferDelegate = (TransferEventHandler)
					Delegate.Combine(transferDelegate, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				transferDelegate = (TransferEventHandler)
					Delegate.Remove(transferDelegate, value);
			}
		}
		
		public DateTime lasttime = DateTime.Now;
		public int byteLetti;


		/// <summary>
		/// byteLetti is never reset here, so subscribers get a running total across every copy made
		/// through this form. A Transfer handler must be attached before copying, since transferDelegate is
		/// invoked directly. Neither stream is closed; both stay with the caller.
		/// </summary>
		public void streamCopy(Stream source, Stream target)
		{  
			byte[] buffer = new byte[zViewer.webbuffsize];
			try 
			{
				int copiati;
				// Read returns 0 at end of stream, which ends the loop. Each chunk is written
				// before the total grows and the event fires.
				while((copiati = source.Read( buffer, 0, buffer.Length)) > 0)
				{	
					target.Write(buffer,0,copiati);
					byteLetti = byteLetti + copiati;
					TransferEventArgs e = new TransferEventArgs();
					e.byteTrasferiti = byteLetti;
					transferDelegate(this, e);
				}
			}
			finally
			{
				// The flush runs even when a read, a write or a handler throws, and the exception
				// still propagates.
				target.Flush();				
			}

			
		}


		/// <summary>
		/// Rappreseta gli stati del form per la triangolazione dei dati
		/// </summary>
		public void Octree_update ( long triangle )
		{
			// Unlike update, this has no try block and does not call avanza.
			DateTime t = DateTime.Now;
												

			TimeSpan tempo = t.Subtract(lasttime);

			progressBar1.Maximum = 100;
			
			progressBar1.Value = (int)((float)triangle/(float)max*100);
			lblLoadingWorld.Text = "Elaborando Octree per: "+nomeScena;	 
			lblProgress.Text = triangle.ToString() + " triangoli elaborati su " +
				max.ToString();

			float velocitainbyte = (float)(triangle/tempo.TotalSeconds) ;
			// Shows the raw float speed, decimals included.
			lblSpeedValue.Text = velocitainbyte.ToString()+"tri/sec";

			long time = -1;
			long rimangono = (max - triangle);
			
			if(velocitainbyte > 0)
			{
				time = (long)(rimangono / velocitainbyte);
			}
			// Turns the seconds into h:m:s without zero padding; for example, 3725 shows as 1:2:5.
			tempo = TimeSpan.FromSeconds(time);
			lblTimeRemainingValue.Text = "mancano: " + tempo.Hours + ":" + tempo.Minutes + ":" + tempo.Seconds ;
			Refresh();
			
		}


		private void formCaricamentoScena_Load(object sender, System.EventArgs e)
		{

		}

		private void l_NomeForm_Click(object sender, System.EventArgs e)
		{

		}

		private void lblLoadingWorld_Click(object sender, System.EventArgs e)
		{

		}
	
		/// <summary>
		/// Steps the animation directly, so each progress report moves the bars in addition to the
		/// timer ticks.
		/// </summary>
		public void avanza()
		{
			timer1_Tick(this, null);
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// The bars stay still while the form is hidden.
			if(Visible)
			{
				tt1 +=2;
				tt2 +=2;
				tt3 +=2;
				tt4 +=2;
				if(tt1==8)
				{
					tt1=0;
					t1.Top += 8;
				}
				if(tt2==8)
				{
					tt2=0;
					t2.Top += 8;
				}
				if(tt3==8)
				{
					tt3=0;
					t3.Top += 8;
				}
				if(tt4==8)
				{
					tt4=0;
					t4.Top += 8;
				}
				t1.Top -=2;
				t2.Top -=2;
				t3.Top -=2;
				t4.Top -=2;

			}
		}

		/// <summary>
		/// timer1 is enabled at design time; this handler ties its running to the form's
		/// visibility.
		/// </summary>
		private void formCaricamentoScena_VisibleChanged(object sender, System.EventArgs e)
		{
			if(Visible)
				timer1.Start();
			else
				timer1.Stop();
		}

	}
	/// <summary>
	/// Carries the running byte count that streamCopy sets in byteTrasferiti. nomeRisorsa defaults
	/// to an empty string, and size is not set here.
	/// </summary>
	public class TransferEventArgs : System.EventArgs
	{
		private long p_byteTrasferiti;

		public long byteTrasferiti
		{
			set { p_byteTrasferiti = value; }
			get { return p_byteTrasferiti; }
		}

		public string nomeRisorsa
		{
			set { p_nomeRisorsa = value; }
			get { return p_nomeRisorsa; }
		}

		private string p_nomeRisorsa = "";
		public long size;
	}
}
