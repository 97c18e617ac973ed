/*
 * A panel for editing weld tolerances and attribute weights as text fields and starting the weld
 * from a Go button. setEpsilons and setWeights store the objects and copy their values into the
 * fields. Pressing Go parses every field back into epsilons, weights and numvert, then raises
 * onWeld with the epsilons. Subscribers read weights, numvert, weldAction and simplifyAction from
 * the public fields, because only the epsilons travel with the event. Any parse or handler
 * exception shows one error message.
 */
namespace zViewerSample
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Microsoft.DirectX;
    using Microsoft.DirectX.Direct3D;
    using Util;
    using System.Management;



    public class ctlWeld : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// Starts false to match chkSimplify, which is unchecked at design time, and is kept in
        /// step by chkSimplify_CheckedChanged.
        /// </summary>
        public bool simplifyAction=false;
        private System.Windows.Forms.Button button1;
        private zViewerSample.ctlText txtPosizione;
        private zViewerSample.ctlText ctlText1;
        private zViewerSample.ctlText ctlText2;
        private zViewerSample.ctlText ctlText3;
        private zViewerSample.ctlText ctlText4;
        private zViewerSample.ctlText ctlBoundary;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private zViewerSample.ctlText ctlNormal;
        private zViewerSample.ctlText ctlDiffuse;
        private zViewerSample.ctlText ctlSpecular;
        private zViewerSample.ctlText ctBinormal;
        private zViewerSample.ctlText ctlTangent;
        private zViewerSample.ctlText ctlTxCoord0;
        private System.Windows.Forms.CheckBox chkWeld;
        private System.Windows.Forms.CheckBox chkSimplify;
        private zViewerSample.ctlText ctlNumVert;
        private zViewerSample.ctlText ctlepsSpecular;
        private zViewerSample.ctlText ctlepsBinorm;
        private zViewerSample.ctlText ctlBlendWeights;
        private zViewerSample.ctlText ctlepsTang;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ctlWeld()
        {
            InitializeComponent();
        }

        public delegate void onWeldHandler ( object sender,  WeldEpsilons epsilons);
        private onWeldHandler onWeldDelegate;
        /// <summary>
        /// Both accessors lock on the control instance, so adding and removing handlers from
        /// different threads cannot lose an update to the delegate.
        /// </summary>
        public event onWeldHandler onWeld {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                onWeldDelegate += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                onWeldDelegate-=value;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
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
		   #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ctlWeld));
            this.button1 = new System.Windows.Forms.Button();
            this.ctlText1 = new zViewerSample.ctlText();
            this.ctlText2 = new zViewerSample.ctlText();
            this.ctlText3 = new zViewerSample.ctlText();
            this.ctlText4 = new zViewerSample.ctlText();
            this.ctlBoundary = new zViewerSample.ctlText();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ctlTxCoord0 = new zViewerSample.ctlText();
            this.ctlTangent = new zViewerSample.ctlText();
            this.ctBinormal = new zViewerSample.ctlText();
            this.ctlSpecular = new zViewerSample.ctlText();
            this.ctlDiffuse = new zViewerSample.ctlText();
            this.ctlNormal = new zViewerSample.ctlText();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkWeld = new System.Windows.Forms.CheckBox();
            this.chkSimplify = new System.Windows.Forms.CheckBox();
            this.ctlNumVert = new zViewerSample.ctlText();
            this.ctlepsSpecular = new zViewerSample.ctlText();
            this.ctlepsBinorm = new zViewerSample.ctlText();
            this.ctlBlendWeights = new zViewerSample.ctlText();
            this.ctlepsTang = new zViewerSample.ctlText();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.OrangeRed;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button1.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.button1.ForeColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(1, 301);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(251, 25);
            this.button1.TabIndex = 0;
            this.button1.Text = "Go";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // ctlText1
            // 
            this.ctlText1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlText1.BackColor = System.Drawing.Color.Bisque;
            this.ctlText1.Etichetta = "Posizione";
            this.ctlText1.Location = new System.Drawing.Point(10, 18);
            this.ctlText1.Name = "ctlText1";
            this.ctlText1.Size = new System.Drawing.Size(69, 42);
            this.ctlText1.TabIndex = 1;
            this.ctlText1.Testo = "";
            // 
            // ctlText2
            // 
            this.ctlText2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlText2.BackColor = System.Drawing.Color.Bisque;
            this.ctlText2.Etichetta = "CoordTxtr0";
            this.ctlText2.Location = new System.Drawing.Point(10, 59);
            this.ctlText2.Name = "ctlText2";
            this.ctlText2.Size = new System.Drawing.Size(69, 42);
            this.ctlText2.TabIndex = 2;
            this.ctlText2.Testo = "";
            // 
            // ctlText3
            // 
            this.ctlText3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlText3.BackColor = System.Drawing.Color.Bisque;
            this.ctlText3.Etichetta = "Normali";
            this.ctlText3.Location = new System.Drawing.Point(10, 100);
            this.ctlText3.Name = "ctlText3";
            this.ctlText3.Size = new System.Drawing.Size(69, 42);
            this.ctlText3.TabIndex = 3;
            this.ctlText3.Testo = "";
            // 
            // ctlText4
            // 
            this.ctlText4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlText4.BackColor = System.Drawing.Color.Bisque;
            this.ctlText4.Etichetta = "Tessellate";
            this.ctlText4.Location = new System.Drawing.Point(10, 141);
            this.ctlText4.Name = "ctlText4";
            this.ctlText4.Size = new System.Drawing.Size(69, 42);
            this.ctlText4.TabIndex = 4;
            this.ctlText4.Testo = "";
            // 
            // ctlBoundary
            // 
            this.ctlBoundary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlBoundary.BackColor = System.Drawing.Color.Wheat;
            this.ctlBoundary.Etichetta = "Boundary";
            this.ctlBoundary.Location = new System.Drawing.Point(8, 15);
            this.ctlBoundary.Name = "ctlBoundary";
            this.ctlBoundary.Size = new System.Drawing.Size(77, 42);
            this.ctlBoundary.TabIndex = 2;
            this.ctlBoundary.Testo = "";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.ctlTxCoord0);
            this.groupBox1.Controls.Add(this.ctlTangent);
            this.groupBox1.Controls.Add(this.ctBinormal);
            this.groupBox1.Controls.Add(this.ctlSpecular);
            this.groupBox1.Controls.Add(this.ctlDiffuse);
            this.groupBox1.Controls.Add(this.ctlNormal);
            this.groupBox1.Controls.Add(this.ctlBoundary);
            this.groupBox1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.groupBox1.Location = new System.Drawing.Point(155, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(91, 295);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Weights";
            // 
            // ctlTxCoord0
            // 
            this.ctlTxCoord0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlTxCoord0.BackColor = System.Drawing.Color.Wheat;
            this.ctlTxCoord0.Etichetta = "Texture0";
            this.ctlTxCoord0.Location = new System.Drawing.Point(8, 251);
            this.ctlTxCoord0.Name = "ctlTxCoord0";
            this.ctlTxCoord0.Size = new System.Drawing.Size(77, 40);
            this.ctlTxCoord0.TabIndex = 8;
            this.ctlTxCoord0.Testo = "";
            // 
            // ctlTangent
            // 
            this.ctlTangent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlTangent.BackColor = System.Drawing.Color.Wheat;
            this.ctlTangent.Etichetta = "Tangent";
            this.ctlTangent.Location = new System.Drawing.Point(8, 212);
            this.ctlTangent.Name = "ctlTangent";
            this.ctlTangent.Size = new System.Drawing.Size(77, 40);
            this.ctlTangent.TabIndex = 7;
            this.ctlTangent.Testo = "";
            // 
            // ctBinormal
            // 
            this.ctBinormal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctBinormal.BackColor = System.Drawing.Color.Wheat;
            this.ctBinormal.Etichetta = "Binormal";
            this.ctBinormal.Location = new System.Drawing.Point(8, 173);
            this.ctBinormal.Name = "ctBinormal";
            this.ctBinormal.Size = new System.Drawing.Size(77, 40);
            this.ctBinormal.TabIndex = 6;
            this.ctBinormal.Testo = "";
            // 
            // ctlSpecular
            // 
            this.ctlSpecular.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlSpecular.BackColor = System.Drawing.Color.Wheat;
            this.ctlSpecular.Etichetta = "Specular";
            this.ctlSpecular.Location = new System.Drawing.Point(8, 134);
            this.ctlSpecular.Name = "ctlSpecular";
            this.ctlSpecular.Size = new System.Drawing.Size(77, 40);
            this.ctlSpecular.TabIndex = 5;
            this.ctlSpecular.Testo = "";
            // 
            // ctlDiffuse
            // 
            this.ctlDiffuse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlDiffuse.BackColor = System.Drawing.Color.Wheat;
            this.ctlDiffuse.Etichetta = "Diffuse";
            this.ctlDiffuse.Location = new System.Drawing.Point(8, 95);
            this.ctlDiffuse.Name = "ctlDiffuse";
            this.ctlDiffuse.Size = new System.Drawing.Size(77, 40);
            this.ctlDiffuse.TabIndex = 4;
            this.ctlDiffuse.Testo = "";
            // 
            // ctlNormal
            // 
            this.ctlNormal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlNormal.BackColor = System.Drawing.Color.Wheat;
            this.ctlNormal.Etichetta = "Normal";
            this.ctlNormal.Location = new System.Drawing.Point(8, 56);
            this.ctlNormal.Name = "ctlNormal";
            this.ctlNormal.Size = new System.Drawing.Size(77, 40);
            this.ctlNormal.TabIndex = 3;
            this.ctlNormal.Testo = "";
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.ctlepsTang);
            this.groupBox2.Controls.Add(this.ctlBlendWeights);
            this.groupBox2.Controls.Add(this.ctlepsBinorm);
            this.groupBox2.Controls.Add(this.ctlepsSpecular);
            this.groupBox2.Controls.Add(this.ctlText4);
            this.groupBox2.Controls.Add(this.ctlText3);
            this.groupBox2.Controls.Add(this.ctlText2);
            this.groupBox2.Controls.Add(this.ctlText1);
            this.groupBox2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.groupBox2.ForeColor = System.Drawing.Color.Black;
            this.groupBox2.Location = new System.Drawing.Point(2, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(149, 189);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "WeldEpsilons";
            // 
            // chkWeld
            // 
            this.chkWeld.BackColor = System.Drawing.Color.Transparent;
            this.chkWeld.Checked = true;
            this.chkWeld.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkWeld.Location = new System.Drawing.Point(5, 192);
            this.chkWeld.Name = "chkWeld";
            this.chkWeld.Size = new System.Drawing.Size(125, 24);
            this.chkWeld.TabIndex = 7;
            this.chkWeld.Text = "Weld";
            this.chkWeld.CheckedChanged += new System.EventHandler(this.chkWeld_CheckedChanged);
            // 
            // chkSimplify
            // 
            this.chkSimplify.BackColor = System.Drawing.Color.Transparent;
            this.chkSimplify.Location = new System.Drawing.Point(4, 215);
            this.chkSimplify.Name = "chkSimplify";
            this.chkSimplify.TabIndex = 8;
            this.chkSimplify.Text = "Simplify";
            this.chkSimplify.CheckedChanged += new System.EventHandler(this.chkSimplify_CheckedChanged);
            // 
            // ctlNumVert
            // 
            this.ctlNumVert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlNumVert.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.ctlNumVert.Etichetta = "MinVertex";
            this.ctlNumVert.Location = new System.Drawing.Point(4, 240);
            this.ctlNumVert.Name = "ctlNumVert";
            this.ctlNumVert.Size = new System.Drawing.Size(59, 40);
            this.ctlNumVert.TabIndex = 9;
            this.ctlNumVert.Testo = "1";
            // 
            // ctlepsSpecular
            // 
            this.ctlepsSpecular.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlepsSpecular.BackColor = System.Drawing.Color.Bisque;
            this.ctlepsSpecular.Etichetta = "Specular";
            this.ctlepsSpecular.Location = new System.Drawing.Point(81, 18);
            this.ctlepsSpecular.Name = "ctlepsSpecular";
            this.ctlepsSpecular.Size = new System.Drawing.Size(65, 42);
            this.ctlepsSpecular.TabIndex = 5;
            this.ctlepsSpecular.Testo = "";
            // 
            // ctlepsBinorm
            // 
            this.ctlepsBinorm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlepsBinorm.BackColor = System.Drawing.Color.Bisque;
            this.ctlepsBinorm.Etichetta = "Binormal";
            this.ctlepsBinorm.Location = new System.Drawing.Point(81, 59);
            this.ctlepsBinorm.Name = "ctlepsBinorm";
            this.ctlepsBinorm.Size = new System.Drawing.Size(65, 42);
            this.ctlepsBinorm.TabIndex = 6;
            this.ctlepsBinorm.Testo = "";
            // 
            // ctlBlendWeights
            // 
            this.ctlBlendWeights.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlBlendWeights.BackColor = System.Drawing.Color.Bisque;
            this.ctlBlendWeights.Etichetta = "BlendW";
            this.ctlBlendWeights.Location = new System.Drawing.Point(81, 100);
            this.ctlBlendWeights.Name = "ctlBlendWeights";
            this.ctlBlendWeights.Size = new System.Drawing.Size(65, 42);
            this.ctlBlendWeights.TabIndex = 7;
            this.ctlBlendWeights.Testo = "";
            // 
            // ctlepsTang
            // 
            this.ctlepsTang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlepsTang.BackColor = System.Drawing.Color.Bisque;
            this.ctlepsTang.Etichetta = "Tangent";
            this.ctlepsTang.Location = new System.Drawing.Point(81, 141);
            this.ctlepsTang.Name = "ctlepsTang";
            this.ctlepsTang.Size = new System.Drawing.Size(65, 42);
            this.ctlepsTang.TabIndex = 8;
            this.ctlepsTang.Testo = "";
            // 
            // ctlWeld
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.ctlNumVert);
            this.Controls.Add(this.chkSimplify);
            this.Controls.Add(this.chkWeld);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button1);
            this.Name = "ctlWeld";
            this.Size = new System.Drawing.Size(252, 326);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Starts true to match chkWeld, which is checked at design time.
        /// </summary>
        public bool weldAction=true;
        /// <summary>
        /// The simplify target, read from ctlNumVert when Go is pressed.
        /// </summary>
        public int numvert = 1;
        /// <summary>
        /// Default instances used until setEpsilons or setWeights replaces them; FieldToEpsilon and
        /// FieldToWeights write into whichever instance is current.
        /// </summary>
        public WeldEpsilons epsilons=new WeldEpsilons();
        public AttributeWeights weights=new AttributeWeights();

        public void setEpsilons(WeldEpsilons e) {
            this.epsilons = e;
            epsToField();
        }
         public void setWeights(AttributeWeights w)
         {
             weights = w;
             weightsToField();
         }

        /// <summary>
        /// Only texture coordinate slot 0 is shown; the other attribute weights have no field.
        /// </summary>
        private void weightsToField() {
            this.ctBinormal.Testo = weights.Binormal.ToString();
            this.ctlBoundary.Testo =weights.Boundary.ToString();
            this.ctlDiffuse.Testo = weights.Diffuse.ToString();
            this.ctlNormal.Testo = weights.Normal.ToString();
            this.ctlSpecular.Testo = weights.Specular.ToString();
            this.ctlTangent.Testo=weights.Tangent.ToString();
            this.ctlTxCoord0.Testo=weights.TextureCoordinate[0].ToString();
        }
        private void epsToField() {
            this.ctlText1.Testo = epsilons.Position.ToString();
            this.ctlText2.Testo =epsilons.TextureCoordinate[0].ToString();
            this.ctlText3.Testo = epsilons.Normal.ToString();
            this.ctlText4.Testo = epsilons.TessellateFactor.ToString();
            this.ctlepsBinorm.Testo = epsilons.Binormal.ToString();
            this.ctlBlendWeights.Testo = epsilons.BlendWeights.ToString();
            this.ctlepsSpecular.Testo = epsilons.Specular.ToString();
            this.ctlepsTang.Testo = epsilons.Tangent.ToString();
        }
        /// <summary>
        /// Parses with the current culture, so the decimal separator follows the system settings.
        /// An empty or non-numeric field, such as "", throws FormatException, which button1_Click
        /// catches.
        /// </summary>
        public float fp(string o) {
            return float.Parse(o);
        }

        public void FieldToWeights() {

           this.weights.Binormal = fp(this.ctBinormal.Testo);
           this.weights.Boundary=fp(this.ctlBoundary.Testo);
           this.weights.Diffuse =fp(this.ctlDiffuse.Testo);
           this.weights.Normal =fp(this.ctlNormal.Testo);
           this.weights.Specular =fp(this.ctlSpecular.Testo);
           this.weights.Tangent =fp(this.ctlTangent.Testo);
           // Replaces the whole array instead of writing slot 0. Slot 0 comes from the field, slot
           // 1 is always 0.1, and slots 2 to 7 are 0, so any earlier values in those slots are
           // lost.
           this.weights.TextureCoordinate=new float[8]{
           fp(this.ctlTxCoord0.Testo),
           0.1f,
           0f,
           0f,
           0f,
           0f,
           0f,
           0f
                                                      };
           
        }

        public void FieldToEpsilon() {
            this.epsilons.Position =float.Parse(this.ctlText1.Testo);
            // Unlike the weights, this writes into the existing array, so slots 1 and above keep
            // their current values.
            this.epsilons.TextureCoordinate[0] =float.Parse(this.ctlText2.Testo);
            this.epsilons.Normal =float.Parse(this.ctlText3.Testo);
            this.epsilons.TessellateFactor = float.Parse(this.ctlText4.Testo);
            this.epsilons.Binormal=fp(this.ctlepsBinorm.Testo);
            this.epsilons.BlendWeights=fp(this.ctlBlendWeights.Testo);
            this.epsilons.Specular=fp(this.ctlepsSpecular.Testo);
            this.epsilons.Tangent=fp(this.ctlepsTang.Testo);

        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            try {
                // Fields are parsed in order and written as they go. If a weight field fails, the
                // epsilons have already been updated, and numvert keeps its old value.
                FieldToEpsilon();
                FieldToWeights();
                // Needs an integer, so "1" parses but "1.5" throws.
                numvert = int.Parse(ctlNumVert.Testo);
              onWeldDelegate(this,epsilons);
            }
            catch(Exception) {
                // Shown for any exception in the block above, whether it comes from a bad field or
                // from an onWeld handler.
                MessageBox.Show("Valori errati");
            }
        }

        private void chkWeld_CheckedChanged(object sender, System.EventArgs e)
        {
            this.weldAction=this.chkWeld.Checked;
        }

        private void chkSimplify_CheckedChanged(object sender, System.EventArgs e)
        {
            this.simplifyAction=this.chkSimplify.Checked;
        }
    }
}
