/*
 * Editing handlers for the viewer, spread across the scene, the frame hierarchy, info points,
 * categories and camera paths. One routine scans the top-level folders of C:/ and lays out a row
 * of textured boxes, one per folder. The frame editor is the largest part: cmdModifica_Click
 * builds the editor form f, mirrors the frame hierarchy into its tree, and wires handlers that
 * select, move, copy, clone, instance, delete, rename and export frames. Those handlers share
 * currentFrame, baseTransform and the enabled_xvchange flag, and they all assume f has already
 * been created. Path and keyframe handlers write through the web service and then reload
 * listaPercorsi, so the on-screen lists follow the server.
 */
namespace zViewerSample
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;
	
	using Microsoft.DirectX;
	using Microsoft.DirectX.Direct3D;
	using Microsoft.Samples.DirectX.UtilityToolkit;

	public partial class zViewer: IFrameworkCallback, IDeviceCreation
	{
        /// <summary>
        /// Rebuilds cartelle from scratch on every call, so boxes from earlier calls are no longer
        /// in the list. Each folder on C:/ becomes one box, and the boxes are placed in a row along
        /// X in the order GetDirectories returns them.
        /// </summary>
        public void createmyworld()
        {
            cartelle = new ArrayList();

            Vector3 posizione = new Vector3(0f, 0f, 0f);
            foreach (string s in System.IO.Directory.GetDirectories("C:/"))
            {
                System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(s);
                // Integer division turns bytes into whole kilobytes, so 5000 bytes gives 4.
                long dirsize = DirSize(dir) / 1024;
               string name = dir.Name;
                DirNumFiles(dir);

                // The first .jpg anywhere under the folder becomes the box texture. When none is
                // found, the single texture slot is left unset.
                cartella nuova = new cartella();
                string path = getImg(dir);
 
                nuova.meshTextures = new Texture[1];


                if (!path.Equals(""))
                   nuova.meshTextures[0] = TextureLoader.FromFile(sampleFramework.Device, path);

                nuova.nome = name;
                // Worked number: a folder of 200000 KB gives 200000 * 0.00005 = 10.
                nuova.numerofiles = (long)(dirsize * 0.00005f);
                nuova.size = (long)(dirsize * 0.0005f);
                nuova.size = 20;
                // Because size is a long, size / 2 is integer division before the float cast. With
                // size 20, the box is offset by (10, 10, 0) from the running position, and the
                // next line then advances that position by 20 for the next folder.
                nuova.posizione = posizione + new Vector3((float)(nuova.size / 2), (float)(nuova.size / 2), 0);
                nuova.tredifont = gf;
                nuova.color = Color.Green;
                nuova.scatola(sampleFramework.Device, effect);
                cartelle.Add(nuova);
                posizione += new Vector3((float)nuova.size, 0, 0);
            }
        }

        /// <summary>
        /// Recursive total of file lengths in bytes over the whole subtree. A directory the
        /// process cannot read counts as empty.
        /// </summary>
        public static long DirSize(System.IO.DirectoryInfo d)
        {
            
            long Size = 0;
            // Add file sizes.
            System.IO.FileInfo[] fis;
            // Only this folder's own unreadable listing is caught. The whole subtree then counts
            // as 0 bytes.
            try { fis = d.GetFiles(); } catch (UnauthorizedAccessException) { return 0; }
            foreach (System.IO.FileInfo fi in fis)
            {
                Size += fi.Length;
            }
            // Add subdirectory sizes.
            System.IO.DirectoryInfo[] dis = d.GetDirectories();
            foreach (System.IO.DirectoryInfo di in dis)
            {
                // Sizes add up recursively, so each level returns the total of its own files plus
                // every descendant's files.
                Size += DirSize(di);
            }
            return (Size);
        }

        /// <summary>
        /// Counts files the same way DirSize adds bytes: this folder's files plus a recursive count
        /// per subfolder. An unreadable folder counts as 0 files.
        /// </summary>
        public static long DirNumFiles(System.IO.DirectoryInfo d)
        {
            long Size = 0;
            // Count files.
            System.IO.FileInfo[] fis;
            try { fis = d.GetFiles(); } catch (UnauthorizedAccessException) { return 0; }
            foreach (System.IO.FileInfo fi in fis)
            {
                Size++;
            }
            // Add subdirectory counts.
            System.IO.DirectoryInfo[] dis = d.GetDirectories();
            foreach (System.IO.DirectoryInfo di in dis)
            {
                Size += DirNumFiles(di);
            }
            return (Size);
        }

        /// <summary>
        /// Searches depth first: files of this folder first, then each subfolder in order, and
        /// returns the first match. The extension comparison is exact and case-sensitive, so ".JPG"
        /// is not matched. An empty string means nothing was found; a folder the process cannot
        /// read is passed over.
        /// </summary>
        public static string getImg(System.IO.DirectoryInfo d)
        {
            System.IO.FileInfo[] fis;
            try { fis = d.GetFiles(); } catch (UnauthorizedAccessException) { return ""; }
            foreach (System.IO.FileInfo fi in fis)
            {
                if (fi.Extension.Equals(".jpg"))
                    return fi.FullName;
            }
            string s="";
            System.IO.DirectoryInfo[] dis = d.GetDirectories();
            foreach (System.IO.DirectoryInfo di in dis)
            {
                // Stops at the first subfolder that yields a match, so later subfolders are never
                // searched.
                s = getImg(di);
                if (!s.Equals(""))
                    return s;
            }

            // Reached only when no subfolder matched, or there were none. s is then the empty
            // string.
            return(s);
        }


        public void windowform_onMyWorld(object sender, EventArgs e)
        {
            createmyworld();
        }


        /// <summary>
        /// Opens Form2 in edit mode for the info point under currentInfo, together with the
        /// category names and colours. Show is modeless, so this returns at once, and changes are
        /// applied only when the form raises OnOk into frm_Edit_OnOk_IP.
        /// </summary>
        public void editInfoPoint()
        {
            global::zViewer.localhost.zInfoPoint m_ip = currentInfo.zInfo;

            Form2 f = new Form2();
            f.insert =false;
            f.listaCategorie = listaCategorie;
            f.coloriCategorie = coloriCategorie;
            f.Info = m_ip;
            f.OnOk +=new Form2.OnConfirmation(frm_Edit_OnOk_IP);
            f.Show();
        }

		/// <summary>
		/// Here the sender is the info point itself. The form opens in edit mode but without the
		/// category lists that editInfoPoint passes.
		/// </summary>
		private void ctlObjBrowserX1_onOpen(object sender, EventArgs e)
		{			
			global::zViewer.localhost.zInfoPoint m_ip = (global::zViewer.localhost.zInfoPoint) sender;
			
			Form2 f = new Form2();
			f.insert = false;
			f.Info = m_ip;
			f.OnOk +=new Form2.OnConfirmation(frm_Edit_OnOk_IP);
			f.Show();
		}

        private void ctlWeld1_onWeld(object sender, WeldEpsilons epsilons)
        {
            // weld reads the viewer's own epsilons and weights fields, so they are copied from the
            // sending control before the call.
            this.epsilons = ((ctlWeld)sender).epsilons;
            weights = ((ctlWeld)sender).weights;
            weld(((ctlWeld)sender).weldAction, ((ctlWeld)sender).simplifyAction, ((ctlWeld)sender).numvert);
        }

        /// <summary>
        /// Works on the mesh container of currentFrame, which must be a dFrame with a mesh. The
        /// container's origMesh is passed as the source, not the mesh currently shown.
        /// </summary>
        private void weld(bool weld, bool simplify, int numvert)
        {
            dFrame fr = ((dFrame)currentFrame);
            MeshContainerDerived containerwfi = fr.GetMeshContainer;
            MeshData md = containerwfi.MeshData;
            md.Mesh = (containerwfi.weld(containerwfi.origMesh, containerwfi.adj, epsilons, weights, sampleFramework.Device, weld, simplify, numvert));
            // MeshData is a struct, so the modified copy has to be written back to the container
            // for the new mesh to take effect.
            containerwfi.MeshData = md;

            if (finestraSemplifica != null)
                finestraSemplifica.Text = "orig: " + containerwfi.orignumber + " dest:" + containerwfi.destnumber + "orig: " + containerwfi.origFacenumber + " dest:" + containerwfi.destFacenumber;
        }




        private void cmdSimplifyWindow_Click(object sender, EventArgs e)
        {
            // The window is created once. While the field is non-null, later clicks reuse it, so
            // the settings and event handlers are attached only one time.
            if (finestraSemplifica == null)
            {
                finestraSemplifica = new frmSimplify();
                finestraSemplifica.Disposed += new EventHandler(finestraSemplifica_Disposed);
                finestraSemplifica.ctlWeld1.setEpsilons(epsilons);
                finestraSemplifica.ctlWeld1.setWeights(weights);
                finestraSemplifica.ctlWeld1.onWeld += new ctlWeld.onWeldHandler(ctlWeld1_onWeld);
            }
            finestraSemplifica.Show();
        }

        private void m_info_onChangePos(object sender, Vector3 pos)
        {
            // Copies the 3D cursor position into the selected info point's stored coordinates.
            selectedInfo.zInfo.x = curs.posizione.X;
            selectedInfo.zInfo.y = curs.posizione.Y;
            selectedInfo.zInfo.z = curs.posizione.Z;
        }


        private void cmdPDI_Click(object sender, EventArgs e)
        {
            InfoPointCreateOnCam();
        }

        /// <summary>
        /// Builds the category check list over the render area. At 100 pixels high with Top set to
        /// the back-buffer height minus 100, its bottom edge sits on the bottom of the view. Left
        /// follows the mouse X relative to the window.
        /// </summary>
        public void configuraLayers()
        {
            c = new Util.ctlCheck();
            c.Width = 135;
            c.Height = 100;

            System.Drawing.Color sfondo_col = System.Drawing.Color.FromArgb(sfondo);
            // sfondo is read as a packed ARGB colour, and its alpha is then forced to 255 so the
            // control is opaque.
            c.BackColor = System.Drawing.Color.FromArgb(255, sfondo_col);
            c.Top = sampleFramework.BackBufferSurfaceDescription.Height - 100;
            c.Left = Cursor.Position.X - windowform.Left;
            c.BringToFront();
            c.lista = listaCategorie;
            c.listaColori = coloriCategorie;
            c.onCambiamento += new Util.ctlCheck.gestoreCambiamento(c_onCambiamento);
            windowform.ctlzWorld2.Controls.Add(c);

        }

        private void cmdCat_Click(object sender, EventArgs e)
        {
            // Creates the control only the first time, while c is still null.
            if (c == null)
                configuraLayers();
        }


        private void c_onCambiamento(object o, bool valore)
        {
            // listaCategorie is keyed by the category object, and the check state is stored as its
            // value.
            listaCategorie[o] = valore;
        }

        private void caption_Click(object sender, EventArgs e)
        {
                InfoPointCreateOnCam();
        }

        private void cmdCreaPuntoN_GotFocus(object sender, EventArgs e)
        {
            // The button's selected look follows keyboard focus: on while focused, off when focus
            // leaves.
            windowform.cmdCreaPuntoN.selected = true;
        }

        private void cmdCreaPuntoN_LostFocus(object sender, EventArgs e)
        {
            windowform.cmdCreaPuntoN.selected = false;
        }

        /// <summary>
        /// Opens the frame editor for the current frame and does nothing when no frame is selected.
        /// Each click makes a new form and replaces the field f that every tree handler uses.
        /// </summary>
        private void cmdModifica_Click(object sender, EventArgs e)
        {
            if (currentFrame != null)
            {
                // The spinners are offsets applied on top of this captured matrix, not absolute
                // values.
                baseTransform = currentFrame.TransformationMatrix;

                f = new frmModifica();

                // ROOT has no Tag. Every node below it carries its dFrame in Tag.
                generaTreeFrames(f.frameTree.Nodes.Add("ROOT"), (dFrame)ar.FrameHierarchy);

                f.frameTree.AfterSelect += new TreeViewEventHandler(frameTree_AfterSelect);

                // Runs before the ValueChanged handlers are attached, so resetting the spinners
                // here cannot rewrite the frame's matrix.
                resetValues();
                f.ctlPosizione.X.Minimum = -10000;
                f.ctlPosizione.X.Maximum = 10000;
                f.ctlPosizione.X.Increment = 0.1m;

                f.ctlPosizione.Y.Minimum = -10000;
                f.ctlPosizione.Y.Maximum = 10000;
                f.ctlPosizione.Y.Increment = 0.1m;

                f.ctlPosizione.Z.Minimum = -10000;
                f.ctlPosizione.Z.Maximum = 10000;
                f.ctlPosizione.Z.Increment = 0.1m;


                f.frameTree.AllowDrop = true;
                f.frameTree.LabelEdit = false;
                f.frameTree.AfterLabelEdit += new NodeLabelEditEventHandler(frameTree_AfterLabelEdit);
                f.frameTree.Click += new EventHandler(frameTree_Click);
                f.frameTree.MouseDown += new MouseEventHandler(frameTree_MouseDown);
                f.frameTree.DoubleClick += new EventHandler(frameTree_DoubleClick);
                f.frameTree.KeyDown += new KeyEventHandler(frameTree_KeyDown);
                f.frameTree.ItemDrag += new ItemDragEventHandler(frameTree_ItemDrag);
                f.frameTree.DragEnter += new DragEventHandler(frameTree_DragEnter);
                f.frameTree.DragOver += new DragEventHandler(frameTree_DragOver);
                f.frameTree.DragDrop += new DragEventHandler(frameTree_DragDrop);

                f.cmdSalvaFrame.Click += new EventHandler(cmdSalvaFrame_Click);
                f.cmdExport.Click += new EventHandler(cmdExport_Click);

                // All nine spinners share one handler, because any change rebuilds the whole
                // matrix from all of them.
                f.ctlPosizione.X.ValueChanged += new EventHandler(X_ValueChanged);
                f.ctlPosizione.Y.ValueChanged += new EventHandler(X_ValueChanged);
                f.ctlPosizione.Z.ValueChanged += new EventHandler(X_ValueChanged);

                f.ctlScala.X.ValueChanged += new EventHandler(X_ValueChanged);
                f.ctlScala.Y.ValueChanged += new EventHandler(X_ValueChanged);
                f.ctlScala.Z.ValueChanged += new EventHandler(X_ValueChanged);

                f.ctlRotazione.X.ValueChanged += new EventHandler(X_ValueChanged);
                f.ctlRotazione.Y.ValueChanged += new EventHandler(X_ValueChanged);
                f.ctlRotazione.Z.ValueChanged += new EventHandler(X_ValueChanged);

                f.onDelete += new frmModifica.DeleteEventHandler(f_onDelete);
                f.onIstanziaOggetto += new frmModifica.IstanziaEventHandler(f_onIstanziaOggetto);
                f.onCopiaOggetto += new frmModifica.CopyEventHandler(f_onCopiaOggetto);
                f.onMostraOggetto += new frmModifica.MostraEventHandler(f_onMostraOggetto);
                f.onPasteOggetto += new frmModifica.PasteEventHandler(f_onPasteOggetto);
                f.onSelezionaOggetto += new frmModifica.SelectEventHandler(f_onSelezionaOggetto);
                f.Show();
            }
        }


        private void f_onSelezionaOggetto(object sender, EventArgs ev)
        {
            dFrame fr = (dFrame)f.frameTree.SelectedNode.Tag;
            Matrix m = fr.TransformationMatrix;
            // Shows the frame name with a "z" appended, and its local matrix serialized as text.
            f.txtNomeFrame.Text = fr.Name+"z";
            f.txtMatrix.Text = serializeMatrix(m);
        }

        private void f_onPasteOggetto(object sender, EventArgs ev)
        {
            // Pastes only while something is held in mem_Frame. The holder is cleared afterwards,
            // so each copy can be pasted once.
            if (mem_Frame != null)
            {
                dFrame fr = (dFrame)f.frameTree.SelectedNode.Tag;
                Matrix m = Matrix.Identity;
                // mem_Frame_Transform holds a world matrix. Multiplying by the inverse of the new
                // parent's world matrix gives the local matrix that keeps the frame in place. For
                // example, a stored world translation (8,0,0) under a parent at (5,0,0) gives a
                // local translation (3,0,0).
                getFrameTransformByFrame(fr, (dFrame)ar.FrameHierarchy, worldFix, out m);
                m.Invert();
                mem_Frame.TransformationMatrix = mem_Frame_Transform * m;
                dFrame.AppendChild(fr, mem_Frame);
                mem_Frame = null;
                mem_Frame_Transform = Matrix.Identity;
            }
        }

        /**** metodo per il refresh dell'albero dei frame ****/
        private void refreshTree()
        {
            // Clears and rebuilds the whole tree. baseTransform is recaptured, so the spinner
            // offsets now apply to the current matrix.
            baseTransform = currentFrame.TransformationMatrix;
            f.frameTree.Nodes.Clear();
            generaTreeFrames(f.frameTree.Nodes.Add("ROOT"), (dFrame)ar.FrameHierarchy);
        }

        public void generaTreeFrames(TreeNode tv, dFrame frame)
        {
            // A missing name is replaced on the frame itself, not just in the tree label.
            if (frame.Name == null)
                frame.Name = "null";
            // A frame whose name ends in "deleted" is left out of the tree together with all of
            // its children.
            if (frame.Name.EndsWith("deleted")) return;
            TreeNode tv2 = tv.Nodes.Add(frame.Name);
            tv2.Tag = frame;
            // The node for currentFrame becomes selected, so the tree opens on the frame being
            // edited.
            if (currentFrame.Equals(frame))
                f.frameTree.SelectedNode=tv2;
            // Visits the first child and then follows the sibling links, which adds the children
            // in hierarchy order under this frame's node.
            zViewer.dFrame next = (zViewer.dFrame)frame.FrameFirstChild;
            if (next != null)
                do
                {
                    generaTreeFrames(tv2, next);
                    next = (zViewer.dFrame)next.FrameSibling;
                }
                while (next != null);
        }

        private void X_ValueChanged(object sender, EventArgs e)
        {
            // The flag is cleared while a selection resets the spinners. Without it, resetValues
            // would fire this handler and rewrite the newly selected frame's matrix.
            if (enabled_xvchange)
            {
                global::Util.ctlScala x = f.ctlPosizione;
                Vector3 pos = new Vector3((float)x.X.Value, (float)x.Y.Value, (float)x.Z.Value);

                x = f.ctlScala;
                Vector3 scala = new Vector3((float)x.X.Value, (float)x.Y.Value, (float)x.Z.Value);

                x = f.ctlRotazione;
                Vector3 rot = new Vector3((float)x.X.Value, (float)x.Y.Value, (float)x.Z.Value);


                Matrix mt = Matrix.Translation(pos);
                Matrix ms = Matrix.Scaling(scala);
                // Angles are in radians. The X spinner is yaw, Y is pitch and Z is roll.
                Matrix mr = Matrix.RotationYawPitchRoll(rot.X, rot.Y, rot.Z);
                Matrix world;


                getFrameTransformByFrame((dFrame)currentFrame, (dFrame)ar.FrameHierarchy, worldFix, out world);

                // With row vectors, rotation applies first, then translation, then scale, then the
                // base matrix, so the scale also multiplies the offset. For example, position X =
                // 1 with scale X = 2 and no rotation moves the frame 2 units along base X.
                currentFrame.TransformationMatrix = mr * mt * ms * baseTransform;
                // Sends the frame's name and its new local matrix after every spinner change.
                sendFrameMovement(currentFrame.Name, currentFrame.TransformationMatrix);
            }
        }

        /// <summary>
        /// Sets the spinners to the identity values: position 0, scale 1, rotation 0. With these,
        /// X_ValueChanged gives back baseTransform unchanged. Each changed value raises
        /// ValueChanged, which is why callers clear enabled_xvchange first.
        /// </summary>
        public void resetValues()
        {
            if (f != null)
            {
                global::Util.ctlScala x = f.ctlPosizione;
                x.X.Value = 0;
                x.Y.Value = 0;
                x.Z.Value = 0;
                x = f.ctlScala;
                x.X.Value = 1;
                x.Y.Value = 1;
                x.Z.Value = 1;
                x = f.ctlRotazione;
                x.X.Value = 0;
                x.Y.Value = 0;
                x.Z.Value = 0;
            }
        }

        private void frameTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        private void frameTree_Click(object sender, EventArgs e)
        {

        }

        private void frameTree_DoubleClick(object sender, EventArgs e)
        {
            // Keeps the double-clicked node's frame in frameInMemoria and shows its name in the
            // form title after "fs:".
            frameInMemoria = (Frame)f.frameTree.SelectedNode.Tag;
            if (frameInMemoria.Name == null)
                frameInMemoria.Name = "NULL";
            f.Text = "fs:" + frameInMemoria.Name;
        }
        /// <summary>
        /// Shallow copy: the mesh container, boundaries, images, links and the children are shared
        /// with the source.
        /// </summary>
        public dFrame frameCopy(dFrame o)
        {
            dFrame tr = new dFrame();
            tr.Name = o.Name;
            tr.boundaries = o.boundaries;
            tr.cercato_informazioni = o.cercato_informazioni;
            tr.descrizione = o.descrizione;
            tr.hasInfo = o.hasInfo;
            tr.images = o.images;
            tr.links = o.links;
            tr.SIBLING = o.SIBLING;
            tr.Titolo = o.Titolo;
            tr.WorldId = o.WorldId;
            tr.MeshContainer = o.MeshContainer;
            tr.selected = o.selected;
            // The local matrix is copied as is. moveFrameNode and f_onMostraOggetto overwrite it
            // with a recomputed one.
            tr.TransformationMatrix = o.TransformationMatrix;
            tr.FrameFirstChild = o.FrameFirstChild;
            return tr;
        }

        private void frameTree_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click only moves the tree selection. It does not change the frame being
            // edited.
            if (e.Button.Equals(MouseButtons.Right))
            {
                f.frameTree.SelectedNode = f.frameTree.GetNodeAt(f.frameTree.PointToClient(Control.MousePosition));
                return;
            }
            // The flag stays off while the spinners are reset for the new frame, then is turned
            // back on at the end.
            enabled_xvchange = false;
            f.frameTree.SelectedNode = f.frameTree.GetNodeAt(f.frameTree.PointToClient(Control.MousePosition));

            if (f.frameTree.SelectedNode != null)
                if (f.frameTree.SelectedNode.Tag != null)
                {
                    currentFrame = (dFrame)f.frameTree.SelectedNode.Tag;
                    setFrameData();
                    ((dFrame)ar.FrameHierarchy).selected = false;
                    ((dFrame)currentFrame).selected = true;
                    // The newly selected frame's current matrix becomes the base that later
                    // spinner edits build on.
                    baseTransform = currentFrame.TransformationMatrix;
                    resetValues();
                }
            enabled_xvchange = true;
        }

        public void setFrameData()
        {
            if (f != null)
            {
                f.txtFrameName.Text = currentFrame.Name;
            }
        }

        private void frameTree_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void frameTree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // A left-button drag moves the node and a right-button drag copies it. DragDrop tells
            // the two apart by the resulting effect.
            if (e.Button == MouseButtons.Left)
                this.f.frameTree.DoDragDrop(e.Item, DragDropEffects.Move);
            else if (e.Button == MouseButtons.Right)
                this.f.frameTree.DoDragDrop(e.Item, DragDropEffects.Copy);
        }

        private void frameTree_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts whichever effect the drag offered, so both move and copy reach DragDrop.
            e.Effect = e.AllowedEffect;
        }

        private void frameTree_DragOver(object sender, DragEventArgs e)
        {
            // Drag coordinates are in screen space, so they are converted to tree client space
            // before hit-testing.
            Point mytreeview = new Point(e.X, e.Y);
            Point targetpoint = f.frameTree.PointToClient(mytreeview);
            f.frameTree.SelectedNode = f.frameTree.GetNodeAt(targetpoint);
        }


        /// <summary>
        /// Reparents by building a detached copy instead of moving the frame itself. The copy's
        /// local matrix is its old world matrix times the inverse of the new parent's world matrix,
        /// so the object stays where it was on screen. The original is then removed with CANCELLA,
        /// its children handed to the copy, and the node and the edited frame point to the copy.
        /// </summary>
        public void moveFrameNode(TreeNode dragged, TreeNode target)
        {
            dFrame p = (dFrame)target.Tag;
            dFrame toMove = (dFrame)dragged.Tag;
            dFrame d = frameCopy(toMove);
            Matrix m, s;
            getFrameTransformByFrame(p, (dFrame)ar.FrameHierarchy, worldFix, out m);
            getFrameTransformByFrame(toMove, (dFrame)ar.FrameHierarchy, worldFix, out s);
            Matrix Mfinal = m;
            Mfinal.Invert();
            // For example, a parent whose world matrix is translation (0,10,0) and a frame whose
            // world matrix is translation (4,10,0) give the copy a local translation of (4,0,0).
            d.TransformationMatrix = s * Mfinal;
            dFrame.AppendChild(p, d);
            toMove.CANCELLA();
            // The copy already shares the original's child links through frameCopy. Clearing them
            // on the removed original leaves the copy as their only parent.
            toMove.FrameFirstChild = null;
            dragged.Tag = d;
            // Keeps the editing baseline on the live copy, so spinner changes do not go to the
            // removed frame.
            if (currentFrame == toMove)
            {
                currentFrame = d;
                baseTransform = d.TransformationMatrix;
            }
            toMove = null;
        }

        /// <summary>
        /// Appends the dragged frame object itself under the target, keeping its local matrix. No
        /// new frame is made.
        /// </summary>
        public void copyFrameNode(TreeNode dragged, TreeNode target)
        {
            dFrame p = (dFrame)target.Tag;
            dFrame toMove = (dFrame)dragged.Tag;
            dFrame.AppendChild(p, toMove);
        }


        private void frameTree_DragDrop(object sender, DragEventArgs e)
        {
            Point mytreeview = new Point(e.X, e.Y);
            Point targetpoint = f.frameTree.PointToClient(mytreeview);
            TreeNode targetnode = f.frameTree.GetNodeAt(targetpoint);
            TreeNode draggednode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            // ROOT has no frame, and a frame cannot go under itself or its own children.
            if (targetnode == null || draggednode == null || targetnode.Tag == null || draggednode.Tag == null)
                return;
            // Walks from the target up through its ancestors. Meeting the dragged node there means
            // the drop would go onto itself or below itself.
            for (TreeNode n = targetnode; n != null; n = n.Parent)
                if (n == draggednode)
                    return;

            if (e.Effect == DragDropEffects.Move)
            {
                // The hierarchy is changed first, then the tree node is moved under the target to
                // match. The node's Tag now points to the copy.
                moveFrameNode(draggednode, targetnode);
                draggednode.Remove();
                targetnode.Nodes.Add(draggednode);
            }
            else if (e.Effect == DragDropEffects.Copy)
            {
                copyFrameNode(draggednode, targetnode);

                // Clone copies the node and its child nodes, and the new nodes keep the same Tag
                // frames.
                TreeNode n=(TreeNode)draggednode.Clone();

                targetnode.Nodes.Add(n);
            }
            targetnode.Expand();
        }

        /**** gestione dei percorsi ****/
        private void ctlPercorsi_onSelect(object sender, System.EventArgs e)
        {
            // Selecting a path resets playback to its first node.
            percorsoAttuale = (global::zViewer.localhost.zGT)sender;
            zViewerMain.currentFrame = 0;
            windowform.scrollAnim.Value = 0;

            // The scroll bar positions index the path nodes, so the highest position is the count
            // minus one; a path with no nodes has nothing to scroll through.
            windowform.scrollAnim.Maximum = Math.Max(percorsoAttuale.Nodi.Length - 1, 0);
            windowform.scrollAnim.Enabled = percorsoAttuale.Nodi.Length > 0;
        }
 
        private void ctlPercorsi_onOpen(object sender, System.EventArgs e)
        {
        }

        private void ctlPercorsi_onDelete(object sender, System.EventArgs e)
        {
        }

        private void ctlPercorsi_onShowClicked(object sender, bool show)
        {
            // Stores whether paths are drawn.
            showPercorsi = show;
        }

        
        /// <summary>
        /// Copies the three float components into doubles.
        /// </summary>
        public void Vector3toFloat(Vector3 orig, out double x, out double y, out double z)
        {
            x = orig.X;
            y = orig.Y;
            z = orig.Z;
        }

        /// <summary>
        /// Adds a keyframe at the current camera pose to the selected path and does nothing when no
        /// path is selected.
        /// </summary>
        private void nKFcaption_Click(object sender, EventArgs e)
        {
            if (percorsoAttuale != null)
            {

                global::zViewer.localhost.zGTNode newNode = new global::zViewer.localhost.zGTNode();

                newNode.Descrizione="nuovo";
                newNode.IdPercorso=percorsoAttuale.IdPercorso;
                // -1 in Next and Prev leaves the new node unlinked to any neighbour.
                newNode.Next=-1;
                newNode.Prev = -1;
                newNode.autolink = "";
                newNode.interrompibile = true;
                newNode.px = FPcamera.EyeLocation.X;
                newNode.py=FPcamera.EyeLocation.Y;
                newNode.pz=FPcamera.EyeLocation.Z;
                newNode.vx=FPcamera.LookAtPoint.X;
                newNode.vy=FPcamera.LookAtPoint.Y;
                newNode.vz=FPcamera.LookAtPoint.Z;
                // The full camera world matrix is stored as text alongside the eye and look-at
                // points.
                newNode.Matrix=serializeMatrix(FPcamera.cameraWorld);
                global::zViewer.localhost.Service1 ws = new global::zViewer.localhost.Service1();

                ws.newGTNode(newNode.IdPercorso, newNode.Descrizione, newNode.autolink, newNode.px, newNode.py, newNode.pz,
                    newNode.vx, newNode.vy, newNode.vz, newNode.Matrix, newNode.interrompibile, newNode.Next, newNode.Prev);

                listaPercorsi = null;
                // Reloads every path of the selected world so the local list includes the new
                // node.
                listaPercorsi = ws.getGT(Int32.Parse(mondi.selectedWorld.worldId.ToString()));
                ws.Dispose();
                ws = null;
                updateObjectTree();
                // Reselects the current path from the reloaded list by its id. This resizes the
                // scroll bar for the added node.
                foreach (global::zViewer.localhost.zGT gt in listaPercorsi)
                    if (gt.IdPercorso == percorsoAttuale.IdPercorso)
                        ctlPercorsi_onSelect(gt, EventArgs.Empty);
            }
        }

        private void eliminaKF_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The two dialogs are modal and shown one after the other: first the name, then the
        /// description. The path is created only when both are confirmed.
        /// </summary>
        private void nGT_Click(object sender, EventArgs e)
        {
            frmAsk nomePercorso = new frmAsk();
            frmAsk nomeDescrizione = new frmAsk();
            nomePercorso.password = false;
            nomeDescrizione.password = false;
            nomePercorso.ShowDialog();
            nomeDescrizione.ShowDialog();


            if (nomePercorso.ok && nomeDescrizione.ok)
                creaPercorso(nomePercorso.risposta, nomeDescrizione.risposta);
            nomePercorso.Close();
            nomeDescrizione.Close();
        }

        private void ctlPercorsi_onClickSelect(object sender, EventArgs e)
        {
            // Nothing runs the path here. It only sets the path, a start index of 0, and the
            // command string.
            percorsodaSeguire = (global::zViewer.localhost.zGT) sender;
            pstart = 0;
            command = "EseguiPercorso";



        }


        private void frameTree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            dFrame d = (dFrame)e.Node.Tag;
            // Renames the frame behind the edited node to the new label text.
            d.Name = e.Label;
        }

        private void f_onDelete(object sender, EventArgs ev)
        {
            dFrame fr = (dFrame)f.frameTree.SelectedNode.Tag;
            // The frame is removed with CANCELLA, and its tree node is removed with it.
            fr.CANCELLA();
            f.frameTree.SelectedNode.Remove();
            f.frameTree.Refresh();
            // Rebuilds the collision list from the hierarchy after the removal.
            getCollisions();
        }

        /// <summary>
        /// Makes new frames for the whole subtree while sharing each mesh container with the
        /// source. Every level gets "01" appended, so "door" with child "handle" becomes "door01"
        /// with "handle01".
        /// </summary>
        public dFrame CloneFrame(dFrame fr)
        {
            dFrame clone = new dFrame();


            clone.Name = fr.Name + "01";
            clone.TransformationMatrix = fr.TransformationMatrix;
            clone.MeshContainer = fr.MeshContainer;
            for (dFrame child = (dFrame)fr.FrameFirstChild; child != null; child = (dFrame)child.FrameSibling)
            {
                dFrame childclone = CloneFrame(child);
                Frame.AppendChild(clone, childclone);
            }
            return clone;
        }
        /// <summary>
        /// Builds the same new subtree as CloneFrame but attaches no mesh container. Each new frame
        /// instead records in instancedfrom the source frame it was made from.
        /// </summary>
        public dFrame InstanceFrame(dFrame fr)
        {
            dFrame clone = new dFrame();
            clone.Name = fr.Name + "01";
            clone.TransformationMatrix = fr.TransformationMatrix;
            clone.instancedfrom = fr;
            for (dFrame child = (dFrame)fr.FrameFirstChild; child != null; child = (dFrame)child.FrameSibling)
            {
                dFrame childclone = InstanceFrame(child);
                Frame.AppendChild(clone, childclone);
            }
            return clone;
        }

        private void f_onIstanziaOggetto(object sender, EventArgs ev)
        {
            dFrame fr = (dFrame)f.frameTree.SelectedNode.Tag;
            // The instance is added under the selected frame's own parent with the same local
            // matrix, so it appears in the same place as the original.
            dFrame newissimo = InstanceFrame(fr);

            dFrame parent = (dFrame)getFrameParent(ar.FrameHierarchy, fr);
            Frame.AppendChild(parent, newissimo);
        }

        /// <summary>
        /// Rebuilds the selected frame as a fresh copy under its own parent, with the local matrix
        /// recomputed from world matrices. The old frame is then removed with CANCELLA, its
        /// children handed to the copy, and the node and the edited frame point to the copy.
        /// </summary>
        private void f_onMostraOggetto(object sender, EventArgs ev)
        {
            dFrame fr = (dFrame)f.frameTree.SelectedNode.Tag;

            dFrame parent = (dFrame)getFrameParent(ar.FrameHierarchy, fr);

            dFrame originale = fr;
            dFrame newissimo = frameCopy(originale);
            Matrix m, s;
            getFrameTransformByFrame(parent, (dFrame)ar.FrameHierarchy, worldFix, out m);
            getFrameTransformByFrame(originale, (dFrame)ar.FrameHierarchy, worldFix, out s);
            Matrix Mfinal = m;
            Mfinal.Invert();
            // The parent does not change here, so the recomputed local matrix equals the original
            // one apart from rounding.
            newissimo.TransformationMatrix = s * Mfinal;
            Frame.AppendChild(parent, newissimo);

            dFrame toMove = originale;
            toMove.CANCELLA();
            toMove.FrameFirstChild = null;
            f.frameTree.SelectedNode.Tag = newissimo;
            if (currentFrame == toMove)
            {
                currentFrame = newissimo;
                baseTransform = newissimo.TransformationMatrix;
            }
            toMove = null;
        }

        public void getCollisions()
        {
            // Replaces the list and refills it by walking the hierarchy from the root.
            collisionFrames = new System.Collections.ArrayList();
            cercaColl((dFrame)ar.FrameHierarchy);
        }

        private void cmdSalvaFrame_Click(object sender, EventArgs e)
        {
            // The rename comes before refreshTree so the rebuilt tree shows the new name.
            currentFrame.Name = f.txtFrameName.Text.ToString();
            getCollisions();
            refreshTree();
        }

        private void cmdExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog fd = new SaveFileDialog();
            // A cancelled dialog exports nothing.
            if (fd.ShowDialog() != DialogResult.OK)
                return;
            string nomefileesportato = fd.FileName;

            dFrame exportasotto = (dFrame)currentFrame;
            // Exports the current frame through its saveO method.
            exportasotto.saveO(nomefileesportato);
        }

        private void matedit_onQualcosaCambia(object sender, EventArgs argomenti)
        {
            // Edits apply to the frame saved in savViewFrame, which becomes viewingFrame again.
            viewingFrame = savViewFrame;
            ExtendedMaterial[] materiali = ((dFrame)viewingFrame).GetMeshContainer.GetMaterials();
            // Only the material at index frameSubset is replaced. The others keep their current
            // values.
            materiali[frameSubset] = ((frmMaterial)sender).materiale;
            // The texture is loaded only when a file name is set. It comes from the TCache folder
            // relative to the working directory and fills both texture arrays. With no name, the
            // existing textures stay.
            if ((materiali[frameSubset].TextureFilename != null) && (materiali[frameSubset].TextureFilename != ""))
            {
                ((dFrame)viewingFrame).GetMeshContainer.meshTextures[frameSubset] = TextureLoader.FromFile(sampleFramework.Device, "TCache\\" + materiali[frameSubset].TextureFilename);
                ((dFrame)viewingFrame).GetMeshContainer.meshTexturesLo[frameSubset] = TextureLoader.FromFile(sampleFramework.Device, "TCache\\" + materiali[frameSubset].TextureFilename);

            }
            ((dFrame)viewingFrame).GetMeshContainer.SetMaterials(materiali);
        }


        public void creaPercorso(string nomepercorso, string descrizione)
        {
            global::zViewer.localhost.Service1 ws = new global::zViewer.localhost.Service1();

            // Creates the path record for the selected world, passing empty strings for the last
            // two fields.
            ws.newGT(Int32.Parse(mondi.selectedWorld.worldId), nomepercorso, descrizione, "", "");

            listaPercorsi = null;
            // Reloads the world's paths and refreshes the object tree so the new path appears.
            listaPercorsi = ws.getGT(Int32.Parse(mondi.selectedWorld.worldId.ToString()));
            ws.Dispose();
            ws = null;
            updateObjectTree();
        }

    }
}
