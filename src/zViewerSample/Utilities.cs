/*
 * Collects small helpers: BinaryFormatter conversion between objects and byte arrays, UDP and TCP
 * exchanges on port 5151 whose replies are read on background threads and printed to the console,
 * and HTTP requests and uploads through WebRequest and WebClient. Each network method starts its
 * receive thread with the client it created, and the thread method casts the argument back to that
 * client type. cursore3D loads the "curs3.x" mesh at the origin in the same way that InfoPoint3D
 * loads its own mesh.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Net;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace zViewerSample {
    public class WebUtil {
        /// <summary>
        /// Returns null only on SerializationException; other exceptions propagate. The stream is
        /// closed in finally, after ToArray has already copied its bytes.
        /// </summary>
        public static byte[] ObjectToByteArray(Object obj) {
            System.IO.MemoryStream memStream = new System.IO.MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            try {
                
                binFormatter.Serialize(memStream,obj);
                return memStream.ToArray();
            }
            catch(System.Runtime.Serialization.SerializationException e) {
                Console.WriteLine(e.Message);
                return null;
            }                
            finally {
                memStream.Close();            
            }
        }
        public void ascolta()
        {            
            // Binds local port 5151; the constructor throws a SocketException if the port is
            // already in use.
            UdpClient zd=new UdpClient(5151);
            zd.EnableBroadcast = true;
            zd.MulticastLoopback = true;
            
            // receivethread takes one datagram and then closes the client, so this listener stops
            // after its first message.
            Thread tt = new Thread (new ParameterizedThreadStart(receivethread));
            tt.Start(zd);
        }
        public void registeronmatrixtcp()
        {
            TcpClient dd=new TcpClient ("www.worldserver.example",5151);            
            Byte[] data = System.Text.Encoding.ASCII.GetBytes("ciao");
            NetworkStream dsn = dd.GetStream ();
            dsn.Write(data, 0, data.Length);
            Thread tt = new Thread (new ParameterizedThreadStart(receivethreadtcp));
            tt.Start(dd);
        }
        /// <summary>
        /// Reads at most 256 bytes per pass and prints each non-empty chunk. A Read of 0 bytes,
        /// which NetworkStream returns when the peer has closed, ends the loop.
        /// </summary>
        public void receivethreadtcp(object s)
        {
            TcpClient zd=(TcpClient)s;            
            NetworkStream ns = zd.GetStream  ();
            String responseData = String.Empty;
            do{
                Byte[] readingData = new Byte[256];
                Int32 bytes = ns.Read(readingData, 0, readingData.Length);
                responseData = System.Text.Encoding.ASCII.GetString(readingData, 0, bytes);
                if (responseData.Length>0)
                Console.WriteLine("Received: {0}", responseData); 
            } while (responseData.Length > 0 && (ns.DataAvailable || zd.Connected));
            zd.Close();
        }
        public void registeronmatrix()
        {
            // This constructor connects the client to the remote host and port, so Send below can
            // omit the endpoint.
            UdpClient zd=new UdpClient ("www.worldserver.example",5151);            
            zd.EnableBroadcast=true;
            zd.MulticastLoopback=true;
            // The count 4 matches the four ASCII bytes of the message.
            zd.Send(System.Text.Encoding.ASCII.GetBytes("ciao"),4);
            Thread tt = new Thread (new ParameterizedThreadStart(receivethread));
            tt.Start(zd);
        }
        /// <summary>
        /// Unlike receivethread, this method leaves the client open after its one receive.
        /// </summary>
        public void receivethreadserver(object s)
        {
            UdpClient zd=(UdpClient)s;               
            IPEndPoint ss=new IPEndPoint (IPAddress.Any, 0);
            Byte [] dati=zd.Receive(ref ss);
            String testo="";
            for (int i=0;i<dati.Length;i++)
                testo+=dati[i].ToString();
            Console.WriteLine (testo);
        }
        public void receivethread(object s)
        {
            UdpClient zd=(UdpClient)s;               
            IPEndPoint ss=new IPEndPoint(IPAddress.Any,0);
            Byte [] dati=zd.Receive(ref ss);
            zd.Close();
            String testo="";
            // Bytes are joined as decimal numbers with no separator, so the bytes 104 and 105
            // print as "104105", not as text.
            for (int i=0;i<dati.Length;i++)
                testo+=dati[i].ToString();
            Console.WriteLine (testo);
        }
        /// <summary>
        /// Any deserialization error yields null, which callers cannot tell apart from a serialized
        /// null. A null Buffer throws from the MemoryStream constructor before the try.
        /// </summary>
        public static object ByteArrayToObject(byte[] Buffer)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.MemoryStream memStream = new System.IO.MemoryStream(Buffer);
            try
            {
                return bf.Deserialize(memStream);
            }
            catch {
                return null;
            }
        }
        public static void httpget(string url)
        {
            WebRequest request=WebRequest.Create(url);
            // The response is closed without reading its body.
            WebResponse RESPONSE=request.GetResponse();
            RESPONSE.Close();
            Console.WriteLine(request.ToString());
        }
        public static void UploadFile(string uriString, string fileName)
        {
            WebClient myWebClient = new WebClient();
            Console.WriteLine("Uploading {0} to {1} ...", fileName, uriString);
            NameValueCollection fd = new NameValueCollection();            
            fd.Add("dowork","vai");
            fd.Add("mnemonico","mnem");
            fd.Add("versione","prova");
            fd.Add("tipologia","xz");
            fd.Add("prjid","0");
            fd.Add("upload_file",fileName);
            // These fixed fields go in the query string, while UploadFile sends the file itself as
            // the POST body.
            myWebClient.QueryString = fd;
            // Upload the file to the URI.
            byte[] responseArray = myWebClient.UploadFile(uriString,"POST",fileName);
            // Decode and display the response.
            Console.WriteLine("\nResponse Received.The contents of the file uploaded are: \n{0}", Encoding.ASCII.GetString(responseArray));
        }
        public static void UploadData(string uriString, object postData)
        {
            WebClient wc = new WebClient();
            Console.WriteLine("\nPlease enter the data to be posted to the URI {0}:", uriString);
            wc.Headers.Add("Content-Type","application/x-www-form-urlencoded");
            // The body is the BinaryFormatter serialization of postData, produced by
            // ObjectToByteArray above.
            byte[] send = ObjectToByteArray(postData);
            Console.WriteLine("Uploading to {0} ...", uriString);
            byte[] responseArray = wc.UploadData(uriString,"POST",send);
            Console.WriteLine("\nResponse received was {0}", Encoding.ASCII.GetString(responseArray));
        }
    }
    public class POINT {
        public long x;
        public long y;
    }

    public class cursore3D : welneTro.Oggetto3d {
        public cursore3D(Device p_device,Effect ei) {
            device = p_device;
            fx = ei;
            posizione =new Vector3(0.0f,0.0f,0.0f);   
            loadMeshfromstream("curs3.x");
        }
    }
}
