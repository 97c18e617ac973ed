/*
 * Shows three numeric fields labelled X, Y and Z, each with four decimals and starting at 1, above
 * a close button. The fields and the button are public, so the host reads the values and handles
 * the button directly, while visualizzaChiudi shows or hides the button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Util
{
	/// <summary>
	/// Descrizione di riepilogo per ctlScala.
	/// </summary>
	public class ctlScala : System.Windows.Forms.UserControl
	{

        
		public System.Windows.Forms.NumericUpDown X;
		public System.Windows.Forms.NumericUpDown Y;
		public System.Windows.Forms.NumericUpDown Z;
        private System.Windows.Forms.Label lX;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		public ctlPulsante cmdChiudi;
		/// <summary> 
		/// Variabile di progettazione necessaria.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Reads and writes the close button's Visible flag, so setting it false hides the button
		/// and leaves the three fields in place.
		/// </summary>
		public bool visualizzaChiudi 
		{ 
			get
			{
				return cmdChiudi.Visible;
			}
			set
			{
				cmdChiudi.Visible=value;
			}
		}
		public ctlScala()
		{
			// Chiamata richiesta da Progettazione finestre.
			InitializeComponent();
		}

		/// <summary> 
		/// Pulire le risorse in uso.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here; child controls are disposed by the
			// base class call.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Codice generato da Progettazione componenti
		/// <summary> 
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctlScala));
			this.X = new System.Windows.Forms.NumericUpDown();
			this.Y = new System.Windows.Forms.NumericUpDown();
			this.Z = new System.Windows.Forms.NumericUpDown();
			this.lX = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cmdChiudi = new Util.ctlPulsante();
			((System.ComponentModel.ISupportInitialize)(this.X)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Y)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Z)).BeginInit();
			this.SuspendLayout();
			// 
			// X
			// 
			this.X.BackColor = System.Drawing.Color.White;
			this.X.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.X.DecimalPlaces = 4;
			this.X.Font = new System.Drawing.Font("Tahoma", 8F);
			this.X.Increment = new System.Decimal(new int[] {
																1,
																0,
																0,
																131072});
			this.X.Location = new System.Drawing.Point(11, 0);
			this.X.Name = "X";
			this.X.Size = new System.Drawing.Size(64, 20);
			this.X.TabIndex = 1;
			this.X.ThousandsSeparator = true;
			this.X.Value = new System.Decimal(new int[] {
															1,
															0,
															0,
															0});
			// 
			// Y
			// 
			this.Y.BackColor = System.Drawing.Color.White;
			this.Y.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Y.DecimalPlaces = 4;
			this.Y.Font = new System.Drawing.Font("Tahoma", 8F);
			this.Y.Increment = new System.Decimal(new int[] {
																1,
																0,
																0,
																131072});
			this.Y.Location = new System.Drawing.Point(11, 22);
			this.Y.Name = "Y";
			this.Y.Size = new System.Drawing.Size(64, 20);
			this.Y.TabIndex = 2;
			this.Y.ThousandsSeparator = true;
			this.Y.Value = new System.Decimal(new int[] {
															1,
															0,
															0,
															0});
			// 
			// Z
			// 
			this.Z.BackColor = System.Drawing.Color.White;
			this.Z.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Z.DecimalPlaces = 4;
			this.Z.Font = new System.Drawing.Font("Tahoma", 8F);
			this.Z.Increment = new System.Decimal(new int[] {
																1,
																0,
																0,
																131072});
			this.Z.Location = new System.Drawing.Point(11, 44);
			this.Z.Name = "Z";
			this.Z.Size = new System.Drawing.Size(64, 20);
			this.Z.TabIndex = 3;
			this.Z.ThousandsSeparator = true;
			this.Z.Value = new System.Decimal(new int[] {
															1,
															0,
															0,
															0});
			// 
			// lX
			// 
			this.lX.Font = new System.Drawing.Font("Tahoma", 8F);
			this.lX.Location = new System.Drawing.Point(0, 2);
			this.lX.Name = "lX";
			this.lX.Size = new System.Drawing.Size(11, 14);
			this.lX.TabIndex = 4;
			this.lX.Text = "X";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8F);
			this.label1.Location = new System.Drawing.Point(0, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(11, 14);
			this.label1.TabIndex = 5;
			this.label1.Text = "Y";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8F);
			this.label2.Location = new System.Drawing.Point(0, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(11, 14);
			this.label2.TabIndex = 6;
			this.label2.Text = "Z";
			// 
			// cmdChiudi
			// 
			this.cmdChiudi.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdChiudi.BackgroundImage")));
			this.cmdChiudi.ETICHETTA = "Chiudi";
			this.cmdChiudi.Location = new System.Drawing.Point(0, 65);
			this.cmdChiudi.Name = "cmdChiudi";
			this.cmdChiudi.Size = new System.Drawing.Size(75, 22);
			this.cmdChiudi.TabIndex = 7;
			// 
			// ctlScala
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.cmdChiudi);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lX);
			this.Controls.Add(this.Z);
			this.Controls.Add(this.Y);
			this.Controls.Add(this.X);
			this.Font = new System.Drawing.Font("Tahoma", 8F);
			this.Name = "ctlScala";
			this.Size = new System.Drawing.Size(79, 92);
			this.Load += new System.EventHandler(this.ctlScala_Load);
			((System.ComponentModel.ISupportInitialize)(this.X)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Y)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Z)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void ctlScala_Load(object sender, System.EventArgs e)
		{
		
		}
	}
}
