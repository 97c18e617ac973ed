// Stand-in for Managed DirectX 9 (Microsoft.DirectX.Direct3D): a device that keeps the states, lights, transforms and material it is given and draws nothing, written from zViewer's callers.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.DirectX.Direct3D
{
	public struct Caps { }
	public class PixelShader { }
	public class VertexShader { }
	public class StateBlock { }
	public class Font { public Font(Device device, System.Drawing.Font font) { } public int DrawText(Sprite sprite, string text, int x, int y, Color color) { return 0; } public void Dispose() { } }
	public class Sprite { public Sprite(Device device) { } public void Begin(SpriteFlags flags) { } public void End() { } public void Dispose() { } }
	public struct Box { }
	public class ErrorCode { }
	public class Direct3DXException : Exception { public Direct3DXException(string message) : base(message) { } }

	public class Device : IDisposable
	{
		readonly LightsCollection lights = new LightsCollection();
		readonly RenderStateManager renderState = new RenderStateManager();
		readonly SamplerStateManagerCollection samplerState = new SamplerStateManagerCollection();
		readonly TextureStateManagerCollection textureState = new TextureStateManagerCollection();
		readonly Transforms transform = new Transforms();
		readonly Dictionary<int, BaseTexture> textures = new Dictionary<int, BaseTexture>();
		readonly Dictionary<TransformType, Matrix> transforms = new Dictionary<TransformType, Matrix>();
		Surface renderTarget;

		public Device() : this(null, 1, 1) { }
		public Device(System.Windows.Forms.Control window, int width, int height) { Reset(width, height); }
		public void Reset(int width, int height) { renderTarget = new Surface(new Bitmap(Math.Max(1, width), Math.Max(1, height))); }

		public LightsCollection Lights { get { return lights; } }
		public Material Material { get; set; }
		public PixelShader PixelShader { get; set; }
		public VertexShader VertexShader { get; set; }
		public RenderStateManager RenderState { get { return renderState; } }
		public SamplerStateManagerCollection SamplerState { get { return samplerState; } }
		public TextureStateManagerCollection TextureState { get { return textureState; } }
		public Transforms Transform { get { return transform; } }

		public void BeginScene() { }
		public void EndScene() { }
		public void Present() { }
		public void Clear(ClearFlags flags, int color, float zdepth, int stencil) { }
		public Surface GetRenderTarget(int renderTargetIndex) { return renderTarget; }
		public void SetRenderTarget(int renderTargetIndex, Surface renderTarget) { if (renderTarget != null) this.renderTarget = renderTarget; }
		public void SetRenderState(RenderStates state, int value) { renderState.values[state] = value; }
		public void SetRenderState(RenderStates state, bool value) { renderState.values[state] = value ? 1 : 0; }
		public void SetTexture(int stage, BaseTexture texture) { textures[stage] = texture; }
		public BaseTexture GetTexture(int stage) { BaseTexture t; textures.TryGetValue(stage, out t); return t; }
		public void SetTextureStageState(int stage, TextureStageStates state, int value) { textureState[stage].values[state] = value; }
		public void SetTransform(TransformType state, Matrix matrix)
		{
			transforms[state] = matrix;
			if (state == TransformType.World) transform.World = matrix;
			else if (state == TransformType.View) transform.View = matrix;
			else if (state == TransformType.Projection) transform.Projection = matrix;
		}
		public Matrix GetTransform(TransformType state) { Matrix m; return transforms.TryGetValue(state, out m) ? m : Matrix.Identity; }
		public void Dispose() { }
	}

	public class LightsCollection
	{
		readonly Dictionary<int, Light> lights = new Dictionary<int, Light>();
		public Light this[int index] { get { Light l; if (!lights.TryGetValue(index, out l)) lights[index] = l = new Light(); return l; } }
	}

	public class Light
	{
		public Color Ambient { get; set; }
		public Color Diffuse { get; set; }
		public Color Specular { get; set; }
		public float Attenuation0 { get; set; }
		public float Attenuation1 { get; set; }
		public float Attenuation2 { get; set; }
		public float Range { get; set; }
		public Vector3 Direction { get; set; }
		public Vector3 Position { get; set; }
		public bool Enabled { get; set; }
		public LightType Type { get; set; }
		public void Update() { }
	}

	public class RenderStateManager
	{
		internal readonly Dictionary<RenderStates, int> values = new Dictionary<RenderStates, int>();
		int Get(RenderStates s) { int v; values.TryGetValue(s, out v); return v; }
		public bool AlphaBlendEnable { get { return Get(RenderStates.AlphaBlendEnable) != 0; } set { values[RenderStates.AlphaBlendEnable] = value ? 1 : 0; } }
		public bool AlphaTestEnable { get { return Get(RenderStates.AlphaTestEnable) != 0; } set { values[RenderStates.AlphaTestEnable] = value ? 1 : 0; } }
		public Color Ambient { get { return Color.FromArgb(Get(RenderStates.Ambient)); } set { values[RenderStates.Ambient] = value.ToArgb(); } }
		public ColorSource AmbientMaterialSource { get { return (ColorSource)Get(RenderStates.AmbientMaterialSource); } set { values[RenderStates.AmbientMaterialSource] = (int)value; } }
		public ColorSource DiffuseMaterialSource { get { return (ColorSource)Get(RenderStates.DiffuseMaterialSource); } set { values[RenderStates.DiffuseMaterialSource] = (int)value; } }
		public Cull CullMode { get { return (Cull)Get(RenderStates.CullMode); } set { values[RenderStates.CullMode] = (int)value; } }
		public float DepthBias { get; set; }
		public Blend SourceBlend { get { return (Blend)Get(RenderStates.SourceBlend); } set { values[RenderStates.SourceBlend] = (int)value; } }
		public Blend DestinationBlend { get { return (Blend)Get(RenderStates.DestinationBlend); } set { values[RenderStates.DestinationBlend] = (int)value; } }
		public bool DitherEnable { get { return Get(RenderStates.DitherEnable) != 0; } set { values[RenderStates.DitherEnable] = value ? 1 : 0; } }
		public FillMode FillMode { get { return (FillMode)Get(RenderStates.FillMode); } set { values[RenderStates.FillMode] = (int)value; } }
		public bool Lighting { get { return Get(RenderStates.Lighting) != 0; } set { values[RenderStates.Lighting] = value ? 1 : 0; } }
		public bool SpecularEnable { get { return Get(RenderStates.SpecularEnable) != 0; } set { values[RenderStates.SpecularEnable] = value ? 1 : 0; } }
		public bool ZBufferEnable { get { return Get(RenderStates.ZEnable) != 0; } set { values[RenderStates.ZEnable] = value ? 1 : 0; } }
		public bool ZBufferWriteEnable { get { return Get(RenderStates.ZBufferWriteEnable) != 0; } set { values[RenderStates.ZBufferWriteEnable] = value ? 1 : 0; } }
	}

	public class SamplerStateManagerCollection
	{
		readonly Dictionary<int, SamplerStateManager> items = new Dictionary<int, SamplerStateManager>();
		public SamplerStateManager this[int index] { get { SamplerStateManager s; if (!items.TryGetValue(index, out s)) items[index] = s = new SamplerStateManager(); return s; } }
	}

	public class SamplerStateManager
	{
		public TextureAddress AddressU { get; set; }
		public TextureAddress AddressV { get; set; }
		public TextureAddress AddressW { get; set; }
		public TextureFilter MagFilter { get; set; }
		public TextureFilter MinFilter { get; set; }
		public TextureFilter MipFilter { get; set; }
		public int MaxMipLevel { get; set; }
		public float MipMapLevelOfDetailBias { get; set; }
	}

	public class TextureStateManagerCollection
	{
		readonly Dictionary<int, TextureStateManager> items = new Dictionary<int, TextureStateManager>();
		public TextureStateManager this[int index] { get { TextureStateManager s; if (!items.TryGetValue(index, out s)) items[index] = s = new TextureStateManager(); return s; } }
	}

	public class TextureStateManager
	{
		internal readonly Dictionary<TextureStageStates, int> values = new Dictionary<TextureStageStates, int>();
		int Get(TextureStageStates s) { int v; values.TryGetValue(s, out v); return v; }
		public TextureOperation AlphaOperation { get { return (TextureOperation)Get(TextureStageStates.AlphaOperation); } set { values[TextureStageStates.AlphaOperation] = (int)value; } }
		public TextureOperation ColorOperation { get { return (TextureOperation)Get(TextureStageStates.ColorOperation); } set { values[TextureStageStates.ColorOperation] = (int)value; } }
		public TextureArgument ColorArgument0 { get; set; }
		public TextureArgument ColorArgument1 { get { return (TextureArgument)Get(TextureStageStates.ColorArgument1); } set { values[TextureStageStates.ColorArgument1] = (int)value; } }
		public TextureArgument ColorArgument2 { get { return (TextureArgument)Get(TextureStageStates.ColorArgument2); } set { values[TextureStageStates.ColorArgument2] = (int)value; } }
		public TextureTransform TextureTransform { get { return (TextureTransform)Get(TextureStageStates.TextureTransform); } set { values[TextureStageStates.TextureTransform] = (int)value; } }
	}

	public class Transforms
	{
		public Matrix World { get; set; } = Matrix.Identity;
		public Matrix View { get; set; } = Matrix.Identity;
		public Matrix Projection { get; set; } = Matrix.Identity;
	}

	public struct ColorValue
	{
		public float Red, Green, Blue, Alpha;
		public ColorValue(float r, float g, float b, float a) { Red = r; Green = g; Blue = b; Alpha = a; }
		internal static ColorValue FromColor(Color c) { return new ColorValue(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f); }
		static int B(float f) { return (int)Math.Round(Math.Max(0, Math.Min(1, f)) * 255); }
		internal Color ToColor() { return Color.FromArgb(B(Alpha), B(Red), B(Green), B(Blue)); }
		public int ToArgb() { return ToColor().ToArgb(); }
	}

	public class ColorOperator
	{
		public static ColorValue Scale(ColorValue c, float s) { return new ColorValue(c.Red * s, c.Green * s, c.Blue * s, c.Alpha * s); }
	}

	public struct Material
	{
		public ColorValue DiffuseColor { get; set; }
		public ColorValue AmbientColor { get; set; }
		public ColorValue SpecularColor { get; set; }
		public ColorValue EmissiveColor { get; set; }
		public float SpecularSharpness { get; set; }
		public Color Diffuse { get { return DiffuseColor.ToColor(); } set { DiffuseColor = ColorValue.FromColor(value); } }
		public Color Ambient { get { return AmbientColor.ToColor(); } set { AmbientColor = ColorValue.FromColor(value); } }
		public Color Specular { get { return SpecularColor.ToColor(); } set { SpecularColor = ColorValue.FromColor(value); } }
		public Color Emissive { get { return EmissiveColor.ToColor(); } set { EmissiveColor = ColorValue.FromColor(value); } }
	}

	public struct ExtendedMaterial
	{
		public Material Material3D { get; set; }
		public string TextureFilename { get; set; }
	}
}
