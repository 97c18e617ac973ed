using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization; 
using System.Runtime.Serialization.Formatters.Binary;
namespace zViewerSample.ObjectByteArrayConverter{	
	/// <summary>
	/// Static helpers that turn an object into BinaryFormatter bytes and back.
	/// </summary>
	public class ObjectByteArrayConverter
	{		
		//convert object to array of byte
		public static byte[] ObjectToByteArray(Object obj)
		{
			//create a binary formatter
			MemoryStream memStream = new MemoryStream();
			BinaryFormatter binFormatter = new BinaryFormatter();
			try
			{
				//serialize object to memory stream
				binFormatter.Serialize(memStream,obj);
				//return the memory stream as byte array
				return memStream.ToArray();
			}
			catch(SerializationException e)
			{
				// Only SerializationException is caught here. It shows a message box and returns
				// null, so callers must handle null. Other exceptions propagate.
				MessageBox.Show(e.Message);
				return null;
			}                
			finally
			{
				memStream.Close();            
			}
		}//end ObjectToByteArray		

		//convert byte array to object
		public static object ByteArrayToObject(byte[] Buffer)
		{
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream memStream = new MemoryStream(Buffer);
			try{
				return bf.Deserialize(memStream);
			}
			catch {
				// Every deserialization failure returns null. A caller cannot tell this apart from
				// a stream that held null.
				return null;
			}

		}//end ByteArrayToObject
	}//end class ObjectByteArrayConverter
}//end namespace
