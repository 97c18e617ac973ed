/*
 * A Windows Forms user control that holds the viewer's settings for texturing, lighting, camera
 * depth, shadows, collisions, materials and editing. Each control handler parses its input and
 * writes the result into a public instance field, a public static field of this class, or a static
 * on zViewer or FirstPersonCamera, where other code reads it. Many handlers then raise
 * smthngChanged with no payload, so a listener re-reads those fields. Enum combos are filled with
 * enum names by setCombo and read back by parsing the selected text. Material colours flow the
 * other way: tree selection raises matSelected, and colour-picker changes raise matChanged with
 * the selected node's index.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Microsoft.DirectX.DirectPlay;

using System.Xml; // XML Namespace


namespace zViewerSample
{
	/// <summary>
	/// Settings panel: the constructor fills the combos, and the Load handler finishes wiring.
	/// setCombos can be called afterwards to show the current field values.
	/// </summary>
	public class LoadXF : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		/// <summary>
		/// Static and shared by every instance: the constructor resets it to false, and chkShowColl
		/// mirrors it afterwards.
		/// </summary>
		public static bool show_collision;
		public static bool showInfoPoint = false;
		private System.Windows.Forms.GroupBox grpCam;
		/// <summary>
		/// Bounce coefficient, written only when txtRimbalzo's text parses as a float.
		/// </summary>
		public static float cxRimbalzo = 0.0f;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		public System.Windows.Forms.TextBox txtCamzEnd;
		public System.Windows.Forms.TextBox txtCamzStart;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		public static bool CubicMapping = true;
		public static bool sphereMapping = false;
		public System.Windows.Forms.TextBox txtzEnd;
		public System.Windows.Forms.TextBox txtzStart;
		private System.Windows.Forms.TextBox txtEpsilon;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TrackBar trackBar1;
		public System.Windows.Forms.TextBox txtRefAlfa;
		private System.Windows.Forms.Label lblRef;
		private System.Windows.Forms.ComboBox cbMinFilter;
		private System.Windows.Forms.Label label8;
		/// <summary>
		/// Updated only when txtMaxMipLevel holds a valid int; otherwise the previous value stays.
		/// </summary>
		public int MaxMipLevel;

		/// <summary>
		/// Indexed by treeMaterials.SelectedNode.Index in the colour handlers, so the order of the
		/// tree nodes must match the order of this array.
		/// </summary>
		public Microsoft.DirectX.Direct3D.ExtendedMaterial[] materials;
		/// <summary>
		/// zStart and zEnd are kept as raw text, and whoever reads them does the parsing. Load sets
		/// them to "0,4" and "1000,0" whatever the boxes show.
		/// </summary>
		public string zStart;
		public string zEnd;
		/// <summary>
		/// The designer gives txtCamzStart the text "5,01" before its TextChanged handler is
		/// attached, so this field keeps "0,4" until the box is edited. setCombos copies this field
		/// into the box.
		/// </summary>
		public string camzStart = "0,4";
		public string camzEnd;
		public bool collision_enabled = true;
		/// <summary>
		/// Falls back to this default whenever txtEpsilon's text fails to parse.
		/// </summary>
		public float epsilon = 0.00005f;
		/// <summary>
		/// Besides holding the current choice, these three fields supply the enum type to setCombo
		/// and getValueFromEnumIndex.
		/// </summary>
		public TextureFilter minFilter = TextureFilter.Anisotropic;
		public TextureFilter magFilter = TextureFilter.Anisotropic;
		public TextureFilter mipFilter = TextureFilter.Anisotropic;
		/// <summary>
		/// Starts equal to txtLODBias's designer text "-3", so the field and the box agree until
		/// the box is edited.
		/// </summary>
		public int MipMapLevelOfDetailBias = -3;
		public LightType lightType = LightType.Point;
		public float Attenuation0 = 1.0f;
		public System.Drawing.Color LightDiffuse = System.Drawing.Color.White;
		public System.Drawing.Color LightSpecular = System.Drawing.Color.FromArgb(100, 100, 100);
		/// <summary>
		/// Copied into txtRange by the constructor. It changes only when the text parses as an int.
		/// </summary>
		public int LightRange = 800000;

		/// <summary>
		/// Attenuation1 and Attenuation2 start at 0. Only values in [0,1] typed into their boxes
		/// are stored.
		/// </summary>
		public float Attenuation1;
		public float Attenuation2;
		/// <summary>
		/// Blend factors stored as the int value of Direct3D.Blend. The constructor sets them to
		/// SourceAlpha and InvSourceAlpha.
		/// </summary>
		public static int SourceBlend;
		public static int DestBlend;
		public static TextureTransform TextureTransform;
		public static TextureCoordinateIndex TextureIndex;
		/// <summary>
		/// Texture coordinate index typed into txtTexIndex. It changes only on a valid int.
		/// </summary>
		public static int TextureIndexNum;

		private System.Windows.Forms.ComboBox cbMagFilter;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ComboBox cbMipFilter;
		private System.Windows.Forms.Label labMipFilter;
		public System.Windows.Forms.TextBox txtMaxMipLevel;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label12;
		public System.Windows.Forms.TextBox txtLODBias;
		/// <summary>
		/// Created in InitializeComponent after the designer block and docked at the bottom of
		/// grpMat. It edits whichever material colour is currently toggled on.
		/// </summary>
		private DravoRa.CustomColorPicker customColorPicker1;
		/// <summary>
		/// These flags tell the picker's ColorChanged handler which buttons to tint. They are
		/// toggled by btDiffuse and btSpecular.
		/// </summary>
		private bool diffuseselected = false;
		private bool specularselected = false;
		private bool emissiveselected = false;

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.TextBox txtBias;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.CheckBox chkWBuffer;
		private System.Windows.Forms.ComboBox cbCull;
		private System.Windows.Forms.RichTextBox rtFrameSel;
		private System.Windows.Forms.ComboBox cbSourceBlend;
		private System.Windows.Forms.ComboBox cbDestBlend;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.ComboBox cbTexTransform;
		private System.Windows.Forms.ComboBox cbTextIndex;
		public System.Windows.Forms.TextBox txtTexIndex;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Label label29;
		public System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.GroupBox grpMat;
		private System.Windows.Forms.TabPage tabPage7;
		public System.Windows.Forms.TreeView treeMaterials;
		public System.Windows.Forms.Button btEmissive;
		public System.Windows.Forms.Button btSpecular;
		public System.Windows.Forms.Button btDiffuse;
		public System.Windows.Forms.TextBox imgData;
		public System.Windows.Forms.Label lbimgData;
		public System.Windows.Forms.PictureBox TexturePreview;
		private System.Windows.Forms.TextBox txtRimbalzo;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.CheckBox chkShowColl;
        private CheckBox checkBox2;

		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TextBox txtAmbient;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TextBox txtSharp;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox txtAttenuation2;
		private System.Windows.Forms.TextBox txtAttenuation1;
		private System.Windows.Forms.TextBox txtAttenuation0;
		private System.Windows.Forms.TextBox txtRange;
		private System.Windows.Forms.TextBox txtSpecular;
		private System.Windows.Forms.TextBox txtDiffuse;
		private System.Windows.Forms.TrackBar slider2;
		private System.Windows.Forms.TrackBar slideSharpness;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox cbLightType;

		// X,Y,Z light angle and SpecularEnable
		private System.Windows.Forms.TextBox txt_L_angle_Z;
		private System.Windows.Forms.TextBox txt_L_angle_Y;
		private System.Windows.Forms.TextBox txt_L_angle_X;
		private System.Windows.Forms.CheckBox chkSpecular;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.TextBox txtRSAmbient;
		public System.Windows.Forms.RichTextBox rtfFrameSel;
		/// <summary>
		/// Raw light direction built from the three angle boxes. The "2" field is a normalized copy
		/// that is recomputed after each edit.
		/// </summary>
		public Microsoft.DirectX.Vector3 orientamento_luce_solare;
		public Microsoft.DirectX.Vector3 orientamento_luce_solare2;
		private CheckBox checkBox1;
		private Label label30;
		private System.Windows.Forms.CheckBox checkBox3;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.NumericUpDown LOD;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label31;
		public System.Windows.Forms.TextBox txtSubset;
		public System.Windows.Forms.TextBox txtFrame;
		private System.Windows.Forms.Label label32;
		public System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.Label label35;
		public System.Windows.Forms.TextBox txtSubTexture;
		private System.Windows.Forms.Label label36;
		public System.Windows.Forms.TextBox txtU;
		public System.Windows.Forms.TextBox txtV;
		public System.Windows.Forms.Button cmdUVUpdate;
		private System.Windows.Forms.TextBox txtOMBRE;
		public long refalfa = 0;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.CheckBox checkBox4;
		private System.Windows.Forms.TabPage tabScena;
		private System.Windows.Forms.Button cmdSalvaImpostazioni;
		private System.Windows.Forms.CheckBox chkShadow;
		public ctlWeld ctlWeld1;
		public System.Windows.Forms.Button cmdSimplifyWindow;
		/// <summary>
		/// Parsed from txtBias. Unparsable text leaves the previous value.
		/// </summary>
		public float zBias = 0.0f;
		private System.Windows.Forms.TrackBar trackBar2;

		public static string log = "";

		public System.Windows.Forms.Label rtfLoglbl;
		public System.Windows.Forms.RichTextBox rtfLog;
		public Button cmdQ1;
		public System.Windows.Forms.Button button1;
		public System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label label37;
		public System.Windows.Forms.TextBox txtUOFFSET;
		private System.Windows.Forms.Label label38;
		public System.Windows.Forms.TextBox txtVOFFSET;
		private System.Windows.Forms.Label label39;
		public System.Windows.Forms.CheckBox chkVertexEdit;
		public System.Windows.Forms.CheckBox chkEdit;
		public System.Windows.Forms.Button cmdAggiungiModello;
		public System.Windows.Forms.Button cmdSalvaX;
		public System.Windows.Forms.Button cmdPubblica;
		public System.Windows.Forms.Button cmdSetToView;
		public System.Windows.Forms.Button cmdSaveView;
		public System.Windows.Forms.TextBox txtAltezza;
		private System.Windows.Forms.Label lbAltezza;
		public System.Windows.Forms.CheckBox chkEditCollisioni;
		public System.Windows.Forms.TextBox txtParentFrame;
		public System.Windows.Forms.TextBox txtFrameName;
		private System.Windows.Forms.Button cmdSalvaFrame;
		public System.Windows.Forms.CheckBox chkSubFrame;
		public System.Windows.Forms.CheckBox chkFrustSel;
		public System.Windows.Forms.Button cmdShotFrustrum;
		public System.Windows.Forms.TextBox txtTrova;
		private System.Windows.Forms.CheckBox checkBox6;
		private System.Windows.Forms.CheckBox checkBox5;

		#region EVENTI

		#region EventoCambioRef + EventArgs
        /// <summary>
        /// Carries the parsed reference-alpha value, which is a non-negative long, to
        /// referenceCambiato subscribers.
        /// </summary>
        public class RefCambiatoArgs : EventArgs
        {
            private long p_nuovoReference;
            public long nuovoReference { get { return p_nuovoReference; } set { p_nuovoReference = value; } }
        }
        public delegate void RefCambiato(object sender, RefCambiatoArgs e);
        /// <summary>
        /// Raised from txtRefAlfa_TextChanged each time the box holds a non-negative integer,
        /// including when the slider writes into the box.
        /// </summary>
        public event RefCambiato referenceCambiato;
		#endregion

		#region Evento Qualcosa Cambiato
        public delegate void somethingChanged(object sender, System.EventArgs e);
        /// <summary>
        /// Signals that some setting changed, without saying which one. Subscribers re-read the
        /// public fields.
        /// </summary>
        public event somethingChanged smthngChanged;
		#endregion

		#region Nuovo materiale selezionato
        public delegate void MaterialeSelezionato(object sender, System.Windows.Forms.TreeViewEventArgs e);
        /// <summary>
        /// Forwarded from treeMaterials only for nodes whose ImageIndex is not below zero.
        /// </summary>
        public event MaterialeSelezionato matSelected;
		#endregion

		#region evento materiale cambiato
        public delegate void MaterialeCambiato(object sender, int numeromateriale);
        /// <summary>
        /// The int argument is the index of the selected tree node, which is the same index used in
        /// the materials array.
        /// </summary>
        public event MaterialeCambiato matChanged;
		#endregion

		#endregion

		/// <summary>
		/// elemento 
		/// classe che contiene un oggetto generico e un oggetto di ritorno
		/// di tipo stringa
		/// </summary>
		public class cullElem
		{
			/// <summary>
			/// Elem holds the Cull value and is bound as the combo's ValueMember. nome is the
			/// displayed text and is bound as the DisplayMember.
			/// </summary>
			private object m_Elem;
			private object m_nome;

			// l'oggetto elem è quello
			// che verrà effettivamente utilizzato dal chiamante
			// nome è quello da vedere a video
			public object Elem { get { return m_Elem; } set { m_Elem = value; } }
			public object nome { get { return m_nome; } set { m_nome = value; } }
			
			/// <summary>
			/// Only Cull values can be wrapped, even though both properties are typed as object.
			/// </summary>
			public cullElem(string pNome, Microsoft.DirectX.Direct3D.Cull pCe)
			{
				m_nome = pNome;
				m_Elem = pCe;
			}
		}

		/// <summary>
		/// setCombo only adds item names and selects nothing, so no SelectedIndexChanged handler
		/// runs here. cbCull is filled later, in the Load handler.
		/// </summary>
		public LoadXF()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			setCombo(cbMinFilter, minFilter);
			setCombo(cbMagFilter, magFilter);
			setCombo(cbMipFilter, mipFilter);
			setCombo(cbLightType, lightType);
			setCombo(cbSourceBlend,Microsoft.DirectX.Direct3D.Blend.SourceAlpha);
			setCombo(cbDestBlend,Microsoft.DirectX.Direct3D.Blend.InvSourceAlpha);
			setCombo(cbTextIndex,TextureCoordinateIndex.SphereMap);
			setCombo(cbTexTransform,TextureTransform.Projected);
			chkSpecular.Checked = zViewer.LightSpecularEnabled;
			// The diffuse box shows the alpha channel and the specular box shows the red channel:
			// 255 for White, 100 for (100,100,100).
			txtDiffuse.Text = LightDiffuse.A.ToString();
			txtSpecular.Text = LightSpecular.R.ToString();
			txtRange.Text = LightRange.ToString();
			txtAttenuation0.Text = Attenuation0.ToString();
			txtAttenuation1.Text = Attenuation1.ToString();
			txtAttenuation2.Text = Attenuation2.ToString();
			show_collision = false;
			// These are statics, so every new instance resets the shared blend factors to
			// SourceAlpha and InvSourceAlpha.
			SourceBlend = (int)Microsoft.DirectX.Direct3D.Blend.SourceAlpha;
			DestBlend = (int)Microsoft.DirectX.Direct3D.Blend.InvSourceAlpha;
		}
		/// <summary>
		/// Must run after the constructor has filled the combos. Each selection fires its
		/// SelectedIndexChanged handler, which re-parses the same value and raises smthngChanged.
		/// </summary>
		public void setCombos()
		{
			setSelected(cbMinFilter, minFilter);
			setSelected(cbMagFilter, magFilter);
			setSelected(cbMipFilter, mipFilter);
			setSelected(cbLightType, lightType);
			txtCamzStart.Text = camzStart;
			txtCamzEnd.Text = camzEnd;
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadXF));
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.grpCam = new System.Windows.Forms.GroupBox();
            this.cbCull = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtBias = new System.Windows.Forms.TextBox();
            this.chkWBuffer = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtCamzEnd = new System.Windows.Forms.TextBox();
            this.txtCamzStart = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtEpsilon = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtzEnd = new System.Windows.Forms.TextBox();
            this.txtzStart = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label29 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.txtTexIndex = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.cbTextIndex = new System.Windows.Forms.ComboBox();
            this.label26 = new System.Windows.Forms.Label();
            this.cbTexTransform = new System.Windows.Forms.ComboBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.cbDestBlend = new System.Windows.Forms.ComboBox();
            this.cbSourceBlend = new System.Windows.Forms.ComboBox();
            this.txtLODBias = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.txtMaxMipLevel = new System.Windows.Forms.TextBox();
            this.labMipFilter = new System.Windows.Forms.Label();
            this.cbMipFilter = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cbMagFilter = new System.Windows.Forms.ComboBox();
            this.lblRef = new System.Windows.Forms.Label();
            this.txtRefAlfa = new System.Windows.Forms.TextBox();
            this.cbMinFilter = new System.Windows.Forms.ComboBox();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.lbAltezza = new System.Windows.Forms.Label();
            this.txtAltezza = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.cmdQ1 = new System.Windows.Forms.Button();
            this.trackBar2 = new System.Windows.Forms.TrackBar();
            this.chkShadow = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.txtVOFFSET = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.txtUOFFSET = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.cmdUVUpdate = new System.Windows.Forms.Button();
            this.txtSubTexture = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.txtV = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.txtU = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.txtFrame = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.txtSubset = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.cmdSimplifyWindow = new System.Windows.Forms.Button();
            this.ctlWeld1 = new zViewerSample.ctlWeld();
            this.txtOMBRE = new System.Windows.Forms.TextBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.LOD = new System.Windows.Forms.NumericUpDown();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.rtfFrameSel = new System.Windows.Forms.RichTextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label25 = new System.Windows.Forms.Label();
            this.chkShowColl = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.txtRimbalzo = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtRSAmbient = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtAmbient = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtSharp = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.txtAttenuation2 = new System.Windows.Forms.TextBox();
            this.txtAttenuation1 = new System.Windows.Forms.TextBox();
            this.txtAttenuation0 = new System.Windows.Forms.TextBox();
            this.txtRange = new System.Windows.Forms.TextBox();
            this.txtSpecular = new System.Windows.Forms.TextBox();
            this.txtDiffuse = new System.Windows.Forms.TextBox();
            this.slider2 = new System.Windows.Forms.TrackBar();
            this.slideSharpness = new System.Windows.Forms.TrackBar();
            this.label11 = new System.Windows.Forms.Label();
            this.cbLightType = new System.Windows.Forms.ComboBox();
            this.txt_L_angle_Z = new System.Windows.Forms.TextBox();
            this.txt_L_angle_Y = new System.Windows.Forms.TextBox();
            this.txt_L_angle_X = new System.Windows.Forms.TextBox();
            this.chkSpecular = new System.Windows.Forms.CheckBox();
            this.grpMat = new System.Windows.Forms.GroupBox();
            this.btEmissive = new System.Windows.Forms.Button();
            this.btSpecular = new System.Windows.Forms.Button();
            this.btDiffuse = new System.Windows.Forms.Button();
            this.imgData = new System.Windows.Forms.TextBox();
            this.lbimgData = new System.Windows.Forms.Label();
            this.TexturePreview = new System.Windows.Forms.PictureBox();
            this.treeMaterials = new System.Windows.Forms.TreeView();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.rtfLog = new System.Windows.Forms.RichTextBox();
            this.rtfLoglbl = new System.Windows.Forms.Label();
            this.tabScena = new System.Windows.Forms.TabPage();
            this.txtTrova = new System.Windows.Forms.TextBox();
            this.cmdShotFrustrum = new System.Windows.Forms.Button();
            this.chkFrustSel = new System.Windows.Forms.CheckBox();
            this.chkSubFrame = new System.Windows.Forms.CheckBox();
            this.cmdSalvaFrame = new System.Windows.Forms.Button();
            this.txtFrameName = new System.Windows.Forms.TextBox();
            this.txtParentFrame = new System.Windows.Forms.TextBox();
            this.chkEditCollisioni = new System.Windows.Forms.CheckBox();
            this.cmdSaveView = new System.Windows.Forms.Button();
            this.cmdSetToView = new System.Windows.Forms.Button();
            this.cmdPubblica = new System.Windows.Forms.Button();
            this.cmdSalvaX = new System.Windows.Forms.Button();
            this.cmdAggiungiModello = new System.Windows.Forms.Button();
            this.chkEdit = new System.Windows.Forms.CheckBox();
            this.chkVertexEdit = new System.Windows.Forms.CheckBox();
            this.cmdSalvaImpostazioni = new System.Windows.Forms.Button();
            this.rtFrameSel = new System.Windows.Forms.RichTextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.grpCam.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar2)).BeginInit();
            this.tabPage7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPage1.SuspendLayout();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LOD)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.slider2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.slideSharpness)).BeginInit();
            this.grpMat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TexturePreview)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabScena.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpCam
            // 
            this.grpCam.Controls.Add(this.cbCull);
            this.grpCam.Controls.Add(this.label13);
            this.grpCam.Controls.Add(this.txtBias);
            this.grpCam.Controls.Add(this.chkWBuffer);
            this.grpCam.Controls.Add(this.label3);
            this.grpCam.Controls.Add(this.label4);
            this.grpCam.Controls.Add(this.txtCamzEnd);
            this.grpCam.Controls.Add(this.txtCamzStart);
            this.grpCam.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grpCam.Location = new System.Drawing.Point(8, 7);
            this.grpCam.Name = "grpCam";
            this.grpCam.Size = new System.Drawing.Size(144, 154);
            this.grpCam.TabIndex = 8;
            this.grpCam.TabStop = false;
            this.grpCam.Text = "Camera";
            // 
            // cbCull
            // 
            this.cbCull.Location = new System.Drawing.Point(16, 120);
            this.cbCull.Name = "cbCull";
            this.cbCull.Size = new System.Drawing.Size(121, 21);
            this.cbCull.TabIndex = 15;
            this.cbCull.Text = "Cull";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(8, 96);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(32, 16);
            this.label13.TabIndex = 14;
            this.label13.Text = "Bias";
            // 
            // txtBias
            // 
            this.txtBias.Location = new System.Drawing.Point(48, 96);
            this.txtBias.Name = "txtBias";
            this.txtBias.Size = new System.Drawing.Size(88, 20);
            this.txtBias.TabIndex = 13;
            this.txtBias.Text = "0,0";
            this.txtBias.TextChanged += new System.EventHandler(this.txtBias_TextChanged);
            // 
            // chkWBuffer
            // 
            this.chkWBuffer.Location = new System.Drawing.Point(48, 64);
            this.chkWBuffer.Name = "chkWBuffer";
            this.chkWBuffer.Size = new System.Drawing.Size(80, 24);
            this.chkWBuffer.TabIndex = 12;
            this.chkWBuffer.Text = "w Buffer";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 38);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 16);
            this.label3.TabIndex = 11;
            this.label3.Text = "zEnd";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 14);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 16);
            this.label4.TabIndex = 10;
            this.label4.Text = "zStart";
            // 
            // txtCamzEnd
            // 
            this.txtCamzEnd.Location = new System.Drawing.Point(48, 38);
            this.txtCamzEnd.Name = "txtCamzEnd";
            this.txtCamzEnd.Size = new System.Drawing.Size(88, 20);
            this.txtCamzEnd.TabIndex = 9;
            this.txtCamzEnd.Text = "800000000,0";
            this.txtCamzEnd.TextChanged += new System.EventHandler(this.txtCamzEnd_TextChanged);
            // 
            // txtCamzStart
            // 
            this.txtCamzStart.Location = new System.Drawing.Point(48, 14);
            this.txtCamzStart.Name = "txtCamzStart";
            this.txtCamzStart.Size = new System.Drawing.Size(88, 20);
            this.txtCamzStart.TabIndex = 8;
            this.txtCamzStart.Text = "5,01";
            this.txtCamzStart.TextChanged += new System.EventHandler(this.txtCamzStart_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtEpsilon);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtzEnd);
            this.groupBox1.Controls.Add(this.txtzStart);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox1.Location = new System.Drawing.Point(347, 32);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(150, 94);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Shadow";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 64);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 16);
            this.label5.TabIndex = 9;
            this.label5.Text = "Eps.";
            // 
            // txtEpsilon
            // 
            this.txtEpsilon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtEpsilon.Location = new System.Drawing.Point(48, 64);
            this.txtEpsilon.Name = "txtEpsilon";
            this.txtEpsilon.Size = new System.Drawing.Size(88, 20);
            this.txtEpsilon.TabIndex = 8;
            this.txtEpsilon.Text = "0,0002";
            this.txtEpsilon.TextChanged += new System.EventHandler(this.txtEpsilon_TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 16);
            this.label2.TabIndex = 7;
            this.label2.Text = "zEnd";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "zStart";
            // 
            // txtzEnd
            // 
            this.txtzEnd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtzEnd.Location = new System.Drawing.Point(48, 40);
            this.txtzEnd.Name = "txtzEnd";
            this.txtzEnd.Size = new System.Drawing.Size(88, 20);
            this.txtzEnd.TabIndex = 5;
            this.txtzEnd.Text = "100,0";
            // 
            // txtzStart
            // 
            this.txtzStart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtzStart.Location = new System.Drawing.Point(48, 16);
            this.txtzStart.Name = "txtzStart";
            this.txtzStart.Size = new System.Drawing.Size(88, 20);
            this.txtzStart.TabIndex = 4;
            this.txtzStart.Text = "0.4";
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.CornflowerBlue;
            this.groupBox3.Controls.Add(this.label29);
            this.groupBox3.Controls.Add(this.textBox1);
            this.groupBox3.Controls.Add(this.label28);
            this.groupBox3.Controls.Add(this.txtTexIndex);
            this.groupBox3.Controls.Add(this.label27);
            this.groupBox3.Controls.Add(this.cbTextIndex);
            this.groupBox3.Controls.Add(this.label26);
            this.groupBox3.Controls.Add(this.cbTexTransform);
            this.groupBox3.Controls.Add(this.label24);
            this.groupBox3.Controls.Add(this.label23);
            this.groupBox3.Controls.Add(this.cbDestBlend);
            this.groupBox3.Controls.Add(this.cbSourceBlend);
            this.groupBox3.Controls.Add(this.txtLODBias);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.txtMaxMipLevel);
            this.groupBox3.Controls.Add(this.labMipFilter);
            this.groupBox3.Controls.Add(this.cbMipFilter);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.cbMagFilter);
            this.groupBox3.Controls.Add(this.lblRef);
            this.groupBox3.Controls.Add(this.txtRefAlfa);
            this.groupBox3.Controls.Add(this.cbMinFilter);
            this.groupBox3.Controls.Add(this.trackBar1);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.ForeColor = System.Drawing.Color.White;
            this.groupBox3.Location = new System.Drawing.Point(9, 0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(142, 531);
            this.groupBox3.TabIndex = 14;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "texturing";
            this.groupBox3.Enter += new System.EventHandler(this.groupBox3_Enter);
            // 
            // label29
            // 
            this.label29.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label29.Location = new System.Drawing.Point(8, 488);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(88, 16);
            this.label29.TabIndex = 38;
            this.label29.Text = "TextureCoordIndex";
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(8, 504);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(120, 21);
            this.textBox1.TabIndex = 37;
            this.textBox1.Text = "1.0";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // label28
            // 
            this.label28.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label28.Location = new System.Drawing.Point(8, 368);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(88, 16);
            this.label28.TabIndex = 36;
            this.label28.Text = "TextureCoordIndex";
            // 
            // txtTexIndex
            // 
            this.txtTexIndex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTexIndex.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTexIndex.Location = new System.Drawing.Point(8, 384);
            this.txtTexIndex.Name = "txtTexIndex";
            this.txtTexIndex.Size = new System.Drawing.Size(120, 21);
            this.txtTexIndex.TabIndex = 35;
            this.txtTexIndex.Text = "0";
            this.txtTexIndex.TextChanged += new System.EventHandler(this.txtTexIndex_TextChanged);
            // 
            // label27
            // 
            this.label27.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label27.Location = new System.Drawing.Point(8, 448);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(88, 16);
            this.label27.TabIndex = 34;
            this.label27.Text = "Index";
            // 
            // cbTextIndex
            // 
            this.cbTextIndex.Location = new System.Drawing.Point(8, 464);
            this.cbTextIndex.Name = "cbTextIndex";
            this.cbTextIndex.Size = new System.Drawing.Size(120, 21);
            this.cbTextIndex.TabIndex = 33;
            this.cbTextIndex.SelectedIndexChanged += new System.EventHandler(this.cbTextIndex_SelectedIndexChanged);
            // 
            // label26
            // 
            this.label26.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label26.Location = new System.Drawing.Point(8, 408);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(88, 16);
            this.label26.TabIndex = 32;
            this.label26.Text = "Transform";
            // 
            // cbTexTransform
            // 
            this.cbTexTransform.Location = new System.Drawing.Point(8, 424);
            this.cbTexTransform.Name = "cbTexTransform";
            this.cbTexTransform.Size = new System.Drawing.Size(120, 21);
            this.cbTexTransform.TabIndex = 31;
            this.cbTexTransform.SelectedIndexChanged += new System.EventHandler(this.cbTexTransform_SelectedIndexChanged);
            // 
            // label24
            // 
            this.label24.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label24.Location = new System.Drawing.Point(8, 328);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(88, 16);
            this.label24.TabIndex = 30;
            this.label24.Text = "Dest Blend";
            // 
            // label23
            // 
            this.label23.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label23.Location = new System.Drawing.Point(8, 288);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(88, 16);
            this.label23.TabIndex = 29;
            this.label23.Text = "Source Blend";
            // 
            // cbDestBlend
            // 
            this.cbDestBlend.Location = new System.Drawing.Point(8, 344);
            this.cbDestBlend.Name = "cbDestBlend";
            this.cbDestBlend.Size = new System.Drawing.Size(120, 21);
            this.cbDestBlend.TabIndex = 28;
            this.cbDestBlend.SelectedIndexChanged += new System.EventHandler(this.cbDestBlend_SelectedIndexChanged);
            // 
            // cbSourceBlend
            // 
            this.cbSourceBlend.Location = new System.Drawing.Point(8, 304);
            this.cbSourceBlend.Name = "cbSourceBlend";
            this.cbSourceBlend.Size = new System.Drawing.Size(120, 21);
            this.cbSourceBlend.TabIndex = 27;
            this.cbSourceBlend.SelectedIndexChanged += new System.EventHandler(this.cbSourceBlend_SelectedIndexChanged);
            // 
            // txtLODBias
            // 
            this.txtLODBias.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLODBias.Location = new System.Drawing.Point(8, 96);
            this.txtLODBias.Name = "txtLODBias";
            this.txtLODBias.Size = new System.Drawing.Size(120, 21);
            this.txtLODBias.TabIndex = 26;
            this.txtLODBias.Text = "-3";
            this.txtLODBias.TextChanged += new System.EventHandler(this.txtLODBias_TextChanged);
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label12.Location = new System.Drawing.Point(8, 80);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(96, 16);
            this.label12.TabIndex = 25;
            this.label12.Text = "MipMapLODBias";
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label10.Location = new System.Drawing.Point(7, 120);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(64, 16);
            this.label10.TabIndex = 24;
            this.label10.Text = "max mip lvl";
            // 
            // txtMaxMipLevel
            // 
            this.txtMaxMipLevel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMaxMipLevel.Location = new System.Drawing.Point(8, 136);
            this.txtMaxMipLevel.Name = "txtMaxMipLevel";
            this.txtMaxMipLevel.Size = new System.Drawing.Size(120, 21);
            this.txtMaxMipLevel.TabIndex = 23;
            this.txtMaxMipLevel.Text = "0";
            this.txtMaxMipLevel.TextChanged += new System.EventHandler(this.txtMaxMipLevel_TextChanged);
            // 
            // labMipFilter
            // 
            this.labMipFilter.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.labMipFilter.Location = new System.Drawing.Point(8, 248);
            this.labMipFilter.Name = "labMipFilter";
            this.labMipFilter.Size = new System.Drawing.Size(88, 16);
            this.labMipFilter.TabIndex = 22;
            this.labMipFilter.Text = "Mip Filter";
            // 
            // cbMipFilter
            // 
            this.cbMipFilter.Location = new System.Drawing.Point(8, 264);
            this.cbMipFilter.Name = "cbMipFilter";
            this.cbMipFilter.Size = new System.Drawing.Size(120, 21);
            this.cbMipFilter.TabIndex = 21;
            this.cbMipFilter.SelectedIndexChanged += new System.EventHandler(this.cbMipFilterChanged);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label9.Location = new System.Drawing.Point(8, 208);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(88, 16);
            this.label9.TabIndex = 20;
            this.label9.Text = "Mag Filter";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label8.Location = new System.Drawing.Point(8, 168);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 16);
            this.label8.TabIndex = 18;
            this.label8.Text = "MinFilter";
            // 
            // cbMagFilter
            // 
            this.cbMagFilter.Location = new System.Drawing.Point(8, 224);
            this.cbMagFilter.Name = "cbMagFilter";
            this.cbMagFilter.Size = new System.Drawing.Size(120, 21);
            this.cbMagFilter.TabIndex = 19;
            this.cbMagFilter.SelectedIndexChanged += new System.EventHandler(this.cbMagFilter_SelectedIndexChanged);
            // 
            // lblRef
            // 
            this.lblRef.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblRef.Location = new System.Drawing.Point(8, 16);
            this.lblRef.Name = "lblRef";
            this.lblRef.Size = new System.Drawing.Size(88, 12);
            this.lblRef.TabIndex = 16;
            this.lblRef.Text = "reference alpha";
            // 
            // txtRefAlfa
            // 
            this.txtRefAlfa.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRefAlfa.Location = new System.Drawing.Point(8, 56);
            this.txtRefAlfa.Name = "txtRefAlfa";
            this.txtRefAlfa.Size = new System.Drawing.Size(120, 21);
            this.txtRefAlfa.TabIndex = 14;
            this.txtRefAlfa.Text = "110";
            this.txtRefAlfa.TextChanged += new System.EventHandler(this.txtRefAlfa_TextChanged);
            // 
            // cbMinFilter
            // 
            this.cbMinFilter.Location = new System.Drawing.Point(8, 184);
            this.cbMinFilter.Name = "cbMinFilter";
            this.cbMinFilter.Size = new System.Drawing.Size(120, 21);
            this.cbMinFilter.TabIndex = 17;
            this.cbMinFilter.SelectedIndexChanged += new System.EventHandler(this.cbMinFilterChanged);
            // 
            // trackBar1
            // 
            this.trackBar1.Location = new System.Drawing.Point(8, 32);
            this.trackBar1.Maximum = 255;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(120, 45);
            this.trackBar1.TabIndex = 15;
            this.trackBar1.TickFrequency = 25;
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trackBar1.Value = 100;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Controls.Add(this.tabPage7);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabScena);
            this.tabControl1.Location = new System.Drawing.Point(2, 17);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(510, 431);
            this.tabControl1.TabIndex = 16;
            this.tabControl1.Click += new System.EventHandler(this.tabControl1_Click);
            this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyDown);
            // 
            // tabPage6
            // 
            this.tabPage6.BackColor = System.Drawing.Color.White;
            this.tabPage6.Controls.Add(this.lbAltezza);
            this.tabPage6.Controls.Add(this.txtAltezza);
            this.tabPage6.Controls.Add(this.label37);
            this.tabPage6.Controls.Add(this.button2);
            this.tabPage6.Controls.Add(this.button1);
            this.tabPage6.Controls.Add(this.cmdQ1);
            this.tabPage6.Controls.Add(this.trackBar2);
            this.tabPage6.Controls.Add(this.chkShadow);
            this.tabPage6.Controls.Add(this.checkBox4);
            this.tabPage6.Location = new System.Drawing.Point(4, 4);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(502, 405);
            this.tabPage6.TabIndex = 8;
            this.tabPage6.Text = "Impostazioni";
            // 
            // lbAltezza
            // 
            this.lbAltezza.Location = new System.Drawing.Point(8, 32);
            this.lbAltezza.Name = "lbAltezza";
            this.lbAltezza.Size = new System.Drawing.Size(128, 16);
            this.lbAltezza.TabIndex = 25;
            this.lbAltezza.Text = "Altezza da Terra Avatar";
            // 
            // txtAltezza
            // 
            this.txtAltezza.Location = new System.Drawing.Point(16, 48);
            this.txtAltezza.Name = "txtAltezza";
            this.txtAltezza.Size = new System.Drawing.Size(100, 20);
            this.txtAltezza.TabIndex = 24;
            this.txtAltezza.Text = "2,0";
            this.txtAltezza.TextChanged += new System.EventHandler(this.txtAltezza_TextChanged);
            // 
            // label37
            // 
            this.label37.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label37.Location = new System.Drawing.Point(240, 10);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(40, 16);
            this.label37.TabIndex = 23;
            this.label37.Text = "Qualità";
            // 
            // button2
            // 
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button2.Location = new System.Drawing.Point(336, 5);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(24, 23);
            this.button2.TabIndex = 22;
            this.button2.Text = "3";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button1.Location = new System.Drawing.Point(312, 5);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(24, 23);
            this.button1.TabIndex = 21;
            this.button1.Text = "2";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // cmdQ1
            // 
            this.cmdQ1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdQ1.Location = new System.Drawing.Point(288, 5);
            this.cmdQ1.Name = "cmdQ1";
            this.cmdQ1.Size = new System.Drawing.Size(24, 23);
            this.cmdQ1.TabIndex = 20;
            this.cmdQ1.Text = "1";
            this.cmdQ1.Click += new System.EventHandler(this.cmdQ1_Click);
            // 
            // trackBar2
            // 
            this.trackBar2.AutoSize = false;
            this.trackBar2.Location = new System.Drawing.Point(376, 8);
            this.trackBar2.Name = "trackBar2";
            this.trackBar2.Size = new System.Drawing.Size(104, 19);
            this.trackBar2.TabIndex = 19;
            this.trackBar2.Value = 10;
            this.trackBar2.Scroll += new System.EventHandler(this.trackBar2_Scroll);
            // 
            // chkShadow
            // 
            this.chkShadow.Checked = true;
            this.chkShadow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShadow.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.chkShadow.ForeColor = System.Drawing.Color.Black;
            this.chkShadow.Location = new System.Drawing.Point(176, 8);
            this.chkShadow.Name = "chkShadow";
            this.chkShadow.Size = new System.Drawing.Size(64, 16);
            this.chkShadow.TabIndex = 18;
            this.chkShadow.Text = "OMBRE";
            this.chkShadow.CheckedChanged += new System.EventHandler(this.chkShadow_CheckedChanged_1);
            // 
            // checkBox4
            // 
            this.checkBox4.Checked = true;
            this.checkBox4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox4.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.checkBox4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBox4.Location = new System.Drawing.Point(8, 8);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(168, 16);
            this.checkBox4.TabIndex = 17;
            this.checkBox4.Text = "Forza Gravitazionale Attiva";
            this.checkBox4.CheckedChanged += new System.EventHandler(this.checkBox4_CheckedChanged);
            // 
            // tabPage7
            // 
            this.tabPage7.BackColor = System.Drawing.Color.White;
            this.tabPage7.Controls.Add(this.txtVOFFSET);
            this.tabPage7.Controls.Add(this.label39);
            this.tabPage7.Controls.Add(this.txtUOFFSET);
            this.tabPage7.Controls.Add(this.label38);
            this.tabPage7.Controls.Add(this.cmdUVUpdate);
            this.tabPage7.Controls.Add(this.txtSubTexture);
            this.tabPage7.Controls.Add(this.label36);
            this.tabPage7.Controls.Add(this.txtV);
            this.tabPage7.Controls.Add(this.label35);
            this.tabPage7.Controls.Add(this.txtU);
            this.tabPage7.Controls.Add(this.label34);
            this.tabPage7.Controls.Add(this.textBox2);
            this.tabPage7.Controls.Add(this.label33);
            this.tabPage7.Controls.Add(this.txtFrame);
            this.tabPage7.Controls.Add(this.label32);
            this.tabPage7.Controls.Add(this.txtSubset);
            this.tabPage7.Controls.Add(this.label31);
            this.tabPage7.Controls.Add(this.pictureBox1);
            this.tabPage7.Location = new System.Drawing.Point(4, 4);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Size = new System.Drawing.Size(502, 405);
            this.tabPage7.TabIndex = 6;
            this.tabPage7.Text = "Texturing";
            // 
            // txtVOFFSET
            // 
            this.txtVOFFSET.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtVOFFSET.Location = new System.Drawing.Point(403, 135);
            this.txtVOFFSET.Name = "txtVOFFSET";
            this.txtVOFFSET.Size = new System.Drawing.Size(88, 20);
            this.txtVOFFSET.TabIndex = 17;
            // 
            // label39
            // 
            this.label39.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label39.Location = new System.Drawing.Point(350, 131);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(145, 29);
            this.label39.TabIndex = 16;
            this.label39.Text = "V Offset";
            // 
            // txtUOFFSET
            // 
            this.txtUOFFSET.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUOFFSET.Location = new System.Drawing.Point(403, 107);
            this.txtUOFFSET.Name = "txtUOFFSET";
            this.txtUOFFSET.Size = new System.Drawing.Size(88, 20);
            this.txtUOFFSET.TabIndex = 15;
            // 
            // label38
            // 
            this.label38.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label38.Location = new System.Drawing.Point(350, 103);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(145, 29);
            this.label38.TabIndex = 14;
            this.label38.Text = "U Offset";
            // 
            // cmdUVUpdate
            // 
            this.cmdUVUpdate.BackColor = System.Drawing.Color.Transparent;
            this.cmdUVUpdate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdUVUpdate.Location = new System.Drawing.Point(197, 75);
            this.cmdUVUpdate.Name = "cmdUVUpdate";
            this.cmdUVUpdate.Size = new System.Drawing.Size(299, 23);
            this.cmdUVUpdate.TabIndex = 13;
            this.cmdUVUpdate.Text = "Trasformazione UV";
            this.cmdUVUpdate.UseVisualStyleBackColor = false;
            // 
            // txtSubTexture
            // 
            this.txtSubTexture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSubTexture.Location = new System.Drawing.Point(379, 9);
            this.txtSubTexture.Name = "txtSubTexture";
            this.txtSubTexture.Size = new System.Drawing.Size(100, 20);
            this.txtSubTexture.TabIndex = 12;
            // 
            // label36
            // 
            this.label36.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label36.Location = new System.Drawing.Point(195, 8);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(179, 29);
            this.label36.TabIndex = 11;
            this.label36.Text = "TextureName";
            // 
            // txtV
            // 
            this.txtV.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtV.Location = new System.Drawing.Point(241, 135);
            this.txtV.Name = "txtV";
            this.txtV.Size = new System.Drawing.Size(100, 20);
            this.txtV.TabIndex = 10;
            // 
            // label35
            // 
            this.label35.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label35.Location = new System.Drawing.Point(197, 131);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(149, 29);
            this.label35.TabIndex = 9;
            this.label35.Text = "V Tile";
            // 
            // txtU
            // 
            this.txtU.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtU.Location = new System.Drawing.Point(241, 107);
            this.txtU.Name = "txtU";
            this.txtU.Size = new System.Drawing.Size(100, 20);
            this.txtU.TabIndex = 8;
            // 
            // label34
            // 
            this.label34.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label34.Location = new System.Drawing.Point(197, 103);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(149, 29);
            this.label34.TabIndex = 7;
            this.label34.Text = "U Tile";
            // 
            // textBox2
            // 
            this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox2.Location = new System.Drawing.Point(81, 217);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(100, 20);
            this.textBox2.TabIndex = 6;
            // 
            // label33
            // 
            this.label33.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label33.Location = new System.Drawing.Point(10, 212);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(179, 29);
            this.label33.TabIndex = 5;
            this.label33.Text = "Face N.";
            // 
            // txtFrame
            // 
            this.txtFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFrame.Location = new System.Drawing.Point(79, 184);
            this.txtFrame.Name = "txtFrame";
            this.txtFrame.Size = new System.Drawing.Size(100, 20);
            this.txtFrame.TabIndex = 4;
            // 
            // label32
            // 
            this.label32.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label32.Location = new System.Drawing.Point(10, 181);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(179, 29);
            this.label32.TabIndex = 3;
            this.label32.Text = "Frame Name";
            // 
            // txtSubset
            // 
            this.txtSubset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSubset.Location = new System.Drawing.Point(381, 35);
            this.txtSubset.Name = "txtSubset";
            this.txtSubset.Size = new System.Drawing.Size(100, 20);
            this.txtSubset.TabIndex = 2;
            // 
            // label31
            // 
            this.label31.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label31.Location = new System.Drawing.Point(195, 42);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(179, 29);
            this.label31.TabIndex = 1;
            this.label31.Text = "Subset n";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(14, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(176, 155);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.Controls.Add(this.cmdSimplifyWindow);
            this.tabPage1.Controls.Add(this.ctlWeld1);
            this.tabPage1.Controls.Add(this.txtOMBRE);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.ForeColor = System.Drawing.Color.Black;
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(502, 405);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Edit";
            this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click);
            // 
            // cmdSimplifyWindow
            // 
            this.cmdSimplifyWindow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSimplifyWindow.Location = new System.Drawing.Point(7, 7);
            this.cmdSimplifyWindow.Name = "cmdSimplifyWindow";
            this.cmdSimplifyWindow.Size = new System.Drawing.Size(327, 23);
            this.cmdSimplifyWindow.TabIndex = 13;
            this.cmdSimplifyWindow.Text = "Semplifica";
            // 
            // ctlWeld1
            // 
            this.ctlWeld1.BackColor = System.Drawing.SystemColors.Control;
            this.ctlWeld1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ctlWeld1.BackgroundImage")));
            this.ctlWeld1.Location = new System.Drawing.Point(9, 41);
            this.ctlWeld1.Name = "ctlWeld1";
            this.ctlWeld1.Size = new System.Drawing.Size(324, 341);
            this.ctlWeld1.TabIndex = 12;
            this.ctlWeld1.Visible = false;
            this.ctlWeld1.Load += new System.EventHandler(this.ctlWeld1_Load);
            // 
            // txtOMBRE
            // 
            this.txtOMBRE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOMBRE.Location = new System.Drawing.Point(350, 8);
            this.txtOMBRE.Name = "txtOMBRE";
            this.txtOMBRE.Size = new System.Drawing.Size(146, 20);
            this.txtOMBRE.TabIndex = 11;
            this.txtOMBRE.Text = "OMBRE";
            this.txtOMBRE.Visible = false;
            this.txtOMBRE.TextChanged += new System.EventHandler(this.txtOMBRE_TextChanged);
            // 
            // tabPage4
            // 
            this.tabPage4.AutoScroll = true;
            this.tabPage4.BackColor = System.Drawing.Color.White;
            this.tabPage4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage4.Controls.Add(this.checkBox6);
            this.tabPage4.Controls.Add(this.checkBox5);
            this.tabPage4.Controls.Add(this.LOD);
            this.tabPage4.Controls.Add(this.checkBox3);
            this.tabPage4.Controls.Add(this.checkBox1);
            this.tabPage4.Controls.Add(this.rtfFrameSel);
            this.tabPage4.Controls.Add(this.groupBox5);
            this.tabPage4.Controls.Add(this.groupBox2);
            this.tabPage4.Controls.Add(this.grpMat);
            this.tabPage4.Controls.Add(this.groupBox3);
            this.tabPage4.ForeColor = System.Drawing.Color.SteelBlue;
            this.tabPage4.Location = new System.Drawing.Point(4, 4);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(502, 405);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Settings";
            this.tabPage4.ToolTipText = "Impostazioni generali di visualizzazione";
            // 
            // checkBox6
            // 
            this.checkBox6.BackColor = System.Drawing.Color.LightSalmon;
            this.checkBox6.Checked = true;
            this.checkBox6.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox6.Font = new System.Drawing.Font("Tahoma", 7F);
            this.checkBox6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBox6.Location = new System.Drawing.Point(296, 37);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(142, 14);
            this.checkBox6.TabIndex = 27;
            this.checkBox6.Text = "NormalizeNormals(RS)";
            this.checkBox6.UseVisualStyleBackColor = false;
            this.checkBox6.CheckedChanged += new System.EventHandler(this.checkBox6_CheckedChanged);
            // 
            // checkBox5
            // 
            this.checkBox5.BackColor = System.Drawing.Color.Red;
            this.checkBox5.Checked = true;
            this.checkBox5.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox5.Font = new System.Drawing.Font("Tahoma", 7F);
            this.checkBox5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBox5.Location = new System.Drawing.Point(296, 23);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(142, 14);
            this.checkBox5.TabIndex = 26;
            this.checkBox5.Text = "LocalViewer(RS)";
            this.checkBox5.UseVisualStyleBackColor = false;
            this.checkBox5.CheckedChanged += new System.EventHandler(this.checkBox5_CheckedChanged);
            // 
            // LOD
            // 
            this.LOD.Location = new System.Drawing.Point(17, 2084);
            this.LOD.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.LOD.Name = "LOD";
            this.LOD.Size = new System.Drawing.Size(120, 20);
            this.LOD.TabIndex = 25;
            this.LOD.ValueChanged += new System.EventHandler(this.LOD_ValueChanged);
            // 
            // checkBox3
            // 
            this.checkBox3.BackColor = System.Drawing.Color.LightSkyBlue;
            this.checkBox3.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.checkBox3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBox3.Location = new System.Drawing.Point(297, 504);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(142, 24);
            this.checkBox3.TabIndex = 24;
            this.checkBox3.Text = "Mostra InfoPoints";
            this.checkBox3.UseVisualStyleBackColor = false;
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox3_CheckedChanged);
            // 
            // checkBox1
            // 
            this.checkBox1.BackColor = System.Drawing.Color.RosyBrown;
            this.checkBox1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.checkBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBox1.Location = new System.Drawing.Point(296, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(142, 24);
            this.checkBox1.TabIndex = 23;
            this.checkBox1.Text = "CubicMapping";
            this.checkBox1.UseVisualStyleBackColor = false;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // rtfFrameSel
            // 
            this.rtfFrameSel.Location = new System.Drawing.Point(296, 103);
            this.rtfFrameSel.Name = "rtfFrameSel";
            this.rtfFrameSel.Size = new System.Drawing.Size(183, 399);
            this.rtfFrameSel.TabIndex = 22;
            this.rtfFrameSel.Text = "Dati Frame Selezionato:";
            // 
            // groupBox5
            // 
            this.groupBox5.BackColor = System.Drawing.Color.LightCoral;
            this.groupBox5.Controls.Add(this.label25);
            this.groupBox5.Controls.Add(this.chkShowColl);
            this.groupBox5.Controls.Add(this.checkBox2);
            this.groupBox5.Controls.Add(this.txtRimbalzo);
            this.groupBox5.ForeColor = System.Drawing.Color.Black;
            this.groupBox5.Location = new System.Drawing.Point(152, 334);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(143, 90);
            this.groupBox5.TabIndex = 21;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Collisioni";
            // 
            // label25
            // 
            this.label25.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label25.Location = new System.Drawing.Point(6, 45);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(122, 12);
            this.label25.TabIndex = 18;
            this.label25.Text = "CX Rimbalzo";
            // 
            // chkShowColl
            // 
            this.chkShowColl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.chkShowColl.Location = new System.Drawing.Point(8, 31);
            this.chkShowColl.Name = "chkShowColl";
            this.chkShowColl.Size = new System.Drawing.Size(104, 15);
            this.chkShowColl.TabIndex = 17;
            this.chkShowColl.Text = "Mostra";
            this.chkShowColl.CheckedChanged += new System.EventHandler(this.chkShowColl_CheckedChanged);
            // 
            // checkBox2
            // 
            this.checkBox2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.checkBox2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBox2.Location = new System.Drawing.Point(8, 16);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(113, 15);
            this.checkBox2.TabIndex = 16;
            this.checkBox2.Text = "Gravita";
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged_1);
            // 
            // txtRimbalzo
            // 
            this.txtRimbalzo.Location = new System.Drawing.Point(8, 60);
            this.txtRimbalzo.Name = "txtRimbalzo";
            this.txtRimbalzo.Size = new System.Drawing.Size(121, 20);
            this.txtRimbalzo.TabIndex = 19;
            this.txtRimbalzo.TextChanged += new System.EventHandler(this.txtRimbalzo_TextChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(151)))));
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Controls.Add(this.txtRSAmbient);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Controls.Add(this.txtAmbient);
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.txtSharp);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.txtAttenuation2);
            this.groupBox2.Controls.Add(this.txtAttenuation1);
            this.groupBox2.Controls.Add(this.txtAttenuation0);
            this.groupBox2.Controls.Add(this.txtRange);
            this.groupBox2.Controls.Add(this.txtSpecular);
            this.groupBox2.Controls.Add(this.txtDiffuse);
            this.groupBox2.Controls.Add(this.slider2);
            this.groupBox2.Controls.Add(this.slideSharpness);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.cbLightType);
            this.groupBox2.Controls.Add(this.txt_L_angle_Z);
            this.groupBox2.Controls.Add(this.txt_L_angle_Y);
            this.groupBox2.Controls.Add(this.txt_L_angle_X);
            this.groupBox2.Controls.Add(this.chkSpecular);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.ForeColor = System.Drawing.Color.Black;
            this.groupBox2.Location = new System.Drawing.Point(152, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(143, 335);
            this.groupBox2.TabIndex = 20;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Illuminazione";
            // 
            // label22
            // 
            this.label22.Font = new System.Drawing.Font("Tahoma", 7F);
            this.label22.Location = new System.Drawing.Point(5, 289);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(100, 16);
            this.label22.TabIndex = 40;
            this.label22.Text = "RSAmbient";
            // 
            // txtRSAmbient
            // 
            this.txtRSAmbient.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRSAmbient.Location = new System.Drawing.Point(6, 305);
            this.txtRSAmbient.Name = "txtRSAmbient";
            this.txtRSAmbient.Size = new System.Drawing.Size(130, 19);
            this.txtRSAmbient.TabIndex = 39;
            this.txtRSAmbient.Text = "255";
            this.txtRSAmbient.TextChanged += new System.EventHandler(this.txtRSAmbient_TextChanged);
            // 
            // label21
            // 
            this.label21.Font = new System.Drawing.Font("Tahoma", 7F);
            this.label21.Location = new System.Drawing.Point(8, 60);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(100, 11);
            this.label21.TabIndex = 37;
            this.label21.Text = "Ambient";
            // 
            // txtAmbient
            // 
            this.txtAmbient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAmbient.Font = new System.Drawing.Font("Tahoma", 7F);
            this.txtAmbient.Location = new System.Drawing.Point(8, 73);
            this.txtAmbient.Name = "txtAmbient";
            this.txtAmbient.Size = new System.Drawing.Size(128, 19);
            this.txtAmbient.TabIndex = 36;
            this.txtAmbient.Text = "0";
            this.txtAmbient.TextChanged += new System.EventHandler(this.txtAmbient_TextChanged);
            // 
            // label20
            // 
            this.label20.Font = new System.Drawing.Font("Tahoma", 7F);
            this.label20.Location = new System.Drawing.Point(8, 187);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(120, 12);
            this.label20.TabIndex = 35;
            this.label20.Text = "Sharpness Div Factor";
            // 
            // txtSharp
            // 
            this.txtSharp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSharp.Font = new System.Drawing.Font("Tahoma", 7F);
            this.txtSharp.Location = new System.Drawing.Point(8, 199);
            this.txtSharp.Name = "txtSharp";
            this.txtSharp.Size = new System.Drawing.Size(128, 19);
            this.txtSharp.TabIndex = 34;
            this.txtSharp.Text = "1.0";
            this.txtSharp.TextChanged += new System.EventHandler(this.txtSharp_TextChanged);
            // 
            // label19
            // 
            this.label19.Font = new System.Drawing.Font("Tahoma", 7F);
            this.label19.Location = new System.Drawing.Point(8, 268);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(32, 16);
            this.label19.TabIndex = 33;
            this.label19.Text = "Att2";
            // 
            // label18
            // 
            this.label18.Font = new System.Drawing.Font("Tahoma", 7F);
            this.label18.Location = new System.Drawing.Point(8, 244);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(24, 16);
            this.label18.TabIndex = 32;
            this.label18.Text = "Att1";
            // 
            // label17
            // 
            this.label17.Font = new System.Drawing.Font("Tahoma", 7F);
            this.label17.Location = new System.Drawing.Point(8, 220);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(32, 16);
            this.label17.TabIndex = 31;
            this.label17.Text = "Att0";
            // 
            // label16
            // 
            this.label16.Font = new System.Drawing.Font("Tahoma", 7F);
            this.label16.Location = new System.Drawing.Point(8, 154);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(100, 13);
            this.label16.TabIndex = 30;
            this.label16.Text = "Range";
            // 
            // label15
            // 
            this.label15.Font = new System.Drawing.Font("Tahoma", 7F);
            this.label15.Location = new System.Drawing.Point(8, 122);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(100, 13);
            this.label15.TabIndex = 29;
            this.label15.Text = "Specular";
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("Tahoma", 7F);
            this.label14.Location = new System.Drawing.Point(7, 91);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(100, 12);
            this.label14.TabIndex = 28;
            this.label14.Text = "Diffuse";
            // 
            // txtAttenuation2
            // 
            this.txtAttenuation2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAttenuation2.Location = new System.Drawing.Point(40, 268);
            this.txtAttenuation2.Name = "txtAttenuation2";
            this.txtAttenuation2.Size = new System.Drawing.Size(96, 19);
            this.txtAttenuation2.TabIndex = 27;
            this.txtAttenuation2.Text = "textBox1";
            this.txtAttenuation2.TextChanged += new System.EventHandler(this.txtAttenuation2_TextChanged);
            // 
            // txtAttenuation1
            // 
            this.txtAttenuation1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAttenuation1.Location = new System.Drawing.Point(40, 244);
            this.txtAttenuation1.Name = "txtAttenuation1";
            this.txtAttenuation1.Size = new System.Drawing.Size(96, 19);
            this.txtAttenuation1.TabIndex = 26;
            this.txtAttenuation1.Text = "textBox1";
            this.txtAttenuation1.TextChanged += new System.EventHandler(this.txtAttenuation1_TextChanged);
            // 
            // txtAttenuation0
            // 
            this.txtAttenuation0.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAttenuation0.Location = new System.Drawing.Point(40, 220);
            this.txtAttenuation0.Name = "txtAttenuation0";
            this.txtAttenuation0.Size = new System.Drawing.Size(96, 19);
            this.txtAttenuation0.TabIndex = 25;
            this.txtAttenuation0.Text = "textBox1";
            this.txtAttenuation0.TextChanged += new System.EventHandler(this.txtAttenuation0_TextChanged);
            // 
            // txtRange
            // 
            this.txtRange.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRange.Font = new System.Drawing.Font("Tahoma", 7F);
            this.txtRange.Location = new System.Drawing.Point(8, 167);
            this.txtRange.Name = "txtRange";
            this.txtRange.Size = new System.Drawing.Size(128, 19);
            this.txtRange.TabIndex = 24;
            this.txtRange.Text = "800000";
            this.txtRange.TextChanged += new System.EventHandler(this.txtRange_TextChanged);
            // 
            // txtSpecular
            // 
            this.txtSpecular.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSpecular.Font = new System.Drawing.Font("Tahoma", 7F);
            this.txtSpecular.Location = new System.Drawing.Point(8, 135);
            this.txtSpecular.Name = "txtSpecular";
            this.txtSpecular.Size = new System.Drawing.Size(128, 19);
            this.txtSpecular.TabIndex = 23;
            this.txtSpecular.Text = "100";
            this.txtSpecular.TextChanged += new System.EventHandler(this.txtSpecular_TextChanged);
            // 
            // txtDiffuse
            // 
            this.txtDiffuse.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDiffuse.Font = new System.Drawing.Font("Tahoma", 7F);
            this.txtDiffuse.Location = new System.Drawing.Point(9, 103);
            this.txtDiffuse.Name = "txtDiffuse";
            this.txtDiffuse.Size = new System.Drawing.Size(127, 19);
            this.txtDiffuse.TabIndex = 22;
            this.txtDiffuse.Text = "255";
            this.txtDiffuse.TextChanged += new System.EventHandler(this.txtDiffuse_TextChanged);
            // 
            // slider2
            // 
            this.slider2.Location = new System.Drawing.Point(8, 448);
            this.slider2.Name = "slider2";
            this.slider2.Size = new System.Drawing.Size(144, 45);
            this.slider2.TabIndex = 21;
            this.slider2.Tag = "";
            // 
            // slideSharpness
            // 
            this.slideSharpness.Location = new System.Drawing.Point(8, 408);
            this.slideSharpness.Name = "slideSharpness";
            this.slideSharpness.Size = new System.Drawing.Size(144, 45);
            this.slideSharpness.TabIndex = 20;
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label11.Location = new System.Drawing.Point(8, 13);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(124, 12);
            this.label11.TabIndex = 19;
            this.label11.Text = "Modalità Illuminazione";
            // 
            // cbLightType
            // 
            this.cbLightType.Location = new System.Drawing.Point(8, 25);
            this.cbLightType.Name = "cbLightType";
            this.cbLightType.Size = new System.Drawing.Size(128, 21);
            this.cbLightType.TabIndex = 18;
            this.cbLightType.SelectedIndexChanged += new System.EventHandler(this.cbLightTypeChanged);
            // 
            // txt_L_angle_Z
            // 
            this.txt_L_angle_Z.Location = new System.Drawing.Point(72, 16);
            this.txt_L_angle_Z.Name = "txt_L_angle_Z";
            this.txt_L_angle_Z.Size = new System.Drawing.Size(24, 21);
            this.txt_L_angle_Z.TabIndex = 4;
            this.txt_L_angle_Z.Text = "-1";
            this.txt_L_angle_Z.TextChanged += new System.EventHandler(this.txt_L_angle_Z_TextChanged);
            // 
            // txt_L_angle_Y
            // 
            this.txt_L_angle_Y.Location = new System.Drawing.Point(40, 16);
            this.txt_L_angle_Y.Name = "txt_L_angle_Y";
            this.txt_L_angle_Y.Size = new System.Drawing.Size(24, 21);
            this.txt_L_angle_Y.TabIndex = 2;
            this.txt_L_angle_Y.Text = "-1";
            this.txt_L_angle_Y.TextChanged += new System.EventHandler(this.txt_L_angle_Y_TextChanged);
            // 
            // txt_L_angle_X
            // 
            this.txt_L_angle_X.Location = new System.Drawing.Point(8, 16);
            this.txt_L_angle_X.Name = "txt_L_angle_X";
            this.txt_L_angle_X.Size = new System.Drawing.Size(24, 21);
            this.txt_L_angle_X.TabIndex = 0;
            this.txt_L_angle_X.Text = "-1";
            this.txt_L_angle_X.TextChanged += new System.EventHandler(this.txt_L_angle_X_TextChanged);
            // 
            // chkSpecular
            // 
            this.chkSpecular.Checked = true;
            this.chkSpecular.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSpecular.Location = new System.Drawing.Point(8, 41);
            this.chkSpecular.Name = "chkSpecular";
            this.chkSpecular.Size = new System.Drawing.Size(122, 24);
            this.chkSpecular.TabIndex = 11;
            this.chkSpecular.Text = "Luce Speculare";
            this.chkSpecular.CheckedChanged += new System.EventHandler(this.chkSpecular_CheckedChanged);
            // 
            // grpMat
            // 
            this.grpMat.BackColor = System.Drawing.Color.BurlyWood;
            this.grpMat.Controls.Add(this.btEmissive);
            this.grpMat.Controls.Add(this.btSpecular);
            this.grpMat.Controls.Add(this.btDiffuse);
            this.grpMat.Controls.Add(this.imgData);
            this.grpMat.Controls.Add(this.lbimgData);
            this.grpMat.Controls.Add(this.TexturePreview);
            this.grpMat.Controls.Add(this.treeMaterials);
            this.grpMat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.grpMat.ForeColor = System.Drawing.Color.Black;
            this.grpMat.Location = new System.Drawing.Point(11, 534);
            this.grpMat.Name = "grpMat";
            this.grpMat.Size = new System.Drawing.Size(467, 540);
            this.grpMat.TabIndex = 15;
            this.grpMat.TabStop = false;
            this.grpMat.Text = "Materiali";
            // 
            // btEmissive
            // 
            this.btEmissive.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btEmissive.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btEmissive.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btEmissive.Location = new System.Drawing.Point(3, 15);
            this.btEmissive.Name = "btEmissive";
            this.btEmissive.Size = new System.Drawing.Size(461, 20);
            this.btEmissive.TabIndex = 31;
            this.btEmissive.Text = "Emissive";
            // 
            // btSpecular
            // 
            this.btSpecular.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btSpecular.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btSpecular.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btSpecular.Location = new System.Drawing.Point(3, 35);
            this.btSpecular.Name = "btSpecular";
            this.btSpecular.Size = new System.Drawing.Size(461, 20);
            this.btSpecular.TabIndex = 30;
            this.btSpecular.Text = "Specular";
            // 
            // btDiffuse
            // 
            this.btDiffuse.CausesValidation = false;
            this.btDiffuse.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btDiffuse.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btDiffuse.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btDiffuse.Location = new System.Drawing.Point(3, 55);
            this.btDiffuse.Name = "btDiffuse";
            this.btDiffuse.Size = new System.Drawing.Size(461, 20);
            this.btDiffuse.TabIndex = 29;
            this.btDiffuse.Text = "diffuse";
            // 
            // imgData
            // 
            this.imgData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imgData.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.imgData.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.imgData.Location = new System.Drawing.Point(3, 75);
            this.imgData.Multiline = true;
            this.imgData.Name = "imgData";
            this.imgData.Size = new System.Drawing.Size(461, 112);
            this.imgData.TabIndex = 28;
            // 
            // lbimgData
            // 
            this.lbimgData.ForeColor = System.Drawing.Color.Brown;
            this.lbimgData.Location = new System.Drawing.Point(7, 298);
            this.lbimgData.Name = "lbimgData";
            this.lbimgData.Size = new System.Drawing.Size(100, 18);
            this.lbimgData.TabIndex = 26;
            this.lbimgData.Text = "dati immagine";
            // 
            // TexturePreview
            // 
            this.TexturePreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TexturePreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TexturePreview.Location = new System.Drawing.Point(3, 176);
            this.TexturePreview.Name = "TexturePreview";
            this.TexturePreview.Size = new System.Drawing.Size(461, 11);
            this.TexturePreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.TexturePreview.TabIndex = 27;
            this.TexturePreview.TabStop = false;
            // 
            // treeMaterials
            // 
            this.treeMaterials.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeMaterials.Dock = System.Windows.Forms.DockStyle.Top;
            this.treeMaterials.Font = new System.Drawing.Font("Tahoma", 7F);
            this.treeMaterials.Indent = 13;
            this.treeMaterials.Location = new System.Drawing.Point(3, 16);
            this.treeMaterials.Name = "treeMaterials";
            this.treeMaterials.Size = new System.Drawing.Size(461, 160);
            this.treeMaterials.TabIndex = 1;
            this.treeMaterials.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeMaterials_AfterSelect);
            this.btDiffuse.Click += new System.EventHandler(this.btDiffuse_Click);
            this.btSpecular.Click += new System.EventHandler(this.btSpecular_Click);
            this.customColorPicker1 = new DravoRa.CustomColorPicker();
            this.customColorPicker1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.customColorPicker1.ColorChanged += new DravoRa.ColorChangedEventHandler(this.customColorPicker1_ColorChanged);
            this.grpMat.Controls.Add(this.customColorPicker1);
            // The preview fills what the tree, the buttons, the colour box and the picker leave: it is docked last.
            this.grpMat.Controls.SetChildIndex(this.TexturePreview, 0);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.grpCam);
            this.tabPage2.Location = new System.Drawing.Point(4, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(502, 405);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Camera";
            this.tabPage2.Click += new System.EventHandler(this.tabPage2_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Location = new System.Drawing.Point(4, 4);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(502, 405);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Materiali";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.rtfLog);
            this.tabPage5.Controls.Add(this.rtfLoglbl);
            this.tabPage5.Location = new System.Drawing.Point(4, 4);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(502, 405);
            this.tabPage5.TabIndex = 7;
            this.tabPage5.Text = "Log";
            // 
            // rtfLog
            // 
            this.rtfLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtfLog.Location = new System.Drawing.Point(0, 0);
            this.rtfLog.Name = "rtfLog";
            this.rtfLog.Size = new System.Drawing.Size(502, 405);
            this.rtfLog.TabIndex = 1;
            this.rtfLog.Text = "";
            // 
            // rtfLoglbl
            // 
            this.rtfLoglbl.BackColor = System.Drawing.Color.Transparent;
            this.rtfLoglbl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtfLoglbl.ForeColor = System.Drawing.Color.Black;
            this.rtfLoglbl.Location = new System.Drawing.Point(0, 0);
            this.rtfLoglbl.Name = "rtfLoglbl";
            this.rtfLoglbl.Size = new System.Drawing.Size(502, 40);
            this.rtfLoglbl.TabIndex = 0;
            this.rtfLoglbl.Visible = false;
            // 
            // tabScena
            // 
            this.tabScena.Controls.Add(this.txtTrova);
            this.tabScena.Controls.Add(this.cmdShotFrustrum);
            this.tabScena.Controls.Add(this.chkFrustSel);
            this.tabScena.Controls.Add(this.chkSubFrame);
            this.tabScena.Controls.Add(this.cmdSalvaFrame);
            this.tabScena.Controls.Add(this.txtFrameName);
            this.tabScena.Controls.Add(this.txtParentFrame);
            this.tabScena.Controls.Add(this.chkEditCollisioni);
            this.tabScena.Controls.Add(this.cmdSaveView);
            this.tabScena.Controls.Add(this.cmdSetToView);
            this.tabScena.Controls.Add(this.cmdPubblica);
            this.tabScena.Controls.Add(this.cmdSalvaX);
            this.tabScena.Controls.Add(this.cmdAggiungiModello);
            this.tabScena.Controls.Add(this.chkEdit);
            this.tabScena.Controls.Add(this.chkVertexEdit);
            this.tabScena.Controls.Add(this.cmdSalvaImpostazioni);
            this.tabScena.Location = new System.Drawing.Point(4, 4);
            this.tabScena.Name = "tabScena";
            this.tabScena.Size = new System.Drawing.Size(502, 405);
            this.tabScena.TabIndex = 9;
            this.tabScena.Text = "Scena";
            // 
            // txtTrova
            // 
            this.txtTrova.Location = new System.Drawing.Point(360, 200);
            this.txtTrova.Name = "txtTrova";
            this.txtTrova.Size = new System.Drawing.Size(100, 20);
            this.txtTrova.TabIndex = 15;
            this.txtTrova.TextChanged += new System.EventHandler(this.txtTrova_TextChanged);
            // 
            // cmdShotFrustrum
            // 
            this.cmdShotFrustrum.Location = new System.Drawing.Point(368, 96);
            this.cmdShotFrustrum.Name = "cmdShotFrustrum";
            this.cmdShotFrustrum.Size = new System.Drawing.Size(56, 23);
            this.cmdShotFrustrum.TabIndex = 14;
            this.cmdShotFrustrum.Text = "Shot";
            // 
            // chkFrustSel
            // 
            this.chkFrustSel.Location = new System.Drawing.Point(216, 96);
            this.chkFrustSel.Name = "chkFrustSel";
            this.chkFrustSel.Size = new System.Drawing.Size(152, 24);
            this.chkFrustSel.TabIndex = 13;
            this.chkFrustSel.Text = "Selezione Gruppo Vertici";
            this.chkFrustSel.CheckedChanged += new System.EventHandler(this.chkFrustSel_CheckedChanged);
            // 
            // chkSubFrame
            // 
            this.chkSubFrame.Location = new System.Drawing.Point(8, 192);
            this.chkSubFrame.Name = "chkSubFrame";
            this.chkSubFrame.Size = new System.Drawing.Size(216, 24);
            this.chkSubFrame.TabIndex = 12;
            this.chkSubFrame.Text = "Selezione Sub Frame";
            this.chkSubFrame.CheckedChanged += new System.EventHandler(this.chkSubFrame_CheckedChanged);
            // 
            // cmdSalvaFrame
            // 
            this.cmdSalvaFrame.Location = new System.Drawing.Point(288, 137);
            this.cmdSalvaFrame.Name = "cmdSalvaFrame";
            this.cmdSalvaFrame.Size = new System.Drawing.Size(75, 42);
            this.cmdSalvaFrame.TabIndex = 11;
            this.cmdSalvaFrame.Text = "SalvaFrame";
            // 
            // txtFrameName
            // 
            this.txtFrameName.Location = new System.Drawing.Point(24, 160);
            this.txtFrameName.Name = "txtFrameName";
            this.txtFrameName.Size = new System.Drawing.Size(256, 20);
            this.txtFrameName.TabIndex = 10;
            // 
            // txtParentFrame
            // 
            this.txtParentFrame.Location = new System.Drawing.Point(8, 136);
            this.txtParentFrame.Name = "txtParentFrame";
            this.txtParentFrame.Size = new System.Drawing.Size(256, 20);
            this.txtParentFrame.TabIndex = 9;
            // 
            // chkEditCollisioni
            // 
            this.chkEditCollisioni.Location = new System.Drawing.Point(8, 96);
            this.chkEditCollisioni.Name = "chkEditCollisioni";
            this.chkEditCollisioni.Size = new System.Drawing.Size(216, 24);
            this.chkEditCollisioni.TabIndex = 8;
            this.chkEditCollisioni.Text = "Modifica Collisioni";
            this.chkEditCollisioni.CheckedChanged += new System.EventHandler(this.chkEditCollisioni_CheckedChanged);
            // 
            // cmdSaveView
            // 
            this.cmdSaveView.Location = new System.Drawing.Point(336, 32);
            this.cmdSaveView.Name = "cmdSaveView";
            this.cmdSaveView.Size = new System.Drawing.Size(112, 23);
            this.cmdSaveView.TabIndex = 7;
            this.cmdSaveView.Text = "Salva Visuale";
            // 
            // cmdSetToView
            // 
            this.cmdSetToView.Location = new System.Drawing.Point(336, 8);
            this.cmdSetToView.Name = "cmdSetToView";
            this.cmdSetToView.Size = new System.Drawing.Size(112, 23);
            this.cmdSetToView.TabIndex = 6;
            this.cmdSetToView.Text = "Sposta in Visuale";
            // 
            // cmdPubblica
            // 
            this.cmdPubblica.Location = new System.Drawing.Point(8, 64);
            this.cmdPubblica.Name = "cmdPubblica";
            this.cmdPubblica.Size = new System.Drawing.Size(328, 23);
            this.cmdPubblica.TabIndex = 5;
            this.cmdPubblica.Text = "Pubblica Scena su zWorlds";
            // 
            // cmdSalvaX
            // 
            this.cmdSalvaX.Location = new System.Drawing.Point(224, 32);
            this.cmdSalvaX.Name = "cmdSalvaX";
            this.cmdSalvaX.Size = new System.Drawing.Size(112, 23);
            this.cmdSalvaX.TabIndex = 4;
            this.cmdSalvaX.Text = "Salva Scena";
            // 
            // cmdAggiungiModello
            // 
            this.cmdAggiungiModello.Location = new System.Drawing.Point(224, 8);
            this.cmdAggiungiModello.Name = "cmdAggiungiModello";
            this.cmdAggiungiModello.Size = new System.Drawing.Size(112, 23);
            this.cmdAggiungiModello.TabIndex = 3;
            this.cmdAggiungiModello.Text = "Aggiungi Modello";
            // 
            // chkEdit
            // 
            this.chkEdit.Location = new System.Drawing.Point(8, 40);
            this.chkEdit.Name = "chkEdit";
            this.chkEdit.Size = new System.Drawing.Size(216, 24);
            this.chkEdit.TabIndex = 2;
            this.chkEdit.Text = "Funzioni Editing";
            this.chkEdit.CheckedChanged += new System.EventHandler(this.chkEdit_CheckedChanged);
            // 
            // chkVertexEdit
            // 
            this.chkVertexEdit.Location = new System.Drawing.Point(120, 8);
            this.chkVertexEdit.Name = "chkVertexEdit";
            this.chkVertexEdit.Size = new System.Drawing.Size(104, 24);
            this.chkVertexEdit.TabIndex = 1;
            this.chkVertexEdit.Text = "EditVertici";
            this.chkVertexEdit.CheckedChanged += new System.EventHandler(this.chkVertexEdit_CheckedChanged);
            // 
            // cmdSalvaImpostazioni
            // 
            this.cmdSalvaImpostazioni.Location = new System.Drawing.Point(8, 8);
            this.cmdSalvaImpostazioni.Name = "cmdSalvaImpostazioni";
            this.cmdSalvaImpostazioni.Size = new System.Drawing.Size(96, 23);
            this.cmdSalvaImpostazioni.TabIndex = 0;
            this.cmdSalvaImpostazioni.Text = "Salva";
            this.cmdSalvaImpostazioni.Click += new System.EventHandler(this.cmdSalvaImpostazioni_Click);
            // 
            // rtFrameSel
            // 
            this.rtFrameSel.Location = new System.Drawing.Point(0, 0);
            this.rtFrameSel.Name = "rtFrameSel";
            this.rtFrameSel.Size = new System.Drawing.Size(100, 96);
            this.rtFrameSel.TabIndex = 0;
            this.rtFrameSel.Text = "";
            // 
            // label30
            // 
            this.label30.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label30.Location = new System.Drawing.Point(3, -3);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(173, 19);
            this.label30.TabIndex = 17;
            this.label30.Text = "Opzioni";
            this.label30.DoubleClick += new System.EventHandler(this.label30_DoubleClick);
            this.label30.Click += new System.EventHandler(this.label30_Click);
            // 
            // LoadXF
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label30);
            this.Controls.Add(this.tabControl1);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.Name = "LoadXF";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(512, 448);
            this.Load += new System.EventHandler(this.LoadXF_Load);
            this.Click += new System.EventHandler(this.LoadXF_Click);
            this.grpCam.ResumeLayout(false);
            this.grpCam.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar2)).EndInit();
            this.tabPage7.ResumeLayout(false);
            this.tabPage7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LOD)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.slider2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.slideSharpness)).EndInit();
            this.grpMat.ResumeLayout(false);
            this.grpMat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TexturePreview)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabScena.ResumeLayout(false);
            this.tabScena.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
		#region combo Index<->Value & Set
		/// <summary>
		/// Only the runtime enum type of t matters, not its value: every name of that enum is
		/// appended. Calling this twice on one combo duplicates the names.
		/// </summary>
		public void setCombo(ComboBox cb, object t)
		{
			string[] cbItems= System.Enum.GetNames(t.GetType());
			foreach (string cbitem in cbItems)
			{
				cb.Items.Add(cbitem);
			}
			
		}
		/// <summary>
		/// Matches by enum name through ToString. If the name is not among the items, IndexOf
		/// returns -1 and the selection is cleared.
		/// </summary>
		public void setSelected(ComboBox cb, object t)
		{
			cb.SelectedIndex = cb.Items.IndexOf(t.ToString());
		}
		#endregion
		
		#region Start Point Limits
		private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
		#endregion
		#region Gestione Eventi LoadXF
		/// <summary>
		/// The z handlers are attached here, after the designer text is in place, so the boxes'
		/// defaults never overwrite the zStart and zEnd set just above.
		/// </summary>
		private void LoadXF_Load(object sender, System.EventArgs e)
		{
			zStart			= "0,4";
			zEnd			= "1000,0";
			txtzStart.TextChanged += new System.EventHandler(txtzStart_TextChanged);
			txtzEnd.TextChanged += new System.EventHandler(txtzEnd_TextChanged);

			// The default direction (-1,-1,-1) normalizes to about (-0.577,-0.577,-0.577) in
			// orientamento_luce_solare2.
			orientamento_luce_solare = new Microsoft.DirectX.Vector3(-1.0f,-1.0f,-1.0f);
			orientamento_luce_solare2 = orientamento_luce_solare;
			orientamento_luce_solare2.Normalize();

			ArrayList alCulling = new ArrayList();
			alCulling.Add(new cullElem("None", Cull.None));
			alCulling.Add(new cullElem("Clockwise", Cull.Clockwise));
			alCulling.Add(new cullElem("CounterClockwise", Cull.CounterClockwise));
			// Binding by DataSource with ValueMember "Elem" makes cbCull.SelectedValue return the
			// Cull value itself, while the list shows the names.
			this.cbCull.DataSource = alCulling;
			this.cbCull.DisplayMember = "nome";
			this.cbCull.ValueMember = "Elem";

		}
		#endregion region
		#region Start point 
		private void txtzStart_TextChanged(object sender, System.EventArgs e)
		{
			zStart			= txtzStart.Text;
		}
		#endregion
		#region zEnd point 
		private void txtzEnd_TextChanged(object sender, System.EventArgs e)
		{
			zEnd			= txtzEnd.Text;
		}
		#endregion
		#region camera zstart and zend
		private void txtCamzStart_TextChanged(object sender, System.EventArgs e)
		{
			camzStart		= txtCamzStart.Text;
		}
		private void txtCamzEnd_TextChanged(object sender, System.EventArgs e)
		{
			camzEnd = txtCamzEnd.Text;
		}
		#endregion
		#region Epsilon & ZBias
		/// <summary>
		/// float.Parse follows the current culture's decimal separator, so the same text can parse
		/// differently on another locale.
		/// </summary>
		private void txtEpsilon_TextChanged(object sender, System.EventArgs e)
		{
			
			try 
			{
				epsilon		= float.Parse(txtEpsilon.Text);
			}catch(Exception )
			{
				epsilon		= 0.00005f;
			}

		}
		#endregion
		#region Group 2 eventi
		private void groupBox2_Enter(object sender, System.EventArgs e)
		{
		
		}
		/// <summary>
		/// On failure it returns false and leaves outfloat unchanged, so a caller that passes a
		/// field by ref keeps its old value.
		/// </summary>
		public bool float_conv(string stringa,ref float outfloat) 
		{
			try 
				{
					outfloat = float.Parse(stringa);	
					return true;
				}catch(Exception )
				{
					return false;
				}
		}
		/// <summary>
		/// The X axis normalizes inside the try, so a parse failure leaves both vectors untouched.
		/// Each unparsable keystroke, such as a lone "-", pops a message box.
		/// </summary>
		private void txt_L_angle_X_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				orientamento_luce_solare.X = float.Parse(txt_L_angle_X.Text);
				orientamento_luce_solare2 = orientamento_luce_solare;
				orientamento_luce_solare2.Normalize();
			}catch(Exception )
			{
				MessageBox.Show("errore di formato");
			}

		}

		private void txt_L_angle_Y_TextChanged(object sender, System.EventArgs e)
		{
			// Y and Z re-normalize even after a failed parse, which has no effect then because the
			// raw component kept its previous value.
			if (float_conv(txt_L_angle_Y.Text,ref orientamento_luce_solare.Y))
			{ }
			else
			{
				MessageBox.Show("errore di formato");
			}
			orientamento_luce_solare2 = orientamento_luce_solare;
			orientamento_luce_solare2.Normalize();

		}

		private void txt_L_angle_Z_TextChanged(object sender, System.EventArgs e)
		{
			if (float_conv(txt_L_angle_Z.Text,ref orientamento_luce_solare.Z))
			{}
			else
			{
				MessageBox.Show("errore di formato");
			}
			orientamento_luce_solare2 = orientamento_luce_solare;
			orientamento_luce_solare2.Normalize();
		}
		#endregion
		#region reference alpha
		/// <summary>
		/// -1 marks unparsable text, and negative numbers are also skipped. For example, "300"
		/// sends 300 to subscribers and moves the slider to Math.Min(300,255) = 255.
		/// </summary>
		private void txtRefAlfa_TextChanged(object sender, System.EventArgs e)
		{
			long intRef = -1;

			try 
			{
				intRef = long.Parse(txtRefAlfa.Text);
			}catch(Exception )
			{
				intRef=-1;
			}
			if (intRef>-1)
			{
				RefCambiatoArgs rc = new RefCambiatoArgs();
				rc.nuovoReference = intRef;
				referenceCambiato(this, rc);
				// Setting Value from code does not raise Scroll, so this line does not write back
				// into the text box.
				trackBar1.Value = (int)Math.Min(intRef, trackBar1.Maximum);
			}

		}
		/// <summary>
		/// User dragging writes into the text box, which runs txtRefAlfa_TextChanged and raises
		/// referenceCambiato.
		/// </summary>
		private void trackBar1_Scroll(object sender, System.EventArgs e)
		{
			txtRefAlfa.Text = trackBar1.Value.ToString();
		}
		#endregion
		#region scaling filter
		private void groupBox3_Enter(object sender, System.EventArgs e)
		{
		
		}
		/// <summary>
		/// A case-insensitive Enum.Parse into t's enum type. The text must be a name of that enum,
		/// or Parse throws.
		/// </summary>
		public object getValueFromEnumIndex(object t, string nome)
		{
			return System.Enum.Parse(t.GetType(), nome, true);
		}
		private void cbMinFilterChanged(object sender, System.EventArgs e)
		{
			// smthngChanged is invoked without a null check, so it throws if the selection changes
			// before a handler is attached.
			minFilter = (TextureFilter) getValueFromEnumIndex(minFilter, cbMinFilter.Text);
			smthngChanged(sender,e);

		}
		private void cbMipFilterChanged(object sender, System.EventArgs e)
		{
			mipFilter = (TextureFilter) getValueFromEnumIndex(mipFilter, cbMipFilter.Text);
			smthngChanged(sender,e);
		}
		private void cbLightTypeChanged(object sender, System.EventArgs e)
		{
			lightType = (LightType)getValueFromEnumIndex(lightType, cbLightType.Text);
			smthngChanged(sender,e);
		}
		private void cbMagFilter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			magFilter = (TextureFilter) getValueFromEnumIndex(magFilter, cbMagFilter.Text);
			smthngChanged(sender,e);
		}
		/// <summary>
		/// The notification goes out only after a successful parse; bad text is swallowed with no
		/// feedback.
		/// </summary>
		private void txtMaxMipLevel_TextChanged(object sender, System.EventArgs e)
		{
			try 
			{
				
				MaxMipLevel = int.Parse(txtMaxMipLevel.Text);
				smthngChanged(sender, e);
			}catch(Exception )
			{
			}
		

		}
		private void txtLODBias_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				MipMapLevelOfDetailBias = int.Parse(txtLODBias.Text);
				smthngChanged(sender, e);
			}catch(Exception )
			{
			}
		}
		#endregion

		private void groupBox4_Enter(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Nodes keep ImageIndex -1 unless one is assigned, so only nodes that were given an image
		/// reach matSelected.
		/// </summary>
		private void treeMaterials_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e.Node.ImageIndex>-1)
			{
				matSelected(sender,e);
			}

		}
		#region diffuse specular
		/// <summary>
		/// Both branches load the selected material's diffuse colour into the picker; only the
		/// toggle flag and the button style differ. Flat marks the button as active. This needs a
		/// selected node and a filled materials array.
		/// </summary>
		private void btDiffuse_Click(object sender, System.EventArgs e)
		{
			if (diffuseselected)
			{
				diffuseselected=false;
				btDiffuse.FlatStyle= System.Windows.Forms.FlatStyle.Standard;
				this.customColorPicker1.Color = materials[treeMaterials.SelectedNode.Index].Material3D.Diffuse;
			}else{
				diffuseselected=true;
				btDiffuse.FlatStyle= System.Windows.Forms.FlatStyle.Flat;
				this.customColorPicker1.Color = materials[treeMaterials.SelectedNode.Index].Material3D.Diffuse;
			}

		}

		private void colorDialog1_Disposed(object sender, System.EventArgs e)
		{
		}
		#endregion

		private void groupBox4_Enter_1(object sender, System.EventArgs e)
		{
		
		}

		private void customColorPicker1_Load(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Several flags can be on at once, and then each active button is tinted. matChanged is
		/// raised even when no flag is set.
		/// </summary>
		private void customColorPicker1_ColorChanged(object sender, DravoRa.ColorChangedEventArgs e)
		{
			if (specularselected)
			{
				btSpecular.BackColor = e.Color;
			}
			if (emissiveselected)
			{
				btEmissive.BackColor = e.Color;
			}
			if (diffuseselected)
			{
				btDiffuse.BackColor = e.Color;
			}
			this.matChanged(sender, treeMaterials.SelectedNode.Index);
		}

		/// <summary>
		/// Mirrors btDiffuse_Click for the specular colour.
		/// </summary>
		private void btSpecular_Click(object sender, System.EventArgs e)
		{
			if (specularselected)
			{
				customColorPicker1.Color = materials[treeMaterials.SelectedNode.Index].Material3D.Specular;
				specularselected = false;
				btSpecular.FlatStyle = FlatStyle.Standard;
			}else
			{
				customColorPicker1.Color = materials[treeMaterials.SelectedNode.Index].Material3D.Specular;
				specularselected = true;
				btSpecular.FlatStyle= System.Windows.Forms.FlatStyle.Flat;
			}
		}
		/// <summary>
		/// Resets only the specular toggle; the diffuse and emissive flags are left as they are.
		/// </summary>
		private void disableColorSelector()
		{
			specularselected = false;
			btSpecular.FlatStyle = FlatStyle.Standard;
		}

		private void LoadXF_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData.Equals(Keys.Escape))
			{
				this.Hide();
			}
		}

		/// <summary>
		/// Focus goes back to the parent form before the panel is hidden, so keyboard input keeps
		/// going to that form.
		/// </summary>
		private void tabControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData.Equals(Keys.Escape))
			{
				this.ParentForm.Focus();
				this.Visible = false;
				this.Hide();
			}
		}

		/// <summary>
		/// Each click on the tab strip hands focus back to the parent form.
		/// </summary>
		private void tabControl1_Click(object sender, System.EventArgs e)
		{
			this.ParentForm.Focus();
		}
		#region MouseHandling
		/// <summary>
		/// Holds the control-relative mouse position captured on mouse down.
		/// </summary>
		public Point lastPos = new Point(0,0);

		private void LoadXF_Click(object sender, System.EventArgs e)
		{
		}

		private void LoadXF_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			lastPos.X = e.X;
			lastPos.Y = e.Y;
		}
		#endregion

		/// <summary>
		/// collision_enabled is written by checkBox2 and checkBox4 handlers, so the box changed
		/// last decides its value.
		/// </summary>
		private void checkBox2_CheckedChanged(object sender, System.EventArgs e)
		{
			collision_enabled = checkBox2.Checked;
		}

		
		private void chkSpecularCheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void txtBias_TextChanged(object sender, System.EventArgs e)
		{
			try 
			{
			zBias=float.Parse(txtBias.Text);
			}catch(Exception )
			{
			}
		}

		private void tabPage2_Click(object sender, System.EventArgs e)
		{
		
		}

		private void txtRange_TextChanged(object sender, System.EventArgs e)
		{
			try 
			{
				LightRange = int.Parse(txtRange.Text);
				smthngChanged(this, new EventArgs());
			}catch(Exception )
			{
			}
		}

		/// <summary>
		/// One byte gives a grey level: "200" becomes (200,200,200) with alpha 255. Text outside
		/// 0–255 fails byte.Parse and is ignored.
		/// </summary>
		private void txtDiffuse_TextChanged(object sender, System.EventArgs e)
		{
			try 
			{
				byte tmp=byte.Parse(txtDiffuse.Text);
				this.LightDiffuse = System.Drawing.Color.FromArgb(tmp,tmp,tmp);
				smthngChanged(this, new EventArgs());
			}catch(Exception )
			{
			}
		}
			

		private void txtSpecular_TextChanged(object sender, System.EventArgs e)
		{
			try 
			{
				byte tmp=byte.Parse(txtSpecular.Text);
				this.LightSpecular = System.Drawing.Color.FromArgb(tmp,tmp,tmp);
				if (smthngChanged!=null)
				{
				smthngChanged(this, new EventArgs());
				}

			}catch(Exception )
			{
			}
		}

		/// <summary>
		/// The box turns red before parsing and green after a successful parse. A value such as 1.5
		/// still turns green and raises the event but is not stored, because only values in [0,1]
		/// are kept.
		/// </summary>
		private void txtAttenuation0_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				txtAttenuation0.ForeColor=System.Drawing.Color.Red;
				float tmp=float.Parse(txtAttenuation0.Text);
				if ((tmp>=0)&&(tmp<=1))
				{
					Attenuation0=tmp;
				}

				txtAttenuation0.ForeColor=System.Drawing.Color.Green;
				if (smthngChanged!=null)
				{
					smthngChanged(this, new EventArgs());
				}
			}catch(Exception )
			{
			}
		}

		/// <summary>
		/// Same rule as Attenuation0: parse, store only values in [0,1], then notify.
		/// </summary>
		private void txtAttenuation1_TextChanged(object sender, System.EventArgs e)
		{
			try 
			{
				txtAttenuation1.ForeColor=System.Drawing.Color.Red;
				float tmp=float.Parse(txtAttenuation1.Text);
				if ((tmp>=0)&&(tmp<=1))
				{
					Attenuation1=tmp;
				}
				txtAttenuation1.ForeColor=System.Drawing.Color.Green;
				if (smthngChanged!=null)
				{
					smthngChanged(this, new EventArgs());
				}
			}catch(Exception )
			{
			}
		}

		/// <summary>
		/// Same rule as Attenuation0, applied to the second attenuation term.
		/// </summary>
		private void txtAttenuation2_TextChanged(object sender, System.EventArgs e)
		{
			try 
			{
				txtAttenuation2.ForeColor=System.Drawing.Color.Red;
				float tmp=float.Parse(txtAttenuation2.Text);
				if ((tmp>=0)&&(tmp<=1))
				{
					Attenuation2=tmp;
				}
				txtAttenuation2.ForeColor=System.Drawing.Color.Green;
				if (smthngChanged!=null)
				{
					smthngChanged(this, new EventArgs());
				}
			}catch(Exception )
			{
			}
		}
		public static float LightSharpnessDiv=1.0f;
		private void txtSharp_TextChanged(object sender, System.EventArgs e)
		{
			try 
			{
				LightSharpnessDiv=float.Parse(txtSharp.Text);
				smthngChanged(this, new EventArgs());

			}catch(Exception )
			{
			}
		}
		public static System.Drawing.Color LightAmbient=System.Drawing.Color.Black;

		private void chkShowColl_CheckedChanged(object sender, System.EventArgs e)
		{
			show_collision = chkShowColl.Checked;
		}

		/// <summary>
		/// Static ambient grey built from one byte, like LightDiffuse. A failed parse marks the box
		/// red and keeps the old colour.
		/// </summary>
		private void txtAmbient_TextChanged(object sender, System.EventArgs e)
		{
			try 
			{
				byte tmp=byte.Parse(txtAmbient.Text);
				LightAmbient = System.Drawing.Color.FromArgb(tmp,tmp,tmp);
				smthngChanged(this, new EventArgs());
			}catch(Exception )
			{
				txtAmbient.ForeColor=System.Drawing.Color.Red;
			}
		}

		/// <summary>
		/// RSAmbient is a separate static grey from LightAmbient and starts as Gray.
		/// </summary>
		private void txtRSAmbient_TextChanged(object sender, System.EventArgs e)
		{
			try 
			{
				byte tmp=byte.Parse(txtRSAmbient.Text);
				RSAmbient = System.Drawing.Color.FromArgb(tmp,tmp,tmp);
				smthngChanged(this, new EventArgs());
			}catch(Exception )
			{
				txtRSAmbient.ForeColor=System.Drawing.Color.Red;
			}
		}
		public static System.Drawing.Color RSAmbient=System.Drawing.Color.Gray;

		private void cbSourceBlend_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Blend.One only supplies the enum type for the parse; the chosen name decides the
			// value.
			SourceBlend = (int)getValueFromEnumIndex(Microsoft.DirectX.Direct3D.Blend.One, cbSourceBlend.Text);
			smthngChanged(sender, e);
		}

		private void cbDestBlend_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DestBlend = (int)getValueFromEnumIndex(Microsoft.DirectX.Direct3D.Blend.One, cbDestBlend.Text);
			smthngChanged(sender, e);
		}

		private void txtRimbalzo_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				cxRimbalzo = float.Parse(txtRimbalzo.Text);
				txtRimbalzo.ForeColor=System.Drawing.Color.DarkGreen;
				smthngChanged(this, new EventArgs());

			}catch(Exception )
			{
				txtRimbalzo.ForeColor=System.Drawing.Color.Red;
				
			}
		}
		/// <summary>
		/// These two texture settings update their statics without raising smthngChanged.
		/// </summary>
		private void cbTexTransform_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			TextureTransform = (TextureTransform)getValueFromEnumIndex(Microsoft.DirectX.Direct3D.TextureTransform.Projected, cbTexTransform.Text);
		}

		private void cbTextIndex_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			TextureIndex = (TextureCoordinateIndex)getValueFromEnumIndex(TextureCoordinateIndex.SphereMap, cbTextIndex.Text);

		}

		private void txtTexIndex_TextChanged(object sender, System.EventArgs e)
		{
		
			try
			{
				TextureIndexNum = int.Parse(txtTexIndex.Text);
				txtTexIndex.ForeColor=System.Drawing.Color.DarkGreen;
			}catch(Exception )
			{
				txtTexIndex.ForeColor=System.Drawing.Color.Red;
				
			}
	
		}

		/// <summary>
		/// textBox1 feeds the static FovMultiplier. Green marks a successful parse and red a failed
		/// one.
		/// </summary>
		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				FovMultiplier = float.Parse(textBox1.Text);
				textBox1.ForeColor=System.Drawing.Color.DarkGreen;
			}catch(Exception )
			{
				textBox1.ForeColor=System.Drawing.Color.Red;
				
			}
		}

		/// <summary>
		/// Writes zViewer.cubeMapping directly; the CubicMapping field of this class is not touched
		/// here.
		/// </summary>
		private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			zViewer.cubeMapping = checkBox1.Checked;
		}

		private void checkBox2_CheckedChanged_1(object sender, System.EventArgs e) //PHYSICSSSS
		{
			collision_enabled = checkBox2.Checked;
		}

		private void chkSpecular_CheckedChanged(object sender, System.EventArgs e)
		{
			zViewer.LightSpecularEnabled = chkSpecular.Checked;
		}

		private void checkBox3_CheckedChanged(object sender, System.EventArgs e)
		{
			zViewer.showInfoPoint = checkBox3.Checked;
		}

		/// <summary>
		/// The NumericUpDown allows 0 to 10, so modelLOD stays in that range.
		/// </summary>
		private void LOD_ValueChanged(object sender, System.EventArgs e)
		{
			modelLOD=(int)LOD.Value;
		}

		private void label30_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Re-raises a double-click on the title label as this control's own DoubleClick event.
		/// </summary>
		private void label30_DoubleClick(object sender, System.EventArgs e)
		{
			this.OnDoubleClick(e);
		}

		private void chkShadow_CheckedChanged(object sender, System.EventArgs e)
		{
			zViewer.castShadows = chkShadow.Checked;
		}

		private void checkBox4_CheckedChanged(object sender, System.EventArgs e)
		{
			collision_enabled=checkBox4.Checked;
			
		}

		private void txtOMBRE_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// This is the handler wired to chkShadow, and it pushes the box state into
		/// zViewer.castShadows.
		/// </summary>
		private void chkShadow_CheckedChanged_1(object sender, System.EventArgs e)
		{
			zViewer.castShadows = chkShadow.Checked;
		
		}
		public static float FovMultiplier=1.0f;
		#region LOG
	
		#endregion

		private void tabPage1_Click(object sender, System.EventArgs e)
		{
		
		}

		private void label37_Click(object sender, System.EventArgs e)
		{
		
		}

		
		/// <summary>
		/// Set from trackBar2, whose default range is 0 to 10, matching the initial value 10.
		/// </summary>
		public static float visionDepth=10F;
		public static float WeldQuality = 0.5F;
		#region weld
		/// <summary>
		/// Subscribes to the weld control's onWeld when that control loads.
		/// </summary>
		private void ctlWeld1_Load(object sender, EventArgs e)
		{
			ctlWeld1.onWeld+= new ctlWeld.onWeldHandler(ctlWeld1_onWeld);
		}

		private void ctlWeld1_onWeld(object sender, WeldEpsilons epsilons)
		{
		}

		#endregion

		private void cmdSalvaImpostazioni_Click(object sender, System.EventArgs e)
		{
			
		}

		private void trackBar2_Scroll(object sender, System.EventArgs e)
		{
			visionDepth = trackBar2.Value;
		}
		/// <summary>
		/// Resolution multiplier: cmdQ1, button1 and button2 set it to 1, 2 and 3, then notify if
		/// anyone is listening.
		/// </summary>
		public static int MoltiplicatoreRisoluzione = 1;
		private void cmdQ1_Click(object sender, System.EventArgs e)
		{
			MoltiplicatoreRisoluzione = 1;
			if(smthngChanged != null)
				smthngChanged(sender, e);
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			MoltiplicatoreRisoluzione=2;
			if(smthngChanged != null)
				smthngChanged(sender, e);
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			MoltiplicatoreRisoluzione=3;
			if(smthngChanged != null)
				smthngChanged(sender, e);
		}

		private void chkVertexEdit_CheckedChanged(object sender, System.EventArgs e)
		 {
		 	zViewer.VertexEdit=chkVertexEdit.Checked;
		 }

		private void chkEdit_CheckedChanged(object sender, System.EventArgs e)
		{
		
		// Editing changes only after the dialog confirms. If it is refused, the box goes back
		// to the editing state, and the handler run by that change asks nothing.
		if (chkEdit.Checked == zViewer.Editing)
			return;
		frmAsk conferma = new frmAsk();
		conferma.ShowDialog();
		if (conferma.ok){
			 zViewer.Editing=chkEdit.Checked;
		}else{
			 chkEdit.Checked=zViewer.Editing;
		}
		// A form shown with ShowDialog is not disposed when it closes, so it is disposed here
		// after its ok flag has been read.
		conferma.Dispose();
		}
		public static int modelLOD=0;

		/// <summary>
		/// The background resets to white first, so a valid value clears an earlier red mark.
		/// FirstPersonCamera.cxAltezza changes only on a successful parse.
		/// </summary>
		private void txtAltezza_TextChanged(object sender, System.EventArgs e)
		{
			this.txtAltezza.BackColor=System.Drawing.Color.White;
			try
			{
				FirstPersonCamera.cxAltezza=float.Parse(txtAltezza.Text);
			}catch(Exception ){
				this.txtAltezza.BackColor= System.Drawing.Color.Red;}

		}

		/// <summary>
		/// Collision editing follows the box only while editing mode is on; otherwise it is forced
		/// off even if the box is checked.
		/// </summary>
		private void chkEditCollisioni_CheckedChanged(object sender, System.EventArgs e)
		{
			if (zViewer.Editing)
			{
				zViewer.EditColl = chkEditCollisioni.Checked;

			}else
			{
				zViewer.EditColl=false;
			}
		}

		private void chkSubFrame_CheckedChanged(object sender, System.EventArgs e)
		{
			zViewer.selezioneSubFrame = chkSubFrame.Checked;
		
		}

		private void chkFrustSel_CheckedChanged(object sender, System.EventArgs e)
		{
			zViewer.frustSel = chkFrustSel.Checked;
		}

		/// <summary>
		/// A non-empty box copies its text into zViewer.trova; an empty box sets an empty string.
		/// </summary>
		private void txtTrova_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtTrova.Text != "" )
			{
				zViewer.trova = txtTrova.Text;
			}else
			{
				zViewer.trova = "";
			}
		}

		/// <summary>
		/// The LocalViewer and NormalizeNormals boxes switch zViewer's localview and
		/// normalizenormals flags.
		/// </summary>
		private void checkBox5_CheckedChanged(object sender, System.EventArgs e)
		{
			zViewer.localview = checkBox5.Checked;
		}

		private void checkBox6_CheckedChanged(object sender, System.EventArgs e)
		{
			zViewer.normalizenormals=checkBox6.Checked;
		}

		
		
	}
}
