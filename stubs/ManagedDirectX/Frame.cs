// Stand-in for Managed DirectX 9 (Microsoft.DirectX.Direct3D): frame hierarchy, mesh containers and the allocator base class, written from zViewer's callers.
using System;

namespace Microsoft.DirectX.Direct3D
{
	public class Frame
	{
		public Frame FrameFirstChild { get; set; }
		public Frame FrameSibling { get; set; }
		public MeshContainer MeshContainer { get; set; }
		public string Name { get; set; }
		public Matrix TransformationMatrix { get; set; } = Matrix.Identity;

		public static void AppendChild(Frame frameParent, Frame frameChild)
		{
			if (frameParent.FrameFirstChild == null) { frameParent.FrameFirstChild = frameChild; return; }
			Frame f = frameParent.FrameFirstChild;
			while (f.FrameSibling != null) f = f.FrameSibling;
			f.FrameSibling = frameChild;
		}
	}

	public class MeshContainer
	{
		ExtendedMaterial[] materials;
		GraphicsStream adjacency;
		public MeshData MeshData { get; set; }
		public string Name { get; set; }
		public ExtendedMaterial[] GetMaterials() { return materials; }
		public void SetMaterials(ExtendedMaterial[] value) { materials = value; }
		public void SetAdjacency(GraphicsStream value) { adjacency = value; }
		public GraphicsStream GetAdjacencyStream() { return adjacency; }
	}

	public class BoneCombination { }
	/// <summary>
	/// Empty here, while D3DX's SkinInformation holds bone names, offset matrices and vertex
	/// weights, so no skinning data reaches callers.
	/// </summary>
	public class SkinInformation { }
	public class LoadUserData { }

	public class AnimationRootFrame
	{
		public Frame FrameHierarchy { get; set; }
	}

	public abstract class AllocateHierarchy
	{
		public abstract Frame CreateFrame(string name);
		public abstract MeshContainer CreateMeshContainer(string name, MeshData meshData, ExtendedMaterial[] materials, EffectInstance[] effectInstances, GraphicsStream adjacency, SkinInformation skinInfo);
	}
}
