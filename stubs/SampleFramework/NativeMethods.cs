// Stand-in for the DirectX sample framework (customised copy): NativeMethods without Win32, written from zViewer's callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	public static class NativeMethods
	{
		public enum WindowMessage { WM_PRINT = 0x0317 }

		public static bool ScreenToClient(IntPtr hWnd, ref Point point)
		{
			Control c = Control.FromHandle(hWnd);
			if (c == null) return false;
			point = c.PointToClient(point);
			return true;
		}

		/// <summary>Only WM_PRINT: the control with that handle draws itself into the device context in wParam.</summary>
		public static IntPtr SendMessage(IntPtr hWnd, WindowMessage msg, IntPtr wParam, IntPtr lParam)
		{
			Control c = Control.FromHandle(hWnd);
			if (msg != WindowMessage.WM_PRINT || c == null || c.Width <= 0 || c.Height <= 0) return IntPtr.Zero;
			using (Bitmap b = new Bitmap(c.Width, c.Height))
			using (Graphics g = Graphics.FromHdc(wParam))
			{
				c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
				g.DrawImage(b, 0, 0);
			}
			return IntPtr.Zero;
		}
	}
}
