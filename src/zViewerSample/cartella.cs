// Una cartella di "my world": un box per cartella di C:.
using System.Drawing;

namespace zViewerSample
{
	public class cartella : welneTro.Oggetto3d
	{
		public string nome;
		public long numerofiles;
		public long size;
		public Color color;
	}
}
