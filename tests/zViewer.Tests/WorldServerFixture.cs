using System;
using System.Diagnostics;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace zViewer.Tests
{
	// Starts the world server stand-in on the localhost port of the tests' settings, over a copy of its media folder.
	public class WorldServerFixture : IDisposable
	{
		public static readonly string Repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
		/// <summary>
		/// A fresh folder per fixture, so no run touches the stub's own media or another run's
		/// copy.
		/// </summary>
		public readonly string Media = Path.Combine(Path.GetTempPath(), "zviewer-media-" + Guid.NewGuid().ToString("N"));
		public readonly int Port;
		Process server;

		public WorldServerFixture()
		{
			Directory.CreateDirectory(Media);
			foreach (string f in Directory.GetFiles(Path.Combine(Repo, "stubs/WorldServer/media")))
				File.Copy(f, Path.Combine(Media, Path.GetFileName(f)));
			// The port comes from mediaURL, so the stub listens where the program under test
			// looks.
			Port = new Uri(ConfigurationManager.AppSettings["mediaURL"]).Port;
			server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Repo, "stubs/WorldServer/bin/Debug/net48/WorldServer.exe") + "\" " + Port + " \"" + Media + "\"") { UseShellExecute = false });
			// Up to 100 connection attempts 100 ms apart, about 10 s; the first accepted
			// connection ends the wait.
			for (int i = 0; i < 100; i++, Thread.Sleep(100))
				try { new TcpClient("localhost", Port).Close(); return; } catch (SocketException) { }
			throw new Exception("world server did not start");
		}

		public void Dispose()
		{
			// The process is killed before its media copy is deleted.
			server.Kill();
			Directory.Delete(Media, true);
		}
	}

	[CollectionDefinition("server")]
	public class ServerCollection : ICollectionFixture<WorldServerFixture> { }
}
