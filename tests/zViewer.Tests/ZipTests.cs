// Issue 6: scenes zipped as .xz: decompressFile over the vjslib stand-in, and POST_SCENA's zip of the scene uploaded.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Viewer = zViewerSample.zViewer;

namespace zViewer.Tests
{
	[Collection("server")]
	public class ZipTests : IDisposable
	{
		readonly WorldServerFixture server;
		readonly string dir = Path.Combine(Path.GetTempPath(), "zviewer-zip-" + Guid.NewGuid().ToString("N")), cwd = Environment.CurrentDirectory;
		readonly string media = Path.Combine(WorldServerFixture.Repo, "stubs/WorldServer/media");
		readonly localhost.zWorld mondo = Viewer.mondi.selectedWorld;
		readonly Microsoft.DirectX.Direct3D.AnimationRootFrame scena = Viewer.ar;

		public ZipTests(WorldServerFixture f) { server = f; }

		public void Dispose()
		{
			Environment.CurrentDirectory = cwd;
			Viewer.mondi.selectedWorld = mondo;
			Viewer.ar = scena;
			try { Directory.Delete(dir, true); } catch (Exception) { }
		}

		static void Decomprimi(Viewer v, string xz, string x)
		{
			typeof(Viewer).GetMethod("decompressFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(v, new object[] { xz, x });
		}

		[Fact]
		public void DecompressFileMetteLaXColNomeDatoELAltroInTCacheMaNienteFuori()
		{
			Directory.CreateDirectory(Path.Combine(dir, "TCache/0"));
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vjslib.dll"), Path.Combine(dir, "vjslib.dll"));
			File.Copy(Path.Combine(media, "sample.xz"), Path.Combine(dir, "scena.xz"));
			using (ZipArchive z = ZipFile.Open(Path.Combine(dir, "scena.xz"), ZipArchiveMode.Update))
			using (StreamWriter w = new StreamWriter(z.CreateEntry("../fuori.jpg").Open()))
				w.Write("fuori");
			Environment.CurrentDirectory = dir;
			Viewer v = new Viewer(new Microsoft.Samples.DirectX.UtilityToolkit.Framework());
			GC.SuppressFinalize(v);

			Decomprimi(v, "scena.xz", "null.x");

			Assert.Equal(File.ReadAllBytes(Path.Combine(media, "sample.x")), File.ReadAllBytes("null.x"));
			foreach (string t in new[] { "legno.jpg", "pavimento.jpg", "pietra.jpg" })
				Assert.Equal(File.ReadAllBytes(Path.Combine(media, t)), File.ReadAllBytes(Path.Combine("TCache", t)));
			Assert.False(File.Exists("fuori.jpg"));
			// The J# libraries missing beside vjslib.dll come from the media server.
			Assert.True(File.Exists("vjscor.dll") && File.Exists("vjsnativ.dll"));
		}

		[Fact]
		public void PostScenaCaricaSulServerLoZipDellaScenaEDelleTextureCheSiRiscompatta()
		{
			Viewer v = WorldServerTests.Carica(dir);
			for (int i = 0; i < 100 && v.al.SharedTextures.Count < 3; i++)
				System.Threading.Thread.Sleep(50);
			// The textures also where the scene's .xz left them, one with its low resolution copy.
			foreach (string t in new[] { "legno.jpg", "pavimento.jpg", "pietra.jpg", "0/legno.jpg" })
				File.Copy(Path.GetFileName(t), Path.Combine("TCache", t));
			// A world named by an earlier published zip is published again under today's date.
			Viewer.mondi.selectedWorld.worldName = @"C:\mondi\01-02-2003Sample.xz";
			Timer ok = new Timer { Interval = 50 };
			ok.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToArray())
					f.Close();
			};
			ok.Start();
			try
			{
				v.POST_SCENA();
			}
			finally
			{
				ok.Dispose();
			}

			string zip = DateTime.Today.ToShortDateString().Replace("/", "-") + "Sample.xz";
			using (ZipArchive z = ZipFile.OpenRead(zip))
				Assert.Equal(new[] { "0/legno.jpg", "legno.jpg", "pavimento.jpg", "pietra.jpg", "tmpo.x" }, z.Entries.Select(e => e.FullName).OrderBy(n => n));
			Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(Path.Combine(server.Media, zip)));
			Directory.Delete("TCache", true);
			Directory.CreateDirectory("TCache/0");
			Decomprimi(v, zip, "di nuovo.x");
			Assert.Equal(File.ReadAllBytes("tmpo.x"), File.ReadAllBytes("di nuovo.x"));
			Assert.Equal(File.ReadAllBytes("legno.jpg"), File.ReadAllBytes("TCache/0/legno.jpg"));
			Assert.Equal(File.ReadAllBytes("pietra.jpg"), File.ReadAllBytes("TCache/pietra.jpg"));
		}
	}
}
