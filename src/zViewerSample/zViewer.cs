/*
 * Handles ray picking, camera collision, chat-message building and window-to-texture capture for
 * the viewer's partial class. Picking turns a screen or client point into a world ray and tests it
 * against either an octree or a frame hierarchy. From the hit triangle's barycentric U and V it
 * derives a world point, a texture position scaled to an 800 by 600 page, and the nearest vertex
 * for editing. Collision code runs six axis rays plus a seventh test against a mesh or octree,
 * pushes FPcamera out of the hits it resolves, and sends a force message to any avatar the camera
 * bumps. Capture code draws a window into an 800 by 600 texture with WM_PRINT, and getGraphics,
 * releaseGraphics and RenderWindowToTexture share the s_dest and g_dest fields.
 */
using System;

using System.Windows.Forms;

using Microsoft.Samples.DirectX.UtilityToolkit;


using System.Drawing;

namespace zViewerSample
{
    /// <summary>
    /// Sample overrides for simple framework			
    /// </summary>
    public partial class zViewer : IFrameworkCallback, IDeviceCreation
    {
        /// <summary>
        /// Picks object objid at (x, y) and returns the subset index from getSubsetFromFace;
        /// returnFrame is the frame that was hit, or null. With an octree loaded, Frame stays null
        /// and the combined matrix stays identity, because only Intersezione fills them. A hit on a
        /// frame that has a mesh also updates the dd text boxes, BROWSEX and BROWSEY, vm,
        /// currentFaceIndex and currentFACE.
        /// </summary>
        public int GetSubObjbyPickInfoNoCurs(long x, long y, int objid, out Microsoft.DirectX.Direct3D.Frame returnFrame,
            out Microsoft.DirectX.Matrix returnCombinedMatrix)
        {
            Microsoft.DirectX.Direct3D.Frame Frame = null;
            Microsoft.DirectX.Vector3 Direction = getScreenPickVector(x, y);


            Microsoft.DirectX.Vector3 globalOrigin;
            Microsoft.DirectX.Vector3 globalDirection;


            // Screen23DRay turns the pick direction into a ray origin and direction, which both
            // intersection branches below use.
            Screen23DRay(Direction, out globalOrigin, out globalDirection);

            Microsoft.DirectX.Direct3D.IntersectInformation interInfo;

            Microsoft.DirectX.Matrix returnedMatrix = Microsoft.DirectX.Matrix.Identity;
            bool ptc = false;
            // Without an octree, the frame hierarchy is searched through Intersezione, which
            // reports the frame and its matrix. With one, only myMesh[objid] is tested and Frame
            // stays null, which selects the first branch after a hit.
            if (myTree == null)
            {
                ptc = Intersezione(Direction, objid, globalOrigin, globalDirection, out interInfo,
                 out Frame, out returnedMatrix);
            }

            else
            {
                ptc = myTree.Intersect(myMesh[objid], globalOrigin, globalDirection, out interInfo);
            }
            returnCombinedMatrix = returnedMatrix;
            if (ptc == true)
            {

                // Octree hit: the point is rebuilt from the mesh triangle and moved by worldFix to
                // place the 3D cursor, and the second vertex with U and V is appended to chatText.
                if (Frame == null)
                {
                    Microsoft.DirectX.Vector3[] triangle = welneTro.Octree.getTriangle(myMesh[objid], interInfo.FaceIndex);
                    var U = interInfo.U;
                    var V = interInfo.V;
                    chatText=chatText +triangle[1].ToString() + "--s:" + U.ToString() + "t:" + V.ToString();
                    // Barycentric interpolation: U = 0.2 and V = 0.5 give corner 0 plus 0.2 of
                    // edge 0-1 plus 0.5 of edge 0-2, so corners 0, 1 and 2 weigh 0.3, 0.2 and 0.5.
                    Microsoft.DirectX.Vector3 Point = triangle[0] + U * (triangle[1] - triangle[0]) + V * (triangle[2] - triangle[0]);

                    curs.posizione = Microsoft.DirectX.Vector3.TransformCoordinate(Point,worldFix);
                }
                else if(Frame.MeshContainer!=null)
                {
                    if (!(Frame.MeshContainer.MeshData).Equals(null))
                    {
                        if (Frame.MeshContainer.MeshData.Mesh != null)
                        {
                            Microsoft.DirectX.Vector3[] triangle = getTriangleDelegate.Invoke(Frame.MeshContainer.MeshData.Mesh, interInfo.FaceIndex);
                            // getSubset maps the face to its attribute subset, which indexes the
                            // container's material array. A value of -1 skips the material lookup
                            // below.
                            frameSubset = getSubset(interInfo.FaceIndex, Frame);
                            dd.txtSubset.Text = frameSubset.ToString();
                            Microsoft.DirectX.Direct3D.ExtendedMaterial mt = new Microsoft.DirectX.Direct3D.ExtendedMaterial();
                            bool m = false;
                            // Any exception from the lookup leaves m false, so txtSubTexture keeps
                            // its previous text.
                            try
                            {
                                if (frameSubset != -1)
                                {
                                    mt = Frame.MeshContainer.GetMaterials()[frameSubset];
                                    m = true;
                                }
                                else
                                {
                                    m = false;
                                }
                            }
                            catch (Exception)
                            {
                                m = false;
                            }
                            if ((m) && (mt.TextureFilename != null))
                            {
                                dd.txtSubTexture.Text = mt.TextureFilename;
                            }
                            dd.txtFrame.Text = Frame.Name.ToString();
                            var U = interInfo.U;
                            var V = interInfo.V;

                            Microsoft.DirectX.Vector3 Point = triangle[0] + U * (triangle[1] - triangle[0]) + V * (triangle[2] - triangle[0]);

                            if (true)
                            {
                                Microsoft.DirectX.Direct3D.MeshData md=	Frame.MeshContainer.MeshData;
                                // These are the three full vertices of the hit face, read for tu
                                // and tv, and their vertex indices, from which the vertex to edit
                                // is chosen.
                                welneTro.D3DVERTEX_TAN[] tri = welneTro.Octree.getTriangleSTDFULL(md.Mesh, interInfo.FaceIndex);
                                int[] tri2 = welneTro.Octree.getTriangleSTDFULLVertexIndices(md.Mesh, interInfo.FaceIndex);

                                // These boxes show only the first corner's texture coordinates,
                                // not the interpolated ones.
                                dd.txtU.Text = tri[0].tu.ToString() + "NC";
                                dd.txtV.Text = tri[0].tv.ToString() + "NC";


                                Microsoft.DirectX.Vector2 v0 = new Microsoft.DirectX.Vector2(tri[0].tu, tri[0].tv);
                                Microsoft.DirectX.Vector2 v1 = new Microsoft.DirectX.Vector2(tri[1].tu, tri[1].tv);
                                Microsoft.DirectX.Vector2 v2 = new Microsoft.DirectX.Vector2(tri[2].tu, tri[2].tv);

                                // The same U and V weights interpolate the texture coordinates,
                                // which gives the hit point's place on the texture.
                                Microsoft.DirectX.Vector2 UV = (v0) + U * (v1 - v0) + V * (v2 - v0);

                                // Texture space is scaled to an 800 by 600 page, the size of the
                                // textures created further down, so UV (0.25, 0.5) gives 200 and
                                // 300. The int casts drop the fraction, and a UV outside 0 to 1
                                // lands outside the page.
                                float pixelX = UV.X*800;
                                float pixelY = UV.Y*600;

                                BROWSEX = (int)pixelX;
                                BROWSEY = (int)pixelY;

                                // The weights of the three corners are 1-U-V, U and V. If 1-U-V is
                                // the largest, corner 0 is kept. Otherwise the corner with the
                                // larger of U and V is chosen, with corner 1 kept when U equals V.
                                int closestvert = tri2[0];
                                // Example: U = 0.2 and V = 0.5 give corner 0 a weight of 0.3,
                                // which is below 0.5. Corner 1 is taken first, then replaced by
                                // corner 2 because U < V.
                                float distance = U + V;
                                if (1 - distance < Math.Max(U, V))
                                {
                                    closestvert = tri2[1];
                                    if (U < V)
                                    {
                                        closestvert = tri2[2];
                                    }
                                }

                                // Each pick that reaches this branch replaces vm, currentFaceIndex
                                // and currentFACE, so they describe the latest hit on a mesh
                                // frame.
                                vm = new VertexModifier();
                                vm.m = Frame.MeshContainer.MeshData.Mesh;
                                vm.VertexIndex = closestvert;
                                currentFaceIndex = interInfo.FaceIndex;
                                currentFACE = tri;
                                // The handler is removed before it is added, so the button calls
                                // cmdUVUpdate_Click once however many picks were made.
                                dd.cmdUVUpdate.Click -= new EventHandler(cmdUVUpdate_Click);
                                dd.cmdUVUpdate.Click += new EventHandler(cmdUVUpdate_Click);
                            }
                        }
                    }
                }
            }

            // The subset is computed whether or not the ray hit, from the face index left in
            // interInfo.
            int subset = getSubsetFromFace(interInfo.FaceIndex, objid, Frame);


            returnFrame = Frame;
            return subset;


        }

        /// <summary>
        /// Returns the vector from O = (Ox, Oy) to E = (Ex, Ey); O (1, 2) and E (4, 6) give (3, 4).
        /// </summary>
        public Microsoft.DirectX.Vector2 E0(float Ox, float Oy, float Ex, float Ey)
        {
            Microsoft.DirectX.Vector2 O = new Microsoft.DirectX.Vector2(Ox, Oy);
            Microsoft.DirectX.Vector2 E = new Microsoft.DirectX.Vector2(Ex, Ey);
            Microsoft.DirectX.Vector2 r = E-O;
            return r;

        }
        /// <summary>
        /// Both points share y, so the normalised result is always the unit x axis (1, 0), whatever
        /// y is.
        /// </summary>
        public Microsoft.DirectX.Vector2 Vy(float y)
        {
            
            Microsoft.DirectX.Vector2 O = new Microsoft.DirectX.Vector2(0, y);
            Microsoft.DirectX.Vector2 E = new Microsoft.DirectX.Vector2(1000, y);
            Microsoft.DirectX.Vector2 r = E-O;
            r.Normalize();
            return r;

        }
        /// <summary>
        /// Dots the unit x axis from Vy with E0 and divides by E0's length, which gives E0.X /
        /// |E0|, the cosine of E0's angle to the x axis. E0 = (3, 4) gives 0.6, and a zero E0 gives
        /// 0 / 0, which is NaN in float.
        /// </summary>
        public float Ox(float y, Microsoft.DirectX.Vector2 E0)
        {
            Microsoft.DirectX.Vector2 Vy1 = Vy(y);
            float dot = Microsoft.DirectX.Vector2.Dot(Vy1, E0);
            float len = E0.Length();
            return dot / len;

        }
        

        /// <summary>
        /// Remaps a texture coordinate (px, py). The v result is py's fraction of the way from Oy
        /// to Ey. The u result measures px from a left edge ox that slides from -Ox at py = 0 to 0
        /// at py = 1, divided by that edge's distance to Ux, so px = Ux always maps to 1. Ux equal
        /// to ox divides by zero.
        /// </summary>
        public Microsoft.DirectX.Vector2 getUVTrans(float px, float py, float Ox, float Oy,float Ex,float Ey, float Ux)
        {
            Microsoft.DirectX.Vector2 E00 = E0(Ox, Oy, Ex, Ey);
            
            float ox = -Ox * (1 - py);
            float UOx = (px - ox) / (Ux - ox);

            float vo = (py - Oy) / (Ey-Oy);
            return new Microsoft.DirectX.Vector2(UOx, vo);
        }
        /// <summary>
        /// Applies getUVTrans to each corner's u with O = (newstartX, 0), Ey = 1 and Ux = 1, and
        /// writes only tu. Example: newstartX = 0.5 and tv = 0 give ox = -0.5, mapping tu 0 to
        /// 0.333 and tu 1 to 1, while at tv = 1 tu is unchanged. outFace is the same array as
        /// inFace, so the caller's vertices change in place.
        /// </summary>
        public welneTro.D3DVERTEX_TAN[] deformTexture(float newstartX, float newendX,welneTro.D3DVERTEX_TAN[] inFace)
        {
            welneTro.D3DVERTEX_TAN[] outFace = inFace;
            outFace[0].tu =  getUVTrans(outFace[0].tu,outFace[0].tv,newstartX,0,-1,1,1).X;
            outFace[1].tu =  getUVTrans(outFace[1].tu,outFace[1].tv,newstartX,0,-1,1,1).X;
            outFace[2].tu =  getUVTrans(outFace[2].tu,outFace[2].tv,newstartX,0,-1,1,1).X;
            return outFace;
        }
        /// <summary>
        /// Only tu changes, by a factor of 0.9, so tu 0.5 becomes 0.45.
        /// </summary>
        public welneTro.D3DVERTEX_TAN deformTextureV(float newstartX, float newendX, welneTro.D3DVERTEX_TAN inVertex)
        {
            welneTro.D3DVERTEX_TAN outVert = inVertex;
            outVert.tu = outVert.tu * (0.9f);
            return outVert;
        }



        /// <summary>
        /// Scales and then offsets: u = tu * uTile + uOffset, and likewise for v, so tu 0.5 with
        /// uTile 2 and uOffset 0.25 gives 1.25. Because scaling comes first, the offset is not
        /// multiplied by the tile count.
        /// </summary>
        public welneTro.D3DVERTEX_TAN deformTexture(
            float uTile, float vTile, float uOffset, float vOffset,
            welneTro.D3DVERTEX_TAN inVertex)
        {
            welneTro.D3DVERTEX_TAN outVert = inVertex;
            outVert.tu = outVert.tu * uTile;
            outVert.tv = outVert.tv * vTile;
            outVert.tu = outVert.tu + uOffset;
            outVert.tv = outVert.tv + vOffset;

            return outVert;
        }

        /// <summary>
        /// Rebuilds the hit point from the octree triangle data and the barycentric U and V. The
        /// point is in the mesh's own space with no frame transform; getPointF adds that transform.
        /// </summary>
        public Microsoft.DirectX.Vector3 getPointFromUV(Microsoft.DirectX.Direct3D.Mesh mesh,
            Microsoft.DirectX.Direct3D.IntersectInformation Intersection)
        {
            Microsoft.DirectX.Vector3[] triangle = welneTro.Octree.getTriangle(mesh, Intersection.FaceIndex);
            var U = Intersection.U;
            var V = Intersection.V;
            Microsoft.DirectX.Vector3 Point = triangle[0] + U * (triangle[1] - triangle[0]) + V * (triangle[2] - triangle[0]);
            return Point;
        }

        /// <summary>
        /// Picks object 0 at the back buffer's centre. Each later pair of assignments overwrites
        /// the one before, so only the last pair reaches GetSubObjbyPickInfo_FAST; an 800 by 600
        /// back buffer gives (400, 300).
        /// </summary>
        public void PickSubObjInfo_FAST(out Microsoft.DirectX.Direct3D.Frame returnFrame, out Microsoft.DirectX.Matrix returnCombinedMatrix)
        {
            POINT pt = new POINT();
            pt.x = System.Windows.Forms.Cursor.Position.X;
            pt.y = System.Windows.Forms.Cursor.Position.Y;
            pt.x = windowform.Width / 2;
            pt.y = windowform.Height / 2;
            System.Drawing.Point clientPoint = new System.Drawing.Point((int)pt.x, (int)pt.y);
            Microsoft.Samples.DirectX.UtilityToolkit.NativeMethods.ScreenToClient(hWIND, ref clientPoint);
            pt.x = clientPoint.X;
            pt.y = clientPoint.Y;
            pt.x = sampleFramework.BackBufferSurfaceDescription.Width / 2;
            pt.y = sampleFramework.BackBufferSurfaceDescription.Height / 2;
            GetSubObjbyPickInfo_FAST(pt.x, pt.y, 0, out returnFrame, out returnCombinedMatrix);
        }

        /// <summary>
        /// Picks object 0 under the live cursor, converted from screen coordinates to hWIND client
        /// coordinates, with no resmult scaling.
        /// </summary>
        public void PickSubObjInfo_FAST2(out Microsoft.DirectX.Direct3D.Frame returnFrame, out Microsoft.DirectX.Matrix returnCombinedMatrix)
        {
            POINT pt = new POINT();
            pt.x = System.Windows.Forms.Cursor.Position.X;
            pt.y = System.Windows.Forms.Cursor.Position.Y;
            System.Drawing.Point clientPoint = new System.Drawing.Point((int)pt.x, (int)pt.y);
            Microsoft.Samples.DirectX.UtilityToolkit.NativeMethods.ScreenToClient(hWIND, ref clientPoint);
            pt.x = clientPoint.X;
            pt.y = clientPoint.Y;
            GetSubObjbyPickInfo_FAST2(pt.x, pt.y, 0, out returnFrame, out returnCombinedMatrix);
        }

        /// <summary>
        /// Divides the client point by resmult before picking, so with resmult 2 a client point
        /// (640, 360) is picked at (320, 180). Returns the subset found.
        /// </summary>
        public int PickSubObjInfo(out Microsoft.DirectX.Direct3D.Frame returnFrame, out Microsoft.DirectX.Matrix returnCombinedMatrix)
        {
            POINT pt = new POINT();
            pt.x = System.Windows.Forms.Cursor.Position.X;
            pt.y = System.Windows.Forms.Cursor.Position.Y;
            System.Drawing.Point clientPoint = new System.Drawing.Point((int)pt.x, (int)pt.y);
            Microsoft.Samples.DirectX.UtilityToolkit.NativeMethods.ScreenToClient(hWIND, ref clientPoint);
            pt.x = clientPoint.X / resmult;
            pt.y = clientPoint.Y / resmult;
            int subset = GetSubObjbyPickInfo(pt.x, pt.y, 0, out returnFrame, out returnCombinedMatrix);
            return subset;
        }

        /// <summary>
        /// Uses the stored clickpos, treated as screen coordinates, instead of the live cursor, so
        /// the result does not depend on where the mouse is when this runs. The rest matches
        /// PickSubObjInfo but ends in GetSubObjbyPickInfoNoCurs.
        /// </summary>
        public int PickSubObjInfoNoCurs(out Microsoft.DirectX.Direct3D.Frame returnFrame, out Microsoft.DirectX.Matrix returnCombinedMatrix)
        {
            POINT pt = new POINT();
            pt.x = clickpos.X;
            pt.y = clickpos.Y;
            System.Drawing.Point clientPoint = new System.Drawing.Point((int)pt.x, (int)pt.y);
            Microsoft.Samples.DirectX.UtilityToolkit.NativeMethods.ScreenToClient(hWIND, ref clientPoint);
            pt.x = clientPoint.X / resmult;
            pt.y = clientPoint.Y / resmult;
            int subset = GetSubObjbyPickInfoNoCurs(pt.x, pt.y, 0, out returnFrame, out returnCombinedMatrix);
            return subset;
        }

        /// <summary>
        /// The pick uses FPcamera.center, which setCameraParameter sets to the view control's
        /// centre; the converted cursor point does not reach GetSubObjbyPick. Returns what
        /// GetSubObjbyPick gives for object 0.
        /// </summary>
        public int PickSubObjOBS()
        {
            POINT pt = new POINT();
            pt.x = System.Windows.Forms.Cursor.Position.X;
            pt.y = System.Windows.Forms.Cursor.Position.Y;
            System.Drawing.Point clientPoint = new System.Drawing.Point((int)pt.x, (int)pt.y);
            Microsoft.Samples.DirectX.UtilityToolkit.NativeMethods.ScreenToClient(hWIND, ref clientPoint);
            pt.x = clientPoint.X;
            pt.y = clientPoint.Y;
            int obj = GetSubObjbyPick(FPcamera.center.X, FPcamera.center.Y, 0);
            return obj;
        }

        /// <summary>
        /// Sphere test between the camera and another transform. The me argument is replaced by the
        /// inverted view matrix, which is the camera's world transform, and each position is the
        /// origin under its matrix. When closer than raggio, half the speed goes to velocitaCeduta
        /// and leaves FPcamera.velocity along the joining line. Otherwise velocitaCeduta is half
        /// the velocity and nothing moves.
        /// </summary>
        public bool checkColl(Microsoft.DirectX.Matrix me, Microsoft.DirectX.Matrix you, string nome,
            out Microsoft.DirectX.Vector3 normaleRimbalzo, out Microsoft.DirectX.Vector3 velocitaCeduta, float raggio)
        {
            velocitaCeduta = FPcamera.velocity * 0.5f;
            me = FPcamera.ViewMatrix;
            me.Invert();
            Microsoft.DirectX.Vector3 mePos = new Microsoft.DirectX.Vector3(0, 0, 0);
            Microsoft.DirectX.Vector3 youPos = new Microsoft.DirectX.Vector3(0, 0, 0);
            mePos.TransformCoordinate(me);
            youPos.TransformCoordinate(you);
            Microsoft.DirectX.Vector3 distanza = youPos - mePos;
            normaleRimbalzo = distanza;
            normaleRimbalzo.Normalize();
            if (System.Math.Abs(distanza.Length()) < raggio)
            {
                // The eye is put exactly raggio from the other position: with raggio 1 and a
                // distance of 0.6, the eye moves 0.4 away.
                FPcamera.setEye(youPos - normaleRimbalzo * raggio);
                velocitaCeduta = normaleRimbalzo * 0.5f * FPcamera.velocity.Length();
                FPcamera.velocity -= normaleRimbalzo * 0.5f * FPcamera.velocity.Length();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests the camera against each other player's peerMatrix with radius 1 and, on contact,
        /// sends that player the handed-over velocity; the local player is skipped by id. myWorld
        /// is passed in, but checkColl replaces it with the camera transform.
        /// </summary>
        public void checkCollisionAvatar()
        {
            Microsoft.DirectX.Vector3 normale;
            Microsoft.DirectX.Vector3 velocitaCeduta;
            foreach (Players player in playerList)
            {
                if (player.playerId != localPlayerId)
                {
                    if (checkColl(myWorld, player.peerMatrix, player.Name, out normale, out velocitaCeduta, 1f))
                    {
                        sendForce(velocitaCeduta, player.playerId);
                    }
                }
            }
        }

        /// <summary>
        /// Gives both cameras a PI / 4 field of view, the back buffer's aspect ratio (800 by 600
        /// gives 1.333), and the shared near and far planes camzStart and camzEnd.
        /// </summary>
        public void setCameraParameter(Microsoft.DirectX.Direct3D.Device device)
        {
            float aspectRatio;
            Microsoft.DirectX.Direct3D.SurfaceDescription surfaceDescription = sampleFramework.BackBufferSurfaceDescription;
            aspectRatio = (float)surfaceDescription.Width / sampleFramework.BackBufferSurfaceDescription.Height;

            FPcamera.SetProjectionParameters((float)System.Math.PI / 4, aspectRatio, camzStart, camzEnd);
            Modelcamera.SetProjectionParameters((float)System.Math.PI / 4, aspectRatio, camzStart, camzEnd);

            if (!sampleFramework.IsWindowed)
            {
                FPcamera.top = 0;
                FPcamera.left = 0;
            }


            // These lines run in both modes and set top, left and center in screen terms from the
            // form position plus the parent's offset. Form Left 100, parent Left 10 and a control
            // 800 wide give center.X = 510.
            FPcamera.top = windowform.Top+ windowform.ctlzWorld2.Parent.Top;
            FPcamera.left = windowform.Left + windowform.ctlzWorld2.Parent.Left;
            FPcamera.center.X =windowform.ctlzWorld2.Width /2+ windowform.Left + windowform.ctlzWorld2.Parent.Left;
            FPcamera.center.Y = windowform.ctlzWorld2.Height /2+ windowform.Top + windowform.ctlzWorld2.Parent.Top;

        }

        #region camera collisions
        /// <summary>
        /// The octree test first casts from centro along Direzione. A hit within raggio is a
        /// collision, and Dist becomes the depth inside it, so raggio 5 and a hit at 3 give 2. A
        /// hit beyond raggio returns false without the second test.
        /// </summary>
        public bool controllaCollisione(Microsoft.DirectX.Vector3 centro, Microsoft.DirectX.Vector3 oldcentro, float raggio, welneTro.Octree myTree,
            out Microsoft.DirectX.Direct3D.IntersectInformation collisionInfo, Microsoft.DirectX.Vector3 Direzione)
        {
            bool result = false;
            collisionInfo = new Microsoft.DirectX.Direct3D.IntersectInformation();
            if (myTree.Intersect(myMesh[0], centro, Direzione, out collisionInfo))
            {
                if (collisionInfo.Dist - raggio < 0)
                {
                    result = true;
                    collisionInfo.Dist = raggio - collisionInfo.Dist;
                }
                return result;
            }
            else
            {
                // With no hit along Direzione, the motion from oldcentro to centro is swept. A hit
                // before centro is a collision, and Dist becomes the overshoot, so a move of 4
                // with a hit at 1.5 gives 2.5.
                Microsoft.DirectX.Vector3 diff = centro - oldcentro;
                Microsoft.DirectX.Vector3 diffN = diff;
                diffN.Normalize();
                if (myTree.Intersect(myMesh[0], oldcentro, diffN, out collisionInfo))
                {
                    if (collisionInfo.Dist - diff.Length() < 0)
                    {
                        result = true;
                        collisionInfo.Dist = diff.Length() - collisionInfo.Dist;

                    }
                    return result;
                }
                return result;
            }
        }
        /// <summary>
        /// Mesh form of the first test alone: oldcentro takes no part, and no hit means no
        /// collision.
        /// </summary>
        public bool controllaCollisione(Microsoft.DirectX.Vector3 centro, Microsoft.DirectX.Vector3 oldcentro, float raggio, Microsoft.DirectX.Direct3D.Mesh mesh,
       out Microsoft.DirectX.Direct3D.IntersectInformation collisionInfo, Microsoft.DirectX.Vector3 Direzione)
        {
            bool result = false;
            collisionInfo = new Microsoft.DirectX.Direct3D.IntersectInformation();
            if (mesh.Intersect(centro, Direzione, out collisionInfo))
            {
                if (collisionInfo.Dist - raggio < 0 )
                {
                    result = true;
                    collisionInfo.Dist = raggio - collisionInfo.Dist;
                }
                return result;
            }
            return result;
        }

        /// <summary>
        /// Sweep test alone: casts from oldcentro toward centro and reports a collision when a face
        /// lies closer than the distance moved, with Dist set to the overshoot. raggio and
        /// Direzione do not affect it.
        /// </summary>
        public bool controllaCollisioneAttr(Microsoft.DirectX.Vector3 centro, Microsoft.DirectX.Vector3 oldcentro, float raggio, Microsoft.DirectX.Direct3D.Mesh mesh,
out Microsoft.DirectX.Direct3D.IntersectInformation collisionInfo, Microsoft.DirectX.Vector3 Direzione)
        {
            
            bool result = false;
            collisionInfo = new Microsoft.DirectX.Direct3D.IntersectInformation();
            Microsoft.DirectX.Vector3 diff = centro - oldcentro;
            Microsoft.DirectX.Vector3 diffN = diff;
            diffN.Normalize();
            if (mesh.Intersect(oldcentro, diffN, out collisionInfo))
            {
                if (collisionInfo.Dist - diff.Length() < 0 )
                {
                    result = true;
                    collisionInfo.Dist = diff.Length() - collisionInfo.Dist;
                }
                return result;
            }
            return result;
        }

        /// <summary>
        /// Runs seven tests against a mesh and returns true if any hits, recording each in
        /// collide[i] and collisionInfo[i]. Slots 0 to 5 cast along up, down, -x, +x, +z and -z,
        /// and slot 6 is the sweep test. risolviCollisioni reads the slots by these indices.
        /// </summary>
        public bool controllaCollisioni(Microsoft.DirectX.Vector3 centro, float raggio, Microsoft.DirectX.Direct3D.Mesh mesh,
             out Microsoft.DirectX.Direct3D.IntersectInformation[] collisionInfo, 
            out bool[] collide)
        {
            int tempIn = 0;
            int tempOut = 0;
            Microsoft.DirectX.Matrix coll;


            // The transform of the frame named collisioni, combined with worldFix, is inverted so
            // that directions and oldPROrig are expressed in the collision mesh's own space, where
            // Mesh.Intersect tests.
            getFrameTransform("collisioni", (dFrame)ar.FrameHierarchy, worldFix, ref tempIn, ref tempOut, out coll);
            coll.Invert();

            bool result = false;

               collide = new bool[7];
               collisionInfo = new Microsoft.DirectX.Direct3D.IntersectInformation[7];

               // TransformNormal ignores translation, so only the directions rotate; oldPROrig
               // uses TransformCoordinate so it also takes the translation.
               Microsoft.DirectX.Vector3 up = new Microsoft.DirectX.Vector3(0, 1, 0); up.TransformNormal(coll);
               Microsoft.DirectX.Vector3 dw = new Microsoft.DirectX.Vector3(0, -1, 0); dw.TransformNormal(coll);
               Microsoft.DirectX.Vector3 ft = new Microsoft.DirectX.Vector3(-1, 0, 0); ft.TransformNormal(coll);
               Microsoft.DirectX.Vector3 bk = new Microsoft.DirectX.Vector3(1, 0, 0); bk.TransformNormal(coll);
               Microsoft.DirectX.Vector3 lf = new Microsoft.DirectX.Vector3(0, 0, 1); lf.TransformNormal(coll);
               Microsoft.DirectX.Vector3 rg = new Microsoft.DirectX.Vector3(0, 0, -1); rg.TransformNormal(coll);
               Microsoft.DirectX.Vector3 olc = oldPROrig;
               olc.TransformCoordinate(coll);

               // Slots 0 to 5 start as no collision with a far distance; each call below replaces
               // its info slot through its out argument.
               for (int i = 0; i < 6; i++)
               {
                   collide[i] = false;
                   collisionInfo[i] = new Microsoft.DirectX.Direct3D.IntersectInformation();
                   collisionInfo[i].Dist = 1000000;
               }

               if (controllaCollisione(centro, olc, raggio, mesh, out collisionInfo[0], up))
               {
                   collide[0] = true;
                   result = true;
               }
               if (controllaCollisione(centro, olc, raggio, mesh, out collisionInfo[1], dw))
               {
                   collide[1] = true;
                   result = true;
               }
               if (controllaCollisione(centro, olc, raggio, mesh, out collisionInfo[2], ft))
               {
                   collide[2] = true;
                   result = true;
               }
               if (controllaCollisione(centro, olc, raggio, mesh, out collisionInfo[3], bk))
               {
                   collide[3] = true;
                   result = true;
               }
               if (controllaCollisione(centro, olc, raggio, mesh, out collisionInfo[4], lf))
               {
                   collide[4] = true;
                   result = true;
               }
               if (controllaCollisione(centro, olc, raggio, mesh, out collisionInfo[5], rg))
               {
                   collide[5] = true;
                   result = true;
               }

               if (controllaCollisioneAttr(centro, olc, raggio, mesh, out collisionInfo[6], getCameraDir()))
               {
                   collide[6] = true;
                   result = true;
               }

               return result;
           }
        /// <summary>
        /// Octree form of the seven tests: the directions and oldPROrig are used as given, with no
        /// collisioni frame transform. Slot 6 is a ray along getCameraDir, handled like the axis
        /// rays, including their sweep fallback.
        /// </summary>
        public bool controllaCollisioni(Microsoft.DirectX.Vector3 centro, float raggio, welneTro.Octree mesh,
                  out Microsoft.DirectX.Direct3D.IntersectInformation[] collisionInfo,
                 out bool[] collide)
        {
            bool result = false;
            collide = new bool[7];
            collisionInfo = new Microsoft.DirectX.Direct3D.IntersectInformation[7];

            Microsoft.DirectX.Vector3 up = new Microsoft.DirectX.Vector3(0, 1, 0);
            Microsoft.DirectX.Vector3 dw = new Microsoft.DirectX.Vector3(0, -1, 0);
            Microsoft.DirectX.Vector3 ft = new Microsoft.DirectX.Vector3(-1, 0, 0);
            Microsoft.DirectX.Vector3 bk = new Microsoft.DirectX.Vector3(1, 0, 0);
            Microsoft.DirectX.Vector3 lf = new Microsoft.DirectX.Vector3(0, 0, 1);
            Microsoft.DirectX.Vector3 rg = new Microsoft.DirectX.Vector3(0, 0, -1);

            for (int i = 0; i < 6; i++)
            {
                collide[i] = false;
            }

            if (controllaCollisione(centro, oldPROrig, raggio, mesh, out collisionInfo[0], up))
            {
                collide[0] = true;
                result = true;
            }
            if (controllaCollisione(centro, oldPROrig, raggio, mesh, out collisionInfo[1], dw))
            {
                collide[1] = true;
                result = true;
            }
            if (controllaCollisione(centro, oldPROrig, raggio, mesh, out collisionInfo[2], ft))
            {
                collide[2] = true;
                result = true;
            }
            if (controllaCollisione(centro, oldPROrig, raggio, mesh, out collisionInfo[3], bk))
            {
                collide[3] = true;
                result = true;
            }
            if (controllaCollisione(centro, oldPROrig, raggio, mesh, out collisionInfo[4], lf))
            {
                collide[4] = true;
                result = true;
            }
            if (controllaCollisione(centro, oldPROrig, raggio, mesh, out collisionInfo[5], rg))
            {
                collide[5] = true;
                result = true;
            }
            if (controllaCollisione(centro, oldPROrig, raggio, mesh, out collisionInfo[6], getCameraDir()))
            {
                collide[6] = true;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Takes the hit point on the face and maps it by the collisioni frame transform, the
        /// forward form of the matrix controllaCollisioni inverts, taking the point back out of the
        /// mesh's space.
        /// </summary>
        public Microsoft.DirectX.Vector3 getPointF(Microsoft.DirectX.Direct3D.Mesh mesh,
            Microsoft.DirectX.Direct3D.IntersectInformation Intersection)
        {
            Microsoft.DirectX.Vector3 point = getPointFromUV(mesh, Intersection);
            Microsoft.DirectX.Matrix coll;
            int a = 0, b = 0;
            getFrameTransform("collisioni", (dFrame)ar.FrameHierarchy, worldFix, ref a, ref b, out coll);

            point.TransformCoordinate(coll);

            return point;

        }
        /// <summary>
        /// Pushes the camera out along the hit face's unit normal by the depth in Dist, so normal
        /// (0, 1, 0) with Dist 2 raises the eye by 2. The new position goes to
        /// FPcamera.annullaMovimentoAttrRifr2.
        /// </summary>
        public void risolviCollisione(Microsoft.DirectX.Vector3 centro, float raggio, Microsoft.DirectX.Direct3D.Mesh mesh,
           Microsoft.DirectX.Direct3D.IntersectInformation collisionInfo)
        {

            Microsoft.DirectX.Vector3 norm = welneTro.Octree.getTriangleNormal(mesh, collisionInfo.FaceIndex);
            norm.Normalize();
            Microsoft.DirectX.Vector3 impostoSpostamento = norm * collisionInfo.Dist;
            Microsoft.DirectX.Vector3 impostaRimbalzo = getPointF(mesh, collisionInfo);


            Microsoft.DirectX.Matrix coll;
            int a = 0, b = 0;
            getFrameTransform("collisioni", (dFrame)ar.FrameHierarchy, worldFix, ref a, ref b, out coll);
            FPcamera.annullaMovimentoAttrRifr2(FPcamera.EyeLocation + impostoSpostamento);
        }

        /// <summary>
        /// The push direction is getCameraDir, mapped by the inverted collisioni transform and
        /// normalised, scaled to length raggio. The push and the hit point from getPointF are then
        /// mapped by the inverted transform again, and their sum goes to
        /// FPcamera.annullaMovimentoAttrRifr3.
        /// </summary>
        public void risolviCollisioneAttr(Microsoft.DirectX.Vector3 centro, float raggio, Microsoft.DirectX.Direct3D.Mesh mesh,
           Microsoft.DirectX.Direct3D.IntersectInformation collisionInfo)
        {

            Microsoft.DirectX.Matrix coll;
            int a = 0, b = 0;
            getFrameTransform("collisioni", (dFrame)ar.FrameHierarchy, worldFix, ref a, ref b, out coll);
            coll.Invert();
            
            Microsoft.DirectX.Vector3 norm = welneTro.Octree.getTriangleNormal(mesh, collisionInfo.FaceIndex);
            norm = getCameraDir();
            norm.TransformNormal(coll);
            norm.Normalize();
            Microsoft.DirectX.Vector3 impostoSpostamento =
                norm * raggio;
            Microsoft.DirectX.Vector3 impostaRimbalzo = getPointF(mesh, collisionInfo);

           
            impostoSpostamento.TransformNormal(coll);
            impostaRimbalzo.TransformCoordinate(coll);
            FPcamera.annullaMovimentoAttrRifr3(impostaRimbalzo + impostoSpostamento);
        }


        /// <summary>
        /// Slot 6 is resolved first, then at most one axis slot: the first one set, in the order
        /// up, down, -x, +x, +z, -z. With collide[1] and collide[3] both set, only slot 1 is used,
        /// and its Dist must be the depth the tests wrote.
        /// </summary>
        public void risolviCollisioni(Microsoft.DirectX.Vector3 centro, float raggio, Microsoft.DirectX.Direct3D.Mesh mesh,
             Microsoft.DirectX.Direct3D.IntersectInformation[] collisionInfo, bool[] collide)
        {
            if (collide[6])
            {
                risolviCollisioneAttr(centro, raggio, mesh, collisionInfo[6]);
            }
            for (int i = 0; i < 6; i++)
            {
                if (collide[i])
                {
                    risolviCollisione(centro, raggio, mesh, collisionInfo[i]);
                    break;
                }
            }

        }

        #endregion


        #region CollisionRelated


        /// <summary>
        /// Runs only once meshcaricate is above zero. Detection uses the octree when present and
        /// myMesh[0] otherwise, with radius 5 around the eye, while resolution always reads normals
        /// and points from myMesh[0]. ccheck runs on every call.
        /// </summary>
        public void CollisionChecking()
        {
            if (meshcaricate > 0)
            {
                Microsoft.DirectX.Direct3D.IntersectInformation[] collisionInfo;
                bool[] collide;
                if (myTree != null)
                {
                    if (controllaCollisioni(
                        FPcamera.EyeLocation, 5f,
                        myTree,
                        out collisionInfo,
                        out collide))
                        risolviCollisioni(FPcamera.EyeLocation, 5f, myMesh[0], collisionInfo, collide);
                }
                else
                {
                    if (controllaCollisioni(
                        FPcamera.EyeLocation, 5f,
                        myMesh[0],
                        out collisionInfo,
                        out collide))
                        risolviCollisioni(FPcamera.EyeLocation, 5f, myMesh[0], collisionInfo, collide);
                }
            }
            ccheck();
        }
        #endregion


        #region chatstuff
        /// <summary>
        /// Sends the frame name and serialized matrix nested as FTRANSF, FNAME and MAT tags.
        /// </summary>
        public void sendFrameMovement(string frameName, Microsoft.DirectX.Matrix trasformazione)
        {
            
                sendmessagetochat("<FTRANSF><FNAME>" + frameName + "</FNAME><MAT>" + serializeMatrix(trasformazione) +
                    "</MAT></FTRANSF>");
           

        }
        #region player movement
 
        /// <summary>
        /// Tells player idAvt to take the serialized velocity as a FORCE message with ID and VEC
        /// tags; checkCollisionAvatar sends it on contact.
        /// </summary>
        public void sendForce(Microsoft.DirectX.Vector3 Velocita, int idAvt)
        {
            sendmessagetochat("<FORCE><ID>" + idAvt.ToString() + "</ID><VEC>" + serializeVector(Velocita) + "</VEC></FORCE>");
        }


        /// <summary>
        /// Sends this client's myWorld matrix in a bare MAT tag.
        /// </summary>
        public void sendMatrix()
        {
            sendmessagetochat("<MAT>" + serializeMatrix(myWorld) + "</MAT>");
        }
        /// <summary>
        /// Sends avatarDialog's avatar id inside AVT_ID and ID tags.
        /// </summary>
        public void sendInfo()
        {
            sendmessagetochat("<AVT_ID><ID>" + avatarDialog.avatar_id + "</ID></AVT_ID>");
        }
        #endregion
        /// <summary>
        /// Stores a new random non-negative value in lastmovid before sending it; each call creates
        /// a new Random.
        /// </summary>
        public void sendMSGID()
        {
            System.Random rnd = new System.Random();
            lastmovid = rnd.Next();

            sendmessagetochat("<MSGID>" + lastmovid.ToString() + "</MSGID>");
        }
        #endregion

        #region 2d visual helper

        /// <summary>
        /// Creates DesktopTexture on first use (800 by 600, one level, X8R8G8B8, managed pool) and
        /// returns a GDI+ Graphics for level 0. The surface and Graphics stay in s_dest and g_dest
        /// until releaseGraphics, so RenderWindowToTexture, which reuses and disposes those fields,
        /// must not run in between.
        /// </summary>
        public System.Drawing.Graphics getGraphics()
        {
            if (DesktopTexture == null)
            {
                DesktopTexture = new Microsoft.DirectX.Direct3D.Texture(sampleFramework.Device, 800, 600, 1, 0, Microsoft.DirectX.Direct3D.Format.X8R8G8B8, Microsoft.DirectX.Direct3D.Pool.Managed);
            }
            s_dest = DesktopTexture.GetSurfaceLevel(0);
            g_dest = s_dest.GetGraphics();
            return g_dest;
        }

        /// <summary>
        /// Undoes getGraphics in reverse order: the Graphics is disposed, then the surface releases
        /// its graphics and is disposed. Without a prior getGraphics, it acts on whatever the
        /// fields last held.
        /// </summary>
        public void releaseGraphics()
        {
            g_dest.Dispose();
            s_dest.ReleaseGraphics();
            s_dest.Dispose();
        }
       
        /// <summary>
        /// Runs getDeskTopTextureO on a background thread named AggBck, so the caller is not
        /// blocked and the thread does not keep the process alive. Nothing starts unless
        /// videovisibile is true.
        /// </summary>
        public void getDesktopTexture()
        {
            System.Threading.Thread DeskTopTHR = new System.Threading.Thread(new System.Threading.ThreadStart(getDeskTopTextureO));
            DeskTopTHR.Name = "AggBck";
            DeskTopTHR.IsBackground = true;
            if(videovisibile)
            DeskTopTHR.Start();
        }

        #endregion

        /// <summary>
        /// Draws the window browse_handle into level 0 of dest_texture, creating an 800 by 600
        /// texture first when it is null; because the parameter is ref, the caller gets the new
        /// texture. The device context is released before the Graphics is disposed, and the surface
        /// releases its graphics before it is disposed.
        /// </summary>
        public void RenderWindowToTexture(ref Microsoft.DirectX.Direct3D.Texture dest_texture, System.IntPtr browse_handle)
        {

            if (dest_texture == null)
            {
                dest_texture = new Microsoft.DirectX.Direct3D.Texture(sampleFramework.Device, 800, 600, 1, 0, Microsoft.DirectX.Direct3D.Format.X8R8G8B8, Microsoft.DirectX.Direct3D.Pool.Managed);
            }
            s_dest = dest_texture.GetSurfaceLevel(0);
            g_dest = s_dest.GetGraphics();
            dc_dest = g_dest.GetHdc();

            System.IntPtr hWnd = browse_handle;
            Microsoft.Samples.DirectX.UtilityToolkit.NativeMethods.WindowMessage msg = Microsoft.Samples.DirectX.UtilityToolkit.NativeMethods.WindowMessage.WM_PRINT;
            // WM_PRINT makes the window draw itself into the texture's device context. The last
            // argument carries the print flags: 20 is PRF_CLIENT | PRF_CHILDREN.
            Microsoft.Samples.DirectX.UtilityToolkit.NativeMethods.SendMessage(
                hWnd,
                msg,
                dc_dest,
                new System.IntPtr(20));

            g_dest.ReleaseHdc(dc_dest);
            g_dest.Dispose();
            s_dest.ReleaseGraphics();
            s_dest.Dispose();

        }

        #region acquisiscitexture
        public void getDeskTopTextureO()
        {
            // The getting flag keeps repeated calls from overlapping: it is checked and set in one
            // step, so only one thread passes. The surface, graphics and hdc are this thread's own,
            // not the fields that getGraphics and RenderWindowToTexture use.
            if (System.Threading.Interlocked.CompareExchange(ref getting, 1, 0) == 0)
            {
                // Nothing is drawn until DesktopTexture exists, which getGraphics creates, but the
                // flag is still cleared below.
                if (DesktopTexture != null)
                {
                    Microsoft.DirectX.Direct3D.Surface s_dest = DesktopTexture.GetSurfaceLevel(0);
                    Graphics g_dest = s_dest.GetGraphics();
                    System.IntPtr dc_dest = g_dest.GetHdc();

                    System.IntPtr hWnd = windowform.getBrowseHandler();
                    Microsoft.Samples.DirectX.UtilityToolkit.NativeMethods.WindowMessage msg = Microsoft.Samples.DirectX.UtilityToolkit.NativeMethods.WindowMessage.WM_PRINT;
                    Microsoft.Samples.DirectX.UtilityToolkit.NativeMethods.SendMessage(
                        hWnd,
                        msg,
                        dc_dest,
                        new System.IntPtr(20));


                    g_dest.ReleaseHdc(dc_dest);
                    g_dest.Dispose();
                    s_dest.ReleaseGraphics();
                    s_dest.Dispose();
                }
                // Clearing the flag lets the next capture through.
                getting = 0;
            }
        }
        #endregion
    }
}
