// Stand-in for Managed DirectX 9 (Microsoft.DirectX.Direct3D): textures and surfaces as System.Drawing bitmaps, written from zViewer's callers.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Microsoft.DirectX.Direct3D
{
	public class BaseTexture : IDisposable
	{
		internal Bitmap bitmap;
		public int LevelOfDetail { get; set; }
		/// <summary>
		/// Does nothing in this stub, so the bitmap is never disposed; Direct3D's Dispose releases
		/// the texture's device resource.
		/// </summary>
		public void Dispose() { }
	}

	public class Texture : BaseTexture
	{
		internal Texture(Bitmap b) { bitmap = b; }
		/// <summary>
		/// Only width and height are used: the level count, usage, format and pool are ignored, and
		/// the texture is always one 32-bit ARGB bitmap.
		/// </summary>
		public Texture(Device device, int width, int height, int numLevels, Usage usage, Format format, Pool pool) { bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb); }
		/// <summary>
		/// The level argument is ignored, and the surface always wraps the whole bitmap.
		/// </summary>
		public Surface GetSurfaceLevel(int level) { return new Surface(bitmap); }
	}

	public class CubeTexture : BaseTexture
	{
		readonly Bitmap[] faces = new Bitmap[6];
		public CubeTexture(Device device, int edgeLength, int levels, Usage usage, Format format, Pool pool)
		{
			for (int i = 0; i < 6; i++) faces[i] = new Bitmap(edgeLength, edgeLength, PixelFormat.Format32bppArgb);
			bitmap = faces[(int)CubeMapFace.PositiveX];
		}
		public Surface GetCubeMapSurface(CubeMapFace faceType, int level) { return new Surface(faces[(int)faceType]); }
	}

	public struct SurfaceDescription
	{
		public int Width { get; set; }
		public int Height { get; set; }
	}

	public class Surface : IDisposable
	{
		internal readonly Bitmap bitmap;
		Graphics graphics;
		internal Surface(Bitmap b) { bitmap = b; }
		public SurfaceDescription Description { get { return new SurfaceDescription { Width = bitmap.Width, Height = bitmap.Height }; } }
		public Graphics GetGraphics() { ReleaseGraphics(); return graphics = Graphics.FromImage(bitmap); }
		public void ReleaseGraphics() { if (graphics != null) { graphics.Dispose(); graphics = null; } }
		public void Dispose() { ReleaseGraphics(); }
	}

	public class TextureLoader
	{
		internal static string FixPath(string path)
		{
			if (path == null || File.Exists(path) || Path.DirectorySeparatorChar == '\\') return path;
			return path.Replace('\\', Path.DirectorySeparatorChar);
		}

		static Texture Make(Image img, int width, int height)
		{
			int w = width > 0 ? width : img.Width, h = height > 0 ? height : img.Height;
			Bitmap b = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(b)) g.DrawImage(img, 0, 0, w, h);
			return new Texture(b);
		}

		static Texture Load(Stream s, int width, int height)
		{
			try { using (Image img = Image.FromStream(s)) return Make(img, width, height); }
			catch (Exception e) { throw new Direct3DXException("TextureLoader: " + e.Message); }
		}

		static Texture Load(string file, int width, int height)
		{
			file = FixPath(file);
			if (!File.Exists(file)) throw new Direct3DXException("TextureLoader: file not found: " + file);
			using (FileStream f = File.OpenRead(file)) return Load(f, width, height);
		}

		public static Texture FromFile(Device device, string srcFile) { return Load(srcFile, 0, 0); }
		public static Texture FromFile(Device device, string srcFile, int width, int height, int mipLevels, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey) { return Load(srcFile, width, height); }
		public static Texture FromStream(Device device, Stream stream, int width, int height, int mipLevels, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey) { return Load(stream, width, height); }

		public static GraphicsStream SaveToStream(ImageFileFormat destFormat, BaseTexture srcTexture)
		{
			// destFormat is ignored and the image is always written as BMP, unlike Direct3D, which
			// encodes the requested format.
			using (MemoryStream m = new MemoryStream()) { srcTexture.bitmap.Save(m, ImageFormat.Bmp); return new GraphicsStream(m.ToArray(), true); }
		}
	}
}
