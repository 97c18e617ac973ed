/*
 * A small button-like control that shows a caption label over three background picture boxes and
 * lightens itself while the mouse is over the caption. Entering the caption sets selected and
 * repaints, and a Paint handler on each child then covers the area being repainted with
 * translucent white. Leaving the caption clears selected and repaints without the overlay. The
 * highlight is drawn only on child controls, not on the control's own surface.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms.VisualStyles;

namespace Util {
    
    public class ctlPulsante : System.Windows.Forms.UserControl
{
    private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.PictureBox pictureBox3;
    private System.Windows.Forms.PictureBox pictureBox4;
   

    public System.Windows.Forms.Label caption;

    /// <summary>
    /// Passes straight through to the caption label's text, which starts as "nuovo".
    /// </summary>
    public string ETICHETTA {
        get { return this.caption.Text;}
        set{this.caption.Text=value;} 
    }

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

  
    public ctlPulsante()
    {
        // This call is required by the Windows.Forms Designer.
        InitializeComponent();
    
        // Runs after InitializeComponent, so it hooks only the three picture boxes and the label
        // that exist then; children added later get no highlight.
        foreach (Control c in this.Controls){
        c.Paint +=new PaintEventHandler(c_Paint);
        }
    }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ctlPulsante));
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.caption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.BackgroundImage")));
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(20, 22);
            this.pictureBox2.TabIndex = 1;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox3.BackgroundImage")));
            this.pictureBox3.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox3.Location = new System.Drawing.Point(53, 0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(28, 22);
            this.pictureBox3.TabIndex = 2;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox4.BackgroundImage")));
            this.pictureBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox4.Location = new System.Drawing.Point(0, 0);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(81, 22);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox4.TabIndex = 3;
            this.pictureBox4.TabStop = false;
            // 
            // caption
            // 
            this.caption.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.caption.BackColor = System.Drawing.Color.Transparent;
            this.caption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.caption.ForeColor = System.Drawing.Color.White;
            this.caption.Location = new System.Drawing.Point(17, 6);
            this.caption.Name = "caption";
            this.caption.Size = new System.Drawing.Size(48, 13);
            this.caption.TabIndex = 5;
            this.caption.Text = "nuovo";
            this.caption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.caption.Click += new System.EventHandler(this.caption_Click);
            this.caption.MouseEnter += new System.EventHandler(this.caption_MouseEnter);
            this.caption.MouseLeave += new System.EventHandler(this.caption_MouseLeave);
            // 
            // ctlPulsante
            // 
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.caption);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.pictureBox4);
            this.Name = "ctlPulsante";
            this.Size = new System.Drawing.Size(81, 22);
            this.MouseEnter += new System.EventHandler(this.ctlPulsante_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.ctlPulsante_MouseLeave);
            this.ResumeLayout(false);

        }
        #endregion

    private void pictureBox1_Click(object sender, System.EventArgs e)
    {

    }
    public bool selected=false;

    private void caption_Click(object sender, System.EventArgs e)
    {
        
    }
    public void c_Paint(object sender, PaintEventArgs e)
        {
        if (this.selected) {
            Graphics g = e.Graphics;

            // Alpha 150 of 255 gives white at about 59% opacity, so the child's content still
            // shows through, only lightened.
            SolidBrush b = new SolidBrush(Color.FromArgb(150, 255, 255, 255));
        g.FillRectangle(b, e.ClipRectangle);
        b.Dispose();
        }
        
      }

    private void ctlPulsante_MouseEnter(object sender, System.EventArgs e)
    {
        
    }

    private void ctlPulsante_MouseLeave(object sender, System.EventArgs e)
    {
    }

    private void caption_MouseEnter(object sender, System.EventArgs e)
    {
        // Refresh invalidates this control and its children and redraws them at once, so every
        // child's c_Paint sees the new flag.
        this.selected=true; 
        this.Refresh();
    }

    private void caption_MouseLeave(object sender, System.EventArgs e)
    {
        this.selected=false;
        this.Refresh();
    }
    }
}
