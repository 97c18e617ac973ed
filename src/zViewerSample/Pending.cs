// Members of zViewer that other open issues still owe (each line is replaced by the issue that owns it).
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectPlay;
using Microsoft.Samples.DirectX.UtilityToolkit;
using zViewer.localhost;

namespace zViewerSample
{
	public partial class zViewer
	{

	}
}
