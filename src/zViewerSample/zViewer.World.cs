/*
 * Manages navigation nodes, path following, application start-up, media download, scene unpacking
 * and scene upload for the viewer. CreateNode stores the camera position as numbered nodes, links
 * them in both directions through the web service, and advances lastCNode as it goes.
 * frameMovePath moves the camera one hop per call across those nodes, steering with vaiIndietro,
 * which simulation sets after measuring both directions with simulMovePath. The path fields
 * (currPathPos, destPathPos, currentNode, finalNode, hashNodi) are shared by all of these
 * routines. On start-up, InitializeApplication must run before loading. It prepares networking,
 * picks or copies the world, and allocates the per-mesh arrays. Scene archives are opened through
 * late-bound J# zip classes: decompressFile unpacks them into TCache, and POST_SCENA packs them
 * back up for upload.
 */
#region Using Directives

using System;
using System.IO;
using System.Reflection.Emit;
using System.Collections;
using System.Runtime.Remoting;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Diagnostics.CodeAnalysis;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectPlay;
using Microsoft.Samples.DirectX.UtilityToolkit;
using System.Collections.Generic;
using zViewerSample.ZipUtil;
using zViewer.localhost;
using ErrorCode = Microsoft.DirectX.Direct3D.ErrorCode;
#endregion

namespace zViewerSample
{
    public partial class zViewer : IFrameworkCallback, IDeviceCreation
    {
        #region nodi navigazione		
        /// <summary>
        /// Has three cases. If firstNode and secondNode are both set, it only links them both ways
        /// and clears them. If there is no lastCNode yet, it creates the first node of a chain.
        /// Otherwise it creates a node and links it to the previous one in both directions, so the
        /// chain can be walked either way.
        /// </summary>
        [SuppressMessage("Microsoft.Style", "CA1806:DoNotIgnoreMethodResults", MessageId = "f.CreaGruppi", Justification = "ix")]
        public void CreateNode()
        {
            // Both selections are cleared after linking, so the next call starts a fresh two-node
            // selection or continues the chain.
            if (firstNode != null && secondNode != null)
            {
                Service1 serA = new Service1();
                serA.InsertPath(firstNode.Id, secondNode.Id);
                serA.InsertPath(secondNode.Id, firstNode.Id);
                firstNode = null;
                secondNode = null;
                return;
            }
            if (lastCNode == null)
            {
                lastCNode = new zNodo();
                Service1 ser = new Service1();

                Microsoft.DirectX.Vector3 lookto = FPcamera.EyeLocation;
                // Ordinale++ passes the current value and then increments it, so nodes get
                // ordinals in creation order, for example 0, 1, 2. The route search relies on that
                // order. int.Parse throws FormatException if worldId is not numeric.
                lastCNode.Id = ser.InsertNode(int.Parse(mondi.selectedWorld.worldId), Ordinale++, lookto.X, lookto.Y, lookto.Z, 0, 0, 0);
                return;
            }
            else
            {
                zNodo currentNode = new zNodo();
                Service1 ser = new Service1();
                Microsoft.DirectX.Vector3 lookto;

                lookto = FPcamera.EyeLocation;
                currentNode.Id = ser.InsertNode(int.Parse(mondi.selectedWorld.worldId), Ordinale++, lookto.X, lookto.Y, lookto.Z, 0, 0, 0);

                // Two paths are inserted, one per direction, because neighbours are found only
                // through a node's outgoing paths (p.B in the search methods).
                ser.InsertPath(lastCNode.Id, currentNode.Id);
                ser.InsertPath(currentNode.Id, lastCNode.Id);
                // The new node becomes the chain end, so the next call links to it.
                lastCNode = currentNode;
                return;

            }
        }

        /// <summary>
        /// Works out whether travelling toward lower ordinals is shorter than toward higher ones.
        /// It runs the route twice without moving the camera and sets vaiIndietro when the backward
        /// total is smaller.
        /// </summary>
        public void simulation()
        {
            vaiIndietro = false;
            // simulMovePath clears destPathPos and currPathPos when it arrives, so the destination
            // is saved here and restored before the second pass.
            Vector3 temp = destPathPos;
            Vector3 pos2;
            pos2 = FPcamera.EyeLocation;

            // Both totals start from the same 100000, so the offset cancels in the comparison. For
            // example, 100040 forward against 100025 backward gives vaiIndietro = true.
            float stradapercorsa = 100000;
            do
            {
                // The first pass starts from whatever currPathPos and currentNode already hold.
                // The loop ends because a missing next node falls back to finalNode, reaching
                // finalNode copies the destination into currPathPos, and the following call clears
                // destPathPos.
                simulMovePath(ref stradapercorsa, ref pos2, false);
            }
            // compare the two to find out when we've reached the end.
            while (destPathPos != Vector3.Empty);

            // Resets the start for the backward pass. currentNode is already null from the end of
            // the first pass, so the second pass begins again with a nearest-node search.
            currPathPos = FPcamera.EyeLocation;
            destPathPos = temp;
            float stradapercorsa2 = 100000;
            pos2 = FPcamera.EyeLocation;

            do
            {
                simulMovePath(ref stradapercorsa2, ref pos2, true);
            }
            // compare the two to find out when we've reached the end.
            while (destPathPos != Vector3.Empty);
            // Equal totals keep the forward direction.
            if (stradapercorsa2 < stradapercorsa)
                vaiIndietro = true;

        }


        /// <summary>
        /// Advances the camera at most one hop per call, and only while no command is pending and a
        /// destination is set. Because Vector3.Empty is the zero vector, a destination exactly at
        /// the origin counts as no destination.
        /// </summary>
        public void frameMovePath()
        {
            if (command.Equals("") && destPathPos != Vector3.Empty)
            {
                // The id-to-node table is rebuilt on every call from listaNodi, so nodes added
                // since the last call are found. Hashtable.Add throws ArgumentException if two
                // nodes share an Id.
                hashNodi = new System.Collections.Hashtable();
                foreach (zNodo n in listaNodi.collezione)
                {
                    hashNodi.Add(n.Id, n);
                }

                // This exact equality holds only after the final-node branch below has copied
                // destPathPos into currPathPos. That makes the call after the last flight the one
                // that clears the route.
                if (currPathPos.Equals(destPathPos))
                {
                    destPathPos = Vector3.Empty;
                    currPathPos = Vector3.Empty;
                    currentNode = null;
                    return;
                }
                // On the first hop, finalNode is the node nearest the destination and the camera
                // flies to the node nearest its own position. An empty node list yields null here,
                // and reading px then throws NullReferenceException.
                if (currentNode == null)
                {
                    finalNode = findNearestNode(destPathPos);
                    currentNode = findNearestNode(currPathPos);
                    Vector3 myPos = new Vector3(currentNode.px, currentNode.py, currentNode.pz);

                    flyTo(myPos);
                    return;
                }


                // Once at the node nearest the destination, the last flight goes to the exact
                // destination point instead of to the node.
                if (currentNode.Id.Equals(finalNode.Id))
                {
                    currPathPos = destPathPos;

                    flyTo(destPathPos);
                    return;
                }
                // findNextNode recomputes the direction itself from the ordinals, so the
                // vaiIndietro value passed here does not affect its choice.
                currentNode = findNextNode(finalNode, vaiIndietro);
                if (currentNode != null)
                {
                    Vector3 myPos = new Vector3(currentNode.px, currentNode.py, currentNode.pz);

                    flyTo(myPos);
                    return;
                }
                else
                {
                    // If no neighbour qualifies, it jumps straight to finalNode. The next call
                    // then takes the final-node branch.
                    currentNode = finalNode;
                    Vector3 myPos = new Vector3(currentNode.px, currentNode.py, currentNode.pz);

                    flyTo(myPos);
                    return;
                }
            }
        }

        /// <summary>
        /// Mirrors frameMovePath, but instead of calling flyTo it adds each hop's straight-line
        /// length to stradapercorsa and moves posizionecorrente to the hop's end. The caller loops
        /// until destPathPos becomes empty. indietro fixes the direction for the whole run.
        /// </summary>
        public void simulMovePath(ref float stradapercorsa, ref Vector3 posizionecorrente, bool indietro)
        {
            if (destPathPos != Vector3.Empty)
            {
                hashNodi = new System.Collections.Hashtable();
                foreach (zNodo n in listaNodi.collezione)
                {
                    hashNodi.Add(n.Id, n);
                }

                if (currPathPos.Equals(destPathPos))
                {
                    destPathPos = Vector3.Empty;
                    currPathPos = Vector3.Empty;
                    currentNode = null;
                    return;
                }
                if (currentNode == null)
                {
                    finalNode = findNearestNode(destPathPos);
                    currentNode = findNearestNode(currPathPos);
                    Vector3 myPos = new Vector3(currentNode.px, currentNode.py, currentNode.pz);
                    // The hop length is measured from the previous simulated position, not from
                    // the camera. Moving from (0,0,0) to a node at (3,4,0) adds 5.
                    Vector3 temp = myPos - posizionecorrente;
                    float dist = temp.Length();
                    stradapercorsa = stradapercorsa + dist;
                    posizionecorrente = myPos;
                    return;



                }


                if (currentNode.Id.Equals(finalNode.Id))
                {
                    currPathPos = destPathPos;

                    Vector3 temp = currPathPos - posizionecorrente;
                    float dist = temp.Length();
                    stradapercorsa = stradapercorsa + dist;
                    posizionecorrente = destPathPos;
                    return;
                }
                // Unlike frameMovePath, this uses the strictly ordinal-ordered search, so every
                // hop moves monotonically up or down the chain.
                currentNode = simfindNextNode(finalNode, indietro);
                if (currentNode != null)
                {
                    Vector3 myPos = new Vector3(currentNode.px, currentNode.py, currentNode.pz);
                    Vector3 temp = myPos - posizionecorrente;
                    float dist = temp.Length();
                    stradapercorsa = stradapercorsa + dist;
                    posizionecorrente = myPos;
                    return;

                }
                else
                {
                    currentNode = finalNode;
                    Vector3 myPos = new Vector3(currentNode.px, currentNode.py, currentNode.pz);
                    Vector3 temp = myPos - posizionecorrente;
                    float dist = temp.Length();
                    stradapercorsa = stradapercorsa + dist;
                    posizionecorrente = myPos;
                    return;
                }
            }
        }


        /// <summary>
        /// Among the neighbours reached through currentNode's paths, it returns the one nearest to
        /// f. Only neighbours whose Ordinale is above currentNode's (forward) or below it
        /// (indietro) are considered. For example, at ordinal 5 with neighbours 4 and 6, forward
        /// considers only 6. It returns null when no neighbour qualifies or all are 10000000 or
        /// more away.
        /// </summary>
        public zNodo simfindNextNode(zNodo f, bool indietro)
        {
            zNodo nearestNode = null;
            float distance;
            distance = 10000000;
            Vector3 finalPos = new Vector3(f.px, f.py, f.pz);
            int currOrdinale = f.Ordinale;
            int realOrdinale = currentNode.Ordinale;
            foreach (zPath p in (currentNode).percorsi.collezione)
            {
                zNodo n2;
                // p.B is a node Id, which is resolved through hashNodi. The caller must have
                // rebuilt that table from listaNodi first.
                n2 = (zNodo)hashNodi[p.B];

                Vector3 currentNodeVector = new Vector3(n2.px, n2.py, n2.pz);
                Vector3 distance1 = finalPos - currentNodeVector;

                if ((!indietro) && (distance1.Length() < distance) && (n2.Ordinale > realOrdinale))
                {
                    nearestNode = n2;
                    distance = distance1.Length();
                }
                else if ((indietro) && (distance1.Length() < distance) && (n2.Ordinale < realOrdinale))
                {
                    nearestNode = n2;
                    distance = distance1.Length();
                }

            }
            return nearestNode;
        }
        /// <summary>
        /// Chooses the neighbour of currentNode nearest to f, skipping precedente so the route does
        /// not step straight back to the node it just left. The indietro argument is overwritten:
        /// it becomes true when f's ordinal is below currentNode's. Both directions then apply the
        /// same nearest-distance test.
        /// </summary>
        public zNodo findNextNode(zNodo f, bool indietro)
        {
            // On the first call precedente is the current node itself, so nothing useful is
            // excluded.
            if (precedente == null)
            {
                precedente = currentNode;
            }
            zNodo nearestNode = null;
            float distance;
            distance = 10000000;
            Vector3 finalPos = new Vector3(f.px, f.py, f.pz);
            int currOrdinale = f.Ordinale;
            int realOrdinale = currentNode.Ordinale;
            indietro = false;
            if (currOrdinale < realOrdinale)
            {
                indietro = true;
            }



            foreach (zPath p in currentNode.percorsi.collezione)
            {
                zNodo n2;
                n2 = (zNodo)hashNodi[p.B];

                Vector3 currentNodeVector = new Vector3(n2.px, n2.py, n2.pz);
                Vector3 distance1 = finalPos - currentNodeVector;

                if (!indietro && distance1.Length() < distance)
                {

                    if (!n2.Id.Equals(precedente.Id))
                    {
                        nearestNode = n2;
                        distance = distance1.Length();
                    }
                }
                else if (indietro && distance1.Length() < distance)
                {
                    if (!n2.Id.Equals(precedente.Id))
                    {
                        nearestNode = n2;
                        distance = distance1.Length();
                    }
                }
            }
            // precedente is updated before the caller replaces currentNode with the result. On the
            // next call, the node being left is therefore the one that is skipped.
            precedente = currentNode;


            return nearestNode;
        }

        /// <summary>
        /// Scans every node linearly and keeps the closest to currpos. The strict comparison means
        /// that on equal distances the earlier node in the collection wins. It returns null for an
        /// empty collection.
        /// </summary>
        public zNodo findNearestNode(Vector3 currpos)
        {
            zNodo nearestNode = null;
            float distance;
            distance = 10000000;
            foreach (zNodo n in listaNodi.collezione)
            {
                Vector3 currentNodeVector = new Vector3(n.px, n.py, n.pz);

                Vector3 distance1 = currpos - currentNodeVector;
                if (distance1.Length() < distance)
                {
                    distance = distance1.Length();
                    nearestNode = n;
                }

            }
            return nearestNode;
        }

        /// <summary>
        /// Takes up to the four nodes nearest to currpos and returns the one whose Ordinale is
        /// closest to finalNode's, so finalNode must already be set. For example, with nearest
        /// ordinals 3, 9, 7, 12 and a final ordinal of 8, the differences are 5, 1, 1, 4 and 9 wins
        /// as the first with difference 1.
        /// </summary>
        public zNodo findNearestNode2(Vector3 currpos)
        {
            SortedList list = new SortedList();
            ArrayList l = new ArrayList();
            zNodo nearestNode = null;

            foreach (zNodo n in listaNodi.collezione)
            {
                Vector3 currentNodeVector = new Vector3(n.px, n.py, n.pz);
                Vector3 distance1 = currpos - currentNodeVector;
                // SortedList keys on distance, which orders nodes nearest first. Add throws
                // ArgumentException if two nodes lie at exactly the same distance.
                list.Add(distance1.Length(), n);

            }
            for (int t = 0; t < list.Count; t++)
            {
                l.Add(list.GetByIndex(t));

            }
            int intorignode = finalNode.Ordinale;
            int dif = 10000;
            for (int t = 0; t < 4 && t < l.Count; t++)
            {
                zNodo nq = (zNodo)l[t];
                int diff = System.Math.Abs(intorignode - nq.Ordinale);
                if (diff < dif)
                {
                    nearestNode = nq;
                    dif = diff;
                }
            }
            return nearestNode;
        }
        #endregion

        #region initApp
        /// <summary>
        /// Sets up one-time application state: networking, avatar choice, world choice or a local
        /// file copy, lights, cameras, and the per-mesh arrays that later loading fills.
        /// </summary>
        public void InitializeApplication()
        {

            bool CINEMATICAATTIVA = false;
            // CINEMATICAATTIVA is a local constant set to false, so this joint chain is never
            // built.
            if (CINEMATICAATTIVA)
            {
                frm_loading.nomeScena = "Cinematica Attiva";
                frm_loading.update(0);
                primo = new Giunzione(Matrix.Translation(0, 0, 0));
                secondo = new Giunzione(Matrix.Translation(0, 10, 0));
                terzo = new Giunzione(Matrix.Translation(20, 10, 0));
                quarto = new Giunzione(Matrix.Translation(10, 10, 0));
                primo.attaccaPadre(secondo, (float)System.Math.PI);
                secondo.attaccaPadre(terzo, 0.0f);
                terzo.attaccaPadre(quarto, (float)System.Math.PI / 2);
                quarto.startIK(new Vector3(30, 30, 0));
            }
            peerMatrix = new Matrix();
            peerMatrix = Matrix.Identity;
            peerObject = new Peer();
            // The handlers are attached before the wizard runs, so events raised while connecting
            // are already handled.
            peerObject.PlayerCreated += new PlayerCreatedEventHandler(PlayerCreated);
            peerObject.PlayerDestroyed += new PlayerDestroyedEventHandler(PlayerDestroyed);
            peerObject.HostMigrated += new HostMigratedEventHandler(HostMigrated);
            peerObject.Receive += new ReceiveEventHandler(DataReceived);
            peerObject.SessionTerminated += new SessionTerminatedEventHandler(SessionTerminated);
            // Allow user to pick TCP/IP address and port of peer to join, or host
            // a new game session
            connectWizard = new ConnectWizard(peerObject, localApplicationGuid, "zViewerMessaging");
            connectWizard.DefaultPort = DefaultPort;

            if (connectWizard.StartWizard())
            {
                // This message is sent only when the wizard reports success. Otherwise the
                // application continues without a session message.
                sendmessagetochat("<OK>" + lastmovid.ToString() + "</OK>");


            }
            avatarDialog.listaAvatar = listaAvatars;
            // ShowDialog is modal, so the world choice below waits until the avatar dialog closes.
            avatarDialog.ShowDialog();
            avatarDialog.BringToFront();

            if (openfile != "")
            {

                // The current directory is moved to the executable's folder so that relative names
                // such as local.x, local.xz and the TCache folder resolve there.
                string fullpath = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
                string curDir = Path.GetDirectoryName(fullpath);
                Directory.SetCurrentDirectory(curDir);
                // A plain .x is loaded as it is, a zipped scene (.xz) is unpacked by caricaScena.
                System.IO.File.Delete("local.xz");
                // EndsWith is case-sensitive here, so a name ending in ".X" is copied as local.xz.
                // The copy overwrites any earlier local file.
                System.IO.File.Copy(openfile, openfile.EndsWith(".x") ? "local.x" : "local.xz", true);
                mondi.selectedWorld = new zWorld();
                mondi.selectedWorld.xName = "local.x";
                // A local file gets a fixed world record. worldId must stay numeric because
                // CreateNode and saveWorld parse it.
                mondi.selectedWorld.worldId = "2";
                mondi.selectedWorld.worldServer = "local";
                mondi.selectedWorld.worldName = openfile;
            }
            else
            {
                mondi.ShowDialog();
                mondi.BringToFront();

            }

            // π/2 is a 90-degree light field of view.
            g_fLightFov = (float)(System.Math.PI / 2);
            textureLoadInfo = "";
            loading = false;
            FPcamera.vMult = 200;
            Modelcamera.vMult = 200;
            locktextures = false;
            explore = true;
            for (int lu = 0; lu < MaxNumberLights; lu++)
            {
                lightControl[lu] = new DirectionWidget();
                // Places the lights 120 degrees apart around the Y axis, starting at −30 degrees.
                // For lu = 0, 1, 2 the directions are (−0.5, 0, −0.866), (1, 0, 0) and (−0.5, 0,
                // 0.866).
                lightControl[lu].LightDirection = new Vector3
                    ((float)System.Math.Sin(((Math.PI * 2 * lu) / 3) - (Math.PI / 6)), 0, -(float)System.Math.Cos(((Math.PI * 2 * lu) / 3) - (Math.PI / 6)));
            }

            for (int bu = 0; bu < MaxNumberLights; bu++)
            {
                lightControl[bu].Radius = 200.0f;
            }





            activeLight = 0;
            numberActiveLights = 1;
            lightScale = 1.0f;
            meshcaricate = 0;
            // Each array is sized to MAX_OBJECTS. The jagged texture and material arrays get only
            // their outer level here, and their per-mesh inner arrays are left null.
            myMesh = new Mesh[MAX_OBJECTS];
            nmat = new int[MAX_OBJECTS];
            meshTextures = new Microsoft.DirectX.Direct3D.Texture[MAX_OBJECTS][];
            meshTexturesLoaded = new bool[MAX_OBJECTS][];
            meshTexturesNames = new string[MAX_OBJECTS][];
            materials = new ExtendedMaterial[MAX_OBJECTS][];
            adj = new GraphicsStream[MAX_OBJECTS];
        }

        #endregion

        #region eventi mouse
        void OnChangeDeviceClicked(
            [SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", MessageId = "sender", Justification = "This matches the event signature")] object sender,
            [SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "This matches the event signature")] EventArgs e
            )
        {
            // Show a UI that enables the user to change the device object
            sampleFramework.ShowSettingsDialog(!sampleFramework.IsD3DSettingsDialogShowing);
        }


        void OnFullscreenClicked(
            [SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", MessageId = "sender", Justification = "This matches the event signature")] object sender,
            [SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "This matches the event signature")] EventArgs e
            )
        {
            // Toggle the fullscreen/window mode
            sampleFramework.ToggleFullscreen();
        }

        void OnRefClicked(
            [SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", MessageId = "sender", Justification = "This matches the event signature")] object sender,
            [SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "This matches the event signature")] EventArgs e
            )
        {
            // Toggle between HAL and REF device
            sampleFramework.ToggleReference();
        }
        #endregion

        #region init texture from material


        /// <summary>
        /// Fits the camera to mesh idObj from its bounding sphere. In explore mode the first-person
        /// camera is placed at the sphere centre. Otherwise the model is recentred and rotated for
        /// the arcball and the orbit radius is set. worldFix is rebuilt in both cases and always
        /// ends with a 0.6 scale.
        /// </summary>
        private void setCamExtenttoObject(int idObj)
        {
            float radius = 0.0f;
            Vector3 center;
            using (GraphicsStream p = myMesh[idObj].LockVertexBuffer(0))
            {
                // The radius is multiplied by 10 here and divided again in model mode. For a
                // sphere of radius 5, the orbit limits become 5, 0.005 and 500. Explore mode does
                // not use the radius.
                radius = Geometry.ComputeBoundingSphere(p,
                    myMesh[idObj].NumberVertices,
                    myMesh[idObj].VertexFormat,
                    out center) * 10;
                worldFix = Matrix.Identity;
            }
            if (explore)
            {
                FPcamera.SetViewParameters(center, Vector3.Empty);
            }
            else
            {
                // Use the world matrix transformation below to orient
                // model and view data with the arcball
                worldFix = Matrix.Translation(-center);
                // DirectX matrices apply left to right, so the order is: move the centre to the
                // origin, turn 180 degrees about Y, then 90 degrees about X.
                worldFix *= Matrix.RotationY((float)System.Math.PI);
                worldFix *= Matrix.RotationX((float)System.Math.PI / 2.0f);
                radius = radius / 10.0f;
                Modelcamera.SetViewParameters(new Vector3(0.0f, 0.0f, -15f), Vector3.Empty);
                Modelcamera.SetRadius(radius * 1.0f, radius * 0.001f, radius * 100.0f);
            }

            worldFix *= Matrix.Scaling(0.6f, 0.6f, 0.6f);
        }




        #endregion

        #region frameMove and render callbacks

        /// <summary>
        /// Downloads a media file from getMediaURL() plus nome completely into memory. On any error
        /// it shows a message and returns null, so callers must check for null, as downloadfile
        /// does.
        /// </summary>
        public System.IO.MemoryStream creaStreamDaWeb(string nome)
        {
            try
            {
                System.IO.MemoryStream memStream = null;

                string media;
                media = getMediaURL() + nome;
                System.Net.HttpWebRequest WebrequestObject;

                {
                    WebrequestObject = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(media);
                    //leggo il file
                    System.Net.HttpWebResponse RSP2 = (System.Net.HttpWebResponse)WebrequestObject.GetResponse();

                    System.IO.Stream streamObj = RSP2.GetResponseStream();
                    memStream = new System.IO.MemoryStream();
                    // The byte counter, the progress maximum (ContentLength, which is −1 when the
                    // server sends no length) and the start time are reset before copying.
                    byteLetti = 0;
                    frm_loading.max = RSP2.ContentLength;
                    frm_loading.lasttime = DateTime.Now;

                    streamCopy(streamObj, memStream);
                    // The stream is rewound so readers start at the first downloaded byte and not
                    // at the end left by the copy.
                    memStream.Seek(0, System.IO.SeekOrigin.Begin);
                    streamObj.Close();
                    RSP2.Close();
                    return memStream;

                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Non trovo l'oggetto :" + nome + " ERRORE: " + e.Message.ToString());
                return null;
            }




        }

        /// <summary>
        /// Returns the live response stream without buffering, so the caller owns it and must close
        /// it. numbytes is −1 when the length is unknown, and errors propagate to the caller.
        /// </summary>
        public System.IO.Stream creaStreamDaWeb2(string nome, out long numbytes)
        {
            string media;
            media = getMediaURL() + nome;
            System.Net.HttpWebRequest WebrequestObject = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(media);
            System.Net.HttpWebResponse rest = (System.Net.HttpWebResponse)WebrequestObject.GetResponse();
            numbytes = rest.ContentLength;
            System.IO.Stream streamObj = rest.GetResponseStream();
            return streamObj;
        }


        #region versione load world thread


        void GestioneCaricamento()
        {
        }
        #endregion
        #endregion




        #region save world
        public void saveWorld()
        {
            // The world is fetched through s by the selected world's numeric id, and its XML form
            // is written only to the console.
            zWorld w = s.getWorld(int.Parse(mondi.selectedWorld.worldId));
            zWorldX d = new zWorldX(w);
            System.Console.WriteLine(d.toXML());
        }
        #endregion
        #region set start camera


        /// <summary>
        /// Reads the start camera position from the fields of the currently selected world (cx, cy,
        /// cz).
        /// </summary>
        public Vector3 getStartCamPos(int id)
        {
            zWorld mondo;
            mondo = mondi.selectedWorld;
            Vector3 camerapos = new Vector3();
            camerapos.X = mondo.cx;
            camerapos.Y = mondo.cy;
            camerapos.Z = mondo.cz;
            return camerapos;
        }
        #endregion
        #region save scene

        public void saveScene()
        {
            System.Windows.Forms.MessageBox.Show("sole:" + lightControl[0].posizione.ToString());
            System.Windows.Forms.MessageBox.Show("cam:" + FPcamera.EyeLocation.ToString());
        }
        #endregion

        #region set start sun 

        /// <summary>
        /// Reads the start sun position from the selected world's sx, sy and sz.
        /// </summary>
        public Vector3 getStartSunPos(int id)
        {
            zWorld mondo;
            mondo = mondi.selectedWorld;
            Vector3 sunpos = new Vector3();
            sunpos.X = mondo.sx;
            sunpos.Y = mondo.sy;
            sunpos.Z = mondo.sz;
            return sunpos;
        }

        public int getStartAmbient(int id)
        {
            zWorld mondo;
            mondo = mondi.selectedWorld;
            return mondo.ambient;
        }
        #endregion

        #region invoke....

        /// <summary>
        /// Calls a public instance method by name through reflection, so J# objects can be used
        /// without compile-time references. The name match is case-sensitive. The method returns
        /// null for void methods, and exceptions thrown by the target arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        public static object exemetod(object istanza, string nomeMetodo, object[] args)
        {
            object retvalue = null;
            Type t = istanza.GetType();
            // get the method.
            MethodInfo m = t.GetMethod(nomeMetodo, BindingFlags.Default);
            retvalue = t.InvokeMember(nomeMetodo,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod,
                        null, istanza, args);
            return retvalue;
        }
        #endregion
        #region copystream

        /// <summary>
        /// Copies between two late-bound Java-style streams. The buffer is sbyte because Java bytes
        /// are signed. read returns −1 at end of stream, which ends the loop. The output is flushed
        /// once at the end, and closing is left to the caller.
        /// </summary>
        public static void CopyStream(Object input, Object output)
        {
            sbyte[] buffer = new sbyte[200000];
            int len;
            while ((len = (int)(exemetod(input, "read", new object[] { buffer, 0, 200000 }))) > 0)
            {
                exemetod(output, "write", new object[] { buffer, 0, len });
            }
            exemetod(output, "flush", new object[] { });
        }



        #endregion

        #region downloadfile
        public void downloadfile(String nomefile)
        {
            // A failed download has already shown a message, so this simply returns without
            // creating a file.
            System.IO.MemoryStream str = creaStreamDaWeb(nomefile);
            if (str == null)
                return;
            // The file is saved under the same relative name in the current directory, and
            // FileMode.Create replaces any existing copy.
            using (System.IO.FileStream fs = System.IO.File.Open(nomefile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                str.WriteTo(fs);
                fs.Flush();
            }
        }
        #endregion

        #region decompressfile

        /// <summary>
        /// Unpacks a zipped scene: every entry ending in .x goes to outFile and other files go
        /// under TCache. The three J# runtime libraries are downloaded into the current directory
        /// first if missing, then late-bound, because the zip classes come from that runtime.
        /// </summary>
        private void decompressFile(string inFile, string outFile)
        {
            // ensure j# libraries are present

            if (!System.IO.File.Exists("vjslib.dll"))
            {
                frm_loading.setmessage("download vjslib");
                frm_loading.nomeScena = "Aggiornamento libreria in corso 0%";
                frm_loading.update(0);
                downloadfile("vjslib.dll");
                frm_loading.nomeScena = "Aggiornamento libreria in corso 100%";
                frm_loading.update(100);
            }
            if (!System.IO.File.Exists("vjscor.dll"))
            {
                frm_loading.setmessage("download vjscor");
                frm_loading.nomeScena = "Aggiornamento libreria in corso 0%";
                frm_loading.update(0);

                downloadfile("vjscor.dll");
                frm_loading.nomeScena = "Aggiornamento libreria in corso 100%";
                frm_loading.update(100);
            }
            if (!System.IO.File.Exists("vjsnativ.dll"))
            {
                frm_loading.setmessage("download vjsnativ");
                frm_loading.nomeScena = "Aggiornamento libreria in corso 0%";
                frm_loading.update(0);

                downloadfile("vjsnativ.dll");
                frm_loading.nomeScena = "Aggiornamento libreria in corso 100%";
                frm_loading.update(100);
            }


            //LATE BIND ALL CLASSES

            frm_loading.nomeScena = "late binding j# lib";
            frm_loading.update(0);

            // VJLate.bind must run before vjsInstance is used below.
            VJLate.bind();
            frm_loading.nomeScena = "done";
            frm_loading.update(100);
            frm_loading.setmessage("*");
            frm_loading.update(0);
            frm_loading.avanza();


            object input = null;
            try
            {
                input = VJLate.vjsInstance.CreateInstance("java.util.zip.ZipFile",
                    true, BindingFlags.CreateInstance, null, new object[] { inFile }, null, null);
                frm_loading.avanza();
            }
            catch (Exception)
            {
            }

            frm_loading.setmessage("***");
            frm_loading.update(0);
            frm_loading.avanza();

            if (!System.IO.Directory.Exists("TCache"))
                System.IO.Directory.CreateDirectory("TCache");
            // TCache and TCache\0 are created in advance because FileOutputStream does not create
            // folders. Entries in other subfolders need their folder to exist already.
            if (!System.IO.Directory.Exists("TCache\\0"))
                System.IO.Directory.CreateDirectory("TCache\\0");

            int i = 0;
            MethodInfo m_D = input.GetType().GetMethod("entries");
            // entries() returns a Java Enumeration, which is adapted so C# foreach can walk it.
            foreach (object entry in new EnumerationAdapter((EnumerationMethod)Delegate.CreateDelegate(typeof(EnumerationMethod), input, m_D)))
            {
                i++;
                if (!(bool)exemetod(entry, "isDirectory", null))
                {
                    // Every .x entry is written to the same outFile and each one truncates it, so
                    // with several .x entries the last one in the archive is the one kept.
                    if (((string)exemetod(entry, "getName", null)).EndsWith(".x"))
                    {

                        object dis = exemetod(input, "getInputStream", new object[] { entry });
                        object fileo = VJLate.vjsInstance.CreateInstance("java.io.FileOutputStream",
                            true, BindingFlags.CreateInstance, null, new object[] { outFile }, null, null);
                        try
                        {
                            CopyStream(dis, fileo);
                        }
                        finally
                        {
                            exemetod(fileo, "close", null);
                            exemetod(dis, "close", null);
                        }

                    }
                    else
                    {
                        string entryName = (string)exemetod(entry, "getName", null);
                        // Entries whose names would resolve outside TCache, such as ..\a.jpg, are
                        // skipped.
                        if (!isInsideFolder("TCache", entryName))
                            continue;
                        object disa = exemetod(input, "getInputStream", new object[] { entry });
                        object fileoa = null;
                        try
                        {
                            fileoa = VJLate.vjsInstance.CreateInstance("java.io.FileOutputStream",
                            true, BindingFlags.CreateInstance, null, new object[] { "TCache\\" + entryName }, null, null);
                            CopyStream(disa, fileoa);
                        }
                        finally
                        {
                            // fileoa can still be null if creating the output stream failed, so
                            // only the input stream is closed in that case.
                            if (fileoa != null)
                                exemetod(fileoa, "close", null);
                            exemetod(disa, "close", null);

                        }

                    }
                }

            }



        }
        #endregion

        /// <summary>
        /// Resolves both paths to full form and checks that the entry lies under the base folder.
        /// The root gets exactly one trailing separator, so a sibling such as TCache2\a.jpg does
        /// not count as inside TCache. The comparison ignores case, as Windows paths do.
        /// </summary>
        private static bool isInsideFolder(string baseFolder, string relative)
        {
            string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(baseFolder, relative));
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        #region
        /// <summary>
        /// Fills files in pairs starting at index 1, TCache\name then TCache\0\name, for each
        /// shared texture. Index 0 is left for the caller. With two textures it writes indices 1 to
        /// 4, so the array must hold 2 × count + 1 entries.
        /// </summary>
        public void saveTextures(ref string[] files)
        {
            int lin = 1;

            foreach (System.Collections.DictionaryEntry o in al.SharedTextures)
            {
                string source = "TCache\\" + o.Key;
                files[lin] = source;
                string source2 = "TCache\\0\\" + o.Key.ToString();
                lin = lin + 1;
                files[lin] = source2;
                lin = lin + 1;
            }
        }
        #endregion

        #region post scena
        /// <summary>
        /// Saves the current frame hierarchy as tmpo.x, zips it with the shared textures under a
        /// date-prefixed name and uploads the zip. Any failure, including a failed save, ends in
        /// the connection-error message.
        /// </summary>
        public void POST_SCENA()
        {
            try
            {
                zViewer.dFrame p = (zViewer.dFrame)ar.FrameHierarchy;
                // A scene that could not be saved is not uploaded: the catch below tells the user.
                if (!p.saveO("tmpo.x")) throw new System.IO.IOException("tmpo.x");
                //siccome worldName ha gia' uno zip devo cmq ricrearlo...
                int a = mondi.selectedWorld.worldName.LastIndexOf("\\");
                // worldName on the selected world is changed in place: first the folder part is
                // removed.
                mondi.selectedWorld.worldName = mondi.selectedWorld.worldName.Substring(a + 1);
                a = mondi.selectedWorld.worldName.LastIndexOf("-");
                if (a > -1)
                    mondi.selectedWorld.worldName = mondi.selectedWorld.worldName.Substring(a + 1 + 4);
                // The zip name is today's short date with slashes turned into dashes, followed by
                // the trimmed world name without its .xz or .x extension, plus .xz.
                String zipName = System.DateTime.Today.ToShortDateString().Replace("/", "-") + mondi.selectedWorld.worldName.Trim().Replace(".xz", "").Replace(".x", "") + ".xz";

                System.Windows.Forms.MessageBox.Show("Creo zip da uploadare in " + zipName);
                //zip della scena

                object zipFile = zViewerSample.ZipUtil.ZipUtils.CreateEmptyZipFile(zipName);


                // The size matches what saveTextures fills: one slot for the scene file plus two
                // per shared texture.
                string[] files2 = new string[al.SharedTextures.Count * 2 + 1];
                saveTextures(ref files2);

                files2[0] = "tmpo.x";
                try
                {
                    zipFile = zViewerSample.ZipUtil.ZipUtils.UpdateZipFile(zipFile, null, files2);
                    exemetod(zipFile, "close", null);
                }
                // if the zipfile is not empty we can fail to upload files
                catch (Exception)
                {
                }
                // The upload runs even when zipping failed above, and it posts to upload.cgi under
                // the media URL.
                WebUtil.UploadFile(getMediaURL() + "upload.cgi", zipName);


            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Errore di connessione durante l'upload della scena, riprovare");
            }
        }

        #endregion

        void caricaScena()
        {
            // Loads the scene with an identity transform and false for the second argument.
            caricaScena(Matrix.Identity, false);
        }
    }

}
