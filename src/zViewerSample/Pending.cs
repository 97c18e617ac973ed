// Members of zViewer that other open issues still owe (each line is replaced by the issue that owns it).
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectPlay;
using Microsoft.Samples.DirectX.UtilityToolkit;
using zViewer.localhost;

namespace zViewerSample
{
	public partial class zViewer
	{
		public void OnFrameMove(Device device, double totalTime, float elapsedTime) { throw new NotImplementedException(); }
		public void OnFrameRender(Device device, double totalTime, float elapsedTime) { throw new NotImplementedException(); }
		public bool IsDeviceAcceptable(Caps caps, Format adapterFormat, Format backBufferFormat, bool isWindowed) { throw new NotImplementedException(); }
		public void ModifyDeviceSettings(DeviceSettings settings, Caps caps) { throw new NotImplementedException(); }
		public void OnCreateDevice(object sender, DeviceEventArgs e) { throw new NotImplementedException(); }
		public void OnResetDevice(object sender, DeviceEventArgs e) { throw new NotImplementedException(); }
		public void OnLostDevice(object sender, EventArgs e) { throw new NotImplementedException(); }
		public void OnDestroyDevice(object sender, EventArgs e) { throw new NotImplementedException(); }
		public void OnKeyEvent(Keys key, bool isKeyDown, bool isKeyAltDown) { throw new NotImplementedException(); }
		public IntPtr OnMsgProc(IntPtr hWnd, NativeMethods.WindowMessage msg, IntPtr wParam, IntPtr lParam, ref bool noFurtherProcessing) { throw new NotImplementedException(); }
		public void OnMouseProc(bool leftButtonDown, bool rightButtonDown, bool middleButtonDown, bool side1ButtonDown, bool side2ButtonDown, int mouseWheelDelta, int x, int y) { throw new NotImplementedException(); }
		public void PlayerCreated(object sender, PlayerCreatedEventArgs e) { throw new NotImplementedException(); }
		public void PlayerDestroyed(object sender, PlayerDestroyedEventArgs e) { throw new NotImplementedException(); }
		public void HostMigrated(object sender, HostMigratedEventArgs e) { throw new NotImplementedException(); }
		public void DataReceived(object sender, ReceiveEventArgs e) { throw new NotImplementedException(); }
		public void SessionTerminated(object sender, SessionTerminatedEventArgs e) { throw new NotImplementedException(); }
		public static void getFrameTransformById_S(int id, zViewer.dFrame frame, Matrix parentMatrix, ref int level, ref int count, out Matrix result) { throw new NotImplementedException(); }
		public void getFrameTransformById(int id, zViewer.dFrame frame, Matrix parentMatrix, ref int level, ref int count, out Matrix result) { throw new NotImplementedException(); }
		public void getFrameTransform(string name, zViewer.dFrame frame, Matrix parentMatrix, ref int level, ref int count, out Matrix result) { throw new NotImplementedException(); }
		public void getFrameTransformByFrame(zViewer.dFrame target, zViewer.dFrame root, Matrix parentMatrix, out Matrix result) { throw new NotImplementedException(); }
		public void RenderFrameL(zViewer.dFrame frame, Matrix parentMatrix, ref int matId, ref int matG) { throw new NotImplementedException(); }
		public Vector3 getScreenPickVector(long x, long y) { throw new NotImplementedException(); }
		public void Screen23DRay(Vector3 v, out Vector3 rayOrigin, out Vector3 rayDirection) { throw new NotImplementedException(); }
		public bool Intersezione(Vector3 direction, int objid, Vector3 rayOrigin, Vector3 rayDirection, out IntersectInformation interInfo, out Frame frame, out Matrix combinedMatrix) { throw new NotImplementedException(); }
		public int getSubset(int faceIndex, Frame frame) { throw new NotImplementedException(); }
		public int getSubsetFromFace(int faceIndex, int objid, Frame frame) { throw new NotImplementedException(); }
		public int GetSubObjbyPick(long x, long y, int objid) { throw new NotImplementedException(); }
		public int GetSubObjbyPickInfo(long x, long y, int objid, out Frame returnFrame, out Matrix returnCombinedMatrix) { throw new NotImplementedException(); }
		public void GetSubObjbyPickInfo_FAST(long x, long y, int objid, out Frame returnFrame, out Matrix returnCombinedMatrix) { throw new NotImplementedException(); }
		public void GetSubObjbyPickInfo_FAST2(long x, long y, int objid, out Frame returnFrame, out Matrix returnCombinedMatrix) { throw new NotImplementedException(); }
		public Vector3 getCameraDir() { throw new NotImplementedException(); }
		public void ccheck() { throw new NotImplementedException(); }
		public void selectVerticesByFrustrum() { throw new NotImplementedException(); }
		public static string serializeMatrix(Matrix m) { throw new NotImplementedException(); }
		public string serializeVector(Vector3 v) { throw new NotImplementedException(); }
		public zGTNode deserializzaGTNode(string s) { throw new NotImplementedException(); }
		public Image TextureToImage(Texture t) { throw new NotImplementedException(); }
		public Image CubeTextureToImage(CubeTexture t) { throw new NotImplementedException(); }
		public void setDialog() { throw new NotImplementedException(); }
		public void InfoPointAggiorna() { throw new NotImplementedException(); }
		public void InfoPointCreateOnCam() { throw new NotImplementedException(); }
		public void impostaVisibility() { throw new NotImplementedException(); }
		public void cambiamondo() { throw new NotImplementedException(); }
		public void flyTo2(Vector3 destination) { throw new NotImplementedException(); }

		public partial class MeshContainerDerived
		{
			public TextureLoadedStreamingEventHandler dk;

			public partial class tLoad
			{
				public Texture caricaTexture(string textureName, Texture[] frameMeshTextures, ExtendedMaterial[] frameMaterials, bool[] frameMeshTexturesLoaded, int matIndex, Device device) { throw new NotImplementedException(); }
				public Texture caricaTextureLo(string textureName, Texture[] frameMeshTextures, ExtendedMaterial[] frameMaterials, bool[] frameMeshTexturesLoaded, int matIndex, Device device) { throw new NotImplementedException(); }
			}
		}
	}
}
