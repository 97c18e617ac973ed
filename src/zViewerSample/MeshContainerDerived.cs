using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Win32;
using Microsoft.Samples.DirectX.UtilityToolkit;
using System.IO;
using System.Management;

using System.Windows.Forms;
using System.Net;
using System.Threading;


namespace zViewerSample
{
    public partial class zViewer : IFrameworkCallback, IDeviceCreation
    {
        // Derived MeshContainer to store advanced data

         public partial class MeshContainerDerived : MeshContainer
        {
            /// <summary>
            /// Buffer size for internet downloads; 4096 bytes.
            /// </summary>
            private const int BUFFER_SIZE = 1024 * 4; // per il download di asd da internet...
            /// <summary>
            /// Request timeout in milliseconds; 2 * 60 * 1000 = 120000, which is two minutes.
            /// </summary>
            private const int DefaultTimeout = 2 * 60 * 1000; // per il request dell'url... per controllare se c'e' connessione al server che contiene un'asd
           

            public bool textureAlreadyProcessed;//se true, prende la texture dalla cacheasd o dalla memoria con il caricamento in background
            public bool isShadowMap;
            public bool isVegetazione;
            public bool hidden; // per l'occlusione - se è visibile non si invia ad occlusion query
            public bool isAlpha;


            public bool isLightMap;
            public bool isInternal; // per exterior culling
            public bool isSole;
            public bool isNuvole0;
            public bool isNuvole1;
            public bool isReflect;
            public bool isCollision;
            public bool isOmbre;

           

            public Microsoft.DirectX.Direct3D.ProgressiveMesh[] meshes; // per il progressive mesh
            public int numMeshes; // per il progressive mesh

            public Texture[] meshTextures; // vettore delle texture HI res della singola mesh
            public Texture[] meshTexturesLo; // vettore delle texture LO res della singola mesh
            /// <summary>
            /// One flag per material slot; an entry is true once the high-resolution texture for
            /// that slot is set in meshTextures.
            /// </summary>
            bool[] meshTexturesLoaded;// indica se la texture è stata caricata nel meshTexture o meno (per attendere quella LOW in loading, quando mi arriva una richiesta)
            /// <summary>
            /// One flag per material slot for the low-resolution copy in meshTexturesLo.
            /// </summary>
            bool[] meshTexturesLoLoaded;// indica se la texture è stata caricata nel meshTexture LO o meno (per il preload delle texture low e check alpha, visto che la texture HI la passo sempre alle classi e non la cache)

            int numAttr;
            int numInfl;
            BoneCombination[] bones;
            dFrame[] frameMatrices;
            Matrix[] offsetMatrices;

            public Mesh simplified;// oggetti mesh creati da quella di origine con i metodi di simplification ecc...
            public float raggio; // raggio della sfera che mi avvolge
            public Vector3 Centro; // centro della sfera che mi avvolge

            /// <summary>
            /// Summed across every streamCopy call on this container, so it counts bytes for all
            /// transfers, not only the current one.
            /// </summary>
            private int byteLetti; // tiene il conto dei byte caricati per una certa texture

            /// <summary>
            /// Holds 0 to 100 and is set after each material is handled. For example, with 4
            /// materials, after the second one it is (2/4)*100 = 50.
            /// </summary>
            public int percCaricamento; // indica la percentuale di caricamento delle texture di questa mesh
            public int percCaricamentoLo; // indica la percentuale di caricamento delle texture di questa mesh in LO res

            public bool loadingTextures;
            public bool TextureLoaded;
            public Mesh origMesh;
            public GraphicsStream adj;

            //per i MeshData
            public int orignumber;
            public int origFacenumber;

            // dopo il weld/simplify/optimize
            public int destnumber;
            public int destFacenumber;

            

            //Events
            public delegate void TextureLoadedEventHandler(object sender, LoadedTextureEventArgs e);
            public delegate void TextureLoadedStreamingEventHandler(object sender, LoadedTextureEventArgs e);


            public delegate void TextureLoadingEventHandler(object sender, EventArgs e);
            public delegate void TextureStreamingEventHandler(object sender, LoadedTextureEventArgs e);


            public delegate void LoResTextureDaCaricare(object sender, EventArgs e);
            public delegate void LoResTextureCaricata(object sender, EventArgs e);

            public delegate void TransferEventHandler(object sender, TransferEventArgs e);

            public allH GerarchiaBase;

            // Events
            public event TextureLoadedEventHandler onTextureLoaded;
            public event TextureLoadedStreamingEventHandler onTextureLoadedStreaming;

            public event TextureLoadingEventHandler onTextureLoading;
            public event TextureStreamingEventHandler onTextureStreaming;

            public event LoResTextureDaCaricare onLoResLoad;
            public event LoResTextureCaricata onLoResLoaded;

            

            public event TransferEventHandler onTransfer;

            public string TextureInCaricamento = "";
            


            /// <summary>
            /// These accessors hand out the array itself, so a caller writing through the result
            /// changes this container's state.
            /// </summary>
            public bool[] GetMeshTexturesLoaded()
            {
                return meshTexturesLoaded;
            }


            public void SetMeshTexturesLoaded(bool[] mtl)
            {
                meshTexturesLoaded = mtl;
            }

            public bool[] GetMeshTexturesLoadedLo()
            {
                return meshTexturesLoLoaded;
            }


            public void SetMeshTexturesLoadedLo(bool[] mtl)
            {
                meshTexturesLoLoaded = mtl;
            }

            //texture dell'array
            public Texture[] GetTextures()
            {
                return meshTextures;
            }

            public void SetTextures(Texture[] textures)
            {
                meshTextures = textures;
            }

            //texture LOW dell'array
            public Texture[] GetTexturesLo()
            {
                return meshTexturesLo;
            }

            public void SetTexturesLo(Texture[] textures)
            {
                meshTexturesLo = textures;
            }
            public BoneCombination[] GetBones()
            {
                return bones;
            }

            public void SetBones(BoneCombination[] b)
            {
                bones = b;
            }

            public dFrame[] GetFrames()
            {
                return frameMatrices;
            }

            public void SetFrames(dFrame[] frames)
            {
                frameMatrices = frames;
            }

            public Matrix[] GetOffsetMatrices()
            {
                return offsetMatrices;
            }

            public void SetOffsetMatrices(Matrix[] matrices)
            {
                offsetMatrices = matrices;
            }

            public int NumberAttributes
            {
                get { return numAttr; }
                set { numAttr = value; }
            }

            public int NumberInfluences
            {
                get { return numInfl; }
                set { numInfl = value; }
            }

            // questa funzione estrae il box dalla passata mesh
            public void createBox(Mesh mesha, out Vector3 acentro,out float raggio)
            {
                GraphicsStream gr = mesha.VertexBuffer.Lock(0, 0, LockFlags.None);
                raggio = Geometry.ComputeBoundingSphere(gr, mesha.NumberVertices, mesha.VertexFormat, out acentro);
                mesha.VertexBuffer.Unlock();

            }
            /// <summary>
            /// The center returned here is the middle of the bounding box, not the sphere center;
            /// the radius is still the sphere's, so the two can disagree.
            /// </summary>
            public void createDummy(Mesh mesha, out Vector3 acentro, out float raggio,out float width,out float height,out float depth)
            {
                GraphicsStream gr = mesha.VertexBuffer.Lock(0, 0, LockFlags.None);
                Vector3 min, max;
               
                
                Geometry.ComputeBoundingBox(gr, mesha.NumberVertices, mesha.VertexFormat, out min, out max);
                raggio = Geometry.ComputeBoundingSphere(gr, mesha.NumberVertices, mesha.VertexFormat, out acentro);
                acentro = (min+max)*0.5F;
                width = max.X - min.X;
                height = max.Y - min.Y;
                depth = max.Z - min.Z;

                mesha.VertexBuffer.Unlock();

            }
            /// <summary>
            /// Measures the mesh like createDummy, then returns a cleaned and welded copy. The copy
            /// is returned; the mesh passed in is left unchanged.
            /// </summary>
            public Mesh createDummyMesh(Mesh mesha, GraphicsStream adjacency, out Vector3 acentro, out float raggio, out float width, out float height, out float depth)
            {
                GraphicsStream gr = mesha.VertexBuffer.Lock(0, 0, LockFlags.None);
                Vector3 min, max;


                Geometry.ComputeBoundingBox(gr, mesha.NumberVertices, mesha.VertexFormat, out min, out max);
                raggio = Geometry.ComputeBoundingSphere(gr, mesha.NumberVertices, mesha.VertexFormat, out acentro);
                acentro = (min + max) * 0.5F;
                width = max.X - min.X;
                height = max.Y - min.Y;
                depth = max.Z - min.Z;

                mesha.VertexBuffer.Unlock();
                // These weights are built but never passed to any call in this method.
                AttributeWeights ag = new AttributeWeights();
                ag.Position = 1.0f;
                ag.Boundary = 1.0f;
                ag.Normal = 1.0f;
                ag.Diffuse = 0.0f;
                ag.Specular = 0.0f;
                ag.TextureCoordinate[0] = 1.0f;

                // Perform several cleanup methods on the mesh
                Mesh clean = Mesh.Clean(CleanType.Simplification, mesha, adjacency, adjacency);
                // Weld vertices within 1.0f of eachother together
                WeldEpsilons we = new WeldEpsilons();
                // Vertices are merged when positions differ by no more than 0.5 and texture
                // coordinates by no more than 0.1, even though the comment above mentions 1.0.
                we.Position = 0.5f;
                we.Binormal = 0.5f;
                we.Diffuse = 0.5f;
                we.TextureCoordinate[0] = 0.1f;
                clean.WeldVertices(WeldEpsilonsFlags.WeldAll, we, adjacency, adjacency);
                return clean;
            }

            

            /// <summary>
            /// Ignores the mesha and adjacency arguments and always works on origMesh and this
            /// container's adjacency. Welding and simplifying are each optional. On any error a
            /// message box is shown and null is returned.
            /// </summary>
            public Mesh weld(Mesh mesha, GraphicsStream adjacency, WeldEpsilons epsilons, AttributeWeights weights, Device device,bool weldon, bool simplon, int numVert)
            {

                try
                {
                    // cloning the mesh  per poter meglio salvare l'adjacency che alla fine del weld e del simplify e chiedere l'adjacency mi restituirebbe un adjacency con dimensioni ridotte... siccome genera degli errori durante il salvataggio delle strip, per ovviare qui creo una nuova adjacency
                    GraphicsStream gr = new GraphicsStream(GetAdjacencyStream().InternalData, GetAdjacencyStream().Length, GetAdjacencyStream().InternalBuffer);


                    // previene che non conosca il tessellated mesh
                    Mesh clean = Microsoft.DirectX.Direct3D.Mesh.Clean(CleanType.Simplification, origMesh, GetAdjacencyStream(),gr);
                    orignumber = clean.NumberVertices;
                    origFacenumber = clean.NumberFaces;
                    if (weldon)
                    {
                        clean.WeldVertices(WeldEpsilonsFlags.WeldPartialMatches, epsilons, gr, gr);
                        
                    }
                    if (simplon)
                    {
                        // Reduces the cleaned mesh to numVert faces, because the SimplifyFace flag
                        // makes the target a face count. The result replaces clean, and gr keeps
                        // the adjacency from before the simplify.
                        clean = Mesh.Simplify(clean, gr,
                        weights, null, numVert, MeshFlags.SimplifyFace);
                       
                    }
                    destnumber = clean.NumberVertices;
                    destFacenumber = clean.NumberFaces;
                    return clean;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                return null;
            }

            /// <summary>
            /// Copies source to target in chunks and raises onTransfer after each chunk. It throws
            /// if onTransfer has no subscribers. The target is flushed even if the copy fails.
            /// </summary>
            public void streamCopy(Stream source, Stream target, string nomeRisorsa, long ts)
            {
                // Use a fixed size buffer
                byte[] buffer = new byte[webbuffsize];

                try
                {
                    int count;


                    TransferEventArgs tfe = new TransferEventArgs();
                    tfe.size = ts;
                    while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
                    {

                        target.Write(buffer, 0, count);
                        byteLetti += count;

                        // The same event object is reused on every call, so a handler that keeps
                        // it will see it change.
                        tfe.nomeRisorsa = nomeRisorsa;
                        tfe.byteTrasferiti = byteLetti;
                        onTransfer(this, tfe);

                    }
                }
                finally
                {
                    // assicura il flush
                    target.Flush();
                }


            }

            // incarica le texture di questa mesh
            public void caricaleTexture()
            {
                // Runs once per container: the two flags stop it from running again while loading
                // or after it has finished.
                if ((this.loadingTextures == false) && (this.TextureLoaded == false))
                {
                    loadingTextures = true;
                    bool errors = false;

                    ExtendedMaterial[] tex = null;

                    // Retries GetMaterials with no limit until it succeeds, so a call that keeps
                    // failing blocks here forever.
                    do
                    {
                        try
                        {
                            tex = this.GetMaterials();

                            errors = true;
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    while (!errors);

                    // scorro le texture di questa mesh
                    for (int i = 0; i < tex.Length; i++)
                    {
                        LoadedTextureEventArgs evtArgs = new LoadedTextureEventArgs();
                        if (tex[i].TextureFilename != null)
                        {
                            //prima di caricare controllo se non l'ho già caricata sulla gfx : risparmio su memoria gfx, memoria sys, banda, cpu
                            if (GerarchiaBase.getTexturePointer(tex[i].TextureFilename) == null)
                            {

                                // controllo se non la sto caricando..
                                if (this.GerarchiaBase.IsTextureLoading(tex[i].TextureFilename))
                                {
                                    // la sto caricando

                                    // la lancio comunque, sicuramente viene restituita dalla cacheasd ma però mi riempie la lista tMeshQueue. quindi ice di aspettare sop quella mesh e di riprovare a caricare
                                    tLoad tl = new tLoad(tex[i].TextureFilename, ref this.meshTextures, ref this.meshTexturesLo, this.GetMaterials(), this.GetMeshTexturesLoaded(), this.GetMeshTexturesLoadedLo(), i, this.MeshData.Mesh.Device, this);
                                    // When another mesh is already loading this texture, only the
                                    // low-resolution copy is loaded here, and the mesh is added to
                                    // the pending list to get the full texture later.
                                    tl.caricaL0();

                                    // poi mi metto in attesa

                                    GerarchiaBase.addPendingTexture(this, i, tex[i].TextureFilename);
                                }
                                else
                                {
                                    // non è in caricamento, la carico ora
                                    TextureInCaricamento = tex[i].TextureFilename;
                                    // evento TextureStreaming
                                    evtArgs.TextureName = tex[i].TextureFilename;
                                    // Throws if nothing is subscribed; the same is true of
                                    // onLoResLoad below.
                                    onTextureStreaming(this, evtArgs);

                                    try
                                    {
                                        // per caricare la Low
                                        tLoad tl = new tLoad(tex[i].TextureFilename, ref this.meshTextures, ref this.meshTexturesLo, this.GetMaterials(), this.GetMeshTexturesLoaded(), this.GetMeshTexturesLoadedLo(), i, this.MeshData.Mesh.Device, this);

                                        onLoResLoad(this, null);


                                        tl.caricaL0();

                                        if (tl.returnTexture != null && this.onLoResLoaded != null)
                                        {
                                            // evento
                                            this.onLoResLoaded(this, null);
                                        }

                                        // faccio partire un thread per caricare la texture
                                        Thread tload = new Thread(tl.carica);

                                        tload.Priority = ThreadPriority.Normal;
                                        tload.IsBackground = true;
                                        tload.Name = "tLoad:" + tex[i].TextureFilename;

                                        tload.Start();
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show("riprovo");
                                    }
                                }
                            }
                            else
                            {
                                tLoad tl = new tLoad(tex[i].TextureFilename, ref this.meshTextures, ref this.meshTexturesLo, this.GetMaterials(), this.GetMeshTexturesLoaded(), this.GetMeshTexturesLoadedLo(), i, this.MeshData.Mesh.Device, this);

                                this.onLoResLoad(this, null);

                                tl.caricaL0();

                                if (tl.returnTexture != null)
                                {
                                    // evento
                                    this.onLoResLoaded(this, null);
                                }
                                // A texture already loaded is shared by reference, so disposing it
                                // affects every mesh that uses it.
                                this.meshTextures[i] = GerarchiaBase.getTexturePointer(tex[i].TextureFilename);
                                this.GetMeshTexturesLoaded()[i] = true;
                            }
                        }

                        // Progress counts materials without a texture filename too.
                        this.percCaricamento = (int)((((float)(i + 1)) / (float)tex.Length) * 100);
                    }

                    loadingTextures = false;
                    // This is set once every load has started, not when the background threads
                    // finish.
                    TextureLoaded = true;
                }
            }

            public void OBSOLETOcaricaleTextureCacheLo()
            {
                if ((this.loadingTextures == false) && (this.TextureLoaded == false))
                {
                    loadingTextures = true;

                    ExtendedMaterial[] tex = null;
                    try
                    {
                        tex = this.GetMaterials();
                    }
                    catch (Exception ex)
                    {
                    }
                    if (tex != null)
                    {
                        for (int i = 0; i < tex.Length; i++)
                        {
                            LoadedTextureEventArgs evtArgs = new LoadedTextureEventArgs();
                            if (tex[i].TextureFilename != null)
                            {
                                //prima di caricare controllo se non l'ho già caricata sulla gfx : risparmio su memoria gfx, memoria sys, banda, cpu
                                if (GerarchiaBase.getTexturePointer(tex[i].TextureFilename) == null)
                                {
                                    if (this.GerarchiaBase.IsTextureLoading(tex[i].TextureFilename))
                                    {
                                        // la sto caricando..

                                        GerarchiaBase.addPendingTexture(this, i, tex[i].TextureFilename);
                                        // poi si mette in attesa
                                    }
                                    else
                                    {
                                        // non è in caricamento, la carico ora
                                        TextureInCaricamento = tex[i].TextureFilename;
                                        // evento TextureStreaming
                                        evtArgs.TextureName = tex[i].TextureFilename;
                                        onTextureLoading(this, evtArgs);

                                        try
                                        {
                                            tLoad tl = new tLoad(tex[i].TextureFilename, ref this.meshTextures, ref this.meshTexturesLo, this.GetMaterials(), this.GetMeshTexturesLoaded(), this.GetMeshTexturesLoadedLo(), i, this.MeshData.Mesh.Device, this);

                                            tl.caricaCache();
                                            textureAlreadyProcessed = true;

                                            if (tl.returnTexture == null)
                                            {
                                                // nel caso che non l'abbia caricata deve rimuovere la entry dalla shared, perchè i tMeshQueue la usano per mettersi in attesa
                                                GerarchiaBase.SharedLoadingTextures.Remove(tex[i].TextureFilename);
                                                textureAlreadyProcessed = false;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show("riprovo");
                                        }


                                    }
                                }
                                else
                                {
                                    this.meshTextures[i] = GerarchiaBase.getTexturePointer(tex[i].TextureFilename);
                                    this.GetMeshTexturesLoaded()[i] = true;
                                    this.textureAlreadyProcessed = true;

                                }//fine if sulla verifica se la texture è già stata caricata
                            }//fine if sul filename delle texture != null

                            this.percCaricamento = (int)((((float)(i + 1)) / (float)tex.Length) * 100);
                        }
                    }
                    else
                    {
                        MessageBox.Show("La mesh " + this.Name.ToString() + " ha problemi");
                    }

                    loadingTextures = false;
                    // Leaves TextureLoaded false, so a later call to caricaleTexture will still
                    // run.
                    TextureLoaded = false;

                }
            }
            /// <summary>
            /// Loads only from the cache. textureAlreadyProcessed is set first and cleared for any
            /// material whose textures are missing afterwards.
            /// </summary>
            public void PrecaricamentoTextureCache()
            {
                // in questo caso lavoro solo sulla texture di bassa qualità ....
                // simulo che ho fatto tutto anche se non è vero!
                textureAlreadyProcessed = true;
                if ((this.loadingTextures == false) && (this.TextureLoaded == false))
                {
                    ExtendedMaterial[] tex = null;
                    try
                    {
                        tex = this.GetMaterials();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message.ToString());
                    }
                    if (tex != null)
                    {
                        for (int i = 0; i < tex.Length; i++)
                        {
                            LoadedTextureEventArgs evtArgs = new LoadedTextureEventArgs();
                            if (tex[i].TextureFilename != null)
                            {
                                //prima di caricare controllo se non l'ho già caricata sulla gfx : risparmio su memoria gfx, memoria sys, banda, cpu
                                if (GerarchiaBase.getTexturePointer(tex[i].TextureFilename) == null)
                                {
                                    // non è in caricamento, la carico ora
                                    TextureInCaricamento = tex[i].TextureFilename;
                                    // info sulla texture per l'applicazione
                                    evtArgs.TextureName = tex[i].TextureFilename;

                                    try
                                    {
                                        tLoad tl = new tLoad(tex[i].TextureFilename, ref this.meshTextures, ref this.meshTexturesLo, this.GetMaterials(), this.GetMeshTexturesLoaded(), this.GetMeshTexturesLoadedLo(), i, this.MeshData.Mesh.Device, this);

                                        tl.caricaCacheL0();
                                        // evita che ritorni se a true (NON carica)
                                        tl.returnTexture = null;

                                        tl.caricaCache();

                                        // A slot counts as failed if either the high-resolution or
                                        // the low-resolution texture is still missing.
                                        if ((meshTextures[i] == null) || (meshTexturesLo[i] == null))
                                        {
                                            //non caricata
                                            GetMeshTexturesLoaded()[i] = false;
                                            textureAlreadyProcessed = false;
                                            //questo perchè non mi ha salvato l'asd. quindi caricamento dalla cache aveva fallito..
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                {
                                    this.meshTextures[i] = GerarchiaBase.getTexturePointer(tex[i].TextureFilename);
                                    tLoad tl = new tLoad(tex[i].TextureFilename, ref this.meshTextures, ref this.meshTexturesLo, this.GetMaterials(), this.GetMeshTexturesLoaded(), this.GetMeshTexturesLoadedLo(), i, this.MeshData.Mesh.Device, this);

                                    this.onLoResLoad(this, null);

                                    tl.caricaCacheL0();

                                    if (tl.returnTexture != null)
                                    {
                                        this.GetMeshTexturesLoaded()[i] = true;

                                        // evento
                                        this.onLoResLoaded(this, null);
                                    }
                                    else
                                    {
                                        this.GetMeshTexturesLoaded()[i] = false;
                                        textureAlreadyProcessed = false;
                                    }
                                }
                            }

                            this.percCaricamento = (int)((((float)(i + 1)) / (float)tex.Length) * 100);
                        }
                    }
                  
                    loadingTextures = false;
                    // TextureLoaded stays false so that the full load still runs later.
                    TextureLoaded = false;
                }
            }
            

            public MeshContainerDerived()
            {
                // evento
                onTextureLoaded += new TextureLoadedEventHandler(MeshContainerDerived_onTextureLoaded);
            }

            // timeouts requests
            private static void TimeoutCallback(object state, bool timedOut)
            {
                // Runs only when the wait timed out; the request is aborted, which ends its
                // pending asynchronous call.
                if (timedOut)
                {
                    HttpWebRequest request = state as HttpWebRequest;
                    if (request != null)
                    {
                        request.Abort();
                    }
                }
            }

            // base response (in v 4.381)
            private static void RespCallback(IAsyncResult asynchronousResult)
            {
                try
                {
                    // State of request is asynchronous.
                    RequestState myRequestState = (RequestState)asynchronousResult.AsyncState;
                    HttpWebRequest myHttpWebRequest = myRequestState.request;

                    myRequestState.response =
                    (HttpWebResponse)myHttpWebRequest.EndGetResponse(asynchronousResult);
                }
                catch (WebException e)
                {
                    Console.WriteLine("\nRespCallback Exception raised!");

                    Console.WriteLine("\nMessage:{0}", e.Message);

                    Console.WriteLine("\nStatus:{0}", e.Status);

                    // allDone is signaled only when a WebException occurs; a response that
                    // succeeds does not signal it here.
                    allDone.Set();
                }
            }

            
            public int texturedacaricare;
            public int texturecaricate;
            

            /// <summary>
            /// Indexed by material slot.
            /// </summary>
            public bool[] materialiesclusi;

            public MyAsyncCallback myCB;

            // La delega riservata all'utente
            // è un metodo avviato dall'altro thread !!!!!
            public delegate void MyAsyncCallback(bool allExclude,bool miratexture);




        }


    }
}
