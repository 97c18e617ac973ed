// zViewer: frame transforms, the render pass (OnFrameRender), texture images and the texture loaders of tLoad.
using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;

namespace zViewerSample
{
	public partial class zViewer : IFrameworkCallback, IDeviceCreation
	{
		/// <summary>
		/// Walks frame, its children and its siblings; the first frame that matches gives its
		/// transform times those of its parents (row vectors: child * parent), else the identity.
		/// </summary>
		static bool trasformata(dFrame frame, Matrix parentMatrix, Predicate<dFrame> cercato, ref int level, ref int count, out Matrix result)
		{
			// Depth-first: a frame, then its whole subtree, then its next sibling, so the first
			// match in that order wins. count grows once per frame tested. level grows on each
			// descent and drops only when that subtree fails. A hit on a grandchild of frame
			// leaves it 2 above its start, a hit on frame itself leaves it unchanged, and a miss
			// leaves it back at its start value.
			for (; frame != null; frame = (dFrame)frame.FrameSibling)
			{
				count++;
				// Siblings all start from the same parentMatrix; m is passed on only to this
				// frame's children, so a grandchild gets its own matrix times its parent's times
				// frame's times parentMatrix.
				Matrix m = frame.TransformationMatrix * parentMatrix;
				if (cercato(frame))
				{
					result = m;
					return true;
				}
				level++;
				if (trasformata((dFrame)frame.FrameFirstChild, m, cercato, ref level, ref count, out result))
					return true;
				level--;
			}
			// The public wrappers drop the bool, so a miss reaches their callers as
			// Matrix.Identity.
			result = Matrix.Identity;
			return false;
		}

		public static void getFrameTransformById_S(int id, zViewer.dFrame frame, Matrix parentMatrix, ref int level, ref int count, out Matrix result)
		{
			trasformata(frame, parentMatrix, delegate(dFrame f) { return f.WorldId == id; }, ref level, ref count, out result);
		}

		public void getFrameTransformById(int id, zViewer.dFrame frame, Matrix parentMatrix, ref int level, ref int count, out Matrix result)
		{
			getFrameTransformById_S(id, frame, parentMatrix, ref level, ref count, out result);
		}

		/// <summary>
		/// By the frame's name, with or without the x3ds_ prefix (as cercaColl), or by its mesh's name (ctlObjBrowserX2_onSelect).
		/// </summary>
		public void getFrameTransform(string name, zViewer.dFrame frame, Matrix parentMatrix, ref int level, ref int count, out Matrix result)
		{
			// && binds tighter than ||: a frame matches if its name, with every "x3ds_" removed,
			// equals name, or if its mesh container's name does; frames named "x3ds_casa" and
			// "casa" both match "casa".
			trasformata(frame, parentMatrix, delegate(dFrame f) { return f.Name != null && f.Name.Replace("x3ds_", "") == name || f.MeshContainer != null && f.MeshContainer.Name == name; }, ref level, ref count, out result);
		}

		public void getFrameTransformByFrame(zViewer.dFrame target, zViewer.dFrame root, Matrix parentMatrix, out Matrix result)
		{
			// Matched by reference; level and count are local and discarded.
			int level = 0, count = 0;
			trasformata(root, parentMatrix, delegate(dFrame f) { return f == target; }, ref level, ref count, out result);
		}

		/// <summary>
		/// Draws every mesh of the hierarchy with RenderMeshL (the sphere and cube maps).
		/// </summary>
		public void RenderFrameL(zViewer.dFrame frame, Matrix parentMatrix, ref int matId, ref int matG)
		{
			// Walks the whole hierarchy; matId counts the meshes drawn and matG adds up their
			// materials, so two meshes with 3 and 5 materials add 2 to matId and 8 to matG.
			for (; frame != null; frame = (dFrame)frame.FrameSibling)
			{
				Matrix m = frame.TransformationMatrix * parentMatrix;
				MeshContainerDerived c = frame.GetMeshContainer;
				// A frame without a mesh is not drawn, but the recursion below still visits its
				// children with m.
				if (c != null && c.MeshData.Mesh != null)
				{
					c.RenderMeshL(sampleFramework.Device, worldFix, m);
					matId++;
					matG += c.GetMaterials().Length;
				}
				RenderFrameL((dFrame)frame.FrameFirstChild, m, ref matId, ref matG);
			}
		}

		public System.Drawing.Image TextureToImage(Texture t)
		{
			// The stream is left open, as Image.FromStream needs it for as long as the Image is
			// used.
			return System.Drawing.Image.FromStream(TextureLoader.SaveToStream(ImageFileFormat.Bmp, t));
		}

		public System.Drawing.Image CubeTextureToImage(CubeTexture t)
		{
			return System.Drawing.Image.FromStream(TextureLoader.SaveToStream(ImageFileFormat.Bmp, t));
		}

		/// <summary>
		/// Puts the visible meshes of the hierarchy in the render lists (frustum and frame visibility)
		/// and sums the texture loading of every mesh.
		/// </summary>
		void listeRender(dFrame frame, Matrix parentMatrix, Vector3 occhio, ref int meshes, ref int percentuale)
		{
			for (; frame != null; frame = (dFrame)frame.FrameSibling)
			{
				// continue also skips the recursion at the end of the loop, so a frame whose name
				// ends in "deleted" hides its whole subtree, not only its own mesh.
				if (frame.Name != null && frame.Name.EndsWith("deleted"))
					continue;
				Matrix m = frame.TransformationMatrix * parentMatrix;
				MeshContainerDerived c = frame.GetMeshContainer;
				if (c != null && c.MeshData.Mesh != null)
				{
					// Counted before culling, so the loading percentage covers meshes out of view
					// too.
					meshes++;
					percentuale += c.percCaricamento;
					if (c.TextureInCaricamento != "")
						textureincaricamento = c.TextureInCaricamento;
					Vector3 centro = Vector3.TransformCoordinate(c.Centro, m);
					// The longest row of the 3x3 part is the largest axis scale, so the tested
					// sphere still encloses a non-uniformly scaled mesh: rows of length 2, 1 and 3
					// with raggio 5 give a radius of 15.
					float scala = Math.Max(new Vector3(m.M11, m.M12, m.M13).Length(), Math.Max(new Vector3(m.M21, m.M22, m.M23).Length(), new Vector3(m.M31, m.M32, m.M33).Length()));
					float dist = (centro - occhio).Length();
					// Kept only within the frame's visibility distance from the eye and with the
					// scaled sphere inside the frustum built for this frame.
					if (dist <= frame.visibility && g_Frustrum.ContainsSphere(centro, c.raggio * scala))
					{
						rendernode r = new rendernode();
						r.myFrame = frame;
						r.tm = m;
						r.dist = dist;
						r.evid = frame.selected;
						// The first matching group wins: a mesh flagged both isReflect and
						// isVegetazione goes to the clouds list only. Alpha and sun meshes in
						// neither earlier group go to the standard list and to the alpha list, so
						// they are drawn in both passes.
						if (c.isNuvole0 || c.isNuvole1 || c.isReflect)
							listaRenderNuvole.Add(r);
						else if (c.isVegetazione || c.isShadowMap || c.isLightMap)
							listaRenderFoglie.Add(r);
						else
						{
							listaRenderStandard.Add(r);
							if (c.isAlpha || c.isSole)
								listaRenderAlpha.Add(r);
						}
					}
				}
				listeRender((dFrame)frame.FrameFirstChild, m, occhio, ref meshes, ref percentuale);
			}
		}

		public void OnFrameRender(Device device, double totalTime, float elapsedTime)
		{
			bool scena = ar != null && ar.FrameHierarchy != null;
			// Each target is made once, on the first frame that needs it, and kept when the flag
			// is turned off.
			if (LoadXF.sphereMapping && sphereMap == null)
				sphereMap = new Texture(device, SHADOWMAP_SIZE, SHADOWMAP_SIZE, 1, Usage.RenderTarget, Format.X8R8G8B8, Pool.Default);
			if (cubeMapping && cubeMap == null)
				cubeMap = new CubeTexture(device, SHADOWMAP_SIZE, 1, Usage.RenderTarget, Format.X8R8G8B8, Pool.Default);
			allH.sphereTexture = LoadXF.sphereMapping ? sphereMap : null;
			// The offscreen passes run before the main Clear and BeginScene, and only with a
			// loaded hierarchy.
			if (scena && LoadXF.sphereMapping && sphereMap != null)
				renderMap(device);
			if (scena && cubeMapping && cubeMap != null)
				renderCubeMap(device);
			if ((LoadXF.sphereMapping || cubeMapping) && dd != null && dd_visible)
				showSphereMap();

			device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, sfondo, 1.0f, 0);
			device.BeginScene();
			// In rotation mode the model camera's view, its arcball turning the world in front of it.
			Matrix view = explore ? FPcamera.ViewMatrix : Modelcamera.WorldMatrix * Modelcamera.ViewMatrix;
			Matrix proj = explore ? FPcamera.ProjectionMatrix : Modelcamera.ProjectionMatrix;
			Vector3 occhio = explore ? FPcamera.EyeLocation : Modelcamera.EyeLocation;
			device.Transform.View = view;
			device.Transform.Projection = proj;
			// The settings panel's render states and light, as renderMap sets them.
			device.RenderState.DepthBias = dd != null ? dd.zBias : 0.0f;
			device.SetRenderState(RenderStates.Lighting, true);
			device.SetRenderState(RenderStates.AlphaTestEnable, true);
			device.SetRenderState(RenderStates.AlphaFunction, 7);
			device.SetRenderState(RenderStates.ReferenceAlpha, (int)refalfa);
			device.SetRenderState(RenderStates.AlphaBlendEnable, true);
			device.SetRenderState(RenderStates.SourceBlend, LoadXF.SourceBlend);
			device.SetRenderState(RenderStates.DestinationBlend, LoadXF.DestBlend);
			device.SetRenderState(RenderStates.LocalViewer, localview);
			device.SetRenderState(RenderStates.NormalizeNormals, normalizenormals);
			device.RenderState.SpecularEnable = LightSpecularEnabled;
			device.Lights[0].Type = lightType;
			device.Lights[0].Range = LightRange;
			device.Lights[0].Attenuation0 = Attenuation0;
			device.Lights[0].Attenuation1 = Attenuation1;
			device.Lights[0].Attenuation2 = Attenuation2;
			// Built from R, G and B only, so the light's diffuse alpha is 255 whatever
			// LightDiffuse holds.
			device.Lights[0].Diffuse = Color.FromArgb(LightDiffuse.R, LightDiffuse.G, LightDiffuse.B);
			device.Lights[0].Specular = LightSpecular;
			device.SamplerState[0].MinFilter = minFilter;
			device.SamplerState[0].MagFilter = magFilter;
			device.SamplerState[0].MipFilter = mipFilter;
			device.SamplerState[0].MaxMipLevel = MaxMipLevel;
			device.SamplerState[0].MipMapLevelOfDetailBias = MipMapLevelOfDetailBias;
			// Without a light control, light 0 keeps its earlier position and enabled state.
			if (lightControl[0] != null)
			{
				device.Lights[0].Position = lightControl[0].posizione;
				device.Lights[0].Enabled = true;
				device.Lights[0].Update();
			}

			// Rebuilt from this frame's view and projection before listeRender tests against it;
			// the lists are emptied so nothing from the previous frame is drawn.
			g_Frustrum = new frustrum(view * proj, true);
			listaRenderStandard.Clear();
			listaRenderAlpha.Clear();
			listaRenderFoglie.Clear();
			listaRenderNuvole.Clear();
			int meshes = 0, percentuale = 0;
			if (scena)
				listeRender((dFrame)ar.FrameHierarchy, worldFix, occhio, ref meshes, ref percentuale);
			// Integer average: meshes at 100, 50 and 0 percent give 150 / 3 = 50; two at 100 and
			// 67 give 83. With no meshes the previous text stays.
			if (meshes > 0)
				percent = (percentuale / meshes) + "% texture caricate";
			// The clouds list is not sorted and keeps traversal order.
			listaRenderStandard.Sort(new revComp());
			listaRenderAlpha.Sort();
			listaRenderFoglie.Sort();

			// Draw order: standard, clouds and reflections, alpha, then foliage and shadow or
			// light-mapped meshes. A selected mesh takes the highlight renderer even when its
			// frame is a video.
			foreach (rendernode r in listaRenderStandard)
			{
				if (r.evid)
					MR.rendermeshEvid(r.myFrame.GetMeshContainer, device, worldFix, r.tm);
				else if (r.myFrame.isvideo)
					MR.rendermeshVideo(r.myFrame.GetMeshContainer, device, worldFix, r.tm);
				else
					MR.rendermesh(r.myFrame.GetMeshContainer, device, worldFix, r.tm, r.lores);
			}
			foreach (rendernode r in listaRenderNuvole)
				r.myFrame.GetMeshContainer.RenderMeshL(device, worldFix, r.tm);
			foreach (rendernode r in listaRenderAlpha)
				MR_Alpha.rendermesh(r.myFrame.GetMeshContainer, device, worldFix, r.tm, r.lores);
			foreach (rendernode r in listaRenderFoglie)
				MR_Foglie.rendermesh(r.myFrame.GetMeshContainer, device, worldFix, r.tm, r.lores);

			// The meshes loaded with "Carica X", subset by subset, in the world worldFix.
			device.Transform.World = worldFix;
			for (int m = 0; m < meshcaricate; m++)
				for (int i = 0; i < nmat[m]; i++)
				{
					device.Material = materials[m][i].Material3D;
					device.SetTexture(0, meshTextures[m][i]);
					myMesh[m].DrawSubset(i);
				}

			InfoPointRender(FPcamera);
			// ToArray iterates a copy, so the list may change meanwhile; the local player, and ids
			// outside avatar or with no avatar loaded, are skipped.
			foreach (Players pl in playerList.ToArray())
				if (pl.playerId != localPlayerId && pl.avatar_id >= 0 && pl.avatar_id < avatar.Length && avatar[pl.avatar_id] != null)
					avatar[pl.avatar_id].OnRenderW(pl.peerMatrix, view, proj, occhio);
			if (curs != null && curs.fx != null && curs.myMesh != null)
				curs.OnRender(view, proj, occhio);
			if (cartelle != null)
				foreach (welneTro.Oggetto3d c in cartelle)
					c.OnRenderW(Matrix.Translation(c.posizione), view, proj, occhio);

			// The text is drawn inside the scene after all 3D drawing, at y 5, 25 and 45.
			if (statsFont != null && textSprite != null)
			{
				textSprite.Begin(SpriteFlags.AlphaBlend | SpriteFlags.SortTexture);
				statsFont.DrawText(textSprite, percent + " - " + textureincaricamento, 5, 5, Color.Yellow);
				statsFont.DrawText(textSprite, chatText, 5, 25, Color.White);
				if (showErrors)
					statsFont.DrawText(textSprite, Errors, 5, 45, Color.Red);
				textSprite.End();
			}
			device.EndScene();
		}

		public partial class MeshContainerDerived : MeshContainer
		{
			/// <summary>
			/// Raised (by the texture loaders) with each texture loaded in full; allH shares it.
			/// </summary>
			public TextureLoadedStreamingEventHandler onTextureCaricata;

			public partial class tLoad
			{
				/// <summary>
				/// The full texture, from the current folder, TCache or the media server as the "web"
				/// setting says (OBSOLETOcaricaTexture); a texture loaded is shared through onTextureCaricata.
				/// </summary>
				public Texture caricaTexture(string textureName, Texture[] frameMeshTextures, ExtendedMaterial[] frameMaterials, bool[] frameMeshTexturesLoaded, int matIndex, Device device)
				{
					// On success the texture and its name go out through onTextureCaricata, with
					// the container as sender.
					Texture t = parent.OBSOLETOcaricaTexture(textureName, frameMeshTextures, frameMaterials, frameMeshTexturesLoaded, matIndex, device);
					if (t != null)
					{
						LoadedTextureEventArgs e = new LoadedTextureEventArgs();
						e.Texture = t;
						e.TextureName = textureName;
						parent.onTextureCaricata(parent, e);
					}
					else if (textureName != null)
						parent.GerarchiaBase.SharedLoadingTextures.Remove(textureName);
					return t;
				}

				/// <summary>
				/// The low resolution copy, from TCache\0.
				/// </summary>
				public Texture caricaTextureLo(string textureName, Texture[] frameMeshTextures, ExtendedMaterial[] frameMaterials, bool[] frameMeshTexturesLoaded, int matIndex, Device device)
				{
					// Unlike caricaTexture, no event is raised here and SharedLoadingTextures is
					// not touched.
					return caricaTextureCacheLo(textureName, frameMeshTextures, frameMaterials, frameMeshTexturesLoaded, matIndex, device);
				}
			}
		}
	}
}
