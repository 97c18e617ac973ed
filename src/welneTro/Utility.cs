// Start-up update checks against the version the media server publishes, downloads from the media URL, materials.
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace welneTro
{
	public class Utility
	{
		/// <summary>
		/// Versione pubblicata dal media server in version.txt; null se il server non risponde o il testo non è una versione.
		/// </summary>
		private static Version versionePubblicata()
		{
			try
			{
				WebClient wc = new WebClient();
				return new Version(wc.DownloadString(zViewerSample.zViewer.getMediaURL() + "version.txt").Trim());
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Un aggiornamento obbligatorio va installato quando la versione pubblicata ha un numero principale più alto di questa.
		/// </summary>
		public static bool checkIfUpdateIsToDeploy()
		{
			Version v = versionePubblicata();
			if (v == null || v.Major <= Assembly.GetExecutingAssembly().GetName().Version.Major)
				return false;
			MessageBox.Show("Aggiornamento obbligatorio: installare zViewer " + v + " da " + zViewerSample.zViewer.getMediaURL(), "zViewer");
			return true;
		}

		/// <summary>
		/// Una versione più recente di questa è pubblicata sul media server.
		/// </summary>
		public static bool checkNewVersion()
		{
			Version v = versionePubblicata();
			if (v == null || v <= Assembly.GetExecutingAssembly().GetName().Version)
				return false;
			MessageBox.Show("È disponibile zViewer " + v + " su " + zViewerSample.zViewer.getMediaURL(), "zViewer");
			return true;
		}

		/// <summary>
		/// Scarica il file dal media URL con lo stesso nome nella cartella corrente e ne restituisce il nome (mode è sempre 0).
		/// </summary>
		public static object loadFilefromweb(string fileName, int mode)
		{
			File.WriteAllBytes(fileName, loadObjectfromWebtoMemoryStream(fileName).ToArray());
			return fileName;
		}

		public static MemoryStream loadObjectfromWebtoMemoryStream(string nomefile)
		{
			return new MemoryStream(new WebClient().DownloadData(zViewerSample.zViewer.getMediaURL() + nomefile));
		}

		public static Material InitMaterial(Color c)
		{
			Material m = new Material();
			m.Diffuse = c;
			m.Ambient = c;
			return m;
		}
	}
}
