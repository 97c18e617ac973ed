// Device callbacks of the sample framework, the dialogs over the 3D view and the wiring of the main window at start-up.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;
using zViewer.localhost;

namespace zViewerSample
{
	public partial class zViewer : IFrameworkCallback, IDeviceCreation
	{
		/// <summary>
		/// Every adapter, back buffer format and mode is accepted.
		/// </summary>
		public bool IsDeviceAcceptable(Caps caps, Format adapterFormat, Format backBufferFormat, bool isWindowed)
		{
			return true;
		}

		/// <summary>
		/// The back buffer is the window divided by the quality's multiplier (resmult), as the picking divides the mouse.
		/// </summary>
		public void ModifyDeviceSettings(DeviceSettings settings, Caps caps)
		{
			// Integer division: a 1280x720 window with resmult 2 gives a 640x360 back buffer, and
			// a width of 1281 also gives 640; resmult 0 throws DivideByZeroException.
			settings.presentParams.BackBufferWidth /= resmult;
			settings.presentParams.BackBufferHeight /= resmult;
		}

		public void OnCreateDevice(object sender, DeviceEventArgs e)
		{
			hWIND = windowform.ctlzWorld2.Handle;
			statsFont = new Microsoft.DirectX.Direct3D.Font(e.Device, new System.Drawing.Font(NOMEFONT, 12, FontStyle.Bold));
			// A local zViewer.fx is used first; otherwise the string form of what loadFilefromweb
			// returns is passed to Effect.FromFile as the path.
			string fx = File.Exists("zViewer.fx") ? "zViewer.fx" : welneTro.Utility.loadFilefromweb("zViewer.fx", 0).ToString();
			// The effect must exist before the cursor and the info point, which are both built on
			// it.
			effect = Effect.FromFile(e.Device, fx, null, null, ShaderFlags.None, null);
			curs = new cursore3D(e.Device, effect);
			infoPoint0 = new InfoPoint3D(e.Device, effect, "", "");
			infoPoint0.onChangePos += new InfoPoint3D.onChangePosHandler(m_info_onChangePos);
			// ar is a fresh, empty root before caricaScena runs.
			ar = new AnimationRootFrame();

			// Un server irraggiungibile lascia le liste vuote.
			int mondo = int.Parse(mondi.selectedWorld.worldId);
			listaObjectInfo = new zObjectInfoList();
			listaObjectInfo.collezione = new object[0];
			listaPercorsi = new object[0];
			try
			{
				Service1 ws = new Service1();
				listaObjectInfo = ws.getObjectDataList(mondo);
				listaPercorsi = ws.getGT(mondo);
				listaNodi = ws.getNodeList(mondo);
			}
			catch (Exception)
			{
			}
			// The info points are refreshed from the fetched object list before the scene is
			// loaded.
			InfoPointAggiorna();
			caricaScena();

			InizializzaMenu(sampleFramework);
			Rendering.Click += new EventHandler(Rendering_Click);

			dd = new LoadXF();
			dd.Dock = DockStyle.Fill;
			dd.smthngChanged += new LoadXF.somethingChanged(dd_smthngChanged);
			dd.matSelected += new LoadXF.MaterialeSelezionato(dd_matSelected);
			dd.matChanged += new LoadXF.MaterialeCambiato(dd_matChanged);
			dd.referenceCambiato += new LoadXF.RefCambiato(dd_referenceCambiato);
			dd.cmdSimplifyWindow.Click += new EventHandler(cmdSimplifyWindow_Click);
			dd.cmdAggiungiModello.Click += new EventHandler(cmdAggiungiModello_Click);
			dd.cmdSalvaX.Click += new EventHandler(cmdSalvaX_Click);
			dd.cmdPubblica.Click += new EventHandler(cmdPubblica_Click);
			dd.cmdSetToView.Click += new EventHandler(cmdSetToView_Click);
			dd.cmdSaveView.Click += new EventHandler(cmdSaveView_Click);
			dd.cmdShotFrustrum.Click += new EventHandler(cmdShotFrustrum_Click);
			// In a panel of its own: the BringToFront of dd_matChanged would otherwise dock it over the view.
			Panel destra = new Panel();
			destra.Dock = DockStyle.Right;
			// The panel takes dd's width at this moment; a later change of dd's width does not
			// resize it.
			destra.Width = dd.Width;
			destra.Controls.Add(dd);
			windowform.Controls.Add(destra);
			dd_setfromthis();
			dd.setCombos();

			windowform.ctlzWorld2.DoubleClick += new EventHandler(ctlzWorld2_DoubleClick);
			windowform.onSendText += new EventHandler(windowform_onSendText);
			windowform.onResizeH += new EventHandler(windowform_onResizeH);
			windowform.onResizing += new EventHandler(windowform_onResizing);
			windowform.cmdHome.caption.Click += new EventHandler(cmdHome_Click);
			windowform.cmdBack.caption.Click += new EventHandler(cmdBack_Click);
			windowform.cmdLoop0.caption.Click += new EventHandler(cmdLoop0_Click);
			windowform.cmdImposta.caption.Click += new EventHandler(cmdImposta_Click);
			windowform.cmdModifica.caption.Click += new EventHandler(cmdModifica_Click);
			windowform.cmdPDI.caption.Click += new EventHandler(cmdPDI_Click);
			windowform.cmdCat.caption.Click += new EventHandler(cmdCat_Click);
			windowform.cmdRicaricaFX.caption.Click += new EventHandler(cmdRicaricaFX_Click);
			windowform.cmdCreaPuntoN.caption.Click += new EventHandler(caption_Click);
			windowform.cmdCreaPuntoN.GotFocus += new EventHandler(cmdCreaPuntoN_GotFocus);
			windowform.cmdCreaPuntoN.LostFocus += new EventHandler(cmdCreaPuntoN_LostFocus);
			// The loading form is hidden only once the whole device creation has finished.
			frm_loading.Hide();
		}

		public void OnResetDevice(object sender, DeviceEventArgs e)
		{
			// The sprite is rebuilt on every reset, paired with its Dispose in OnLostDevice.
			textSprite = new Sprite(e.Device);
			setCameraParameter(e.Device);
			// 170 pixels from the right edge leaves 10 pixels beside hud's 160-pixel column.
			hud.SetLocation(e.BackBufferDescription.Width - 170, 0);
		}

		public void OnLostDevice(object sender, EventArgs e)
		{
			// ?. covers a loss that comes before any reset has made the sprite.
			textSprite?.Dispose();
		}

		public void OnDestroyDevice(object sender, EventArgs e)
		{
			statsFont?.Dispose();
			effect?.Dispose();
		}

		/// <summary>
		/// hud (in alto a destra): dispositivo, "Carica X", chat e descrizione dell'oggetto guardato; sampleUi (a sinistra):
		/// gli strumenti della mesh singola. Rifatto a ogni scena caricata: gli id rimpiazzano i controlli precedenti.
		/// </summary>
		public void setDialog()
		{
			// hud rows step 24 pixels with 22-pixel controls; the chat box and the two statics
			// below keep the same 160-pixel column.
			hud.AddButton(ToggleFullscreen, "Schermo intero", 0, 0, 160, 22).Click += new EventHandler(OnFullscreenClicked);
			hud.AddButton(ToggleReference, "Device REF", 0, 24, 160, 22).Click += new EventHandler(OnRefClicked);
			hud.AddButton(ChangeDevice, "Cambia device", 0, 48, 160, 22).Click += new EventHandler(OnChangeDeviceClicked);
			hud.AddButton(LoadX, "Carica X", 0, 72, 160, 22).Click += new EventHandler(OnLoadXClicked);
			txtChatMessageBox = hud.AddEditBox(id_txtSendMessage, "", 0, 98, 160, 22);
			txtChatMessageBox.Enter += new EventHandler(txtChatMessageBox_Enter);
			// Literal ids 30 to 37 sit beside the named ids, so within hud or sampleUi they must
			// not clash with them.
			lbViewing = hud.AddStatic(36, "", 0, 124, 160, 18);
			lbDescription = hud.AddStatic(37, "", 0, 142, 160, 54);

			TxtSubset = sampleUi.AddEditBox(txtSubset, "0", 4, 4, 90, 22);
			txtXScreen = sampleUi.AddEditBox(txtxscreen, "", 98, 4, 90, 22);
			sampleUi.AddButton(cmdextentobj, "Estensione", 4, 28, 90, 22).Click += new EventHandler(cmdExtentObj_Click);
			sampleUi.AddButton(cmdsetrotationmode, "Rotazione", 98, 28, 90, 22).Click += new EventHandler(cmdSetRotationMode_Click);
			sampleUi.AddButton(idcmdsalva, "Salva X", 4, 52, 90, 22).Click += new EventHandler(bt_Click);
			sampleUi.AddButton(cmdcambiatexture, "Texture", 98, 52, 90, 22).Click += new EventHandler(cmdCambiaTexture_Click);
			sampleUi.AddButton(idcmdtexturescaleplus, "S+", 4, 76, 30, 22).Click += new EventHandler(bTextScalePlus_Click);
			sampleUi.AddButton(idcmdtexturescaleminus, "S-", 35, 76, 30, 22).Click += new EventHandler(bTextScaleMinus_Click);
			sampleUi.AddButton(idcmdtextureUplus, "U+", 66, 76, 30, 22).Click += new EventHandler(bTextUPlus_Click);
			sampleUi.AddButton(idcmdtextureUminus, "U-", 97, 76, 30, 22).Click += new EventHandler(bTextUMinus_Click);
			sampleUi.AddButton(idcmdtextureVplus, "V+", 128, 76, 30, 22).Click += new EventHandler(bTextVPlus_Click);
			sampleUi.AddButton(idcmdtextureVminus, "V-", 159, 76, 30, 22).Click += new EventHandler(bTextVMinus_Click);
			sampleUi.AddButton(idcmdtextureUscaleplus, "SU+", 4, 100, 45, 22).Click += new EventHandler(bTextUScalePlus_Click);
			sampleUi.AddButton(idcmdtextureUscaleminus, "SU-", 50, 100, 45, 22).Click += new EventHandler(bTextUScaleMinus_Click);
			sampleUi.AddButton(idcmdtextureVscaleplus, "SV+", 96, 100, 45, 22).Click += new EventHandler(bTextVScalePlus_Click);
			sampleUi.AddButton(idcmdtextureVscaleminus, "SV-", 142, 100, 45, 22).Click += new EventHandler(bTextVScaleMinus_Click);
			TxtTexture = sampleUi.AddEditBox(30, "", 4, 124, 90, 22);
			TxtTexture.Changed += new EventHandler(TxtTexture_Changed);
			Specular = sampleUi.AddEditBox(editspecular, "", 98, 124, 90, 22);
			Specular.Changed += new EventHandler(Specular_Changed);
			// Box and slider both start from FPcamera.vMult; the slider spans 1 to 1000.
			vFactor = sampleUi.AddEditBox(31, FPcamera.vMult.ToString(), 4, 148, 50, 22);
			vFactor.Changed += new EventHandler(vFactor_Changed);
			vFactorSlider = sampleUi.AddSlider(32, 58, 148, 130, 22, 1, 1000, FPcamera.vMult);
			vFactorSlider.ValueChanged += new EventHandler(vFactorSlider_ValueChanged);
			// lightControl[0] is read without a null check here, so it must be set before
			// setDialog runs, whereas OnFrameRender tests it first.
			l0X = sampleUi.AddEditBox(33, lightControl[0].posizione.X.ToString(), 4, 172, 60, 22);
			l0Y = sampleUi.AddEditBox(34, lightControl[0].posizione.Y.ToString(), 66, 172, 60, 22);
			l0Z = sampleUi.AddEditBox(35, lightControl[0].posizione.Z.ToString(), 128, 172, 60, 22);
		}
	}
}
