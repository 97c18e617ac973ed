// Una cartella di "my world": un box per cartella di C:.
using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace zViewerSample
{
	public class cartella : welneTro.Oggetto3d
	{
		public string nome;
		public long numerofiles;
		public long size;
		public Color color;

		/// <summary>
		/// The folder's box for OnRenderW: size a side, its texture (meshTextures[0]) or else its colour, its name as label.
		/// </summary>
		public void scatola(Device d, Effect e)
		{
			device = d;
			fx = e;
			myMesh = Mesh.Box(d, size, size, size);
			ExtendedMaterial m = new ExtendedMaterial();
			m.Material3D = welneTro.Utility.InitMaterial(color);
			materials = new ExtendedMaterial[] { m };
			meshTexturesLoaded = new bool[] { true };
			locktextures = false;
			label = nome;
		}
	}
}
