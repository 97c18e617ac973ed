using System;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;


using Microsoft.Win32;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using Microsoft.Samples.DirectX.UtilityToolkit;



namespace zViewerSample
{
	/// <summary>
	/// zViewer.
	/// </summary>
	public partial class zViewer : IFrameworkCallback, IDeviceCreation
	{

		public partial class dFrame : Microsoft.DirectX.Direct3D.Frame
		{
			/// <summary>
			/// Starts as identity, so a frame whose combined matrix is never set is drawn
			/// untransformed.
			/// </summary>
			private Microsoft.DirectX.Matrix combined = Microsoft.DirectX.Matrix.Identity;

			public dFrame instancedfrom = null;

			public bool checkcoll = true;

			/// <summary>
			/// Writes one Frame object under x, holding the transform and, if present, the mesh
			/// with its material list, normals and texture coordinates. The returned object is the
			/// parent for the child frames.
			/// </summary>
			public Microsoft.DirectX.Direct3D.XFileSaveData createSaveSubFrame(ref Microsoft.DirectX.Direct3D.XFileSaveData x)
			{

				byte[] cb = new byte[1];
				cb[0] = 0;

				if(this.Name == null)
				{
					this.Name = "Gruppo";
				}

				// This changes Name on the frame itself; the IndexOf check stops a later save
				// from adding the suffix again.
				if(instancedfrom != null)
				{
					if(this.Name.IndexOf("_instancedfrom_") < 0)
						this.Name = this.Name + "_instancedfrom_" + instancedfrom.Name;
				}

				// The frame data is a single zero byte.
				Microsoft.DirectX.Direct3D.XFileSaveData fs = x.AddDataObject(Microsoft.DirectX.Direct3D.XFileGuid.Frame, this.Name.ToString() , Guid.Empty, cb) ;

				float[] val = new float[16];

				// The matrix is written row by row, M11 to M44, as 16 floats.
				Microsoft.DirectX.Matrix m = this.TransformationMatrix;
				val[0]= m.M11;
				val[1]= m.M12;
				val[2]= m.M13;
				val[3]= m.M14;
				val[4]= m.M21;
				val[5]= m.M22;
				val[6]= m.M23;
				val[7]= m.M24;
				val[8]= m.M31;
				val[9]= m.M32;
				val[10]= m.M33;
				val[11]= m.M34;
				val[12]= m.M41;
				val[13]= m.M42;
				val[14]= m.M43;
				val[15]= m.M44;

				@fs.AddDataObject(Microsoft.DirectX.Direct3D.XFileGuid.FrameTransformMatrix , null,Guid.Empty, floatToByteArray(val)); 
				

				if(this.MeshContainer != null)
				{


					Microsoft.DirectX.Direct3D.MeshData xfile;


					xfile = this.MeshContainer.MeshData;
					if(!xfile.Equals(null))
					{


						if(this.MeshContainer.MeshData.Mesh != null)
						{


							byte[] mesh = MeshData.getArray(this.MeshContainer.MeshData.Mesh);
					
					
							Microsoft.DirectX.Direct3D.XFileSaveData meshf = @fs.AddDataObject(Microsoft.DirectX.Direct3D.XFileGuid.Mesh,this.MeshContainer.Name , Guid.Empty, mesh);
							Microsoft.DirectX.Direct3D.XFileSaveData matlist = @meshf.AddDataObject(Microsoft.DirectX.Direct3D.XFileGuid.MeshMaterialList, null,Guid.Empty, MeshData.getFaceMaterialsArray(this.MeshContainer.MeshData.Mesh)); 

							MeshData.addMaterials(ref matlist, this.MeshContainer.GetMaterials()); 
							meshf.AddDataObject(Microsoft.DirectX.Direct3D.XFileGuid.MeshNormals, null,Guid.Empty, MeshData.getNormalArray(this.MeshContainer.MeshData.Mesh)); 
							meshf.AddDataObject(Microsoft.DirectX.Direct3D.XFileGuid.MeshTextureCoords, "",Guid.Empty, MeshData.getTexturesUVArray(this.MeshContainer.MeshData.Mesh)); 
						}
					}

				}

				return fs;
			}
			/// <summary>
			/// Depth first: this frame is saved, then every child is saved under it through the
			/// sibling chain, so the hierarchy is kept in the file.
			/// </summary>
			public void addSaveFrameH(ref Microsoft.DirectX.Direct3D.XFileSaveData x)
			{
				
				Microsoft.DirectX.Direct3D.XFileSaveData fs = null;

				fs = this.createSaveSubFrame(ref x);



				zViewer.dFrame f1 = (zViewer.dFrame)this.FrameFirstChild;

				if(f1 != null)
				{

					do
					{

						f1.addSaveFrameH(ref fs); 

						f1 = (zViewer.dFrame)f1.FrameSibling;

					}
					while(f1 != null);

				}
			}




			/// <summary>
			/// Crea un frame a partire da un renderobj
			/// </summary>
			/// <param name="f"></param>
			/// <param name="gerarchia"></param>
			/// <returns></returns>
			public static dFrame CreateFrame(XFileData f, zViewer.allH gerarchia)
			{
		
				
				dFrame newFrame = (dFrame)gerarchia.CreateFrame(f.Name);





				for (int nChild = 0; nChild < f.NumberChildren; nChild++)
				{





					XFileData childObject = f.GetChild(nChild);

					

					// 
					// Coordinate trasform
					//
					if (childObject.Type == XFileGuid.FrameTransformMatrix) 
					{
						

						// The stream must be unlocked again after GSToM has read it.
						newFrame.TransformationMatrix = dFrame.GSToM(childObject.Lock());
						childObject.Unlock();
					}
			
			

				
					if(childObject.Type == XFileGuid.Mesh) 
					{

				
						string prima = childObject.Name;

			

						Microsoft.DirectX.Direct3D.MeshData xfile = new Microsoft.DirectX.Direct3D.MeshData();
	
						GraphicsStream buf = childObject.Lock();
						byte[] array = new byte[buf.Length];
						buf.Read( array, 0 ,(int)buf.Length);
						 

						byte[] normalsarray = null;
						byte[] texturesuvarray = null;
						byte[] matarray = null;
						ExtendedMaterial[] mats = null;

						// One list for all the children: mats, rebuilt on every pass, ends with
						// every material of the mesh.
						System.Collections.ArrayList array_matsxfile =   new System.Collections.ArrayList();

						for(int p = 0; p < childObject.NumberChildren;p++)
						{

							int numbofmats = 0;
				
							// 
							// Estrazione dati caricati da x
							//
							if(childObject.GetChild(p).Type.Equals(XFileGuid.MeshNormals))
							{


								GraphicsStream buff = childObject.GetChild(p).Lock();
								normalsarray = new byte[buff.Length];
								buff.Read( normalsarray, 0 ,(int)buff.Length);



							}
							if(childObject.GetChild(p).Type.Equals(XFileGuid.MeshTextureCoords))
							{


								GraphicsStream buff = childObject.GetChild(p).Lock();
								texturesuvarray = new byte[buff.Length];
								buff.Read( texturesuvarray, 0 ,(int)buff.Length);



							}

							if(childObject.GetChild(p).Type.Equals(XFileGuid.MeshMaterialList))
							{


								GraphicsStream buff = childObject.GetChild(p).Lock();
								matarray = new byte[buff.Length];
								buff.Read( matarray, 0 ,(int)buff.Length);

								// The materials of a .x mesh are children of its material list.
								for(int q = 0; q < childObject.GetChild(p).NumberChildren; q++)
									if(childObject.GetChild(p).GetChild(q).Type.Equals(XFileGuid.Material))
										array_matsxfile.Add(childObject.GetChild(p).GetChild(q));


							}

							if(childObject.GetChild(p).Type.Equals(XFileGuid.Material))
							{
								array_matsxfile.Add(childObject.GetChild(p));
								numbofmats++;
							}

							mats = MeshData.getMaterials(array_matsxfile);
						}



						// 
						// Creazione mesh
						//

							xfile.Mesh = dFrame.MeshData.fromByte(array, normalsarray, texturesuvarray);


					
						// 
						// Creazione dati stile mesh ex da gerarchia
						//
						
						
						
						
						GraphicsStream adjacenza = null;
						EffectInstance[] efi =  null;
						
						// Three adjacency entries per face. Vertices within 0.001 of each other
						// count as shared.
						int[] adjafaces = new int[xfile.Mesh.NumberFaces*3];
						xfile.Mesh.GenerateAdjacency(0.001f, adjafaces);
						// The stream reads a copy of the faces in unmanaged memory, its length in bytes.
						IntPtr adjamem = System.Runtime.InteropServices.Marshal.AllocHGlobal(adjafaces.Length * 4);
						System.Runtime.InteropServices.Marshal.Copy(adjafaces, 0, adjamem, adjafaces.Length);
						adjacenza = new GraphicsStream(adjamem,adjafaces.Length * 4,adjamem);

						zViewerSample.zViewer.MeshContainerDerived mc = (zViewerSample.zViewer.MeshContainerDerived)gerarchia.CreateMeshContainer(prima, xfile , mats , efi , adjacenza , null ) ;


						// 
						// Salvataggio mesh container
						//
						newFrame.MeshContainer = mc;



			
					}

				
				}


				return newFrame;
			}
			public static dFrame loadO(string nomeFile, zViewer.allH gerarchia)
			{
				XFileManager m = new XFileManager();
				m.RegisterDefaultTemplates();

				XFile x = m.FromFile(nomeFile);

				// Only the first top-level object in the file is read, and its child at index 0 is
				// skipped by the loop below.
				XFileData primoframe = x.GetChild(0);
		
				

				dFrame newFrame = (dFrame)gerarchia.CreateFrame(primoframe.Name);


				for (int n = 1; n < primoframe.NumberChildren; n++)
				{
					XFileData childObject = primoframe.GetChild(n);

					dFrame newchild = CreateFrame(childObject, gerarchia);
					AppendChild(newFrame , newchild);
				}

				return newFrame;
			}


			/// <summary>
			/// True when the file was written; a failing save is written to the console and
			/// gives false.
			/// </summary>
			public bool saveO(string nomeFile)
			{
				XFileManager m = new XFileManager();
				m.RegisterDefaultTemplates();

				XFileSaveObject oFile; 

				oFile = m.CreateSaveObject(nomeFile, XFileFormat.Binary); 

				XFileSaveData fs = null;

				fs  = this.createSaveFrame(ref  oFile);

				zViewer.dFrame f1 = (zViewer.dFrame)this.FrameFirstChild;

				if(f1 != null)
				{

					do
					{
					
						// Only top-level children are tested. A child whose name ends in "deleted"
						// is left out together with its whole subtree.
						if(!f1.Name.EndsWith("deleted"))
						{
							f1.addSaveFrameH(ref fs); 
						}
						f1 = (zViewer.dFrame)f1.FrameSibling;
					}
					while(f1 != null);
				}

			
				try
				{ 
					oFile.Save(); 
					oFile.Dispose(); 
					return true;
				
				} 
				catch(Exception ex) 
				{ 
					System.Console.WriteLine(ex.Message); 
					return false;
				}
			}


			public Microsoft.DirectX.Matrix CombinedTransformationMatrix
			{	
				set
				{
					combined = value;
				}
				get
				{
					return combined;
				}
			}

			/// <summary>
			/// returnMeshContainer information about current instancedfrom .
			/// </summary>
			public MeshContainerDerived GetMeshContainer
			{		
				// An instanced frame uses the mesh container of the frame it was instanced from,
				// so both render the same mesh.
				get
				{
					if(instancedfrom != null)
					{
						return (MeshContainerDerived) instancedfrom.MeshContainer;
					}

					return (MeshContainerDerived) this.MeshContainer;

				}
			}

			public void SetMeshContainer(Microsoft.DirectX.Direct3D.MeshContainer meshcontainer)
			{
				this.MeshContainer = meshcontainer;
			}

			/// <summary>
			/// Calcola origine e direzione del raggio di selezione
			/// a partire da un vettore nello spazio della camera.
			/// </summary>
			public void Screen23DRay(FirstPersonCamera camera, Microsoft.DirectX.Vector3 v, out Microsoft.DirectX.Vector3 vPickRayOrig, out Microsoft.DirectX.Vector3 vPickRayDir, Microsoft.DirectX.Matrix world)
			{
				// Inverting world × view maps view space back to the frame's own space. Only the
				// 3×3 part turns the direction, and the translation row gives the camera position
				// in that space, which is the ray origin.
				Microsoft.DirectX.Matrix mondovista = world * camera.ViewMatrix;
				Microsoft.DirectX.Matrix inversa = Microsoft.DirectX.Matrix.Invert(mondovista);

				// v is treated as a direction, so no translation is applied.
				vPickRayDir.X = v.X * inversa.M11 + v.Y * inversa.M21 + v.Z * inversa.M31;
				vPickRayDir.Y = v.X * inversa.M12 + v.Y * inversa.M22 + v.Z * inversa.M32;
				vPickRayDir.Z = v.X * inversa.M13 + v.Y * inversa.M23 + v.Z * inversa.M33;

				vPickRayOrig.X = inversa.M41;
				vPickRayOrig.Y = inversa.M42;
				vPickRayOrig.Z = inversa.M43;
			}

			public float visibility = float.MaxValue;


			public int WorldId = -1;


			public string Titolo = "";
			public string  descrizione = "";



		

			#region Dati Mesh

			public partial class MeshData
			{
				public uint numVert;
				public float[] vertici;
				public uint numFaces;


				public static byte[] toByteArray(float oggetto)
				{
					return BitConverter.GetBytes(oggetto);
				}

				/// <summary>
				/// Only the first 4 bytes are read; the array needs at least 4.
				/// </summary>
				public static uint fromByteArray(byte[] arr)
				{

					return BitConverter.ToUInt32(arr, 0);

					
				}

				public static byte[] toByteArray(uint oggetto)
				{
					return BitConverter.GetBytes(oggetto);
				}

				public static byte[] toByteArray(int oggetto)
				{
					return BitConverter.GetBytes(oggetto);
				}

				public static byte[] toByteArray(long oggetto)
				{
					return BitConverter.GetBytes(oggetto);
				}

				public static byte[] toByteArray(char oggetto)
				{
					return BitConverter.GetBytes(oggetto);
				}

				/// <summary>
				/// Crea un array di bytes.
				/// La lunghezza è 1 più quella della stringa, el'ultimo byte
				/// viene impostato a \0.
				/// </summary>
				/// <param name="oggetto"></param>
				/// <returns></returns>
				public static byte[] toByteArray(string oggetto)
				{


					int size = oggetto.Length+1;
					int pos = 0;
					byte[] arr = new byte[size];

					byte[] ultimo = new byte[1];
					ultimo[0] = 0;

					byte[] sarray = Encoding.ASCII.GetBytes(oggetto);


					addToArray(ref pos, ref arr, sarray);
					addToArray(ref pos, ref arr, ultimo);


					return arr;

				}


				/// <summary>
				/// Aggiunge valore all'array. La posizione dell'indice
				/// viene automaticamente aggiornata.
				/// </summary>
				/// <param name="indice"></param>
				/// <param name="array"></param>
				/// <param name="valore"></param>
				public static void addToArray(ref int indice, ref byte[] array, byte[] valore)
				{

					for(int n = 0 ; n < valore.Length; n++)
					{
						array[indice] = valore[n];			
						indice  = indice + 1;
					}


				}

				/// <summary>
				/// Ritpoerna un float da un array e aggiorna lìindice.
				/// </summary>
				/// <param name="b"></param>
				/// <param name="indice"></param>
				/// <returns></returns>
				public  float getFloatFromArrayM(ref byte[] b, ref int indice)
				{
					byte[] c = new byte[4];

					int myint = indice;

					for(int n= 0 ; n < 4; n++)
					{
						c[n] = b[myint+n];
						indice =   indice + 1;
					}

					return BitConverter.ToSingle(c,0);
        
				}

				/// <summary>
				/// Ritpoerna un float da un array e aggiorna lìindice.
				/// </summary>
				/// <param name="b"></param>
				/// <param name="indice"></param>
				/// <returns></returns>
				public static float getFloatFromArray(ref byte[] b, ref int indice)
				{
					byte[] c = new byte[4];

					int myint = indice;



					for(int n= 0 ; n < 4; n++)
					{
						c[n] = b[myint+n];
						indice =   indice + 1;
					}

					return BitConverter.ToSingle(c,0);
        
				}


				/// <summary>
				/// Ricava un array di materiali da uno XFileData
				/// </summary>
				/// <param name="d"></param>
				/// <returns></returns>
				public static ExtendedMaterial[] getMaterials(System.Collections.ArrayList matArrayL) 
				{


					ExtendedMaterial[] mats = new ExtendedMaterial[matArrayL.Count] ;




					for(int n = 0; n < mats.Length; n++)
					{
						XFileData d = (XFileData) matArrayL[n];
						GraphicsStream buf = d.Lock();
						byte[] array = new byte[buf.Length];
						buf.Read( array, 0 ,(int)buf.Length);
						

						int indice = 0;

						Material mat = new Material();



						// The diffuse colour is stored red, green, blue, alpha, as ColorValue takes it.
						// The specular and emissive floats are scaled back by 255 and truncated by the
						// int cast. For example, 0.502 becomes 128, while 0.5 would become 127.
						mat.DiffuseColor = new ColorValue(getFloatFromArray(ref array , ref indice), getFloatFromArray(ref array , ref indice), getFloatFromArray(ref array , ref indice), getFloatFromArray(ref array , ref indice));
						mat.SpecularSharpness = getFloatFromArray(ref array , ref indice);
						mat.Specular = Color.FromArgb( (int)(getFloatFromArray(ref array , ref indice) * 255), (int)(getFloatFromArray(ref array , ref indice) * 255), (int)(getFloatFromArray(ref array , ref indice) * 255));
						mat.Emissive = Color.FromArgb( (int)(getFloatFromArray(ref array , ref indice) * 255), (int)(getFloatFromArray(ref array , ref indice) * 255), (int)(getFloatFromArray(ref array , ref indice) * 255));



						mats[n].Material3D = mat;



						d.Unlock();


						 

						// The texture is the TextureFilename child of this material.
						XFileData texture = null;
						for(int c = 0; c < d.NumberChildren; c++)
							if(d.GetChild(c).Type.Equals(XFileGuid.TextureFilename)) texture = d.GetChild(c);



						if(texture != null)
						{
							GraphicsStream bufff = texture.Lock();
							byte[] array_texture = new byte[bufff.Length];
							bufff.Read( array_texture, 0 ,(int)bufff.Length);

							// The name as addMaterials writes it: ASCII ended by a zero byte.
							string BaseFileName = Encoding.ASCII.GetString(array_texture).TrimEnd('\0');

							mats[n].TextureFilename = BaseFileName;
						}
					}

					return mats;

				}


				/// <summary>
				/// Aggiunge i materiali ad un SaveObject
				/// </summary>
				/// <param name="matlist"></param>
				/// <param name="materiali"></param>
				public static void addMaterials(ref XFileSaveData matlist, ExtendedMaterial[] materiali)
				{


					for(int n = 0; n < materiali.Length; n++)
					{
						// 11 floats of 4 bytes each: diffuse r, g, b, a, then power, then specular
						// r, g, b, then emissive r, g, b. getMaterials reads the same 11 floats in
						// this order.
						int size = 44;

						byte[] array = new byte[size];

						int pos = 0;

						ExtendedMaterial mat =  materiali[n];
		

						Material dmat = mat.Material3D;

						// Colour channels are stored as 0..1 floats, so 255 becomes 1.0 and 128
						// becomes about 0.502.
						float a = ((float)(dmat.Diffuse.A) /255);
						float r = ((float)(dmat.Diffuse.R) /255);
						float g = ((float)(dmat.Diffuse.G) /255);
						float b = ((float)(dmat.Diffuse.B) /255);
		
						float power = mat.Material3D.SpecularSharpness;

						float sr = ((float)(dmat.Specular.R) /255);
						float sg = ((float)(dmat.Specular.G) /255);
						float sb = ((float)(dmat.Specular.B) /255);

						float er = ((float)(dmat.Emissive.R) /255);
						float eg = ((float)(dmat.Emissive.G) /255);
						float eb = ((float)(dmat.Emissive.B) /255);




						//
						// Aggiunta dati strutture mat 
						//

						
						 addToArray(ref pos , ref array, toByteArray(r)); 
						 addToArray(ref pos , ref array, toByteArray(g)); 
						 addToArray(ref pos , ref array, toByteArray(b)); 
						 addToArray(ref pos , ref array, toByteArray(a)); 
						 addToArray(ref pos , ref array, toByteArray(power)); 
						 addToArray(ref pos , ref array, toByteArray(sr)); 
						 addToArray(ref pos , ref array, toByteArray(sg)); 
						 addToArray(ref pos , ref array, toByteArray(sb)); 
						 addToArray(ref pos , ref array, toByteArray(er)); 
						 addToArray(ref pos , ref array, toByteArray(eg)); 
						 addToArray(ref pos , ref array, toByteArray(eb)); 
						 XFileSaveData mater = matlist.AddDataObject(XFileGuid.Material,null,Guid.Empty, array); 

						 // A TextureFilename child is written only for a non-empty name.
						 if(mat.TextureFilename != null && !mat.TextureFilename.Equals(""))
						 {
								 mater.AddDataObject(XFileGuid.TextureFilename,null,Guid.Empty, toByteArray(mat.TextureFilename)); 
						 }
					}
				}

				/// <summary>
				/// Crea un array con le materiali delle facce,
				/// come da XFile specifications
				/// </summary>
				/// <param name="m"></param>
				/// <returns></returns>
				public static byte[] getFaceMaterialsArray(Microsoft.DirectX.Direct3D.Mesh m)
				{
					// Size is 8 + 4·F: the attribute count and the face count, then one material
					// index per face. For example, 2 faces give 16 bytes.
					int size  = 8 + m.NumberFaces * 4;

					byte[] array = new byte[size];

					byte[] nummat =  toByteArray((uint)m.NumberAttributes); 

					byte[] numfacesm = toByteArray((uint)m.NumberFaces); 




					int pos = 0;

					addToArray(ref pos , ref array, nummat);
					addToArray(ref pos , ref array, numfacesm);


	

	



					// Each attribute range is expanded into one entry per face it covers, so faces
					// are written in the order the attribute table lists them.
					foreach(Microsoft.DirectX.Direct3D.AttributeRange attr in m.GetAttributeTable())
					{
						for(int n = attr.FaceStart; n < attr.FaceStart + attr.FaceCount; n++)
						{
							byte[] materialindex = toByteArray((uint)attr.AttributeId); 
							addToArray(ref pos, ref array, materialindex);
						}
					}

					return array;
				}

				/// <summary>
				/// Crea un array degl coordinate uv secondo le specifiche di XFile.
				/// </summary>
				/// <param name="m"></param>
				/// <returns></returns>
				public static byte[] getTexturesUVArray(Microsoft.DirectX.Direct3D.Mesh m)
				{

					// Size is 4 + 8·V: the vertex count, then a tu and a tv float per vertex. For
					// example, 3 vertices give 28 bytes.
					int size  =  4 +  8 * m.NumberVertices;

					byte[] array = new byte[size];

					byte[] vertici = toByteArray((uint)m.NumberVertices); 

					int pos = 0;

					addToArray(ref pos , ref array, vertici);

		

			

					Array arr1 = m.VertexBuffer.Lock(0, typeof(D3DVERTEX) , LockFlags.None, m.NumberVertices);
					m.VertexBuffer.Unlock();

					for(int n = 0; n < arr1.Length;n++)
					{
						byte[] tu = System.BitConverter.GetBytes(((D3DVERTEX)arr1.GetValue(n)).tu);
						byte[] tv = System.BitConverter.GetBytes(((D3DVERTEX)arr1.GetValue(n)).tv);

						addToArray(ref pos , ref array, tu);
						addToArray(ref pos , ref array, tv);




					}
					return array;
				}
		
				/// <summary>
				/// Crade un array di numi secondo le specifiche di X. 
				/// Basato sui risultati di una prova.
				/// Necessita array dei vertici, dei numeri indice e delle faces.
				/// for(nvertici ( 3float )
				/// 
				/// Byte nri facce
				/// for(nvertici ( 
				///	Byte nri facce contare i nri indice effettivamente usati da faccia 3
				///  Nr indice 
				///  Nr indice 
				///  Nr indice
				/// </summary>
				/// <param name="m"></param>
				/// <returns></returns>
				public static byte[] getNormalArray(Microsoft.DirectX.Direct3D.Mesh m)
				{

					//
					// Creazione dimensione array.
					//
					int size  = 4 + 3 * m.NumberVertices * 4 + 4 +  m.NumberFaces * (4*4);

					byte[] array = new byte[size];

					byte[] vertici = toByteArray((uint)m.NumberVertices); 
					byte[] facce = toByteArray((uint)m.NumberFaces); 


					int pos = 0;

					addToArray(ref pos , ref array, vertici);

		

			

					Array arr1 = m.VertexBuffer.Lock(0, typeof(D3DVERTEX) , LockFlags.None, m.NumberVertices);


					// The index buffer is read as 32-bit ints, three per face, so the mesh must
					// use 32-bit indices.
					Array indexbuffer  = m.IndexBuffer.Lock(0,typeof(int) , LockFlags.None , m.NumberFaces*3);
					 m.VertexBuffer.Unlock();

					m.IndexBuffer.Unlock();




					for(int n = 0; n < arr1.Length;n++)
					{
						byte[] x = System.BitConverter.GetBytes(((D3DVERTEX)arr1.GetValue(n)).n.X);
						byte[] y = System.BitConverter.GetBytes(((D3DVERTEX)arr1.GetValue(n)).n.Y);
						byte[] z = System.BitConverter.GetBytes(((D3DVERTEX)arr1.GetValue(n)).n.Z);

						addToArray(ref pos , ref array, x);
						addToArray(ref pos , ref array, y);
						addToArray(ref pos , ref array, z);




					}



					addToArray(ref pos , ref array, facce);


					for(int n = 0; n < m.NumberFaces; n++)
					{
						byte[] idx = toByteArray(3u);
						byte[] i1 = toByteArray((uint.Parse(indexbuffer.GetValue(n*3).ToString())));

						byte[] i2 = toByteArray((uint.Parse(indexbuffer.GetValue(n*3 + 1).ToString())));


						byte[] i3 = toByteArray((uint.Parse(indexbuffer.GetValue(n*3 + 2).ToString())));

						addToArray(ref pos , ref array, idx);

						addToArray(ref pos , ref array, i1);
						addToArray(ref pos , ref array, i2);
						addToArray(ref pos , ref array, i3);



					}
					return array;
				}

				/// <summary>
				/// Crea una mesh a partire da vertici normali e coordaniate uv.
				/// </summary>
				/// <param name="b"></param>
				/// <param name="normali"></param>
				/// <param name="uvcoords"></param>
				/// <returns></returns>
				public static Microsoft.DirectX.Direct3D.Mesh fromByte(byte[] b, byte[] normali, byte[] uvcoords)
				{
					int cursoredilettura = 0;
			


					//
					// Lettura e comnversione numero dei vertici.
					//
					byte[] tempNumVertici= new byte[4];
					for(int n = 0; n < 4; n++)
					{
						tempNumVertici[n] = b[n];
						cursoredilettura++;
					}

					int tempNumVerticiInt = System.BitConverter.ToInt32(tempNumVertici,0);

					// The 8 subtracted covers the vertex count and the face count, which leaves 12
					// bytes per vertex. For example, a 44-byte buffer allows at most (44 - 8) / 12
					// = 3 vertices.
					if(tempNumVerticiInt < 0 || tempNumVerticiInt > (b.Length - 8) / 12)
					{
						throw new System.IO.InvalidDataException("Numero dei vertici non valido.");
					}
					// Normals are read after the 4-byte count of their array at 12 bytes per vertex,
					// and uv pairs after theirs at 8 bytes per vertex. A mesh with no vertices needs
					// neither array.
					if(tempNumVerticiInt > 0 && (normali == null || (normali.Length - 4) / 12 < tempNumVerticiInt || uvcoords == null || (uvcoords.Length - 4) / 8 < tempNumVerticiInt))
					{
						throw new System.IO.InvalidDataException("Dati delle normali o delle coordinate uv incompleti.");
					}



					//
					// Creazione array per i nuovi vertici
					//
					D3DVERTEX[] nuoviv = new D3DVERTEX[tempNumVerticiInt];



					//
					// array contenenti i dati dei vertici come letti dal normal e uvcoords esterno.
					//
					// Both arrays start with their count, which is skipped.
					int nextnormal = 4;
					int nextuv = 4;


					//
					// Crezione array dei vertici leggendo ogni fx e salvataggio come float.
					//
					for(int y = 0; y < tempNumVerticiInt; y++)
					{
						int temp = cursoredilettura ;
						byte[] ftemp = new byte[4];
						for(int n = 0; n < 4; n++)
						{
							ftemp[n] = b[temp+n];
							cursoredilettura++;
						}
						temp = cursoredilettura ;
						byte[] ftemp1 = new byte[4];
						for(int n = 0; n < 4; n++)
						{
							ftemp1[n] = b[temp+n];
							cursoredilettura++;
						}
						temp = cursoredilettura ;
						byte[] ftemp2 = new byte[4];
						for(int n = 0; n < 4; n++)
						{
							ftemp2[n] = b[temp+n];
							cursoredilettura++;
						}
						nuoviv[y].p.X = ByteTofloatArray(ftemp)[0];
						nuoviv[y].p.Y = ByteTofloatArray(ftemp1)[0];
						nuoviv[y].p.Z = ByteTofloatArray(ftemp2)[0];
		
		
						temp = nextnormal ;
						byte[] harray = new byte[4];
						for(int n = 0; n < 4; n++)
						{
							harray[n] = normali[temp+n];
							nextnormal++;
						}
						temp = nextnormal ;
						byte[] iarray = new byte[4];
						for(int n = 0; n < 4; n++)
						{
							iarray[n] = normali[temp+n];
							nextnormal++;
						}
						temp = nextnormal ;
						byte[] jarray = new byte[4];
						for(int n = 0; n < 4; n++)
						{
							jarray[n] = normali[temp+n];
							nextnormal++;
						}

						nuoviv[y].n.X = ByteTofloatArray(harray)[0];
						nuoviv[y].n.Y = ByteTofloatArray(iarray)[0];
						nuoviv[y].n.Z = ByteTofloatArray(jarray)[0];
		

							temp = nextuv ;
							byte[] tu1uvarray = new byte[4];
							for(int n = 0; n < 4; n++)
							{
								tu1uvarray[n] = uvcoords[temp+n];
								nextuv++;
							}
							temp = nextuv;
							byte[] tv1uvarray = new byte[4];
							for(int n = 0; n < 4; n++)
							{
								tv1uvarray[n] = uvcoords[temp+n];
								nextuv++;
							}


							nuoviv[y].tu = System.BitConverter.ToSingle(tu1uvarray,0);
							nuoviv[y].tv = System.BitConverter.ToSingle(tv1uvarray,0);
			
					}

					//
					// Estrazione numeri facce
					//
					byte[] temp3= new byte[4];
					int inizio = cursoredilettura;
					for(int n = 0; n < 4; n++)
					{
						temp3[n] = b[inizio+n];
						cursoredilettura++;
					}

					int nume =  System.BitConverter.ToInt32(temp3,0);

					// Each face takes 16 bytes, so the count is limited by what is left after the
					// positions. For example, 3 vertices in a 60-byte buffer leave 60 - 44 = 16
					// bytes, which allows one face.
					if(nume < 0 || nume > (b.Length - cursoredilettura) / 16)
					{
						throw new System.IO.InvalidDataException("Numero delle facce non valido.");
					}

					uint[] facce = new uint[nume*3];



					//
					// Estrazione della tabella dei numeri indice facce
					//
					for(int facciaindex = 0 ; facciaindex < nume; facciaindex++)
					{
						// The first 4 bytes of each face record (j) are read but not stored. Only
						// the three indices that follow go into the index buffer, so every face is
						// assumed to be a triangle.
						int temp = cursoredilettura ;
						byte[] j = new byte[4];
						for(int n = 0; n < 4; n++)
						{
							j[n] = b[temp+n];
							cursoredilettura++;
						}

						temp = cursoredilettura ;
						byte[] k = new byte[4];
						for(int n = 0; n < 4; n++)
						{
							k[n] = b[temp+n];
							cursoredilettura++;
						}

						temp = cursoredilettura ;
						byte[] l = new byte[4];
						for(int n = 0; n < 4; n++)
						{
							l[n] = b[temp+n];
							cursoredilettura++;
						}

						temp = cursoredilettura ;
						byte[] m = new byte[4];
						for(int n = 0; n < 4; n++)
						{
							m[n] = b[temp+n];
							cursoredilettura++;
						}

						facce[facciaindex*3] = System.BitConverter.ToUInt32(k,0);
						facce[facciaindex*3 + 1] = System.BitConverter.ToUInt32(l,0);
						facce[facciaindex*3 + 2] = System.BitConverter.ToUInt32(m,0);
					}

					// The vertex format must match the fields filled in D3DVERTEX (position,
					// normal, one uv set). Use32Bit matches the uint index array.
					Microsoft.DirectX.Direct3D.Mesh np = new Microsoft.DirectX.Direct3D.Mesh(nume,tempNumVerticiInt,MeshFlags.Use32Bit , VertexFormats.Position | VertexFormats.Normal | VertexFormats.Texture1, sample.sampleFramework.Device);	 

					
					np.SetVertexBufferData(nuoviv , LockFlags.Discard);
					np.SetIndexBufferData(facce, LockFlags.Discard);

					return np;
				}



				
			}
			#endregion


		}







	}
}
