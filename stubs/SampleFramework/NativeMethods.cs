// Stand-in for the DirectX sample framework (customised copy): NativeMethods without Win32, written from zViewer's callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	public static class NativeMethods
	{
		public enum WindowMessage
		{
			WM_KEYDOWN = 0x0100, WM_KEYUP = 0x0101, WM_MOUSEMOVE = 0x0200, WM_LBUTTONDOWN = 0x0201, WM_LBUTTONUP = 0x0202,
			WM_RBUTTONDOWN = 0x0204, WM_RBUTTONUP = 0x0205, WM_MOUSEWHEEL = 0x020A, WM_PRINT = 0x0317
		}

		/// <summary>Screen to client coordinates of the WinForms control with that handle; false when there is none.</summary>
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
