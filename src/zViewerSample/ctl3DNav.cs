// Pannello di navigazione: trascinando col sinistro si guarda intorno, col destro ci si sposta (letti da Automobile).
using System.Windows.Forms;
using Microsoft.DirectX;

namespace zViewerSample
{
	public class ctl3DNav : UserControl
	{
		public static Vector3 movement = Vector3.Empty;
		private static Vector2 lookAt = Vector2.Empty;

		public static Vector2 getLookAt()
		{
			return lookAt;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Vector2 d = new Vector2((e.X - Width / 2f) / Width, (Height / 2f - e.Y) / Height);
			if (e.Button == MouseButtons.Left)
				lookAt = d;
			else if (e.Button == MouseButtons.Right)
				movement = new Vector3(d.X, 0, d.Y);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			lookAt = Vector2.Empty;
			movement = Vector3.Empty;
		}
	}
}
