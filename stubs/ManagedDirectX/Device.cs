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
	/// <summary>
	/// DrawText here draws nothing and returns 0; Direct3D draws the text and returns its height.
	/// </summary>
	public class Font { public Font(Device device, System.Drawing.Font font) { } public int DrawText(Sprite sprite, string text, int x, int y, Color color) { return 0; } public void Dispose() { } }
	public class Sprite { public Sprite(Device device) { } public void Begin(SpriteFlags flags) { } public void End() { } public void Dispose() { } }
	public struct Box { }
	public class PresentParameters { public int BackBufferWidth { get; set; } public int BackBufferHeight { get; set; } }
	public class ErrorCode { }
	public class Direct3DXException : Exception { public Direct3DXException(string message) : base(message) { } }

	public class Device : IDisposable
	{
		readonly Dictionary<RenderStates, int> renderStates = new Dictionary<RenderStates, int>();
		readonly Dictionary<int, BaseTexture> textures = new Dictionary<int, BaseTexture>();
		readonly Dictionary<TransformType, Matrix> transforms = new Dictionary<TransformType, Matrix>();
		readonly Dictionary<(int, TextureStageStates), int> stageStates = new Dictionary<(int, TextureStageStates), int>();
		Surface renderTarget;

		/// <summary>
		/// Built from a width and height only, unlike Managed DirectX, whose Device takes an
		/// adapter, a device type, a window and present parameters.
		/// </summary>
		public Device(int width, int height) { Reset(width, height); }
		public void Reset(int width, int height) { renderTarget = new Surface(new Bitmap(Math.Max(1, width), Math.Max(1, height))); }
		public StateCollection<Light> Lights { get; } = new StateCollection<Light>();
		public Material Material { get; set; }
		public PixelShader PixelShader { get; set; }
		public VertexShader VertexShader { get; set; }
		/// <summary>
		/// These properties are stored apart from SetRenderState's dictionary, unlike Direct3D,
		/// where both set the same device state.
		/// </summary>
		public RenderStateManager RenderState { get; } = new RenderStateManager();
		public StateCollection<SamplerStateManager> SamplerState { get; } = new StateCollection<SamplerStateManager>();
		public StateCollection<TextureStateManager> TextureState { get; } = new StateCollection<TextureStateManager>();
		public Transforms Transform { get; } = new Transforms();

		/// <summary>
		/// Scenes and Clear do nothing here, while a real device clears and draws.
		/// </summary>
		public void BeginScene() { }
		public void EndScene() { }
		public void Clear(ClearFlags flags, int color, float zdepth, int stencil) { }
		public Surface GetRenderTarget(int renderTargetIndex) { return renderTarget; }
		public void SetRenderTarget(int renderTargetIndex, Surface renderTarget) { this.renderTarget = renderTarget; }
		public void SetRenderState(RenderStates state, int value) { renderStates[state] = value; }
		public void SetRenderState(RenderStates state, bool value) { renderStates[state] = value ? 1 : 0; }
		public void SetTexture(int stage, BaseTexture texture) { textures[stage] = texture; }
		public void SetTextureStageState(int stage, TextureStageStates state, int value) { stageStates[(stage, state)] = value; }
		public void SetTransform(TransformType state, Matrix matrix) { transforms[state] = matrix; }
		public void Dispose() { }
	}

	public class StateCollection<T> where T : new()
	{
		readonly Dictionary<int, T> items = new Dictionary<int, T>();
		public T this[int index] { get { T t; if (!items.TryGetValue(index, out t)) items[index] = t = new T(); return t; } }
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
		/// <summary>
		/// Update does nothing here; in Managed DirectX it commits the light's values to the
		/// device.
		/// </summary>
		public void Update() { }
	}

	public class RenderStateManager
	{
		public bool AlphaBlendEnable { get; set; }
		public bool AlphaTestEnable { get; set; }
		public Color Ambient { get; set; }
		public ColorSource AmbientMaterialSource { get; set; }
		public ColorSource DiffuseMaterialSource { get; set; }
		public Cull CullMode { get; set; }
		public float DepthBias { get; set; }
		public Blend SourceBlend { get; set; }
		public Blend DestinationBlend { get; set; }
		public bool DitherEnable { get; set; }
		public FillMode FillMode { get; set; }
		public bool Lighting { get; set; }
		public bool SpecularEnable { get; set; }
		public bool ZBufferEnable { get; set; }
		public bool ZBufferWriteEnable { get; set; }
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

	public class TextureStateManager
	{
		public TextureOperation AlphaOperation { get; set; }
		public TextureOperation ColorOperation { get; set; }
		public TextureArgument ColorArgument0 { get; set; }
		public TextureArgument ColorArgument1 { get; set; }
		public TextureArgument ColorArgument2 { get; set; }
		public TextureTransform TextureTransform { get; set; }
	}

	public class Transforms
	{
		public Matrix World { get; set; }
		public Matrix View { get; set; }
		public Matrix Projection { get; set; }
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
