/*
 * Draws a point marker loaded from the "ipoint.x" mesh and hit-tests it. Each call places it with
 * a translation built from the caller's position rather than a stored one. OnPosChange forwards
 * the base class's position change to onChangePos subscribers, passing posizionevera.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using Microsoft.Samples.DirectX.UtilityToolkit;
using welneTro;
namespace zViewerSample{
	/// <summary>
	/// Descrizione di riepilogo per InfoPoint3D.
	/// </summary>
	public class InfoPoint3D:welneTro.Oggetto3d
	{

		public InfoPoint3D(Device p_device,Effect ei,string titolo,string Testo)
			{
				device=p_device;
				fx=ei;
				posizione=new Vector3(0.0f,0.0f,0.0f);	
				loadMeshfromstream("ipoint.x");       
			}
        public event onChangePosHandler onChangePos;
        public delegate void onChangePosHandler(object sender,Vector3 pos);
        public override void OnPosChange()
        {
            base.OnPosChange();  
            // Skips raising the event when no handler is attached.
            if (onChangePos != null)
                onChangePos(this,posizionevera);
        }

		public void OnRender(Microsoft.Samples.DirectX.UtilityToolkit.Camera cam,string Titolo,Vector3 pPosizione)
		{
			label=Titolo;
			// Without a colour argument, this overload passes OrangeRed.
			OnRenderW_Info(Matrix.Translation(pPosizione),cam.ViewMatrix,cam.ProjectionMatrix,cam.EyeLocation,System.Drawing.Color.OrangeRed);
		}
		public void OnRender(Microsoft.Samples.DirectX.UtilityToolkit.Camera cam,string Titolo,Vector3 pPosizione,System.Drawing.Color colore)
		{
			label=Titolo;
			OnRenderW_Info(Matrix.Translation(pPosizione),cam.ViewMatrix,cam.ProjectionMatrix,cam.EyeLocation,colore);
		}
		public int PickSubObj(IntPtr hWIND,Microsoft.Samples.DirectX.UtilityToolkit.Camera camera,Microsoft.DirectX.Direct3D.SurfaceDescription BackBufferSurfaceDescription,Vector3 pPosizione,Matrix infoMatrix)
		{
			// posizione is overwritten with the caller's position and selectedSubId is reset to -1
			// before PickSubObj2 runs, so every pick starts with no sub-object chosen.
			posizione=pPosizione;		
			selectedSubId=-1;
			return PickSubObj2(hWIND,camera,BackBufferSurfaceDescription,infoMatrix);
			
		}
	}
}
