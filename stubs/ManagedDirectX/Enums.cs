// Stand-in for Managed DirectX 9 (Microsoft.DirectX.Direct3D): the enumerations zViewer's callers use.
using System;

namespace Microsoft.DirectX.Direct3D
{
	public enum TextureFilter { None = 0, Point = 1, Linear = 2, Anisotropic = 3 }
	public enum LightType { Point = 1, Spot = 2, Directional = 3 }
	[Flags]
	public enum VertexFormats { Position = 0x002, Transformed = 0x004, Normal = 0x010, Diffuse = 0x040, Texture1 = 0x100 }
	public enum TextureTransform { Disable = 0, Count1 = 1, Count2 = 2, Count3 = 3, Count4 = 4, Projected = 256 }
	public enum TextureCoordinateIndex { PassThru = 0, CameraSpaceNormal = 0x10000, CameraSpacePosition = 0x20000, CameraSpaceReflectionVector = 0x30000, SphereMap = 0x40000 }
	public enum Cull { None = 1, Clockwise = 2, CounterClockwise = 3 }
	public enum TextureOperation { Disable = 1, SelectArg1 = 2, SelectArg2 = 3, Modulate = 4, AddSmooth = 11 }
	public enum TextureStageStates { ColorOperation = 1, TextureCoordinateIndex = 11 }
	public enum ColorSource { Material = 0, Color1 = 1 }
	public enum Filter { None = 1, Linear = 3, Box = 5 }
	[Flags]
	public enum MeshFlags { Use32Bit = 0x001, Managed = 0x220, OptimizeAttributeSort = 0x02000000, OptimizeVertexCache = 0x08000000, SimplifyFace = 0x10000000 }
	public enum TextureAddress { Wrap = 1, Clamp = 3 }
	public enum RenderStates { AlphaTestEnable = 15, SourceBlend = 19, DestinationBlend = 20, ReferenceAlpha = 24, AlphaFunction = 25, AlphaBlendEnable = 27, Lighting = 137, LocalViewer = 142, NormalizeNormals = 143, DiffuseMaterialSource = 145 }
	public enum Pool { Default = 0, Managed = 1 }
	/// <summary>
	/// Only three formats exist here; Managed DirectX defines the full Direct3D format list.
	/// </summary>
	public enum Format { Unknown = 0, X8R8G8B8 = 22, Dxt2 = 0x32545844 }
	[Flags]
	public enum LockFlags { None = 0, Discard = 0x2000 }
	public enum CubeMapFace { PositiveX = 0, NegativeX = 1, PositiveY = 2, NegativeY = 3, PositiveZ = 4, NegativeZ = 5 }
	public enum TextureArgument { Diffuse = 0, Current = 1, TextureColor = 2 }
	public enum DeclarationUsage { Position = 0, Normal = 3, TextureCoordinate = 5, Tangent = 6 }
	public enum DeclarationType { Float2 = 1, Float3 = 2, Unused = 17 }
	public enum DeclarationMethod { Default = 0 }
	[Flags]
	public enum ClearFlags { Target = 1, ZBuffer = 2 }
	[Flags]
	public enum Usage { None = 0, RenderTarget = 1 }
	public enum TransformType { Texture1 = 17, World = 256 }
	public enum XFileFormat { Binary = 0 }
	[Flags]
	public enum WeldEpsilonsFlags { WeldAll = 1, WeldPartialMatches = 2 }
	[Flags]
	public enum FX { None = 0, DoNotSaveState = 1 }
	public enum CleanType { Simplification = 3 }
	public enum Blend { Zero = 1, One = 2, SourceColor = 3, InvSourceColor = 4, SourceAlpha = 5, InvSourceAlpha = 6, DestinationAlpha = 7, InvDestinationAlpha = 8 }
	public enum ImageFileFormat { Bmp = 0 }
	public enum FillMode { Solid = 3 }
	[Flags]
	public enum ShaderFlags { None = 0 }
	[Flags] public enum SpriteFlags { AlphaBlend = 16, SortTexture = 32 }
}
