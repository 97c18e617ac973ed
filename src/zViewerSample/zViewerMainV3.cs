/*
 * Handles the viewer's toolbar and menu actions and defines the helper types used by the 3D scene.
 * Navigation handlers either place the camera at once or leave a target node in command and tonode
 * for a flight that runs elsewhere. Most editing handlers act only while Editing is set; they move
 * frames, keep views or send path nodes to the web service. Nested types cover render sorting by
 * distance, frustum culling with six planes taken from a combined matrix, per-vertex editing, mesh
 * render modes and writing a frame hierarchy to an X file. Much of the state is shared through
 * static fields.
 */
namespace zViewerSample
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading;
	using Microsoft.Win32;

	using Microsoft.Win32.SafeHandles;

	using Microsoft.Samples.DirectX.UtilityToolkit;


	using Microsoft.DirectX;
	using Microsoft.DirectX.Direct3D;
	using System.Management;

	using global::zViewer.localhost; // web REFERENCE


	public partial class zViewer : IFrameworkCallback, IDeviceCreation
	{
		public static Automobile auto = null;
		public static string trova = "";
		public static bool selezioneSubFrame = false;

		public static Texture notexture = null;

		public static bool showErrors = false;
		public static String Errors = "";

		/// <summary>
		/// Resolves the home view and queues a flight to it. It looks first for the frame named
		/// home, and otherwise for a frame named in a &lt;HOME&gt; entry's Links. That frame's
		/// description is parsed as a path node and left in tonode with command set to flytonode,
		/// so the move is carried out later rather than here.
		/// </summary>
		private void JumpSlowHome(){
			dFrame gettata = getFrame("home",(dFrame) ar.FrameHierarchy);

			if (gettata != null){
				// Every entry whose xID equals the frame's WorldId copies its text and title onto
				// the frame. The loop does not stop at a match, so with duplicate entries the last
				// one wins.
				for (int i = 0; i < listaObjectInfo.collezione.Length; i++){
					zObjectInfo temp = (zObjectInfo)listaObjectInfo.collezione[i];
				if (temp.xID.Equals(gettata.WorldId))	{
						gettata.hasInfo = true;
						gettata.descrizione = temp.Testo;
						gettata.Titolo = temp.Titolo;
					}
				}
				// The frame is marked as looked up even when no entry matched, and then it keeps
				// whatever description it already had.
				gettata.cercato_informazioni = true;
			
				// The length guard keeps Substring(0,4) from throwing on descriptions shorter than
				// four characters. Only text starting with <xml is treated as a serialized node,
				// so '<xml ...' passes and 'home' does not.
				if (gettata.descrizione.Length > 3)
					if (gettata.descrizione.Substring(0,4).Equals("<xml"))
					{
						zGTNode temp = deserializzaGTNode(gettata.descrizione);

						// Both labels are hidden before the flight is queued.
						lbViewing.show = false;
						lbDescription.show = false;
						command = "flytonode";
						tonode = temp;
					}
			}
			else
				for (int i = 0; i < listaObjectInfo.collezione.Length; i++)
				{
					// This is the fallback when no frame is named home: each <HOME> entry names
					// its target frame in Links. Every matching entry is processed, so the last
					// one with a node description decides tonode.
					zObjectInfo temp = (zObjectInfo)listaObjectInfo.collezione[i];
					if (temp.SottoTitolo.Equals("<HOME>"))
						{
						string link = temp.Links;
						// A link that matches no frame is passed over.
						gettata = getFrame(link, (dFrame) ar.FrameHierarchy);
						if (gettata == null) continue;
						
						gettata.hasInfo = true;
						gettata.descrizione = temp.Testo;
						gettata.Titolo = temp.Titolo;
						gettata.cercato_informazioni = true;
			
						if (gettata.descrizione.Length > 3)
							if (gettata.descrizione.Substring(0,4).Equals("<xml"))
							{
								zGTNode temp2 = deserializzaGTNode(gettata.descrizione);

								lbViewing.show = false;
								lbDescription.show = false;
								command = "flytonode";
								tonode = temp2;
							}
					}
				}
			
		}

		/// <summary>
		/// Does the same lookup as JumpSlowHome, but places the camera at once and queues no
		/// command. The node's px, py and pz become the eye, and vx, vy and vz the look-at point.
		/// </summary>
		private void JumpHome(){
			dFrame gettata = getFrame("home",(dFrame) ar.FrameHierarchy);

			if (gettata != null){
				for (int i = 0; i < listaObjectInfo.collezione.Length; i++){
					zObjectInfo temp = (zObjectInfo)listaObjectInfo.collezione[i];
					if (temp.xID.Equals(gettata.WorldId))	{
						gettata.hasInfo = true;
						gettata.descrizione = temp.Testo;
						gettata.Titolo = temp.Titolo;
					}
				}
				gettata.cercato_informazioni = true;
			
				if (gettata.descrizione.Length > 3)
					if (gettata.descrizione.Substring(0,4).Equals("<xml"))
					{

						zGTNode temp = deserializzaGTNode(gettata.descrizione);

						// The node's doubles are narrowed to float for the camera vectors, and FWD
						// runs only after the eye, look-at and view parameters are all set.
						FPcamera.FEYE = new Vector3((float)temp.px, (float)temp.py, (float)temp.pz);
						FPcamera.FLAT = new Vector3((float)temp.vx, (float)temp.vy, (float)temp.vz);
						FPcamera.SetViewParameters(new Vector3((float)temp.px, (float)temp.py, (float)temp.pz), new Vector3((float)temp.vx, (float)temp.vy, (float)temp.vz));
						FPcamera.FWD();
					}
			}
			else
				for (int i = 0; i < listaObjectInfo.collezione.Length; i++)
				{
					zObjectInfo temp = (zObjectInfo)listaObjectInfo.collezione[i];
					// This fallback mirrors JumpSlowHome. When several <HOME> entries carry nodes,
					// the camera ends at the last one processed.
					if (temp.SottoTitolo.Equals("<HOME>"))
					{
						string link = temp.Links;
						gettata = getFrame(link, (dFrame) ar.FrameHierarchy);
						if (gettata == null) continue;
						
						gettata.hasInfo = true;
						gettata.descrizione = temp.Testo;
						gettata.Titolo = temp.Titolo;
						gettata.cercato_informazioni = true;
			
						if (gettata.descrizione.Length > 3)
							if (gettata.descrizione.Substring(0,4).Equals("<xml"))
							{
								zGTNode temp2 = deserializzaGTNode(gettata.descrizione);

								FPcamera.FEYE = new Vector3((float)temp2.px, (float)temp2.py, (float)temp2.pz);
								FPcamera.FLAT = new Vector3((float)temp2.vx, (float)temp2.vy, (float)temp2.vz);
								FPcamera.SetViewParameters(new Vector3((float)temp2.px, (float)temp2.py, (float)temp2.pz), new Vector3((float)temp2.vx, (float)temp2.vy, (float)temp2.vz));
								FPcamera.FWD();
							}
					}
				}
			
		}

		/// <summary>
		/// The Home button uses the flying variant rather than the instant jump.
		/// </summary>
		private void cmdHome_Click(object sender, System.EventArgs e)
		{
			JumpSlowHome();
		}

		/// <summary>
		/// Handles only the frame named home and returns at once if it is missing; there is no
		/// &lt;HOME&gt; fallback.
		/// </summary>
		private void cmdHome_ClickOld(object sender, System.EventArgs e)
		{
			dFrame gettata = getFrame("home",(dFrame) ar.FrameHierarchy);
			if (gettata == null) return;

			for (int i = 0; i < listaObjectInfo.collezione.Length; i++){
				zObjectInfo temp = (zObjectInfo)listaObjectInfo.collezione[i];
				if (temp.xID.Equals(gettata.WorldId))	{
					gettata.hasInfo = true;
					gettata.descrizione = temp.Testo;
					gettata.Titolo = temp.Titolo;
				}
			}
			gettata.cercato_informazioni = true;
			
			if (gettata.descrizione.Length > 3)
				if (gettata.descrizione.Substring(0,4).Equals("<xml"))
				{
					lbViewing.show = false;
					lbDescription.show = false;
					zGTNode temp = deserializzaGTNode(gettata.descrizione);
					command = "flytonode";
					tonode = temp;
				}

		}

		private void cmdLoop0_Click(object sender, System.EventArgs e)
		{
			// Searches listaPercorsi by name. If no path is named Loop nothing changes, and if
			// several are, the last one is followed with pstart reset to 0.
			for (int i = 0; i < listaPercorsi.Length; i++)
			{
				zGT p = (zGT)listaPercorsi[i];
				if (p.NomePercorso == "Loop")
				{
					pstart = 0;
					percorsodaSeguire = p;
					command = "EseguiPercorso";
				}
			}
		}

		private void cmdBack_Click(object sender, System.EventArgs e)
		{
			// Reuses the flytonode command with lastnode as the target.
			tonode = lastnode;
			command = "flytonode";
		}

		private void cmdAggiungiModello_Click(object sender, System.EventArgs e)
		{
			if (Editing)
				cambiamondo();
		}

		private void cmdPubblica_Click(object sender, System.EventArgs e)
		{
			// Publishing the scene is allowed only in edit mode.
			if (Editing) POST_SCENA();
		}

		private void cmdSalvaX_Click(object sender, System.EventArgs e)
		{
			if (Editing)
			{
				// If the dialog is cancelled, nothing is saved.
				SaveFileDialog newdialog = new SaveFileDialog();
				if (newdialog.ShowDialog() != DialogResult.OK) return;
				String SavePath = newdialog.FileName;
				// The whole hierarchy is written from its root, so the file holds every frame and
				// not only the selected one.
				dFrame root = (dFrame) ar.FrameHierarchy;
				(root).saveO(SavePath);
			}
		}

		private void cmdSetToView_Click(object sender, System.EventArgs e)
		{
			if (Editing)
			{
				// ek1 is the frame's full world matrix, built from the hierarchy root with
				// worldFix applied.
				Matrix ek1 = new Matrix();
				getFrameTransformByFrame((dFrame) currentFrame, (dFrame) ar.FrameHierarchy, worldFix, out ek1);

				Matrix ek2;
				Matrix temp1 = currentFrame.TransformationMatrix;
				
				temp1.Invert();

				// Under row vectors a frame's world matrix is local times parentWorld. So the
				// inverted local matrix times ek1 leaves parentWorld, which is then inverted into
				// ek2.
				ek2 = temp1 * ek1;
				ek2.Invert();

				Vector3 pos1 = new Vector3(0,0,0);
				

				// Transforming the origin by ek1 gives the frame's current world position, the
				// point that will be moved onto the eye.
				pos1.TransformCoordinate(ek1);


				Vector3 pos2 = new Vector3(FPcamera.EyeLocation.X,FPcamera.EyeLocation.Y,FPcamera.EyeLocation.Z); 

				Matrix m1 = Matrix.Translation(pos1);
				m1.Invert();

				// The move is made on the world matrix (from its origin to the eye), then ek2, the
				// inverse of the parent's world matrix, brings it back to the frame's own space.
				currentFrame.TransformationMatrix = ek1 * m1;

				Matrix m2 = Matrix.Translation(pos2);

				// For example, a frame at world position (5,0,0) with the eye at (0,2,0) ends with
				// ek1 shifted by (-5,2,0). Its origin then sits at the eye, and its rotation and
				// scale are kept.
				currentFrame.TransformationMatrix = currentFrame.TransformationMatrix * m2 * ek2;
			}
		}

		/// <summary>
		/// Overwrites the node at index zViewerMain.currentFrame of percorsoAttuale with the
		/// camera's eye, look-at point and serialized world matrix. It then sends all of that
		/// node's fields to the web service, narrowing the position values to float. It needs
		/// percorsoAttuale to be set, which cmdImposta_Click checks before calling.
		/// </summary>
		public void cmdModificaKF()
		{

			((zGTNode)percorsoAttuale.Nodi[zViewerMain.currentFrame]).px = FPcamera.EyeLocation.X;
			((zGTNode)percorsoAttuale.Nodi[zViewerMain.currentFrame]).py = FPcamera.EyeLocation.Y;
			((zGTNode)percorsoAttuale.Nodi[zViewerMain.currentFrame]).pz = FPcamera.EyeLocation.Z;

			((zGTNode)percorsoAttuale.Nodi[zViewerMain.currentFrame]).vx = FPcamera.LookAtPoint.X;
			((zGTNode)percorsoAttuale.Nodi[zViewerMain.currentFrame]).vy = FPcamera.LookAtPoint.Y;
			((zGTNode)percorsoAttuale.Nodi[zViewerMain.currentFrame]).vz = FPcamera.LookAtPoint.Z;

			((zGTNode)percorsoAttuale.Nodi[zViewerMain.currentFrame]).Matrix = zViewer.serializeMatrix(FPcamera.cameraWorld);

			// A new service proxy is made for this update and disposed right after the single
			// call.
			Service1 WS = new Service1();
			zGTNode thenode = (zGTNode)percorsoAttuale.Nodi[zViewerMain.currentFrame];
			WS.UpdateGTNode(thenode.Id, thenode.autolink, thenode.Descrizione, thenode.Next, thenode.Prev, thenode.IdPercorso, thenode.Matrix, thenode.interrompibile, (float)thenode.px, (float)thenode.py, (float)thenode.pz, (float)thenode.vx, (float)thenode.vy, (float)thenode.vz);
			WS.Dispose();

		}

		private void cmdSaveView_Click(object sender, System.EventArgs e)
		{
			if (Editing)
			{
				// Builds a node from the current camera but only keeps it in SavedView. The -1 ids
				// mean it belongs to no path, and nothing is sent to the service.
				zGTNode newNode = new zGTNode();
				
				newNode.Descrizione = "nuovo";
				newNode.IdPercorso = -1;
				newNode.Next = -1;
				newNode.Prev = -1;
				newNode.autolink = "";
				newNode.interrompibile = true;

				newNode.px = FPcamera.EyeLocation.X;
				newNode.py = FPcamera.EyeLocation.Y;
				newNode.pz = FPcamera.EyeLocation.Z;

				newNode.vx = FPcamera.LookAtPoint.X;
				newNode.vy = FPcamera.LookAtPoint.Y;
				newNode.vz = FPcamera.LookAtPoint.Z;

				newNode.Matrix = zViewer.serializeMatrix(FPcamera.cameraWorld);

				SavedView = newNode;
			}
		}

		private void cmdShotFrustrum_Click(object sender, System.EventArgs e)
		{
			selectVerticesByFrustrum();
		}

		public static bool cubeMapping = false;

		private static byte refalfa = 110;

		public static bool LightSpecularEnabled = true;

		public static worldForm mondi = new worldForm();

		private static int lastColorIndex = 0;

		public static int BROWSEX = 0;
		public static int BROWSEY = 0;

		private static readonly ColorValue WhiteColor = new ColorValue(1f, 1f, 1f, 1f);
		private static readonly ColorValue YellowColor = new ColorValue(1f, 1f, 0f, 1f);
		private static readonly ColorValue RedColor = new ColorValue(1f, 0f, 0f, 1f);
		private static readonly int MAX_OBJECTS = 50;
		public static String NOMEFONT = "Tahoma";

		/// <summary>
		/// The event is created unsignalled, so waiters block until Set is called.
		/// </summary>
		public static System.Threading.ManualResetEvent allDone = new ManualResetEvent(false);

		public static bool videovisibile = false;
		public static bool localview = true;
				 
		private class User32 {
		}

		// SHADOW VOLUMES !!!
		public struct ShadowVertex {
			// Homogeneous position of the vertex
			public Vector4 p;
			// Diffuse color of the vertex
			public int       color;
			/// <summary>
			/// Transformed tells Direct3D that positions are already in screen space, so no vertex
			/// transform runs. The flags must match the field order: position first, then diffuse
			/// color.
			/// </summary>
			public static readonly VertexFormats Format = VertexFormats.Transformed | VertexFormats.Diffuse;
		};

		public static bool showInfoPoint = true;

		public static String commaA = ",";
		public static String commaB = ".";




		public class datioggetto{
			public String nomeoggetto;
			public String matrix;

			public datioggetto(){}
			
		}

		/// <summary>
		/// Holds one command together with the path, target node, previous node and start index it
		/// refers to. These mirror the single command, tonode, lastnode and pstart fields used by
		/// the click handlers.
		/// </summary>
		public class comando{

			public zGT percorsodaseguire;
			public zGTNode tonode;
			public zGTNode lastnode;

			public int pstart;
			public string command = "";

			public comando(){}
		}

		public static Queue comandi = new Queue();

		public class Players{
			public Int32 playerId;
			public String Name;
			public Int64 avatar_id;
			public Matrix peerMatrix;

			public int lastmessagevisibility = 0;
			/// <summary>
			/// A new player starts with avatar 1 and a translation by zero, which is the identity,
			/// as its placement matrix.
			/// </summary>
			public Players(Int32 id, String n){
				playerId = id;
				Name = n;

				avatar_id = 1;
				peerMatrix = Matrix.Translation(0,0,0);

			}

			public String messagehistory = "";
			public String lastmessage = "...";
		}

		public class VertexModifier
		{
			public int VertexIndex;
			public Microsoft.DirectX.Direct3D.Mesh m;

			/// <summary>
			/// Reads and writes go straight to the mesh's vertex data through the Octree helpers,
			/// so the property holds no copy. With no mesh, a read gives Vector3.Empty and a write
			/// is ignored.
			/// </summary>
			public Vector3 Vertex{
				get{return getVertex();}
				set{setVertex(value);}
			}
			public Vector3 getVertex(){
				if (m != null)
				return welneTro.Octree.getVertexFULL(m, VertexIndex).p;
				else return Vector3.Empty;
			}
			public void setVertex(Vector3 v){

				if (m != null)
				welneTro.Octree.updateVERTEXPos(v, m, VertexIndex);
			}


		}
		
		public class MeshRenderer{
			public bool alpha_render;
			public bool foglie_render;

			public MeshRenderer(){
				alpha_render = false;
			}
			
			/// <summary>
			/// Leaf rendering takes priority over alpha, which takes priority over the plain path,
			/// so a renderer with both flags set draws leaves.
			/// </summary>
			public void rendermesh(MeshContainerDerived container, Microsoft.DirectX.Direct3D.Device device, Matrix worldFIX, Matrix trasformazione, bool lores){
				if (foglie_render)
				{
					container.RenderMeshAlphaFoglie(device, worldFIX, trasformazione, lores);
				}
				else
				if (alpha_render)
				{
					container.RenderMeshAlpha(device, worldFIX, trasformazione, lores);
				}else 
				{
					container.RenderMesh(device, worldFIX, trasformazione, lores);
				}

			}
			
			public void rendermeshVideo(MeshContainerDerived container, Microsoft.DirectX.Direct3D.Device device, Matrix worldFIX, Matrix trasformazione){
				container.RenderMeshVideo(device, worldFIX, trasformazione);
			}
			
			public void rendermeshEvid(MeshContainerDerived container, Microsoft.DirectX.Direct3D.Device device, Matrix worldFIX, Matrix trasformazione){
				container.RenderMeshEvid(device, worldFIX, trasformazione);
			}
		}
		public class AlphaMeshRenderer : MeshRenderer{
			public AlphaMeshRenderer(){
				alpha_render = true;
			}
		}
		public class FoglieMeshRenderer : MeshRenderer{
			public FoglieMeshRenderer(){
				alpha_render = false;
				foglie_render = true;
			}
		}

		/// <summary>
		/// These are three shared renderers, one per mode, so callers pick a mode by choosing an
		/// instance rather than by setting flags.
		/// </summary>
		public static MeshRenderer MR = new MeshRenderer();
		public static MeshRenderer MR_Alpha = new AlphaMeshRenderer();
		public static MeshRenderer MR_Foglie = new FoglieMeshRenderer();

		public static zGTNode SavedView = null;

		public static dFrame mem_Frame = null;
		public static Matrix mem_Frame_Transform = Matrix.Identity;

		public class revComp : IComparer {
			/// <summary>
			/// Sorts nearest first, or farthest first when invertorder is set. For example,
			/// distances 5 and 10 give -1 normally, so 5 comes first.
			/// </summary>
			public int Compare( Object x, Object y )  {

				if (invertorder)
				{
					if (((rendernode) x).dist < ((rendernode) y).dist) return 1;
					if (((rendernode) x).dist > ((rendernode) y).dist) return -1;
				}
				else{
					if (((rendernode) x).dist < ((rendernode) y).dist) return -1;
					if (((rendernode) x).dist > ((rendernode) y).dist) return 1;

				}
				return 0;
			}

		}

		public static bool novis = false;

		public static bool invertorder = false;

		public static zWorldX zx_local = null;

		public static Int32 webbuffsize = 32768 * 10;


		public class rendernode : IComparable {
			public dFrame myFrame;
			public bool lores;
			public bool evid;

			/// <summary>
			/// A node whose distance is never set sorts as very far away.
			/// </summary>
			public float m_dist = 100000000;
			public float dist { get{return m_dist;} set{m_dist = value;} }

			public Matrix tm = Matrix.Identity;

			/// <summary>
			/// Orders opposite to revComp for the same flag. With invertorder false, a node at 5
			/// compared with one at 10 returns 1, so farther nodes sort first.
			/// </summary>
			public int CompareTo(object x)
			{
				if (!invertorder)
				{
					if (((rendernode) x).dist < dist) return -1;
					if (((rendernode) x).dist > dist) return 1;
				}
				else{
					if (((rendernode) x).dist < dist) return 1;
					if (((rendernode) x).dist > dist) return -1;

				}
				return 0;

			}

		}

		public class frustrum{
			public xPlane[] m_planes;

			/// <summary>
			/// Extracts planes from a combined row-vector matrix. Each plane is the fourth column
			/// plus or minus another column, and the four values become A, B, C and D in that
			/// order.
			/// </summary>
			public static xPlane _left( Matrix M ) {
				 float w = M.M14 + M.M11; 
				 float x = M.M24 + M.M21; 
				 float y = M.M34 + M.M31; 
				 float z = M.M44 + M.M41; 

				 return new xPlane(w, x, y, z); 
			}
			public static xPlane _right( Matrix M ) {
				 float w = M.M14 - M.M11; 
				 float x = M.M24 - M.M21; 
				 float y = M.M34 - M.M31; 
				 float z = M.M44 - M.M41; 

				 return new xPlane(w, x, y, z); 
			}
			public static xPlane _top( Matrix M ) {
				 float w = M.M14 - M.M12;  
				 float x = M.M24 - M.M22; 
				 float y = M.M34 - M.M32; 
				 float z = M.M44 - M.M42; 

				 return new xPlane(w, x, y, z); 
			}
			public static xPlane _bottom( Matrix M ) {
				 float w = M.M14 + M.M12;  
				 float x = M.M24 + M.M22; 
				 float y = M.M34 + M.M32; 
				 float z = M.M44 + M.M42; 

				 return new xPlane(w, x, y, z); 
			}
			/// <summary>
			/// The near plane uses column 3 alone, matching a Direct3D projection where clip z
			/// ranges 0..w rather than -w..w.
			/// </summary>
			public static xPlane _near( Matrix M ) {
				 float w = M.M13;  
				 float x = M.M23; 
				 float y = M.M33; 
				 float z = M.M43; 

				 return new xPlane(w, x, y, z); 
			}
			public static xPlane _far( Matrix M ) {
				 float w = M.M14 - M.M13;  
				 float x = M.M24 - M.M23; 
				 float y = M.M34 - M.M33; 
				 float z = M.M44 - M.M43; 

				 return new xPlane(w, x, y, z); 
			}
		
			public class xPlane{
				public Plane plane;

				public Vector3 N(){
					Vector3 v = new Vector3(plane.A, plane.B, plane.C);
					v.Normalize();
					return v;
				}
				public float D(){
					return plane.D;
				}

				public xPlane(float a, float b, float c, float d){
					plane.A = a;
					plane.B = b;
					plane.C = c;
					plane.D = d;
				}

			}

			/// <summary>
			/// Takes the signed distance from the centre to each inward-facing plane and rejects
			/// the sphere only when it lies wholly outside one of them. Spheres crossing a boundary
			/// therefore count as inside: with radius 2, a distance of -1.5 is kept and -3 is
			/// rejected.
			/// </summary>
			public bool ContainsSphere (Vector3 centro, float raggio)
			{
				

				for (int i = 0; i < 6; i++) {
					// N() normalizes again, so the distance stays in world units even if a plane
					// was not normalized.
					float distance = Vector3.Dot(m_planes[i].N(), centro) + m_planes[i].D();

					if (distance < -raggio)	return false; 
				} 
				return true; 
			}
		
			public frustrum(Matrix combined, bool normalize){
				
				// create left plane	
				m_planes = new xPlane[6];

				m_planes[0] = _left(combined);				
				// create right plane
				m_planes[1] = _right(combined);				
				// create top plane
				m_planes[2] = _top(combined);				
				// create bottom plane
				m_planes[3] = _bottom(combined);				
				// create near plane
				m_planes[4] = _near(combined);				
				// create far plane
				m_planes[5] = _far(combined);				

				// Normalizing makes A, B and C a unit normal, which the sphere test needs so that
				// its distances can be compared with the radius.
				m_planes[0].plane.Normalize();
				m_planes[1].plane.Normalize();
				m_planes[2].plane.Normalize();
				m_planes[3].plane.Normalize();
				m_planes[4].plane.Normalize();
				m_planes[5].plane.Normalize();
			}
		
		}

		public static String openfile = "";

		public static bool EditColl = false;

		public static bool EditContent = false;

		public static bool frustSel = false;

		public static bool showPercorsi = true;

		public static Microsoft.DirectX.Direct3D.Texture DesktopTexture = null;

		public static zViewer sample = null;

		public static bool isChatConnected = false;

		private void cmdImposta_Click(object sender, System.EventArgs e)
		{ if (percorsoAttuale != null)
			  cmdModificaKF();
		}

		public static bool startAuto = false;

		public static bool softwaremode = true;

		public static String nomeOmbre = "OMBRE";
		public static bool castShadows = true;
		public static bool volumeShadows = true;

		public static bool VertexEdit = false;
		public static bool Editing = false;

		public static bool normalizenormals = true;

		public static formCaricamentoScena frm_loading = new formCaricamentoScena();

		public static System.Collections.ArrayList collisionFrames = null;

		public static Matrix rotsole = Matrix.Identity;
		public static Matrix rotNuv0 = Matrix.Identity;
		public static Matrix rotNuv1 = Matrix.Identity;

private void f_onCopiaOggetto(Object sender, EventArgs ev)
{
	// Clones the frame selected in the tree into mem_Frame and stores that frame's world transform
	// in mem_Frame_Transform alongside the clone.
	dFrame actF = (dFrame) f.frameTree.SelectedNode.Tag;

	mem_Frame = CloneFrame(actF);
	getFrameTransformByFrame(actF, (dFrame) ar.FrameHierarchy, worldFix, out mem_Frame_Transform);

}

		private void finestraSemplifica_Disposed(object sender, System.EventArgs e)
		{
			// Clears the stored window reference once the window is disposed.
			finestraSemplifica = null;
		}

		private void windowform_onScrollAnim(object sender, System.EventArgs e)
		{
			// Makes the path node at index zViewerMain.currentFrame the flight target.
			command = "flytonode";
			tonode = (zGTNode) percorsoAttuale.Nodi[zViewerMain.currentFrame];
		}

		public partial class dFrame : Frame {
			public bool near;
			public bool isvideo;


			public bool hasInfo = false;

			public bool cercato_informazioni = false;
			public System.Array links;
			public System.Array images;

			public Frame SIBLING;

			private bool m_selected;
			/// <summary>
			/// Setting selection spreads to every descendant: the setter walks the first child and
			/// its siblings, and each child's own setter recurses into its children. The frame's
			/// own siblings are not touched.
			/// </summary>
			public bool selected { get { return m_selected; } 
				set{ 
					   m_selected = value;
					   if (FrameFirstChild != null)
					   {
						   dFrame temp = (dFrame) FrameFirstChild;
						   do{
							   temp.selected = value;
							   temp = (dFrame) temp.FrameSibling;
						   }while (temp != null);
					   }
				   }
			}
			public Box boundaries;


			/// <summary>
			/// Each float becomes 4 bytes in BitConverter order, so 16 floats give 64 bytes;
			/// ByteTofloatArray reverses this.
			/// </summary>
			public byte[] floatToByteArray(Single[] f_array)
			{
				byte[] ret = new byte[f_array.Length * 4];
				int iter=0;

				foreach (float myf in f_array)
				{

					byte[] temp = BitConverter.GetBytes(myf);


					for (int i = 0; i < 4; i++)
					{
						ret[iter] = temp[i];
						iter++;
					}
				}

				return ret;

			}

			/// <summary>
			/// Reads the whole stream and fills the matrix row by row, starting with M11 through
			/// M14. It needs at least 16 floats, which is 64 bytes.
			/// </summary>
			public static Matrix GSToM(GraphicsStream s)
			{
				byte[] ret = new byte[s.Length];
				s.Read(ret,0,(int)s.Length);
				float[] valori = ByteTofloatArray(ret);
				Matrix tmmatrix;

				tmmatrix.M11 = valori[0];
				tmmatrix.M12 = valori[1];
				tmmatrix.M13 = valori[2];
				tmmatrix.M14 = valori[3];
				tmmatrix.M21 = valori[4];
				tmmatrix.M22 = valori[5];
				tmmatrix.M23 = valori[6];
				tmmatrix.M24 = valori[7];
				tmmatrix.M31 = valori[8];
				tmmatrix.M32 = valori[9];
				tmmatrix.M33 = valori[10];
				tmmatrix.M34 = valori[11];
				tmmatrix.M41 = valori[12];
				tmmatrix.M42 = valori[13];
				tmmatrix.M43 = valori[14];
				tmmatrix.M44 = valori[15];

				return tmmatrix;
			}

			/// <summary>
			/// Turns each group of 4 bytes into one float, so the input length is expected to be a
			/// multiple of 4.
			/// </summary>
			public static float[] ByteTofloatArray(byte[]  b_array)
			{
				float[] ret = new float[b_array.Length / 4];
				int idx = 0;


				for (int i = 0; i < b_array.Length;i+=4){
					byte[] toConvert = new byte[4];
					for (int ii = 0; ii < 4; ii++)
					{
						toConvert[ii] = b_array[ii + i];
					}
					ret[idx] = BitConverter.ToSingle(toConvert,0);
					idx++;

				}


				return ret;
			}



			/// <summary>
			/// Deletes softly: the mesh is dropped and the frame and its descendants are
			/// deselected. The frame stays in the hierarchy, marked only by the -deleted suffix on
			/// its name.
			/// </summary>
			public void CANCELLA(){
				
				MeshContainer = null;

				selected = false;

				Name += "-deleted";

			}

			/// <summary>
			/// Adds this frame to the X file as a Frame data object with its transform as a child,
			/// plus a mesh with materials, normals and texture coordinates when the frame owns one.
			/// It returns the frame object so that child frames can be attached under it.
			/// </summary>
			public XFileSaveData createSaveFrame(ref XFileSaveObject x)
			{
				Byte[] dummyname = new Byte[1];
				dummyname[0] = 0x00;

				if (Name == null)
				{
					Name = "Gruppo";
				}

				// The IndexOf check keeps the suffix from being added again when the same frame is
				// saved more than once.
				if (instancedfrom != null) // instance frame from another frame in hierarchy
				{
					if (Name.IndexOf("_instancedfrom_") < 0 )
						Name += "_instancedfrom_" + instancedfrom.Name;
				}

				XFileSaveData frame = x.AddDataObject(XFileGuid.Frame, Name.ToString(), System.Guid.Empty, dummyname);
				// The 16 values are stored row by row, the same order in which GSToM reads them
				// back.
				Single[] Trasformata = new Single[16];

				Matrix Temp = TransformationMatrix;
				Trasformata[0] = Temp.M11;
				Trasformata[1] = Temp.M12;
				Trasformata[2] = Temp.M13;
				Trasformata[3] = Temp.M14;
				Trasformata[4] = Temp.M21;
				Trasformata[5] = Temp.M22;
				Trasformata[6] = Temp.M23;
				Trasformata[7] = Temp.M24;
				Trasformata[8] = Temp.M31;
				Trasformata[9] = Temp.M32;
				Trasformata[10] = Temp.M33;
				Trasformata[11] = Temp.M34;
				Trasformata[12] = Temp.M41;
				Trasformata[13] = Temp.M42;
				Trasformata[14] = Temp.M43;
				Trasformata[15] = Temp.M44;

								frame.AddDataObject(XFileGuid.FrameTransformMatrix, null, System.Guid.Empty, floatToByteArray(Trasformata));

				// An instanced frame saves only its name and transform, because mesh data is
				// written only by frames that are not instanced.
				if ((MeshContainer != null) & ( instancedfrom == null ))
				{
					if (!(MeshContainer.MeshData.Equals(null)))
					{
						if (MeshContainer.MeshData.Mesh != null) 
						{
							byte[] ret = MeshData.getArray(MeshContainer.MeshData.Mesh);
							XFileSaveData meshData = frame.AddDataObject(XFileGuid.Mesh, MeshContainer.Name, System.Guid.Empty, ret);

							// The material list is a child of the mesh object, with the materials
							// added under it; normals and texture coordinates follow as further
							// children of the mesh.
							XFileSaveData mtlM = meshData.AddDataObject(XFileGuid.MeshMaterialList, null, System.Guid.Empty, MeshData.getFaceMaterialsArray(MeshContainer.MeshData.Mesh));
							MeshData.addMaterials(ref mtlM, MeshContainer.GetMaterials() );

							meshData.AddDataObject(XFileGuid.MeshNormals, null, System.Guid.Empty, MeshData.getNormalArray(MeshContainer.MeshData.Mesh));
							meshData.AddDataObject(XFileGuid.MeshTextureCoords,"", System.Guid.Empty, MeshData.getTexturesUVArray(MeshContainer.MeshData.Mesh));
						}
					}
				}
				return frame;
			}



		}
	}
}
