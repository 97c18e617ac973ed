/*
 * Ties a title, a description, a colour and a position held in zInfo to an InfoPoint3D that does
 * the drawing and hit testing. OnRender passes the selection flag and position to that object and
 * keeps the matrix it produces. PickSubObj passes that same matrix back, so a point should be
 * rendered at least once before it is picked.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace zViewerSample
{
	/// <summary>
	/// Descrizione di riepilogo per Info3D.
	/// </summary>
	public class Info3D
	{
	    private string m_Titolo;
	    private string m_Descrizione;
	    public InfoPoint3D m_info=null;
	    /// <summary>
	    /// Holds the default Matrix until the first OnRender copies m_info's matrix here.
	    /// </summary>
	    private Matrix infoMatrix;
	    public bool selected=false;
	    public global::zViewer.localhost.zInfoPoint zInfo;
	    public string Titolo { get {return m_Titolo;} set{m_Titolo=value;}}
	    public string Descrizione { get {return m_Descrizione;} set{m_Descrizione=value;}}
        public System.Drawing.Color colore=System.Drawing.Color.White;
        public Info3D(InfoPoint3D info,string titolo,string Testo) {
                m_info=info;
                m_Titolo=titolo;
                m_Descrizione=Testo;
                // The position starts at the origin.
                zInfo=new global::zViewer.localhost.zInfoPoint ();
                zInfo.x=0;
                zInfo.y=0;
                zInfo.z=0;
        }
        public void OnRender(Microsoft.Samples.DirectX.UtilityToolkit.Camera cam)
        {
            m_info.selected = selected;
            m_info.OnRender(cam,m_Titolo,new Vector3(zInfo.x,zInfo.y,zInfo.z),colore);
            infoMatrix=m_info.infoMatrix;
        }
        public int PickSubObj(IntPtr hWIND,  Microsoft.Samples.DirectX.UtilityToolkit.Camera camera,SurfaceDescription BackBufferSurfaceDescription)
        {
            selected=false;
            return m_info.PickSubObj(hWIND, camera,  BackBufferSurfaceDescription,new Vector3(zInfo.x,zInfo.y,zInfo.z),infoMatrix);

        }		
	}
}
