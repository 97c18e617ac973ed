// Issue 5: the world server through the program: the avatar list, the world read while loading, a new tour and its keyframe.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;
using zViewer.localhost;
using zViewerSample;
using Viewer = zViewerSample.zViewer;

namespace zViewer.Tests
{
	[Collection("server")]
	public class WorldServerTests : IDisposable
	{
		static Viewer v;
		static string dir;
		readonly string cwd = Environment.CurrentDirectory;

		public WorldServerTests(WorldServerFixture server)
		{
			if (v == null)
			{
				dir = Path.Combine(Path.GetTempPath(), "zviewer-ws-" + Guid.NewGuid().ToString("N"));
				AppDomain.CurrentDomain.ProcessExit += delegate { try { Directory.Delete(dir, true); } catch (Exception) { } };
				v = Carica(dir);
			}
			Environment.CurrentDirectory = dir;
		}

		public void Dispose() { Environment.CurrentDirectory = cwd; }

		// The viewer as InitializeApplication and OnCreateDevice leave it (lists read from the server), then caricaScena
		// on the sample scene and its textures in the folder given (with TCache/0, as start.sh's folder has).
		internal static Viewer Carica(string cartella)
		{
			string media = Path.Combine(WorldServerFixture.Repo, "stubs/WorldServer/media");
			Directory.CreateDirectory(Path.Combine(cartella, "TCache/0"));
			foreach (string f in new[] { "sample.x", "curs3.x", "zViewer.fx", "legno.jpg", "pavimento.jpg", "pietra.jpg" })
				File.Copy(Path.Combine(media, f), Path.Combine(cartella, f));
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vjslib.dll"), Path.Combine(cartella, "vjslib.dll"));
			Environment.CurrentDirectory = cartella;
			Framework fw = new Framework();
			fw.CreateDevice(0, true, 640, 480, null);
			Viewer v = new Viewer(fw);
			v.windowform = new zViewerMain();
			Viewer.mondi.selectedWorld = new zWorld { worldId = "1", xName = "sample.x" };
			Viewer.ar = new AnimationRootFrame();
			v.listaObjectInfo = new Service1().getObjectDataList(1);
			v.listaPercorsi = new Service1().getGT(1);
			typeof(Viewer).GetField("infopoints", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(v, new Info3D[0]);
			DirectionWidget[] luci = (DirectionWidget[])typeof(Viewer).GetField("lightControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(v);
			for (int i = 0; i < luci.Length; i++)
				luci[i] = new DirectionWidget();
			typeof(Viewer).GetMethod("caricaScena", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(v, null);
			return v;
		}

		[Fact]
		public void IlCostruttoreLeggeGliAvatarDelServer()
		{
			Assert.Equal(new[] { "Mister Orange", "Miss Blue", "Mister Green" }, v.listaAvatars.collezione.Cast<zAvatar>().Select(a => a.Nome));
		}

		[Fact]
		public void SenzaServerGliAvatarSonoQuelliLocali()
		{
			NameValueCollection impostazioni = ConfigurationManager.AppSettings;
			PropertyInfo solaLettura = typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance);
			solaLettura.SetValue(impostazioni, false);
			string url = impostazioni["zViewer.localhost.Service1"];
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
		public void IlCaricamentoLeggeIlMondoConGetWorldEPosaSoleELuce()
		{
			zWorld mondo = Viewer.mondi.selectedWorld;
			Assert.Equal("Sample", mondo.worldName);
			Assert.StartsWith("Mondo di prova", mondo.worldDescription);
			DirectionWidget sole = ((DirectionWidget[])typeof(Viewer).GetField("lightControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(v))[0];
			Assert.Equal(new Vector3(100, 200, -100), sole.posizione);
			Assert.Equal(System.Drawing.Color.FromArgb(90, 90, 90), LoadXF.LightAmbient);
		}

		[Fact]
		public void PercorsoCreatoEKeyframeAggiuntoDallaCameraSiRileggonoConGetGT()
		{
			string nome = "Giro " + Guid.NewGuid().ToString("N");
			v.creaPercorso(nome, "prova");
			ListBox percorsi = v.windowform.ctlPercorsi.Controls.OfType<ListBox>().First();
			percorsi.SelectedItem = percorsi.Items.Cast<zGT>().Single(p => p.NomePercorso == nome);
			v.FPcamera.SetViewParameters(new Vector3(1, 2, 3), new Vector3(1, 2, 13));
			try
			{
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(v.windowform.cmdNuovoKF.caption, new object[] { EventArgs.Empty });
			}
			finally
			{
				Viewer.percorsoAttuale = null;
			}
			zGT letto = new Service1().getGT(1).Cast<zGT>().Single(p => p.NomePercorso == nome);
			Assert.Equal("prova", letto.Descrizione);
			zGTNode kf = letto.Nodi.Cast<zGTNode>().Single();
			Assert.Equal(new[] { 1.0, 2, 3, 1, 2, 13 }, new[] { kf.px, kf.py, kf.pz, kf.vx, kf.vy, kf.vz });
			Assert.Equal("nuovo", kf.Descrizione);
			Assert.Equal(1, percorsi.Items.Cast<zGT>().Single(p => p.NomePercorso == nome).Nodi.Length);
		}
	}
}
