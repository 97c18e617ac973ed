// Info points, informazioni degli oggetti e aggiunta di modelli.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.Samples.DirectX.UtilityToolkit;
using zViewer.localhost;

namespace zViewerSample
{
	public partial class zViewer : IFrameworkCallback, IDeviceCreation
	{
		private static readonly Color[] coloriDisponibili = { Color.OrangeRed, Color.Yellow, Color.LimeGreen, Color.DeepSkyBlue, Color.Violet, Color.White };

		/// <summary>
		/// Un nuovo info point alla posizione della camera: Form2 (insert) lo fa tenere dal server.
		/// </summary>
		public void InfoPointCreateOnCam()
		{
			zInfoPoint ip = new zInfoPoint();
			ip.worldId = int.Parse(mondi.selectedWorld.worldId);
			ip.Nome = "nuovo";
			ip.descrizione = "";
			ip.urlAnteprima = "";
			ip.xName = ixzeta.TrimEnd('z');
			ip.x = FPcamera.EyeLocation.X;
			ip.y = FPcamera.EyeLocation.Y;
			ip.z = FPcamera.EyeLocation.Z;
			Form2 f = new Form2();
			f.insert = true;
			f.listaCategorie = listaCategorie;
			f.coloriCategorie = coloriCategorie;
			f.Info = ip;
			f.OnOk += new Form2.OnConfirmation(frm_Edit_OnOk_IP);
			f.Show();
		}

		/// <summary>
		/// Rilegge dal server gli info point del mondo, ne fa gli Info3D e le categorie nuove (xName: la scena o il modello
		/// a cui appartiene l'info point), e li mostra.
		/// </summary>
		public void InfoPointAggiorna()
		{
			Service1 ws = new Service1();
			try
			{
				listaInfoPoint = ws.getInfoPointList(int.Parse(mondi.selectedWorld.worldId));
			}
			catch (Exception)
			{
				listaInfoPoint = new zInfoPointList();
				listaInfoPoint.collezione = new object[0];
			}
			ws.Dispose();
			if (listaCategorie == null)
			{
				listaCategorie = new Hashtable();
				coloriCategorie = new Hashtable();
			}
			infopoints = new Info3D[listaInfoPoint.collezione.Length];
			for (int i = 0; i < infopoints.Length; i++)
			{
				zInfoPoint ip = (zInfoPoint)listaInfoPoint.collezione[i];
				string categoria = ip.xName == null ? "" : ip.xName;
				if (!listaCategorie.ContainsKey(categoria))
				{
					listaCategorie[categoria] = true;
					coloriCategorie[categoria] = coloriDisponibili[lastColorIndex++ % coloriDisponibili.Length];
				}
				infopoints[i] = new Info3D(infoPoint0, ip.Nome, ip.descrizione);
				infopoints[i].zInfo = ip;
			}
			impostaVisibility();
			if (windowform != null && listaObjectInfo != null && ar != null && ar.FrameHierarchy != null)
				RefreshObjectTree();
		}

		/// <summary>
		/// Gli info point prendono il colore della loro categoria; i frame prendono titolo e testo
		/// della loro informazione (xID = WorldId), quelli senza informazione non ne mostrano.
		/// </summary>
		public void impostaVisibility()
		{
			foreach (Info3D i in infopoints)
				if (i != null)
					i.colore = (Color)coloriCategorie[categoria(i)];
			if (ar != null && ar.FrameHierarchy != null && listaObjectInfo != null)
				impostaInfoFrame((dFrame)ar.FrameHierarchy);
		}

		private void impostaInfoFrame(dFrame f)
		{
			cercaInformazioni(f);
			if (f.FrameFirstChild != null)
				impostaInfoFrame((dFrame)f.FrameFirstChild);
			if (f.FrameSibling != null)
				impostaInfoFrame((dFrame)f.FrameSibling);
		}

		private void cercaInformazioni(dFrame f)
		{
			f.hasInfo = false;
			foreach (zObjectInfo oi in listaObjectInfo.collezione)
				if (oi.xID == f.WorldId)
				{
					f.hasInfo = true;
					f.Titolo = oi.Titolo;
					f.descrizione = oi.Testo;
				}
			if (!f.hasInfo)
				f.Titolo = f.descrizione = "";
			f.cercato_informazioni = true;
		}

		private static string categoria(Info3D i)
		{
			return i.zInfo.xName == null ? "" : i.zInfo.xName;
		}

		/// <summary>
		/// Un info point si vede se le info point sono mostrate e la sua categoria è accesa nel pannello dei livelli.
		/// </summary>
		public bool InfoPointVisibile(Info3D i)
		{
			return i != null && showInfoPoint && (bool)listaCategorie[categoria(i)];
		}

		public void InfoPointRender(Camera cam)
		{
			foreach (Info3D i in infopoints)
				if (InfoPointVisibile(i) && i.m_info != null)
					i.OnRender(cam);
		}

		/// <summary>
		/// Sceglie l'info point visibile sotto il mouse (selectedInfo, trascinabile); con apri lo apre in Form2.
		/// </summary>
		public bool InfoPointPick(bool apri)
		{
			foreach (Info3D i in infopoints)
				if (InfoPointVisibile(i) && i.m_info != null && i.PickSubObj(hWIND, FPcamera, sampleFramework.BackBufferSurfaceDescription) > -1)
				{
					selectedInfo = currentInfo = i;
					i.selected = true;
					if (apri)
						editInfoPoint();
					return true;
				}
			return false;
		}

		/// <summary>
		/// Doppio clic nella vista: apre l'info point sotto il mouse, altrimenti (editing) il materiale del subset scelto.
		/// </summary>
		private void ctlzWorld2_DoubleClick(object sender, EventArgs e)
		{
			if (!InfoPointPick(true) && Editing)
				apriMateriale();
		}

		private void apriMateriale()
		{
			dFrame fr = currentFrame as dFrame;
			if (fr == null || fr.GetMeshContainer == null || frameSubset < 0)
				return;
			savViewFrame = fr;
			frmMaterial m = new frmMaterial();
			m.materiale = fr.GetMeshContainer.GetMaterials()[frameSubset];
			m.onQualcosaCambia += new EventHandler(matedit_onQualcosaCambia);
			m.Show();
		}

		/// <summary>
		/// Aggiunge un modello: si sceglie un mondo del server e lo si carica sotto la radice, nel punto del cursore 3D.
		/// </summary>
		public void cambiamondo()
		{
			if (mainWorld == null)
				mainWorld = mondi.selectedWorld;
			// A dialog of its own: under Mono a form shown modeless once (mondi, from Options > Rendering) cannot end a
			// ShowDialog afterwards.
			worldForm scelta = new worldForm();
			if (scelta.ShowDialog() != DialogResult.OK)
				return;
			mondi.selectedWorld = scelta.selectedWorld;
			Matrix radice;
			getFrameTransformByFrame((dFrame)ar.FrameHierarchy, (dFrame)ar.FrameHierarchy, worldFix, out radice);
			radice.Invert();
			caricaScena(Matrix.Translation(curs.posizione) * radice, true);
		}
	}
}
