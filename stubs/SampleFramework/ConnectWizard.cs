// Stand-in for the DirectPlay sample framework's ConnectWizard: a host-or-join dialog over Peer, written from zViewer's callers.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.DirectPlay;

namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	public class ConnectWizard
	{
		readonly Peer peer;
		readonly string sampleName;

		/// <summary>
		/// The application guid is dropped here, so sessions are not tied to it, unlike the
		/// DirectPlay sample wizard, which uses that guid to host and find sessions of the
		/// application.
		/// </summary>
		public ConnectWizard(Peer peer, Guid application, string sampleName) { this.peer = peer; this.sampleName = sampleName; }

		public int DefaultPort { get; set; }

		/// <summary>Hosts a session on the port or joins the one at address:port; false when the dialog is cancelled.</summary>
		public bool StartWizard()
		{
			using (Form f = new Form { Text = sampleName, FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(260, 120), StartPosition = FormStartPosition.CenterScreen })
			{
				RadioButton host = new RadioButton { Text = "Host a session", Location = new Point(10, 8), Size = new Size(240, 20), Checked = true };
				RadioButton join = new RadioButton { Text = "Join the session at", Location = new Point(10, 30), Size = new Size(240, 20) };
				TextBox address = new TextBox { Text = "localhost", Location = new Point(28, 54), Size = new Size(150, 20) };
				TextBox port = new TextBox { Text = DefaultPort.ToString(), Location = new Point(184, 54), Size = new Size(66, 20) };
				System.Windows.Forms.Button ok = new System.Windows.Forms.Button { Text = "OK", Location = new Point(94, 88) };
				System.Windows.Forms.Button cancel = new System.Windows.Forms.Button { Text = "Cancel", Location = new Point(175, 88), DialogResult = DialogResult.Cancel };
				ok.Click += (s, e) =>
				{
					try
					{
						if (host.Checked) peer.Host(int.Parse(port.Text));
						else peer.Connect(address.Text, int.Parse(port.Text));
						f.DialogResult = DialogResult.OK;
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message, sampleName);
					}
				};
				f.AcceptButton = ok;
				f.CancelButton = cancel;
				f.Controls.AddRange(new System.Windows.Forms.Control[] { host, join, address, port, ok, cancel });
				return f.ShowDialog() == DialogResult.OK;
			}
		}
	}
}
