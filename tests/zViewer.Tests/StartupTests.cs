// Issue 7: Main's chain on the world server's sample world through the first frame; the update checks.
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using zViewerSample;
using Viewer = zViewerSample.zViewer;

namespace zViewer.Tests
{
	[Collection("server")]
	public class StartupTests
	{
		readonly WorldServerFixture server;

		public StartupTests(WorldServerFixture f) { server = f; }

		[Fact]
		public void Main_AvatarEMondoScelti_FinestraPrincipaleColMondoFinoAlPrimoFrame()
		{
			string mondo = null;
			string[] oggetti = null, percorsi = null, menu = null;
			bool pannello = false, mondi = false;
			int rc = Avvio.Main(f =>
			{
				if (f is frmAvatar)
					f.Controls.OfType<ListBox>().First().SelectedIndex = 1;
				return true;
			}, v =>
			{
				oggetti = v.windowform.ctlObjBrowserX2.Controls.OfType<ListBox>().First().Items.Cast<localhost.zObjectInfo>().Select(o => o.Titolo).ToArray();
				percorsi = v.windowform.ctlPercorsi.Controls.OfType<ListBox>().First().Items.Cast<localhost.zGT>().Select(p => p.NomePercorso).ToArray();
				menu = v.windowform.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text + ">" + m.MenuItems.Cast<MenuItem>().Select(s => s.Text).FirstOrDefault()).ToArray();
				pannello = ((LoadXF)Avvio.Campo(v, "dd")).FindForm() == v.windowform;
				// Options > Rendering shows the world dialog.
				v.windowform.Menu.MenuItems[0].MenuItems[0].PerformClick();
				mondi = Viewer.mondi.Visible;
				mondo = Viewer.mondi.selectedWorld.worldName;
				// Under Mono a form once shown modeless no longer closes as a dialog: the next tests get a new one.
				Viewer.mondi.Hide();
				Viewer.mondi = new worldForm();
				return true;
			});
			Assert.Equal(0, rc);
			Assert.Equal(1, Viewer.sample.avatarDialog.avatar_id);
			Assert.Equal("Sample", mondo);
			Assert.Equal("scena", Viewer.ar.FrameHierarchy.Name);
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

		[Fact]
		public void ControlliAggiornamento_ConfrontanoLaVersionePubblicataConQuestaVersione()
		{
			string versione = Path.Combine(server.Media, "version.txt");
			try
			{
				using (Avvio.Utente(f => true))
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
			}
			finally
			{
				File.WriteAllText(versione, "1.0.0.0");
			}
		}
	}
}
