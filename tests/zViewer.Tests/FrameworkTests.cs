// Issue 4: the sample framework driving the program as Main wires it: key events to FPcamera.keys, the loop's frames.
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;

namespace zViewer.Tests
{
	[Collection("server")]
	public class FrameworkTests
	{
		// A key message as the window system gives it to the control.
		static void Tasto(Control c, Keys k, bool giu)
		{
			Message m = Message.Create(c.Handle, giu ? 0x100 : 0x101, (IntPtr)(int)k, IntPtr.Zero);
			typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { m });
		}

		[Fact]
		public void Main_ITastiSullaVistaESullaFinestraMuovonoLaCameraNeiFotogrammiDelCiclo()
		{
			Vector3 occhio0 = Vector3.Empty, occhio1 = Vector3.Empty, vista = Vector3.Empty;
			bool[] dopoGiu = null, dopoSu = null, finestraGiu = null, finestraSu = null;
			int passo = 0;
			int rc = Avvio.Main(f => true, v =>
			{
				if (passo++ == 0)
				{
					occhio0 = v.FPcamera.EyeLocation;
					vista = v.FPcamera.LookAtPoint - occhio0;
					Tasto(v.windowform.ctlzWorld2, Keys.W, true);
					dopoGiu = (bool[])v.FPcamera.keys.Clone();
				}
				if (passo < 3)
					return false;
				occhio1 = v.FPcamera.EyeLocation;
				Tasto(v.windowform.ctlzWorld2, Keys.W, false);
				dopoSu = (bool[])v.FPcamera.keys.Clone();
				// A key on the main window itself, outside the view.
				Tasto(v.windowform, Keys.Left, true);
				finestraGiu = (bool[])v.FPcamera.keys.Clone();
				Tasto(v.windowform, Keys.Left, false);
				finestraSu = (bool[])v.FPcamera.keys.Clone();
				return true;
			});
			Assert.Equal(0, rc);
			int avanti = (int)CameraKeys.MoveForward, sinistra = (int)CameraKeys.StrafeLeft;
			Assert.Equal(1, dopoGiu.Count(k => k));
			Assert.True(dopoGiu[avanti] && !dopoSu[avanti] && finestraGiu[sinistra] && !finestraSu[sinistra]);
			// Between the two key events the loop's frames moved the eye forward along the view direction.
			Vector3 mosso = occhio1 - occhio0;
			Assert.True(mosso.Length() > 0.1f, "fermo: " + occhio0);
			Assert.True(Vector3.Cross(mosso, vista).Length() < 1e-3f * mosso.Length() * vista.Length(), "mosso " + mosso + " vista " + vista);
			Assert.True(Vector3.Dot(mosso, vista) > 0);
		}
	}
}
