// Issue 11: chat between two viewers over the DirectPlay stand-in: chat lines, avatars, positions, forces, frame moves, refresh notices, players leaving.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectPlay;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;
using zViewerSample;
using Viewer = zViewerSample.zViewer;

namespace zViewer.Tests
{
	/// <summary>
	/// The xUnit collection named server runs its test classes one at a time and hands this
	/// constructor the WorldServerFixture; the static Viewer state these tests change is put back
	/// in Dispose.
	/// </summary>
	[Collection("server")]
	public class ChatTests : IDisposable
	{
		// a hosts the session (player 1), b joins it (player 2).
		readonly Viewer a = Nuovo(), b = Nuovo();
		/// <summary>
		/// selectedWorld and ar are static, shared by every viewer, so they are saved here for
		/// Dispose to restore after a test replaces them.
		/// </summary>
		readonly localhost.zWorld mondo = Viewer.mondi.selectedWorld;
		readonly AnimationRootFrame scena = Viewer.ar;

		public ChatTests(WorldServerFixture server)
		{
			// Listening on port 0 lets the system choose a free port, which is read and released
			// so the host can open its session on it.
			TcpListener libera = new TcpListener(IPAddress.Loopback, 0);
			libera.Start();
			int porta = ((IPEndPoint)libera.LocalEndpoint).Port;
			libera.Stop();
			a.peerObject.Host(porta);
			b.peerObject.Connect("localhost", porta);
			// No test starts until each viewer lists both players, the host as 1 and the joiner as
			// 2.
			Attendi(() => a.playerList.Count == 2 && b.playerList.Count == 2);
		}

		public void Dispose()
		{
			b.peerObject.Dispose();
			a.peerObject.Dispose();
			// isChatConnected is static, so a value left by one test would be seen by the next.
			Viewer.isChatConnected = false;
			Viewer.mondi.selectedWorld = mondo;
			Viewer.ar = scena;
		}

		// The Peer with the handlers, as InitializeApplication wires it.
		static Viewer Nuovo()
		{
			// Each viewer gets its own Framework and Peer and no device, so only the messaging
			// handlers run.
			Viewer v = new Viewer(new Framework());
			v.peerObject = new Peer();
			v.peerObject.PlayerCreated += new PlayerCreatedEventHandler(v.PlayerCreated);
			v.peerObject.PlayerDestroyed += new PlayerDestroyedEventHandler(v.PlayerDestroyed);
			v.peerObject.HostMigrated += new HostMigratedEventHandler(v.HostMigrated);
			v.peerObject.Receive += new ReceiveEventHandler(v.DataReceived);
			v.peerObject.SessionTerminated += new SessionTerminatedEventHandler(v.SessionTerminated);
			GC.SuppressFinalize(v); // ~zViewer needs a loaded scene (al), which these viewers never load
			return v;
		}

		// The events come through the WinForms message loop when the test thread has one.
		static void Attendi(Func<bool> fatto)
		{
			// Up to 200 rounds of 25 ms, about five seconds; the condition is checked again after
			// the loop, so a timeout fails the test.
			for (int i = 0; i < 200 && !fatto(); i++)
			{
				Application.DoEvents();
				Thread.Sleep(25);
			}
			Assert.True(fatto());
		}

		static Viewer.Players Giocatore(Viewer v, int id)
		{
			// Single throws when the viewer lists no player, or more than one, with that id.
			return v.playerList.Cast<Viewer.Players>().Single(p => p.playerId == id);
		}

		[Fact]
		public void ChatLineAvatarAndPositionReachTheOtherViewer()
		{
			Assert.True(Viewer.isChatConnected);
			b.windowform = new zViewerMain();
			// The avatar id sent by sendInfo is what a must then record for player 2.
			b.avatarDialog.avatar_id = 1;
			b.sendInfo();
			// A character of two bytes in the default encoding (UTF-8) is sent too.
			b.windowform.rtfSend.Text = "ciao città";
			// The send handler is private, so it is invoked by reflection with the window as
			// sender.
			Avvio.Chiama(b, "windowform_onSendText", b.windowform, EventArgs.Empty);
			b.myWorld = Matrix.Translation(1, 2, 3);
			b.sendMatrix();

			Viewer.Players bVistoDaA = Giocatore(a, 2);
			// M43 is the z translation: once it is 3 the matrix from sendMatrix has arrived, and
			// the next line checks all of it.
			Attendi(() => bVistoDaA.peerMatrix.M43 == 3);
			Assert.Equal(Matrix.Translation(1, 2, 3), bVistoDaA.peerMatrix);
			Assert.Equal(1, bVistoDaA.avatar_id);
			// The chat line shows up in both logs, the sender's included.
			Assert.Contains("Miss Blue: ciao città", a.chatText);
			Assert.Contains("Miss Blue: ciao città", b.chatText);
		}

		[Fact]
		public void RefreshNoticeReloadsTheObjectInformation()
		{
			// World id "1" matches the 1 passed to getObjectDataList below, so the server's count
			// for that world is the expected size after the reload.
			Viewer.mondi.selectedWorld = new localhost.zWorld { worldId = "1" };
			int oggetti = new localhost.Service1().getObjectDataList(1).collezione.Length;
			// With a's list emptied first, only the reload caused by b's notice can bring it back
			// to the server's count.
			a.listaObjectInfo = new localhost.zObjectInfoList { collezione = new object[0] };

			b.notificaNuoviDati();

			Attendi(() => a.listaObjectInfo.collezione.Length == oggetti);
			// A count of zero would let the wait pass on the empty list set above.
			Assert.NotEqual(0, oggetti);
		}

		[Fact]
		public void ForceFrameMoveAndMessageIdActOnTheOtherViewer()
		{
			a.FPcamera.velocity = new Vector3();
			b.FPcamera.velocity = new Vector3();
			// The second force, (0, 0, 2), is what a's velocity must end at; b's own camera must
			// stay still.
			b.sendForce(new Vector3(0, 0, 5), 3);
			b.sendForce(new Vector3(0, 0, 2), 1);
			Attendi(() => a.FPcamera.velocity.Z != 0);
			Assert.Equal(new Vector3(0, 0, 2), a.FPcamera.velocity);
			Assert.Equal(new Vector3(), b.FPcamera.velocity);

			// The static scene is replaced by a root with one child named cassa, the name
			// sendFrameMovement sends; a must set that frame's transform, whose M42, the y
			// translation, becomes 4.
			Viewer.ar = new AnimationRootFrame();
			Viewer.dFrame radice = new Viewer.dFrame(), cassa = new Viewer.dFrame();
			cassa.Name = "cassa";
			Frame.AppendChild(radice, cassa);
			Viewer.ar.FrameHierarchy = radice;
			b.sendFrameMovement("cassa", Matrix.Translation(0, 4, 0));
			Attendi(() => cassa.TransformationMatrix.M42 == 4);

			// Clearing sendAvtId first means only b's message id can set it again.
			a.sendAvtId = false;
			b.sendMSGID();
			Attendi(() => a.sendAvtId);
		}

		[Fact]
		public void PlayerLeavingIsRemoved()
		{
			// Only the joiner leaves: a keeps itself, player 1, and the session stays open.
			b.peerObject.Dispose();
			Attendi(() => a.playerList.Count == 1);
			Assert.Equal(1, ((Viewer.Players)a.playerList[0]).playerId);
			Assert.True(Viewer.isChatConnected);
		}

		[Fact]
		public void HostLeavingEndsTheSession()
		{
			// When the host's peer goes, b's session ends: its list empties, isChatConnected turns
			// false and the log ends with the notice.
			a.peerObject.Dispose();
			Attendi(() => !Viewer.isChatConnected);
			Assert.Empty(b.playerList);
			Assert.EndsWith("Sessione terminata\r\n", b.chatText);
		}
	}
}
