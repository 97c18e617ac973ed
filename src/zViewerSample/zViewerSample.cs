using zViewer.localhost;
namespace zViewerSample
{
    using System;
	using System.Collections;
	using System.Drawing;
	using Microsoft.DirectX;
	using Microsoft.DirectX.Direct3D;
	using Microsoft.DirectX.DirectPlay;
	using Microsoft.Samples.DirectX.UtilityToolkit;
	using System.IO;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.Web.Services.Protocols;
	using welneTro;

public partial class zViewer : Microsoft.Samples.DirectX.UtilityToolkit.IFrameworkCallback, IDeviceCreation
    {
        #region costanti
        private const int BUFFER_SIZE = 4096;
        /// <summary>
        /// 120000 ms is two minutes.
        /// </summary>
        private const int DefaultTimeout = 120000;
        /// <summary>
        /// This sizes the per-light direction, position and colour arrays. Index 0 is the only one
        /// the map renderers fill.
        /// </summary>
        private const int MaxNumberLights = 3;
        /// <summary>
        /// These are control ids for the dialog UI. Each must stay unique within its dialog or
        /// events would go to the wrong handler.
        /// </summary>
        private const int ToggleFullscreen = 1;
        private const int ToggleReference = 3;
        private const int ChangeDevice = 4;
        private const int LoadX = 5;
        private const int txtSubset = 6;
        private const int txtxscreen = 7;
        private const int cmdextentobj = 8;
        private const int cmdextentscene = 9;
        private const int cmdsetrotationmode = 10;
        private const int idcmdsalva = 11;
        private const int cmdcambiatexture = 12;
        private const int idcmdtexturescaleplus = 13;
        private const int idcmdtexturescaleminus = 14;
        private const int idcmdtextureUscaleplus = 15;
        private const int idcmdtextureUscaleminus = 16;
        private const int idcmdtextureVscaleplus = 17;
        private const int idcmdtextureVscaleminus = 18;
        private const int idcmdtextureWscaleplus = 19;
        private const int idcmdtextureWscaleminus = 20;
        private const int idcmdtextureVplus = 21;
        private const int idcmdtextureVminus = 22;
        private const int idcmdtextureUplus = 23;
        private const int idcmdtextureUminus = 24;
        private const int idcmdtextureWplus = 25;
        private const int idcmdtextureWminus = 26;
        /// <summary>
        /// The chat edit box id sits at 129, apart from the command ids, so it cannot collide with
        /// them as they grow.
        /// </summary>
        private const int id_txtSendMessage = 129;
        private const int editspecular = 27;
        /// <summary>
        /// The limit on a single chat message, in characters.
        /// </summary>
        private const int MaxChatStringLength = 508;
        /// <summary>
        /// The first byte of a network packet tags it as chat so the receiver can tell it apart
        /// from position or avatar packets.
        /// </summary>
        private const byte ChatMessageId = 1;
        private const int DefaultPort = 2502;
        #endregion

        #region supporting images
        public static AnimationRootFrame ar;
        AnimationRootFrame tmpAr;
        #endregion

        #region proprietà statiche
        public allH al;
        public zAvatarList listaAvatars;
        private OpenFileDialog od1 = new OpenFileDialog();
        private OpenFileDialog odT = new OpenFileDialog();
        public static bool esisteinAppPath(string nomefile)
        {
            // A bare file name is checked against the current directory as well.
            return File.Exists(nomefile);
        }
        public static bool esisteInCache(string nomefile)
        {
            // The cache path is relative, so it resolves against the process's current directory,
            // not the executable's folder.
            return File.Exists("TCache\\" + nomefile);
        }
        #endregion

        public Mesh collMesh;
        protected float g_fLightFov;
        public zViewerMain windowform;

        #region oggetti del framework
        private Framework sampleFramework;
        private Microsoft.DirectX.Direct3D.Font statsFont;
        private Sprite textSprite;
        private Effect effect;
        private Dialog hud;
        private Dialog sampleUi;
        private Texture g_pShadowMap;
        private welneTro.Octree myTree;
        private Matrix g_mShadowProj;
        #endregion

        #region stato della scena
        public bool scenacaricata;
        public Vector3 posTo;
        private string textureLoadInfo;
        private long byteLetti;
        private Mesh[] myMesh;
        private MeshContainer[] myMeshContainer;
        private Vector3 punto_di_intersezione;
        private Vector3 oldzero;
        private Vector3 oldone;
        private Vector3 oldtwo;
        private int previousIndex;
        private int currentIndex;
        private int meshcaricate;
        private int[] nmat;
        private Texture[][] meshTextures;
        private bool[][] meshTexturesLoaded;
        private string[][] meshTexturesNames;
        private ExtendedMaterial[][] materials;
        private GraphicsStream[] adj;
        private Matrix worldFix;
        private bool explore;
        private bool locktextures;
        private float lightScale;
        private int numberActiveLights;
        private int activeLight;
        private Giunzione primo;
        private Giunzione secondo;
        private Giunzione terzo;
        private Giunzione quarto;
        #endregion

        #region controlli dell'interfaccia
        private EditBox l0X;
        private EditBox l0Y;
        private EditBox l0Z;
        private Microsoft.Samples.DirectX.UtilityToolkit.Image Logo;
        private EditBox txtChatMessageBox;
        private StaticText lbViewing;
        private StaticText lbDescription;
        private bool loading;
        private cursore3D curs;
        private InfoPoint3D infoPoint0;
        private Info3D info0;
        private Info3D selectedInfo;
        private Vector3 OldCursor;
        private EditBox Specular;
        private bool sphereMapping;
        public Texture sphereMap;
        public static CubeTexture cubeMap;
        private EditBox vFactor;
        private Slider vFactorSlider;
        private System.IntPtr hWIND;
        private System.Drawing.Rectangle rect;
        #endregion

        #region costruttore
        /// <summary>
        /// costruttore
        /// </summary>
        /// <param name="f"></param>
        public zViewer(Framework f)
        {
            sampleFramework = f;
            hud = new Dialog(sampleFramework);
            sampleUi = new Dialog(sampleFramework);
            Point p = new Point(0, 0);
            sampleUi.Location = p;
            sampleUi.SetLocation(0, 0);
            // The avatar list comes from the web service with a 6000 ms timeout. Startup waits at
            // most about six seconds before falling back.
            Service1 s_zavatarlist = new Service1();
            s_zavatarlist.Timeout = 6000;
            try
            {
                listaAvatars = s_zavatarlist.getAvatarList();
            }
            catch (Exception e)
            {
                listaAvatars = new zAvatarList();
                listaAvatars.collezione = new object[3];
                listaAvatars.collezione[0] = new zAvatar();
                ((zAvatar)listaAvatars.collezione[0]).id = 0;
                ((zAvatar)listaAvatars.collezione[0]).xName = "mrorangel.x";
                ((zAvatar)listaAvatars.collezione[0]).Nome = "Mister Orange (Local)";
                listaAvatars.collezione[1] = new zAvatar { xName = "mrorangel.x", Nome = "Mister Orange (Local)" };
                listaAvatars.collezione[2] = new zAvatar { xName = "mrorangel.x", Nome = "Mister Orange (Local)" };
                ((zAvatar)listaAvatars.collezione[1]).id = 1;
                ((zAvatar)listaAvatars.collezione[2]).id = 2;
            }

            // The defaults are anisotropic minification and magnification, no filtering between
            // mip levels, and MaxMipLevel 0. With MaxMipLevel 0 the most detailed level is the
            // largest one allowed.
            minFilter = TextureFilter.Anisotropic;
            magFilter = TextureFilter.Anisotropic;
            mipFilter = TextureFilter.None;
            MaxMipLevel = 0;
            lightType = LightType.Point;
            // Attenuation factors of 1, 0 and 0 give 1/(1 + 0*d + 0*d²) = 1. Point lights keep the
            // same intensity at every distance within LightRange.
            Attenuation0 = 1.0f;
            Attenuation1 = 0.0f;
            Attenuation2 = 0.0f;
            LightDiffuse = Color.FromArgb(240, 240, 210);
            LightSpecular = Color.FromArgb(100, 100, 100);

        }
        #endregion

        /// <summary>
        /// termina i thread di caricamento ancora attivi
        /// </summary>
        ~zViewer()
        {
            // Loading threads still running when the object is collected are aborted so they do
            // not keep filling textures for a scene that no longer exists. This needs al and its
            // thread list to be set by then.
            foreach (System.Threading.Thread t in al.threads)
            {
                t.Abort();
            }
        }

        /// <summary>
        /// dimensione del lato della shadow map
        /// </summary>
        public int SHADOWMAP_SIZE=256;
        /// <summary>
        /// camera di prima persona per "migliore" navigazione e controllo
        /// </summary>
        public FirstPersonCamera FPcamera = new FirstPersonCamera();
        /// <summary>
        /// camera orbitale del modello
        /// </summary>
        ModelViewerCamera Modelcamera = new ModelViewerCamera();

        /// <summary>
        /// splash form, all'apertura 
        /// </summary>
        public static zViewerSample.Finestre.frmSplash Splash;
        /// <summary>
        /// cartelle di caricamento dei files .X
        /// </summary>
        public ArrayList cartelle;
        
        /// <summary>
        /// info3d correntemente da mostrarsi
        /// </summary>
        public Info3D currentInfo=null;
        /// <summary>
        /// xml documento per la scrittura e la lettura del percorso in formato xml
        /// </summary>
        System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
        /// <summary>
        /// finestra di semplificazione dei mesh
        /// </summary>
        public frmSimplify finestraSemplifica;
        private bool isHelpShowing = true;
        public GraphicsFont gf = new GraphicsFont(NOMEFONT, System.Drawing.FontStyle.Regular, 30);
        public zViewerSample.Util.generalForm g;
        zViewerSample.Util.ctlCheck c;
        public Matrix baseTransform;
        /// <summary>
        /// finestra di modifica delle informazioni remote
        /// </summary>
        public frmModifica f;
        /// <summary>
        /// il frame renderizzabile
        /// </summary>
        public Microsoft.DirectX.Direct3D.Frame frameInMemoria = null;
        /// <summary>
        /// percorso attuale dell'iterazione attuale del percorso
        /// </summary>
        public static zGT percorsoAttuale = null;
        /// <summary>
        /// il percorso che si chiama da un html esterno se non è null lo si rispetta (interfaccia con l'html esterno)
        /// </summary>
        public static zGT percorsodaSeguire = null;
        /// <summary>
        /// indice del percorso attuale nell'iterazione attuale del percorso
        /// </summary>
        public int pstart=0;
        /// <summary>
        /// mesh attuale dell'elaborazione
        /// </summary>
        public Microsoft.DirectX.Direct3D.Mesh savedMesh;
        /// <summary>
        /// mesh container attuale dell'elaborazione
        /// </summary>
        public Microsoft.DirectX.Direct3D.MeshContainer savedContainer;
        #region strutture luci dinamiche
        /// <summary>
        /// direzioni delle luci
        /// </summary>
        private Vector4[] pLightDir = new Vector4[MaxNumberLights];
        private ColorValue[] pLightDiffuse = new ColorValue[MaxNumberLights];
        private Vector4[] pLightPos = new Vector4[MaxNumberLights];
        private Vector4 pCamPos = new Vector4();
        public bool shadow = true;

        #endregion
        /// <summary>
        /// strato minimo di profondità dello z-buffer;
        /// </summary>
        public float zstart = 0.1f;
        /// <summary>
        /// strato massimo di profondità dello z-buffer
        /// </summary>
        public float zend=100f;

		/// <summary>
		/// There are fixed slots for 20 info points and 20 avatars. Any index at 20 or above is
		/// outside these arrays.
		/// </summary>
		Info3D[] infopoints = new Info3D[20];
		/// <summary>
		/// Each remote player's avatar model is held in one of these slots.
		/// </summary>
		Oggetto3d[] avatar= new Oggetto3d[20];
        #region visuale assoluta
        public float camzStart= 0.1f;
        /// <summary>
        /// The far plane for whole-scene views, together with camzStart as the near plane. The same
        /// pair is used for the sphere and cube map passes.
        /// </summary>
        public float camzEnd = 80000000.0f;
        /// <summary>
        /// comando per l'interazione html , comando e risposta
        /// </summary>
        public String command="";
        #endregion
        /// <summary>
        /// percentuale di caricamento delle textures
        /// </summary>
        String percent = "0% texture caricate"; String textureincaricamento = "nessuna";
        /// <summary>
        /// distanza dall'origine
        /// </summary>
        float dist = 1000.0f;
        /// <summary>
        /// punto di riferimento dal quale si possa ruotare la camera
        /// </summary>
        Vector3 rifr = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// vecchia distanza della camera(distanza dall'origine di avanzamento)
        /// </summary>
        float oldDist = 1000.0f;
        /// <summary>
        /// nuova distanza delle camere
        /// </summary>
        float newDist = 1000.0f;
        bool opr0 = true;
        /// <summary>
        /// posizione precedente
        /// </summary>
        Vector3 oldPROrig = new Vector3(0.0f, 0.0f, 0.0f);
		DirectionWidget[] lightControl= new DirectionWidget[MaxNumberLights];
        /// <summary>
        /// la lista delle posizioni degli avatar lontani
        /// </summary>
        public ArrayList playerList = new ArrayList();
        /// <summary>
        /// la posizione attuale del giocatore e la matrice attuale
        /// </summary>
        public Vector3 myPosition;
        /// <summary>
        /// la matrice di rotazione attuale
        /// </summary>
        public Matrix myWorld;
        /// <summary>
        /// la posizione attuale del giocatore remoto
        /// </summary>
        public Vector3 peerPosition;
        /// <summary>
        /// la matrice attuale del giocatore remoto
        /// </summary>
        public Matrix peerMatrix;
        /// <summary>
        /// il nome del giocatore remoto
        /// </summary>
        public String peerName;
        /// <summary>
        /// l'orientamento del giocatore remoto
        /// </summary>
        public Vector3 peerOrientation;
        /// <summary>
        /// l'oggetto peer per le sincronizzazioni e condivisioni del multiplayer
        /// </summary>
        public Microsoft.DirectX.DirectPlay.Peer peerObject;
        /// <summary>
        /// abilita o no l'invio della posizione sulla rete
        /// </summary>
        public bool sendPosition = true;
        /// <summary>
        /// abilita o no l'invio dell'avatar
        /// </summary>
        public bool sendAvtId = true;
        /// <summary>
        /// l'oggetto di tipo guid che descrive l'applicazione unica che fa da reperimento agli avatar remoti
        /// </summary>
        public System.Guid localApplicationGuid =
        new System.Guid(0x876A3036, 0xFFD7, 0x46BC, 0x92, 0x09,
        0xB4, 0x2F, 0x61, 0x7B, 0x9B, 0xE7);
        /// <summary>
        /// oggetto gestione connessione e chat
        /// </summary>
        ConnectWizard connectWizard = null;

        int localPlayerId = 0;
        /// <summary>
        /// testo della chat
        /// </summary>
        public string chatText = "";
        int lastmovid = 0;
        public int lastappTime=0;

        public TextureFilter minFilter;
        public TextureFilter magFilter;
        public TextureFilter mipFilter;
        /// <summary>
        /// bias del livello di dettaglio del mip mapping
        /// </summary>
        public int MipMapLevelOfDetailBias = -3;
        /// <summary>
        /// massimo livello di mip-mapping
        /// </summary>
        public int MaxMipLevel;
        /// <summary>
        /// tipo di luce da usare
        /// </summary>
        public LightType lightType;
        public float Attenuation0 = 1.00f;
        /// <summary>
        /// default direttamente dalla libreria
        /// </summary>
        public float Attenuation1 = 0.0f;
        /// <summary>
        /// default direttamente dalla libreria
        /// </summary>
        public float Attenuation2 = 0.0f;
        /// <summary>
        /// raggio d'azione della luce
        /// </summary>
        public int LightRange = 80000;
        /// <summary>
        /// limite per la luce specularità
        /// </summary>
        public float LightSpecularSharpnessDiv = 1.0f;
        /// <summary>
        /// il colore diffuso della luce
        /// </summary>
        public System.Drawing.Color LightDiffuse = Color.White;
        /// <summary>
        /// il colore speculare della luce
        /// </summary>
        public System.Drawing.Color LightSpecular = Color.FromArgb(100, 100, 100);
        bool dd_visible = false;
        LoadXF dd;
        public bool mce = false;
        /// <summary>
        ///se serve aggiornare la visualizzazione
        /// </summary>
        public bool update=false;

        /// <summary>
        /// finestra visualizzazione avatar di anteprima 3d(form completamente svincolato dal resto)
        /// </summary>
        public frmAvatar avatarDialog = new frmAvatar();


		#region Init



		#endregion
		public int indiceChatNuoviMessaggi;
        public zInfoPointList listaInfoPoint;
        public zObjectInfoList listaObjectInfo;
        public object[] listaPercorsi;
        public zNodeList listaNodi;
        public Hashtable listaCategorie;
        public Hashtable coloriCategorie;
        EditBox TxtSubset;
        EditBox txtXScreen;
        EditBox TxtTexture;
        private StateBlock savedStateBlock;
        private StateBlock drawTextStateBlock;
        private Microsoft.DirectX.Direct3D.Frame currentFrame;
        #region path functions
        public delegate Vector3[] getTriangleD(Mesh mesh, int faceIndex);
        /// <summary>
        /// altezza alla quale ci si avvicina nel percorso
        /// </summary>
        public int alt;
        public getTriangleD getTriangleDelegate;

        public welneTro.D3DVERTEX_TAN[] currentFACE;
        public int currentFaceIndex;
        
        public VertexModifier vm;

        public dFrame savViewFrame = null;
        #endregion
        Microsoft.DirectX.Direct3D.Surface s_dest;
        
        Graphics g_dest;

        System.IntPtr dc_dest=System.IntPtr.Zero;
        public int getting=0;
        
        #region camera 3rd
        int shadowadd = 10;

        public Vector3 posInc = Vector3.Empty;
        public Vector3 lookInc = Vector3.Empty;
        public Vector3 mvLookInc = Vector3.Empty;
        public Vector3 posForm = Vector3.Empty;
        public Vector3 lookStart = Vector3.Empty;
        public float posStep=0;
        public float lookStep = 0;

        /// <summary>
        /// kstart and kend bound the frame or index range used when stepping the camera along a
        /// path.
        /// </summary>
        public int kstart;
        public int kend;
        public bool lastCollState = true;
        public bool overriden = false;
        /// <summary>
        /// The minimum spacing between queued path commands, in milliseconds.
        /// </summary>
        public int commanddelay = 100;
        public zGTNode tonode = null;
        /// <summary>
        /// è il presente nodo di destinazione
        /// </summary>
        public zGTNode lastnode = null;
        #endregion

        int capcount = 5;
        bool framefermo = false;

        #region rendering lists
        /// <summary>
        /// lista dei 90% dei mesh senza trasparenze, rendering funzione della camera
        /// </summary>
        public ArrayList listaRenderStandard = new ArrayList();
        /// <summary>
        /// lista dei mesh trasparenti, rendering funzione della camera
        /// </summary>
        public ArrayList listaRenderAlpha = new ArrayList();
        /// <summary>
        /// lista dei mesh che hanno caratteristiche sferiche per il rendering dei cieli, non sono spherical map, le foglie di un albero sono sferiche
        /// sono messi nella categoria degli alberi
        /// </summary>
        public ArrayList listaRenderFoglie = new ArrayList();
        /// <summary>
        /// lista delle nuvole, quelle definite smart, per il rendering (per il resto il cielo è sul mesh background come per gli alberi che hanno come
        /// mesh background tutti gli elementi della scena esterna;
        /// </summary>
        public ArrayList listaRenderNuvole = new ArrayList();
        #endregion
        public static frustrum g_Frustrum = new frustrum(Matrix.Identity, true);
        
        #region objects for rendering background
        /// <summary>
        /// vertex buffer of schene sphere
        /// </summary>
        VertexBuffer squareVertexBuffer;
        /// <summary>
        /// frame da passare come visualizzato (è qui perchè non passo il viewframe come argomento),
        /// questo minimizza il passaggio come argomento da passare.
        /// </summary>
        public Microsoft.DirectX.Direct3D.Frame viewingFrame = null;
        /// <summary>
        /// mondo zero di ricerca per le informazioni dei vertici desiderati usato in getTriangle.
        /// </summary>
        public zWorld mainWorld;
        #endregion

        #region mouse interaction operations

        /// <summary>
        /// posizione originale del mouse su file
        /// </summary>
        public System.Drawing.Point clickpos;
        bool wasmoving = false;
        /// <summary>
        /// stato del mouse
        /// </summary>
        bool MOUSEPRESSED = false;
        /// <summary>
        /// visibilità del mouse
        /// </summary>
        bool cursorhidden = false;
        /// <summary>
        /// posizione originale del mouse in schermo
        /// </summary>
        public System.Drawing.Point savedpos;
        #endregion
        /// <summary>
        /// informazioni disponibili dall'arena
        /// </summary>
        public bool infosottoilmouse = false;
        /// <summary>
        /// il nodo più vicino alla posizione del camerafirstperson, camerapos
        /// </summary>
        public zNodo currentNode = null;
        /// <summary>
        /// il valore della direction della get Path dal currentNode al destNode(ultimo giunto con percorso da fare)
        /// </summary>
        public zNodo destNode = null;
        /// <summary>
        /// il finalNode è il nodo finale verso il quale si deve andare ma per il quale deve esistere un percorso, il percorso si aggiorna
        /// ogni qual volta si prenda un percorso diverso
        /// </summary>
        public zNodo finalNode = null;
        /// <summary>
        /// è l'ultimo nodo a cui c'è stata assegnata una direction
        /// </summary>
        zNodo lastCNode = null;
        /// <summary>
        /// il primo nodo da usare per il percorso
        /// </summary>
        zNodo firstNode = null;
        /// <summary>
        /// il secondo nodo da usare per  il percorso
        /// </summary>
        zNodo secondNode = null;
        /// <summary>
        /// ordinale nel percorso ossia l'indice attuale del percorso
        /// </summary>
        int Ordinale = 0;
        /// <summary>
        /// mostra le mollichine sul percorso, sulle giunzioni e su tutti i nodi logici e sulle giunzioni/crocevia
        /// </summary>
        public bool mostraMollichine;

        /// <summary>
        /// indica se nel percorso si sta andando indietro, usato soprattutto per mostrare mollichine
        /// </summary>
        bool vaiIndietro = false;
        /// <summary>
        /// tabella assegnata mediante chiave il nodo al val globale;
        /// </summary>
        public System.Collections.Hashtable hashNodi = new System.Collections.Hashtable();
        /// <summary>
        /// nodo di path precedente, si mette precedente per calcolare con step il percorso
        /// </summary>
        public zNodo precedente;
        /// <summary>
        /// oggetto condiviso col server
        /// </summary>
        public static Service1 s;
        public delegate void TransferEventHandler(object sender, TransferEventArgs e);

        /// <summary>
        /// delegate per il trasferimento dei dati
        /// </summary>
        private TransferEventHandler transferHandler;

        ShadowVolume shadowVolume = new ShadowVolume();
        ArrayList shadowVolumes = new ArrayList();

        private Matrix m_currentCombinedMatrix = Matrix.Identity;

        public Matrix currentCombinedMatrix
        {
            get
            {
                return m_currentCombinedMatrix;
            }
            // Setting the combined matrix also resets the modified copy. Any change made to the
            // modified matrix lasts only until the next assignment here.
            set
            {
                m_currentCombinedMatrix = value;
                m_currentCombinedModifiedMatrix = value;
            }
        }

        int currentSubset = -1;

        /// <summary>
        /// unchecked keeps the literal an int colour value. With alpha 0 the colour is 0x999988.
        /// </summary>
        public int sfondo = unchecked(0x00999988);
        public int frameSubset = -1;

        private Matrix m_currentCombinedModifiedMatrix = Matrix.Identity;
        public bool ombrarender = true;
        Microsoft.DirectX.Direct3D.WeldEpsilons epsilons = new WeldEpsilons();
        Microsoft.DirectX.Direct3D.AttributeWeights weights = new AttributeWeights();
        

        #region percorso di interazione e navigazione
        /// <summary>
        /// posizione attuale sul percorso di destinazione
        /// </summary>
        public Microsoft.DirectX.Vector3 currPathPos = Vector3.Empty;
        /// <summary>
        /// il punto di mira del percorso di destinazione
        /// </summary>
        public Microsoft.DirectX.Vector3 destPathPos = Vector3.Empty;
        #endregion
        private int indicecoll = -1;
        public string ixzeta = "";
        /// <summary>
        /// la risoluzione multisempio (densità di disegno)
        /// </summary>
        public int resmult = 1;

        public ArrayList vmList = new ArrayList();
        /// <summary>
        /// la variabile abilitante il cambiamento del rendering.
        /// </summary>
        private bool enabled_xvchange = true;

        /// <summary>
        /// matrice di proiezione prospettica
        /// </summary>
        public virtual Matrix GetProjectionParameters(float fov, float aspect, float near, float far)
        {
            // This is a left-handed perspective, matching the LookAtLH views used for the cube
            // map. It is virtual so a subclass can supply a different projection.
            return Matrix.PerspectiveFovLH(fov, aspect, near, far);
        }

        /// <summary>
        /// potenza del segnale wireless letta tramite WMI
        /// </summary>
        public string getSigStrength()
        {
            System.Management.ManagementScope scope = new System.Management.ManagementScope("root\\wmi");
            System.Management.ObjectQuery query = new System.Management.ObjectQuery("SELECT * FROM MSNdis_80211_ReceivedSignalStrength Where active=true");
            System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(scope, query);
            System.Management.ManagementObjectCollection results = searcher.Get();
            string strength = "";
            foreach (System.Management.ManagementObject mo in results)
            {
                strength += mo.GetPropertyValue("Ndis80211ReceivedSignalStrength") + " ";
            }
            return strength.Trim();
        }

        /// <summary>
        /// render a low resolution target scene
        /// </summary>
        /// <param name="device"></param>
        public void renderMap(Microsoft.DirectX.Direct3D.Device device)
        {
            // The current back buffer target is saved before switching to the sphere map's top
            // level. It must be set back at the end or later frames would draw into the texture.
            Surface olds = device.GetRenderTarget(0);
            Surface news = sphereMap.GetSurfaceLevel(0);
            device.SetRenderTarget(0, news);
            device.Clear(ClearFlags.ZBuffer | ClearFlags.Target, 0, 1.0f, 0);
            device.BeginScene();
            Matrix wo = worldFix;
            pLightDir[0] = new Vector4(lightControl[0].LightDirection.X, lightControl[0].LightDirection.Y, lightControl[0].LightDirection.Z, 1.0f);
            pLightPos[0] = new Vector4(lightControl[0].posizione.X, lightControl[0].posizione.Y, lightControl[0].posizione.Z, 1.0f);
            pLightDiffuse[0] = ColorOperator.Scale(WhiteColor, lightScale);
            device.PixelShader = null;
            device.RenderState.DepthBias = 0.0f;
            // The depth bias stays 0 unless the load dialog exists, in which case its zBias is
            // used.
            if (dd != null)
            {
                device.RenderState.DepthBias = dd.zBias;
            }
            device.SetRenderState(RenderStates.Lighting, true);
            device.SetRenderState(RenderStates.AlphaTestEnable, true);
            // Alpha function 7 is GreaterEqual. Pixels whose alpha is below refalfa are discarded
            // before blending, so cut-out leaves and fences leave no holes in the depth buffer.
            device.SetRenderState(RenderStates.AlphaFunction, 7);
            device.SetRenderState(RenderStates.ReferenceAlpha, (int)refalfa);
            device.SetRenderState(RenderStates.AlphaBlendEnable, true);
            device.SetRenderState(RenderStates.SourceBlend, LoadXF.SourceBlend);
            device.SetRenderState(RenderStates.DestinationBlend, LoadXF.DestBlend);

            device.RenderState.SpecularEnable = LightSpecularEnabled;
            device.RenderState.Ambient = Color.Black;
            device.Lights[0].Type = lightType;
            device.Lights[0].Range = LightRange;
            device.Lights[0].Attenuation0 = Attenuation0;
            device.Lights[0].Attenuation1 = Attenuation1;
            device.Lights[0].Attenuation2 = Attenuation2;
            // Only R, G and B are copied, so the light's diffuse colour always has full alpha
            // whatever LightDiffuse holds.
            device.Lights[0].Diffuse = Color.FromArgb(LightDiffuse.R,LightDiffuse.G,LightDiffuse.B);
            device.Lights[0].Specular = LightSpecular;
            device.Lights[0].Ambient = Color.Black;
            device.Lights[0].Direction = new Microsoft.DirectX.Vector3(pLightDir[0].X, pLightDir[0].Y, pLightDir[0].Z);
            device.Lights[0].Position = new Microsoft.DirectX.Vector3(pLightPos[0].X, pLightPos[0].Y, pLightPos[0].Z);
            device.Lights[0].Enabled = true;
            device.Lights[0].Update();
            device.SamplerState[0].MinFilter = minFilter;
            device.SamplerState[0].MagFilter = magFilter;
            device.SamplerState[0].MipFilter = mipFilter;
            device.SamplerState[0].MaxMipLevel = MaxMipLevel;
            device.SamplerState[0].MipMapLevelOfDetailBias = MipMapLevelOfDetailBias;

            SurfaceDescription desc = sampleFramework.BackBufferSurfaceDescription;
            // The sphere map is square, so the projection below passes an aspect of 1.0 rather
            // than the back buffer's ratio.
            float aspectRatio = desc.Width / (float)sampleFramework.BackBufferSurfaceDescription.Height;
            // The field of view here is a fraction of pi taken from LoadXF.FovMultiplier. For
            // example, 0.5 gives pi/2, a 90 degree view.
            device.Transform.Projection = GetProjectionParameters((float)Math.PI * LoadXF.FovMultiplier, 1.0f, camzStart, this.camzEnd);
            device.Transform.World = wo;
            
                Matrix fcView = FPcamera.ViewMatrix;
                // The world is turned half a turn (pi radians) about the Y axis before the
                // first-person view is applied.
                fcView = Matrix.RotationY((float)Math.PI) * fcView;
                device.Transform.View = fcView;
            // Only stage 0 is used, and it
            // multiplies the texture colour by the lit vertex colour. Stage 1 ends the cascade.
            device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);
            device.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.Modulate);
            
            Int32 nMatID = 0;
            Int32 nMatG = 0;
            if (!ar.Equals(null))
            {
                RenderFrameL((dFrame)ar.FrameHierarchy, worldFix, ref nMatID, ref nMatG);
            }
            device.EndScene();
            // The old target is restored before both surfaces are disposed. Each Get call handed
            // out its own reference, and each must be released once.
            device.SetRenderTarget(0, olds);
            olds.Dispose();
            news.Dispose();

        }

        /// <summary>
        /// render the scene on the six faces of the cube map
        /// </summary>
        /// <param name="device"></param>
        public void renderCubeMap(Microsoft.DirectX.Direct3D.Device device)
        {
            Surface olds = device.GetRenderTarget(0);
            if (cubeMap != null)
            {
                Vector3 lookPosZ = new Vector3(0, 0, 1);
                Vector3 lookPosX = new Vector3(1, 0, 0);
                Vector3 lookPosY = new Vector3(0, 1, 0);
                Vector3 lookNegZ = new Vector3(0, 0, -1);
                Vector3 lookNegX = new Vector3(-1, 0, 0);
                Vector3 lookNegY = new Vector3(0, -1, 0);
                Vector3 upY = new Vector3(0, 1, 0);
                Vector3 upNegZ = new Vector3(0, 0, -1);
                Vector3 upZ = new Vector3(0, 0, 1);
                Vector3 look = lookPosX;
                Vector3 up = upY;
                // Each pass renders one cube face: bind its level-0 surface, clear, draw the whole
                // frame hierarchy from the origin looking along that face's axis, then release the
                // surface.
                for (int face = 0; face < 6; face++)
                {
                    // The casts assume CubeMapFace numbers its faces 0 to 5 in the order
                    // PositiveX, NegativeX, PositiveY, NegativeY, PositiveZ, NegativeZ, so each
                    // loop index lands on exactly one case.
                    switch ((CubeMapFace)face)
                    {
                        case CubeMapFace.PositiveX:
                            look = lookPosX;
                            up = upY;
                            break;
                        case CubeMapFace.NegativeX:
                            look = lookNegX;
                            up = upY;
                            break;
                        // For the two Y faces the look direction is parallel to +Y, so LookAtLH
                        // could not build a basis from that up vector. The up vector switches to
                        // -Z for PositiveY and +Z for NegativeY instead.
                        case CubeMapFace.PositiveY:
                            look = lookPosY;
                            up = upNegZ;
                            break;
                        case CubeMapFace.NegativeY:
                            look = lookNegY;
                            up = upZ;
                            break;
                        case CubeMapFace.PositiveZ:
                            look = lookPosZ;
                            up = upY;
                            break;
                        case CubeMapFace.NegativeZ:
                            look = lookNegZ;
                            up = upY;
                            break;
                    }

                    Surface news = cubeMap.GetCubeMapSurface((CubeMapFace)face, 0);
                    device.SetRenderTarget(0, news);
                    device.Clear(ClearFlags.ZBuffer | ClearFlags.Target, 0, 1.0f, 0);
                    device.BeginScene();
                    Matrix wo = worldFix;
                    pLightDir[0] = new Vector4(lightControl[0].LightDirection.X, lightControl[0].LightDirection.Y, lightControl[0].LightDirection.Z, 1.0f);
                    pLightPos[0] = new Vector4(lightControl[0].posizione.X, lightControl[0].posizione.Y, lightControl[0].posizione.Z, 1.0f);
                    pLightDiffuse[0] = ColorOperator.Scale(WhiteColor, lightScale);
                    device.PixelShader = null;
                    device.RenderState.DepthBias = 0.0f;
                    if (dd != null)
                    {
                        device.RenderState.DepthBias = dd.zBias;
                    }
                    device.SetRenderState(RenderStates.Lighting, true);
                    device.SetRenderState(RenderStates.AlphaTestEnable, true);
                    device.SetRenderState(RenderStates.AlphaFunction, 7);
                    device.SetRenderState(RenderStates.ReferenceAlpha, (int)refalfa);
                    device.SetRenderState(RenderStates.AlphaBlendEnable, true);
                    device.SetRenderState(RenderStates.SourceBlend, LoadXF.SourceBlend);
                    device.SetRenderState(RenderStates.DestinationBlend, LoadXF.DestBlend);

                    device.RenderState.SpecularEnable = LightSpecularEnabled;
                    device.RenderState.Ambient = Color.Black;
                    device.Lights[0].Type = lightType;
                    device.Lights[0].Range = LightRange;
                    device.Lights[0].Attenuation0 = Attenuation0;
                    device.Lights[0].Attenuation1 = Attenuation1;
                    device.Lights[0].Attenuation2 = Attenuation2;
                    device.Lights[0].Diffuse = Color.FromArgb(LightDiffuse.R, LightDiffuse.G, LightDiffuse.B);
                    device.Lights[0].Specular = LightSpecular;
                    device.Lights[0].Ambient = Color.Black;
                    device.Lights[0].Direction = new Microsoft.DirectX.Vector3(pLightDir[0].X, pLightDir[0].Y, pLightDir[0].Z);
                    device.Lights[0].Position = new Microsoft.DirectX.Vector3(pLightPos[0].X, pLightPos[0].Y, pLightPos[0].Z);
                    device.Lights[0].Enabled = true;
                    device.Lights[0].Update();
                    device.SamplerState[0].MinFilter = minFilter;
                    device.SamplerState[0].MagFilter = magFilter;
                    device.SamplerState[0].MipFilter = mipFilter;
                    device.SamplerState[0].MaxMipLevel = MaxMipLevel;
                    device.SamplerState[0].MipMapLevelOfDetailBias = MipMapLevelOfDetailBias;

                    // A 90 degree field of view with aspect 1.0 makes each face cover exactly one
                    // sixth of the view sphere. The six images then meet at the cube edges without
                    // gaps or overlap.
                    device.Transform.Projection = GetProjectionParameters((float)Math.PI / 2.0f, 1.0f, camzStart, camzEnd);
                    device.Transform.World = wo;
                    Matrix faceView = Matrix.LookAtLH(Vector3.Empty, look, up);
                    // The first-person view is applied first and the face rotation after it. Every
                    // face is seen from the camera position, turned toward its own axis.
                    device.Transform.View = FPcamera.ViewMatrix * faceView;
                    device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);
                    device.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.Modulate);

                    Int32 nMatID = 0;
                    Int32 nMatG = 0;
                    if (!ar.Equals(null))
                    {
                        RenderFrameL((dFrame)ar.FrameHierarchy, worldFix, ref nMatID, ref nMatG);
                    }
                    device.EndScene();
                    // Only the face surface is released here. The original render target is
                    // restored once, after the loop.
                    news.Dispose();
                }
            }
            // This restore runs even when cubeMap is null, so the saved target is always put back
            // and its reference released.
            device.SetRenderTarget(0, olds);
            olds.Dispose();
        }

        /// <summary>
        /// show the low resolution target scene
        /// </summary>
        unsafe public void showSphereMap()
        {
            // When both maps exist, the sphere map preview is assigned last and replaces the cube
            // map preview. The dd dialog must already exist here.
            if (cubeMap != null)
            {
                dd.TexturePreview.Image = CubeTextureToImage(cubeMap);
            }
            if (sphereMap != null)
            {
                dd.TexturePreview.Image = TextureToImage(sphereMap);
            }
        }

    }
}
