using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace zViewer.Tests
{
	// Start-up (issue 7): Main's chain on the world server's sample world through the first frame; the update checks.
	[Collection("server")]
	public class StartupTests
	{
		readonly WorldServerFixture server;

		public StartupTests(WorldServerFixture f) { server = f; }

		// Answers the modal dialogs the way a user does: Enter when scegli (which may choose first) says so, else Esc; until
		// fine returns true. After a minute every form is closed so that a failing start cannot hang the run.
		static Timer Utente(Func<Form, bool> scegli, Func<bool> fine)
		{
			DateTime limite = DateTime.Now.AddMinutes(1);
			Timer t = new Timer { Interval = 200 };
			t.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (f.Modal && f.Visible)
					{
						if (DateTime.Now < limite && f.AcceptButton != null && scegli(f))
							f.AcceptButton.PerformClick();
						else
							f.DialogResult = DialogResult.Cancel;
					}
					else if (DateTime.Now > limite)
						f.Close();
				}
				if (fine())
					t.Stop();
			};
			t.Start();
			return t;
		}

		[Fact]
		public void Main_AvatarEMondoScelti_FinestraPrincipaleColMondoFinoAlPrimoFrame()
		{
			string cartella = Path.Combine(Path.GetTempPath(), "zviewer-avvio-" + Guid.NewGuid().ToString("N")), prima = Environment.CurrentDirectory;
			Directory.CreateDirectory(cartella);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vjslib.dll"), Path.Combine(cartella, "vjslib.dll"));
			Environment.CurrentDirectory = cartella;
			localhost.zWorld mondo = zViewerSample.zViewer.mondi.selectedWorld;
			zViewerSample.zViewer.frustrum iniziale = zViewerSample.zViewer.g_Frustrum;
			string[] oggetti = null, percorsi = null, menu = null;
			bool pannello = false, mondi = false;
			// No chat session: the connection wizard is cancelled; the second avatar is chosen.
			Timer utente = Utente(f =>
			{
				if (f is zViewerSample.frmAvatar)
					f.Controls.OfType<ListBox>().First().SelectedIndex = 1;
				return f.Text != "zViewerMessaging";
			}, () =>
			{
				zViewerSample.zViewer v = zViewerSample.zViewer.sample;
				if (v == null || v.windowform == null || !v.windowform.Visible || zViewerSample.zViewer.g_Frustrum == iniziale)
					return false;
				oggetti = v.windowform.ctlObjBrowserX2.Controls.OfType<ListBox>().First().Items.Cast<localhost.zObjectInfo>().Select(o => o.Titolo).ToArray();
				percorsi = v.windowform.ctlPercorsi.Controls.OfType<ListBox>().First().Items.Cast<localhost.zGT>().Select(p => p.NomePercorso).ToArray();
				menu = v.windowform.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text + ">" + m.MenuItems.Cast<MenuItem>().Select(s => s.Text).FirstOrDefault()).ToArray();
				pannello = v.windowform.Controls.OfType<zViewerSample.LoadXF>().Any();
				// Options > Rendering shows the world dialog.
				v.windowform.Menu.MenuItems[0].MenuItems[0].PerformClick();
				mondi = zViewerSample.zViewer.mondi.Visible;
				zViewerSample.zViewer.mondi.Hide();
				v.windowform.Close();
				return true;
			});
			try
			{
				int rc = (int)typeof(zViewerSample.zViewer).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
				Assert.Equal(0, rc);
				Assert.Equal(1, zViewerSample.zViewer.sample.avatarDialog.avatar_id);
				Assert.Equal("Sample", zViewerSample.zViewer.mondi.selectedWorld.worldName);
				Assert.Equal("scena", zViewerSample.zViewer.ar.FrameHierarchy.Name);
				// The lists show what the server holds for the world (other tests may have changed it): its objects and tours.
				localhost.Service1 ws = new localhost.Service1();
				Assert.Equal(ws.getObjectDataList(1).collezione.Cast<localhost.zObjectInfo>().Select(o => o.Titolo).OrderBy(t => t), oggetti.OrderBy(t => t));
				Assert.Contains("Cassa di legno", oggetti);
				Assert.Equal(ws.getGT(1).Cast<localhost.zGT>().Select(p => p.NomePercorso), percorsi);
				Assert.Contains("Loop", percorsi);
				Assert.Equal(new[] { "Opzioni>Rendering", "Profilo>" }, menu);
				Assert.True(pannello);
				Assert.True(mondi);
			}
			finally
			{
				utente.Stop();
				Environment.CurrentDirectory = prima;
				zViewerSample.zViewer.sample = null;
				zViewerSample.zViewer.ar = null;
				zViewerSample.zViewer.s = null;
				zViewerSample.zViewer.mondi.selectedWorld = mondo;
				try { Directory.Delete(cartella, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
			}
		}

		[Fact]
		public void ControlliAggiornamento_ConfrontanoLaVersionePubblicataConQuestaVersione()
		{
			string versione = Path.Combine(server.Media, "version.txt");
			Timer utente = Utente(f => true, () => false);
			try
			{
				File.WriteAllText(versione, "2.0.0.0");
				Assert.True(welneTro.Utility.checkIfUpdateIsToDeploy());
				File.WriteAllText(versione, "1.0.0.1");
				Assert.False(welneTro.Utility.checkIfUpdateIsToDeploy());
				Assert.True(welneTro.Utility.checkNewVersion());
				// What is not a version (or an unreachable server) lets the start go on.
				File.WriteAllText(versione, "<html>");
				Assert.False(welneTro.Utility.checkIfUpdateIsToDeploy());
				Assert.False(welneTro.Utility.checkNewVersion());
			}
			finally
			{
				utente.Stop();
				File.WriteAllText(versione, "1.0.0.0");
			}
		}
	}
}
