// Chat tra viewer: i giocatori della sessione DirectPlay, i messaggi ricevuti (testo e messaggi con tag) e gli invii periodici.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectPlay;
using Microsoft.Samples.DirectX.UtilityToolkit;
using zViewer.localhost;

namespace zViewerSample
{
	public partial class zViewer : IFrameworkCallback, IDeviceCreation
	{
		private const int id_chatText = 130;
		private StaticText lbChat;
		private Timer chatTimer;

		/// <summary>
		/// Ogni giocatore (anche quello locale) entra in playerList; con quello locale la chat è connessa.
		/// </summary>
		public void PlayerCreated(object sender, PlayerCreatedEventArgs e)
		{
			playerList.Add(new Players(e.Message.PlayerID, "Giocatore " + e.Message.PlayerID));
			if (!peerObject.GetPeerInformation(e.Message.PlayerID).Local)
				return;
			localPlayerId = e.Message.PlayerID;
			isChatConnected = true;
			chatTimer = new Timer();
			chatTimer.Interval = 250;
			chatTimer.Tick += new EventHandler(chatTimer_Tick);
			chatTimer.Start();
		}

		public void PlayerDestroyed(object sender, PlayerDestroyedEventArgs e)
		{
			playerList.Remove(giocatore(e.Message.PlayerID));
		}

		public void HostMigrated(object sender, HostMigratedEventArgs e)
		{
			// l'host non passa a un altro: quando se ne va la sessione finisce (SessionTerminated)
		}

		public void SessionTerminated(object sender, SessionTerminatedEventArgs e)
		{
			isChatConnected = false;
			playerList.Clear();
			mostraChat("Sessione terminata");
		}

		/// <summary>
		/// Il pacchetto di sendmessagetochat: ChatMessageId e il testo; i messaggi con tag come li intende chi li manda
		/// (anche i propri, che tornano indietro), il resto è una riga di chat.
		/// </summary>
		public void DataReceived(object sender, ReceiveEventArgs e)
		{
			Players p = giocatore(e.Message.SenderID);
			byte[] dati = e.Message.ReceiveData.GetData();
			if (p == null || dati.Length == 0 || dati[0] != ChatMessageId)
				return;
			string testo = Encoding.Default.GetString(dati, 1, dati.Length - 1);
			string tag = Regex.Match(testo, "^<([A-Z_]+)>").Groups[1].Value;
			try
			{
				switch (tag)
				{
					case "MAT":
						p.peerMatrix = leggiMatrice(campo(testo, "MAT"));
						break;
					case "FTRANSF":
						dFrame f = ar == null || ar.FrameHierarchy == null ? null : getFrame(campo(testo, "FNAME"), (dFrame)ar.FrameHierarchy);
						if (f != null)
							f.TransformationMatrix = leggiMatrice(campo(testo, "MAT"));
						break;
					case "FORCE":
						float[] v = numeri(campo(testo, "VEC"));
						if (int.Parse(campo(testo, "ID")) == localPlayerId)
							FPcamera.velocity += new Vector3(v[0], v[1], v[2]);
						break;
					case "AVT_ID":
						p.avatar_id = int.Parse(campo(testo, "ID"));
						foreach (zAvatar a in listaAvatars.collezione)
							if (a.id == p.avatar_id)
							{
								p.Name = a.Nome;
								if (a.id < avatar.Length && avatar[a.id] == null && sampleFramework.Device != null)
								{
									avatar[a.id] = new welneTro.Oggetto3d(sampleFramework.Device, effect);
									avatar[a.id].LoadFromWeb(a.xName);
								}
							}
						break;
					case "MSGID":
						sendmessagetochat("<OK>" + campo(testo, "MSGID") + "</OK>");
						sendAvtId = true;
						break;
					case "OK":
						// 0: un viewer appena connesso (altrimenti la risposta a un <MSGID>)
						if (campo(testo, "OK") == "0")
							sendAvtId = true;
						break;
					case "DIO":
						if (campo(testo, "DIO") == "refresh" && mondi.selectedWorld != null)
						{
							listaObjectInfo = new Service1().getObjectDataList(int.Parse(mondi.selectedWorld.worldId));
							InfoPointAggiorna();
						}
						break;
					default:
						p.lastmessage = testo;
						mostraChat(p.Name + ": " + testo);
						break;
				}
			}
			catch (Exception ex)
			{
				mostraChat("Errore messaggio " + tag + ": " + ex.Message);
			}
		}

		/// <summary>
		/// Con la finestra principale aperta: una volta <MSGID>, a cui gli altri rispondono <OK> mandando di nuovo avatar
		/// e posizione (ora che i loro avatar si possono caricare); avatar e posizione quando vanno mandati (sendAvtId:
		/// all'inizio e quando un altro li chiede). La posizione che cambia la manda OnFrameMove.
		/// </summary>
		private void chatTimer_Tick(object sender, EventArgs e)
		{
			if (!isChatConnected || windowform == null || !windowform.Visible)
				return;
			if (lastmovid == 0)
				sendMSGID();
			if (sendAvtId)
			{
				sendAvtId = false;
				sendInfo();
				sendMatrix();
			}
		}

		private Players giocatore(int id)
		{
			foreach (Players p in playerList)
				if (p.playerId == id)
					return p;
			return null;
		}

		/// <summary>
		/// Aggiunge la riga a chatText (che OnFrameRender scrive con statsFont) e ne mostra le ultime righe anche in
		/// un'etichetta di hud, perché il device di questa versione non disegna testo.
		/// </summary>
		private void mostraChat(string riga)
		{
			chatText = chatText + riga + "\r\n";
			if (lbChat == null)
				lbChat = hud.AddStatic(id_chatText, "", 0, 200, 160, 300);
			string[] righe = chatText.Split('\n');
			lbChat.Text = string.Join("\n", righe, Math.Max(0, righe.Length - 16), Math.Min(righe.Length, 16));
		}

		private static string campo(string testo, string tag)
		{
			return Regex.Match(testo, "<" + tag + ">(.*?)</" + tag + ">", RegexOptions.Singleline).Groups[1].Value;
		}

		/// <summary>
		/// I numeri di serializzaNumeri.
		/// </summary>
		private static float[] numeri(string s)
		{
			return Array.ConvertAll(s.Split(';'), t => float.Parse(t, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// La matrice di serializeMatrix: i 16 numeri da M11 a M44.
		/// </summary>
		private static unsafe Matrix leggiMatrice(string s)
		{
			float[] n = numeri(s);
			Matrix m = new Matrix();
			float* p = &m.M11;
			for (int i = 0; i < 16; i++)
				p[i] = n[i];
			return m;
		}
	}
}
