// Stand-in for Managed DirectX 9 (Microsoft.DirectX.Direct3D): the enumerations zViewer's callers use.
using System;

namespace Microsoft.DirectX.Direct3D
{
	public enum TextureFilter { None = 0, Point = 1, Linear = 2, Anisotropic = 3 }
	public enum LightType { Point = 1, Spot = 2, Directional = 3 }
	[Flags]
	public enum VertexFormats { None = 0, Position = 0x002, Transformed = 0x004, Normal = 0x010, Diffuse = 0x040, Specular = 0x080, Texture1 = 0x100 }
	public enum TextureTransform { Disable = 0, Count1 = 1, Count2 = 2, Count3 = 3, Count4 = 4, Projected = 256 }
	public enum TextureCoordinateIndex { PassThru = 0, CameraSpaceNormal = 0x10000, CameraSpacePosition = 0x20000, CameraSpaceReflectionVector = 0x30000, SphereMap = 0x40000 }
	public enum Cull { None = 1, Clockwise = 2, CounterClockwise = 3 }
	public enum TextureOperation { Disable = 1, SelectArg1 = 2, SelectArg2 = 3, SelectArgument2 = 3, Modulate = 4, Modulate2X = 5, Add = 7, AddSmooth = 11 }
	public enum TextureStageStates { ColorOperation = 1, ColorArgument1 = 2, ColorArgument2 = 3, AlphaOperation = 4, TextureCoordinateIndex = 11, TexCoordIndex = 11, TextureTransform = 24 }
	public enum ColorSource { Material = 0, Color1 = 1, Color2 = 2 }
	public enum Filter { None = 1, Point = 2, Linear = 3, Triangle = 4, Box = 5 }
	[Flags]
	public enum MeshFlags { Use32Bit = 0x001, Managed = 0x220, OptimizeCompact = 0x01000000, OptimizeAttributeSort = 0x02000000, OptimizeVertexCache = 0x08000000, SimplifyVertex = 0, SimplifyFace = 0x10000000 }
	public enum TextureAddress { Wrap = 1, Mirror = 2, Clamp = 3, Border = 4 }
	public enum RenderStates { ZEnable = 7, FillMode = 8, ZBufferWriteEnable = 14, AlphaTestEnable = 15, SourceBlend = 19, DestinationBlend = 20, CullMode = 22, ReferenceAlpha = 24, AlphaFunction = 25, DitherEnable = 26, AlphaBlendEnable = 27, SpecularEnable = 29, Lighting = 137, Ambient = 139, DiffuseMaterialSource = 145, AmbientMaterialSource = 147, DepthBias = 195 }
	public enum Pool { Default = 0, Managed = 1, SystemMemory = 2, Scratch = 3 }
	public enum Format { Unknown = 0, R8G8B8 = 20, A8R8G8B8 = 21, X8R8G8B8 = 22, R5G6B5 = 23, D16 = 80, D24S8 = 75, Dxt1 = 0x31545844, Dxt2 = 0x32545844, Dxt3 = 0x33545844, Dxt5 = 0x35545844 }
	[Flags]
	public enum LockFlags { None = 0, ReadOnly = 0x10, Discard = 0x2000, NoOverwrite = 0x1000 }
	public enum CubeMapFace { PositiveX = 0, NegativeX = 1, PositiveY = 2, NegativeY = 3, PositiveZ = 4, NegativeZ = 5 }
	public enum TextureArgument { Diffuse = 0, Current = 1, TextureColor = 2, TFactor = 3, Specular = 4, Temp = 5 }
	public enum DeclarationUsage { Position = 0, BlendWeight = 1, BlendIndices = 2, Normal = 3, PointSize = 4, TextureCoordinate = 5, Tangent = 6, BiNormal = 7, Color = 10 }
	public enum DeclarationType { Float1 = 0, Float2 = 1, Float3 = 2, Float4 = 3, Color = 4, Unused = 17 }
	public enum DeclarationMethod { Default = 0 }
	[Flags]
	public enum ClearFlags { Target = 1, ZBuffer = 2, Stencil = 4 }
	[Flags]
	public enum Usage { None = 0, RenderTarget = 1, DepthStencil = 2, Dynamic = 0x200, WriteOnly = 8 }
	public enum TransformType { View = 2, Projection = 3, Texture0 = 16, Texture1 = 17, World = 256 }
	public enum XFileFormat { Binary = 0, Text = 1, Compressed = 2 }
	[Flags]
	public enum WeldEpsilonsFlags { WeldAll = 1, WeldPartialMatches = 2, DoNotRemoveVertices = 4, DoNotSplit = 8 }
	[Flags]
	public enum FX { None = 0, DoNotSaveState = 1, DoNotSaveShaderState = 2, DoNotSaveSamplerState = 4 }
	public enum CleanType { BackFacing = 1, Bowties = 2, Skinning = 1, Optimization = 1, Simplification = 3 }
	public enum Blend { Zero = 1, One = 2, SourceColor = 3, InvSourceColor = 4, SourceAlpha = 5, InvSourceAlpha = 6, DestinationAlpha = 7, InvDestinationAlpha = 8 }
	public enum ImageFileFormat { Bmp = 0, Jpg = 1, Tga = 2, Png = 3, Dds = 4 }
	public enum FillMode { Point = 1, WireFrame = 2, Solid = 3 }
	[Flags]
	public enum ShaderFlags { None = 0, Debug = 1, SkipValidation = 2, SkipOptimization = 4 }
	[Flags] public enum SpriteFlags { None = 0, AlphaBlend = 16, SortTexture = 32 }
}
