// Stand-in for the DirectX sample framework (customised copy): cameras, written from zViewer's callers.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;

namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	public enum CameraKeys : byte
	{
		StrafeLeft, StrafeRight, MoveForward, MoveBackward, MoveUp, MoveDown, MaxKeys,
		Unknown = 0xff
	}

	public class Camera
	{
		protected Vector3 eye, lookAt;
		protected float yaw, pitch, distance = 1;
		protected Matrix view = Matrix.Identity, projection = Matrix.Identity;
		/// <summary>Speed multiplier: the first person camera moves vMult / 4 units a second.</summary>
		public int vMult = 1;
		/// <summary>Set by the framework while the left button is held down on its window.</summary>
		internal static bool viewDragged;

		public Vector3 EyeLocation { get { return eye; } }
		public Vector3 LookAtPoint { get { return lookAt; } }
		public Matrix ViewMatrix { get { return view; } }
		public Matrix ProjectionMatrix { get { return projection; } }

		public void SetViewParameters(Vector3 eye, Vector3 lookAt)
		{
			Vector3 dir = lookAt - eye;
			if (dir.Length() == 0) dir = new Vector3(0, 0, 1);
			distance = dir.Length();
			dir.Normalize();
			yaw = (float)Math.Atan2(dir.X, dir.Z);
			pitch = -(float)Math.Asin(Math.Max(-1f, Math.Min(1f, dir.Y)));
			this.eye = eye;
			UpdateView();
		}

		public void SetProjectionParameters(float fov, float aspect, float near, float far)
		{
			projection = Matrix.PerspectiveFovLH(fov, aspect, near, far);
		}

		protected Vector3 Direction
		{
			get { return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), -(float)Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch))); }
		}

		protected void UpdateView()
		{
			pitch = Math.Max(-1.55f, Math.Min(1.55f, pitch));
			lookAt = eye + Direction * distance;
			view = Matrix.LookAtLH(eye, lookAt, new Vector3(0, 1, 0));
		}

		public static CameraKeys MapKey(IntPtr param)
		{
			switch ((Keys)(int)param)
			{
				case Keys.Left: case Keys.A: return CameraKeys.StrafeLeft;
				case Keys.Right: case Keys.D: return CameraKeys.StrafeRight;
				case Keys.Up: case Keys.W: return CameraKeys.MoveForward;
				case Keys.Down: case Keys.S: return CameraKeys.MoveBackward;
				case Keys.PageUp: case Keys.E: return CameraKeys.MoveUp;
				case Keys.PageDown: case Keys.Q: return CameraKeys.MoveDown;
				default: return CameraKeys.Unknown;
			}
		}

		public virtual void FrameMove(float elapsedTime) { }
	}

	/// <summary>keys[] (indexed by CameraKeys) move the eye; dragging with the left button on the framework's window turns it. FWD goes back to FEYE / FLAT.</summary>
	public class FirstPersonCamera : Camera
	{
		public static float cxAltezza = 3;
		public bool[] keys = new bool[(int)CameraKeys.MaxKeys];
		public Vector3 velocity;
		public Vector3 FEYE, FLAT = new Vector3(0, 0, 1);
		public Point center;
		public int left, top;
		Point lastMouse;
		bool dragging;

		public Matrix cameraWorld { get { return Matrix.Invert(view); } }

		public void setEye(Vector3 eye) { this.eye = eye; UpdateView(); }

		public void FWD()
		{
			velocity = Vector3.Empty;
			SetViewParameters(FEYE, FLAT);
		}

		/// <summary>A collision puts the eye at v and stops the movement.</summary>
		public void annullaMovimentoAttrRifr2(Vector3 v) { velocity = Vector3.Empty; setEye(v); }

		/// <summary>A crossing of a collision surface puts the eye back at v and stops the movement.</summary>
		public void annullaMovimentoAttrRifr3(Vector3 v) { velocity = Vector3.Empty; setEye(v); }

		public override void FrameMove(float elapsedTime)
		{
			Mouse();
			Vector3 dir = Direction;
			Vector3 right = new Vector3((float)Math.Cos(yaw), 0, -(float)Math.Sin(yaw));
			Vector3 move = Vector3.Empty;
			if (keys[(int)CameraKeys.MoveForward]) move += dir;
			if (keys[(int)CameraKeys.MoveBackward]) move -= dir;
			if (keys[(int)CameraKeys.StrafeRight]) move += right;
			if (keys[(int)CameraKeys.StrafeLeft]) move -= right;
			if (keys[(int)CameraKeys.MoveUp]) move += new Vector3(0, 1, 0);
			if (keys[(int)CameraKeys.MoveDown]) move -= new Vector3(0, 1, 0);
			if (move.Length() > 0)
			{
				move.Normalize();
				velocity = move * (vMult / 4f);
			}
			else
				velocity = velocity * Math.Max(0f, 1f - 5f * elapsedTime);
			eye = eye + velocity * elapsedTime;
			UpdateView();
		}

		void Mouse()
		{
			Point p = Cursor.Position;
			if (!viewDragged) { dragging = false; return; }
			if (dragging)
			{
				yaw += (p.X - lastMouse.X) * 0.005f;
				pitch += (p.Y - lastMouse.Y) * 0.005f;
			}
			dragging = true;
			lastMouse = p;
		}
	}

	/// <summary>Dragging with the left button on the framework's window turns the model: WorldMatrix, the arcball's rotation.</summary>
	public class ModelViewerCamera : Camera
	{
		Matrix world = Matrix.Identity;
		Point lastMouse;
		bool dragging;

		public Matrix WorldMatrix { get { return world; } }

		public override void FrameMove(float elapsedTime)
		{
			Point p = Cursor.Position;
			if (!viewDragged) { dragging = false; return; }
			if (dragging)
				world *= Matrix.RotationY(-(p.X - lastMouse.X) * 0.01f) * Matrix.RotationX(-(p.Y - lastMouse.Y) * 0.01f);
			dragging = true;
			lastMouse = p;
		}

		public void SetRadius(float defaultRadius, float minRadius, float maxRadius)
		{
			distance = Math.Max(minRadius, Math.Min(maxRadius, defaultRadius));
			eye = lookAt - Direction * distance;
			UpdateView();
		}
	}
}
