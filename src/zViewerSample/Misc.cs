// Tipi minori: perno di una Giunzione, operazioni sulle coordinate texture, stato di una richiesta http.
using System.IO;
using System.Net;
using System.Text;

namespace zViewerSample
{
	public class perno
	{
	}

	public enum toptype { add, subtract, multiply, divide }

	public class RequestState
	{
		public HttpWebRequest request;
		public HttpWebResponse response;
		public Stream streamResponse;
		public StringBuilder requestData = new StringBuilder();
		public byte[] BufferRead = new byte[4096];
	}
}
