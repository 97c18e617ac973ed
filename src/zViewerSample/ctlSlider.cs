/*
 * Shows a background image with a disabled flat button acting as a marker; pressing the mouse on
 * the control moves the marker to the height of the press.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;


namespace zViewerSample
{
    public class ctlSlider : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Button button1;
        private System.ComponentModel.Container components = null;

        public ctlSlider()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ctlSlider));
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Enabled = false;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(3, 24);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(21, 8);
            this.button1.TabIndex = 0;
            this.button1.Text = "-----";
            // 
            // ctlSlider
            // 
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.button1);
            this.Name = "ctlSlider";
            this.Size = new System.Drawing.Size(26, 71);
            this.Load += new System.EventHandler(this.ctlSlider_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ctlSlider_MouseDown);
            this.ResumeLayout(false);

        }
        #endregion

        private void ctlSlider_Load(object sender, System.EventArgs e)
        {
        
        }

        private void ctlSlider_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // e.Y is in the control's own coordinates, so it maps straight to the marker's Top;
            // the marker's top edge lands at the press point and its 8-pixel height hangs below
            // it, with no bound to the 71-pixel control.
            button1.Top = e.Y;   
        }
    }
}
