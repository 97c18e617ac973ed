// Issue 4: the sample framework driving the program as Main wires it: key events to FPcamera.keys, the loop's frames.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;
using Viewer = zViewerSample.zViewer;

namespace zViewer.Tests
{
	[Collection("server")]
	public class FrameworkTests
	{
		public FrameworkTests(WorldServerFixture server) { }

		// A key message as the window system gives it to the control.
		static void Tasto(Control c, Keys k, bool giu)
		{
			Message m = Message.Create(c.Handle, giu ? 0x100 : 0x101, (IntPtr)(int)k, IntPtr.Zero);
			typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { m });
		}

		[Fact]
		public void Main_ITastiSullaVistaESullaFinestraMuovonoLaCameraNeiFotogrammiDelCiclo()
		{
			string cartella = Path.Combine(Path.GetTempPath(), "zviewer-fw-" + Guid.NewGuid().ToString("N")), prima = Environment.CurrentDirectory;
			Directory.CreateDirectory(cartella);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vjslib.dll"), Path.Combine(cartella, "vjslib.dll"));
			Environment.CurrentDirectory = cartella;
			localhost.zWorld mondo = Viewer.mondi.selectedWorld;
			Viewer.frustrum iniziale = Viewer.g_Frustrum;
			Vector3 occhio0 = Vector3.Empty, occhio1 = Vector3.Empty, vista = Vector3.Empty;
			bool[] dopoGiu = null, dopoSu = null, finestraGiu = null, finestraSu = null;
			int passo = 0;
			DateTime limite = DateTime.Now.AddMinutes(1);
			// The user: OK in the avatar and world dialogs, no chat session; then the keys once the first frame is drawn.
			Timer utente = new Timer { Interval = 150 };
			utente.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToArray())
					if (f.AcceptButton != null && f.Text != "zViewerMessaging")
						f.AcceptButton.PerformClick();
					else
						f.DialogResult = DialogResult.Cancel;
				Viewer v = Viewer.sample;
				if (v == null || v.windowform == null || !v.windowform.Visible || Viewer.g_Frustrum == iniziale)
					return;
				Control vistaCtl = v.windowform.ctlzWorld2;
				switch (passo++)
				{
					case 0:
						occhio0 = v.FPcamera.EyeLocation;
						vista = v.FPcamera.LookAtPoint - occhio0;
						Tasto(vistaCtl, Keys.W, true);
						dopoGiu = (bool[])v.FPcamera.keys.Clone();
						break;
					case 2:
						occhio1 = v.FPcamera.EyeLocation;
						Tasto(vistaCtl, Keys.W, false);
						dopoSu = (bool[])v.FPcamera.keys.Clone();
						// A key on the main window itself, outside the view.
						Tasto(v.windowform, Keys.Left, true);
						finestraGiu = (bool[])v.FPcamera.keys.Clone();
						Tasto(v.windowform, Keys.Left, false);
						finestraSu = (bool[])v.FPcamera.keys.Clone();
						v.windowform.Close();
						break;
				}
				if (DateTime.Now > limite)
					foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
						f.Close();
			};
			utente.Start();
			try
			{
				int rc = (int)typeof(Viewer).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
				Assert.Equal(0, rc);
				int avanti = (int)CameraKeys.MoveForward, sinistra = (int)CameraKeys.StrafeLeft;
				Assert.True(dopoGiu[avanti]);
				Assert.False(dopoSu[avanti]);
				Assert.True(finestraGiu[sinistra]);
				Assert.False(finestraSu[sinistra]);
				Assert.Equal(1, dopoGiu.Count(k => k));
				// Between the two key events the loop's frames moved the eye forward along the view direction.
				Vector3 mosso = occhio1 - occhio0;
				Assert.True(mosso.Length() > 0.1f, "fermo: " + occhio0);
				Assert.True(Vector3.Cross(mosso, vista).Length() < 1e-3f * mosso.Length() * vista.Length(), "mosso " + mosso + " vista " + vista);
				Assert.True(Vector3.Dot(mosso, vista) > 0);
			}
			finally
			{
				utente.Stop();
				Environment.CurrentDirectory = prima;
				Viewer.sample = null;
				Viewer.ar = null;
				Viewer.s = null;
				Viewer.mondi.selectedWorld = mondo;
				try { Directory.Delete(cartella, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
			}
		}
	}
}
