// Stand-in for Managed DirectX 9 (Microsoft.DirectX.Direct3D): .x files in the text format (reading, template data, saving), written from zViewer's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Microsoft.DirectX.Direct3D
{
	public class XFileGuid
	{
		public static readonly Guid Frame = new Guid("3d82ab46-62da-11cf-ab39-0020af71e433");
		public static readonly Guid FrameTransformMatrix = new Guid("f6f23f41-7686-11cf-8f52-0040333594a3");
		public static readonly Guid Material = new Guid("3d82ab4d-62da-11cf-ab39-0020af71e433");
		public static readonly Guid Mesh = new Guid("3d82ab44-62da-11cf-ab39-0020af71e433");
		public static readonly Guid MeshMaterialList = new Guid("f6f23f42-7686-11cf-8f52-0040333594a3");
		public static readonly Guid MeshNormals = new Guid("f6f23f43-7686-11cf-8f52-0040333594a3");
		public static readonly Guid MeshTextureCoords = new Guid("f6f23f40-7686-11cf-8f52-0040333594a3");
		public static readonly Guid TextureFilename = new Guid("a42790e1-7810-11cf-8f52-0040333594a3");

		static readonly string[] Names = { "Frame", "FrameTransformMatrix", "Material", "Mesh", "MeshMaterialList", "MeshNormals", "MeshTextureCoords", "TextureFilename" };
		static readonly Guid[] Ids = { Frame, FrameTransformMatrix, Material, Mesh, MeshMaterialList, MeshNormals, MeshTextureCoords, TextureFilename };
		internal static Guid Of(string name) { int i = Array.IndexOf(Names, name); return i < 0 ? Guid.Empty : Ids[i]; }
		internal static string NameOf(Guid id) { int i = Array.IndexOf(Ids, id); return i < 0 ? "Unknown" : Names[i]; }
	}

	// One data object of a .x file: template name, object name, typed values (int, float, string) and children.
	internal class XNode
	{
		public string Type, Name, RefName;
		public XNode Target;
		public List<object> Values = new List<object>();
		public List<XNode> Children = new List<XNode>();
		public XNode Resolved { get { return Target ?? this; } }

		public XNode(string type, string name) { Type = type; Name = name; }
		public XNode Add(XNode c) { Children.Add(c); return c; }
		public int I(int k) { return Convert.ToInt32(Values[k]); }
		public float F(int k) { return Convert.ToSingle(Values[k]); }

		static readonly CultureInfo C = CultureInfo.InvariantCulture;

		// Reading: the header, then objects; templates are skipped, references { name } are linked afterwards.
		public static List<XNode> Parse(string text)
		{
			if (!text.StartsWith("xof ") || text.Length < 16) throw new Direct3DXException("Not a .x file");
			// Only the text format is read here, while Direct3D also loads binary and compressed
			// .x files.
			if (text.Substring(8, 4) != "txt ") throw new Direct3DXException("Only text .x files are supported");
			Tokens t = new Tokens(text, 16);
			List<XNode> top = new List<XNode>();
			string w;
			while ((w = t.Next()) != null)
			{
				// Template declarations are skipped rather than registered. Only the eight
				// templates listed in XFileGuid are known by GUID.
				if (w == "template") { t.SkipBlock(); continue; }
				if (w == "{" || w == "}" || w == ";" || w == ",") continue;
				top.Add(ReadObject(t, w));
			}
			Dictionary<string, XNode> named = new Dictionary<string, XNode>();
			foreach (XNode n in top) n.Collect(named);
			foreach (XNode n in top) n.Link(named);
			return top;
		}

		static XNode ReadObject(Tokens t, string type)
		{
			string w = t.Next();
			string name = null;
			if (w != "{") { name = w; w = t.Next(); }
			while (w != null && w != "{") w = t.Next();
			XNode n = new XNode(type, name);
			List<string> raw = new List<string>();
			while ((w = t.Next()) != null && w != "}")
			{
				if (w == ";" || w == ",") continue;
				if (w[0] == '<') continue;
				if (w == "{")
				{
					string r = null;
					while ((w = t.Next()) != null && w != "}") if (r == null && w[0] != '<') r = w;
					XNode rn = new XNode(null, null); rn.RefName = r;
					n.Children.Add(rn);
				}
				else if (w[0] == '"' || IsNumber(w)) raw.Add(w);
				else n.Children.Add(ReadObject(t, w));
			}
			n.Values = Typed(type, raw);
			return n;
		}

		static bool IsNumber(string w)
		{
			char c = w[0];
			return char.IsDigit(c) || ((c == '-' || c == '+' || c == '.') && w.Length > 1);
		}

		void Collect(Dictionary<string, XNode> named)
		{
			if (Name != null && Type != null && !named.ContainsKey(Name)) named[Name] = this;
			foreach (XNode c in Children) c.Collect(named);
		}

		void Link(Dictionary<string, XNode> named)
		{
			foreach (XNode c in Children)
			{
				if (c.Type == null) { named.TryGetValue(c.RefName ?? "", out c.Target); }
				else c.Link(named);
			}
		}

		// Which values of a template are integers and which floats.
		static char Kind(string type, int k, List<object> sofar)
		{
			switch (type)
			{
				case "Mesh":
				case "MeshNormals":
					if (k == 0) return 'i';
					int n = Convert.ToInt32(sofar[0]);
					return k <= 3 * n ? 'f' : 'i';
				case "MeshTextureCoords": return k == 0 ? 'i' : 'f';
				case "MeshMaterialList": return 'i';
				case "FrameTransformMatrix":
				case "Material": return 'f';
				default: return '?';
			}
		}

		static List<object> Typed(string type, List<string> raw)
		{
			List<object> v = new List<object>();
			for (int k = 0; k < raw.Count; k++)
			{
				string w = raw[k];
				if (w[0] == '"') { v.Add(w.Substring(1, w.Length - 2)); continue; }
				char kind = Kind(type, k, v);
				if (kind == '?') kind = w.IndexOfAny(new[] { '.', 'e', 'E' }) >= 0 ? 'f' : 'i';
				double d;
				if (!double.TryParse(w, NumberStyles.Float, C, out d)) d = 0;
				if (kind == 'f') v.Add((float)d); else v.Add((int)d);
			}
			return v;
		}

		// The template data in the binary layout: 4-byte integers and floats, strings zero-terminated.
		public byte[] Encode()
		{
			MemoryStream m = new MemoryStream();
			BinaryWriter b = new BinaryWriter(m);
			foreach (object o in Values)
			{
				if (o is float) b.Write((float)o);
				else if (o is int) b.Write((int)o);
				else { b.Write(Encoding.UTF8.GetBytes((string)o)); b.Write((byte)0); }
			}
			b.Flush();
			return m.ToArray();
		}

		public static List<object> Decode(string type, byte[] d)
		{
			List<object> v = new List<object>();
			if (type == "TextureFilename") { int e = Array.IndexOf(d, (byte)0); v.Add(Encoding.UTF8.GetString(d, 0, e < 0 ? d.Length : e)); }
			else if (d != null) for (int p = 0; p + 4 <= d.Length; p += 4) v.Add(Kind(type, v.Count, v) == 'f' ? (object)BitConverter.ToSingle(d, p) : BitConverter.ToInt32(d, p));
			return v;
		}

		public static void Write(string filename, IEnumerable<XNode> nodes)
		{
			StringBuilder s = new StringBuilder("xof 0303txt 0032\r\n");
			foreach (XNode n in nodes) n.Write(s, "");
			File.WriteAllText(TextureLoader.FixPath(filename), s.ToString());
		}

		static string Clean(string name)
		{
			if (string.IsNullOrEmpty(name)) return "";
			StringBuilder b = new StringBuilder();
			foreach (char c in name) b.Append(char.IsWhiteSpace(c) || "{};,\"<>".IndexOf(c) >= 0 ? '_' : c);
			return " " + b;
		}

		string V(int k) { object o = Values[k]; return o is float ? ((float)o).ToString("R", C) : o is string ? "\"" + o + "\"" : o.ToString(); }

		void Write(StringBuilder s, string ind)
		{
			s.Append(ind).Append(Type).Append(Clean(Name)).Append(" {\r\n");
			string i2 = ind + " ";
			int c = Values.Count;
			switch (Type)
			{
				case "Mesh":
				case "MeshNormals":
					{
						int n = I(0), k = 1;
						s.Append(i2).Append(n).Append(";\r\n");
						for (int j = 0; j < n; j++, k += 3) s.Append(i2).Append(V(k)).Append(';').Append(V(k + 1)).Append(';').Append(V(k + 2)).Append(j == n - 1 ? ";;\r\n" : ";,\r\n");
						int nf = k < c ? I(k++) : 0;
						s.Append(i2).Append(nf).Append(";\r\n");
						for (int f = 0; f < nf && k < c; f++)
						{
							int m = I(k++);
							s.Append(i2).Append(m).Append(';');
							for (int j = 0; j < m; j++) s.Append(V(k++)).Append(j == m - 1 ? ";" : ",");
							s.Append(f == nf - 1 ? ";\r\n" : ",\r\n");
						}
						break;
					}
				case "MeshTextureCoords":
					{
						int n = I(0);
						s.Append(i2).Append(n).Append(";\r\n");
						for (int j = 0; j < n; j++) s.Append(i2).Append(V(1 + 2 * j)).Append(';').Append(V(2 + 2 * j)).Append(j == n - 1 ? ";;\r\n" : ";,\r\n");
						break;
					}
				case "MeshMaterialList":
					{
						s.Append(i2).Append(V(0)).Append(";\r\n").Append(i2).Append(V(1)).Append(";\r\n");
						for (int j = 2; j < c; j++) s.Append(i2).Append(V(j)).Append(j == c - 1 ? ";\r\n" : ",\r\n");
						if (c == 2) s.Append(i2).Append(";\r\n");
						break;
					}
				case "Material":
					if (c >= 11)
					{
						s.Append(i2).Append(V(0)).Append(';').Append(V(1)).Append(';').Append(V(2)).Append(';').Append(V(3)).Append(";;\r\n");
						s.Append(i2).Append(V(4)).Append(";\r\n");
						s.Append(i2).Append(V(5)).Append(';').Append(V(6)).Append(';').Append(V(7)).Append(";;\r\n");
						s.Append(i2).Append(V(8)).Append(';').Append(V(9)).Append(';').Append(V(10)).Append(";;\r\n");
						break;
					}
					goto default;
				case "FrameTransformMatrix":
					if (c == 16)
					{
						s.Append(i2);
						for (int j = 0; j < 16; j++) s.Append(V(j)).Append(j == 15 ? ";;\r\n" : ",");
						break;
					}
					goto default;
				default:
					for (int j = 0; j < c; j++) s.Append(i2).Append(V(j)).Append(";\r\n");
					break;
			}
			foreach (XNode ch in Children)
			{
				if (ch.Type == null) s.Append(i2).Append("{ ").Append(ch.RefName).Append(" }\r\n");
				else ch.Write(s, i2);
			}
			s.Append(ind).Append("}\r\n");
		}

		class Tokens
		{
			readonly string s; int p;
			public Tokens(string text, int start) { s = text; p = start; }
			public string Next()
			{
				while (p < s.Length)
				{
					char c = s[p];
					if (char.IsWhiteSpace(c)) { p++; continue; }
					if (c == '#' || (c == '/' && p + 1 < s.Length && s[p + 1] == '/')) { while (p < s.Length && s[p] != '\n') p++; continue; }
					break;
				}
				if (p >= s.Length) return null;
				char h = s[p];
				if (h == '{' || h == '}' || h == ';' || h == ',') { p++; return h.ToString(); }
				int b = p;
				if (h == '"') { p = s.IndexOf('"', p + 1); p = p < 0 ? s.Length : p + 1; return s.Substring(b, p - b); }
				if (h == '<') { p = s.IndexOf('>', p + 1); p = p < 0 ? s.Length : p + 1; return s.Substring(b, p - b); }
				while (p < s.Length && !char.IsWhiteSpace(s[p]) && "{};,\"<".IndexOf(s[p]) < 0) p++;
				return s.Substring(b, p - b);
			}
			public void SkipBlock()
			{
				string w;
				while ((w = Next()) != null && w != "{") { }
				int depth = 1;
				while (depth > 0 && (w = Next()) != null) { if (w == "{") depth++; else if (w == "}") depth--; }
			}
		}
	}

	public class XFileManager
	{
		/// <summary>
		/// Empty in this stub; Direct3D registers the standard .x templates with the manager here.
		/// </summary>
		public void RegisterDefaultTemplates() { }

		public XFile FromFile(string filename)
		{
			XFile x = new XFile();
			foreach (XNode n in XNode.Parse(File.ReadAllText(TextureLoader.FixPath(filename)))) x.top.Add(new XFileData(x, n));
			return x;
		}

		/// <summary>
		/// The format argument is ignored: the file is always saved as text .x, whereas Direct3D
		/// also writes binary or compressed files on request.
		/// </summary>
		public XFileSaveObject CreateSaveObject(string filename, XFileFormat format) { return new XFileSaveObject(filename); }
	}

	public class XFile
	{
		internal readonly List<XFileData> top = new List<XFileData>();
		public XFileData GetChild(int index) { return top[index]; }
		public XFileData GetDataObject(Guid id)
		{
			foreach (XFileData d in top) { XFileData r = d.Find(id); if (r != null) return r; }
			return null;
		}
	}

	public class XFileData
	{
		readonly XFile file;
		readonly XNode node;
		List<XFileData> children;
		internal XFileData(XFile file, XNode node) { this.file = file; this.node = node.Resolved; }

		List<XFileData> Children
		{
			get
			{
				if (children == null)
				{
					children = new List<XFileData>();
					foreach (XNode c in node.Children) if (c.Resolved.Type != null) children.Add(new XFileData(file, c));
				}
				return children;
			}
		}

		internal XFileData Find(Guid id)
		{
			if (Type == id) return this;
			foreach (XFileData c in Children) { XFileData r = c.Find(id); if (r != null) return r; }
			return null;
		}

		public XFileData GetChild(int index) { return Children[index]; }
		public XFile GetXFile() { return file; }
		/// <summary>
		/// Each call returns a newly encoded copy of the parsed values, so writing to this stream
		/// does not change the object, unlike Direct3D, whose Lock exposes the object's own data.
		/// </summary>
		public GraphicsStream Lock() { return new GraphicsStream(node.Encode(), true); }
		/// <summary>
		/// Does nothing here, since Lock hands out a copy.
		/// </summary>
		public void Unlock() { }
		public string Name { get { return node.Name ?? ""; } }
		public int NumberChildren { get { return Children.Count; } }
		/// <summary>
		/// Objects whose template is not one of the eight named in XFileGuid give Guid.Empty here,
		/// where Direct3D gives the template's own GUID.
		/// </summary>
		public Guid Type { get { return XFileGuid.Of(node.Type); } }
	}

	public class XFileSaveData
	{
		internal readonly XNode node;
		internal XFileSaveData(XNode node) { this.node = node; }
		/// <summary>
		/// The id argument is ignored, so saved objects carry no GUID of their own.
		/// </summary>
		public XFileSaveData AddDataObject(Guid template, string name, Guid id, byte[] data)
		{
			string type = XFileGuid.NameOf(template);
			XNode n = new XNode(type, string.IsNullOrEmpty(name) ? null : name);
			n.Values = XNode.Decode(type, data);
			return new XFileSaveData(node.Add(n));
		}
	}

	public class XFileSaveObject : IDisposable
	{
		readonly string filename;
		readonly XFileSaveData root = new XFileSaveData(new XNode(null, null));
		internal XFileSaveObject(string filename) { this.filename = filename; }
		public XFileSaveData AddDataObject(Guid template, string name, Guid id, byte[] data) { return root.AddDataObject(template, name, id, data); }
		public void Save() { XNode.Write(filename, root.node.Children); }
		public void Dispose() { }
	}

	// Meshes and frame hierarchies built from .x objects, and meshes written back as .x objects.
	internal static unsafe class XMesh
	{
		class Geo
		{
			public List<Vector3> P = new List<Vector3>(), N = new List<Vector3>();
			public List<Vector2> T = new List<Vector2>();
			public List<int> I = new List<int>(), A = new List<int>();
			public List<ExtendedMaterial> M = new List<ExtendedMaterial>();
		}

		static XNode Child(XNode n, string type)
		{
			foreach (XNode c in n.Children) if (c.Resolved.Type == type) return c.Resolved;
			return null;
		}

		static List<int[]> Faces(XNode n, ref int k)
		{
			List<int[]> r = new List<int[]>();
			int nf = k < n.Values.Count ? n.I(k++) : 0;
			for (int f = 0; f < nf && k < n.Values.Count; f++)
			{
				int[] p = new int[n.I(k++)];
				for (int j = 0; j < p.Length; j++) p[j] = n.I(k++);
				r.Add(p);
			}
			return r;
		}

		static ExtendedMaterial Mat(XNode m)
		{
			ExtendedMaterial e = new ExtendedMaterial();
			Material d = new Material();
			if (m.Values.Count >= 11)
			{
				d.DiffuseColor = new ColorValue(m.F(0), m.F(1), m.F(2), m.F(3));
				d.SpecularSharpness = m.F(4);
				d.SpecularColor = new ColorValue(m.F(5), m.F(6), m.F(7), 1);
				d.EmissiveColor = new ColorValue(m.F(8), m.F(9), m.F(10), 1);
			}
			e.Material3D = d;
			XNode t = Child(m, "TextureFilename");
			if (t != null && t.Values.Count > 0) e.TextureFilename = t.Values[0] as string;
			return e;
		}

		static Matrix ToMatrix(XNode n)
		{
			Matrix m = Matrix.Identity;
			if (n != null && n.Values.Count >= 16) for (int k = 0; k < 16; k++) m[k / 4, k % 4] = n.F(k);
			return m;
		}

		static void AddMesh(Geo g, XNode mesh, Matrix world)
		{
			int nv = mesh.I(0), k = 1;
			Vector3[] pos = new Vector3[nv];
			for (int v = 0; v < nv; v++, k += 3) pos[v] = new Vector3(mesh.F(k), mesh.F(k + 1), mesh.F(k + 2));
			List<int[]> faces = Faces(mesh, ref k);
			XNode nn = Child(mesh, "MeshNormals"), tc = Child(mesh, "MeshTextureCoords"), ml = Child(mesh, "MeshMaterialList");
			Vector3[] normals = new Vector3[0];
			List<int[]> nfaces = new List<int[]>();
			if (nn != null)
			{
				int n = nn.I(0), j = 1;
				normals = new Vector3[n];
				for (int v = 0; v < n; v++, j += 3) normals[v] = new Vector3(nn.F(j), nn.F(j + 1), nn.F(j + 2));
				nfaces = Faces(nn, ref j);
			}
			int baseMat = g.M.Count;
			List<int> fm = new List<int>();
			if (ml != null)
			{
				for (int j = 2; j < ml.Values.Count; j++) fm.Add(ml.I(j));
				foreach (XNode c in ml.Children) if (c.Resolved.Type == "Material") g.M.Add(Mat(c.Resolved));
			}
			if (g.M.Count == baseMat) { ExtendedMaterial d = new ExtendedMaterial(); Material m = new Material(); m.DiffuseColor = new ColorValue(1, 1, 1, 1); d.Material3D = m; g.M.Add(d); }
			int nm = g.M.Count - baseMat;
			// Vertex v keeps its place (base + v) with the first normal a face gives it; other normals of v get copies at the end.
			int bv = g.P.Count;
			int[] firstN = new int[nv];
			for (int v = 0; v < nv; v++)
			{
				firstN[v] = int.MinValue;
				g.P.Add(Vector3.TransformCoordinate(pos[v], world));
				g.N.Add(new Vector3());
				g.T.Add(tc != null && 2 + 2 * v < tc.Values.Count ? new Vector2(tc.F(1 + 2 * v), tc.F(2 + 2 * v)) : new Vector2());
			}
			Dictionary<long, int> copies = new Dictionary<long, int>();
			for (int f = 0; f < faces.Count; f++)
			{
				int[] p = faces[f];
				int[] np = f < nfaces.Count && nfaces[f].Length == p.Length ? nfaces[f] : null;
				int[] c = new int[p.Length];
				for (int j = 0; j < p.Length; j++)
				{
					int v = p[j], n = np != null && np[j] < normals.Length ? np[j] : -1;
					Vector3 nr = n >= 0 ? normals[n] : new Vector3();
					nr.TransformNormal(world); nr.Normalize();
					if (firstN[v] == int.MinValue) { firstN[v] = n; g.N[bv + v] = nr; c[j] = bv + v; }
					else if (firstN[v] == n) c[j] = bv + v;
					else
					{
						long key = ((long)v << 32) | (uint)n;
						if (!copies.TryGetValue(key, out c[j]))
						{
							copies[key] = c[j] = g.P.Count;
							g.P.Add(g.P[bv + v]); g.N.Add(nr); g.T.Add(g.T[bv + v]);
						}
					}
				}
				int a = fm.Count == 0 ? 0 : fm[Math.Min(f, fm.Count - 1)];
				a = baseMat + Math.Max(0, Math.Min(a, nm - 1));
				for (int j = 1; j + 1 < c.Length; j++) { g.I.Add(c[0]); g.I.Add(c[j]); g.I.Add(c[j + 1]); g.A.Add(a); }
			}
		}

		static Mesh Build(Geo g, Device device)
		{
			Mesh m = new Mesh(g.A.Count, g.P.Count, MeshFlags.Use32Bit | MeshFlags.Managed, VertexFormats.Position | VertexFormats.Normal | VertexFormats.Texture1, device);
			for (int v = 0; v < g.P.Count; v++)
			{
				float* d = (float*)m.Vtx(v);
				d[0] = g.P[v].X; d[1] = g.P[v].Y; d[2] = g.P[v].Z;
				d[3] = g.N[v].X; d[4] = g.N[v].Y; d[5] = g.N[v].Z;
				d[6] = g.T[v].X; d[7] = g.T[v].Y;
			}
			m.SetIndexBufferData(g.I.ToArray(), 0);
			g.A.CopyTo(m.attributes);
			m.SortFaces();
			return m;
		}

		static GraphicsStream Adjacency(Mesh m)
		{
			int[] a = new int[m.NumberFaces * 3];
			m.GenerateAdjacency(0, a);
			return GraphicsStream.FromInts(a);
		}

		static void Walk(Geo g, IEnumerable<XNode> nodes, Matrix world)
		{
			foreach (XNode c in nodes)
			{
				XNode n = c.Resolved;
				if (n.Type == "Mesh") AddMesh(g, n, world);
				else if (n.Type == "Frame" && c.Type != null) Walk(g, n.Children, ToMatrix(Child(n, "FrameTransformMatrix")) * world);
			}
		}

		public static Mesh Load(string text, Device device, out GraphicsStream adjacency, out ExtendedMaterial[] materials)
		{
			Geo g = new Geo();
			Walk(g, XNode.Parse(text), Matrix.Identity);
			Mesh m = Build(g, device);
			adjacency = Adjacency(m);
			materials = g.M.ToArray();
			return m;
		}

		public static AnimationRootFrame LoadHierarchy(string text, Device device, AllocateHierarchy alloc)
		{
			List<XNode> roots = XNode.Parse(text).FindAll(n => n.Type == "Frame" || n.Type == "Mesh");
			Frame root;
			if (roots.Count == 1 && roots[0].Type == "Frame") root = BuildFrame(roots[0], device, alloc);
			else
			{
				root = alloc.CreateFrame("");
				foreach (XNode n in roots) if (n.Type == "Mesh") AddContainer(root, n, device, alloc);
				foreach (XNode n in roots) if (n.Type == "Frame") Frame.AppendChild(root, BuildFrame(n, device, alloc));
			}
			// Only the frame hierarchy is filled in: animation data in the file is not read, and
			// no animation controller is created, unlike Direct3D's hierarchy loader.
			AnimationRootFrame r = new AnimationRootFrame();
			r.FrameHierarchy = root;
			return r;
		}

		static Frame BuildFrame(XNode n, Device device, AllocateHierarchy alloc)
		{
			Frame f = alloc.CreateFrame(n.Name ?? "");
			f.TransformationMatrix = ToMatrix(Child(n, "FrameTransformMatrix"));
			foreach (XNode c in n.Children) if (c.Resolved.Type == "Mesh") AddContainer(f, c.Resolved, device, alloc);
			foreach (XNode c in n.Children) if (c.Type == "Frame") Frame.AppendChild(f, BuildFrame(c, device, alloc));
			return f;
		}

		static void AddContainer(Frame f, XNode mesh, Device device, AllocateHierarchy alloc)
		{
			Geo g = new Geo();
			AddMesh(g, mesh, Matrix.Identity);
			MeshData md = new MeshData();
			md.Mesh = Build(g, device);
			// Skin information is always passed as null, because skin weights in the file are
			// never read.
			MeshContainer mc = alloc.CreateMeshContainer(mesh.Name ?? "", md, g.M.ToArray(), new EffectInstance[g.M.Count], Adjacency(md.Mesh), null);
			if (f.MeshContainer == null) { f.MeshContainer = mc; return; }
			Frame sub = alloc.CreateFrame(mesh.Name ?? "");
			sub.MeshContainer = mc;
			Frame.AppendChild(f, sub);
		}

		public static XNode ToNode(Mesh m, string name, ExtendedMaterial[] materials)
		{
			XNode x = new XNode("Mesh", name);
			int nv = m.NumberVertices, nf = m.NumberFaces;
			int[] idx = m.Indices();
			int no = m.Off(DeclarationUsage.Normal, 0), to = m.Off(DeclarationUsage.TextureCoordinate, 0);
			XNode nn = no >= 0 ? x.Add(new XNode("MeshNormals", null)) : null;
			XNode tc = to >= 0 ? x.Add(new XNode("MeshTextureCoords", null)) : null;
			XNode ml = x.Add(new XNode("MeshMaterialList", null));
			x.Values.Add(nv);
			if (nn != null) nn.Values.Add(nv);
			if (tc != null) tc.Values.Add(nv);
			for (int v = 0; v < nv; v++)
			{
				float* p = (float*)m.Vtx(v);
				x.Values.Add(p[0]); x.Values.Add(p[1]); x.Values.Add(p[2]);
				if (nn != null) { float* n = (float*)(m.Vtx(v) + no); nn.Values.Add(n[0]); nn.Values.Add(n[1]); nn.Values.Add(n[2]); }
				if (tc != null) { float* t = (float*)(m.Vtx(v) + to); tc.Values.Add(t[0]); tc.Values.Add(t[1]); }
			}
			foreach (XNode n in new[] { x, nn })
			{
				if (n == null) continue;
				n.Values.Add(nf);
				for (int f = 0; f < nf; f++) { n.Values.Add(3); n.Values.Add(idx[f * 3]); n.Values.Add(idx[f * 3 + 1]); n.Values.Add(idx[f * 3 + 2]); }
			}
			ExtendedMaterial[] mats = materials ?? new ExtendedMaterial[Math.Max(1, m.NumberAttributes)];
			ml.Values.Add(mats.Length); ml.Values.Add(nf);
			for (int f = 0; f < nf; f++) ml.Values.Add(m.attributes[f]);
			foreach (ExtendedMaterial e in mats)
			{
				Material d = e.Material3D;
				XNode mn = ml.Add(new XNode("Material", null));
				mn.Values.AddRange(new object[] { d.DiffuseColor.Red, d.DiffuseColor.Green, d.DiffuseColor.Blue, d.DiffuseColor.Alpha, d.SpecularSharpness,
					d.SpecularColor.Red, d.SpecularColor.Green, d.SpecularColor.Blue, d.EmissiveColor.Red, d.EmissiveColor.Green, d.EmissiveColor.Blue });
				if (!string.IsNullOrEmpty(e.TextureFilename)) mn.Add(new XNode("TextureFilename", null)).Values.Add(e.TextureFilename);
			}
			return x;
		}
	}
}
