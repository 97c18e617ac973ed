// Octree: the triangle and vertex helpers over a mesh's buffers and a spatial subdivision of its triangles for ray tests.
using System;
using System.Collections;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace welneTro
{
	/// <summary>
	/// Vertice Position, Normal, Texture1, Tangent (44 byte, come il Clone di oggetto3d).
	/// </summary>
	public struct D3DVERTEX_TAN
	{
		public Vector3 p;
		public Vector3 n;
		public float tu;
		public float tv;
		public Vector3 tangente;
	}

	/// <summary>
	/// Suddivide i triangoli di un mesh in un albero di scatole; Intersect dà il colpo più vicino
	/// come Mesh.Intersect.
	/// </summary>
	public class Octree
	{
		public delegate void TriangleOpEventHandler(object sender, int tri);
		/// <summary>
		/// Raised while the tree is built with the number of triangles placed so far.
		/// </summary>
		public event TriangleOpEventHandler OnTriangleOp;
		/// <summary>
		/// The number of triangles of the mesh being built.
		/// </summary>
		public long currentTriangleSetNumber;

		/// <summary>
		/// Inner nodes have eight children and facce set to null; leaves keep the indices of the
		/// triangles whose bounding boxes touch their box.
		/// </summary>
		class Nodo
		{
			public Vector3 min, max;
			public ArrayList facce = new ArrayList();
			public Nodo[] figli;
		}

		/// <summary>
		/// The mesh the tree was last built for; Intersect compares references with it to decide
		/// whether to rebuild.
		/// </summary>
		Mesh meshAlbero;
		/// <summary>
		/// Positions are copied at build time, so edits to the vertex buffer afterwards are not
		/// seen until costruisci runs again.
		/// </summary>
		Vector3[] vertici;
		int[] indici;
		Nodo radice;

		/// <summary>
		/// Builds the tree over the mesh's triangles (Intersect does it on the first call with a new mesh).
		/// </summary>
		public void costruisci(Mesh mesh)
		{
			int nf = mesh.NumberFaces;
			currentTriangleSetNumber = nf;
			D3DVERTEX_TAN[] v = getVertexArray(mesh, 0, mesh.NumberVertices);
			vertici = new Vector3[v.Length];
			for (int i = 0; i < v.Length; i++)
				vertici[i] = v[i].p;
			indici = leggiIndici(mesh);
			radice = new Nodo();
			// Starts inverted so the first triangle's box replaces it; with no faces it stays
			// inverted and dividi leaves the root as an empty leaf.
			radice.min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			radice.max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for (int f = 0; f < nf; f++)
			{
				Vector3 a, b;
				scatola(f, out a, out b);
				radice.min = new Vector3(Math.Min(a.X, radice.min.X), Math.Min(a.Y, radice.min.Y), Math.Min(a.Z, radice.min.Z));
				radice.max = new Vector3(Math.Max(b.X, radice.max.X), Math.Max(b.Y, radice.max.Y), Math.Max(b.Z, radice.max.Z));
				radice.facce.Add(f);
				// Reports every 256 triangles and at the end: for 600 faces the values are 1, 257,
				// 513 and 600.
				if (OnTriangleOp != null && (f % 256 == 0 || f == nf - 1))
					OnTriangleOp(this, f + 1);
			}
			dividi(radice, 0);
			meshAlbero = mesh;
		}

		void dividi(Nodo n, int livello)
		{
			// A node splits only if it holds more than 16 triangles and is above depth 8, so a
			// leaf at depth 8 may still hold more than 16.
			if (n.facce.Count <= 16 || livello >= 8)
				return;
			Vector3 c = (n.min + n.max) * 0.5f;
			n.figli = new Nodo[8];
			for (int i = 0; i < 8; i++)
			{
				Nodo f = new Nodo();
				// Bits 0, 1 and 2 of i pick the upper half in X, Y and Z; for example i = 5
				// (binary 101) takes upper X, lower Y, upper Z.
				f.min = new Vector3((i & 1) == 0 ? n.min.X : c.X, (i & 2) == 0 ? n.min.Y : c.Y, (i & 4) == 0 ? n.min.Z : c.Z);
				f.max = new Vector3((i & 1) == 0 ? c.X : n.max.X, (i & 2) == 0 ? c.Y : n.max.Y, (i & 4) == 0 ? c.Z : n.max.Z);
				foreach (int t in n.facce)
				{
					Vector3 a, b;
					scatola(t, out a, out b);
					// The test is inclusive, so a triangle touching or crossing the split planes
					// goes into several children and can be tested more than once.
					if (a.X <= f.max.X && b.X >= f.min.X && a.Y <= f.max.Y && b.Y >= f.min.Y && a.Z <= f.max.Z && b.Z >= f.min.Z)
						f.facce.Add(t);
				}
				n.figli[i] = f;
				dividi(f, livello + 1);
			}
			// Only leaves keep lists; cerca tells inner nodes apart by figli being non-null.
			n.facce = null;
		}

		void scatola(int f, out Vector3 a, out Vector3 b)
		{
			Vector3 v0 = vertici[indici[f * 3]], v1 = vertici[indici[f * 3 + 1]], v2 = vertici[indici[f * 3 + 2]];
			a = new Vector3(Math.Min(v0.X, Math.Min(v1.X, v2.X)), Math.Min(v0.Y, Math.Min(v1.Y, v2.Y)), Math.Min(v0.Z, Math.Min(v1.Z, v2.Z)));
			b = new Vector3(Math.Max(v0.X, Math.Max(v1.X, v2.X)), Math.Max(v0.Y, Math.Max(v1.Y, v2.Y)), Math.Max(v0.Z, Math.Max(v1.Z, v2.Z)));
		}

		public bool Intersect(Mesh mesh, Vector3 rayOrigin, Vector3 rayDirection, out IntersectInformation closestHit)
		{
			// The tree is rebuilt only when a different mesh object arrives, not when the same
			// mesh changes.
			if (mesh != meshAlbero)
				costruisci(mesh);
			closestHit = new IntersectInformation();
			closestHit.FaceIndex = -1;
			float meglio = float.MaxValue;
			cerca(radice, rayOrigin, rayDirection, ref meglio, ref closestHit);
			if (closestHit.FaceIndex >= 0)
				return true;
			// On a miss the out value is reset to a fresh default rather than keeping FaceIndex
			// -1.
			closestHit = new IntersectInformation();
			return false;
		}

		void cerca(Nodo n, Vector3 o, Vector3 d, ref float meglio, ref IntersectInformation colpo)
		{
			// Boxes that the ray reaches only beyond the best hit so far are skipped along with
			// their whole subtree.
			if (!raggioScatola(n, o, d, meglio))
				return;
			if (n.figli != null)
			{
				foreach (Nodo f in n.figli)
					cerca(f, o, d, ref meglio, ref colpo);
				return;
			}
			foreach (int f in n.facce)
			{
				float t, u, v;
				if (raggioTriangolo(vertici[indici[f * 3]], vertici[indici[f * 3 + 1]], vertici[indici[f * 3 + 2]], o, d, out t, out u, out v)
					&& (t < meglio || (t == meglio && f < colpo.FaceIndex)))
				{
					meglio = t;
					colpo.FaceIndex = f;
					colpo.Dist = t;
					colpo.U = u;
					colpo.V = v;
				}
			}
		}

		static bool raggioScatola(Nodo n, Vector3 o, Vector3 d, float tmax)
		{
			// The slab method: the interval starts at [0, best distance] and each axis narrows it
			// to where the ray is between that axis's two planes.
			float t0 = 0, t1 = tmax;
			float[] oo = { o.X, o.Y, o.Z }, dd = { d.X, d.Y, d.Z };
			float[] mn = { n.min.X, n.min.Y, n.min.Z }, mx = { n.max.X, n.max.Y, n.max.Z };
			for (int i = 0; i < 3; i++)
			{
				// Pads the box so grazing rays still enter it; an extent of 10 gives e = 0.0011.
				float e = 1e-4f * (1 + Math.Abs(mx[i] - mn[i]));
				// A ray parallel to this axis enters only if its origin already lies between the
				// padded planes.
				if (Math.Abs(dd[i]) < 1e-12f)
				{
					if (oo[i] < mn[i] - e || oo[i] > mx[i] + e)
						return false;
					continue;
				}
				float a = (mn[i] - e - oo[i]) / dd[i], b = (mx[i] + e - oo[i]) / dd[i];
				t0 = Math.Max(t0, Math.Min(a, b));
				t1 = Math.Min(t1, Math.Max(a, b));
				if (t0 > t1)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Both faces count; the hit is v0 + u (v1 - v0) + v (v2 - v0) at o + t d.
		/// </summary>
		static bool raggioTriangolo(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 o, Vector3 d, out float t, out float u, out float v)
		{
			t = u = v = 0;
			Vector3 e1 = v1 - v0, e2 = v2 - v0;
			// The Möller–Trumbore test: u and v are barycentric coordinates and t the distance
			// along d.
			Vector3 p = Vector3.Cross(d, e2);
			float det = Vector3.Dot(e1, p);
			// A determinant near zero means the ray is parallel to the triangle's plane or the
			// triangle has no area.
			if (Math.Abs(det) < 1e-12f)
				return false;
			float inv = 1 / det;
			Vector3 s = o - v0;
			u = Vector3.Dot(s, p) * inv;
			if (u < 0 || u > 1)
				return false;
			Vector3 q = Vector3.Cross(s, e1);
			v = Vector3.Dot(d, q) * inv;
			if (v < 0 || u + v > 1)
				return false;
			t = Vector3.Dot(e2, q) * inv;
			// Hits behind the origin are rejected.
			return t >= 0;
		}

		/// <summary>
		/// The plane is n·x + planeD = 0; with n = (0,1,0), planeD = -2, origin (0,0,0) and
		/// direction (0,1,0), t = 2 and the point is (0,2,0).
		/// </summary>
		public static bool RayPlaneIntersect(Vector3 planeNormal, int planeD, Vector3 rayOrigin, Vector3 rayDirection, ref Vector3 intersection)
		{
			float den = Vector3.Dot(planeNormal, rayDirection);
			if (Math.Abs(den) < 1e-12f)
				return false;
			float t = -(Vector3.Dot(planeNormal, rayOrigin) + planeD) / den;
			if (t < 0)
				return false;
			intersection = rayOrigin + rayDirection * t;
			return true;
		}

		static int[] leggiIndici(Mesh mesh)
		{
			// Reads NumberFaces * 3 entries as int; Convert.ToInt32 turns each element into an
			// int.
			Array a = mesh.IndexBuffer.Lock(0, typeof(int), LockFlags.None, mesh.NumberFaces * 3);
			int[] r = new int[a.Length];
			for (int i = 0; i < r.Length; i++)
				r[i] = Convert.ToInt32(a.GetValue(i));
			mesh.IndexBuffer.Unlock();
			return r;
		}

		public static int[] getTriangleSTDFULLVertexIndices(Mesh mesh, int faceIndex)
		{
			// Each call locks and reads the whole index buffer, and getTriangleSTDFULL then locks
			// the vertex buffer three times.
			int[] i = leggiIndici(mesh);
			return new int[] { i[faceIndex * 3], i[faceIndex * 3 + 1], i[faceIndex * 3 + 2] };
		}

		public static D3DVERTEX_TAN[] getTriangleSTDFULL(Mesh mesh, int faceIndex)
		{
			int[] i = getTriangleSTDFULLVertexIndices(mesh, faceIndex);
			return new D3DVERTEX_TAN[] { getVertexFULL(mesh, i[0]), getVertexFULL(mesh, i[1]), getVertexFULL(mesh, i[2]) };
		}

		public static Vector3[] getTriangle(Mesh mesh, int faceIndex)
		{
			D3DVERTEX_TAN[] v = getTriangleSTDFULL(mesh, faceIndex);
			return new Vector3[] { v[0].p, v[1].p, v[2].p };
		}

		public static Vector3[] getTriangleSTD(Mesh mesh, int faceIndex)
		{
			return getTriangle(mesh, faceIndex);
		}

		public static Vector3 getTriangleNormal(Mesh mesh, int faceIndex)
		{
			Vector3[] v = getTriangle(mesh, faceIndex);
			Vector3 n = Vector3.Cross(v[1] - v[0], v[2] - v[0]);
			n.Normalize();
			return n;
		}

		public static D3DVERTEX_TAN getVertexFULL(Mesh mesh, int vertexIndex)
		{
			return getVertexArray(mesh, vertexIndex, vertexIndex + 1)[0];
		}

		/// <summary>
		/// Vertices start..end-1; the stride comes from the buffer (32 bytes leave the tangent zero).
		/// </summary>
		public static unsafe D3DVERTEX_TAN[] getVertexArray(Mesh mesh, int start, int end)
		{
			D3DVERTEX_TAN[] r = new D3DVERTEX_TAN[end - start];
			GraphicsStream gs = mesh.VertexBuffer.Lock(0, 0, LockFlags.None);
			// The stride is the buffer length over the vertex count, e.g. 3200 bytes for 100
			// vertices gives 32.
			int passo = (int)(gs.Length / mesh.NumberVertices);
			byte* b = (byte*)gs.InternalDataPointer;
			fixed (D3DVERTEX_TAN* d = r)
				for (int i = start; i < end; i++)
					Buffer.MemoryCopy(b + i * passo, d + (i - start), sizeof(D3DVERTEX_TAN), Math.Min(passo, sizeof(D3DVERTEX_TAN)));
			mesh.VertexBuffer.Unlock();
			return r;
		}

		public static unsafe void updateSubsetVertex(D3DVERTEX_TAN[] vertices, Mesh mesh, int start, int end)
		{
			GraphicsStream gs = mesh.VertexBuffer.Lock(0, 0, LockFlags.None);
			int passo = (int)(gs.Length / mesh.NumberVertices);
			byte* b = (byte*)gs.InternalDataPointer;
			fixed (D3DVERTEX_TAN* s = vertices)
				for (int i = start; i < end; i++)
					Buffer.MemoryCopy(s + (i - start), b + i * passo, passo, Math.Min(passo, sizeof(D3DVERTEX_TAN)));
			mesh.VertexBuffer.Unlock();
		}

		public static void updateVERTEXPos(Vector3 position, Mesh mesh, int vertexIndex)
		{
			// Reads the whole vertex first so normal, texture coordinates and tangent are written
			// back unchanged.
			D3DVERTEX_TAN[] v = getVertexArray(mesh, vertexIndex, vertexIndex + 1);
			v[0].p = position;
			updateSubsetVertex(v, mesh, vertexIndex, vertexIndex + 1);
		}
	}
}
