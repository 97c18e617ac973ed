// Camminata e comandi del ciclo di rendering (volo, percorsi, collisioni), tastiera e mouse, mesh singolo, nodi xml.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;
using zViewer.localhost;

namespace zViewerSample
{
	public partial class zViewer : IFrameworkCallback, IDeviceCreation
	{
		/// <summary>
		/// secondi di un volo della camera (flyto, flytonode, un nodo di EseguiPercorso)
		/// </summary>
		private const float durataVolo = 2f;
		private string comandoInCorso = "";
		private zGTNode nodoInCorso;
		private Vector3 posToInCorso;
		private Matrix ultimaInviata;
		private Point puntoPremuto;

		public void OnFrameMove(Device device, double totalTime, float elapsedTime)
		{
			oldPROrig = FPcamera.EyeLocation;
			if (command != "")
				eseguiComando(elapsedTime);
			else if (curs == null || !curs.trascinando)
			{
				if (explore) FPcamera.FrameMove(elapsedTime); else Modelcamera.FrameMove(elapsedTime);
			}
			frameMovePath();
			if (dd != null && dd.collision_enabled)
			{
				CollisionChecking();
				collisioniScena();
			}
			checkCollisionAvatar();
			myPosition = FPcamera.EyeLocation;
			myWorld = FPcamera.cameraWorld;
			if (sendPosition && !myWorld.Equals(ultimaInviata))
			{
				sendMatrix();
				ultimaInviata = myWorld;
			}
			if (videovisibile)
				getDesktopTexture();
		}

		/// <summary>
		/// Un passo del comando in corso: la camera va in durataVolo secondi dalla partenza alla meta; un percorso
		/// prosegue dal nodo pstart al successivo; alla fine command torna "".
		/// </summary>
		private void eseguiComando(float elapsedTime)
		{
			if (command != comandoInCorso || tonode != nodoInCorso || posTo != posToInCorso)
				iniziaVolo();
			if (command == "")
				return;
			posStep = Math.Min(1f, posStep + elapsedTime / durataVolo);
			FPcamera.SetViewParameters(posForm + posInc * posStep, lookStart + lookInc * posStep);
			if (posStep < 1f)
				return;
			if (command == "EseguiPercorso" && percorsodaSeguire != null && ++pstart < percorsodaSeguire.Nodi.Length)
				iniziaVolo();
			else
			{
				if (command == "EseguiPercorso")
					percorsodaSeguire = null;
				command = comandoInCorso = "";
			}
		}

		private void iniziaVolo()
		{
			comandoInCorso = command;
			posForm = FPcamera.EyeLocation;
			lookStart = FPcamera.LookAtPoint;
			posStep = 0;
			FPcamera.velocity = Vector3.Empty;
			Vector3 eye = posForm, look = lookStart;
			if (command == "EseguiPercorso")
				tonode = (percorsodaSeguire != null && pstart < percorsodaSeguire.Nodi.Length) ? (zGTNode)percorsodaSeguire.Nodi[pstart] : null;
			if (command == "flyto")
			{
				Vector3 dir = posTo - posForm;
				eye = posTo;
				if (dir.Length() > 0)
				{
					dir.Normalize();
					look = posTo + dir * (lookStart - posForm).Length();
				}
			}
			else if (tonode != null && (command == "flytonode" || command == "EseguiPercorso"))
			{
				eye = new Vector3((float)tonode.px, (float)tonode.py, (float)tonode.pz);
				look = new Vector3((float)tonode.vx, (float)tonode.vy, (float)tonode.vz);
				lastnode = tonode;
			}
			else
				command = comandoInCorso = "";
			nodoInCorso = tonode;
			posToInCorso = posTo;
			posInc = eye - posForm;
			lookInc = look - lookStart;
		}

		/// <summary>
		/// La camera contro il mesh del frame "collisioni" della scena (collMesh), con le sonde di controllaCollisioni
		/// nello spazio di quel frame.
		/// </summary>
		private void collisioniScena()
		{
			if (collMesh == null || ar == null || ar.FrameHierarchy == null)
				return;
			Matrix coll;
			int a = 0, b = 0;
			getFrameTransform("collisioni", (dFrame)ar.FrameHierarchy, worldFix, ref a, ref b, out coll);
			coll.Invert();
			Vector3 centro = Vector3.TransformCoordinate(FPcamera.EyeLocation, coll);
			IntersectInformation[] collisionInfo;
			bool[] collide;
			if (controllaCollisioni(centro, 5f, collMesh, out collisionInfo, out collide))
				risolviCollisioni(centro, 5f, collMesh, collisionInfo, collide);
		}

		/// <summary>
		/// N, in editing, registra un nodo di percorso alla posizione della camera (i tasti di movimento vanno alla camera).
		/// </summary>
		public void OnKeyEvent(Keys key, bool isKeyDown, bool isKeyAltDown)
		{
			if (isKeyDown && key == Keys.N && Editing)
				CreateNode();
		}

		/// <summary>
		/// Premendo si sceglie l'info point sotto il mouse; un clic (premuto e rilasciato senza spostarsi) altrove sceglie
		/// il frame sotto il mouse; in editing, premendo sul cursore 3D (o su un info point, che lo segue) lo si trascina.
		/// </summary>
		public void OnMouseProc(bool leftButtonDown, bool rightButtonDown, bool middleButtonDown, bool side1ButtonDown, bool side2ButtonDown, int mouseWheelDelta, int x, int y)
		{
			SurfaceDescription bb = sampleFramework.BackBufferSurfaceDescription;
			if (leftButtonDown && !MOUSEPRESSED)
			{
				MOUSEPRESSED = true;
				wasmoving = false;
				puntoPremuto = new Point(x, y);
				Control c = Control.FromHandle(hWIND);
				clickpos = c != null ? c.PointToScreen(puntoPremuto) : puntoPremuto;
				if (!InfoPointPick(false))
					selectedInfo = null;
				if (Editing && curs != null)
				{
					if (selectedInfo != null)
						curs.posizione = new Vector3(selectedInfo.zInfo.x, selectedInfo.zInfo.y, selectedInfo.zInfo.z);
					curs.selectedSubId = -1;
					curs.trascinando = curs.PickSubObj(hWIND, FPcamera, bb) > -1;
					if (curs.trascinando)
						curs.trascinaStart(hWIND, FPcamera, bb);
				}
			}
			else if (leftButtonDown)
			{
				if (Math.Abs(x - puntoPremuto.X) + Math.Abs(y - puntoPremuto.Y) > 3)
					wasmoving = true;
				if (curs != null && curs.trascinando)
				{
					Vector3 prima = curs.posizione;
					curs.trascina(hWIND, FPcamera, bb);
					if (selectedInfo != null && infoPoint0 != null)
						infoPoint0.OnPosChange();
					if (VertexEdit)
						spostaVertici(curs.posizione - prima);
				}
			}
			else if (MOUSEPRESSED)
			{
				MOUSEPRESSED = false;
				if (curs != null)
					curs.trascinando = false;
				if (!wasmoving && selectedInfo == null)
					scegliSottoIlMouse();
			}
		}

		/// <summary>
		/// Frame, subset, texture e UV nel pannello (PickSubObjInfo*), il frame scelto in viewingFrame / savViewFrame /
		/// currentFrame, titolo e descrizione della sua informazione (cercata la prima volta) in lbViewing / lbDescription.
		/// </summary>
		private void scegliSottoIlMouse()
		{
			Frame f;
			Matrix m;
			if (Editing) PickSubObjInfo(out f, out m); else PickSubObjInfoNoCurs(out f, out m);
			if (f == null)
				return;
			dFrame df = (dFrame)f;
			if (!df.cercato_informazioni && listaObjectInfo != null)
				cercaInformazioni(df);
			viewingFrame = currentFrame = f;
			savViewFrame = df;
			currentCombinedMatrix = m;
			if (lbViewing != null)
			{
				lbViewing.Text = df.Titolo;
				lbViewing.show = df.hasInfo;
			}
			if (lbDescription != null)
			{
				lbDescription.Text = df.descrizione;
				lbDescription.show = df.hasInfo;
			}
		}

		private void spostaVertici(Vector3 spostamento)
		{
			spostamento.TransformNormal(Matrix.Invert(currentCombinedMatrix));
			foreach (VertexModifier v in vmList)
				v.Vertex = v.Vertex + spostamento;
		}

		public IntPtr OnMsgProc(IntPtr hWnd, NativeMethods.WindowMessage msg, IntPtr wParam, IntPtr lParam, ref bool noFurtherProcessing)
		{
			hWIND = hWnd;
			return IntPtr.Zero;
		}

		/// <summary>
		/// Alla destinazione lungo i nodi di percorso (frameMovePath, verso scelto da simulation), o in volo diretto
		/// quando non ci sono nodi.
		/// </summary>
		public void flyTo2(Vector3 destination)
		{
			if (listaNodi == null || listaNodi.collezione == null || listaNodi.collezione.Length == 0)
			{
				flyTo(destination);
				return;
			}
			currPathPos = FPcamera.EyeLocation;
			destPathPos = destination;
			currentNode = precedente = null;
			simulation();
			currPathPos = FPcamera.EyeLocation;
			destPathPos = destination;
			currentNode = precedente = null;
		}

		public Vector3 getCameraDir()
		{
			Vector3 dir = FPcamera.LookAtPoint - FPcamera.EyeLocation;
			dir.Normalize();
			return dir;
		}

		/// <summary>
		/// Il passo di collisione dell'automobile, quando è avviata.
		/// </summary>
		public void ccheck()
		{
			if (startAuto && auto != null)
				auto.ccheck();
		}

		/// <summary>
		/// Con frustSel, i vertici del frame scelto che sono nella vista vanno in vmList (VertexEdit li sposta col cursore).
		/// </summary>
		public void selectVerticesByFrustrum()
		{
			vmList.Clear();
			if (!frustSel || viewingFrame == null || viewingFrame.MeshContainer == null)
				return;
			Mesh mesh = viewingFrame.MeshContainer.MeshData.Mesh;
			frustrum vista = new frustrum(currentCombinedMatrix * FPcamera.ViewMatrix * FPcamera.ProjectionMatrix, true);
			for (int i = 0; i < mesh.NumberVertices; i++)
				if (vista.ContainsSphere(welneTro.Octree.getVertexFULL(mesh, i).p, 0))
				{
					VertexModifier v = new VertexModifier();
					v.m = mesh;
					v.VertexIndex = i;
					vmList.Add(v);
				}
		}

		/// <summary>
		/// I 16 valori M11..M44 separati da ';' (cultura invariante).
		/// </summary>
		public static string serializeMatrix(Matrix m)
		{
			return serializzaNumeri(new float[] { m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24, m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44 });
		}

		public string serializeVector(Vector3 v)
		{
			return serializzaNumeri(new float[] { v.X, v.Y, v.Z });
		}

		private static string serializzaNumeri(float[] valori)
		{
			string[] s = new string[valori.Length];
			for (int i = 0; i < valori.Length; i++)
				s[i] = valori[i].ToString("R", CultureInfo.InvariantCulture);
			return string.Join(";", s);
		}

		/// <summary>
		/// Un nodo di camera scritto come xml con gli elementi di zGTNode (px..vz, Matrix, Descrizione), per esempio
		/// "&lt;xml&gt;&lt;px&gt;0&lt;/px&gt;...&lt;/xml&gt;"; gli elementi mancanti restano a zero.
		/// </summary>
		public zGTNode deserializzaGTNode(string s)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(s);
			zGTNode n = new zGTNode();
			n.Descrizione = elementoNodo(doc, "Descrizione");
			n.Matrix = elementoNodo(doc, "Matrix");
			n.px = numeroNodo(doc, "px");
			n.py = numeroNodo(doc, "py");
			n.pz = numeroNodo(doc, "pz");
			n.vx = numeroNodo(doc, "vx");
			n.vy = numeroNodo(doc, "vy");
			n.vz = numeroNodo(doc, "vz");
			return n;
		}

		private static string elementoNodo(XmlDocument doc, string nome)
		{
			XmlNodeList l = doc.GetElementsByTagName(nome);
			return l.Count > 0 ? l[0].InnerText : null;
		}

		private static double numeroNodo(XmlDocument doc, string nome)
		{
			string t = elementoNodo(doc, nome);
			return string.IsNullOrEmpty(t) ? 0 : double.Parse(t.Replace(commaA, commaB), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Il .x come mesh singolo myMesh[meshcaricate] con materiali e adiacenza, poi le sue texture, l'albero dei
		/// materiali e la vista sull'oggetto.
		/// </summary>
		public void caricaMeshSingolo(string nomefile)
		{
			EffectInstance[] effects;
			myMesh[meshcaricate] = Mesh.FromFile(nomefile, MeshFlags.Managed | MeshFlags.Use32Bit, sampleFramework.Device, out adj[meshcaricate], out materials[meshcaricate], out effects);
			myMesh[meshcaricate].OptimizeInPlace(MeshFlags.OptimizeAttributeSort | MeshFlags.OptimizeVertexCache, adj[meshcaricate]);
			nmat[meshcaricate] = materials[meshcaricate].Length;
			meshcaricate++;
			textureLoad();
			setTree();
			dd.materials = materials[0];
			setCamExtenttoObject(meshcaricate - 1);
		}
	}
}
