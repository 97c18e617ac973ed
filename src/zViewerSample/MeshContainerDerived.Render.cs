/*
 * Loads textures for a mesh container's materials and draws its subsets under several Direct3D
 * state setups: normal, highlighted, video-textured and collision. The loader first reuses a
 * texture already held by another material with the same file name. Otherwise it reads a plain
 * file, or, when the web app setting is "true", a copy in TCache or a download that it then writes
 * into TCache. Each render method sets material, texture stages and world transform for each
 * subset before DrawSubset. Two of them record failing subsets through escludi so that later calls
 * skip them, and rsSphere and rsCube configure an extra texture stage for sphere or cube maps.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Configuration;
using System.Net;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;
using System.ComponentModel;

using Control=System.Windows.Forms.Control;
using System.IO.Compression;

using Matrix = Microsoft.DirectX.Matrix;
using System.Management;

namespace zViewerSample
{
	public partial class zViewer : Microsoft.Samples.DirectX.UtilityToolkit.IFrameworkCallback, Microsoft.Samples.DirectX.UtilityToolkit.IDeviceCreation
	{

		public partial class MeshContainerDerived : MeshContainer
		{
			/// <summary>
			/// Returns the texture for material matIndex, or null when textureName is null or empty
			/// or when any load step throws; the catch at the end of the outer try swallows those
			/// exceptions. A texture taller than 1024 pixels gets its LevelOfDetail raised by one.
			/// Any non-null result is stored in FrameMeshTextures[matIndex], and
			/// FrameMeshTexturesLoaded[matIndex] is set true whenever a texture is obtained.
			/// </summary>
			public Texture OBSOLETOcaricaTexture(string textureName, Texture[] FrameMeshTextures, ExtendedMaterial[] FrameMaterials, bool[] FrameMeshTexturesLoaded,
				int matIndex, Device device)
			{
				// proviamo a caricarla come file - anche relativo
				Texture tex = null;
				if( (textureName != null) && (!textureName.Equals("") ) )
				{
					HttpWebResponse httpresponse = null;
					Stream httpstream = null;

					try 
					{
						bool web = false;
						// Only the exact string "true" in the web app setting selects the cache
						// and download branch; a missing key or any other value uses plain file
						// loading.
						if("true".Equals(System.Configuration.ConfigurationSettings.AppSettings["web"]))
							web = true;
						else 
							web = false;
									
							
						if(!web)
						{
							// A texture already loaded for another material with the same
							// TextureFilename is returned as it is, so several materials can share
							// one Texture object.
							Texture tmpTex = getTexturePointer(FrameMeshTextures, FrameMaterials, textureName);

							if(tmpTex == null)
							{
								// This result reaches FrameMeshTextures only through the common
								// block after the outer try.
								tex = ResourceCache.GetGlobalInstance().CreateTextureFromFileEx(device, textureName, 
                                    0, 0, 1, 0, Format.Unknown,  Pool.Managed, 
									Filter.Box, Filter.Box, 0);
								
								FrameMeshTexturesLoaded[matIndex] = true;
							}
							else
							{
								tex = tmpTex;
								FrameMeshTexturesLoaded[matIndex] = true;
							}


						}
						else 
						{
							Texture tmpTex = getTexturePointer(FrameMeshTextures, FrameMaterials, textureName);

							if(tmpTex == null)
							{
								bool tfinito = false;

							
							// getCachePath returns null for names that resolve outside TCache;
							// such names skip the cache read and go straight to download, and the
							// downloaded bytes are then written to Stream.Null instead of a file.
							string cachePath = getCachePath(textureName);
							if (cachePath != null && File.Exists(cachePath))
							{
		
								// The counter is only used for numbering attempts and does not end
								// the loop; a file FromFile cannot read is traced and ends the load
								// of this texture, which stays null.
								int defaultfail = 0;
								
								do {
									defaultfail++;
									try
									{
										// Loads five mip levels in DXT2 format into the managed
										// pool, so Direct3D can restore the texture after a device
										// reset.
										tex = TextureLoader.FromFile(device,cachePath,0,0,5, 0,Format.Dxt2, Pool.Managed, Filter.Box ,Filter.None,0);
										tfinito = true;
									}
									catch(Direct3DXException d3de)
									{
										GerarchiaBase.trace( "5950" + base.Name + ":" + textureName + d3de.Message.ToString() );
										throw;
									}
								} while(!tfinito);
								GerarchiaBase.trace(base.Name + ":"+ textureName + " caricata" );
								FrameMeshTextures[matIndex] = tex;
								FrameMeshTexturesLoaded[matIndex] = true;
								
							}
							else
							{
								
								int defaultfail = 0;
			
								// The URL is the media base followed by the texture name as given,
								// with no escaping applied here.
								string url = zViewer.getMediaURL() + textureName;
						
								HttpWebRequest  request= null;
								
								MemoryStream ms = null;
								bool lfinito = false;
								// scarica da internet la texture
								do 
								{
									defaultfail++;
									request = null;
									ms = null;

									lfinito = false;
									// The inner loop ends when the whole download and cache write
									// complete without an exception. lfinito is set early; any
									// exception clears it and ends the load of this texture
									// (the outer catch closes the response), which stays null.
									do 
									{
										try 
										{
											
											request = (HttpWebRequest )WebRequest.Create(url);
											lfinito = true;
											httpresponse = (HttpWebResponse)request.GetResponse(); 
											httpstream = httpresponse.GetResponseStream(); 
											ms = new System.IO.MemoryStream();
											// byteLetti is reset to zero before streamCopy fills
											// ms from the response, which is also given the
											// response ContentLength.
											byteLetti = 0;

											streamCopy(httpstream, ms, textureName, httpresponse.ContentLength);
						
											ms.Seek(0, System.IO.SeekOrigin.Begin);

											// Only the top TCache folder is created; like
											// cachePath, this relative name resolves against the
											// working directory.
											if(!Directory.Exists("TCache"))
												Directory.CreateDirectory("TCache");									


											// When cachePath is null the bytes go to Stream.Null,
											// so the texture is still built from memory but
											// nothing is cached. FileMode.Create overwrites an
											// earlier file of the same name.
											using (Stream fs = (cachePath != null)
												? (Stream)System.IO.File.Open(cachePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite)
												: Stream.Null)
											{
												ms.WriteTo(fs);
												fs.Flush();
											}
											// WriteTo copies the whole buffer whatever the
											// position, so this rewind is what lets
											// TextureLoader.FromStream read ms from the start.
											ms.Seek(0, System.IO.SeekOrigin.Begin);
										}
										catch(Exception )
										{
											lfinito = false;
											throw;
										}
										 
									} while(!lfinito);
						
									// tex is cleared before the build, so a failure in FromStream
									// leaves null for the common block after the outer try.
									tex = null;
									Texture texTmp = null;
									try 
									{
										{
											
											texTmp = null;
											
											// Builds the texture from the downloaded bytes. A
											// failure here is traced and ends the load of this
											// texture, which stays null.
											texTmp = TextureLoader.FromStream(device, ms,0,0,0,Usage.None, Format.Dxt2,Pool.Managed, Filter.Linear ,Filter.None,0);
											tex = texTmp;
										}
										{
											tfinito = true;
										}
									}
									catch(System.Exception va ) 
									{
										
										GerarchiaBase.trace( "6103" + "tent:" + defaultfail.ToString() + base.Name + ":" + textureName + va.Message.ToString());
										
										
										tfinito = false;									
										throw;
									}

									if(tfinito)
									{
										tex = texTmp;
										FrameMeshTexturesLoaded[matIndex] = true;
										// The response objects are closed here on success, by the
										// outer catch on a failure.
										httpstream.Close();
										ms.Close();
										httpresponse.Close();
									}
									else 
									{
										tex = null;
									}
							
								} while(!tfinito);


							} // tcache

								
							} // Not TmLocal
							else
							{
								tex = tmpTex;
								FrameMeshTexturesLoaded[matIndex] = true;
								GerarchiaBase.trace(base.Name + ":"+ textureName + "già esistente6132" );
							}

						}
					}
					catch(System.Exception)
					{
						// Every exception from either branch ends here. Only the response is
						// closed, and tex keeps its value, which is null on each failing path.
						if (httpresponse != null) httpresponse.Close();
					}
				}

				try
				{
				if(tex!=null)
				{
							

						// Example: a 2048-pixel-high top level raises LevelOfDetail from 0 to 1,
						// so the next smaller mip level becomes the largest one used. A texture
						// exactly 1024 pixels high is left alone.
						if(tex.GetSurfaceLevel(0).Description.Height > 1024)
						{
								tex.LevelOfDetail +=1;
						}
		
					if(tex != null)
					{
						FrameMeshTextures[matIndex] = tex;
					}
				}
				}
				catch(Exception ex) 
				{
					// Errors in this block, such as while reading the surface description, are
					// shown in a message box instead of propagating.
					MessageBox.Show("nome:" + textureName.ToString() + "-err:" + ex.ToString());
				}
				return tex;
			}

			/// <summary>
			/// Maps a texture name to a full path inside the TCache folder under the working
			/// directory, or returns null. Example: "a\b.dds" gives &lt;cwd&gt;\TCache\a\b.dds,
			/// while "..\b.dds" normalizes to &lt;cwd&gt;\b.dds and fails the prefix test. Adding
			/// the separator to the prefix stops a sibling folder such as TCacheX from passing, and
			/// any exception from an invalid path yields null.
			/// </summary>
			private static string getCachePath(string textureName)
			{
				try
				{
					string baseDir = Path.GetFullPath("TCache");
					string prefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
					string full = Path.GetFullPath(Path.Combine(baseDir, textureName));
					if (!full.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
						return null;
					return full;
				}
				catch (Exception)
				{
					return null;
				}
			}

			/// <summary>
			/// Scans the materials in order and returns the first non-null texture whose material
			/// has exactly the given file name, compared case-sensitively, or null. meshTextures
			/// must be at least as long as materials.
			/// </summary>
			private Texture getTexturePointer(Texture[] meshTextures, ExtendedMaterial[] materials, string textureName)
			{
				Texture tex = null;
				
				for (int i=0; i < materials.Length; i++)
				{
					if( (meshTextures[i] != null ) && (materials[i].TextureFilename.Equals(textureName) ) )
					{
						return meshTextures[i];
					}
				}
				return tex;
			}



			/// <summary>
			/// Draws every subset with its own material and the best available texture. It returns
			/// early when hidden, isReflect, isOmbre, isSole, isShadowMap, isVegetazione or
			/// isLightMap is set, and for collision meshes unless collision display is on. In lores
			/// mode, subsets come from simplified and never use the high-resolution textures.
			/// </summary>
			public void RenderMesh(Device device, Matrix genWorld, Matrix transformation, bool loresrender)
			{
				if(hidden) return;
				if ((isCollision) && (!LoadXF.show_collision)) return;
				if ((isReflect)) return;
				if ((isOmbre)) return;
				if ((isSole)) return;		
				if(isShadowMap) return;
				if(isVegetazione) return;
				if(isLightMap) return;
			
				// Alpha testing is off while cloud meshes draw and is switched on at the end, so
				// for these meshes it is enabled after the call whatever it was before.
				if( (isNuvole0) || (isNuvole1)) device.RenderState.AlphaTestEnable = false;

					
				device.Transform.World = transformation;
				ExtendedMaterial[] materials = GetMaterials();


				for (int i=0; i<materials.Length; i++) 
				{
					bool visible = true;
				
				
					// With showErrors on, every call appends to zViewer.Errors again, so the same
					// missing texture is reported on every draw.
					if(zViewer.showErrors)
					{
						ExtendedMaterial curMaterial = materials[i];
					
						if(curMaterial.TextureFilename != null)
						{
							if(this.meshTexturesLo[i] == null)
							{
								zViewer.Errors = zViewer.Errors + "Texture L0 Non Trovata: " + curMaterial.TextureFilename + "\n"; 
							}
							if(this.meshTextures[i] == null)
							{
								zViewer.Errors = zViewer.Errors + "Texture L1 Non Trovata: " + curMaterial.TextureFilename + "\n"; 
							}
						}

						if(curMaterial.TextureFilename == null)
						{
							zViewer.Errors = zViewer.Errors + "No Texture on Mesh: " + base.Name.ToString() + "\n"; 
						}	
					}


			
				Material my_material1 = materials[i].Material3D;
				byte alpha = 0xff;
				// A material with diffuse alpha below 255 sets isAlpha and is skipped by this
				// method; the grey material is still set on the device, but that subset is not
				// drawn here.
				if (my_material1.Diffuse.A < alpha)
				{
					my_material1.Diffuse = Color.FromArgb(200, 200, 200, 200);
					isAlpha = true;
					visible = false;
				}
		
				device.Material = my_material1;


						

				// Texture choice: the high-resolution texture when present and not in lores mode,
				// else the low-resolution one, else notexture. Stage 1 is disabled in each case,
				// so only stage 0 modulates the material colour.
				if( (this.meshTextures[i] != null ) && (!loresrender))
				{
					device.SetTexture(0, this.meshTextures[i]);
					device.TextureState[0].ColorOperation = TextureOperation.Modulate;
					device.TextureState[1].ColorOperation = TextureOperation.Disable;
				}
				else if( this.meshTexturesLo[i] != null  )
				{
					device.SetTexture(0, this.meshTexturesLo[i]);
					device.TextureState[0].ColorOperation = TextureOperation.Modulate;
					device.TextureState[1].ColorOperation = TextureOperation.Disable;
				}
				else 
				{
					device.SetTexture(0,notexture);
					device.TextureState[0].ColorOperation = TextureOperation.Modulate;
					device.TextureState[1].ColorOperation = TextureOperation.Disable;
				}



				if( visible )
				{
					try
					{
						// Draw exceptions are swallowed and the subset is tried again on the next
						// call, unlike in the methods that call escludi.
						if(loresrender)
							this.simplified.DrawSubset(i);
						else 
							base.MeshData.Mesh.DrawSubset(i);
			
			
					}
					catch(Exception) {
					}
				} 
				}
				if( (isNuvole0) || (isNuvole1)) device.RenderState.AlphaTestEnable = true;

			} // End Render



			/// <summary>
			/// Draws every subset in fixed highlight colours, with yellow diffuse, red emissive and
			/// light-blue ambient, culling counterclockwise triangles and setting solid fill at the
			/// end. Subsets marked in materialiesclusi are skipped, and a subset whose DrawSubset
			/// throws is marked there and traced.
			/// </summary>
			public void RenderMeshEvid(Device device, Matrix genWorld, Matrix transformation)
			{
				if( (isNuvole0) || (isNuvole1)) device.RenderState.AlphaTestEnable = false;


				int totalpass = this.GetMaterials().Length;

			
				for (int i=0; i<this.GetMaterials().Length; i++) 
				{
					bool visible = true;

					Material my_material1 = GetMaterials()[i].Material3D;
					int red, green, blue;
					red = my_material1.Diffuse.R == 0 ? 1 : (int) my_material1.Diffuse.R;
					green = my_material1.Diffuse.G == 0 ? 1 : (int) my_material1.Diffuse.G;
					blue = my_material1.Diffuse.B == 0 ? 1 : (int) my_material1.Diffuse.B;
					my_material1.Ambient = Color.FromArgb(red, green,blue);
					my_material1.SpecularSharpness = my_material1.SpecularSharpness / LoadXF.LightSharpnessDiv;


					byte alpha = 0xff;
					// Translucent materials, with alpha below 255, still set their material but
					// are not drawn.
					if (my_material1.Diffuse.A < alpha)
					{
						my_material1.Diffuse = Color.FromArgb(200, 200, 200, 200);
						visible = false;
					}
		
					my_material1.Diffuse = Color.Yellow;
					my_material1.Emissive= Color.Red;
					my_material1.Ambient = Color.LightBlue;
					device.Material = my_material1;



					if(meshTextures[i] != null)
					{
						device.SetTexture(0, meshTextures[i]);

						// With a texture bound, diffuse and ambient come from the first vertex
						// colour, so of the highlight colours only the red emissive still comes
						// from the material. These sources stay set after the call, and the
						// untextured branch resets only the diffuse source.
						device.RenderState.DiffuseMaterialSource = ColorSource.Color1;
						device.RenderState.AmbientMaterialSource = ColorSource.Color1;
					

						device.TextureState[0].ColorOperation = TextureOperation.Modulate;
						device.TextureState[1].ColorOperation = TextureOperation.Disable;

					}
					else 
					{
						device.RenderState.DiffuseMaterialSource = ColorSource.Material;
						device.SetTexture(0, null);
						device.TextureState[0].ColorOperation = TextureOperation.Disable;
						int st = 1;
						device.SetTextureStageState(st, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);
					}
			


					device.Transform.World = transformation;
				
						device.RenderState.CullMode = Cull.CounterClockwise;
					

					if( visible )
					{
						try
						{
							if( (this.materialiesclusi != null)&& (this.materialiesclusi[i]==true) ) 
							{} 
							else base.MeshData.Mesh.DrawSubset(i);
						}
						catch(Exception ) {
							this.escludi(i, totalpass);
							this.GerarchiaBase.trace("errore rendering mesh:"+base.Name.ToString()+"["+i.ToString()+"]");
						}
					} // end if visible
				
				} // end for materials
				device.RenderState.FillMode = FillMode.Solid;
				if( (isNuvole0) || (isNuvole1)) device.RenderState.AlphaTestEnable = true;
	

			} // End Render





			/// <summary>
			/// Draws every subset in white with zViewer.DesktopTexture on stage 0 and wrap
			/// addressing, without alpha or exclusion handling. When DesktopTexture is null a
			/// message goes to the console and whatever texture stage 0 already held stays bound.
			/// Draw exceptions are swallowed.
			/// </summary>
			public void RenderMeshVideo(Device device, Matrix genWorld, Matrix transformation)
			{
				for (int i=0; i<this.GetMaterials().Length; i++) 
				{
					Material my_material1 = GetMaterials()[i].Material3D;
					int red, green, blue;
					red = my_material1.Diffuse.R == 0 ? 1 : (int) my_material1.Diffuse.R;
					green = my_material1.Diffuse.G == 0 ? 1 : (int) my_material1.Diffuse.G;
					blue = my_material1.Diffuse.B == 0 ? 1 : (int) my_material1.Diffuse.B;
					my_material1.Ambient = Color.FromArgb(red, green,blue);
					my_material1.SpecularSharpness = my_material1.SpecularSharpness / LoadXF.LightSharpnessDiv;

					my_material1.Diffuse = Color.White;
					my_material1.Emissive= Color.White;
					my_material1.Ambient = Color.White;
					device.Material = my_material1;

					//Nuovo - per Video
					if(zViewer.DesktopTexture == null) Console.WriteLine("Video Texture nulla");
					if(zViewer.DesktopTexture != null) device.SetTexture(0,zViewer.DesktopTexture);
					device.TextureState[0].ColorOperation = TextureOperation.Modulate;
					device.TextureState[1].ColorOperation = TextureOperation.Disable;

					device.SamplerState[0].AddressU = TextureAddress.Wrap;
					device.SamplerState[0].AddressV = TextureAddress.Wrap;
					device.SamplerState[0].AddressW = TextureAddress.Wrap;


					device.Transform.World = transformation;
				
			
					device.RenderState.CullMode = Cull.CounterClockwise;
					

					try
					{
						this.MeshData.Mesh.DrawSubset(i);
					}
					catch(Exception ) {
					;}
				}

			} // End Render



			/// <summary>
			/// Draws one subset for collision display. It proceeds when the mesh is a collision
			/// mesh or collision display is on, and returns for isOmbre meshes. Only material 0 is
			/// used, so the mesh needs at least one material, or the index throws before the try.
			/// </summary>
			public void RenderMeshS(Device device, Matrix genWorld, Matrix transformation)
			{
				if( (!isCollision) && (!LoadXF.show_collision)) return;
				if(isOmbre) return;

				int totalpass = this.GetMaterials().Length;

				for (int i=0; i<1; i++) 
				{
					bool visible = true;

					Material my_material1 = GetMaterials()[i].Material3D;
					int red, green, blue;
					red = my_material1.Diffuse.R == 0 ? 1 : (int) my_material1.Diffuse.R;
					green = my_material1.Diffuse.G == 0 ? 1 : (int) my_material1.Diffuse.G;
					blue = my_material1.Diffuse.B == 0 ? 1 : (int) my_material1.Diffuse.B;
					my_material1.Ambient = Color.FromArgb(red, green,blue);
					my_material1.SpecularSharpness = my_material1.SpecularSharpness / LoadXF.LightSharpnessDiv;

					byte alpha = 0xff;
					if (my_material1.Diffuse.A < alpha)
					{
						my_material1.Diffuse = Color.FromArgb(200, 200, 200, 200);
						visible = false;
					}

					device.Material = my_material1;

					if(meshTextures[i] != null)
					{
						device.SetTexture(0, meshTextures[i]);

						device.RenderState.DiffuseMaterialSource = ColorSource.Color1;
						device.RenderState.AmbientMaterialSource = ColorSource.Color1;

						device.TextureState[0].ColorOperation = TextureOperation.Modulate;
						device.TextureState[1].ColorOperation = TextureOperation.Disable;
					}
					else 
					{
						device.RenderState.DiffuseMaterialSource = ColorSource.Material;
						device.SetTexture(0, null);
						device.TextureState[0].ColorOperation = TextureOperation.Disable;
						int st = 1;
						device.SetTextureStageState(st, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);
					}

					device.Transform.World = transformation;

					device.RenderState.CullMode = Cull.CounterClockwise;

					if( visible )
					{
						try
						{
							bool escluso = (this.materialiesclusi != null) && (this.materialiesclusi[i]);
							if( (meshes != null) && (meshes[0] != null) )
							{
								// The null test looks at the first entry of meshes, while
								// GetUpperBound(0) draws subset 0 of the last entry; without
								// meshes, subset 0 of simplified is drawn.
								if(!escluso) meshes[meshes.GetUpperBound(0)].DrawSubset(0);
							}
							else if(!escluso) simplified.DrawSubset(0);
						}
						catch(Exception ex) {
							this.escludi(i, totalpass);
							this.GerarchiaBase.trace("errore rendering mesh:"+ex.Message+"!"+base.Name.ToString()+"["+i.ToString()+"]");
						}
					} // end if visible
				}
			} // End Render



			/// <summary>
			/// Marks subset i as excluded from later draws. The array is allocated on the first
			/// call with length max and never resized, so i must be below the max given on that
			/// first call.
			/// </summary>
			public void escludi(int i, int max)
			{
				if(materialiesclusi == null)
				{
					materialiesclusi = new bool[max];
				}
				materialiesclusi[i] = true;
			}



			/// <summary>
			/// Binds allH.sphereTexture to stage st with wrap addressing, projected coordinates
			/// from set 0 and anisotropic filtering. When that texture is null the stage is left
			/// untouched.
			/// </summary>
			public void rsSphere(Device device, int st)
			{
				if(allH.sphereTexture != null)
				{
					device.SetTexture(st, allH.sphereTexture);
					device.SamplerState[st].AddressU = TextureAddress.Wrap;
					device.SamplerState[st].AddressV = TextureAddress.Wrap;
					device.SamplerState[st].AddressW = TextureAddress.Wrap;
					device.TextureState[st].TextureTransform = TextureTransform.Projected;

					device.SamplerState[st].MinFilter = TextureFilter.Anisotropic;
					device.SamplerState[st].MagFilter = TextureFilter.Anisotropic;
					device.SamplerState[st].MipFilter = TextureFilter.Anisotropic;
					device.SetTextureStageState(st, TextureStageStates.TextureCoordinateIndex, 0);
					device.SetTextureStageState(st, TextureStageStates.ColorOperation, 7);
				}
			}



			/// <summary>
			/// Same as the three-argument overload, with Modulate as the colour operation.
			/// </summary>
			public void rsCube(Device device, int st)
			{
				rsCube(device, st, (int)TextureOperation.Modulate);
			}

			/// <summary>
			/// Binds zViewer.cubeMap to stage st with clamped addressing and three-component
			/// coordinates generated from the camera-space reflection vector.
			/// </summary>
			public void rsCube(Device device, int st, int textureOp)
			{
				device.SetTexture(st, zViewer.cubeMap);
				device.SamplerState[st].AddressU = TextureAddress.Clamp;
				device.SamplerState[st].AddressV = TextureAddress.Clamp;
				device.SamplerState[st].AddressW = TextureAddress.Clamp;
				device.TextureState[st].TextureTransform = TextureTransform.Count3;

				device.SamplerState[st].MinFilter = TextureFilter.Anisotropic;
				device.SamplerState[st].MagFilter = TextureFilter.Anisotropic;
				device.SamplerState[st].MipFilter = TextureFilter.Anisotropic;
				// The generation flag and LoadXF.TextureIndexNum are combined bitwise into one
				// value: the flag selects generated coordinates and the low bits give the
				// coordinate set index.
				device.SetTextureStageState(st, TextureStageStates.TextureCoordinateIndex, (int)TextureCoordinateIndex.CameraSpaceReflectionVector | LoadXF.TextureIndexNum);
				device.SetTextureStageState(st, TextureStageStates.ColorOperation, textureOp);
			}

		
		} // End Class definition

	
	
	
	}

	}
