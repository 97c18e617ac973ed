using System;
using System.Text;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Win32;
using Microsoft.Samples.DirectX.UtilityToolkit;
using System.Management;

using System.Windows.Forms;
using System.Threading;


namespace zViewerSample
{
    public partial class zViewer : IFrameworkCallback, IDeviceCreation
    {
        
        

        // Derived Frame class to store object transformation
        public partial class dFrame : Frame
        {
            
            public partial class MeshData
            {
                /// <summary>
                /// Packs the mesh as a vertex count, XYZ floats per vertex, a face count, then per
                /// face the value 3 followed by three indices, all four-byte values written through
                /// BitConverter in machine byte order.
                /// </summary>
                public static byte[] getArray(Mesh m)
                {
                    // calcolo
                    // la grandezza del buffer di trasferimento
                    // 4 bytes per il numero dei vertici
                    // dim*3 per i vertici

                    // dimFacce è il flag se ho le facce o no

                    //  4 bytes per il numero delle facce
                    // dimFacce*faces.cNdx*3 per gli indici degli indici

                    int buffsize = 4 +12* m.NumberVertices + 4 + m.NumberFaces * (4 * 4);

                    // creo il buffer
                    byte[] buffer = new byte[buffsize];
                    // scrivo il numero di vertici nel buffer
                    byte[] lenVertices = toByteArray((uint)m.NumberVertices);
                    // scrivo il numero di facce nel buffer
                    byte[] lenFaces = toByteArray((uint)m.NumberFaces);

                    // creo un indice per scorrere il buffer
                    int i = 0;
                    // copio i primi 4 byte = al num dei vertici
                    addToArray(ref i, ref buffer, lenVertices);


                    // leggo tutti i vertici e scrivo xyz sul buffer
                    VertexBuffer vb = m.VertexBuffer;
                    // Locks the whole vertex buffer as D3DVERTEX structs; the loop below reads
                    // only the position of each.
                    Array arrayvertici = vb.Lock(0, typeof(D3DVERTEX), 0, m.NumberVertices);
                    vb.Unlock();
                    // leggo tutti gli indici e scrivo a,b,c ( indici a b c General_grid ) sul buffer
                    IndexBuffer ib = m.IndexBuffer;
                    // Reads the index buffer as 32-bit ints, so the mesh is expected to use 32-bit
                    // indices; three per face.
                    Array arrayindices = ib.Lock(0, typeof(int), 0, m.NumberFaces * 3);
                    ib.Unlock();

                    // Each vertex adds 12 bytes: X, Y and Z as four-byte floats.
                    for (int j = 0; j < arrayvertici.Length; j++)
                    {

                        // scrive i 4 byte del float seguendo il little endian, quindi ordinando i byte dal meno significativo al più significativo...
                        byte[] varX = BitConverter.GetBytes(((D3DVERTEX)arrayvertici.GetValue(j)).p.X);
                        byte[] varY = BitConverter.GetBytes(((D3DVERTEX)arrayvertici.GetValue(j)).p.Y);
                        byte[] varZ = BitConverter.GetBytes(((D3DVERTEX)arrayvertici.GetValue(j)).p.Z);
                        // copio questi 4 byte sull'array buffer
                        addToArray(ref i, ref buffer, varX);
                        // copio questi 4 byte sull'array buffer
                        addToArray(ref i, ref buffer, varY);
                        // copio questi 4 byte sull'array buffer
                        addToArray(ref i, ref buffer, varZ);
                    }

                    // copio i 4 byte del numero di facce sull'array buffer
                    addToArray(ref i, ref buffer, lenFaces);
                    // Each face adds 16 bytes: a leading count of 3 and then its three vertex
                    // indices.
                    for (int j = 0; j < m.NumberFaces; j++)
                    {
                        // A per-face index count is written even though every face here is a
                        // triangle, so every face record is the same 16 bytes.
                        byte[] numIndici = toByteArray((uint)3);

                        // The index is round-tripped through its text form to get an unsigned
                        // value; a negative index would make uint.Parse throw.
                        byte[] pt1 = toByteArray(uint.Parse(arrayindices.GetValue(j * 3).ToString()));
                        // scrive i 4 byte del interno seguendo il little endian, quindi ordinando i byte dal meno significativo al più significativo...

                        byte[] pt2 = toByteArray(uint.Parse(arrayindices.GetValue(j * 3 + 1).ToString()));
                        // scrive i 4 byte del interno seguendo il little endian, quindi ordinando i byte dal meno significativo al più significativo...

                        byte[] pt3 = toByteArray(uint.Parse(arrayindices.GetValue(j * 3 + 2).ToString()));
                        // scrive i 4 byte del interno seguendo il little endian, quindi ordinando i byte dal meno significativo al più significativo...

                        addToArray(ref i, ref buffer, numIndici);
                        addToArray(ref i, ref buffer, pt1);
                        addToArray(ref i, ref buffer, pt2);
                        addToArray(ref i, ref buffer, pt3);


                    }


                    return buffer;
                }
            }

        }


    }
}
