// Stand-in for Managed DirectX 9 (Microsoft.DirectX.Direct3D): meshes with their vertex, index (32-bit) and attribute data in memory, written from zViewer's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.DirectX.Direct3D
{
	public struct VertexElement
	{
		public short Stream, Offset;
		public DeclarationType DeclarationType;
		public DeclarationMethod DeclarationMethod;
		public DeclarationUsage DeclarationUsage;
		public byte UsageIndex;
		public VertexElement(short stream, short offset, DeclarationType declType, DeclarationMethod declMethod, DeclarationUsage declUsage, byte usageIndex)
		{
			Stream = stream; Offset = offset; DeclarationType = declType; DeclarationMethod = declMethod; DeclarationUsage = declUsage; UsageIndex = usageIndex;
		}
		public static readonly VertexElement VertexDeclarationEnd = new VertexElement(255, 0, DeclarationType.Unused, DeclarationMethod.Default, DeclarationUsage.Position, 0);
		internal int Size { get { return DeclarationType == DeclarationType.Float2 ? 8 : DeclarationType == DeclarationType.Float3 ? 12 : 0; } }
	}

	public unsafe class GpuBuffer
	{
		internal IntPtr data;
		internal int size;
		internal readonly int stride;
		Array locked;
		int lockedOffset;
		internal GpuBuffer(int count, int stride) { this.stride = stride; size = count * stride; data = Marshal.AllocHGlobal(Math.Max(1, size)); Marshal.Copy(new byte[Math.Max(1, size)], 0, data, Math.Max(1, size)); }
		~GpuBuffer() { if (data != IntPtr.Zero) Marshal.FreeHGlobal(data); }

		public Array Lock(int offsetToLock, Type type, LockFlags flags, params int[] ranks)
		{
			int es = Marshal.SizeOf(type), count = ranks[0];
			Array a = Array.CreateInstance(type, count);
			GCHandle h = GCHandle.Alloc(a, GCHandleType.Pinned);
			try { Buffer.MemoryCopy((byte*)data + offsetToLock, (void*)h.AddrOfPinnedObject(), (long)count * es, Math.Min((long)count * es, size - offsetToLock)); }
			finally { h.Free(); }
			locked = a; lockedOffset = offsetToLock;
			return a;
		}

		internal void SetArray(Array a, int offset)
		{
			locked = null;
			if (a == null || a.Length == 0) return;
			int es = Marshal.SizeOf(a.GetType().GetElementType());
			GCHandle h = GCHandle.Alloc(a, GCHandleType.Pinned);
			try { Buffer.MemoryCopy((void*)h.AddrOfPinnedObject(), (byte*)data + offset, size - offset, Math.Min((long)a.Length * es, size - offset)); }
			finally { h.Free(); }
		}

		public GraphicsStream Lock(int offsetToLock, int sizeToLock, LockFlags flags)
		{
			locked = null;
			int n = sizeToLock <= 0 ? size - offsetToLock : Math.Min(sizeToLock, size - offsetToLock);
			return new GraphicsStream((IntPtr)((byte*)data + offsetToLock), n, this, stride);
		}

		public void Unlock()
		{
			if (locked != null) { SetArray(locked, lockedOffset); locked = null; }
		}
	}

	public class VertexBuffer : GpuBuffer { internal VertexBuffer(int count, int stride) : base(count, stride) { } }

	public class IndexBuffer : GpuBuffer { internal IndexBuffer(int count) : base(count, 4) { } }

	public struct MeshData
	{
		public Mesh Mesh { get; set; }
	}

	public struct AttributeRange
	{
		public int AttributeId, FaceStart, FaceCount, VertexStart, VertexCount;
	}

	public struct IntersectInformation
	{
		public float Dist { get; set; }
		public int FaceIndex { get; set; }
		public float U { get; set; }
		public float V { get; set; }
	}

	public class WeldEpsilons
	{
		public float Binormal { get; set; }
		public float BlendWeights { get; set; }
		public float Diffuse { get; set; }
		public float Normal { get; set; }
		public float Position { get; set; }
		public float Specular { get; set; }
		public float Tangent { get; set; }
		public float TessellateFactor { get; set; }
		public float[] TextureCoordinate { get; set; } = new float[8];
	}

	public struct AttributeWeights
	{
		float[] tex;
		public float Binormal { get; set; }
		public float Boundary { get; set; }
		public float Diffuse { get; set; }
		public float Normal { get; set; }
		public float Position { get; set; }
		public float Specular { get; set; }
		public float Tangent { get; set; }
		public float[] TextureCoordinate { get { return tex ?? (tex = new float[8]); } set { tex = value; } }
	}

	public class ProgressiveMesh { public void DrawSubset(int attributeID) { } }

	public unsafe class Mesh : IDisposable
	{
		internal VertexBuffer vb;
		internal IndexBuffer ib;
		internal int[] attributes;
		internal VertexElement[] decl;
		internal VertexFormats fvf;
		internal int numFaces, numVertices;
		internal Device device;

		public IndexBuffer IndexBuffer { get { return ib; } }
		public VertexBuffer VertexBuffer { get { return vb; } }
		public int NumberFaces { get { return numFaces; } }
		public int NumberVertices { get { return numVertices; } }
		public VertexFormats VertexFormat { get { return fvf; } }
		public Device Device { get { return device; } }
		public int NumberAttributes { get { int m = -1; foreach (int a in attributes) if (a > m) m = a; return m + 1; } }

		/// <summary>
		/// Draws nothing in this stub, where D3DX issues a draw call for the faces of that
		/// attribute; ProgressiveMesh.DrawSubset is empty too.
		/// </summary>
		public void DrawSubset(int attributeID) { }

		/// <summary>
		/// Built anew from the current face order on every call, so each run of faces with one
		/// attribute gets its own entry. Attributes 0,0,1,0 give three ranges: attribute 0 for
		/// faces 0–1, attribute 1 for face 2, and attribute 0 for face 3. D3DX returns the table
		/// stored by an attribute-sorting optimize, and an empty one before that.
		/// </summary>
		public AttributeRange[] GetAttributeTable()
		{
			List<AttributeRange> r = new List<AttributeRange>();
			int* idx = Idx;
			for (int f = 0; f < numFaces;)
			{
				int a = attributes[f], s = f, vmin = int.MaxValue, vmax = -1;
				for (; f < numFaces && attributes[f] == a; f++)
					for (int k = 0; k < 3; k++) { int v = idx[f * 3 + k]; if (v < vmin) vmin = v; if (v > vmax) vmax = v; }
				AttributeRange ar = new AttributeRange();
				ar.AttributeId = a; ar.FaceStart = s; ar.FaceCount = f - s;
				ar.VertexStart = vmax < 0 ? 0 : vmin; ar.VertexCount = vmax < 0 ? 0 : vmax - vmin + 1;
				r.Add(ar);
			}
			return r.ToArray();
		}

		public GraphicsStream LockVertexBuffer(LockFlags flags) { return vb.Lock(0, 0, flags); }
		public void SetIndexBufferData(object data, LockFlags flags) { ib.SetArray((Array)data, 0); }
		public void SetVertexBufferData(object data, LockFlags flags) { vb.SetArray((Array)data, 0); }

		internal byte* Vtx(int i) { return (byte*)vb.data + (long)i * vb.stride; }
		internal int* Idx { get { return (int*)ib.data; } }
		internal Vector3 Pos(int i) { return *(Vector3*)Vtx(i); }
		internal int Off(DeclarationUsage u, int index)
		{
			foreach (VertexElement e in decl) if (e.DeclarationUsage == u && e.UsageIndex == index) return e.Offset;
			return -1;
		}
		internal int[] Indices() { int[] r = new int[numFaces * 3]; Marshal.Copy(ib.data, r, 0, r.Length); return r; }

		internal Mesh Copy() { return Clone(0, decl, device); }

		public Mesh Clone(MeshFlags options, VertexElement[] declaration, Device device)
		{
			Mesh m = new Mesh(numFaces, numVertices, declaration, device);
			foreach (VertexElement ne in m.decl)
			{
				foreach (VertexElement se in decl)
				{
					if (se.DeclarationUsage != ne.DeclarationUsage || se.UsageIndex != ne.UsageIndex) continue;
					int n = Math.Min(se.Size, ne.Size);
					for (int i = 0; i < numVertices; i++) Buffer.MemoryCopy(Vtx(i) + se.Offset, m.Vtx(i) + ne.Offset, n, n);
					break;
				}
			}
			Buffer.MemoryCopy((void*)ib.data, (void*)m.ib.data, m.ib.size, Math.Min(ib.size, m.ib.size));
			Array.Copy(attributes, m.attributes, numFaces);
			return m;
		}

		// For each vertex the first earlier vertex whose position is within eps (and that same() accepts), or itself.
		internal int[] Reps(float eps, Func<int, int, bool> same)
		{
			int[] rep = new int[numVertices];
			double cell = Math.Max(eps, 1e-4f);
			Dictionary<(long, long, long), List<int>> grid = new Dictionary<(long, long, long), List<int>>();
			for (int i = 0; i < numVertices; i++)
			{
				Vector3 p = Pos(i);
				long cx = (long)Math.Floor(p.X / cell), cy = (long)Math.Floor(p.Y / cell), cz = (long)Math.Floor(p.Z / cell);
				int found = -1;
				for (int dx = -1; dx <= 1 && found < 0; dx++)
					for (int dy = -1; dy <= 1 && found < 0; dy++)
						for (int dz = -1; dz <= 1 && found < 0; dz++)
						{
							List<int> l;
							if (!grid.TryGetValue((cx + dx, cy + dy, cz + dz), out l)) continue;
							foreach (int j in l)
							{
								Vector3 q = Pos(j);
								if (Math.Abs(p.X - q.X) <= eps && Math.Abs(p.Y - q.Y) <= eps && Math.Abs(p.Z - q.Z) <= eps && (same == null || same(i, j))) { found = j; break; }
							}
						}
				if (found >= 0) { rep[i] = found; continue; }
				rep[i] = i;
				List<int> list;
				if (!grid.TryGetValue((cx, cy, cz), out list)) grid[(cx, cy, cz)] = list = new List<int>();
				list.Add(i);
			}
			return rep;
		}

		public void GenerateAdjacency(float epsilon, int[] adjacency)
		{
			int[] rep = Reps(epsilon, null);
			int* idx = Idx;
			for (int k = 0; k < adjacency.Length; k++) adjacency[k] = -1;
			Dictionary<long, int> open = new Dictionary<long, int>();
			for (int f = 0; f < numFaces; f++)
				for (int e = 0; e < 3; e++)
				{
					int a = rep[idx[f * 3 + e]], b = rep[idx[f * 3 + (e + 1) % 3]];
					if (a == b) continue;
					long key = ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b);
					int other;
					if (open.TryGetValue(key, out other) && other / 3 != f)
					{
						adjacency[f * 3 + e] = other / 3;
						adjacency[other] = f;
						open.Remove(key);
					}
					else open[key] = f * 3 + e;
				}
		}

		internal void WriteAdjacency(GraphicsStream s)
		{
			if (s == null) return;
			int[] a = new int[numFaces * 3];
			GenerateAdjacency(0, a);
			s.WriteInts(a);
		}

		/// <summary>
		/// Releases nothing here, whereas D3DX's Mesh.Dispose frees the native mesh and its
		/// buffers.
		/// </summary>
		public void Dispose() { }

		/// <summary>
		/// options is ignored, so Use32Bit and Managed change nothing: indices are always 32-bit
		/// here, whereas D3DX meshes use 16-bit indices unless Use32Bit is given.
		/// </summary>
		public Mesh(int numFaces, int numVertices, MeshFlags options, VertexFormats vertexFormat, Device device)
		{
			Init(numFaces, numVertices, DeclFromFvf(vertexFormat), device);
		}

		internal Mesh(int numFaces, int numVertices, VertexElement[] declaration, Device device)
		{
			Init(numFaces, numVertices, declaration, device);
		}

		void Init(int faces, int vertices, VertexElement[] declaration, Device dev)
		{
			List<VertexElement> d = new List<VertexElement>();
			int stride = 0;
			foreach (VertexElement e in declaration)
			{
				if (e.Stream == 255) break;
				d.Add(e);
				stride = Math.Max(stride, e.Offset + e.Size);
			}
			decl = d.ToArray();
			fvf = FvfFromDecl(decl);
			numFaces = faces; numVertices = vertices; device = dev;
			vb = new VertexBuffer(vertices, stride);
			ib = new IndexBuffer(faces * 3);
			attributes = new int[faces];
		}

		/// <summary>
		/// Maps only Position, Normal and the count of texture coordinates. Diffuse and Transformed
		/// add no element and no bytes here, unlike Direct3D, where Diffuse adds a 4-byte colour
		/// and Transformed gives a four-float position.
		/// </summary>
		internal static VertexElement[] DeclFromFvf(VertexFormats f)
		{
			List<VertexElement> d = new List<VertexElement>();
			short o = 0;
			if ((f & VertexFormats.Position) != 0) { d.Add(new VertexElement(0, o, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0)); o += 12; }
			if ((f & VertexFormats.Normal) != 0) { d.Add(new VertexElement(0, o, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Normal, 0)); o += 12; }
			int t = ((int)f >> 8) & 0xF;
			for (int i = 0; i < t; i++) { d.Add(new VertexElement(0, o, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, (byte)i)); o += 8; }
			return d.ToArray();
		}

		internal static VertexFormats FvfFromDecl(VertexElement[] d)
		{
			VertexFormats f = 0; int t = 0;
			foreach (VertexElement e in d)
			{
				if (e.DeclarationUsage == DeclarationUsage.Position) f |= VertexFormats.Position;
				else if (e.DeclarationUsage == DeclarationUsage.Normal) f |= VertexFormats.Normal;
				else if (e.DeclarationUsage == DeclarationUsage.TextureCoordinate) t++;
			}
			return f | (VertexFormats)(t << 8);
		}

		public bool Intersect(Vector3 rayPos, Vector3 rayDir, out IntersectInformation closestHit)
		{
			closestHit = new IntersectInformation();
			float best = float.MaxValue;
			int* idx = Idx;
			for (int f = 0; f < numFaces; f++)
			{
				Vector3 v0 = Pos(idx[f * 3]), e1 = Pos(idx[f * 3 + 1]) - v0, e2 = Pos(idx[f * 3 + 2]) - v0;
				Vector3 p = Vector3.Cross(rayDir, e2);
				float det = Vector3.Dot(e1, p);
				if (Math.Abs(det) < 1e-12f) continue;
				float inv = 1 / det;
				Vector3 s = rayPos - v0;
				float u = Vector3.Dot(s, p) * inv;
				if (u < 0 || u > 1) continue;
				Vector3 q = Vector3.Cross(s, e1);
				float v = Vector3.Dot(rayDir, q) * inv;
				if (v < 0 || u + v > 1) continue;
				float t = Vector3.Dot(e2, q) * inv;
				if (t < 0 || t >= best) continue;
				best = t;
				closestHit.FaceIndex = f; closestHit.U = u; closestHit.V = v; closestHit.Dist = t;
			}
			return best < float.MaxValue;
		}

		// Attribute sort orders the faces by subset; vertices are then renumbered in the order faces use them.
		public void OptimizeInPlace(MeshFlags flags, GraphicsStream adjacencyIn)
		{
			// OptimizeVertexCache and adjacencyIn are ignored, while D3DX also reorders faces for
			// the vertex cache when asked.
			if ((flags & MeshFlags.OptimizeAttributeSort) != 0) SortFaces();
			Compact(Indices(), attributes, true);
		}

		// Stable sort of the faces by attribute; vertices stay where they are.
		internal void SortFaces()
		{
			int[] order = new int[numFaces];
			long[] keys = new long[numFaces];
			for (int f = 0; f < numFaces; f++) { order[f] = f; keys[f] = ((long)attributes[f] << 32) | (uint)f; }
			Array.Sort(keys, order);
			int[] old = Indices(), idx = new int[old.Length], attr = new int[numFaces];
			for (int n = 0; n < numFaces; n++)
			{
				int f = order[n];
				attr[n] = attributes[f];
				idx[n * 3] = old[f * 3]; idx[n * 3 + 1] = old[f * 3 + 1]; idx[n * 3 + 2] = old[f * 3 + 2];
			}
			if (idx.Length > 0) Marshal.Copy(idx, 0, ib.data, idx.Length);
			attributes = attr;
		}

		public void Save(string filename, int[] adjacency, ExtendedMaterial[] materials, XFileFormat format)
		{
			// format is never passed on here, while D3DX writes the X file in the format it is
			// asked for.
			XNode.Write(filename, new[] { XMesh.ToNode(this, null, materials) });
		}

		// Merges vertices within the epsilons (WeldAll: by position only), then drops the vertices no face uses.
		public void WeldVertices(WeldEpsilonsFlags flags, WeldEpsilons epsilons, GraphicsStream adjacencyIn, GraphicsStream adjacencyOut)
		{
			int no = Off(DeclarationUsage.Normal, 0), to = Off(DeclarationUsage.TextureCoordinate, 0);
			float ne = epsilons.Normal, te = epsilons.TextureCoordinate[0];
			Func<int, int, bool> same = null;
			if ((flags & WeldEpsilonsFlags.WeldAll) == 0)
				same = (i, j) =>
				{
					if (no >= 0) { Vector3 a = *(Vector3*)(Vtx(i) + no), b = *(Vector3*)(Vtx(j) + no); if (Math.Abs(a.X - b.X) > ne || Math.Abs(a.Y - b.Y) > ne || Math.Abs(a.Z - b.Z) > ne) return false; }
					if (to >= 0) { float* a = (float*)(Vtx(i) + to), b = (float*)(Vtx(j) + to); if (Math.Abs(a[0] - b[0]) > te || Math.Abs(a[1] - b[1]) > te) return false; }
					return true;
				};
			int[] rep = Reps(epsilons.Position, same);
			int[] idx = Indices();
			for (int k = 0; k < idx.Length; k++) idx[k] = rep[idx[k]];
			Compact(idx, attributes, false);
			WriteAdjacency(adjacencyOut);
		}

		// Renumbers the vertices in the order the faces use them; the others are dropped, or put at the end with keepUnused.
		internal void Compact(int[] idx, int[] attr, bool keepUnused)
		{
			int[] newOf = new int[numVertices];
			for (int v = 0; v < numVertices; v++) newOf[v] = -1;
			List<int> map = new List<int>();
			int[] ni = new int[idx.Length];
			for (int k = 0; k < idx.Length; k++)
			{
				int v = idx[k];
				if (newOf[v] < 0) { newOf[v] = map.Count; map.Add(v); }
				ni[k] = newOf[v];
			}
			if (keepUnused) for (int v = 0; v < numVertices; v++) if (newOf[v] < 0) map.Add(v);
			int st = vb.stride;
			VertexBuffer nvb = new VertexBuffer(map.Count, st);
			for (int n = 0; n < map.Count; n++) Buffer.MemoryCopy(Vtx(map[n]), (byte*)nvb.data + (long)n * st, st, st);
			IndexBuffer nib = new IndexBuffer(ni.Length);
			if (ni.Length > 0) Marshal.Copy(ni, 0, nib.data, ni.Length);
			vb = nvb; ib = nib; attributes = attr; numVertices = map.Count; numFaces = ni.Length / 3;
		}

		public static Mesh Clean(CleanType cleanType, Mesh mesh, GraphicsStream adjacency, GraphicsStream adjacencyOut)
		{
			// Returns a copy with its adjacency recomputed and nothing cleaned, whereas
			// D3DXCleanMesh can split shared vertices, for example at bowties, and so add
			// vertices.
			Mesh m = mesh.Copy();
			m.WriteAdjacency(adjacencyOut);
			return m;
		}

		public static Mesh FromFile(string filename, MeshFlags options, Device device, out GraphicsStream adjacency, out ExtendedMaterial[] materials, out EffectInstance[] effects)
		{
			Mesh m = XMesh.Load(File.ReadAllText(TextureLoader.FixPath(filename)), device, out adjacency, out materials);
			effects = new EffectInstance[materials.Length];
			return m;
		}

		public static Mesh FromStream(Stream stream, MeshFlags options, Device device, out GraphicsStream adjacency, out ExtendedMaterial[] materials)
		{
			return XMesh.Load(new StreamReader(stream).ReadToEnd(), device, out adjacency, out materials);
		}

		public static AnimationRootFrame LoadHierarchyFromFile(string filename, MeshFlags options, Device device, AllocateHierarchy allocHierarchy, LoadUserData userDataLoader)
		{
			return XMesh.LoadHierarchy(File.ReadAllText(TextureLoader.FixPath(filename)), device, allocHierarchy);
		}

		// As D3DXCreateBox: centred on the origin, each side four vertices with its normal, no texture coordinates.
		public static Mesh Box(Device device, float width, float height, float depth)
		{
			Mesh m = new Mesh(12, 24, MeshFlags.Managed, VertexFormats.Position | VertexFormats.Normal, device);
			float[] mezzo = { width / 2, height / 2, depth / 2 }, v = new float[24 * 6];
			int[] idx = new int[36], giro = { 0, 1, 2, 0, 2, 3 };
			for (int s = 0; s < 6; s++)
			{
				int a = s / 2, u = (a + 1) % 3, w = (a + 2) % 3;
				float segno = s % 2 == 0 ? 1 : -1;
				for (int c = 0; c < 4; c++)
				{
					int o = (s * 4 + c) * 6;
					v[o + a] = segno * mezzo[a];
					v[o + u] = (c == 1 || c == 2 ? 1 : -1) * mezzo[u];
					v[o + w] = (c >= 2 ? 1 : -1) * segno * mezzo[w];
					v[o + 3 + a] = segno;
				}
				for (int k = 0; k < 6; k++) idx[s * 6 + k] = s * 4 + giro[k];
			}
			m.SetVertexBufferData(v, LockFlags.None);
			m.SetIndexBufferData(idx, LockFlags.None);
			return m;
		}

		// Collapses the shortest edge, one at a time, until minValue faces or fewer are left; keeps the last result that
		// still has faces (zViewer simplifies by faces).
		public static Mesh Simplify(Mesh mesh, GraphicsStream adjacency, AttributeWeights vertexAttributeWeights, float[] vertexWeights, int minValue, MeshFlags options)
		{
			// The weights, adjacency and options are not used, whereas D3DXSimplifyMesh chooses
			// each collapse by an error measure that these weights shape.
			Mesh m = mesh.Copy();
			List<int> idx = new List<int>(m.Indices()), attr = new List<int>(m.attributes);
			while (attr.Count > minValue)
			{
				int a = -1, b = -1;
				float corto = float.MaxValue;
				for (int k = 0; k < idx.Count; k++)
				{
					int x = idx[k], y = idx[k - k % 3 + (k + 1) % 3];
					float l = (m.Pos(x) - m.Pos(y)).Length();
					if (x != y && l < corto) { corto = l; a = x; b = y; }
				}
				List<int> ni = new List<int>(), na = new List<int>();
				for (int f = 0; f < attr.Count; f++)
				{
					int x = idx[f * 3] == b ? a : idx[f * 3], y = idx[f * 3 + 1] == b ? a : idx[f * 3 + 1], z = idx[f * 3 + 2] == b ? a : idx[f * 3 + 2];
					if (x == y || y == z || x == z) continue;
					ni.Add(x); ni.Add(y); ni.Add(z); na.Add(attr[f]);
				}
				if (na.Count == 0) break;
				idx = ni; attr = na;
			}
			m.Compact(idx.ToArray(), attr.ToArray(), false);
			return m;
		}
	}

	public class Geometry
	{
		public static float DegreeToRadian(float degree) { return (float)(degree * Math.PI / 180.0); }

		static unsafe Vector3 Pos(GraphicsStream s, int i) { return *(Vector3*)((byte*)s.InternalDataPointer + (long)i * s.stride); }

		/// <summary>
		/// vertexFormat is ignored: the stride comes from the buffer the stream was locked from. A
		/// stream built any other way has stride 0, so every index reads vertex 0. D3DX takes the
		/// stride from the format; ComputeBoundingBox below follows the same rule here.
		/// </summary>
		public static float ComputeBoundingSphere(GraphicsStream pointsFvf, int numVertices, VertexFormats vertexFormat, out Vector3 center)
		{
			center = new Vector3();
			if (numVertices <= 0) return 0;
			for (int i = 0; i < numVertices; i++) center += Pos(pointsFvf, i);
			center = center * (1f / numVertices);
			float r = 0;
			for (int i = 0; i < numVertices; i++) r = Math.Max(r, (Pos(pointsFvf, i) - center).Length());
			return r;
		}

		public static void ComputeBoundingBox(GraphicsStream pointsFvf, int numVertices, VertexFormats vertexFormat, out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			if (numVertices <= 0) { min = max = new Vector3(); return; }
			for (int i = 0; i < numVertices; i++)
			{
				Vector3 p = Pos(pointsFvf, i);
				min = new Vector3(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
				max = new Vector3(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
			}
		}
	}
}
