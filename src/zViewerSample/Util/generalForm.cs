// Plain form base of the viewer's tool windows.
using System.Windows.Forms;

namespace zViewerSample.Util
{
	public class generalForm : Form
	{
	}
}
