/*
 * Draws mesh subsets in separate Direct3D passes and loads textures from an on-disk cache into
 * per-material arrays. RenderMeshAlpha draws subsets whose diffuse alpha is below 255, or every
 * subset for isSole containers. RenderMeshAlphaFoglie draws containers flagged isVegetazione,
 * isShadowMap or isLightMap with depth writes off, and RenderMeshL draws isNuvole0, isNuvole1 and
 * isReflect containers. Each pass changes device state shared by all later draws and restores only
 * part of it at the end. tLoad stores the arguments for one texture load so that a parameterless
 * method can run it and leave the result in returnTexture; the full-resolution cache path also
 * raises onTextureCaricata on the parent.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;
using System.Threading;
using System.Resources;

namespace zViewerSample
{
    public partial class zViewer : IFrameworkCallback, IDeviceCreation
    {
        public partial class MeshContainerDerived : MeshContainer
        {
            /// <summary>
            /// Static, so one event is shared by every instance; it starts non-signaled, so a
            /// WaitOne on it blocks until some code calls Set.
            /// </summary>
            public static ManualResetEvent allDone = new ManualResetEvent(false);

            /// <summary>
            /// Draws the translucent subsets of this container with the world matrix set to
            /// transformation; genWorld is used only to build the sphere-map texture matrix, and
            /// lores switches to the simplified mesh and the low-resolution or placeholder
            /// textures.
            /// </summary>
            public void RenderMeshAlpha(Microsoft.DirectX.Direct3D.Device device, Microsoft.DirectX.Matrix genWorld, Matrix transformation, bool lores)
            {
                // Hidden containers draw nothing, and collision geometry is drawn only while
                // LoadXF.show_collision is set.
                if ((!hidden) && ((!isCollision) || LoadXF.show_collision))
                {
                    // Containers carrying any of these four flags are skipped here;
                    // RenderMeshAlphaFoglie handles the last three.
                    if ((!isOmbre) && (!isVegetazione) && (!isShadowMap) && (!isLightMap))
                    {

                        // For isSole, depth writes and alpha testing are turned off before any
                        // subset is drawn; both are switched back on after the loop.
                        if (isSole)
                        {
                            device.RenderState.ZBufferWriteEnable = false;
                            device.RenderState.AlphaTestEnable = false;
                        }

                        device.Transform.World = transformation;
                        // The material index i is also the subset id passed to DrawSubset and the
                        // index into meshTextures and meshTexturesLo, so these arrays must have at
                        // least as many entries as there are materials.
                        for (int i = 0; i < GetMaterials().Length; i++)
                        {
                            bool flag = true;

                            Microsoft.DirectX.Direct3D.Material mtrls = GetMaterials()[i].Material3D;

                            // Ambient is derived from diffuse, with any zero channel raised to 1:
                            // a diffuse of (0, 128, 0) gives an ambient of (1, 128, 1), and
                            // FromArgb with three arguments makes it fully opaque.
                            int mtrlr = mtrls.Diffuse.R;
                            int mtrlg = mtrls.Diffuse.G;
                            int mtrlb = mtrls.Diffuse.B;
                            if (mtrlr == 0) { mtrlr++; }
                            if (mtrlg == 0) { mtrlg++; }
                            if (mtrlb == 0) { mtrlb++; }
                            mtrls.Ambient = Color.FromArgb(mtrlr, mtrlg, mtrlb);

                            flag = false;
                            byte alphaz = 255;

                            // Only a diffuse alpha of 254 or less marks the subset for drawing, so
                            // fully opaque subsets (alpha 255) are not drawn by this method.
                            if (mtrls.Diffuse.A < alphaz)
                            {
                                flag = true;
                            }

                            // For isSole, every subset is drawn whatever its alpha.
                            if (isSole)
                            {
                                flag = true;
                            }


                            if (flag)
                            {
                                // Sun subsets are forced to plain white with a specular sharpness
                                // of 0, and the global ambient and light 0's ambient are set to
                                // white; the block after the loop restores both ambients from
                                // LoadXF.
                                if (isSole)
                                {
                                    mtrls.Diffuse = Color.White;
                                    mtrls.Ambient = Color.White;
                                    mtrls.Specular = Color.White;
                                    mtrls.SpecularSharpness = 0;
                                    device.RenderState.Ambient = Color.White;
                                    device.Lights[0].Ambient = Color.White;
                                }

                                device.Material = mtrls;

                                // The full-resolution texture is used only when it exists and
                                // lores is false; otherwise the low-resolution texture is tried,
                                // then the zViewer.notexture placeholder.
                                if ((meshTextures[i] != null) && (!lores))
                                {
                                    device.SetTexture(0, meshTextures[i]);
                                    // With the full texture, vertex color 1 replaces the material
                                    // as the diffuse and ambient source, and the texture is
                                    // multiplied by the lit color.
                                    device.RenderState.DiffuseMaterialSource = ColorSource.Color1;
                                    device.RenderState.AmbientMaterialSource = ColorSource.Color1;
                                    device.TextureState[0].ColorOperation = TextureOperation.Modulate;

                                    int idx = 1;
                                    // Stage 1 is disabled first so that a setting left by an
                                    // earlier subset does not blend in; it is re-enabled only when
                                    // a sphere texture exists.
                                    device.SetTextureStageState(idx, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);

                                    if (zViewer.allH.sphereTexture != null)
                                    {
                                        device.SetTexture(idx, zViewer.allH.sphereTexture);
                                        device.SamplerState[idx].AddressU = TextureAddress.Wrap;
                                        device.SamplerState[idx].AddressV = TextureAddress.Wrap;
                                        device.SamplerState[idx].AddressW = TextureAddress.Wrap;
                                        device.TextureState[idx].TextureTransform = LoadXF.TextureTransform;

                                        Microsoft.DirectX.Matrix tr = Matrix.Scaling(0.05f, -0.05f, 0.1f);
                                        // The texture matrix is the inverse of the combined
                                        // genWorld and transformation matrix, followed by a shift
                                        // of 0.5 in u and v.
                                        tr = genWorld * transformation;
                                        tr.Invert();
                                        tr = tr * Matrix.Translation(0.5f, 0.5f, 0.0f);
                                        device.SetTransform(TransformType.Texture1, tr);
                                        device.SamplerState[idx].MinFilter = TextureFilter.Anisotropic;
                                        device.SamplerState[idx].MagFilter = TextureFilter.Anisotropic;
                                        device.SamplerState[idx].MipFilter = TextureFilter.Anisotropic;

                                        // The coordinate index combines the LoadXF.TextureIndex
                                        // value with texture coordinate set 1 through a bitwise
                                        // OR, and stage 1 then multiplies the sphere texture into
                                        // the stage 0 result.
                                        device.SetTextureStageState(idx, TextureStageStates.TextureCoordinateIndex, (int)LoadXF.TextureIndex | 1);
                                        device.SetTextureStageState(idx, TextureStageStates.ColorOperation, (int)TextureOperation.Modulate);
                                    }

                                    // Cube mapping is set up only when it is switched on and a
                                    // cube map exists, on the same stage index 1 and with the
                                    // Modulate operation.
                                    if (zViewer.cubeMapping && zViewer.cubeMap != null)
                                    {
                                        rsCube(device, idx, (int)TextureOperation.Modulate);
                                    }

                                }
                                else
                                {
                                    // The low-resolution texture keeps the material as the diffuse
                                    // and ambient source, unlike the full-resolution path, and
                                    // leaves stage 1 disabled.
                                    if (meshTexturesLo[i] != null)
                                    {
                                        device.SetTexture(0, meshTexturesLo[i]);
                                        device.RenderState.DiffuseMaterialSource = ColorSource.Material;
                                        device.RenderState.AmbientMaterialSource = ColorSource.Material;
                                        device.TextureState[0].ColorOperation = TextureOperation.Modulate;
                                        device.TextureState[1].ColorOperation = TextureOperation.Disable;
                                    }
                                    else
                                    {
                                        // With no texture at all, the shared placeholder
                                        // zViewer.notexture is bound so that stage 0 still has
                                        // something to sample, and its alpha is modulated as well.
                                        device.SetTexture(0, zViewer.notexture);
                                        device.TextureState[0].ColorOperation = TextureOperation.Modulate;
                                        device.TextureState[1].ColorOperation = TextureOperation.Disable;

                                        device.TextureState[0].AlphaOperation = TextureOperation.Modulate;

                                        int idx = 1;

                                        if (zViewer.allH.sphereTexture != null)
                                        {
                                            // When a sphere texture exists, stage 0's color
                                            // operation is changed from Modulate to SelectArg1
                                            // before stage 1 multiplies in the sphere texture.
                                            device.TextureState[0].ColorArgument0 = TextureArgument.Current;
                                            device.TextureState[0].ColorOperation = TextureOperation.SelectArg1;
                                            device.SetTexture(idx, zViewer.allH.sphereTexture);
                                            device.SamplerState[idx].AddressU = TextureAddress.Wrap;
                                            device.SamplerState[idx].AddressV = TextureAddress.Wrap;
                                            device.SamplerState[idx].AddressW = TextureAddress.Wrap;
                                            device.TextureState[idx].TextureTransform = LoadXF.TextureTransform;

                                            Microsoft.DirectX.Matrix tr = Matrix.Scaling(0.5f, 0.5f, 1);
                                            tr = tr * Matrix.Translation(0.5f, 0.5f, 0.0f);
                                            device.SamplerState[idx].MinFilter = TextureFilter.Anisotropic;
                                            device.SamplerState[idx].MagFilter = TextureFilter.Anisotropic;
                                            device.SamplerState[idx].MipFilter = TextureFilter.Anisotropic;

                                            // Unlike the full-texture path, this path ORs
                                            // LoadXF.TextureIndex with LoadXF.TextureIndexNum
                                            // instead of with coordinate set 1.
                                            device.SetTextureStageState(idx, TextureStageStates.TextureCoordinateIndex, (int)LoadXF.TextureIndex | LoadXF.TextureIndexNum);
                                            device.SetTextureStageState(idx, TextureStageStates.ColorOperation, (int)TextureOperation.Modulate);
                                        }

                                        if (zViewer.cubeMapping && zViewer.cubeMap != null)
                                        {
                                            device.TextureState[0].ColorArgument0 = TextureArgument.Current;
                                            device.TextureState[0].ColorOperation = TextureOperation.SelectArg1;
                                            // Stage 0 is again switched to SelectArg1 before cube
                                            // mapping is applied on stage 1, this time without an
                                            // explicit operation argument.
                                            rsCube(device, idx);
                                        }
                                    }
                                }

                                if (flag)
                                {
                                    // In lores mode the subset comes from simplified, so that mesh
                                    // must carry a subset for every material index of the full
                                    // mesh.
                                    if (lores)
                                    {
                                        simplified.DrawSubset(i);
                                    }
                                    else
                                    {
                                        MeshData.Mesh.DrawSubset(i);
                                    }
                                }
                            }
                        }

                        if (isSole || isVegetazione || isShadowMap || isLightMap)
                        {
                            // Restores the global ambient, light 0's ambient, depth writes and
                            // alpha testing from the LoadXF settings changed above.
                            device.RenderState.Ambient = LoadXF.RSAmbient;
                            device.RenderState.ZBufferWriteEnable = true;
                            device.Lights[0].Ambient = LoadXF.LightAmbient;
                            device.RenderState.AlphaTestEnable = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Draws every subset of containers flagged isVegetazione, isShadowMap or isLightMap
            /// with depth writes and alpha testing off. Unlike RenderMeshAlpha, it does not check
            /// the collision flag, and it always draws from the full mesh; lores only chooses which
            /// texture is used.
            /// </summary>
            public void RenderMeshAlphaFoglie(Microsoft.DirectX.Direct3D.Device device, Microsoft.DirectX.Matrix genWorld, Matrix transformation, bool lores)
            {
                if ((!hidden))
                {
                    if ((isVegetazione) || (isShadowMap) || (isLightMap))
                    {
                        device.RenderState.ZBufferWriteEnable = false;
                        device.RenderState.AlphaTestEnable = false;

                        device.Transform.World = transformation;

                        // Shadow maps blend as source × (1 − α) + destination × α. With a black
                        // source color this leaves destination × α, so α = 0.25 keeps a quarter of
                        // the color already on screen.
                        if (isShadowMap)
                        {
                            device.RenderState.AlphaBlendEnable = true;
                            device.RenderState.SourceBlend = Blend.InvSourceAlpha;
                            device.RenderState.DestinationBlend = Blend.SourceAlpha;
                            device.RenderState.DiffuseMaterialSource = ColorSource.Material;
                            device.RenderState.AmbientMaterialSource = ColorSource.Material;
                            device.TextureState[0].ColorOperation = TextureOperation.SelectArg2;
                            device.TextureState[0].AlphaOperation = TextureOperation.Modulate;
                            // The black material is set once before the loop and stays in effect
                            // for shadow maps, because the per-subset material is applied only
                            // when the container is not a shadow map.
                            Microsoft.DirectX.Direct3D.Material m = new Microsoft.DirectX.Direct3D.Material();
                            m.Diffuse = Color.Black;
                            m.Ambient = Color.Black;
                            device.Material = m;
                        }

                        // Each material index is both the subset id and the texture slot.
                        for (int i = 0; i < GetMaterials().Length; i++)
                        {
                            bool flag = false;

                            Microsoft.DirectX.Direct3D.Material mtrls = GetMaterials()[i].Material3D;

                            int mtrlr = mtrls.Diffuse.R;
                            int mtrlg = mtrls.Diffuse.G;
                            int mtrlb = mtrls.Diffuse.B;
                            if (mtrlr == 0) { mtrlr++; }
                            if (mtrlg == 0) { mtrlg++; }
                            if (mtrlb == 0) { mtrlb++; }
                            // Zero diffuse channels are raised to 1 before becoming the ambient
                            // color, as in RenderMeshAlpha; e.g. (0, 0, 200) gives an ambient of
                            // (1, 1, 200).
                            mtrls.Ambient = Color.FromArgb(mtrlr, mtrlg, mtrlb);

                            // Sharpness is divided by LoadXF.LightSharpnessDiv, so 40 with a
                            // divisor of 4 gives 10; the white branch below then overrides it to
                            // 0.
                            mtrls.SpecularSharpness = mtrls.SpecularSharpness / LoadXF.LightSharpnessDiv;

                            // Every subset of these containers is drawn, whatever its alpha.
                            flag = true;

                            // Vegetation and light maps are drawn with a white material and white
                            // global and light 0 ambients, so the texture color shows without
                            // tinting.
                            if (!isShadowMap)
                            {
                                mtrls.Diffuse = Color.White;
                                mtrls.Ambient = Color.White;
                                mtrls.Specular = Color.White;
                                mtrls.SpecularSharpness = 0;
                                device.RenderState.Ambient = Color.White;
                                device.Lights[0].Ambient = Color.White;
                                device.Material = mtrls;
                            }

                            // With a full texture, vertex color 1 drives diffuse and ambient and
                            // stage 1 is disabled.
                            if ((meshTextures[i] != null) && (!lores))
                            {
                                device.SetTexture(0, meshTextures[i]);
                                device.RenderState.DiffuseMaterialSource = ColorSource.Color1;
                                device.RenderState.AmbientMaterialSource = ColorSource.Color1;
                                device.TextureState[0].ColorOperation = TextureOperation.Modulate;
                                int idx = 1;
                                device.TextureState[idx].ColorOperation = TextureOperation.Disable;

                                // Shadow maps revert to material sources and SelectArg2 on stage
                                // 0, so the texture still feeds stage 0's alpha, which drives the
                                // blend set above.
                                if (isShadowMap)
                                {
                                    device.RenderState.DiffuseMaterialSource = ColorSource.Material;
                                    device.RenderState.AmbientMaterialSource = ColorSource.Material;
                                    device.TextureState[0].ColorOperation = TextureOperation.SelectArg2;
                                }
                            }
                            else
                            {
                                if (meshTexturesLo[i] != null)
                                {
                                    device.SetTexture(0, meshTexturesLo[i]);
                                    device.RenderState.DiffuseMaterialSource = ColorSource.Material;
                                    device.RenderState.AmbientMaterialSource = ColorSource.Material;
                                    device.TextureState[0].ColorOperation = TextureOperation.Modulate;
                                    device.TextureState[1].ColorOperation = TextureOperation.Disable;
                                }
                                else
                                {
                                    // Without any texture, stage 0 is disabled and the material
                                    // alone sets the subset's color.
                                    device.RenderState.DiffuseMaterialSource = ColorSource.Material;
                                    device.SetTexture(0, null);
                                    device.TextureState[0].ColorOperation = TextureOperation.Disable;
                                    device.TextureState[1].ColorOperation = TextureOperation.Disable;
                                }
                            }

                            if (flag)
                            {
                                MeshData.Mesh.DrawSubset(i);
                            }
                        }

                        // Restores ambient, depth writes and alpha testing; the blend settings
                        // made for shadow maps are not reset in this method.
                        device.RenderState.Ambient = LoadXF.RSAmbient;
                        device.RenderState.ZBufferWriteEnable = true;
                        device.Lights[0].Ambient = LoadXF.LightAmbient;
                        device.RenderState.AlphaTestEnable = true;
                    }
                }
            }

            /// <summary>
            /// Draws isNuvole0, isNuvole1 and isReflect containers fully lit in white with specular
            /// lighting off. Specular is switched back on at the end of every call, including calls
            /// for containers that draw nothing.
            /// </summary>
            public void RenderMeshL(Microsoft.DirectX.Direct3D.Device device, Matrix genWorld,Microsoft.DirectX.Matrix transformation)
            {
                device.RenderState.SpecularEnable = false;

                if (isNuvole0 || isNuvole1 || isReflect)
                {
                    if (isNuvole0 || isNuvole1)
                    {
                        // Alpha testing is turned off only for the two isNuvole flags and turned
                        // back on after the loop.
                        device.RenderState.AlphaTestEnable = false;
                    }

                    for (int i = 0; i < GetMaterials().Length; i++)
                    {
                        Microsoft.DirectX.Direct3D.Material mtrls = GetMaterials()[i].Material3D;

                        // Ambient, diffuse and emissive are all set to white; a white emissive
                        // color keeps the surface at full brightness whatever the lights are.
                        mtrls.Ambient = Color.FromArgb(255, 255, 255);
                        mtrls.Diffuse = Color.White;
                        mtrls.Emissive = Color.White;

                        // Sharpness is divided by LoadXF.LightSharpnessDiv, e.g. 20 with a divisor
                        // of 2 gives 10.
                        mtrls.SpecularSharpness = mtrls.SpecularSharpness / LoadXF.LightSharpnessDiv;

                        // Copies the diffuse color with its alpha forced to 255.
                        Color tmpcol = Color.FromArgb(255, mtrls.Diffuse);
                        mtrls.Diffuse = tmpcol;

                        device.Material = mtrls;

                        // A textured subset takes diffuse and ambient from vertex color 1,
                        // multiplied by the texture; an untextured one disables stages 0 and 1 and
                        // uses the material.
                        if (meshTextures[i] != null)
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
                            int idx = 1;
                            device.SetTextureStageState(idx, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);
                        }

                        device.Transform.World = transformation;

                        // Counter-clockwise culling is set before each subset and is not restored
                        // by this method, so later draws inherit it.
                        device.RenderState.CullMode = Cull.CounterClockwise;
                        MeshData.Mesh.DrawSubset(i);
                    }

                    if (isNuvole0 || isNuvole1)
                    {
                        device.RenderState.AlphaTestEnable = true;
                    }
                }
                device.RenderState.SpecularEnable = true;
            }

            /// <summary>
            /// Counts finished texture loads in texturecaricate; the sender and the event data are
            /// not used.
            /// </summary>
            public virtual void MeshContainerDerived_onTextureLoaded(System.Object sender, LoadedTextureEventArgs e)
            {
                texturecaricate++;
            }

            public virtual void MeshContainerDerived_onTransfer(System.Object sender, TransferEventArgs e)
            {
            }

            /// <summary>
            /// Carries the name and the texture object of one loaded texture to onTextureCaricata
            /// handlers.
            /// </summary>
            public class LoadedTextureEventArgs : EventArgs
            {


                private string m_texturename;

                public string TextureName
                {
                    get { return m_texturename; }
                    set { m_texturename = value; }
                }


                private Texture m_texture;

                public Texture Texture
                {
                    get { return m_texture; }
                    set { m_texture = value; }
                }
            }



            public partial class tLoad
            {
                /// <summary>
                /// The name of the texture file this instance loads, looked up under the TCache
                /// folder.
                /// </summary>
                public string TextureName;
                /// <summary>
                /// ref lets the constructor read the caller's variables, but these fields keep the
                /// array objects present at construction: element writes reach the caller's arrays,
                /// while a later replacement of the caller's array is not seen here.
                /// </summary>
                Texture[] meshTextures, meshTexturesLo;
                ExtendedMaterial[] materials;
                bool[] meshTexturesLoaded, meshTexturesLoadedLo;
                /// <summary>
                /// The material index whose texture slot and loaded flag this instance fills.
                /// </summary>
                int i;
                Device device;
                MeshContainerDerived parent;

                /// <summary>
                /// Holds the texture produced by the last carica method that ran, or null if
                /// nothing was loaded.
                /// </summary>
                public Texture returnTexture;

                /// <summary>
                /// Only stores its arguments; no file is read until one of the carica methods is
                /// called.
                /// </summary>
                public tLoad(string textureName, ref Texture[] FrameMeshTextures, ref Texture[] FrameMeshTexturesLo, ExtendedMaterial[] FrameMaterials, bool[] FrameMeshTexturesLoaded, bool[] FrameMeshTexturesLoadedLo, int matIndex, Device device, MeshContainerDerived parent)
                {
                    TextureName = textureName;
                    meshTextures = FrameMeshTextures;
                    meshTexturesLo = FrameMeshTexturesLo;
                    materials = FrameMaterials;
                    meshTexturesLoaded = FrameMeshTexturesLoaded;
                    meshTexturesLoadedLo = FrameMeshTexturesLoadedLo;
                    i = matIndex;
                    this.device = device;
                    this.parent = parent;
                }

                public void carica()
                {
                    // Passes the full-resolution texture and loaded-flag arrays to caricaTexture.
                    returnTexture = caricaTexture(TextureName, meshTextures, materials, meshTexturesLoaded, i, device);
                }

                public void caricaCache()
                {
                    // Full-resolution cache variant; its result is stored the same way as
                    // carica's.
                    returnTexture = caricaTextureCache(TextureName, meshTextures, materials, meshTexturesLoaded, i, device);
                }


                public void caricaL0()
                {
                    // The L0 variants pass the low-resolution arrays meshTexturesLo and
                    // meshTexturesLoadedLo instead.
                    returnTexture = caricaTextureLo(TextureName, meshTexturesLo, materials, meshTexturesLoadedLo, i, device);
                }

                public void caricaCacheL0()
                {
                    // Low-resolution cache variant, loading from the TCache\0 subfolder through
                    // caricaTextureCacheLo.
                    returnTexture = caricaTextureCacheLo(TextureName, meshTexturesLo, materials, meshTexturesLoadedLo, i, device);
                }

                /// <summary>
                /// Looks for an existing texture matching the name through parent.getTexturePointer
                /// and reuses it if one is found. Otherwise it loads TCache\ plus the name,
                /// relative to the current directory, stores the result in the material's slot,
                /// sets its loaded flag and raises the parent's event. It returns null for an empty
                /// name, a missing file or a failed load.
                /// </summary>
                public Texture caricaTextureCache(string textureName,Texture[] FrameMeshTextures,ExtendedMaterial[] FrameMaterials, bool[] FrameMeshTexturesLoaded,int matIndex,Device device)
                {
                    Texture newTexture = null;
                    // Null and empty names skip all work and return null.
                    if (textureName != null && !textureName.Equals(""))
                    {
                        try
                        {

                            Microsoft.DirectX.Direct3D.Texture tmpTx = parent.getTexturePointer(FrameMeshTextures, FrameMaterials, textureName);
                            if (tmpTx == null)
                            {
                                LoadedTextureEventArgs e;

                                if(File.Exists("TCache\\"+textureName))
                                {
                                    // lock(this) locks this tLoad instance, so it orders only the
                                    // calls made on the same instance.
                                    lock (this)
                                    {
										try
										{
											// Width and height of 0 take the file's dimensions;
											// the texture gets 4 mip levels in the managed pool,
											// with a linear image filter, no mip filter and a
											// color key of 0, which turns color keying off.
											newTexture = TextureLoader.FromFile(device, "TCache\\" + textureName, 0, 0, 4, Usage.None, Format.Unknown, Pool.Managed, Filter.Linear, Filter.None, 0);
										}
										catch (Direct3DXException)
										{
											// A D3DX load failure leaves newTexture null, so the
											// store and the event below are skipped.
											newTexture = null;
										}
                                    }
                                }

                                try
                                {
                                    if (newTexture != null)
                                    {
                                        lock (this)
                                        {
                                            FrameMeshTextures[matIndex] = newTexture;
                                            FrameMeshTexturesLoaded[matIndex] = true;

                                            // invoke the event
                                            e = new LoadedTextureEventArgs();
                                            e.Texture = newTexture;
                                            e.TextureName = TextureName;
                                            // The parent is passed as sender. If no handler is
                                            // attached, Invoke throws, and the catch below
                                            // swallows it after the slot and flag have already
                                            // been written.
                                            parent.onTextureCaricata.Invoke(parent, e);
                                        }
                                    }
                                }
                                catch (Exception) { }
                            }
                            else
                            {
                                // A texture found by name is returned and its loaded flag is set,
                                // but the array slot itself is not written and no event is raised.
                                newTexture = tmpTx;
                                FrameMeshTexturesLoaded[matIndex] = true;
                                // Writes a trace line naming the container and the texture through
                                // parent.GerarchiaBase.
                                parent.GerarchiaBase.trace(parent.Name+":"+textureName + "già esistente6132");
                            }
                        }
                        catch (System.Exception) { }
                    }

                    return newTexture;
                }

                /// <summary>
                /// The low-resolution counterpart of caricaTextureCache: it reads TCache\0\ plus
                /// the name, builds a single mip level, does not look for an existing texture and
                /// raises no event.
                /// </summary>
                public Texture caricaTextureCacheLo(string textureName, Texture[] FrameMeshTextures, ExtendedMaterial[] FrameMaterials, bool[] FrameMeshTexturesLoaded, int matIndex, Device device)
                {
                    Texture newTexture = null;
                    if (textureName != null && !textureName.Equals(""))
                    {
                        try
                        {

                            Microsoft.DirectX.Direct3D.Texture tmpTx = null;
                            if (tmpTx == null)
                            {
                                if (File.Exists("TCache\\0\\" + textureName))
                                {
                                    lock (this)
                                    {
										try
										{
											newTexture = TextureLoader.FromFile(device, "TCache\\0\\" + textureName, 0, 0, 1, Usage.None, Format.Unknown, Pool.Managed, Filter.Linear, Filter.None, 0);
											// The loaded flag is set as soon as the file loads,
											// and set again when the texture is stored below.
											FrameMeshTexturesLoaded[matIndex] = true;
										}
										catch (Direct3DXException)
										{
											newTexture = null;
										}
                                    }
                                }

                                try
                                {
                                    if (newTexture != null)
                                    {
                                        lock (this)
                                        {
                                            // Stores the texture in the caller's low-resolution
                                            // slot under the same instance lock.
                                            FrameMeshTextures[matIndex] = newTexture;
                                            FrameMeshTexturesLoaded[matIndex] = true;
                                        }
                                    }
                                }
                                catch (Exception) { }
                            }
                            else
                            {
                                newTexture = tmpTx;
                                FrameMeshTextures[matIndex] = newTexture;
                                FrameMeshTexturesLoaded[matIndex] = true;
                            }
                        }
                        catch (Exception) { }
                    }

                    // Returns the loaded texture, or null for an empty name, a missing file or a
                    // failed load.
                    return newTexture;
                }
            }//tLoad
        }
    }
}//namespace
