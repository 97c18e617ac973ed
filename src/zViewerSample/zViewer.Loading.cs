/*
 * Loads a world scene and its textures into the viewer, and fills the object browsers. caricaScena
 * finds the .x hierarchy in one of two ways: a local file, or the "z"-suffixed file, which is
 * downloaded if needed and passed through decompressFile. The first scene becomes the root in ar;
 * later scenes are appended under that root. After loading, caricaScena sets up the world config,
 * camera and light, builds shadow volumes, wires the object tree and starts texture loading. The
 * texture loaders reuse a texture already loaded for the same filename, or else read it from disk
 * or over HTTP depending on the "web" app setting. streamCopy reports the downloaded byte count
 * through the Transfer event.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using Microsoft.Samples.DirectX.UtilityToolkit;

using System.Net;
using System.IO;
using System.Configuration;

namespace zViewerSample
{
	/// <summary>
	/// zViewer.
	/// </summary>
	public partial class zViewer: IFrameworkCallback, IDeviceCreation
	{
		/// <summary>
		/// Carica una scena.
		/// </summary>
		/// <param name="mm"></param>
		/// <param name="add"></param>
		private void caricaScena(Matrix mm, bool add)
		{
            // Keeps the original scene name before xName may be overwritten with "null.x"; it is
            // used later to name the appended root frame.
            string temp=mondi.selectedWorld.xName;
            // Subscribes on every call, so each load adds one more zViewer_Transfer handler;
            // streamCopy needs at least one handler attached.
            transferHandler += new TransferEventHandler(zViewer_Transfer);
            frm_loading.nomeScena = mondi.selectedWorld.worldName;
			frm_loading.update(0);
			// The progress form is set to 0 and 100 around downloadfile, which runs on this
			// thread, so loading waits until vjslib.dll exists.
			if (!File.Exists("vjslib.dll"))
			{
				frm_loading.setmessage("download vjslib");
				frm_loading.nomeScena="Aggiornamento libreria in corso 0%";
				frm_loading.update(0);
				this.downloadfile("vjslib.dll");
				frm_loading.nomeScena="Aggiornamento libreria in corso 100%";
				frm_loading.update(100);
			}
            // ixzeta holds the trimmed name plus "z" (for example "city.x" becomes "city.xz"), and
            // is used later to find TCache/<ixzeta>.xml.
            ixzeta = mondi.selectedWorld.xName.Trim() + "z";
            // If the "z" file is already on disk, it goes through decompressFile into "null.x" and
            // xName is pointed at that file, so the File.Exists check below takes the local
            // branch.
            if (File.Exists(mondi.selectedWorld.xName.Trim() + "z"))
			{
				frm_loading.nomeScena="Decompressione Scena";
                frm_loading.update(0);
                string scompatta = mondi.selectedWorld.xName.Trim() + "z";
                mondi.selectedWorld.xName = "null.x";
                this.decompressFile(scompatta, mondi.selectedWorld.xName);
				frm_loading.nomeScena="Decompressione Scena";
				frm_loading.nomeOggetto="";
				frm_loading.update(10000);
			}
            frm_loading.nomeScena=mondi.selectedWorld.worldName;
			frm_loading.update(100);

			// Becomes true only when a scene is appended to an existing hierarchy; while it stays
			// false, the world config, camera and light setup below runs.
			bool locale=false;
            if (File.Exists(mondi.selectedWorld.xName))
			{
				try
				{
					frm_loading.nomeScena="carico Mondo da cache locale";
					frm_loading.update(0);
					zLu l=new zLu();
					// In this branch al is created only once, and its device and handlers are set
					// only at creation.
					if (al==null)
					{
						al = new zViewer.allH();
						al.alDevice = sampleFramework.Device;
						al.onTrace+=new allH.TraceEventHandler(al_onTrace);
						al.meshFound += new allH.CollisionMeshFound(al_meshFound);

					}
					// An empty FrameHierarchy marks the first load, which becomes the root; any
					// later load is parsed into tmpAr and attached under that root.
					if (ar.FrameHierarchy==null)//primo caricamento
					{
						ar = Mesh.LoadHierarchyFromFile(mondi.selectedWorld.xName, 
							MeshFlags.Use32Bit | MeshFlags.Managed, sampleFramework.Device, al, l);
					}
					else
					{
						try
						{
							tmpAr = Mesh.LoadHierarchyFromFile(mondi.selectedWorld.xName, 
							MeshFlags.Use32Bit | MeshFlags.Managed, sampleFramework.Device, al, l);

						}
						catch (Exception e)
						{
							MessageBox.Show("Problema durante il caricamento del Frame"+allH.lastFrameLoading+"--lastFrameLoaded="+allH.lastFrameLoaded +" msg "+ e.Message);
						}
						
						dFrame oldFrame = ((dFrame)(ar.FrameHierarchy));
						dFrame destFrame = new dFrame();

						// Names the new subtree with the saved original name, because xName may
						// now read "null.x".
						tmpAr.FrameHierarchy.Name = temp;
						// With add set, mm replaces the loaded root's own matrix to place the
						// scene; without it the file's matrix is kept.
						if (add)
						{
							tmpAr.FrameHierarchy.TransformationMatrix = mm;
						}
						// Appending keeps the whole world as one hierarchy under ar, so rendering
						// and frame lookups walk all loaded scenes from a single root.
						Frame.AppendChild(oldFrame, tmpAr.FrameHierarchy);
						currentFrame = tmpAr.FrameHierarchy;
						curs.posizione = new Vector3(0, 0, 0);
						Matrix frameMatrix;
						// Places the cursor at the world-space origin of the new subtree: the
						// origin vector is transformed by the frame's combined transform from the
						// root, including worldFix.
						this.getFrameTransformByFrame((dFrame)(currentFrame), (dFrame)(ar.FrameHierarchy), worldFix, out frameMatrix);
						curs.posizione.TransformCoordinate(frameMatrix);
                        locale = true;
                    }
					// Both load paths end by setting the triangle lookup delegate to
					// Octree.getTriangleSTD.
					getTriangleDelegate = new getTriangleD(welneTro.Octree.getTriangleSTD);
					frm_loading.update(100);
				}
				catch (Exception e)
				{
					MessageBox.Show("Problema durante il caricamento del Frame"+allH.lastFrameLoading+"--lastFrameLoaded="+allH.lastFrameLoaded+" msg "+e.Message);
				}
			}
			else
			{
				frm_loading.nomeScena="carico Scena dal Web";
				frm_loading.update(0);
				// Downloads the "z" file into memory and then writes it to disk under the same
				// name (FileMode.Create overwrites), so a later load of this world takes the local
				// branch.
				System.IO.MemoryStream theAnswer = this.creaStreamDaWeb(mondi.selectedWorld.xName.Trim() + "z");
				//Scrive su file
				System.IO.FileStream buffile;
				buffile = System.IO.File.Open(mondi.selectedWorld.xName.Trim() + "z", System.IO.FileMode.Create,System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
				theAnswer.WriteTo(buffile);
				buffile.Flush();
				buffile.Close();
				frm_loading.update(100);
				frm_loading.nomeScena="Scompattamento in corso";
				frm_loading.update(0);
                string scompatta = mondi.selectedWorld.xName.Trim() + "z";
                // As in the local branch, the file goes through decompressFile into "null.x", and
                // xName now points to that file.
                mondi.selectedWorld.xName = "null.x";
                this.decompressFile(scompatta, mondi.selectedWorld.xName);
				frm_loading.update(100);
				
				// Here the device and both handlers are set on every pass, so repeated web loads
				// attach the trace and mesh handlers again.
				if (al==null)
				{
					al = new allH();
				}
				al.alDevice = sampleFramework.Device;
				al.onTrace+=new allH.TraceEventHandler(al_onTrace);
				al.meshFound += new allH.CollisionMeshFound(al_meshFound);
				if (ar.FrameHierarchy==null)//primo caricamento
				{
					// Passes null as the last argument, where the local branch passes a zLu
					// instance.
					ar = Mesh.LoadHierarchyFromFile(mondi.selectedWorld.xName, 
						MeshFlags.Use32Bit | MeshFlags.Managed, sampleFramework.Device, al, null);
				}
				else
				{

					tmpAr = Mesh.LoadHierarchyFromFile(mondi.selectedWorld.xName, 
						MeshFlags.Use32Bit | MeshFlags.Managed, sampleFramework.Device, al, null);
					//current frame settati
					dFrame oldFrame = ((dFrame)(ar.FrameHierarchy));

					tmpAr.FrameHierarchy.Name = temp;
					if (add)
					{
						tmpAr.FrameHierarchy.TransformationMatrix = mm;
					}
					Frame.AppendChild(oldFrame, tmpAr.FrameHierarchy);
					currentFrame = tmpAr.FrameHierarchy;
					// Unlike the local branch, the cursor takes only the translation row (M41,
					// M42, M43) of the new frame's local matrix, without the parent or worldFix
					// transforms.
					curs.posizione=new Vector3(currentFrame.TransformationMatrix.M41,currentFrame.TransformationMatrix.M42,currentFrame.TransformationMatrix.M43);
					locale=true;
				}
				getTriangleDelegate = new getTriangleD(welneTro.Octree.getTriangleSTD);

			}
			if(!ar.Equals(null))
			{
				// The web service proxy is created once and reused by later loads.
				if (s==null)
				{
					s= new global::zViewer.localhost.Service1();
				}
				if (!locale)
				{
					//Da richiamo del servizio riportante id del mondo
					frm_loading.nomeScena="Carico configurazione locale";
					frm_loading.update(0);
					// The file name is cut after the last '/' or '\\', whichever comes later. For
					// example, "maps\\city.x" gives "city.x" and the config TCache/city.x.xml.
					// With no separator, last is -1 and the whole string is kept.
					if (openfile!="")
					{
						int last=openfile.LastIndexOf("/");
						int last2=openfile.LastIndexOf("\\");
						if (last2>last)
						{
							last=last2;
						}
						string filenamesolo=openfile.Substring(last+1);
						if (File.Exists("TCache/"+filenamesolo+".xml"))
						{
							zWorldX zx = new zWorldX("TCache/"+filenamesolo+".xml");
							// Only this path also stores the config object in zx_local.
							zx_local=zx;
							mondi.selectedWorld=zx.thiss;
						}
					}
					else
					{
						if (File.Exists("TCache/"+ixzeta+".xml"))
						{
							zWorldX zx = new zWorldX("TCache/"+ixzeta+".xml");
							mondi.selectedWorld=zx.thiss;
						}
					}
					frm_loading.update(100);
    
					frm_loading.nomeScena="Connessione Servizi Web";
					frm_loading.update(0);
					try
					{
						// When the service answers, its world data replaces the locally read
						// config. On any exception, including a non-numeric worldId, the local
						// config stays in place.
						mondi.selectedWorld = s.getWorld(int.Parse(mondi.selectedWorld.worldId));
					}
					catch (Exception)
					{
						System.Console.WriteLine("errore connessione");
						frm_loading.nomeScena="... uso config locale";
					}
					// worldFix scales the whole world by 0.6. It is set here on the first load and
					// then reused when later scenes are appended, and when shadow volumes are
					// built.
					worldFix = Matrix.Scaling(0.6f,0.6f,0.6f);
					lightControl[0].Radius = 200000;
					// These int.Parse calls are outside the try, so worldId must be numeric by
					// this point.
					lightControl[0].posizione = getStartSunPos(int.Parse(mondi.selectedWorld.worldId));
					Vector3 v = getStartCamPos(int.Parse(mondi.selectedWorld.worldId));
					int startamb = getStartAmbient(int.Parse(mondi.selectedWorld.worldId));
					// Ambient light is a grey with the same value in red, green and blue. For
					// example, 60 gives RGB(60, 60, 60).
					LoadXF.LightAmbient = Color.FromArgb(startamb,startamb,startamb);
					// Places the camera at the start position, looking at the world origin.
					FPcamera.SetViewParameters(v,Vector3.Empty);
					//posiziono la telecamera
					frm_loading.nomeScena="Reperimento Home";
					frm_loading.update(0);
					JumpHome();
					frm_loading.update(100);
				}
				// Shadow volumes are built only when both static flags are on and loading found a
				// shadow mesh.
				if (zViewer.volumeShadows && zViewer.castShadows && al.shadowMesh!=null)
				{
					//Cerco l'ombra col nome assegnato,
					frm_loading.nomeScena="Proiezione Ombre";
					frm_loading.update(0);
					shadowVolume.Reset();
					int livello=1;
					int c=1;
					Matrix matOmbra;
					// Finds the frame named nomeOmbre and gets its transform; the main shadow
					// volume is built from al.shadowMesh with the sun position and worldFix times
					// that transform.
					getFrameTransform(nomeOmbre,(dFrame)(ar.FrameHierarchy),worldFix,ref livello,ref c,out matOmbra);
					shadowVolume.BuildFromMesh(al.shadowMesh,new Vector3(lightControl[0].posizione.X,lightControl[0].posizione.Y,lightControl[0].posizione.Z),this.worldFix*matOmbra);
					// Reset followed by MoveNext places the enumerator on the first id, so the nth
					// mesh in al.shadowMeshs pairs with the nth frame id in al.shadowFrames. Both
					// collections must follow the same order.
					System.Collections.IEnumerator TID=al.shadowFrames.GetEnumerator();
					TID.Reset();
					TID.MoveNext();
					this.shadowVolumes.Clear();
					foreach (Mesh shm in al.shadowMeshs)
					{
						ShadowVolume v1 = new ShadowVolume();
						v1.Reset();
						Matrix outm;
						// livello and c are passed by ref and are not reset between meshes, so
						// each lookup starts from the values the previous lookup left.
						getFrameTransformById((int)TID.Current,(dFrame)(ar.FrameHierarchy),worldFix,ref livello,ref c,out outm);
						v1.BuildFromMesh(shm,new Vector3(lightControl[0].posizione.X,lightControl[0].posizione.Y,lightControl[0].posizione.Z),this.worldFix*outm);
						TID.MoveNext();
						shadowVolumes.Add(v1);
					}
					frm_loading.nomeScena="Fine Proiezione Ombre";
					frm_loading.update(100);
				}
			}
			// SetObjectTree both fills the browsers and subscribes their handlers, so every
			// non-add load attaches another set of handlers.
			if (!add)
			{
				this.setDialog();
				this.SetObjectTree();
			}
			frm_loading.nomeScena="Inizio Thread caricamento Textures";
			frm_loading.update(0);
			// Texture loading starts only after the hierarchy and shadows are ready.
			al.startLoadingTextureFiles();
			frm_loading.nomeScena="Fatto";
			frm_loading.update(100);
			// When mainWorld is set, selectedWorld goes back to it, undoing the replacement made
			// while loading.
			if (mainWorld!=null)
			{
				mondi.selectedWorld=mainWorld;
			}
		}

		/// <summary>
		/// Runs al.startLoadingTextureThreads on a new background thread, so this method returns at
		/// once and the thread does not keep the process alive on exit.
		/// </summary>
		public void cominciaCaricamentoTextures()
		{
            Thread tmptex = new Thread(new ThreadStart(al.startLoadingTextureThreads));
            tmptex.Name = "zViewer.CominciaCaricamentoTextures()";
            tmptex.Priority = ThreadPriority.Normal;
            tmptex.IsBackground = true;
            tmptex.Start();
		}

		/// <summary>
		/// Clears all three browsers and refills them from infopoints, listaObjectInfo and
		/// listaPercorsi, without touching event subscriptions.
		/// </summary>
		public void updateObjectTree()
		{
			windowform.ctlObjBrowserX1.clear();
			windowform.ctlObjBrowserX2.clear();
			windowform.ctlPercorsi.clear();

			foreach(Info3D infp in this.infopoints)
			{
				global::zViewer.localhost.zInfoPoint zip = infp.zInfo;
						
				windowform.ctlObjBrowserX1.add(zip);
			}

			foreach(global::zViewer.localhost.zObjectInfo zinfo in this.listaObjectInfo.collezione)
			{
				windowform.ctlObjBrowserX2.add(zinfo);
			}
			foreach(global::zViewer.localhost.zGT zGT in listaPercorsi)
			{
				windowform.ctlPercorsi.add(zGT);
			}
		}

		/// <summary>
		/// Setta l'object tree nei due reparti
		/// </summary>
		public void SetObjectTree()
		{
			// Items are added without clearing first, so calling this on filled browsers
			// duplicates their entries.
			foreach(Info3D infp in this.infopoints)
			{
				global::zViewer.localhost.zInfoPoint zip = infp.zInfo;
						
				windowform.ctlObjBrowserX1.add(zip);
			}
			
			windowform.ctlObjBrowserX1.onSelect+=new Util.ctlObjBrowserX.SelectObjectHandler(ctlObjBrowserX1_onSelect);
			windowform.ctlObjBrowserX1.onOpen+=new Util.ctlObjBrowserX.OpenObjectHandler(ctlObjBrowserX1_onOpen);
			
			
			
			foreach(global::zViewer.localhost.zObjectInfo zinfo in this.listaObjectInfo.collezione)
			{
				windowform.ctlObjBrowserX2.add(zinfo);
			}
			
			windowform.ctlObjBrowserX2.onSelect+=new Util.ctlObjBrowserX.SelectObjectHandler(ctlObjBrowserX2_onSelect);
			
			windowform.ctlObjBrowserX2.onOpen+=new Util.ctlObjBrowserX.OpenObjectHandler(ctlObjBrowserX2_onOpen);
			windowform.ctlObjBrowserX2.onDelete+=new Util.ctlObjBrowserX.DeleteObjectHandler(ctlObjBrowserX2_onDelete);
			foreach(global::zViewer.localhost.zGT zGT in listaPercorsi)
			{
				windowform.ctlPercorsi.add(zGT);
			}
			
			// The first three context menu entries must already exist; indexes 0 to 2 are
			// relabelled in place.
			windowform.ctlPercorsi.contextMenu1.MenuItems[0].Text ="Apri";
			windowform.ctlPercorsi.contextMenu1.MenuItems[1].Text ="Cancella";
			windowform.ctlPercorsi.contextMenu1.MenuItems[2].Text ="Seleziona";

			windowform.onScrollAnim+=new zViewerMain.scrollAnimEvH(windowform_onScrollAnim);

			windowform.ctlPercorsi.onSelect+=new Util.ctlObjBrowserX.SelectObjectHandler(ctlPercorsi_onSelect);
			windowform.ctlPercorsi.onClickSelect+=new Util.ctlObjBrowserX.SelectObjectHandler(ctlPercorsi_onClickSelect);
			windowform.ctlPercorsi.onOpen+=new Util.ctlObjBrowserX.OpenObjectHandler(ctlPercorsi_onOpen);
			windowform.ctlPercorsi.onDelete+=new Util.ctlObjBrowserX.DeleteObjectHandler(ctlPercorsi_onDelete);
			windowform.ctlPercorsi.onShowClicked+=new Util.ctlObjBrowserX.ShowItemsEventHandler(ctlPercorsi_onShowClicked);


			//Nuovo KF
            windowform.cmdNuovoKF.caption.Click += new EventHandler(nKFcaption_Click);
            //Go To
            windowform.cmdNewGT.caption.Click += new EventHandler(nGT_Click);
            //Elimina KF
            windowform.cmdEliminaKF.caption.Click += new EventHandler(eliminaKF_Click);
        }


		/// <summary>
		/// Rebuilds only the info point and object browsers; the paths browser keeps its entries.
		/// </summary>
		public void RefreshObjectTree()
		{
			windowform.ctlObjBrowserX1.clear();

			foreach(Info3D infp in this.infopoints)
			{
				global::zViewer.localhost.zInfoPoint zip = infp.zInfo;
						
				windowform.ctlObjBrowserX1.add(zip);
			}
			

			windowform.ctlObjBrowserX2.clear();
			foreach(global::zViewer.localhost.zObjectInfo zinfo in this.listaObjectInfo.collezione)
			{
				windowform.ctlObjBrowserX2.add(zinfo);
			}
		}
		/// <summary>
		/// Scans the materials of mesh object_id for a slot that already holds a texture with the
		/// same filename and returns it, or null if there is none. For example, with materials
		/// [a.jpg, b.jpg, a.jpg] and slot 0 loaded, slot 2 receives slot 0's Texture object.
		/// </summary>
		private Texture getTexturePointer(int object_id, string textureName)
		{
			Texture ret=null;
			for (int j=0;j<materials[object_id].Length;j++)
			{
				if (meshTextures[object_id][j]!=null)
				{
					if (materials[object_id][j].TextureFilename.Equals(textureName))
					{
						//find
						return meshTextures[object_id][j];
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Same search as the overload above, but over the arrays passed in; meshTextures must be
		/// at least as long as materials.
		/// </summary>
		private Texture getTexturePointer(Texture[] meshTextures, ExtendedMaterial[] materials, string textureName)
		{
			Texture ret=null;
			for (int j=0;j<materials.Length;j++)
			{
				if (meshTextures[j]!=null)
				{
					if (materials[j].TextureFilename.Equals(textureName))
					{
						//find
						return meshTextures[j];
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Each call appends one chunk as ASCII text and starts the next read on the same buffer,
		/// so the chunks chain until a read returns 0.
		/// </summary>
		private static void ReadCallBack(IAsyncResult asyncResult)
		{
			try
			{
				RequestState myRequestState = (RequestState) asyncResult.AsyncState;
				Stream responseStream = myRequestState.streamResponse;
				int read = responseStream.EndRead(asyncResult);
				// Read the HTML page and then print it to the console.
				if (read > 0)
				{
					myRequestState.requestData.Append(Encoding.ASCII.GetString(myRequestState.BufferRead, 0, read));
					IAsyncResult asynchronousInputRead = responseStream.BeginRead(myRequestState.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), myRequestState);
					// Returning here skips allDone.Set, so waiters are released only after the
					// final read or a WebException.
					return;
				}
				else
				{
					System.Console.WriteLine("\nThe contents of the Html page are : ");
					if(myRequestState.requestData.Length>1)
					{
						string stringContent;
						stringContent = myRequestState.requestData.ToString();
						System.Console.WriteLine(stringContent);
					}
					System.Console.WriteLine("Press any key to continue..........");
					// Waits for a line on the console before closing the stream and signalling
					// allDone.
					System.Console.ReadLine();
					responseStream.Close();
				}
			}
			catch(WebException e)
			{
				System.Console.WriteLine("\nReadCallBack Exception raised!");
				System.Console.WriteLine("\nMessage:{0}",e.Message);
				System.Console.WriteLine("\nStatus:{0}",e.Status);
			}
			allDone.Set();
		}

		/// <summary>
		/// Completes the response and starts the first chunked read; on success ReadCallBack
		/// signals allDone, and here it is signalled only on a WebException.
		/// </summary>
		private static void responseCallBack(IAsyncResult asynchronousResult)
		{
			try
			{
				RequestState myRequestState = (RequestState) asynchronousResult.AsyncState;
				HttpWebRequest myHttpWebRequest = myRequestState.request;
				myRequestState.response = (HttpWebResponse)myHttpWebRequest.EndGetResponse(asynchronousResult);
				// Read the response into a Stream object.
				Stream responseStream = myRequestState.response.GetResponseStream();
				myRequestState.streamResponse = responseStream;
				IAsyncResult asynchronousInputRead = responseStream.BeginRead(myRequestState.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), myRequestState);
			}
			// Error handler for the request.
			catch (WebException e)
			{
				System.Console.WriteLine("\nRespCallback Exception raised!");
				System.Console.WriteLine("\nMessage:{0}",e.Message);
				System.Console.WriteLine("\nStatus:{0}",e.Status);
				allDone.Set();
			}
		}

        /// <summary>
        /// The texture URL is this setting followed directly by the texture name, so the setting
        /// must include any trailing separator.
        /// </summary>
        public static String getMediaURL()
        {
            return ConfigurationSettings.AppSettings["mediaURL"];
        }

        /// <summary>
        /// Returns the texture for one material slot and marks FrameMeshTexturesLoaded[matIndex].
        /// On any failure it records the error in chatText and returns null, leaving the flag
        /// unchanged.
        /// </summary>
        public Texture NONcaricaTexture(String textureName, Texture[]  FrameMeshTextures, ExtendedMaterial[]  FrameMaterials, bool[]  FrameMeshTexturesLoaded, int matIndex)
        {
                Texture theTexture = null;
                if (textureName != null && (textureName.Equals("") == false))
                {
                    HttpWebResponse myHttpWebResponse = null;
                    Stream streamResponse = null;
                    try
                    {
                        bool web = false;
                        // Only the exact string "true" enables network loading; a missing or
                        // different value loads from disk.
                        if ("true".Equals(ConfigurationSettings.AppSettings["web"]))
                        {
                            web = true;
                        }
                        else
                        {
                            web = false;
                        }
                        if (web == false)
                        {
                            Texture tmptexture = this.getTexturePointer(FrameMeshTextures, FrameMaterials, textureName);
                            if (tmptexture == null)
                            {

                                // Passes 1 for the mip level count, so disk textures get a single
                                // level, with box filtering.
                                theTexture = ResourceCache.GetGlobalInstance().CreateTextureFromFileEx(sampleFramework.Device, textureName, 0, 0, 1, 0, Format.Unknown, Pool.Managed, Filter.Box, Filter.Box, 0);
                                FrameMeshTexturesLoaded[matIndex] = true;
                            }
                            else
                            {
                                theTexture = tmptexture;
                                FrameMeshTexturesLoaded[matIndex] = true;
                            }
                        }
                        else
                        {
                            Texture tmptexture = this.getTexturePointer(FrameMeshTextures, FrameMaterials, textureName);
                            if (tmptexture == null)
                            {
                                /// LOADING TEXTURES FROM NETWORK
                                /// 

                                bool isTextureLoaded = false;
                                do
                                {
                                    //If the request was for an http URI, create an instance of HttpWebRequest (derived from WebRequest)
                                    //Create a HttpWebRequest object to the desired URL.
                                    string source = getMediaURL() + textureName;
                                    HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(source);
                                    //Call WebRequest.Create to initialize the object. Cast it to HttpWebRequest to since that is the type that Create returns.
                                    //Call the GetResponse method on the HttpWebRequest object to get the Web response from the Internet resource identified by the URI.
                                    //GetResponse returns a WebResponse, which is an HTTP response. Call WebResponse.GetResponseStream to get the Stream object called responseStream. responseStream is the Web-server response to the request.

                                    textureincaricamento = textureName;
                                    myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse();
                                    streamResponse = myHttpWebResponse.GetResponseStream();
                                    MemoryStream mtexs = new MemoryStream();
                                    // Resetting byteLetti makes Transfer events count bytes for
                                    // this file only.
                                    byteLetti = 0;
                                    this.streamCopy(streamResponse, mtexs);
                                    mtexs.Seek(0L, SeekOrigin.Begin);
                                    theTexture = null;
                                    Texture tmptext = null;
                                    try
                                    {
                                        Texture texture = null;
                                        texture = TextureLoader.FromStream(sampleFramework.Device, mtexs, 0, 0, 0, 0, Format.Dxt2, Pool.Managed, Filter.Linear, Filter.None, 0);
                                        // A level-0 height over 1024 causes the file to be
                                        // downloaded again and loaded with 1024 passed as the
                                        // requested height.
                                        if (texture.GetSurfaceLevel(0).Description.Height > 1024)
                                        {
                                            //ricarico sotto sample
                                            texture.Dispose();
                                            myHttpWebResponse.Close();
                                            myHttpWebRequest = (HttpWebRequest)WebRequest.Create(source);
                                            textureincaricamento = textureName;
                                            myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse();
                                            streamResponse = myHttpWebResponse.GetResponseStream();
                                            mtexs = new MemoryStream();
                                            byteLetti = 0;
                                            this.streamCopy(streamResponse, mtexs);
                                            mtexs.Seek(0L, SeekOrigin.Begin);
                                            tmptext = TextureLoader.FromStream(sampleFramework.Device, mtexs, 0, 1024, 0, 0, Format.Dxt2, Pool.Managed, Filter.Linear, Filter.None, 0);
                                        }
                                        else
                                            tmptext = texture;
                                        isTextureLoaded = true;
                                    }
                                    catch (Exception)
                                    {
                                        isTextureLoaded = false;
                                        // Because the exception is rethrown, a failed load leaves
                                        // through the outer catch; the loop body therefore
                                        // completes only with isTextureLoaded true and runs once.
                                        throw;
                                    }
                                    if (isTextureLoaded)
                                    {
                                        theTexture = tmptext;
                                        FrameMeshTexturesLoaded[matIndex] = true;
                                        isTextureLoaded = true;
                                    }
                                    else
                                    {
                                        theTexture = null;
                                        isTextureLoaded = false;
                                    }
                                    streamResponse.Close();
                                    mtexs.Close();
                                    myHttpWebResponse.Close();
                                    // end caricamneto textures

                                } while (isTextureLoaded == false);
                            }
                            else
                            {
                                theTexture = tmptexture;
                                FrameMeshTexturesLoaded[matIndex] = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // unable to load texture, use plain white instead
                        if (myHttpWebResponse != null) myHttpWebResponse.Close();
                        this.chatText = chatText + "Errore caricamento textures" + ex.Message + "\r\n";
                    }
                }
                return theTexture;
        }
 
		/// <summary>
		/// Loads textures for the most recently loaded mesh, index meshcaricate - 1, so
		/// meshcaricate must be at least 1. The per-slot arrays are allocated to that mesh's
		/// material count.
		/// </summary>
		private void textureLoad()
		{
			int ii=meshcaricate;
			meshTextures[ii-1] = new Texture[materials[ii-1].Length] ;
			this.meshTexturesLoaded[ii-1]= new bool[ materials[ii-1].Length];
			meshTexturesNames[ii-1] = new string[ materials[ii-1].Length];
			//Reset dei Textures
			for (int k=0;k<materials[ii-1].Length;k++)
			{
				this.meshTexturesLoaded[ii-1][k] = false;
				meshTexturesNames[ii-1][k]="";
			}
			locktextures=false;
			for (int k=0;k<materials[ii-1].Length;k++)
			{
				string textureName = materials[ii-1][k].TextureFilename;

				if (textureName != null && (textureName.Equals("")==false))
				{
					HttpWebResponse myHttpWebResponse=null;
					Stream streamResponse=null;
					try
					{
						bool web=false;
						if ("true".Equals(ConfigurationSettings.AppSettings["web"]))
						{
							web=true;
						}
						else
						{
							web=false;
						}
						if (web==false)
						{
							Texture tmptexture = this.getTexturePointer(ii-1, textureName);  
							if ( tmptexture == null)
							{
								
								this.meshTextures[ii-1][k] = ResourceCache.GetGlobalInstance().CreateTextureFromFileEx(sampleFramework.Device, textureName, 0, 0, 1, 0, Format.Unknown, Pool.Managed, Filter.Box, Filter.Box, 0);
								this.meshTexturesLoaded[ii-1][k] = true;
								this.meshTexturesNames[ii-1][k] = textureName;
                                // The "L:" prefix marks a texture read from disk; "W:" below marks
                                // a web download and adds the response's ContentLength.
                                textureLoadInfo = "L:" + textureName;
							}
							else
							{
								meshTextures[ii-1][k] = tmptexture;
								this.meshTexturesLoaded[ii-1][k] = true;
								this.meshTexturesNames[ii-1][k] = textureName;
							}
						}
						else
						{
							Texture tmptexture = this.getTexturePointer(ii-1, textureName);  
							if ( tmptexture == null)
							{
								/// LOADING TEXTURES FROM NETWORK
								/// 

								bool isTextureLoaded=false;
								do
								{
                                    //If the request was for an http URI, create an instance of HttpWebRequest (derived from WebRequest)
                                    //Create a HttpWebRequest object to the desired URL.
                                    string source = getMediaURL() + textureName;
                                    HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(source);
                                    //Call WebRequest.Create to initialize the object. Cast it to HttpWebRequest to since that is the type that Create returns.
                                    //Call the GetResponse method on the HttpWebRequest object to get the Web response from the Internet resource identified by the URI.
                                    //GetResponse returns a WebResponse, which is an HTTP response. Call WebResponse.GetResponseStream to get the Stream object called responseStream. responseStream is the Web-server response to the request.
									
									textureincaricamento=textureName;
									
									myHttpWebResponse =(HttpWebResponse)myHttpWebRequest.GetResponse();
									streamResponse = myHttpWebResponse.GetResponseStream();
									textureLoadInfo = "W:" + textureName  +  myHttpWebResponse.ContentLength.ToString();
									// The full response is buffered in memory before the texture
									// is created from it.
									MemoryStream mtexs = new MemoryStream();
									byteLetti=0;
									this.streamCopy(streamResponse, mtexs);
									mtexs.Seek(0L,SeekOrigin.Begin);
                                    this.meshTextures[ii-1][k] = null;
									Texture tmptext=null;
									try
									{
										Texture texture = null;
										texture = TextureLoader.FromStream(sampleFramework.Device, mtexs, 0, 0, 0, 0, Format.Dxt2, Pool.Managed, Filter.Linear, Filter.None, 0);
										if (texture.GetSurfaceLevel(0).Description.Height>1024)
										{
											//ricarico sotto sample
											texture.Dispose();
											myHttpWebResponse.Close();
											myHttpWebRequest = (HttpWebRequest)WebRequest.Create(source);
											textureincaricamento=textureName;

											myHttpWebResponse =(HttpWebResponse)myHttpWebRequest.GetResponse();
											streamResponse = myHttpWebResponse.GetResponseStream();
											mtexs = new MemoryStream();
											byteLetti=0;
											this.streamCopy(streamResponse, mtexs);
											mtexs.Seek(0L,SeekOrigin.Begin);
                                            // The reloaded texture is created with 1024 passed as
                                            // the height, while width 0 leaves the width to the
                                            // loader.
                                            tmptext = TextureLoader.FromStream(sampleFramework.Device, mtexs, 0, 1024, 0, 0, Format.Dxt2, Pool.Managed, Filter.Linear, Filter.None, 0);
 										}
										else
											tmptext=texture;
										isTextureLoaded=true;
									}
									catch (Exception)
									{
										isTextureLoaded=false;
										throw;
									}
									if (isTextureLoaded)
									{
										this.meshTextures[ii-1][k] = tmptext;
										this.meshTexturesLoaded[ii-1][k] = true;
										this.meshTexturesNames[ii-1][k] = textureName;
										isTextureLoaded=true;
									}
									else
									{
										meshTextures[ii-1][k] = null;
										isTextureLoaded=false;
									}
										streamResponse.Close();
									mtexs.Close();
									myHttpWebResponse.Close();
                                    // end caricamneto textures

								}while(isTextureLoaded==false);
							}
							else
							{
								meshTextures[ii-1][k] = tmptexture;
								this.meshTexturesLoaded[ii-1][k] = true;
								this.meshTexturesNames[ii-1][k] = textureName;
							}
							
						}
					}
					catch(Exception ex)
					{
						// unable to load texture, use plain white instead
						if (myHttpWebResponse!=null) myHttpWebResponse.Close();
						chatText = chatText + "Errore caricamento textures" + ex.Message +"\r\n";
					}
				}
				//update bar
				float perc=((float)(k+1)/(float)materials[ii-1].Length)*100;
				percent=((int)perc)+"% texture caricate";
				textureincaricamento=textureName;
			}

		}

		public event TransferEventHandler Transfer
		{
			// Synchronized accessors lock the instance while adding or removing handlers on
			// transferHandler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { transferHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { transferHandler -= value; }
		}
		/// <summary>
		/// copia lo stream sorgente nello stream destinazione notificando i byte trasferiti
		/// </summary>
		/// <param name="source"></param>
		/// <param name="target"></param>
		public void streamCopy(Stream source,Stream target)
		{
			// Each loop pass copies at most webbuffsize bytes and raises one event carrying the
			// running total. For example, with a 4096-byte buffer a 10000-byte stream reports
			// 4096, 8192 and 10000.
			byte[] buffer = new byte[webbuffsize];
			try
			{
				int bytesRead;
				while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
				{
					target.Write(buffer, 0, bytesRead);
					// byteLetti is not reset here, so callers set it to 0 before each file to get
					// a per-file count.
					byteLetti=byteLetti+bytesRead;
					TransferEventArgs e=new TransferEventArgs();
					e.byteTrasferiti=byteLetti;
					transferHandler(this,e);
				}
			}
			finally
			{
				// The target is flushed even when a read or handler throws.
				target.Flush();
			}
		}


		#region eventi forms
		//Demo test
		private void OnLoadXClicked(object sender, System.EventArgs e)
		{
			// The single mesh is loaded only when the dialog is confirmed with OK.
			if (od1.ShowDialog() == DialogResult.OK)
				caricaMeshSingolo(od1.FileName);
		}


		#endregion
	}
}
