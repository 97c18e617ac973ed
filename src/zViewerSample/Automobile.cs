using System;
using System.Collections;

using DravoRa;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using zViewerSample;
using welneTro;

namespace zViewerSample
{
	/// <summary>
	/// Summary description for Automobile.
	/// </summary>
	public class Automobile 
	{
		/// <summary>
		/// Wraps a Direct3D hit with the subset it came from and a flag for whether a closer hit
		/// replaced the first one.
		/// </summary>
		public class XIntersectInformation
		{
			public Microsoft.DirectX.Direct3D.IntersectInformation info;
			public int subsetId;
		
			/// <summary>
			/// Indica se le informazioni riguardano un accoppiamento con la tabella da biliardo
			/// oppure con un singolo frame
			/// </summary>
			public bool rouletteHit;
			public XIntersectInformation()
			{
			}
		}
		#region Automobile Frames
		public zViewer.dFrame myFrame;
		public Matrix worldFix = Matrix.Identity;
		public Mesh mondo;

		public Matrix m_posizione_orientamento;
		public Matrix m_visuale;
		public Vector3 v_posizione;
		public Vector3 v_posizione_precedente = new Vector3();
		public Vector3 v_orientamento = new Vector3();
		public Vector3 Velocità = new Vector3();
		public Vector3 Velocità_Precedente = new Vector3();
		/// <summary>
		/// u.m. * (5 ms. )^-2
		/// </summary>
		public Vector3 accel;
		public Vector3 lookAt;
		public float Yaw;
		public float Pitch;
		public float Roll;
		/// <summary>
		/// u.m. * (5 ms. )^-2
		/// </summary>
		public static float g = 1;
		public Vector2 VelocitàRotazione = new Vector2();
		public float massa;
		public float cxRimbalzo;
		public static float cxAltezza = 3;
		public float FattoreScalaMetrica = 200;
		public bool stastrisciando = true;

		public bool attraversa; // VA OK diventa true quando attraversiamo il mesh

		bool interseca;  // x bloccare la viewer quando interseca allarga di poco vlevel
		bool intersecaDX; // VA OK diventa true se ci sono intersezioni senza attraversamenti
		bool intersecaSX;
		bool intersecaFR;
		bool intersecaBK;
		bool intersecaDW; // VA OK diventa true quando c'è intersezione davanti/dietro o attraversamento al livello del livello originale
		bool intersecaUP;
		float alfa;
		Vector3 vOrig; // VA OK
		Vector3 vDir;  // VA OK
		Vector3 vAttraversa;
		Vector3 vDistanza;
		Vector3 vSX;
		Vector3 vDX;
		Vector3 vFR;
		Vector3 vBK;
		Vector3 vDW;
		Vector3 vUP;
		public bool haappenaSbattuto;
		public bool IMPATTO;
		public Vector3 lastN = new Vector3(0, 1, 0);
		public bool gravita = true;
		public bool colldisabled = true; // questa inizializzata =true ha un suo senso ma in effetti è alla fine settata su valore false, 

		XIntersectInformation closestHitAttraversamento;
		XIntersectInformation closestHitDistanza;
		XIntersectInformation chDsx;
		XIntersectInformation chDDx;
		XIntersectInformation chDFR;
		XIntersectInformation chDBK;
		XIntersectInformation chDDW;
		XIntersectInformation chDUP;
		public bool turbo;
		#endregion
		public Automobile()
		{

		}
		/// <summary>
		/// The start position is the frame's world origin. Setting the previous position equal to
		/// it makes the first step's displacement zero.
		/// </summary>
		public Automobile(ref zViewer.dFrame f, Matrix t)
		{
			myFrame = f;
			m_posizione_orientamento = t;
			keys = new bool[8];
			Velocità = Vector3.Empty;
			VelocitàRotazione = Vector2.Empty;
			Matrix ft;
			int io = 0, wId = 0;
			zViewer.getFrameTransformById_S(f.WorldId, f, zViewer.ar.FrameHierarchy.TransformationMatrix, ref io, ref wId, out ft);
			v_posizione = Vector3.Empty;
			v_posizione.TransformCoordinate(ft);
			v_posizione_precedente = v_posizione;
		}
		public void setpos()
		{
			Matrix ft;
			int io = 0, wId = 0;
			zViewer.getFrameTransformById_S(myFrame.WorldId, myFrame, zViewer.ar.FrameHierarchy.TransformationMatrix, ref io, ref wId, out ft);
			v_posizione = Vector3.Empty;
			v_posizione.TransformCoordinate(ft);
			v_posizione_precedente = v_posizione;
		}
		/// <summary>
		/// Barycentric interpolation: P = V0 + U(V1-V0) + V(V2-V0). With V0=(0,0,0), V1=(4,0,0),
		/// V2=(0,4,0), U=0.25 and V=0.5, P=(1,2,0), in the mesh's own space.
		/// </summary>
		public Vector3 getPointFromUV(Mesh mesh
			, IntersectInformation Intersection)
		{
			//
			// Get the vertices that make up this face
			//
			Vector3[] vertexArray = Octree.getTriangle(mesh, Intersection.FaceIndex);
			//
			// Get the Barycentric coordinates to find the exact point of intersection
			//
			float f = Intersection.U;// Get the U barycentric coordinate
			float f2 = Intersection.V;// Get the V barycentric coordinate
									  //
									  // Calculate the exact point of intersection
									  //
			return vertexArray[0] + (f * (vertexArray[1] - vertexArray[0])) + (f2 * (vertexArray[2] - vertexArray[0]));

		}
		public bool IntersectLiv1(Vector3 Origine, Vector3 Direzione, out XIntersectInformation xinfo)
		{
			bool retvalue = false;
			xinfo = new XIntersectInformation();
			// This large distance is a sentinel, so that any real hit counts as closer.
			xinfo.info.Dist = 100000000;
			// The first pass stores any hit unconditionally. The second replaces it only when its
			// absolute distance is smaller, and rouletteHit is then forced back to false.
			FirstCollIdF(ref retvalue, 0, Origine, Direzione, ref xinfo);
			testCollSubIdF(ref retvalue, 0, Origine, Direzione, ref xinfo);

			xinfo.rouletteHit = false;

			return retvalue;
		}

		/// <summary>
		/// Cerca un punto di intersezione del mesh mondo con la semiretta <paramref name="Origine"/> <paramref name="Direzione"/>.
		/// <para>
		/// Ritorna l'informazione nel parametro out <paramref name="xinfo"/> nel primo subset trovato.
		/// </para>
		/// </summary>
		/// <param name="fT">Trasformazione nel mondo dell'origine della retta</param>
		/// <param name="Origine">Origine in urc_frame dalla quale inizia la semiretta</param>
		/// <param name="Direzione">Direzione in urc_frame della semiretta </param>
		/// <param name="xinfo">informazioni sull'intersezione</param>
		/// <returns>se è stato trovato il punto </returns>
		public bool Intersect(Matrix fT, Vector3 Origine, Vector3 Direzione, out XIntersectInformation xinfo)
		{

			xinfo = new XIntersectInformation();

			return IntersectLiv1(Origine, Direzione, out xinfo);
		}
		/// <summary>
		/// The position is snapped to the hit point, pulled back by Raggio against the test
		/// direction vColl, and the face normal is carried into fT's space for lastN. Velocity is
		/// taken into mesh space, reflected or slid there against the mesh-space normal, and
		/// brought back.
		/// </summary>
		public void gestisci_collisione(Matrix fT, Mesh mondo, float Raggio, Vector3 normale, float alfa, float elapsedTime, XIntersectInformation xinfo, Vector3 vColl)
		{
			Vector3 PuntoColl = getPointFromUV(mondo, xinfo.info);
			PuntoColl -= vColl * Raggio * 1;
			v_posizione = PuntoColl;

			Vector3 n = Octree.getTriangleNormal(mondo, xinfo.info.FaceIndex);
			lastN = n;
			lastN.TransformNormal(fT);
			lastN.Normalize();


			{
				Velocità_Precedente = Velocità;
				Matrix mfT = fT;
				mfT.Invert();
				Velocità.TransformNormal(mfT);

				if (attraversa)
				{
					// When crossing, the normal component is removed and 10% of the rest is kept.
					// V=(1,-2,0), n=(0,1,0) gives (0.1,0,0), and the point then moves one
					// speed-length along it.
					Velocità = 0.1f * (Velocità - 1f * Vector3.Dot(Velocità, n) * n);
					Vector3 v = Velocità; v.Normalize();
					PuntoColl += (v) * Velocità.Length();
					v_posizione = PuntoColl;
				}
				else
				{
					// The factor reduces to cxRimbalzo, so this is a mirror reflection scaled by
					// it. V=(1,-2,0), n=(0,1,0), cxRimbalzo=0.5 gives (0.5,1,0).
					Velocità = (1 - (1 - cxRimbalzo)) * (Velocità - 2 * Vector3.Dot(Velocità, n) * n);
				}

				// Inverting mfT again restores fT, so velocity and position leave mesh space here.
				mfT.Invert();
				Velocità.TransformNormal(mfT);
				v_posizione.TransformCoordinate(mfT);
			}
		}
		public void swpInfoCond(ref XIntersectInformation xinfo, ref IntersectInformation info2, int subid)
		{
			// Only the new distance goes through Math.Abs. The stored distance is compared as it
			// is.
			if (Math.Abs(info2.Dist) < xinfo.info.Dist)
			{
				xinfo.subsetId = subid;
				xinfo.info = info2;
				xinfo.rouletteHit = true;
			}

		}

		public void testCollSubIdF(ref bool retvalue, int subid, Vector3 Origine, Vector3 Direzione, ref XIntersectInformation xinfo)
		{

			IntersectInformation info2;

			bool retN = mondo.Intersect(Origine, Direzione, out info2);
			if (retN)
			{
				swpInfoCond(ref xinfo, ref info2, subid);
				retvalue = true;
			}


		}
		public void FirstCollIdF(ref bool retvalue, int subid, Vector3 Origine, Vector3 Direzione, ref XIntersectInformation xinfo)
		{

			IntersectInformation info2;

			bool retN = mondo.Intersect(Origine, Direzione, out info2);
			if (retN)
			{
				xinfo.subsetId = 0;
				xinfo.info = info2;

				retvalue = true;
			}


		}


		public bool mvFWD;
		public bool[] keys;

		/// <summary>
		/// First the frames to test are gathered with their transforms, then one simulation step
		/// runs. Finally the frame matrix is set so that its world transform cancels the parent
		/// chain and equals m_posizione_orientamento.
		/// </summary>
		public void ccheck()
		{
			ArrayList fTColl = new ArrayList();

			zViewer.collisionFrames = new System.Collections.ArrayList();
			// When the root has no children, the root itself and its siblings are scanned instead.
			zViewer.dFrame f = ((zViewer.dFrame)zViewer.ar.FrameHierarchy.FrameFirstChild);
			if (f != null)
				while ((f != null))
				{
					SelectFramesToCheck(f, v_posizione, ref fTColl);
					f = ((zViewer.dFrame)f.FrameSibling);
				}
			else
			{
				f = (zViewer.dFrame)zViewer.ar.FrameHierarchy;
				do
				{
					SelectFramesToCheck(f, v_posizione, ref fTColl);
					f = ((zViewer.dFrame)f.FrameSibling);
				}
				while ((f != null));
			}

			OnFrameMove(zViewer.collisionFrames, fTColl);

			Matrix ft;
			int io = 0, wId = 0;

			zViewer.getFrameTransformById_S(myFrame.WorldId, myFrame, worldFix, ref io, ref wId, out ft);
			Matrix m = myFrame.TransformationMatrix;
			m.Invert();
			ft = ft * m;
			ft.Invert();
			myFrame.TransformationMatrix = ft * m_posizione_orientamento;
		}
		public void SelectFramesToCheck(zViewer.dFrame collFrame, Vector3 EyeLoc, ref ArrayList fTColl)
		{
			// Frames sharing this object's WorldId are neither tested nor descended into, so the
			// object never collides with its own subtree.
			if ((collFrame.WorldId != myFrame.WorldId)
				&& (collFrame.MeshContainer != null))
			{
				if ((!collFrame.MeshContainer.MeshData.Equals(null))
				&& (!((zViewer.MeshContainerDerived)(collFrame.MeshContainer)).isCollision)
											&& (!((zViewer.MeshContainerDerived)(collFrame.MeshContainer)).isOmbre)
					)
				{

					Matrix ft = Matrix.Identity;
					int io = 0, wId = 0;
					if (!zViewer.ar.Equals(null))
						zViewer.getFrameTransformById_S(collFrame.WorldId, ((zViewer.dFrame)zViewer.ar.FrameHierarchy), worldFix, ref io, ref wId, out ft);

					// EyeLoc is a value copy. The transformed point only reaches this frame's
					// children.
					EyeLoc.TransformCoordinate(ft);

					fTColl.Add(ft);
					zViewer.collisionFrames.Add(collFrame);
				}
			}
			zViewer.dFrame frameToDraw = ((zViewer.dFrame)collFrame.FrameFirstChild);
			if ((frameToDraw != null) && (collFrame.WorldId != myFrame.WorldId))
			{
				while ((frameToDraw != null))
				{
					SelectFramesToCheck(frameToDraw, EyeLoc, ref fTColl);
					frameToDraw = ((zViewer.dFrame)frameToDraw.FrameSibling);
				}
			}
		}

		/// <summary>
		/// fT is inverted here, so every ray below runs in the mesh's local space. The order is a
		/// priority: crossing, then forward distance, SX, DX, FR, BK, each returning at once. UP
		/// and DW do not return, so DW overwrites UP when both hit.
		/// </summary>
		public bool checkCollision(Matrix fT, Mesh mondo, float Raggio, out float alfa, out XIntersectInformation xinfo, out Vector3 vColl)
		{
			fT.Invert();
			Matrix fTRotOnly = fT;

			this.mondo = mondo;



			bool retvalue = false;

			alfa = 1f;
			vColl = new Vector3(0, 1, 0);
			xinfo = new XIntersectInformation();
			xinfo.subsetId = -1;
			xinfo.rouletteHit = false;
			xinfo.info = new Microsoft.DirectX.Direct3D.IntersectInformation();

			attraversa = false; // VA OK
			interseca = false;
			intersecaDX = false;
			intersecaSX = false;
			intersecaFR = false;
			intersecaBK = false;
			intersecaDW = false;
			intersecaUP = false;


			// TESTO ATTRAVERSAMENTO
			vOrig = v_posizione_precedente;
			vOrig.TransformCoordinate(fT);// rispetto al grafico del tavolo	
			vDir = v_posizione - v_posizione_precedente;
			vDir.TransformNormal(fT); // Siccome è direzione!
			// max is the step length in mesh space and is the denominator of every alfa below.
			float max = vDir.Length();
			vDir.Normalize();
			vAttraversa = vDir; // VA OK

			attraversa = Intersect(fT, vOrig, vDir, out closestHitAttraversamento);




			// TESTO distanza dal punto precedente
			vOrig = v_posizione;
			vOrig.TransformCoordinate(fT);// rispetto al grafico del tavolo
			vDir = v_posizione - v_posizione_precedente;
			vDir.TransformNormal(fT); // Siccome è direzione!
			vDir.Normalize();
			vDistanza = vDir;

			interseca = Intersect(fT, vOrig, vDir, out closestHitDistanza);

			vOrig = v_posizione;
			vOrig.TransformCoordinate(fT);// rispetto al grafico del tavolo
			vDir = new Vector3(-1, 0, 0);
			// fTRotOnly equals the full inverse. TransformNormal drops translation, so only the
			// axis directions are affected.
			vDir.TransformNormal(fTRotOnly);
			vDir.Normalize();
			vSX = vDir;
			intersecaSX = Intersect(fT, vOrig, vDir, out chDsx);

			vOrig = v_posizione;
			vOrig.TransformCoordinate(fT);// rispetto al grafico del tavolo
			vDir = new Vector3(1, 0, 0);
			vDir.TransformNormal(fTRotOnly);
			vDir.Normalize();
			vDX = vDir;
			intersecaDX = Intersect(fT, vOrig, vDir, out chDDx);

			vOrig = v_posizione;
			vOrig.TransformCoordinate(fT);// rispetto al grafico del tavolo
			vDir = new Vector3(0, 0, 1);
			vDir.TransformNormal(fTRotOnly);
			vDir.Normalize();
			vFR = vDir;
			intersecaFR = Intersect(fT, vOrig, vDir, out chDFR);

			vOrig = v_posizione;
			vOrig.TransformCoordinate(fT);// rispetto al grafico del tavolo
			vDir = new Vector3(0, 0, -1);
			vDir.TransformNormal(fTRotOnly);
			vDir.Normalize();
			vBK = vDir;
			intersecaBK = Intersect(fT, vOrig, vDir, out chDBK);

			vOrig = v_posizione;
			vOrig.TransformCoordinate(fT);// rispetto al grafico del tavolo
			vDir = new Vector3(0, -1, 0);
			vDir.TransformNormal(fTRotOnly);
			vDir.Normalize();
			vDW = vDir;
			intersecaDW = Intersect(fT, vOrig, vDir, out chDDW);

			vOrig = v_posizione;
			vOrig.TransformCoordinate(fT);// rispetto al grafico del tavolo
			vDir = new Vector3(0, 1, 0);
			vDir.TransformNormal(fTRotOnly);
			vDir.Normalize();
			vUP = vDir;
			intersecaUP = Intersect(fT, vOrig, vDir, out chDUP);



			// con questo IF valuto soltanto attraversamento
			if (attraversa)
			{
				if (Math.Abs(closestHitAttraversamento.info.Dist) < max)
				{

					retvalue = true;
					// alfa is the fraction of the step taken before stopping Raggio short of the
					// surface. Dist=3, Raggio=1, max=8 gives 0.25.
					alfa = (-Raggio + closestHitAttraversamento.info.Dist) / max;
					vColl = vAttraversa;
					xinfo = closestHitAttraversamento;

					intersecaDX = false;
					intersecaSX = false;
					intersecaDW = false;

					return retvalue;
				}
				else
				{
					attraversa = false; // VA OK
				}
			}

			// CON QUESTO IF VALUTO SOLTANTO DISTANZA INTERSEZIONI
			if (interseca)
			{
				if (closestHitDistanza.info.Dist < Raggio)
				{
					// Example: max=8, Raggio=1, Dist=0.5 gives alfa=(8-1+0.5)/8=0.9375.
					alfa = (max - Raggio + closestHitDistanza.info.Dist) / max;
					xinfo = closestHitDistanza;
					retvalue = true;
					vColl = vDistanza;
					intersecaDX = false;
					intersecaSX = false;
					intersecaDW = false;
					return retvalue;
				}
				else
				{
					interseca = false;
				}
			}

			// PRIMA DELLA DISTANZA DAL PUNTO PRECEDENTE CERCHIAMO DI NON BUCARE LE INTERSEZIONI
			// SIA IN X ORIZZ CHE X VERTICALI

			// QUI SX
			interseca = false;
			if (intersecaSX)
			{
				if (chDsx.info.Dist < Raggio)
				{
					alfa = (max - Raggio + chDsx.info.Dist) / max;
					xinfo = chDsx;
					vColl = vSX;
					retvalue = true;
					intersecaDX = false;
					intersecaDW = false;
					return retvalue;
				}
				else
				{
					intersecaSX = false;
				}
			}


			// QUI DX
			if (intersecaDX)
			{
				if (chDDx.info.Dist < Raggio)
				{
					alfa = (max - Raggio + chDDx.info.Dist) / max;
					xinfo = chDDx;
					vColl = vDX;
					retvalue = true;
					intersecaSX = false;
					intersecaDW = false;
					return retvalue;
				}
				else
				{
					intersecaDX = false;
				}
			}

			// QUI FR
			if (intersecaFR)
			{
				if (chDFR.info.Dist < Raggio)
				{
					alfa = (max - Raggio + chDFR.info.Dist) / max;
					xinfo = chDFR;
					vColl = vFR;
					retvalue = true;
					intersecaDX = false;
					intersecaSX = false;
					intersecaDW = false;
					return retvalue;
				}
				else
				{
					intersecaFR = false;
				}
			}

			// QUI BK
			if (intersecaBK)
			{
				if (chDBK.info.Dist < Raggio)
				{
					alfa = (max - Raggio + chDBK.info.Dist) / max;
					xinfo = chDBK;
					vColl = vBK;
					retvalue = true;
					intersecaDX = false;
					intersecaSX = false;
					intersecaDW = false;
					return retvalue;
				}
				else
				{
					intersecaBK = false;
				}
			}

			// QUI UP
			if (intersecaUP)
			{
				if (chDUP.info.Dist < Raggio)
				{
					alfa = (max - Raggio + chDUP.info.Dist) / max;
					xinfo = chDUP;
					vColl = vUP;
					retvalue = true;
				}
				else
				{
					intersecaUP = false;
				}
			}

			// QUI DW
			if (intersecaDW)
			{
				// The downward probe uses Raggio*cxAltezza (3 by default), so the object keeps
				// that clearance above the floor.
				if (chDDW.info.Dist < (Raggio * cxAltezza))
				{
					alfa = (max - Raggio * cxAltezza + chDDW.info.Dist) / max;
					xinfo = chDDW;
					vColl = vDW;
					intersecaDX = false;
					intersecaSX = false;
					retvalue = true;
				}
				else
				{
					intersecaDW = false;
				}
			}



			return retvalue;
		}

		/// <summary>
		/// Keeps the nearest hit over all frames. Each checkCollision call overwrites the shared
		/// flags, so the winner's flags are copied and restored at the end.
		/// </summary>
		public bool checkCollisionX(ArrayList fTColl, ArrayList mondoFrames, float Raggio, out float alfa, out XIntersectInformation xinfo, out Vector3 vColl, out int io)
		{
			io = -1;
			bool retvalue = false;
			alfa = 1f;
			vColl = new Vector3(0, 1, 0);
			xinfo = new XIntersectInformation();
			xinfo.subsetId = -1;
			xinfo.rouletteHit = false;
			xinfo.info = new Microsoft.DirectX.Direct3D.IntersectInformation();
			xinfo.info.Dist = 10000;

			bool LOCAL_attraversa = false;
			bool LOCAL_interseca = false;
			bool LOCAL_intersecaDX = false;
			bool LOCAL_intersecaSX = false;
			bool LOCAL_intersecaFR = false;
			bool LOCAL_intersecaBK = false;
			bool LOCAL_intersecaDW = false;
			bool LOCAL_intersecaUP = false;

			for (int i = 0; i < fTColl.Count; i++)
			{
				// The frame at index i is skipped when it has this object's WorldId.
				if (((zViewer.dFrame)mondoFrames[i]).WorldId != this.myFrame.WorldId)
				{
					Frame mfr =
						(Frame)mondoFrames[i];
					Mesh niMesh = mfr.MeshContainer.MeshData.Mesh;
					Matrix fT = (Matrix)fTColl[i];
					Vector3 vet = new Vector3(0, 1, 0);
					Matrix tempM = (Matrix)fTColl[i];
					tempM.Invert();
					vet.TransformNormal(tempM);
					// Raggio is scaled by the length of world-up mapped into mesh space, which
					// expresses the radius in that mesh's units.
					float vetL = Raggio * vet.Length();


					float alfaN = 1; // 0 attraversamento, 1 solo contatto, x da desumere come parte percorsa del percorso di attraversamento
					Vector3 vCollN = new Vector3(0, 1, 0);
					XIntersectInformation xinfoN = new XIntersectInformation();
					xinfoN.subsetId = -1;
					xinfo.rouletteHit = false;
					xinfoN.info = new Microsoft.DirectX.Direct3D.IntersectInformation();
					xinfoN.info.Dist = 10000;


					bool retN = checkCollision(fT, niMesh, vetL, out alfaN, out xinfoN, out vCollN);
					if (retN)
					{
						if (xinfoN.info.Dist < xinfo.info.Dist)
						{


							retvalue = true;
							io = i;
							xinfo = xinfoN;
							vColl = vCollN;
							alfa = alfaN;
							// RIMETTI LE CONDIZIONI DI TRACCIAMENTO DELLA INTERSEZIONE COLTE
							LOCAL_attraversa = attraversa;
							LOCAL_interseca = interseca;
							LOCAL_intersecaDX = intersecaDX;
							LOCAL_intersecaSX = intersecaSX;
							LOCAL_intersecaFR = intersecaFR;
							LOCAL_intersecaBK = intersecaBK;
							LOCAL_intersecaDW = intersecaDW;
							LOCAL_intersecaUP = intersecaUP;

						}

					}

				}

			}

			attraversa = LOCAL_attraversa;
			interseca = LOCAL_interseca;
			intersecaDX = LOCAL_intersecaDX;
			intersecaSX = LOCAL_intersecaSX;
			intersecaFR = LOCAL_intersecaFR;
			intersecaBK = LOCAL_intersecaBK;
			intersecaDW = LOCAL_intersecaDW;
			intersecaUP = LOCAL_intersecaUP;
			return retvalue;
		}
		public void OnFrameMove(ArrayList mondoFrame,
			ArrayList fTColl)
		{
			// JUST TO START GAME
			cxRimbalzo = LoadXF.cxRimbalzo;

			// A fixed timestep is used whatever the real frame time.
			float elapsedTime = 0.06f;

			v_posizione_precedente = v_posizione;

			// Outside an impact, the direction is kept and the magnitude becomes 0.9 of the
			// previous step's speed. Turbo multiplies before that rescale.
			if (!IMPATTO)
			{
				Velocità.Normalize();
				if (turbo) Velocità = Velocità * 100;

				Velocità = Velocità * Velocità_Precedente.Length() * 0.9f;
			}




			if (stastrisciando)
			{
				// si caratterizza come una forza che spinge in direzione contraria al moto es. scivolamento
				Velocità.Normalize();
				if (turbo) Velocità = Velocità * 100;
				Velocità = Velocità * Velocità_Precedente.Length() * 0.3f;
			}

			// accel+ velocità * tempo
			Vector3 laccelVector = new Vector3();
			accel = laccelVector;

			// forza di gravita
			if (gravita)
			{
				laccelVector.Y = 1;
			}

			Vector2 vrt = new Vector2();
			// Gravity removes 0.5*0.05*0.3 = 0.0075 from Y every step.
			Velocità = Velocità - laccelVector * 0.5f * 0.05f * 0.3f;
			if (mvFWD)
			{
				accel.Z += 1;
				mvFWD = false;
			}

			if (keys[7])
			{
				// Roulette Rotation
				if (keys[0])
					accel.X = -1;
				if (keys[1])
					accel.X += 1;

				// Auto Rotation
				if (keys[2])
					vrt.Y -= 1;
				if (keys[3])
					vrt.Y += 1;
			}
			else
			{
				// Roulette Rotation
				if (keys[0])
					accel.X = -1;
				if (keys[1])
					accel.X += 1;
				// Auto Rotation
				if (keys[2])
					accel.Z += 2;
				if (keys[3])
					accel.Z += -2;

				// Pitch Rotation
				if (keys[4])
					accel.Y += 2;
				if (keys[5])
					accel.Y -= 2;

			}
			if (mvFWD)
			{
				accel.Z += 1;
				mvFWD = false;
			}

			VelocitàRotazione = VelocitàRotazione + ctl3DNav.getLookAt();

			VelocitàRotazione += vrt * 0.3f;

			float fYawDelta = VelocitàRotazione.X / 5.0f;
			float fPitchDelta = VelocitàRotazione.Y / 5.0f;

			Pitch = Pitch + fPitchDelta;
			Yaw = Yaw + fYawDelta;

			// Pitch is clamped to ±π/2 so the view cannot flip over.
			Pitch = Math.Max(-(float)Math.PI / 2.0f, Pitch);
			Pitch = Math.Min((float)Math.PI / 2.0f, Pitch);

			Matrix ryp = Matrix.RotationYawPitchRoll(
				Yaw, Pitch, 0);


			Vector3 vL = new Vector3(0, 1, 0);

			Vector3 vAvanti = new Vector3(0, 0, 1);
			Vector3 vUp2 = Vector3.TransformCoordinate(vL, ryp);

			Vector3 vFWD = Vector3.TransformCoordinate(vAvanti, ryp);

			// spostamento relativo del velivolo nel sistema
			// di riferimento iniziale. TASTI DI ROLL
			Vector3 movement = accel * 0.5f * 0.1f * 0.3f + ctl3DNav.movement * .1f;


			// spostamento reale del velivolo (vel) in base all'asse dello stesso.
			Vector3 relativeMove = Vector3.TransformCoordinate(movement, ryp);

			Velocità = Velocità + relativeMove;

			// update vel in base alle forze esterne
			v_posizione_precedente = v_posizione;
			// With elapsedTime 0.06 and scale 200, each step moves 12 × Velocità.
			v_posizione = v_posizione + (Velocità * elapsedTime * FattoreScalaMetrica);
			Velocità_Precedente = Velocità;


			float vitaraggio = 1;
			XIntersectInformation xinfo;
			Vector3 vColl;
			int io = -1;
			// The collision response runs only while gravita is on.
			if (checkCollisionX(fTColl, mondoFrame, vitaraggio, out alfa, out xinfo, out vColl, out io) && gravita)
			{
				if (intersecaDW)
					vitaraggio *= cxAltezza;

				// WORLD vector3 normale
				Vector3 n2 = new Vector3(0, 1, 0); // il senso di dw è n2 negativo comunque
				Matrix matN2 = (Matrix)fTColl[io];
				matN2.Invert();

				n2.TransformNormal(matN2);
				vitaraggio *= n2.Length();
				gestisci_collisione((Matrix)fTColl[io], ((Frame)mondoFrame[io]).MeshContainer.MeshData.Mesh, vitaraggio, new Vector3(0, 1, 0), alfa, elapsedTime, xinfo, vColl);

				if (haappenaSbattuto)
				{
					IMPATTO = false;
					stastrisciando = true;
				}
				else
				{
					lastN.Normalize();
					Vector3 velo = Velocità;
					velo.Normalize();
					float scalv = Vector3.Dot(lastN, velo);
					stastrisciando = false;
					;
					// A dot product between the normal and the direction above 0.5422 (about 57°
					// or less off the normal) counts as an impact. Below that, the contact is
					// treated as grazing.
					if (Math.Abs(scalv) > 0.5422f)
					{
						IMPATTO = true;

						if (Math.Abs(scalv) > 0.8f)
							stastrisciando = false;
					}
					else
						IMPATTO = false;
				}


				haappenaSbattuto = true;

			}
			else
			{
				IMPATTO = false;
				stastrisciando = false;
				haappenaSbattuto = false;
			}
			// The normal is reset every step, so the next step starts from world-up.
			lastN = new Vector3(0, 1, 0);
			colldisabled = false;


			// update
			lookAt = v_posizione + vFWD;
			m_visuale = Matrix.LookAtLH(v_posizione, lookAt, vUp2);
			// The object's pose is the inverse of its view matrix.
			m_posizione_orientamento = Matrix.Invert(m_visuale);
		}
		
	}
}
