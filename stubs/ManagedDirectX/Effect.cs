// Stand-in for Managed DirectX 9 (Microsoft.DirectX.Direct3D): an effect that reads its file, gives one pass and keeps the values set, written from zViewer's callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.DirectX.Direct3D
{
	public struct EffectInstance { }

	public class Effect : IDisposable
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public string Source { get; private set; }
		public string Technique { get; set; }

		public static Effect FromFile(Device device, string sourceDataFile, object preprocessorDefines, object includeFile, ShaderFlags flags, object pool)
		{
			string path = TextureLoader.FixPath(sourceDataFile);
			if (path == null || !File.Exists(path)) throw new Direct3DXException("Effect: file not found: " + sourceDataFile);
			Effect e = new Effect();
			e.Source = File.ReadAllText(path);
			return e;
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
		public object GetValue(string parameter) { object v; values.TryGetValue(parameter, out v); return v; }
		public void Dispose() { }
	}
}
