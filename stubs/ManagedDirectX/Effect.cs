// Stand-in for Managed DirectX 9 (Microsoft.DirectX.Direct3D): an effect that needs its file, gives one pass and keeps the values set, written from zViewer's callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.DirectX.Direct3D
{
	public struct EffectInstance { }

	public class Effect : IDisposable
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public string Technique { get; set; }

		/// <summary>
		/// Only checks that the file exists: the source is never compiled, so effects that D3DX
		/// would reject load here.
		/// </summary>
		public static Effect FromFile(Device device, string sourceDataFile, object preprocessorDefines, object includeFile, ShaderFlags flags, object pool)
		{
			if (!File.Exists(TextureLoader.FixPath(sourceDataFile))) throw new Direct3DXException("Effect: file not found: " + sourceDataFile);
			return new Effect();
		}

		public int Begin(FX flags) { return 1; }
		public void BeginPass(int pass) { }
		public void EndPass() { }
		public void End() { }
		public void CommitChanges() { }
		public void SetValue(string parameter, int value) { values[parameter] = value; }
		public void SetValue(string parameter, Matrix value) { values[parameter] = value; }
		public void SetValue(string parameter, ColorValue value) { values[parameter] = value; }
		public void SetValue(string parameter, BaseTexture value) { values[parameter] = value; }
		public void Dispose() { }
	}
}
