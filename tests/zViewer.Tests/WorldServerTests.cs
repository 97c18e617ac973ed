// Issue 5: the world server through the program: the avatar list, the world read while loading, a new tour and its keyframe.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;
using zViewer.localhost;
using zViewerSample;
using Viewer = zViewerSample.zViewer;

namespace zViewer.Tests
{
	[Collection("server")]
	public class WorldServerTests
	{
		static Framework fw;
		/// <summary>
		/// One viewer shared by every test in the class; the server collection has the stub running
		/// before it is built.
		/// </summary>
		static readonly Viewer v = Avvio.Avvia(out fw);

		[Fact]
		public void IlCostruttoreLeggeGliAvatarDelServer()
		{
			Assert.Equal(new[] { "Mister Orange", "Miss Blue", "Mister Green" }, v.listaAvatars.collezione.Cast<zAvatar>().Select(a => a.Nome));
		}

		[Fact]
		public void SenzaServerGliAvatarSonoQuelliLocali()
		{
			NameValueCollection impostazioni = ConfigurationManager.AppSettings;
			// AppSettings is read-only; clearing the non-public flag lets the service URL be
			// swapped, and the finally block restores both for the other tests.
			PropertyInfo solaLettura = typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance);
			solaLettura.SetValue(impostazioni, false);
			string url = impostazioni["zViewer.localhost.Service1"];
			// Nothing listens on port 1, so the constructor falls back to the local avatars.
			impostazioni["zViewer.localhost.Service1"] = "http://localhost:1/Service1.asmx";
			try
			{
				Viewer locale = new Viewer(new Framework());
				GC.SuppressFinalize(locale);
				Assert.Equal(Enumerable.Repeat("Mister Orange (Local)", 3), locale.listaAvatars.collezione.Cast<zAvatar>().Select(a => a.Nome));
				Assert.Equal(new[] { 0, 1, 2 }, locale.listaAvatars.collezione.Cast<zAvatar>().Select(a => a.id));
			}
			finally
			{
				impostazioni["zViewer.localhost.Service1"] = url;
				solaLettura.SetValue(impostazioni, true);
			}
		}

		[Fact]
		public void IlCaricamentoRileggeIlMondoConGetWorldEPosaSoleELuce()
		{
			// The selected world must be a fresh object read back from the server, not the list
			// item.
			Assert.NotSame(Viewer.mondi.Controls.OfType<ListBox>().Single().SelectedItem, Viewer.mondi.selectedWorld);
			Assert.Equal("Sample", Viewer.mondi.selectedWorld.worldName);
			Assert.Equal(new Vector3(100, 200, -100), ((DirectionWidget[])Avvio.Campo(v, "lightControl"))[0].posizione);
			Assert.Equal(System.Drawing.Color.FromArgb(90, 90, 90), LoadXF.LightAmbient);
		}

		[Fact]
		public void PercorsoCreatoEKeyframeAggiuntoDallaCameraSiRileggonoConGetGT()
		{
			// A unique name keeps Single from matching tours left on the server by earlier runs.
			string nome = "Giro " + Guid.NewGuid().ToString("N");
			v.creaPercorso(nome, "prova");
			ListBox percorsi = v.windowform.ctlPercorsi.Controls.OfType<ListBox>().First();
			HScrollBar scroll = v.windowform.scrollAnim;
			Assert.False(scroll.Enabled);
			percorsi.SelectedItem = percorsi.Items.Cast<zGT>().Single(p => p.NomePercorso == nome);
			// A tour with no keyframes leaves the bar at 0..0 and disabled.
			Assert.Equal(new object[] { 0, 0, false }, new object[] { scroll.Minimum, scroll.Maximum, scroll.Enabled });
			v.FPcamera.SetViewParameters(new Vector3(1, 2, 3), new Vector3(1, 2, 13));
			Avvio.Clic(v, "nKFcaption_Click");
			zGT letto = new Service1().getGT(1).Cast<zGT>().Single(p => p.NomePercorso == nome);
			Assert.Equal("prova", letto.Descrizione);
			zGTNode kf = letto.Nodi.Cast<zGTNode>().Single();
			Assert.Equal(new[] { 1.0, 2, 3, 1, 2, 13 }, new[] { kf.px, kf.py, kf.pz, kf.vx, kf.vy, kf.vz });
			Assert.Equal("nuovo", kf.Descrizione);
			Avvio.Clic(v, "nKFcaption_Click");
			zGT giro = Viewer.percorsoAttuale;
			Assert.Equal(new object[] { 0, 1, true, 2 }, new object[] { scroll.Minimum, scroll.Maximum, scroll.Enabled, giro.Nodi.Length });
			// The scroll bar's arrows, as a click on them scrolls (Mono's ScrollBar).
			foreach (string freccia in new[] { "SmallIncrement", "SmallIncrement", "SmallDecrement", "SmallDecrement", "SmallIncrement" })
			{
				// From 0 the steps give 1, 1 (clamped at the maximum), 0, 0 (clamped), 1, so the
				// bar ends on node 1, which cmdImposta then rewrites.
				typeof(ScrollBar).GetMethod(freccia, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scroll, null);
				Assert.Same(giro.Nodi[scroll.Value], v.tonode);
			}
			v.FPcamera.SetViewParameters(new Vector3(4, 5, 6), new Vector3(4, 5, 16));
			Avvio.Clic(v, "cmdImposta_Click");
			kf = (zGTNode)new Service1().getGT(1).Cast<zGT>().Single(p => p.NomePercorso == nome).Nodi[1];
			Assert.Equal(new[] { 4.0, 5, 6 }, new[] { kf.px, kf.py, kf.pz });
			Avvio.Clic(v, "nKFcaption_Click");
			Assert.Equal(new[] { 0, 0 }, new[] { scroll.Value, zViewerMain.currentFrame });
			// Clears the shared viewer's tour and command for the other tests.
			Viewer.percorsoAttuale = null;
			v.command = "";
		}
	}
}
