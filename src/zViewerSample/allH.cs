// allH: the AllocateHierarchy of the scene (frames, mesh containers, shared textures); zLu; D3DVERTEX.
using System;
using System.Collections;
using System.Threading;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;

namespace zViewerSample
{
	public partial class zViewer : IFrameworkCallback, IDeviceCreation
	{
		/// <summary>
		/// Crea i frame e i mesh container della gerarchia e tiene le texture condivise.
		/// </summary>
		public class allH : AllocateHierarchy
		{
			public delegate void TraceEventHandler(object sender, EventArgs e);
			public delegate void CollisionMeshFound(object sender, EventArgs e);

			/// <summary>
			/// trace sets log before raising this event, so handlers read the message from log.
			/// </summary>
			public event TraceEventHandler onTrace;
			/// <summary>
			/// Raised with the mesh as sender for the meshes of the frames named "collisioni".
			/// </summary>
			public event CollisionMeshFound meshFound;

			/// <summary>
			/// These fields are static and shared by all instances. CreateMeshContainer uses the
			/// name of the frame created last to choose the role of the container being built.
			/// </summary>
			public static string lastFrameLoading = "";
			public static string lastFrameLoaded = "";
			public static Texture sphereTexture = null;

			public Device alDevice;
			public string log = "";

			public Mesh shadowMesh = null;
			public ArrayList shadowFrames = new ArrayList();
			public ArrayList shadowMeshs = new ArrayList();
			public ArrayList threads = new ArrayList();

			/// <summary>
			/// Both tables are synchronized because loading threads touch them. SharedTextures maps
			/// a name to its Texture, and SharedLoadingTextures maps names still loading to the
			/// container that loads them.
			/// </summary>
			public Hashtable SharedTextures = Hashtable.Synchronized(new Hashtable());
			public Hashtable SharedLoadingTextures = Hashtable.Synchronized(new Hashtable());

			/// <summary>
			/// This list holds every container built here, in creation order, and the
			/// texture-loading passes walk it.
			/// </summary>
			ArrayList contenitori = new ArrayList();
			/// <summary>
			/// Pending slots are stored as {container, material index, texture name} arrays, and
			/// all access locks the list itself.
			/// </summary>
			ArrayList inAttesa = new ArrayList();
			int prossimoId = 0;

			public override Frame CreateFrame(string name)
			{
				dFrame f = new dFrame();
				f.Name = name;
				// The post-increment numbers frames 0, 1, 2 in creation order, which leaves
				// prossimoId one above the last frame's id.
				f.WorldId = prossimoId++;
				lastFrameLoading = name;
				return f;
			}

			public override MeshContainer CreateMeshContainer(string name, MeshData meshData, ExtendedMaterial[] materials, EffectInstance[] effectInstances, GraphicsStream adjacency, SkinInformation skinInfo)
			{
				MeshContainerDerived mc = new MeshContainerDerived();
				mc.Name = name;
				mc.MeshData = meshData;
				// A mesh with no materials gets one white material, so the per-material arrays
				// below have one slot.
				if (materials == null || materials.Length == 0)
				{
					materials = new ExtendedMaterial[1];
					materials[0].Material3D = welneTro.Utility.InitMaterial(System.Drawing.Color.White);
				}
				mc.SetMaterials(materials);
				mc.SetAdjacency(adjacency);
				mc.adj = adjacency;
				mc.origMesh = meshData.Mesh;
				mc.meshTextures = new Texture[materials.Length];
				mc.meshTexturesLo = new Texture[materials.Length];
				mc.SetMeshTexturesLoaded(new bool[materials.Length]);
				mc.SetMeshTexturesLoadedLo(new bool[materials.Length]);
				mc.createBox(meshData.Mesh, out mc.Centro, out mc.raggio);
				mc.GerarchiaBase = this;
				mc.onTextureCaricata = new MeshContainerDerived.TextureLoadedStreamingEventHandler(textureCaricata);
				mc.onTextureLoading += new MeshContainerDerived.TextureLoadingEventHandler(textureInCaricamento);
				mc.onTextureStreaming += new MeshContainerDerived.TextureStreamingEventHandler(textureInCaricamento);
				mc.onLoResLoad += new MeshContainerDerived.LoResTextureDaCaricare(loRes);
				mc.onLoResLoaded += new MeshContainerDerived.LoResTextureCaricata(loRes);
				mc.onTransfer += new MeshContainerDerived.TransferEventHandler(mc.MeshContainerDerived_onTransfer);

				// A single material with diffuse alpha below 255 marks the whole container as
				// alpha.
				foreach (ExtendedMaterial m in materials)
					if (m.Material3D.Diffuse.A < 255)
						mc.isAlpha = true;
				// The frame name, with "x3ds_" removed and lowercased, chooses the role flags by
				// prefix. For example, "x3ds_Collisioni01" becomes "collisioni01" and sets
				// isCollision.
				string n = ((lastFrameLoading == null) ? "" : lastFrameLoading).Replace("x3ds_", "").ToLower();
				mc.isCollision = n.StartsWith("collisioni");
				mc.isOmbre = n.StartsWith(nomeOmbre.ToLower());
				mc.isSole = n.StartsWith("sole");
				mc.isNuvole0 = n.StartsWith("nuvole0");
				mc.isNuvole1 = n.StartsWith("nuvole1");
				mc.isReflect = n.StartsWith("reflect");
				mc.isVegetazione = n.StartsWith("foglie");
				mc.isShadowMap = n.StartsWith("shadowmap");
				mc.isLightMap = n.StartsWith("lightmap");

				if (mc.isCollision && meshFound != null)
					meshFound(meshData.Mesh, EventArgs.Empty);
				if (mc.isOmbre)
				{
					// This comparison is case-sensitive and uses the raw frame name. The first
					// exact match becomes shadowMesh; other matches are added to shadowMeshs, with
					// their frame's id at the same index in shadowFrames.
					if (nomeOmbre.Equals(lastFrameLoading) && shadowMesh == null)
						shadowMesh = meshData.Mesh;
					else
					{
						shadowMeshs.Add(meshData.Mesh);
						shadowFrames.Add(prossimoId - 1);
					}
				}
				contenitori.Add(mc);
				lastFrameLoaded = lastFrameLoading;
				trace("caricato " + lastFrameLoading + ":" + name);
				return mc;
			}

			public void trace(string message)
			{
				log = message;
				if (onTrace != null)
					onTrace(this, EventArgs.Empty);
			}

			public Texture getTexturePointer(string textureName)
			{
				// The result is null for a name that was never loaded.
				return (Texture)SharedTextures[textureName];
			}

			public bool IsTextureLoading(string textureName)
			{
				return SharedLoadingTextures.ContainsKey(textureName);
			}

			/// <summary>
			/// The container's slot gets the texture once it is loaded, or at once when it already is.
			/// </summary>
			public void addPendingTexture(zViewer.MeshContainerDerived container, int index, string textureName)
			{
				// The slot is queued before the check. If a texture finishes between the two
				// steps, textureCaricata still fills the slot; if it was already loaded, the slot
				// is filled here at once.
				lock (inAttesa)
				{
					inAttesa.Add(new object[] { container, index, textureName });
				}
				if (getTexturePointer(textureName) != null)
					assegnaInAttesa(textureName, getTexturePointer(textureName));
			}

			/// <summary>
			/// Loads what the cache (TCache, TCache\0) holds now, then the rest in the background.
			/// </summary>
			public void startLoadingTextureFiles()
			{
				// ToArray takes a snapshot, so containers added during the loop are not visited.
				// The cache pass runs on the caller's thread and the rest on one background
				// thread.
				foreach (MeshContainerDerived mc in contenitori.ToArray())
					mc.PrecaricamentoTextureCache();
				Thread t = new Thread(new ThreadStart(startLoadingTextureThreads));
				t.Name = "allH.startLoadingTextureThreads";
				// A background thread does not keep the process alive. It is recorded in threads.
				t.IsBackground = true;
				threads.Add(t);
				t.Start();
			}

			/// <summary>
			/// Each container not served by the cache loads its textures (low resolution first, then a
			/// thread per texture from the current folder or the media server, as the "web" setting says).
			/// </summary>
			public void startLoadingTextureThreads()
			{
				foreach (MeshContainerDerived mc in contenitori.ToArray())
					if (!mc.textureAlreadyProcessed)
						mc.caricaleTexture();
			}

			void textureInCaricamento(object sender, EventArgs e)
			{
				// The container is recorded as the loader of the name, and the cast requires both
				// the loading and streaming events to carry LoadedTextureEventArgs.
				SharedLoadingTextures[((MeshContainerDerived.LoadedTextureEventArgs)e).TextureName] = sender;
			}

			void loRes(object sender, EventArgs e)
			{
			}

			void textureCaricata(object sender, MeshContainerDerived.LoadedTextureEventArgs e)
			{
				// The texture is published before its name leaves the loading set, so a name is
				// never seen as both not loading and not loaded.
				SharedTextures[e.TextureName] = e.Texture;
				SharedLoadingTextures.Remove(e.TextureName);
				assegnaInAttesa(e.TextureName, e.Texture);
				trace(((MeshContainerDerived)sender).Name + ":" + e.TextureName + " caricata");
			}

			void assegnaInAttesa(string textureName, Texture t)
			{
				lock (inAttesa)
				{
					// The loop walks backwards so that RemoveAt does not skip an entry. Every slot
					// waiting on the name gets the texture and is flagged as loaded.
					for (int i = inAttesa.Count - 1; i >= 0; i--)
					{
						object[] a = (object[])inAttesa[i];
						if (textureName.Equals(a[2]))
						{
							MeshContainerDerived mc = (MeshContainerDerived)a[0];
							mc.meshTextures[(int)a[1]] = t;
							mc.GetMeshTexturesLoaded()[(int)a[1]] = true;
							inAttesa.RemoveAt(i);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Dati utente del caricamento della gerarchia (nessuno).
	/// </summary>
	public class zLu : LoadUserData
	{
	}

	/// <summary>
	/// Vertice Position | Normal | Texture1 (32 byte).
	/// </summary>
	public struct D3DVERTEX
	{
		/// <summary>
		/// The field order sets the layout: the position is at byte 0, the normal at 12, and tu and
		/// tv at 24 and 28.
		/// </summary>
		public Vector3 p;
		public Vector3 n;
		public float tu;
		public float tv;
	}
}
