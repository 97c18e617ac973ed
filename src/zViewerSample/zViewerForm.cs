/*
 * Starts the viewer and handles its user actions by tying a DirectX sample framework to a WinForms
 * window, a materials tree, texture and UV editing, a peer-to-peer chat and a remote object-data
 * service. Main shows a splash screen and may exit early after two update checks. Otherwise it
 * builds the zViewer instance, registers that instance's device and input callbacks with the
 * Framework, hosts rendering in the window's ctlzWorld2 control and blocks in MainLoop. The
 * handlers share state kept on the class: mesh, material and texture arrays indexed by mesh and
 * then subset, currentSubset, the camera's key flags and the loaded frame hierarchy. Edits to
 * remote object data are followed by a fixed refresh message sent through the chat peer.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;
using Microsoft.Samples.DirectX.UtilityToolkit;
using System.IO;
using welneTro;
using zViewerSample.Finestre;
using System.Xml.Serialization;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Microsoft.DirectX.DirectPlay;
using System.Collections;
using System.Reflection;
using System.Text;
namespace zViewerSample
{
	public partial class zViewer : IFrameworkCallback,
		IDeviceCreation
	{
		protected bool contrcall = false;
		/// <summary>
		/// InizializzaMenu replaces this with the "Rendering" item it builds, so this initial
		/// instance only keeps the field non-null until then.
		/// </summary>
		protected MenuItem Rendering = new MenuItem();
		protected MenuItem lightingmodel = new MenuItem();
		protected MenuItem ToolsMenu = new MenuItem();
		protected MenuItem NetworkMenu = new MenuItem();

		[STAThread]
		private static int Main(string[] Args)
		{
            // Turns off WinForms' cross-thread checks for the whole process, so touching a control
            // from a thread that does not own it does not throw.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
			string aprifile = "";
			// The first command-line argument, if present, names the file to open. It is stored in
			// the static openfile and later passed to zViewerMain.
			if (Args.Length > 0)
			{
				aprifile = Args[0].ToString();
			}

			if (aprifile != "")
			{
				openfile = aprifile;
			}

			// Records the last startup stage reached. The outer catch appends it to the error
			// message to show how far startup got.
			string x = "inizio";
			try
			{
				using (var sampleFramework = new Framework())
				{
					Splash = new frmSplash();

					Splash.Show();
					Splash.Refresh();
                    // If either check returns true, the program exits with -1 before any sample
                    // exists. The using block still disposes the framework.
                    if (Utility.checkIfUpdateIsToDeploy())
                    {
                        return -1;
                    }
                    
                    if (Utility.checkNewVersion())
                    {
                        return -1;
                    }
					// Create our sample which are overriders of the 
					// framework's base class
					sample = new zViewer(sampleFramework);

					// Then assign our callback functions.  These will be called
					// by the framework during initialization and rendering.
					// Remember that these assignments are using delegates.  To
					// call your own functions from within the framework, simply
					// assign your own function to the event.  Make sure you
					// follow the function prototype which is defined in the 
					// delegate declaration.

					sampleFramework.Disposing += new EventHandler(sample.OnDestroyDevice);
					// These handlers are attached before Initialize and CreateDevice, so the
					// sample receives the creation and reset events those calls raise.
					sampleFramework.DeviceLost += new EventHandler(sample.OnLostDevice);
					sampleFramework.DeviceCreated += new DeviceEventHandler(sample.OnCreateDevice);
					sampleFramework.DeviceReset += new DeviceEventHandler(sample.OnResetDevice);


					// Framework callbacks
					sampleFramework.SetKeyboardCallback(new KeyboardCallback(sample.OnKeyEvent));
					sampleFramework.SetWndProcCallback(new WndProcCallback(sample.OnMsgProc));
					sampleFramework.SetMouseCallback(new MouseCallback(sample.OnMouseProc));
					sampleFramework.SetCallbackInterface(sample);

					try
					{
						// Show the cursor and clip it when in full screen
						sampleFramework.SetCursorSettings(true, true);

						// This function is added by the sample to do initializations
						// apart from the one done by framework.
						sample.InitializeApplication();

						// The loading form serves as a status display during startup: each stage
						// sets nomeScena and calls update(0).
						frm_loading.max = 10000;
						frm_loading.nomeScena = "Inizializzazione";

						// The splash is closed before the loading form is shown, so the two
						// windows never appear together.
						Splash.Hide();
						Splash.Close();

						frm_loading.Show();
						frm_loading.Refresh();
						sampleFramework.Initialize(true, true, true); // Parse the command line and show msgboxes

						frm_loading.nomeScena = "dbg";
						frm_loading.update(0);

						Assembly thisExe;
						thisExe = Assembly.GetExecutingAssembly();

						frm_loading.nomeScena = "dbg2";
						frm_loading.update(0);
                        
						x = "thisexe";
						frm_loading.nomeScena = "Creazione zViewerMain";
						frm_loading.update(0);
						sample.windowform = new zViewerSample.zViewerMain();
						sample.windowform.aprifile = aprifile;
						frm_loading.nomeScena = "Creazione zViewerMain effettuata";
						frm_loading.update(0);
						// Both the custom lowercase events and the standard KeyDown/KeyUp events
						// are wired. Each pair sets the same FPcamera.keys entries, so a key
						// reported by both sources only writes the same flag twice.
						sample.windowform.keydown += new zViewerMain.keypresshandler(sample.windowform_keydown);
						sample.windowform.keyup += new zViewerMain.keypresshandler(sample.windowform_keyup);
						sample.windowform.KeyUp += new KeyEventHandler(sample.windowform_KeyUp);
						sample.windowform.KeyDown += new KeyEventHandler(sample.windowform_KeyDown);
						sample.windowform.onMyWorld += new EventHandler(sample.windowform_onMyWorld);
						x = "events";
						x = "naviga";
						// The default size is taken from ctlzWorld2 so the framework's starting
						// size matches the control it renders into. The next call uses that same
						// control for all three window roles.
						Framework.DefaultStartingSize = new System.Drawing.Size(sample.windowform.ctlzWorld2.Width, sample.windowform.ctlzWorld2.Height);
						sampleFramework.SetWinformWindow(sample.windowform.ctlzWorld2, sample.windowform.ctlzWorld2, sample.windowform.ctlzWorld2);
						frm_loading.nomeScena = "Impostazione Finestra Visualizzazione";
						frm_loading.update(0);

						x = "winformw";
						frm_loading.nomeScena = "Creazione Device 3D";
						frm_loading.update(0);
						// Creates the device on adapter 0, windowed, sized to ctlzWorld2.
						sampleFramework.CreateDevice(0, true, sample.windowform.ctlzWorld2.Width, sample.windowform.ctlzWorld2.Height, sample);
						frm_loading.nomeScena = "DeviceCreato";
						frm_loading.update(0);

						x = "createdev";

						// This call will not return until the window is closed.
						sampleFramework.MainLoop();
					}
					catch
					{
						// Perhaps log the abnormal termination at this point
						return (sampleFramework.ExitCode == 0) ? 1 : sampleFramework.ExitCode;
					}
					finally
					{
						// Most objects are cleaned up via the Disposing events.
					}

					// Return an exit code to the OS to test for test automation
					return sampleFramework.ExitCode;
				}
			}
			catch (Exception ex)
			{
				// Any exception escaping startup ends here. Its message is shown together with the
				// last stage stored in x, and the program exits with -1.
				System.Windows.Forms.MessageBox.Show("Errorrrre:" + ex.Message + "dopo:" + x);
				return -1;
			}
		}

		/// <summary>
		/// Returns the named manifest resource stream from this assembly, or null when no resource
		/// has that name. The caller owns the stream and must dispose it.
		/// </summary>
		public Stream loadResource(string nome)
		{
			Assembly thisExe;
			thisExe = Assembly.GetExecutingAssembly();
			return thisExe.GetManifestResourceStream(nome);
		}
		/// <summary>
		/// Initialize the app menu
		/// </summary>
		public void InizializzaMenu(Framework sampleFramework)
		{
			// Builds an "Opzioni" menu holding a "Rendering" item, plus an empty "Profilo" menu,
			// and gives the whole menu to the framework. No click handler is attached here.
			MainMenu mainMenu = new MainMenu();
			MenuItem subMenu = mainMenu.MenuItems.Add("Opzioni");

			MenuItem menuUser = mainMenu.MenuItems.Add("Profilo");

			Rendering = subMenu.MenuItems.Add("Rendering");




			sampleFramework.main_menu = mainMenu;
		}

		private void cmdExtentObj_Click(object sender, EventArgs e)
		{
			setCamExtenttoObject(0);
		}

		private void cmdSetRotationMode_Click(object sender, EventArgs e)
		{
			// Toggles explore mode and then re-frames the camera on object 0, so the new mode
			// starts from a fitted view.
			explore = !explore;
			setCamExtenttoObject(0);
		}

		private void bt_Click(object sender, EventArgs e)
		{
			// Writes mesh 0 with its material set to od1.FileName as a binary X file, passing no
			// adjacency data.
			myMesh[0].Save(od1.FileName, null, materials[0], XFileFormat.Binary);
		}

		private void TxtTexture_Changed(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Changes the texture coordinates of one subset of a mesh in place. It locks the whole
		/// vertex buffer, treats the memory as D3DVERTEX records and applies the operation only to
		/// vertices VertexStart through VertexStart+VertexCount-1 of subset currentSubset. The
		/// vertex format must match D3DVERTEX's layout. For example, with multiply and 1.1, tu 0.5
		/// becomes 0.55, and divide with 1.1 returns it to 0.5.
		/// </summary>
		private void performTextureOperation(
			int meshid,
			double uFactor,
			double vFactor,
			toptype type)
		{
			VertexBuffer vb = myMesh[meshid].VertexBuffer;
			IndexBuffer ib = myMesh[meshid].IndexBuffer;
			// currentSubset indexes the attribute table, so it must be below the mesh's subset
			// count or this throws.
			AttributeRange parms = myMesh[meshid].GetAttributeTable()[currentSubset];
			unsafe
			{
				GraphicsStream data = vb.Lock(0, 0, 0);

				D3DVERTEX* VBAddr = (D3DVERTEX*)data.InternalDataPointer;

				// The end bound is exclusive. With VertexStart 100 and VertexCount 4, vertices 100
				// to 103 are changed.
				for (int i = parms.VertexStart; i < (parms.VertexCount + parms.VertexStart); ++i)
				{
					switch (type)
					{
						case toptype.add:
							VBAddr[i].tu += (float)uFactor;
							VBAddr[i].tv += (float)vFactor;
							break;
						case toptype.subtract:
							VBAddr[i].tu -= (float)uFactor;
							VBAddr[i].tv -= (float)vFactor;
							break;
						case toptype.multiply:
							VBAddr[i].tu *= (float)uFactor;
							VBAddr[i].tv *= (float)vFactor;
							break;
						case toptype.divide:
							// The callers in this file pass only 1.1 or 1.0 to divide, never zero.
							VBAddr[i].tu /= (float)uFactor;
							VBAddr[i].tv /= (float)vFactor;
							break;
					}

				}


			}	//unsafe

			// Unlocking commits the edited coordinates; the buffer cannot be drawn while it stays
			// locked.
			vb.Unlock();
		}

		private void cmdCambiaTexture_Click(object sender, EventArgs e)
		{
			// A new dialog is made on each click. The texture is loaded by the FileOk handler,
			// which runs before ShowDialog returns.
			odT = new OpenFileDialog();
			odT.DefaultExt = "dds";
            odT.InitialDirectory = "c:\\dxsdk\\samples\\media";
			odT.FileOk += odT_FileOk;

			odT.ShowDialog();
		}

		/// <summary>
		/// Replaces subset currentSubset's texture on mesh 0. locktextures is set before the swap
		/// and cleared only when a texture was created. On a null result or an exception it stays
		/// true. The material's file name is updated before the load is tried, so it holds the new
		/// name even if loading fails.
		/// </summary>
		private void odT_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			locktextures = true;
			materials[0][currentSubset].TextureFilename = odT.FileName;
			try
			{

				Texture newtexture = ResourceCache.GetGlobalInstance().CreateTextureFromFile(sampleFramework.Device, odT.FileName);
				if (newtexture != null)
				{
					meshTextures[0][currentSubset] = newtexture;
					locktextures = false;
				}
			}
			catch (Exception ex)
			{
				locktextures = true;
			}
		}

		private void bTextScalePlus_Click(object sender, EventArgs e)
		{
			// Scales U and V by 1.1. The minus button divides by 1.1, so pressing plus and then
			// minus restores the coordinates up to float rounding.
			performTextureOperation(0, 1.1, 1.1, toptype.multiply); 
		}

		private void bTextScaleMinus_Click(object sender, EventArgs e)
		{
			performTextureOperation(0, 1.1, 1.1, toptype.divide); 
		}

		private void bTextUPlus_Click(object sender, EventArgs e)
		{
			// Shifts U by 1.1. Adding 0 leaves V unchanged.
			performTextureOperation(0, 1.1, 0, toptype.add); 
		}

		private void bTextUMinus_Click(object sender, EventArgs e)
		{
			performTextureOperation(0, 1.1, 0, toptype.subtract); 
		}

		private void bTextVPlus_Click(object sender, EventArgs e)
		{
			performTextureOperation(0, 0, 1.1, toptype.add); 
		}

		private void bTextVMinus_Click(object sender, EventArgs e)
		{
			performTextureOperation(0, 0, 1.1, toptype.subtract); 
		}

		private void bTextUScalePlus_Click(object sender, EventArgs e)
		{
			// Multiplying V by 1.0 leaves it unchanged, so only U is scaled.
			performTextureOperation(0, 1.1, 1.0, toptype.multiply); 
		}

		private void bTextUScaleMinus_Click(object sender, EventArgs e)
		{
			performTextureOperation(0, 1.1, 1.0, toptype.divide); 
		}

		private void bTextVScalePlus_Click(object sender, EventArgs e)
		{
			performTextureOperation(0, 1.0, 1.1, toptype.multiply); 
		}

		private void bTextVScaleMinus_Click(object sender, EventArgs e)
		{
			performTextureOperation(0, 1.0, 1.1, toptype.divide); 
		}

		private void Specular_Changed(object sender, EventArgs e)
		{
		}

		private void vFactor_Changed(object sender, EventArgs e)
		{
			try
			{
				// Text that is not an integer resets the multiplier to 1. The slider handler
				// writes the same field, so whichever changed last wins.
				FPcamera.vMult = int.Parse(vFactor.Text);
			}
			catch (Exception eee)
			{
				FPcamera.vMult = 1;
			}
		}

		private void cmdRicaricaFX_Click(object sender, EventArgs e)
		{
			// The string returned here is passed to Effect.FromFile as its file argument.
			string fxcode = Utility.loadFilefromweb("zViewer.fx", 0).ToString();
			ShaderFlags flags;
			flags = 0;

			// The old effect is kept until the new one exists. If FromFile throws, the effect
			// field still holds the old effect, which is not disposed.
			Effect effecttmp = effect;
			effect = Effect.FromFile(sampleFramework.Device, fxcode, null, null, flags, null);
			effecttmp.Dispose();

		}
		private void sendmessagetochat(string messaggio)
		{
			// Sends only non-null, non-empty text, and only while the chat is connected. The
			// packet holds ChatMessageId followed by the text's bytes in the system default
			// encoding.
			if (messaggio!=null && !(messaggio).Equals("") && isChatConnected){

				
				// The byte count uses the same encoding as GetBytes below, so the array is exactly
				// large enough.
				int size = Encoding.Default.GetByteCount(messaggio);
			
			NetworkPacket p = new NetworkPacket();
			byte[] messaggioserializzato = new byte[size];
				p.Write(ChatMessageId);
				Encoding.Default.GetBytes(messaggio, 0, messaggio.Length, messaggioserializzato, 0);
				p.Write(messaggioserializzato);
				
			// Guaranteed delivery asks DirectPlay to resend until the message arrives.
			peerObject.SendTo(0, p, 0, SendFlags.Guaranteed);

			
			}

		}
		private void txtChatMessageBox_Enter(object sender, EventArgs e)
		{

			// The box is cleared after sending, so the same text is not sent twice.
			sendmessagetochat(txtChatMessageBox.Text);
			txtChatMessageBox.Text = "";
		}

		public void Rendering_Click(object sender, EventArgs e)
		{

			mondi.Show();
			mondi.BringToFront();
		}
		private void zViewer_Transfer(object sender, TransferEventArgs e)
		{
			// Transfer progress is forwarded only while the loading form exists and is visible.
			if (frm_loading != null && frm_loading.Visible==true)
				frm_loading.update(e.byteTrasferiti);

		}

		private static void w_Move(object sender, EventArgs e)
		{
			System.Windows.Forms.MessageBox.Show("moved");
		}

		private void vFactorSlider_ValueChanged(object sender, EventArgs e)
		{
			int val=vFactorSlider.Value;
			FPcamera.vMult = val;
		}


		private void dd_referenceCambiato(object sender, LoadXF.RefCambiatoArgs e)
		{
			// The cast keeps the low 8 bits of the new reference, so 300 becomes 44.
			byte referenceAlfa = (byte)e.nuovoReference;
			if (referenceAlfa >= 0 && referenceAlfa <= 255)
				refalfa = referenceAlfa;
		}

		private void myTree_OnTriangleOp(object sender, int tri)
		{
			if (frm_loading.Visible)
			{
				// The maximum is reset on every callback to the tree's current triangle-set count,
				// so progress is measured against the set being processed.
				frm_loading.max = myTree.currentTriangleSetNumber;
				frm_loading.Octree_update(tri);
			}
		}
		/// <summary>
		/// Rebuilds the materials tree with one "X File" node per loaded mesh. Each node has one
		/// child per material, shown with a texture thumbnail or a blank placeholder icon. A
		/// child's index under its mesh node equals its material index, which dd_matSelected relies
		/// on.
		/// </summary>
		private void setTree()
		{
			dd.treeMaterials.Nodes.Clear();

			if (meshcaricate > 0)
			{
				for (int m = 0; m < meshcaricate; m++)
				{
					string nome = "X File";
					TreeNode xname = new TreeNode(nome);
					xname.Expand();
					dd.treeMaterials.Nodes.Add(xname);
					// One ImageList for all the meshes, so every node's icon index stays valid.
					if (m == 0)
						dd.treeMaterials.ImageList = new ImageList();
					dd.treeMaterials.ImageList.ImageSize = new System.Drawing.Size(15, 15);
					dd.treeMaterials.ImageList.ColorDepth = ColorDepth.Depth24Bit;
					// A blank 50x50 bitmap, added once per mesh, serves as the icon for materials
					// without a texture.
					System.Drawing.Image free = new System.Drawing.Bitmap(50, 50);


					int iconindex = dd.treeMaterials.ImageList.Images.Add(free, System.Drawing.Color.FromArgb(255, 255, 255));
					for (int i = 0; i < nmat[m]; i++)
					{
						int texturesiconindex;

						// Each textured material adds its own thumbnail to the image list.
						// Untextured materials share the mesh's placeholder index.
						if (meshTextures[m][i] != null)
							texturesiconindex = dd.treeMaterials.ImageList.Images.Add(TextureToImage(meshTextures[m][i]), System.Drawing.Color.White);
						else
							texturesiconindex = iconindex;

						string nomemat = meshTexturesNames[m][i];
						TreeNode mato = new TreeNode(nomemat, texturesiconindex, texturesiconindex);
						xname.Nodes.Add(mato);


					}
					dd.treeMaterials.Scrollable=true;
				}
			}

		}
		/// <summary>
		/// Copies the viewer's lighting, filtering, camera range and alpha reference values into
		/// dd, with the camera range converted to strings. dd_smthngChanged copies most of them
		/// back.
		/// </summary>
		private void dd_setfromthis()
		{
			dd.lightType = lightType;
			dd.minFilter = minFilter;
			dd.magFilter = magFilter;
			dd.mipFilter = mipFilter;
			dd.MaxMipLevel = MaxMipLevel;
			dd.MipMapLevelOfDetailBias = MipMapLevelOfDetailBias;
			dd.Attenuation0 = Attenuation0;
			dd.Attenuation1 = Attenuation1;
			dd.Attenuation2 = Attenuation2;
			dd.camzStart = camzStart.ToString();
			dd.camzEnd = camzEnd.ToString();
			dd.txtRefAlfa.Text = refalfa.ToString();
			dd.materials = materials[0];
		}
		/// <summary>
		/// Reads the settings back from dd. The specular sharpness divisor and resolution
		/// multiplier come from static LoadXF members.
		/// </summary>
		private void dd_smthngChanged(object sender, EventArgs ee)
		{

			lightType =dd.lightType;
			minFilter = dd.minFilter;
			magFilter = dd.magFilter;
			mipFilter = dd.mipFilter;
			MaxMipLevel = dd.MaxMipLevel;
			MipMapLevelOfDetailBias = dd.MipMapLevelOfDetailBias;
			Attenuation0 = dd.Attenuation0;
			Attenuation1 = dd.Attenuation1;
			Attenuation2 = dd.Attenuation2;
			LightDiffuse = dd.LightDiffuse;
			LightRange = dd.LightRange;
			LightSpecular = dd.LightSpecular;
			LightSpecularSharpnessDiv = LoadXF.LightSharpnessDiv;

			// The resolution is changed only when the multiplier differs from resmult, so other
			// setting edits do not trigger a resolution change.
			if (LoadXF.MoltiplicatoreRisoluzione != resmult)
			{
				resmult = LoadXF.MoltiplicatoreRisoluzione;
				cambiarisoluzione();
			}
		}

		public void cambiarisoluzione()
		{

			sampleFramework.ChangeResolution();
		}

		private void dd_matSelected(object sender, TreeViewEventArgs e)
		{
			dd.imgData.Text="";
			// The node's parent is its mesh's "X File" node; the panel's colours act on that mesh.
			int m = e.Node.Parent.Index;
			dd.materials = materials[m];
			
			// The texture is saved to a BMP stream so a System.Drawing image can be built from it
			// for the size readout and preview.
			if (meshTextures[m][e.Node.Index] != null)
			{
				GraphicsStream gss = TextureLoader.SaveToStream(ImageFileFormat.Bmp, meshTextures[m][e.Node.Index]);
				System.Drawing.Image img = System.Drawing.Image.FromStream(gss);
				dd.imgData.Text += "width:" + img.Width + "\r\n";
				dd.imgData.Text += "height:" + img.Height + "\r\n";
				dd.imgData.Text += "nome:" + meshTexturesNames[m][e.Node.Index] + "\r\n";

				dd.TexturePreview.Image = img;
			}

			dd.imgData.Text+= "Diffuse:" + materials[m][e.Node.Index].Material3D.Diffuse.ToString() + "\r\n";
			dd.imgData.Text += "Specular:" + materials[m][e.Node.Index].Material3D.Specular.ToString() + "\r\n";
			dd.imgData.Text += "SpecSharp:" + materials[m][e.Node.Index].Material3D.SpecularSharpness.ToString() + "\r\n";
			dd.imgData.Text += "Emissive:" + materials[m][e.Node.Index].Material3D.Emissive.ToString();
			
			// The colour buttons show the material's current diffuse, specular and emissive
			// colours.
			dd.btDiffuse.BackColor = materials[m][e.Node.Index].Material3D.Diffuse;
			dd.btSpecular.BackColor = materials[m][e.Node.Index].Material3D.Specular;
			dd.btEmissive.BackColor = materials[m][e.Node.Index].Material3D.Emissive;
		}
		private void dd_matChanged(object sender, int numeromateriale)
		{
			// Material is a struct, so the copy is changed and then assigned back to Material3D;
			// changing the copy alone would not reach the stored material. Only the diffuse colour
			// is taken from the button.
			Material mat = dd.materials[numeromateriale].Material3D;

			mat.Diffuse = dd.btDiffuse.BackColor;
			dd.materials[numeromateriale].Material3D = mat;
			dd_visible=true;
			dd.Show();
			dd.Show();
			dd.BringToFront();
		}

		private void windowform_onResizeH(object sender, EventArgs e)
		{
			// After a resize, the framework checks whether the device needs to change size.
			sampleFramework.HandlePossibleSizeChange();
		}

		private void windowform_onResizing(object sender, EventArgs e)
		{
			// Pauses both time and rendering while the window is being resized.
			sampleFramework.Pause(true, true);
		}

		private void windowform_onSendText(object sender, EventArgs e)
		{
			sendmessagetochat(windowform.rtfSend.Text);
			windowform.rtfSend.Text = "";
		}
		/// <summary>
		/// Only records the fly-to request and its target; this method does not move the camera.
		/// </summary>
		public void flyTo(Vector3 PosTo)
		{
			command = "flyto";
			posTo = PosTo;
		}
		private void ctlObjBrowserX1_onSelect(object sender, EventArgs e)
		{ //quando l'utente seleziona l'InfoPoint
			// The sender is the selected info point itself, and its coordinates become the fly-to
			// target.
			global::zViewer.localhost.zInfoPoint i = ((global::zViewer.localhost.zInfoPoint)sender);
			Vector3 PosTo = new Vector3(i.x, i.y, i.z);
			flyTo(PosTo);
		}
		private void al_meshFound(object sender, EventArgs e)
		{
			// Only the first mesh reported is kept; later ones are ignored.
			if (collMesh == null)
			{
				collMesh = (Mesh)(sender);

			}
		}
		private void al_onTrace(object sender, EventArgs e)
		{
			Console.WriteLine(al.log);
		}
		/// <summary>
		/// Rescales and offsets the UVs of subset frameSubset in the viewing frame's mesh. The
		/// vertices are read, each one passes through deformTexture, and the same range is written
		/// back. A field that does not parse keeps its default: scale 1, offset 0.
		/// </summary>
		private void cmdUVUpdate_Click(object sender, EventArgs e)
		{
			#region subsetmesh
			AttributeRange[] attrTable = viewingFrame.MeshContainer.MeshData.Mesh.GetAttributeTable();
			AttributeRange subset = attrTable[frameSubset];
			D3DVERTEX_TAN[] vt = Octree.getVertexArray(viewingFrame.MeshContainer.MeshData.Mesh, subset.VertexStart, (subset.VertexStart + subset.VertexCount));
			#endregion
			float ui = 1, vi = 1;
			float ouo = 0, ovo = 0;
			try
			{
				ui = float.Parse(dd.txtU.Text);
			}
			catch (Exception ed)
			{
			}
			try
			{
				vi = float.Parse(dd.txtV.Text);
			}
			catch (Exception ed)
			{
			}
			try
			{
				ouo = float.Parse(dd.txtUOFFSET.Text);
			}
			catch (Exception ed)
			{
			}
			try
			{
				ovo = float.Parse(dd.txtVOFFSET.Text);
			}
			catch (Exception ed)
			{
			}
			for (int i = 0; i < vt.Length; i++)
			{
				vt[i] = deformTexture(ui, vi, ouo, ovo, vt[i]);

			}

			Octree.updateSubsetVertex(vt, viewingFrame.MeshContainer.MeshData.Mesh, subset.VertexStart, (subset.VertexStart + subset.VertexCount));
		}

		public void notificaNuoviDati()
		{
			// Sends a fixed refresh marker through the chat channel so connected peers are
			// notified of new data.
			sendmessagetochat("<DIO>refresh</DIO>");
		}
		private void frm_Edit_OnOk(object sender, EventArgs e)
		{
			global::zViewer.localhost.Service1 gdb = new global::zViewer.localhost.Service1();
			// Reloads the object list for the selected world. int.Parse throws if worldId is not
			// numeric.
			listaObjectInfo = gdb.getObjectDataList(int.Parse(mondi.selectedWorld.worldId));

			impostaVisibility();
			sendmessagetochat("<DIO>refresh</DIO>");
		}

		private void frm_Edit_OnOk_IP(object sender, EventArgs e)
		{
			InfoPointAggiorna();
			sendmessagetochat("<DIO>refresh</DIO>");
		}

		/// <summary>
		/// The handler is static, so it reaches the window through the sender, which must be the
		/// zViewer instance.
		/// </summary>
		private static void windowform_MouseUp(object sender, MouseEventArgs e)
		{
			((zViewer)sender).windowform.zViewerMain_MouseUp(sender,e);
			
		}

		/// <summary>
		/// Serialises a frame and all its descendants as nested tags, recursing on each child.
		/// Frame A with children B and C gives
		/// &lt;FRAME&gt;A&lt;CHILDS&gt;&lt;FRAME&gt;B&lt;CHILDS&gt;&lt;/CHILDS&gt;&lt;/FRAME&gt;&lt;FRAME&gt;C&lt;CHILDS&gt;&lt;/CHILDS&gt;&lt;/FRAME&gt;&lt;/CHILDS&gt;&lt;/FRAME&gt;.
		/// </summary>
		public string getFrameNode(Microsoft.DirectX.Direct3D.Frame f)
		{
			string tosend = "<FRAME>";
			tosend += f.Name;
			tosend += "<CHILDS>";
			if (f.FrameFirstChild != null)
			{
				Microsoft.DirectX.Direct3D.Frame thisf = f.FrameFirstChild;
				do
				{
					tosend += getFrameNode(thisf);
					thisf = thisf.FrameSibling;
				} while (thisf != null);
			}
			tosend += "</CHILDS>";
			tosend += "</FRAME>";
			return tosend;
		}
		/// <summary>
		/// Concatenates the serialised trees of every top-level frame, following sibling links. It
		/// returns an empty string when no hierarchy is loaded.
		/// </summary>
		public string getFrameHierarchy()
		{
			string tosend = "";
			if (ar.FrameHierarchy != null)
			{
				Microsoft.DirectX.Direct3D.Frame f = ar.FrameHierarchy;
				do
				{
					tosend += getFrameNode(f);
					f = f.FrameSibling;
				} while (f != null);
			}
			return tosend;
		}
		/// <summary>
		/// Searches the descendants of rootFrame by name, never rootFrame itself. It first checks
		/// all direct children, then searches below the first child, then below each later sibling.
		/// It returns the first match in that order, or null.
		/// </summary>
		public static Microsoft.DirectX.Direct3D.Frame getFrameByName(
			Microsoft.DirectX.Direct3D.Frame rootFrame,
			string toFind)
		{
			if (rootFrame.FrameFirstChild != null)
			{
				if (rootFrame.FrameFirstChild.Name.Equals(toFind))
					return rootFrame.FrameFirstChild;
				else
				{

					Microsoft.DirectX.Direct3D.Frame thisf = rootFrame.FrameFirstChild.FrameSibling;
					if (thisf != null)
						do
						{

							if (thisf.Name.Equals(toFind))
							{
								return thisf;
							}

							thisf = thisf.FrameSibling;
						} while (thisf != null);
					thisf = getFrameByName(rootFrame.FrameFirstChild, toFind);
					if (thisf != null)
						return thisf;
					thisf = rootFrame.FrameFirstChild.FrameSibling;
					if (thisf != null)
						do
						{
							Microsoft.DirectX.Direct3D.Frame trovato = getFrameByName(thisf, toFind);
							if (trovato != null)
								return trovato;
							thisf = thisf.FrameSibling;
						} while (thisf != null);


				}
			}
			return null;
		}
		/// <summary>
		/// Walks the tree in the same order as getFrameByName but compares frames with Equals, and
		/// returns the frame whose direct child matches. It returns null when toFind is not a
		/// descendant of rootFrame.
		/// </summary>
		public Microsoft.DirectX.Direct3D.Frame getFrameParent(Microsoft.DirectX.Direct3D.Frame rootFrame, Microsoft.DirectX.Direct3D.Frame toFind)
		{
			if (rootFrame.FrameFirstChild != null)
			{
				if (rootFrame.FrameFirstChild.Equals(toFind))
					return rootFrame;
				else
				{

					Microsoft.DirectX.Direct3D.Frame thisf = rootFrame.FrameFirstChild.FrameSibling;
					if (thisf != null)
						do
						{

							if (thisf.Equals(toFind))
							{
								return rootFrame;
							}

							thisf = thisf.FrameSibling;
						} while (thisf != null);
					thisf = getFrameParent(rootFrame.FrameFirstChild, toFind);
					if (thisf != null)
						return thisf;
					thisf = rootFrame.FrameFirstChild.FrameSibling;
					if (thisf != null)
						do
						{
							Microsoft.DirectX.Direct3D.Frame trovato = getFrameParent(thisf, toFind);
							if (trovato != null)
								return trovato;
							thisf = thisf.FrameSibling;
						} while (thisf != null);
				}
			}
			return null;
		}
		/// <summary>
		/// Adds to collisionFrames every frame in f's subtree, f included, whose name becomes
		/// "collisioni" once "x3ds_" is removed; "x3ds_collisioni" therefore matches. The list is
		/// created on first use and only grows, so a second call adds the same frames again.
		/// </summary>
		public void cercaColl(dFrame f)
		{
			String nomeFrame = f.Name;
			if (nomeFrame.Replace("x3ds_","").Equals("collisioni"))
			{
				if (collisionFrames == null)
					collisionFrames = new ArrayList();

				collisionFrames.Add(f);
			}
			
			if (f.FrameFirstChild != null)
			{
				dFrame thisf = (dFrame)f.FrameFirstChild;
				do
				{
					cercaColl(thisf);
					thisf = (dFrame)thisf.FrameSibling;
				} while (thisf != null);
			}
		}
		/// <summary>
		/// Pre-order depth-first search that checks f itself before its children and returns the
		/// first frame whose WorldId equals id.
		/// </summary>
		public dFrame getFrame(int id, dFrame f){
			if(f.WorldId.Equals(id))
				return f;
			if (f.FrameFirstChild != null)
			{
				dFrame thisf = (dFrame)f.FrameFirstChild;
				do
				{
					dFrame found = getFrame(id, thisf);
					if (found != null)
						return found;
					thisf = (dFrame)thisf.FrameSibling;
				} while (thisf != null);
			}
			return null;
		}
		/// <summary>
		/// Same search as the id overload, matching on Name instead. Frames with a null name never
		/// match.
		/// </summary>
		public dFrame getFrame(string nome, dFrame f){
			if(f.Name!=null && f.Name==nome)
				return f;
			if (f.FrameFirstChild != null)
			{
				dFrame thisf = (dFrame)f.FrameFirstChild;
				do
				{
					dFrame found = getFrame(nome, thisf);
					if (found != null)
						return found;
					thisf = (dFrame)thisf.FrameSibling;
				} while (thisf != null);
			}
			return null;
		}
		/// <summary>
		/// Runs getFrame across every top-level frame in turn. It returns null if no hierarchy is
		/// loaded or no frame has the id.
		/// </summary>
		public dFrame getFrameH(int id){
			dFrame found = null;
			if (ar.FrameHierarchy != null)
			{
				dFrame f = (dFrame)ar.FrameHierarchy;
				do
				{
					dFrame founde = getFrame(id, f);
					if (founde != null)
						return founde;
					f = (dFrame)f.FrameSibling;
				} while (f != null);
			}
			return found;
		}

		private void ctlObjBrowserX2_onSelect(object sender, EventArgs e)
		{
			global::zViewer.localhost.zObjectInfo i = ((global::zViewer.localhost.zObjectInfo)sender);
			dFrame cercato = getFrameH(i.xID);
			if (cercato != null)
			{
				// The counters are passed by reference into getFrameTransform, which also returns
				// the frame's transform in mato.
				int presi = 0, tutti = 0;
				Matrix mato;
				getFrameTransform(cercato.GetMeshContainer.Name, (dFrame)ar.FrameHierarchy, worldFix, ref presi, ref tutti, out mato);
				// The mesh container's centre is transformed by that matrix, and the result
				// becomes the fly-to destination.
				Vector3 posDest= Vector3.TransformCoordinate((cercato.GetMeshContainer.Centro), mato);
				
				flyTo2(posDest);
			}
		}

		private void ctlObjBrowserX2_onOpen(object sender, EventArgs e)
		{
			global::zViewer.localhost.zObjectInfo i = ((global::zViewer.localhost.zObjectInfo)sender);
			Form2 frm_Edit = new Form2();
			// Opens the edit form for an existing object rather than a new one. On confirmation,
			// frm_Edit_OnOk reloads the list and notifies peers.
			frm_Edit.insert = false;
			frm_Edit.Info = i;
			frm_Edit.OnOk += new Form2.OnConfirmation(frm_Edit_OnOk);
			frm_Edit.Show();
		}

		private void ctlObjBrowserX2_onDelete(object sender, EventArgs e)
		{
			global::zViewer.localhost.zObjectInfo i = ((global::zViewer.localhost.zObjectInfo)sender);
			global::zViewer.localhost.Service1 gdb = new global::zViewer.localhost.Service1();
			// The object is deleted on the service first. The list is then refetched, the tree
			// rebuilt and peers notified, so the tree reflects the service's data before the
			// notice goes out.
			gdb.DeleteObjectData(i.xID,i.worldId);
			listaObjectInfo = gdb.getObjectDataList(int.Parse(mondi.selectedWorld.worldId));
			RefreshObjectTree();
			notificaNuoviDati();
		}

        private void windowform_keyup(object sender, KeyEventArgs e)
		{
			// Maps the key to a camera action and clears its flag. Keys that map to Unknown are
			// ignored. The keys array is indexed by the CameraKeys value.
			CameraKeys mapped = Camera.MapKey((IntPtr)(int)e.KeyCode);
			if (mapped != CameraKeys.Unknown)
				FPcamera.keys[(int)mapped] = false;
		}
        private void windowform_keydown(object sender, KeyEventArgs e)
		{

			// Sets the action's flag on key down. It stays true until a matching key-up clears it.
			CameraKeys mapped = Camera.MapKey((IntPtr)(int)e.KeyCode);
			if (mapped != CameraKeys.Unknown)
				FPcamera.keys[(int)mapped] = true;
		}

		private void windowform_KeyUp(object sender, KeyEventArgs e)
		{
			CameraKeys mapped = Camera.MapKey((IntPtr)(int)e.KeyCode);
			if (mapped != CameraKeys.Unknown)
				FPcamera.keys[(int)mapped] = false;
		}

		private void windowform_KeyDown(object sender, KeyEventArgs e)
		{
			CameraKeys mapped = Camera.MapKey((IntPtr)(int)e.KeyCode);
			if (mapped != CameraKeys.Unknown)
				FPcamera.keys[(int)mapped] = true;
		}
	}
}
