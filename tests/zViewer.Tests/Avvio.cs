// Shared by the tests: a temp folder as the program's folder, the viewer started on the world server's first world as
// Main starts it, a user answering the dialogs, and reflection on the program's private members.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Viewer = zViewerSample.zViewer;

namespace zViewer.Tests
{
	static class Avvio
	{
		public static readonly string Media = Path.Combine(WorldServerFixture.Repo, "stubs/WorldServer/media");
		const BindingFlags Tutti = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

		// A new current folder holding vjslib.dll, TCache/0 and, with scena, the media files but the zipped scene.
		public static void Cartella(bool scena)
		{
			string dir = Path.Combine(Path.GetTempPath(), "zviewer-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "TCache/0"));
			AppDomain.CurrentDomain.ProcessExit += delegate { try { Directory.Delete(dir, true); } catch (Exception) { } };
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vjslib.dll"), Path.Combine(dir, "vjslib.dll"));
			foreach (string f in Directory.GetFiles(Media))
				if (scena && !f.EndsWith(".xz"))
					File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
			Environment.CurrentDirectory = dir;
		}

		// Until disposed, answers the modal dialogs: the accept button where accetta says so, else (and after 30 s) cancel.
		public static Timer Utente(Func<Form, bool> accetta)
		{
			DateTime limite = DateTime.Now.AddSeconds(30);
			Timer t = new Timer { Interval = 100 };
			t.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToArray())
					if (DateTime.Now < limite && f.AcceptButton != null && accetta(f))
						f.AcceptButton.PerformClick();
					else
						f.DialogResult = DialogResult.Cancel;
			};
			t.Start();
			return t;
		}

		static bool SenzaChat(Form f) { return f.Text != "zViewerMessaging"; }

		// Main's steps without its loop: InitializeApplication (no chat session, the first avatar and world), then the
		// main window's view given to the framework, whose device callbacks load the world, in a folder with the scene.
		public static Viewer Avvia(out Framework fw)
		{
			Cartella(true);
			fw = new Framework();
			Viewer v = Viewer.sample = new Viewer(fw);
			using (Utente(SenzaChat))
				v.InitializeApplication();
			v.windowform = new zViewerSample.zViewerMain();
			v.windowform.ctlzWorld2.Size = new System.Drawing.Size(640, 480);
			fw.DeviceCreated += v.OnCreateDevice;
			fw.DeviceReset += v.OnResetDevice;
			fw.SetWinformWindow(v.windowform.ctlzWorld2, v.windowform.ctlzWorld2, v.windowform.ctlzWorld2);
			fw.CreateDevice(0, true, 640, 480, v);
			return v;
		}

		// Runs Main in an empty folder, the dialogs answered as Avvia does or by scegli (which may choose first); once the
		// main window shows its first frame, passo runs at every tick until it returns true and the window is closed.
		// After a minute every form is closed, so that a failing start cannot hang the run. Gives Main's exit code.
		public static int Main(Func<Form, bool> scegli, Func<Viewer, bool> passo)
		{
			Cartella(false);
			Viewer.frustrum iniziale = Viewer.g_Frustrum;
			DateTime limite = DateTime.Now.AddMinutes(1);
			using (Utente(f => SenzaChat(f) && scegli(f)))
			using (Timer t = new Timer { Interval = 150 })
			{
				t.Tick += delegate
				{
					Viewer v = Viewer.sample;
					if (DateTime.Now > limite)
						foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
							f.Close();
					else if (v != null && v.windowform != null && v.windowform.Visible && Viewer.g_Frustrum != iniziale && passo(v))
						v.windowform.Close();
				};
				t.Start();
				return (int)Chiama(null, "Main", new object[] { new string[0] });
			}
		}

		public static object Campo(object v, string nome) { return typeof(Viewer).GetField(nome, Tutti).GetValue(v); }

		public static void Imposta(object v, string nome, object valore) { typeof(Viewer).GetField(nome, Tutti).SetValue(v, valore); }

		public static object Chiama(object v, string nome, params object[] a) { return typeof(Viewer).GetMethod(nome, Tutti).Invoke(v, a); }

		public static void Clic(object v, string gestore) { Chiama(v, gestore, null, EventArgs.Empty); }
	}
}
