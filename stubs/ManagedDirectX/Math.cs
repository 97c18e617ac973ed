// Stand-in for Managed DirectX 9 (Microsoft.DirectX): vectors, matrices (row vectors, left-handed) and planes, written from zViewer's callers.
using System;

namespace Microsoft.DirectX
{
	public struct Vector2
	{
		public float X, Y;
		public Vector2(float valueX, float valueY) { X = valueX; Y = valueY; }
		public static Vector2 Empty { get { return new Vector2(); } }
		public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
		public void Normalize() { float l = Length(); if (l > 0) { X /= l; Y /= l; } }
		public static float Dot(Vector2 left, Vector2 right) { return left.X * right.X + left.Y * right.Y; }
		public static Vector2 operator -(Vector2 left, Vector2 right) { return new Vector2(left.X - right.X, left.Y - right.Y); }
		public static Vector2 operator +(Vector2 left, Vector2 right) { return new Vector2(left.X + right.X, left.Y + right.Y); }
		public static Vector2 operator *(float right, Vector2 left) { return new Vector2(left.X * right, left.Y * right); }
		public static Vector2 operator *(Vector2 left, float right) { return new Vector2(left.X * right, left.Y * right); }
	}

	public struct Vector3
	{
		public float X, Y, Z;
		public Vector3(float valueX, float valueY, float valueZ) { X = valueX; Y = valueY; Z = valueZ; }
		public static Vector3 Empty { get { return new Vector3(); } }
		public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }
		public static float Length(Vector3 source) { return source.Length(); }
		public void Normalize() { float l = Length(); if (l > 0) { X /= l; Y /= l; Z /= l; } }
		public static Vector3 Cross(Vector3 left, Vector3 right)
		{
			return new Vector3(left.Y * right.Z - left.Z * right.Y, left.Z * right.X - left.X * right.Z, left.X * right.Y - left.Y * right.X);
		}
		public static float Dot(Vector3 left, Vector3 right) { return left.X * right.X + left.Y * right.Y + left.Z * right.Z; }
		public static Vector3 Subtract(Vector3 left, Vector3 right) { return left - right; }
		public void TransformCoordinate(Matrix sourceMatrix) { this = TransformCoordinate(this, sourceMatrix); }
		public static Vector3 TransformCoordinate(Vector3 source, Matrix m)
		{
			float x = source.X * m.M11 + source.Y * m.M21 + source.Z * m.M31 + m.M41;
			float y = source.X * m.M12 + source.Y * m.M22 + source.Z * m.M32 + m.M42;
			float z = source.X * m.M13 + source.Y * m.M23 + source.Z * m.M33 + m.M43;
			float w = source.X * m.M14 + source.Y * m.M24 + source.Z * m.M34 + m.M44;
			// When w is 0 the point is left undivided here, whereas D3DX always divides by w.
			if (w != 0 && w != 1) { x /= w; y /= w; z /= w; }
			return new Vector3(x, y, z);
		}
		public void TransformNormal(Matrix m)
		{
			this = new Vector3(X * m.M11 + Y * m.M21 + Z * m.M31, X * m.M12 + Y * m.M22 + Z * m.M32, X * m.M13 + Y * m.M23 + Z * m.M33);
		}
		public static Vector3 operator +(Vector3 left, Vector3 right) { return new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z); }
		public static Vector3 operator -(Vector3 left, Vector3 right) { return new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z); }
		public static Vector3 operator -(Vector3 vec) { return new Vector3(-vec.X, -vec.Y, -vec.Z); }
		public static Vector3 operator *(Vector3 left, float right) { return new Vector3(left.X * right, left.Y * right, left.Z * right); }
		public static Vector3 operator *(float right, Vector3 left) { return new Vector3(left.X * right, left.Y * right, left.Z * right); }
		public static bool operator ==(Vector3 left, Vector3 right) { return left.X == right.X && left.Y == right.Y && left.Z == right.Z; }
		public static bool operator !=(Vector3 left, Vector3 right) { return !(left == right); }
		public override string ToString() { return "X: " + X + " Y: " + Y + " Z: " + Z; }
	}

	public struct Vector4
	{
		public float X, Y, Z, W;
		public Vector4(float valueX, float valueY, float valueZ, float valueW) { X = valueX; Y = valueY; Z = valueZ; W = valueW; }
	}

	public struct Matrix
	{
		public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

		public static Matrix Identity { get { Matrix m = new Matrix(); m.M11 = m.M22 = m.M33 = m.M44 = 1; return m; } }

		internal unsafe float this[int r, int c]
		{
			get { fixed (float* p = &M11) return p[r * 4 + c]; }
			set { fixed (float* p = &M11) p[r * 4 + c] = value; }
		}

		public void Invert() { this = Invert(this); }

		public static Matrix Invert(Matrix source)
		{
			double[,] a = new double[4, 8];
			for (int r = 0; r < 4; r++) { for (int c = 0; c < 4; c++) a[r, c] = source[r, c]; a[r, 4 + r] = 1; }
			for (int c = 0; c < 4; c++)
			{
				int p = c;
				for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
				if (Math.Abs(a[p, c]) < 1e-30) return source;
				for (int k = 0; k < 8; k++) { double t = a[c, k]; a[c, k] = a[p, k]; a[p, k] = t; }
				double d = a[c, c];
				for (int k = 0; k < 8; k++) a[c, k] /= d;
				for (int r = 0; r < 4; r++)
				{
					if (r == c || a[r, c] == 0) continue;
					double f = a[r, c];
					for (int k = 0; k < 8; k++) a[r, k] -= f * a[c, k];
				}
			}
			Matrix m = new Matrix();
			for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) m[r, c] = (float)a[r, 4 + c];
			return m;
		}

		public static Matrix LookAtLH(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
		{
			Vector3 z = cameraTarget - cameraPosition; z.Normalize();
			Vector3 x = Vector3.Cross(cameraUpVector, z); x.Normalize();
			Vector3 y = Vector3.Cross(z, x);
			Matrix m = Identity;
			m.M11 = x.X; m.M12 = y.X; m.M13 = z.X;
			m.M21 = x.Y; m.M22 = y.Y; m.M23 = z.Y;
			m.M31 = x.Z; m.M32 = y.Z; m.M33 = z.Z;
			m.M41 = -Vector3.Dot(x, cameraPosition); m.M42 = -Vector3.Dot(y, cameraPosition); m.M43 = -Vector3.Dot(z, cameraPosition);
			return m;
		}

		public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane)
		{
			float ys = (float)(1 / Math.Tan(fieldOfViewY / 2));
			Matrix m = new Matrix();
			m.M11 = ys / aspectRatio; m.M22 = ys;
			m.M33 = zfarPlane / (zfarPlane - znearPlane); m.M34 = 1;
			m.M43 = -znearPlane * zfarPlane / (zfarPlane - znearPlane);
			return m;
		}

		public static Matrix RotationX(float angle)
		{
			float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
			Matrix m = Identity; m.M22 = c; m.M23 = s; m.M32 = -s; m.M33 = c; return m;
		}
		public static Matrix RotationY(float angle)
		{
			float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
			Matrix m = Identity; m.M11 = c; m.M13 = -s; m.M31 = s; m.M33 = c; return m;
		}
		public static Matrix RotationZ(float angle)
		{
			float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
			Matrix m = Identity; m.M11 = c; m.M12 = s; m.M21 = -s; m.M22 = c; return m;
		}
		public static Matrix RotationYawPitchRoll(float yaw, float pitch, float roll) { return RotationZ(roll) * RotationX(pitch) * RotationY(yaw); }
		public static Matrix Scaling(float x, float y, float z) { Matrix m = Identity; m.M11 = x; m.M22 = y; m.M33 = z; return m; }
		public static Matrix Scaling(Vector3 v) { return Scaling(v.X, v.Y, v.Z); }
		public static Matrix Translation(float x, float y, float z) { Matrix m = Identity; m.M41 = x; m.M42 = y; m.M43 = z; return m; }
		public static Matrix Translation(Vector3 v) { return Translation(v.X, v.Y, v.Z); }
		public static Matrix TransposeMatrix(Matrix source)
		{
			Matrix m = new Matrix();
			for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) m[r, c] = source[c, r];
			return m;
		}
		public static Matrix operator *(Matrix left, Matrix right)
		{
			Matrix m = new Matrix();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					m[r, c] = left[r, 0] * right[0, c] + left[r, 1] * right[1, c] + left[r, 2] * right[2, c] + left[r, 3] * right[3, c];
			return m;
		}
	}

	public struct Plane
	{
		public float A, B, C, D;
		public void Normalize() { float l = (float)Math.Sqrt(A * A + B * B + C * C); if (l > 0) { A /= l; B /= l; C /= l; D /= l; } }
	}
}
