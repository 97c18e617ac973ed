// Stand-in for the DirectX sample framework (customised copy) and its older helpers: ResourceCache, DirectionWidget, GraphicsFont, ShadowVolume, written from zViewer's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	public class ResourceCache
	{
		static readonly ResourceCache instance = new ResourceCache();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>(StringComparer.OrdinalIgnoreCase);

		public static ResourceCache GetGlobalInstance() { return instance; }

		public Texture CreateTextureFromFile(Device device, string filename)
		{
			lock (textures)
			{
				Texture t;
				if (!textures.TryGetValue(filename, out t)) textures[filename] = t = TextureLoader.FromFile(device, filename);
				return t;
			}
		}

		public Texture CreateTextureFromFileEx(Device device, string filename, int w, int h, int mip, Usage usage, Format fmt, Pool pool, Filter filter, Filter mipfilter, int colorkey)
		{
			lock (textures)
			{
				Texture t;
				if (!textures.TryGetValue(filename, out t))
					textures[filename] = t = TextureLoader.FromFile(device, filename, w, h, mip, usage, fmt, pool, filter, mipfilter, colorkey);
				return t;
			}
		}
	}

	/// <summary>A light's direction and distance; posizione is the light's position in the world.</summary>
	public class DirectionWidget
	{
		public Vector3 LightDirection { get; set; } = new Vector3(0, 0, -1);
		public float Radius { get; set; } = 1;
		public Vector3 posizione;
	}

	/// <summary>3D text font: keeps what it is asked to draw and draws nothing.</summary>
	public class GraphicsFont
	{
		[Flags]
		public enum RenderFlags { Centered = 1, TwoSided = 2, Filtered = 4 }

		readonly string fontName;
		readonly FontStyle style;
		readonly int size;
		string text;
		RenderFlags flags;

		public GraphicsFont(string fontName, FontStyle style, int size) { this.fontName = fontName; this.style = style; this.size = size; }

		public void Render3DText(string text, RenderFlags flags) { this.text = text; this.flags = flags; }
	}

	/// <summary>Shadow volume of a mesh: keeps its input and draws nothing.</summary>
	public class ShadowVolume
	{
		Mesh mesh;
		Vector3 light;
		Matrix world;

		public void Reset() { mesh = null; }

		public void BuildFromMesh(Mesh mesh, Vector3 light, Matrix world) { this.mesh = mesh; this.light = light; this.world = world; }
	}
}
