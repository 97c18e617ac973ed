/*
 * Wraps a Direct3D mesh as an object to load, pick, drag and draw. Loading reads the mesh from a
 * local file or the web and fills per-subset textures on a background thread, guarded by
 * locktextures. Picking casts the cursor into a ray in the object's model space, built from
 * posizione and the scalefactor left by the last render call, and maps the hit face to a subset
 * id. trascinaStart records savepoint and posizioneStart; later trascina calls move posizione
 * along the axis of the picked handle subset. Several render paths draw it through fx or
 * fixed-function state, some with billboard text.
 */
using System;
using System.Configuration;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using System.Windows.Forms;

using Microsoft.Samples.DirectX.UtilityToolkit;
using System.IO;
using System.Net;
using System.Threading;


namespace welneTro
{
    /// <summary>
    /// Each instance owns one mesh with its materials and textures, plus the selection and drag
    /// state that the pick and trascina methods share through fields. The two constructors set
    /// different fields: the parameterless one sets the handle subset ids but leaves device and fx
    /// null, while the other stores device and fx and leaves all four handle ids at 0.
    /// </summary>
    public class Oggetto3d
    {
        /// <summary>
        /// Substituted for a subset's diffuse colour when that subset is selectedSubId, in
        /// OnRender, OnRender2 and the two no-FX render paths.
        /// </summary>
        private static readonly ColorValue WhiteColor = new ColorValue(1.0f, 1.0f, 1.0f, 1.0f);
        private static readonly ColorValue YellowColor = new ColorValue(1.0f, 1.0f, 0.0f, 1.0f);
        private static readonly ColorValue RedColor = new ColorValue(1.0f, 0.0f, 0.0f, 1.0f);

        /// <summary>
        /// posizione cosi' come e' disegnato. non modificare a mano
        /// </summary>
        public Vector3 posizionevera = new Vector3(0, 0, 0);


        /// <summary>
        /// prendo la posizione iniziale dell'oggetto per spostarlo rapportandolo alla posizione attuale
        /// </summary>
        public Vector3 posizioneStart = Vector3.Empty;

        /// <summary>
        /// Spin angle for OnRenderW_Info, in units of pi radians: each call adds 0.005, so 400
        /// calls add 2, one full turn.
        /// </summary>
        public float rotazione;

        /// <summary>
        /// Needed by the mesh loaders, the texture thread and every render path; only the
        /// two-argument constructor sets it, so otherwise it must be assigned before loading.
        /// </summary>
        public Microsoft.DirectX.Direct3D.Device device;

        /// <summary>
        /// Effect driven by OnRender, OnRender2, OnRenderW, OnRenderW2 and render through
        /// parameters such as worldViewProjection, worldMatrix, g_MaterialDiffuseColor, n_textures
        /// and g_MeshTexture.
        /// </summary>
        public Effect fx = null;

        /// <summary>
        /// World position of the object. Screen23DRay translates by it to build the pick ray,
        /// trascina adds drag offsets to it, and OnRender, OnRender2, the two no-FX paths and
        /// render place the mesh with it; the OnRenderW paths place the mesh by their World
        /// argument instead.
        /// </summary>
        public Vector3 posizione = new Vector3(0, 0, 0);

        /// <summary>
        /// Null until load or loadMeshfromstream succeeds; every render and pick path dereferences
        /// it without a check, and OnLostDevice disposes it.
        /// </summary>
        public Mesh myMesh = null;

        public bool explore = false;

        public Matrix worldFix = Matrix.Identity;

        /// <summary>
        /// Testo di 3d di label
        /// </summary>
        public GraphicsFont tredifont = null;
        /// <summary>
        /// Text drawn by Render3DText above the mesh in OnRenderW, OnRenderW_NoFX and
        /// OnRenderW_Info whenever tredifont is set.
        /// </summary>
        public string label = "niente";

        /// <summary>
        /// testo secondario
        /// </summary>
        public string testo = "...";

        /// <summary>
        /// Scales testo in OnRenderW_NoFX: its size is the label's size times (visibilitatesto + 1)
        /// / 1000, so the default 10000 gives 10001 / 1000, about 10 times the label.
        /// </summary>
        public int visibilitatesto = 10000;

        /// <summary>
        /// One entry per attribute id, filled by the loader; render loops index it by subset
        /// number, PickSubObj by the picked id, and textureLoad sizes the three texture arrays to
        /// its length.
        /// </summary>
        public ExtendedMaterial[] materials;
        /// <summary>
        /// Adjacency returned by the mesh load and passed to OptimizeInPlace, also for the
        /// re-laid-out clone.
        /// </summary>
        GraphicsStream adj = null;

        /// <summary>
        /// Filled only by the file branch of loadMeshfromstream; load and the stream branch leave
        /// it as it was.
        /// </summary>
        public EffectInstance[] effects;

        /// <summary>
        /// Set on a hit and cleared on a miss by PickSubObj2; OnRenderW_Info reads it to brighten
        /// the emissive colour.
        /// </summary>
        public bool selected = false;

        /// <summary>
        /// Written by each render path and read by Screen23DRay, so a pick uses the scale of the
        /// most recent draw: 0.53 after OnRenderW, eye distance / 5 after OnRender.
        /// </summary>
        float scalefactor;
        /// <summary>
        /// Hit distance along the last pick ray, updated only on a hit.
        /// </summary>
        float distance;
        /// <summary>
        /// Subset id of the current selection, -1 for none; a missed pick keeps the earlier value,
        /// and trascina compares it against the handle ids.
        /// </summary>
        public int selectedSubId = -1;
        /// <summary>
        /// Last pick ray in model space; PickSubObj and PickSubObj2 put the old ray back when the
        /// new one misses.
        /// </summary>
        Vector3 p_Orig;
        Vector3 p_Dir;

        /// <summary>
        /// Subset ids that act as drag handles: picking sub_x, sub_y or sub_z chooses the axis
        /// trascina moves along, and sub_star is drawn translucent by the render paths. The
        /// parameterless constructor sets them to 2, 3, 1 and 0.
        /// </summary>
        public int sub_x;
        public int sub_y;
        public int sub_z;
        public int sub_star;

        /// <summary>
        /// Scratch material reused by the fixed-function render paths; each overwrites it per
        /// subset, so between calls it holds whatever the last draw left.
        /// </summary>
        private Material glbMaterial = new Material();

        /// <summary>
        /// World-view matrix of the last OnRenderW_Info draw, meant to be passed to PickSubObj2 so
        /// its ray is expressed in the frame that drawing used.
        /// </summary>
        public Matrix infoMatrix = Matrix.Identity;


        /// <summary>
        /// Turns a client pixel into a view-space direction with z = 1. The pixel is mapped to
        /// -1..1 and divided by the projection's scale terms. Example: on an 800-pixel-wide buffer
        /// x = 400 gives 2*400/800 - 1 = 0, the centre column, and x = 800 gives 1 / M11. Y is
        /// negated because pixel rows grow downward while view-space Y grows upward.
        /// </summary>
        public Vector3 getScreenPickVector(long x, long y, Camera camera, SurfaceDescription BackBufferSurfaceDescription)
        {
            Vector3 v;
            Matrix matProj = camera.ProjectionMatrix;

            v.X = ((2.0f * x) / BackBufferSurfaceDescription.Width - 1) / matProj.M11;
            v.Y = -((2.0f * y) / BackBufferSurfaceDescription.Height - 1) / matProj.M22;
            v.Z = 1.0f;

            return v;

        }

        public zViewerSample.POINT prevpos;



        /// <summary>
        /// Builds the pick ray in the mesh's own coordinates, where Mesh.Intersect works, by
        /// inverting scale * translation * view, so the ray undoes the camera, then posizione, then
        /// scalefactor. The ray is only as right as scalefactor, which the last render call set.
        /// </summary>
        public void Screen23DRay(Vector3 v, out Vector3 vPickRayOrig, out Vector3 vPickRayDir, Camera camera)
        {
            Matrix m, m2;
            Matrix om = Matrix.Translation(posizione);
            Matrix omt = Matrix.Scaling(scalefactor, scalefactor, scalefactor);

            // DirectX uses row vectors, so this order scales first, then translates to posizione,
            // then applies the camera.
            m = omt * om * camera.ViewMatrix;
            m2 = Matrix.Invert(m);

            // A direction ignores translation, so only the upper 3x3 of the inverse is applied.
            vPickRayDir.X = v.X * m2.M11 + v.Y * m2.M21 + v.Z * m2.M31;
            vPickRayDir.Y = v.X * m2.M12 + v.Y * m2.M22 + v.Z * m2.M32;
            vPickRayDir.Z = v.X * m2.M13 + v.Y * m2.M23 + v.Z * m2.M33;

            // The view-space origin is the eye; the inverse's fourth row is where that point lands
            // in model space, so it is the ray's origin.
            vPickRayOrig.X = m2.M41;
            vPickRayOrig.Y = m2.M42;
            vPickRayOrig.Z = m2.M43;
        }



        /// <summary>
        /// Same ray construction as Screen23DRay, taking the matrix to invert from the caller.
        /// </summary>
        public void Screen23DRay2(Vector3 v, out Vector3 vPickRayOrig, out Vector3 vPickRayDir, Camera camera, Matrix infoMatrix)
        {
            Matrix m, m2;
            Matrix om = Matrix.Translation(posizione);
            Matrix omt = Matrix.Scaling(scalefactor, scalefactor, scalefactor);

            m = omt * om * camera.ViewMatrix;

            // The matrix inverted is the infoMatrix argument; the scale, translation and view
            // product just computed is replaced and does not reach the ray.
            m = infoMatrix;


            m2 = Matrix.Invert(m);

            vPickRayDir.X = v.X * m2.M11 + v.Y * m2.M21 + v.Z * m2.M31;
            vPickRayDir.Y = v.X * m2.M12 + v.Y * m2.M22 + v.Z * m2.M32;
            vPickRayDir.Z = v.X * m2.M13 + v.Y * m2.M23 + v.Z * m2.M33;

            vPickRayOrig.X = m2.M41;
            vPickRayOrig.Y = m2.M42;
            vPickRayOrig.Z = m2.M43;
        }


        /// <summary>
        /// Maps a hit face index to the attribute (subset) id whose face range contains it, or -1
        /// when no range matches. A range includes its first face, FaceStart itself. Example: a
        /// range with FaceStart 10 and FaceCount 5 matches faces 10 to 14.
        /// </summary>
        public int getSubsetFromFace(long FaceIndex)
        {
            int subId = -1;
            AttributeRange[] tr = myMesh.GetAttributeTable();

            foreach (AttributeRange res in tr)
            {

                // The loop does not stop at a match, so if ranges overlapped the last matching one
                // would win.
                if (FaceIndex >= res.FaceStart && FaceIndex < (res.FaceStart + res.FaceCount)) subId = res.AttributeId;

            }
            return subId;

        }




        /// <summary>
        /// Picks a subset of this mesh under pixel (x, y), or -1 when the ray misses it. It stores
        /// the ray in p_Orig and p_Dir and, on a hit, the hit distance. objid is not read.
        /// </summary>
        public int GetSubObjbyPick(long x, long y, int objid, Camera camera, SurfaceDescription BackBufferSurfaceDescription)
        {

            // View-space direction for the pixel, moved into model space by the next call.
            Vector3 scrv = getScreenPickVector(x, y, camera, BackBufferSurfaceDescription);

            Vector3 Orig;
            Vector3 Dir;
            Screen23DRay(scrv, out Orig, out Dir, camera);

            p_Orig = Orig;
            p_Dir = Dir;

            IntersectInformation I;

            // Intersect reports the face closest to the ray origin and its distance along the ray.
            bool colpito = myMesh.Intersect(Orig, Dir, out I);


            // The face index is looked up only when Intersect reports a hit.
            int subid = colpito ? getSubsetFromFace(I.FaceIndex) : -1;



            if (colpito)
            {
                // A miss leaves distance as it was.
                distance = I.Dist;
            }

            return subid;


        }


        /// <summary>
        /// Picks like GetSubObjbyPick, but builds the ray from infoMatrix, so the result matches a
        /// mesh drawn by OnRenderW_Info; objid is not read here either.
        /// </summary>
        public int GetSubObjbyPick2(long x, long y, int objid, Camera camera, SurfaceDescription BackBufferSurfaceDescription, Matrix infoMatrix)
        {
            Vector3 scrv = getScreenPickVector(x, y, camera, BackBufferSurfaceDescription);

            Vector3 Orig;
            Vector3 Dir;

            Screen23DRay2(scrv, out Orig, out Dir, camera, infoMatrix);

            p_Orig = Orig;
            p_Dir = Dir;

            IntersectInformation I;

            bool colpito = myMesh.Intersect(Orig, Dir, out I);

            int subid = colpito ? getSubsetFromFace(I.FaceIndex) : -1;




            if (colpito)
            {
                distance = I.Dist;
            }

            return subid;


        }

        /// <summary>
        /// Written on every trascina call: the z = 0 plane hit, the ray origin and direction, and
        /// the eye minus posizione; nothing in this class reads them back.
        /// </summary>
        public Vector3 dispDist;
        public Vector3 dispVO;
        public Vector3 dispVD;
        public Vector3 dispPos;


        /// <summary>
        /// Reads the screen cursor and converts it into client coordinates of the window hWIND
        /// through ScreenToClient. Unlike PickSubObj it does not divide by
        /// MoltiplicatoreRisoluzione.
        /// </summary>
        public zViewerSample.POINT GetScreen2ClientCursorPosition(IntPtr hWIND)
        {
            zViewerSample.POINT loc = new zViewerSample.POINT();
            loc.x = System.Windows.Forms.Cursor.Position.X;
            loc.y = System.Windows.Forms.Cursor.Position.Y;
            System.Drawing.Point vetDrawPts = new System.Drawing.Point((int)loc.x, (int)loc.y);

            NativeMethods.ScreenToClient(hWIND, ref vetDrawPts);
            loc.x = vetDrawPts.X;
            loc.y = vetDrawPts.Y;
            return loc;

        }

        /// <summary>
        /// dato il punto di schermo in client - ottenere il raggio
        /// </summary>
        public void GetScreen3DRay(zViewerSample.POINT p, Camera camera, SurfaceDescription BackBufferSurfaceDescription, out Vector3 vOrig, out Vector3 vDir)
        {
            Vector3 scrv = getScreenPickVector(p.x, p.y, camera, BackBufferSurfaceDescription);
            // The ray comes out in this object's model space, so it moves with posizione and
            // scalefactor.
            Screen23DRay(scrv, out vOrig, out vDir, camera);
            return;

        }


        /// <summary>
        /// Cursor of the last successful pick; restored when a pick misses.
        /// </summary>
        long old_x = 0;
        long old_y = 0;
        /// <summary>
        /// Written by getStartPos only.
        /// </summary>
        zViewerSample.POINT startX;


        //mesh variables    
        public Texture[] meshTextures = null;
        /// <summary>
        /// When set, OnRenderW_NoFX adds it on stage 1 as a sphere map over textured subsets.
        /// </summary>
        public Texture sphereTexture = null;
        /// <summary>
        /// Per-subset flag set once textureLoad has stored a texture; the render paths need both it
        /// and a non-null meshTextures entry.
        /// </summary>
        public bool[] meshTexturesLoaded = null;
        /// <summary>
        /// Texture filename recorded per slot, empty until that slot is loaded.
        /// </summary>
        private string[] meshTexturesNames = null;

        public bool LEFT_MOUSE_BUTTON_PRESSED = false;
        public bool RIGHT_MOUSE_BUTTON_PRESSED = false;
        public bool MID_MOUSE_BUTTON_PRESSED = false;

        /// <summary>
        /// Hook called by trascina after each change of posizione; it does nothing here, so a
        /// subclass can react to moves.
        /// </summary>
        public virtual void OnPosChange()
        {

        }



        /// <summary>
        /// Client cursor when trascinaStart ran; trascina pins one cursor coordinate to it.
        /// </summary>
        public zViewerSample.POINT savepoint;
        public bool trascinando = false;

        /// <summary>
        /// Moves posizione while a handle subset is dragged. The cursor, with one coordinate pinned
        /// to savepoint, becomes a model-space ray; the X and Y handles read its hit on the z = 0
        /// plane and the Z handle its hit on the x = 0 plane. The hit is masked to the handle's
        /// axis and posizione grows by its difference from posizioneStart, which trascinaStart must
        /// have set with the same selection. Because the ray's frame is translated by posizione,
        /// the hits are relative to the object, not fixed world points. It always returns 0.
        /// </summary>
        public int trascina(IntPtr hWIND, Camera camera, SurfaceDescription BackBufferSurfaceDescription)
        {

            zViewerSample.POINT loc = GetScreen2ClientCursorPosition(hWIND);

            float dimx = 0;
            float dimy = 0;
            float dimz = 0;




            // Each flag is 1 only if the selection equals that handle's id; more than one is set
            // only when handle ids coincide, as with the all-zero ids left by the two-argument
            // constructor.
            if (selectedSubId.Equals(sub_x)) dimx = 1;

            if (selectedSubId.Equals(sub_y)) dimy = 1;

            if (selectedSubId.Equals(sub_z)) dimz = 1;

            if (selectedSubId.Equals(sub_star)) { }

            // Only the sub_y handle follows vertical mouse motion: for it the cursor X is held at
            // the drag start, in every other case the cursor Y is. Example: dragging sub_x from
            // (100, 200) to (150, 260) casts the ray through (150, 200).
            if (dimy == 1)
                loc.x = savepoint.x;

            if (dimy == 0)
                loc.y = savepoint.y;

             


            Vector3 vOrig;
            Vector3 vDir;
            GetScreen3DRay(loc, camera, BackBufferSurfaceDescription, out vOrig, out vDir);

            // Normals of the two drag planes: (0, 0, 1) for z = 0 and (1, 0, 0) for x = 0.
            Vector3 norm2 = new Vector3(0, 0, 1);

            Vector3 norm1x = new Vector3(1, 0, 0);


            Vector3 IntPoint = Vector3.Empty;
            Vector3 IntPoint2 = Vector3.Empty;

            Vector3 posfinale = Vector3.Empty;

            Vector3 posfinalex = Vector3.Empty;

            vDir.Normalize();

            // The z = 0 hit is computed for every handle; trov gates the X component below and the
            // final move.
            bool trov = Octree.RayPlaneIntersect(norm2, 0, vOrig, vDir, ref IntPoint);





            dispDist = IntPoint;

            dispVO = vOrig;

            dispVD = vDir;

            dispPos = camera.EyeLocation - posizione;

            // The X handle takes X and Y from the z = 0 hit; the Y is masked away below.
            if (dimx == 1)
            {
                if (trov)
                {
                    posfinale.X = IntPoint.X;
                    posfinale.Y = IntPoint.Y;
                }

            }

            bool trov2 = false;
            // posfinalex keeps the whole x = 0 hit so its X and Y can stand in when the z = 0
            // plane is missed.
            if (dimz == 1)
            {
                trov2 = Octree.RayPlaneIntersect(norm1x, 0, vOrig, vDir, ref IntPoint2);
                if (trov2)
                {
                    posfinalex = IntPoint2;
                    posfinale.Z = IntPoint2.Z;
                }

            }

            bool trov3 = false;
            // The Y handle repeats the z = 0 intersection and keeps its Y, taking X from it too
            // when trov was false.
            if (dimy == 1)
            {
                trov3 = Octree.RayPlaneIntersect(norm2, 0, vOrig, vDir, ref IntPoint);
                if (trov3)
                {
                    posfinale.Y = IntPoint.Y;
                    if (!trov)
                        posfinale.X = IntPoint.X;
                }

            }


            // With no z = 0 hit, X and Y come from the x = 0 hit, which is still zero unless the Z
            // handle found one.
            if (!trov && !trov3)
            {
                posfinale.X = posfinalex.X;
                posfinale.Y = posfinalex.Y;
            }

            // Multiplying by the 0 or 1 flags keeps only the dragged axis. Example: the X handle
            // with a hit of (2.5, 1.2, 0) gives (2.5, 0, 0).
            Vector3 posSullAsse = posfinale;
            posSullAsse.Z = posSullAsse.Z * dimz;
            posSullAsse.X = posSullAsse.X * dimx;
            posSullAsse.Y = posSullAsse.Y * dimy;

            // With no handle selected the mask is zero and a trascinaStart with the same selection
            // stored zero, so the offset is (0, 0, 0), yet OnPosChange still runs when a plane was
            // hit.
            if ((trov || trov2 || trov3))
            {
                posizione = posizione + (posSullAsse - posizioneStart);
                OnPosChange();

            }

            return 0;

        }



        /// <summary>
        /// Starts a drag: stores the client cursor in savepoint and, in posizioneStart, the start
        /// ray's hit on the selected handle's plane masked to its axis, the reference trascina
        /// subtracts. It must run before trascina with the same selectedSubId, and after a render
        /// has set scalefactor. It always returns 0.
        /// </summary>
        public int trascinaStart(IntPtr hWIND, Camera camera, SurfaceDescription BackBufferSurfaceDescription)
        {
            
            zViewerSample.POINT loc = GetScreen2ClientCursorPosition(hWIND);




            float dimx = 0;
            float dimy = 0;
            float dimz = 0;




            if (selectedSubId.Equals(sub_x)) dimx = 1;

            if (selectedSubId.Equals(sub_y)) dimy = 1;

            if (selectedSubId.Equals(sub_z)) dimz = 1;

            if (selectedSubId.Equals(sub_star)) { }

            savepoint = loc;



            Vector3 vOrig;
            Vector3 vDir;
            GetScreen3DRay(loc, camera, BackBufferSurfaceDescription, out vOrig, out vDir);

            Vector3 norm2 = new Vector3(0, 0, 1);

            Vector3 norm1x = new Vector3(1, 0, 0);

            Vector3 posfinale = Vector3.Empty;

            Vector3 IntPoint = Vector3.Empty;
            Vector3 IntPoint2 = Vector3.Empty ;

            // Each handle zeroes the other components before reading its own; a missed plane
            // leaves that axis at 0.
            if (dimx == 1)
            {
                posfinale.Z = 0;
                posfinale.Y = 0;
                bool trov = Octree.RayPlaneIntersect(norm2, 0, vOrig, vDir, ref IntPoint);
                if (trov)
                {
                    posfinale.X = IntPoint.X;
                }

            }
            // The Z handle reads Z from the x = 0 plane, the same plane trascina uses for it.
            if (dimz == 1)
            {
                posfinale.X = 0;
                posfinale.Y = 0;
                bool trov = Octree.RayPlaneIntersect(norm1x, 0, vOrig, vDir, ref IntPoint2);
                if (trov)
                {
                    posfinale.Z = IntPoint2.Z;
                }

            }
            if (dimy == 1)
            {

                posfinale.X = 0;
                posfinale.Z = 0;
                // The Y start point uses the z = 0 plane, the one trascina reads Y from, so the
                // start and the running hits come from the same plane.
                bool trov = Octree.RayPlaneIntersect(norm2, 0, vOrig, vDir, ref IntPoint);
                if (trov)
                {
                    posfinale.Y = IntPoint.Y;
                }

            }



            Vector3 posSullAsse = posfinale;
            posSullAsse.Z = posSullAsse.Z * dimz;
            posSullAsse.X = posSullAsse.X * dimx;
            posSullAsse.Y = posSullAsse.Y * dimy;



            // Kept until the next trascinaStart; trascina never changes it.
            posizioneStart = posSullAsse;

            return 0;

        }




        /// <summary>
        /// Stores the client-space cursor in startX for the start of a drag; nothing reads
        /// startX.
        /// </summary>
        public void getStartPos(IntPtr hWIND)
        {
            zViewerSample.POINT loc = new zViewerSample.POINT();
            loc.x = System.Windows.Forms.Cursor.Position.X;
            loc.y = System.Windows.Forms.Cursor.Position.Y;
            System.Drawing.Point vetDrawPts = new System.Drawing.Point((int)loc.x, (int)loc.y);

            NativeMethods.ScreenToClient(hWIND, ref vetDrawPts);
            loc.x = vetDrawPts.X;
            loc.y = vetDrawPts.Y;
            startX = loc;
        }


        /// <summary>
        /// Picks a subset under the cursor of window hWIND, dividing client coordinates by
        /// zViewerSample.LoadXF.MoltiplicatoreRisoluzione first. A hit makes the subset the
        /// selection; a miss restores the previous cursor and ray and returns the previous
        /// selectedSubId, so a miss does not clear the selection and -1 comes back only if nothing
        /// was ever picked.
        /// </summary>
        public int PickSubObj(IntPtr hWIND, Camera camera, SurfaceDescription BackBufferSurfaceDescription)
        {

            zViewerSample.POINT loc = new zViewerSample.POINT();
            loc.x = System.Windows.Forms.Cursor.Position.X;
            loc.y = System.Windows.Forms.Cursor.Position.Y;
            System.Drawing.Point vetDrawPts = new System.Drawing.Point((int)loc.x, (int)loc.y);

            NativeMethods.ScreenToClient(hWIND, ref vetDrawPts);
            loc.x = vetDrawPts.X/zViewerSample.LoadXF.MoltiplicatoreRisoluzione;
            loc.y = vetDrawPts.Y/zViewerSample.LoadXF.MoltiplicatoreRisoluzione;



            // Snapshot of the state GetSubObjbyPick overwrites, so a miss can put it back.
            long old_x_s = old_x;
            long old_y_s = old_y;
            Vector3 p_Orig_s = p_Orig;
            Vector3 p_Dir_s = p_Dir;

            old_x = loc.x;
            old_y = loc.y;

            // objid is passed as 0 and not read.
            int subid = GetSubObjbyPick(loc.x, loc.y, 0, camera, BackBufferSurfaceDescription);



            if (subid > -1)
            {

                selectedSubId = subid;
                if (materials[subid].TextureFilename != null)
                {

                }

            }
            else
            {

                old_x = old_x_s;
                old_y = old_y_s;
                p_Orig = p_Orig_s;
                p_Dir = p_Dir_s;
                subid = selectedSubId;


            }

            return subid;


        }


        /// <summary>
        /// Picks like PickSubObj, but without the resolution divide and with a ray built from
        /// infoMatrix, as drawn by OnRenderW_Info. It also sets selected to true on a hit and false
        /// on a miss, while selectedSubId still keeps its last value on a miss.
        /// </summary>
        public int PickSubObj2(IntPtr hWIND, Camera camera, SurfaceDescription BackBufferSurfaceDescription, Matrix infoMatrix)
        {

            zViewerSample.POINT loc = new zViewerSample.POINT();
            loc.x = System.Windows.Forms.Cursor.Position.X;
            loc.y = System.Windows.Forms.Cursor.Position.Y;
            System.Drawing.Point vetDrawPts = new System.Drawing.Point((int)loc.x, (int)loc.y);

            NativeMethods.ScreenToClient(hWIND, ref vetDrawPts);
            loc.x = vetDrawPts.X;
            loc.y = vetDrawPts.Y;



            long old_x_s = old_x;
            long old_y_s = old_y;
            Vector3 p_Orig_s = p_Orig;
            Vector3 p_Dir_s = p_Dir;

            old_x = loc.x;
            old_y = loc.y;

            int subid = GetSubObjbyPick2(loc.x, loc.y, 0, camera, BackBufferSurfaceDescription, infoMatrix);


            if (subid > -1)
            {

                selected= true;
                selectedSubId = subid;
                if (materials[subid].TextureFilename != null)
                {

                }

            }
            else
            {
                selected = false;

                old_x = old_x_s;
                old_y = old_y_s;
                p_Orig = p_Orig_s;
                p_Dir = p_Dir_s;
                subid = selectedSubId;




            }

            return subid;


        }
        /// <summary>
        /// Sets the handle ids: sub_star 0, sub_z 1, sub_x 2, sub_y 3; device and fx stay null.
        /// </summary>
        public Oggetto3d()
        {
            this.selectedSubId = -1;
            this.sub_x = 2;
            this.sub_z = 1;
            this.sub_y = 3;
            this.sub_star = 0;

        }


        /// <summary>
        /// Stores device and effect; selectedSubId is -1 from its initializer, and all four handle
        /// ids stay 0.
        /// </summary>
        public Oggetto3d(Device p_device, Effect ei)
        {
            this.device = p_device;
            this.fx = ei;
        }

        /// <summary>
        /// Copies source to target in chunks of webbuffsize until Read returns 0. Target is flushed
        /// even when a read or write throws, but neither stream is closed or rewound, so callers
        /// seek before reading the copy.
        /// </summary>
        public static void streamCopy(Stream source, Stream target) 
        {
            byte[] buf = new byte[zViewerSample.zViewer.webbuffsize];

            try
            {
                int bytesRead;
                while ((bytesRead = source.Read(buf, 0, buf.Length)) > 0) target.Write(buf, 0, bytesRead);
            }
            finally { target.Flush(); }
        }

        /// <summary>
        /// Loads the mesh on the calling thread, then starts textures on a background thread and
        /// returns at once. Rendering must therefore handle locktextures being true and texture
        /// arrays that are still filling. A failed mesh load starts no texture thread and gives -1.
        /// </summary>
        public int LoadFromWeb(string nomefile)
        {
            
            // loadMeshfromstream returns 0 on success and -1 after showing an error box.
            if (loadMeshfromstream(nomefile) == -1) return -1;

            // textureLoad reads the materials set by the load above, so it may only start after
            // it.
            Thread threadTexture = new Thread(new ThreadStart(textureLoad));
            threadTexture.Start();
                     
            return 1;

        }

       


        /// <summary>
        /// Loads a mesh file only and keeps its original vertex layout, unlike loadMeshfromstream.
        /// Effects go into a local, so the effects field is untouched. Any exception gives -1 with
        /// no message; success gives 0.
        /// </summary>
        public int load(string nomefile)
        {

            try
            {

                EffectInstance[] effects;

                myMesh = Mesh.FromFile(nomefile, MeshFlags.Managed | MeshFlags.Use32Bit, device, out adj, out materials, out effects);

                // Attribute sorting groups faces by subset and builds the attribute table that
                // getSubsetFromFace reads; the vertex-cache order speeds drawing.
                myMesh.OptimizeInPlace(MeshFlags.OptimizeAttributeSort | MeshFlags.OptimizeVertexCache, adj);

                return 0;
            }

            catch
            {
                return -1;

            }
        }





        /// <summary>
        /// Loads a mesh from a local file when one exists at the trimmed path, otherwise from the
        /// web, caching the downloaded bytes to that path when it resolves inside the current
        /// directory. Either way it clones the mesh into a fixed layout of position, normal,
        /// texture coordinates and tangent, optimizes it and makes the clone myMesh. Any failure
        /// shows a message box and returns -1; success returns 0.
        /// </summary>
        public int loadMeshfromstream(string nomefile)
        {
            try
            {
               
              // The trimmed path is used for the file checks and writes, while the web request
              // gets nomefile as passed.
              string fileLoc=nomefile.Trim();

                if (File.Exists(fileLoc))
                {
                    myMesh = Mesh.FromFile(fileLoc, MeshFlags.Managed | MeshFlags.Use32Bit, device, out adj, out materials, out effects);
                }
                else
                {

                    MemoryStream stream = Utility.loadObjectfromWebtoMemoryStream(nomefile);

                    // This overload returns no effects, so the effects field keeps its earlier
                    // value.
                    myMesh = Mesh.FromStream(stream, MeshFlags.Managed | MeshFlags.Use32Bit, device, out adj, out materials);

                    // Caching is skipped for paths leading outside the current directory.
                    if (isInsideFolder(fileLoc, Directory.GetCurrentDirectory()))
                    {
                        // FileMode.Create overwrites an existing file, and WriteTo writes the
                        // whole memory buffer whatever the stream's position.
                        System.IO.FileStream fstream = System.IO.File.Open(fileLoc, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);

                        stream.WriteTo(fstream);

                        fstream.Flush();
                        fstream.Close();
                    }

                }

                // Offsets follow from the element sizes: the Float3 position at 0 takes 12 bytes,
                // the normal 12 to 24, the Float2 texture coordinate 8 bytes to 32, the tangent 12
                // more, 44 bytes per vertex.
                VertexElement[] elements = new VertexElement[]
                            {
                               // Position
                               new VertexElement(0, 0, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0),
                               // Normal
                               new VertexElement(0, 12, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Normal, 0),
                               //Texture mapping
                               new VertexElement(0, 24, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0),
                               // Tangent
                               new VertexElement(0, 32, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Tangent, 0),
                               VertexElement.VertexDeclarationEnd
                            };

                Mesh newmesh = myMesh.Clone(MeshFlags.Managed | MeshFlags.Use32Bit, elements, device);

                // adj from the load is reused for the clone, which has the same faces.
                newmesh.OptimizeInPlace(MeshFlags.OptimizeAttributeSort | MeshFlags.OptimizeVertexCache, adj);
                myMesh = newmesh;

                return 0;
            }
            catch (Exception e)
            {
                // The error is shown to the user and the method still returns normally, so
                // LoadFromWeb sees -1.
                System.Windows.Forms.MessageBox.Show("Errore: Non riesco a caricare la mesh:" + nomefile.ToString()+" \n dettaglio: "+e.Message.ToString());
                return -1;
            }

      }

        /// <summary>
        /// Tells whether path, resolved against baseFolder, lies inside it; the separator added to
        /// the base keeps a sibling folder from matching by prefix. Example: with base C:\app, path
        /// ..\app2\m.x resolves to C:\app2\m.x, which does not start with C:\app\, so it is
        /// outside; sub\m.x gives C:\app\sub\m.x, inside. An absolute path replaces the base in
        /// Combine and is judged as given. The test ignores case.
        /// </summary>
        private static bool isInsideFolder(string path, string baseFolder)
        {
            string baseFull = Path.GetFullPath(baseFolder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(baseFolder, path));
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True until textureLoad has allocated its arrays; the render paths check it before
        /// touching meshTextures, so a mesh drawn before the thread gets there is drawn untextured.
        /// </summary>
        public bool locktextures = true;


        /// <summary>
        /// Return a base texture
        /// If texture already exists return it else return null
        /// </summary>
        /// <param name="textureName"></param>
        /// <returns>Texture</returns>
        private Texture getTexturePointer(string textureName)
        {
            // Only filled slots are compared, so a texture named by several materials is loaded
            // once and shared; during textureLoad those are the slots before the current one.
            for (int i = 0; i < materials.Length; i++)
            {
                if (meshTextures[i] != null)
                {                    
                    if (materials[i].TextureFilename.Equals(textureName))
                    {
                        return meshTextures[i];
                    }
                }
			}

            return null;
		}


        /// <summary>
        /// Runs on the thread LoadFromWeb starts. It allocates meshTextures, meshTexturesLoaded and
        /// meshTexturesNames to the length of materials, lifts locktextures, then fills each slot
        /// whose material names a texture, from files through the sample ResourceCache or by HTTP
        /// download, depending on the web setting. Slots fill one by one while rendering may
        /// already be reading them.
        /// </summary>
        private void textureLoad()
        {

            meshTextures = new Texture[materials.Length];
            meshTexturesLoaded = new bool[materials.Length];
            meshTexturesNames = new string[materials.Length];

            for (int i = 0; i < materials.Length; i++)
            {
                meshTexturesLoaded[i] = false;
                meshTexturesNames[i] = "";
            }
                

            // Lifted only after all three arrays exist with every flag false, so a render that
            // sees it false meets only empty slots, which it skips.
            locktextures = false;
            for (int i = 0; i < materials.Length; i++)
            {

                string nomeTexture = materials[i].TextureFilename;


                if (nomeTexture != null)
                {

                    HttpWebResponse response = null;
                    Stream stream = null;


                    try
                    {

                        bool web;

                        // Any value of the "web" key other than "true", or none, loads from files.
                        if ("true".Equals(System.Configuration.ConfigurationSettings.AppSettings["web"])) web = true;
                        else
                            web = false;

                        if (web == false)
                        {

                            // Reuses a texture already loaded for an earlier material with the
                            // same filename.
                            Texture preVal=getTexturePointer(nomeTexture);

                            //id already loaded we don't need to load it again...
                            if (preVal == null)
                            {
                                // The global ResourceCache loads the file by its name as given;
                                // width and height 0 take the file's size, with one mip level and
                                // box filtering.
                                meshTextures[i] = Microsoft.Samples.DirectX.UtilityToolkit.ResourceCache.GetGlobalInstance().CreateTextureFromFileEx(this.device, nomeTexture, 0, 0, 1, 0, Format.Unknown, Pool.Managed, Filter.Box, Filter.Box, 0);
                                meshTexturesLoaded[i] = true;
                                meshTexturesNames[i] = nomeTexture;
                            }
                            else
                            {
                                meshTextures[i] = preVal;
                                meshTexturesLoaded[i] = true;
                                meshTexturesNames[i] = nomeTexture;
                            }

                        }
                        else
                        {

                             Texture preVal = getTexturePointer(nomeTexture);

                            //id already loaded we don't need to load it again...
                            if (preVal == null)
                            {
                                bool caricata = false;
                                int tentativi = 0;
                                // Each download is tried up to 3 times until TextureLoader
                                // accepts the bytes; a file the server always serves broken leaves
                                // the texture out. An HTTP failure escapes the loop to the outer
                                // catch instead.
                                do
                                {

                                    // The URL is the media base from
                                    // zViewerSample.zViewer.getMediaURL followed by the texture
                                    // name.
                                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(zViewerSample.zViewer.getMediaURL() + nomeTexture);
                                    response = (HttpWebResponse)request.GetResponse();

                                    stream = response.GetResponseStream();


                                    MemoryStream mstream = new MemoryStream();

                                    streamCopy(stream, mstream);
                                    // The copy leaves the position at the end, so it is rewound
                                    // before TextureLoader reads it.
                                    mstream.Seek(0, SeekOrigin.Begin);




                                    // Cleared so a failed attempt leaves no earlier texture in the
                                    // slot.
                                    meshTextures[i] = null;

                                    Texture valore=null;
                                    try
                                    {
                                        valore = TextureLoader.FromStream(this.device, mstream, 0, 0, 1, 0, Format.Unknown, Pool.Managed, Filter.Box, Filter.Box, 0);
                                        caricata = true;
                                    }
                                    catch (Exception)
                                    {
                                        
                                        //webproblem
                                        caricata = false;
                                    }

                                    if (caricata)
                                    {
                                        meshTextures[i] = valore;
                                        meshTexturesLoaded[i] = true;
                                        meshTexturesNames[i] = nomeTexture;
                                        caricata = true;

                                    }
                                    else
                                    {
                                        
                                        meshTextures[i] = null;
                                        
                                        caricata = false;
                                    }

                                    // Each attempt closes its streams before the next request;
                                    // after the third failed attempt ++tentativi reaches 3 and the
                                    // loop ends.
                                    stream.Close();
                                    mstream.Close();
                                    response.Close();
                                } while (caricata == false && ++tentativi < 3);

                            }

                            else
                            {

                                meshTextures[i] = preVal;
                                meshTexturesLoaded[i] = true;
                                meshTexturesNames[i] = nomeTexture;
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        // Whatever the failure, the streams opened are closed.
                        if (stream != null) stream.Close();
                        // The catch covers one material, so the loop moves on to the next texture,
                        // and the slot whose load threw keeps its loaded flag false.
                        if (response != null) response.Close();

                    }
                }
            }

        }

        /// <summary>
        /// Draws every subset with whatever device and effect state the caller has set; it opens no
        /// effect pass itself.
        /// </summary>
        public void render_detail()
        {


            for (int i = 0; i < myMesh.NumberAttributes; i++)
            {
                myMesh.DrawSubset(i);

            }

            return;

        }



        /// <summary>
        /// Disposes the mesh; it must be loaded again before the next render or pick.
        /// </summary>
        public void OnLostDevice()
        {
            myMesh.Dispose();
        }

        /// <summary>
        /// Draws the mesh through fx, placed by World after a 180-degree Y turn and a fixed scale,
        /// and first draws label as billboard text when tredifont is set. Per subset it feeds the
        /// material colours and picks texturing: op1 2 with the texture when its slot is loaded,
        /// otherwise op1 3 and n_textures 0. Any exception ends the call silently.
        /// </summary>
        public void OnRenderW(Matrix World, Matrix view, Matrix proj, Vector3 eye)
        {

            try
            {

                Matrix matView = view;

                Matrix matRot = Matrix.RotationY(Geometry.DegreeToRadian(180));

                Matrix omt = Matrix.Translation(posizione.X, posizione.Y, posizione.Z);

                Vector3 cameraToObjDist = Vector3.Subtract(posizione, eye);

                scalefactor = cameraToObjDist.Length() / 5.0f;


                scalefactor = 0.03f;
                // Only the last assignment reaches the matrix, so the scale is 0.53, the value
                // Screen23DRay then uses.
                scalefactor = 0.53f;

                Matrix mT = Matrix.Scaling(scalefactor, scalefactor, scalefactor);

                // Row-vector order: turn the model, scale it, then apply World.
                Matrix inmMatrix = matRot * mT * World;

                Matrix viewProj = inmMatrix * matView * proj;

                Material glbMaterial_s = Utility.InitMaterial(System.Drawing.Color.Yellow);

                Material nullMaterial = new Material();

                if (tredifont != null)
                {

                    // ------- RENDER 3d'S TEXT -------- 
                    device.Material = glbMaterial_s;

                    // The value 1 makes the first vertex colour the diffuse source for the text.
                    device.SetRenderState(Microsoft.DirectX.Direct3D.RenderStates.DiffuseMaterialSource, 1);

                    device.Transform.View = view;
                    device.Transform.Projection = proj;
               
             
                    // The text scale grows with its distance from the eye, so it keeps about the
                    // same size on screen. Example: 300 units away gives 300 / 150 = 2.
                    Vector3 cameraToObjVec = eye - new Vector3(World.M41, World.M42, World.M43);
                    float cameraToObjDist2 = Vector3.Length(cameraToObjVec);



                    // write text about 150 times smaller than model
                    float txtSizeFactor = cameraToObjDist2 / 150.0f;

                    Matrix tDist = Matrix.Scaling(txtSizeFactor, txtSizeFactor, txtSizeFactor);

                    // reset view matrix (for text orientation)
                    Matrix tMViewInv = Matrix.TransposeMatrix(view);
                    // The view's rotation part is orthonormal, so its transpose undoes the camera
                    // turn and the text faces the viewer. The transpose carries the view
                    // translation into the fourth column, which is cleared here, and the fourth
                    // row becomes the object's position raised 3 units.
                    tMViewInv.M14 = 0.0f;
                    tMViewInv.M24 = 0.0f;
                    tMViewInv.M34 = 0.0f;
                    tMViewInv.M41 = inmMatrix.M41;
                    tMViewInv.M42 = inmMatrix.M42 + 3f;
                    tMViewInv.M43 = inmMatrix.M43;

                    device.Transform.World = tDist * tMViewInv;



                    device.TextureState[0].ColorArgument1 = TextureArgument.TextureColor;
                    device.TextureState[0].ColorArgument2 = TextureArgument.Diffuse;
                    device.TextureState[0].ColorOperation = TextureOperation.Modulate;
                    //  TEXTURE FILTER IS CRUCIAL FOR WEIRD TEXT RESULTS WITHOUT IT
                    device.SamplerState[0].MinFilter = TextureFilter.Linear;
                    device.SamplerState[0].MagFilter = TextureFilter.Linear;


                    // set the render states for using lightin generating the outline
                    device.RenderState.ZBufferEnable = true;
                    device.RenderState.DitherEnable = true;
                    device.RenderState.SpecularEnable = true;
                    device.RenderState.Lighting = true;
                    // white light
                    device.RenderState.Ambient = System.Drawing.Color.FromArgb(unchecked((int)0xffffffff));


                    tredifont.Render3DText(this.label, GraphicsFont.RenderFlags.Centered | GraphicsFont.RenderFlags.TwoSided | GraphicsFont.RenderFlags.Filtered);

                }


                // The mesh's transforms are set back after the text changed the world transform.
                device.Transform.World = inmMatrix;
                device.Transform.View = matView;
                device.Transform.Projection = proj;




                // Material colours are used again, and shaders cleared, before the effect takes
                // over.
                device.SetRenderState(Microsoft.DirectX.Direct3D.RenderStates.DiffuseMaterialSource, 0);

                device.VertexShader = null;
                device.PixelShader = null;


                fx.SetValue("worldViewProjection", viewProj);

                fx.SetValue("worldMatrix", inmMatrix);
                // Normals need the inverse transpose of the world matrix to stay perpendicular to
                // surfaces under scaling.
                fx.SetValue("worldInverseTranspose", Matrix.TransposeMatrix(Matrix.Invert(inmMatrix)));
                int iPass, i;
                // Begin returns the technique's pass count; every pass draws all subsets.
                for (iPass = fx.Begin(FX.None), i = 0; i < iPass; i++)
                {
                    fx.BeginPass(i);


                    for (int p = 0; p < myMesh.NumberAttributes; p++)
                    {

                        fx.SetValue("g_MaterialDiffuseColor", materials[p].Material3D.DiffuseColor);
                        fx.SetValue("g_MaterialAmbientColor", materials[p].Material3D.AmbientColor);
                        nullMaterial = materials[p].Material3D;

                        device.SetRenderState(RenderStates.DiffuseMaterialSource, 0);

                        // The fixed-function material takes both diffuse and ambient from the
                        // file's diffuse colour.
                        nullMaterial.Diffuse = System.Drawing.Color.FromArgb(materials[p].Material3D.DiffuseColor.ToArgb());
                        nullMaterial.Ambient = System.Drawing.Color.FromArgb(materials[p].Material3D.DiffuseColor.ToArgb());
                        device.Material = nullMaterial;

                        // op1 3 is the default; it becomes 2 only for a subset whose texture is
                        // loaded.
                        fx.SetValue("op1", 3);//texturemix


                        if (locktextures == false)
                        {
                            if (meshTextures[p] != null)
                            {
                                if (meshTexturesLoaded[p] == true)
                                {
                                    fx.SetValue("g_MeshTexture", meshTextures[p]);

                                    fx.SetValue("n_textures", 1);



                                    fx.SetValue("op1", 2);//texturemix

                                }
                                else
                                {
                                    fx.SetValue("n_textures", 0);

                                    fx.SetValue("op1", 3);//texturemix                                                                        

                                }
                            }
                            else
                            {
                                fx.SetValue("n_textures", 0);

                                fx.SetValue("op1", 3);//texturemix                             

                            }




                        }
                        else
                        {
                            fx.SetValue("n_textures", 0);

                            fx.SetValue("op1", 3);//texturemix

                        }



                        // Values changed inside a pass reach the device only through
                        // CommitChanges, so it must come before each DrawSubset.
                        fx.CommitChanges();

                        myMesh.DrawSubset(p);

                    }

                    fx.EndPass();
                }


                fx.End();


            }
            catch (Exception)
            {
            }
        }




        /// <summary>
        /// disegna il modello (texture già in memoria) - NO FX - i materiali li imposta comunque
        /// </summary>
        public void OnRenderW_NoFX(Matrix World, Matrix view, Matrix proj, Vector3 eye, System.Drawing.Color color)
        {


            // Fixed-function counterpart of OnRenderW with scale 0.265. Each subset gets its
            // material with ambient copied from diffuse and specular sharpness divided by
            // LightSharpnessDiv, its texture when loaded, and sphereTexture on stage 1 when set;
            // afterwards label and testo are drawn as billboards in color and in green. Any
            // exception ends the call silently.
            try
            {

                Matrix matView = view;

                Matrix matRot = Matrix.RotationY(Geometry.DegreeToRadian(180));

                Matrix omt = Matrix.Translation(posizione.X, posizione.Y, posizione.Z);

                // This scale is what a pick after this render uses.
                scalefactor = 0.265f;
                Matrix mT = Matrix.Scaling(scalefactor, scalefactor, scalefactor);

                Matrix inmMatrix = matRot * mT * World;

                Matrix viewProj = inmMatrix * matView * proj;


                device.Transform.World = inmMatrix;
                device.Transform.View = matView;
                device.Transform.Projection = proj;

                for (int p = 0; p < myMesh.NumberAttributes; p++)
                {
                    
                    glbMaterial = materials[p].Material3D;

                    glbMaterial.Ambient = glbMaterial.Diffuse;
                    glbMaterial.SpecularSharpness = materials[p].Material3D.SpecularSharpness / zViewerSample.LoadXF.LightSharpnessDiv;
                    
                    device.Material = glbMaterial;


                    device.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.Modulate);

                    // Every branch sets both texture stages, so a texture from the previous subset
                    // never carries over to this one.
                    if (locktextures == false)
                    {
                        if (meshTextures[p] != null)
                        {
                            if (meshTexturesLoaded[p] == true)
                            {

                                device.RenderState.DiffuseMaterialSource = ColorSource.Color1;
                                device.RenderState.AmbientMaterialSource = ColorSource.Color1;
                                device.TextureState[0].ColorOperation = TextureOperation.Modulate;


                                device.SetTexture(0, meshTextures[p]);


                                if (sphereTexture != null)
                                {

                                    device.SetTexture(1, sphereTexture);

                                    // Enable cube mapping wrapping

                                    device.SamplerState[1].AddressU = TextureAddress.Wrap;
                                    device.SamplerState[1].AddressV = TextureAddress.Wrap;
                                    device.SamplerState[1].AddressW = TextureAddress.Wrap;

                                    device.TextureState[1].TextureTransform = TextureTransform.Disable;

                                    // this is the adjustment matrix for the texture
                                    Matrix tf = Matrix.Scaling(
                                       0.5f,
                                       0.5f,
                                       1.0f);
                                    // Scaling by 0.5 then moving by 0.5 maps -1..1 to 0..1: -1
                                    // becomes 0, 0 becomes 0.5 and 1 becomes 1.
                                    tf = tf * Matrix.Translation(0.5f, 0.5f, 0);

                                    device.SetTransform(Microsoft.DirectX.Direct3D.TransformType.Texture1, tf);

                                    device.SamplerState[1].MinFilter = TextureFilter.Anisotropic;
                                    device.SamplerState[1].MagFilter = TextureFilter.Anisotropic;
                                    device.SamplerState[1].MipFilter = TextureFilter.Anisotropic;

                                    // sphere map coordinates for the second stage
                                    device.SetTextureStageState(1, TextureStageStates.TextureCoordinateIndex, (int)TextureCoordinateIndex.SphereMap);
                                    // AddSmooth computes a + b - a*b, a softer add: 0.5 and 0.5
                                    // give 0.75 instead of 1.
                                    device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.AddSmooth);
                                }                            


                                else
                                {

                                    device.RenderState.DiffuseMaterialSource = ColorSource.Color1;

                                    device.SetTexture(0, meshTextures[p]);
                                    device.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.Modulate);
                                    device.SetTexture(1, null);
                                    device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);



                                }

                            }
                            else
                            {
                                device.RenderState.DiffuseMaterialSource = ColorSource.Material;
                                device.SetTexture(0, null);
                                device.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);
                                device.SetTexture(1, null);
                                device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);

                            }

                        }
                        else
                        {
                            device.RenderState.DiffuseMaterialSource = ColorSource.Material;
                            device.RenderState.AmbientMaterialSource = ColorSource.Material;
                            device.SetTexture(0, null);
                            device.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);
                            device.SetTexture(1, null);
                            device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);

                        }

                    }
                    else
                    {
                        device.RenderState.DiffuseMaterialSource = ColorSource.Material;
                        device.RenderState.AmbientMaterialSource = ColorSource.Material;
                        device.SetTexture(0, null);
                        device.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);
                        device.SetTexture(1, null);
                        device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);

                    }
                    myMesh.DrawSubset(p);

                }

                if (tredifont != null)
                {



                    // The caller's color is both diffuse and emissive, so the label keeps that
                    // color even where it is unlit.
                    glbMaterial.Diffuse = color;
                    glbMaterial.Emissive = color;
                    device.Material = glbMaterial;

                    device.SetRenderState(Microsoft.DirectX.Direct3D.RenderStates.DiffuseMaterialSource, 1);

                    device.Transform.View = view;
                    device.Transform.Projection = proj;


                    Vector3 cameraToObjVec = eye - new Vector3(World.M41, World.M42, World.M43);
                    float cameraToObjDist2 = Vector3.Length(cameraToObjVec);



                    // write text about 150 times smaller than model
                    float txtSizeFactor = cameraToObjDist2 / 150.0f;

                    Matrix tDist = Matrix.Scaling(txtSizeFactor, txtSizeFactor, txtSizeFactor);

                    float txtSizeFactor2 = (txtSizeFactor * (visibilitatesto + 1)) / 1000;
                    Matrix tDist2 = Matrix.Scaling(txtSizeFactor2, txtSizeFactor2, txtSizeFactor2);
                    // reset view matrix (for text orientation)


                    Matrix tMViewInv = Matrix.TransposeMatrix(view);
                    tMViewInv.M14 = 0.0f;
                    tMViewInv.M24 = 0.0f;
                    tMViewInv.M34 = 0.0f;
                    tMViewInv.M41 = inmMatrix.M41;
                    // The label sits 1 unit above the mesh origin; testo is placed at the origin
                    // and then lowered.
                    tMViewInv.M42 = inmMatrix.M42 + 1.0f;
                    tMViewInv.M43 = inmMatrix.M43;



                    Matrix myMat = tDist * tMViewInv;


                    device.Transform.World = myMat;


                    tredifont.Render3DText(this.label, GraphicsFont.RenderFlags.Centered | GraphicsFont.RenderFlags.TwoSided | GraphicsFont.RenderFlags.Filtered);


                    glbMaterial.Diffuse = System.Drawing.Color.Green;
                    glbMaterial.Emissive = System.Drawing.Color.Green;
                    device.Material = glbMaterial;

                    device.SetRenderState(Microsoft.DirectX.Direct3D.RenderStates.DiffuseMaterialSource, 1);
                    // Row 4 is moved back to the mesh's height before testo is placed.
                    tMViewInv.M42 = inmMatrix.M42;



                    myMat = tDist2 * tMViewInv;


                    // Lowering after the scale multiply moves testo a fixed 0.6 units below the
                    // origin whatever its size.
                    myMat.M42 = myMat.M42 - 0.6f;

                    device.Transform.World = myMat;


                    tredifont.Render3DText(this.testo, GraphicsFont.RenderFlags.Centered | GraphicsFont.RenderFlags.TwoSided | GraphicsFont.RenderFlags.Filtered);




                }
             

                // Restores the mesh transforms so the caller's later draws are not placed by the
                // text's billboard matrix.
                device.Transform.World = inmMatrix;
                device.Transform.View = matView;
                device.Transform.Projection = proj;



            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Feeds fx the matrices and per-subset colours and draws, but calls no Begin or BeginPass
        /// itself. The scale is eye distance / 5, so the object keeps its screen size: 10 units
        /// away gives 2. The first loop draws every subset but sub_star; the second visits subset 0
        /// only, at alpha 0.7 when it is sub_star, as with the parameterless constructor, so the
        /// star is drawn last.
        /// </summary>
        public void OnRender2(Matrix view, Matrix proj, Vector3 eye)
        {
            Matrix matView = view;
            Matrix omt = Matrix.Translation(posizione.X, posizione.Y, posizione.Z);
            Vector3 cameraToObjDist = Vector3.Subtract(posizione, eye);

            scalefactor = cameraToObjDist.Length() / 5.0f;

            Matrix mT = Matrix.Scaling(scalefactor, scalefactor, scalefactor);
            // Row-vector order: scale, then move to posizione.
            Matrix mS = mT * omt;

            Matrix viewProj = mS * matView * proj;


            fx.SetValue("PPS_view_proj_matrix", viewProj);
            fx.SetValue("worldViewProjection", viewProj);
            fx.SetValue("worldMatrix", mS);


            for (int p = 0; p < myMesh.NumberAttributes; p++)
            {

                fx.SetValue("g_MaterialDiffuseColor", materials[p].Material3D.DiffuseColor);
                fx.SetValue("g_MaterialAmbientColor", materials[p].Material3D.AmbientColor);

                // A selected subset overrides the diffuse colour just set.
                if (p.Equals(selectedSubId)) fx.SetValue("g_MaterialDiffuseColor", WhiteColor);


                fx.CommitChanges();

                if (!p.Equals(sub_star))
                    myMesh.DrawSubset(p);
            }

            for (int p = 0; p < 1; p++)
            {

                fx.SetValue("g_MaterialDiffuseColor", materials[p].Material3D.DiffuseColor);
                fx.SetValue("g_MaterialAmbientColor", materials[p].Material3D.AmbientColor);

                if (p.Equals(selectedSubId)) fx.SetValue("g_MaterialDiffuseColor", WhiteColor);


                if (p.Equals(sub_star))
                {
                    ColorValue cv = materials[p].Material3D.DiffuseColor;
                    if (p.Equals(selectedSubId)) cv = WhiteColor;
                    cv.Alpha = 0.7f;
                    fx.SetValue("g_MaterialDiffuseColor", cv);
                }


                fx.CommitChanges();

                myMesh.DrawSubset(p);
            }

        }


        /// <summary>
        /// Draws a spinning mesh placed by World and sized like the label text, at distance / 150,
        /// then the label 3 units above it. It stores the world-view matrix in infoMatrix for
        /// PickSubObj2 and the placed position in posizionevera, and brightens the emissive colour
        /// while selected. Any exception ends the call silently.
        /// </summary>
        public void OnRenderW_Info(Matrix World, Matrix view, Matrix proj, Vector3 eye,System.Drawing.Color color)
        {
            try
            {
                Matrix matView = view;


                rotazione=rotazione+0.005f;
                Matrix matRot = Matrix.RotationY(rotazione * (float)Math.PI);

                Matrix omt = Matrix.Translation(posizione.X, posizione.Y, posizione.Z);

                scalefactor = 0.23f;

                Vector3 cameraToObjVec = new Vector3(eye.X - World.M41, eye.Y - World.M42, eye.Z - World.M43);
                float cameraToObjDist2 = Vector3.Length(cameraToObjVec);



                // write text about 150 times smaller than model
                float txtSizeFactor = cameraToObjDist2 / 150.0f;


                Matrix txtSizeFactorMat = Matrix.Scaling(txtSizeFactor, txtSizeFactor, txtSizeFactor);



                // Rotate, scale to the text size, then apply World; the mesh shrinks and grows
                // with eye distance like its label.
                Matrix md = matRot * txtSizeFactorMat * World;

                Matrix viewProj = md * matView * proj;

                // No projection here: the direction from getScreenPickVector is already in view
                // space, so inverting world-view brings it to model space.
                infoMatrix = md * matView;


                device.Transform.World = md;

                // Fourth row of the world matrix, the point the mesh is drawn at.
                posizionevera = new Vector3(md.M41, md.M42, md.M43);

                device.Transform.View = matView;
                device.Transform.Projection = proj;


                for (int p = 0; p < myMesh.NumberAttributes; p++)
                {

                    glbMaterial = materials[p].Material3D;

                    glbMaterial.SpecularSharpness = materials[p].Material3D.SpecularSharpness / zViewerSample.LoadXF.LightSharpnessDiv;

                    // A bluish emissive glow keeps the mesh visible when unlit; selection raises
                    // it.
                    glbMaterial.Emissive = System.Drawing.Color.FromArgb(100, 100, 255);

                    if (selected)
                    {
                        
                        glbMaterial.Emissive = System.Drawing.Color.FromArgb(200, 200, 255);

                    }
                    
                    device.Material = glbMaterial;


                    // Stage 1 is disabled for every subset so a sphere map set by OnRenderW_NoFX
                    // does not carry over.
                    device.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.Modulate);
                    device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);


                    if (locktextures == false)
                    {



                        if (meshTextures[p] != null)
                        {
                            if (meshTexturesLoaded[p] == true)
                            {
                                device.SetTexture(0, meshTextures[p]);

                                device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);

                            }
                            else
                            {

                                device.SetTexture(0, null); device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);

                            }
                        }
                        else
                        {

                            device.SetTexture(0, null); device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);

                        }




                    }
                    else
                    {

                        device.SetTexture(0, null); device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);

                    }

                    myMesh.DrawSubset(p);

                }

                    if (tredifont != null)
                    {



                        glbMaterial.Ambient = color;
                        // Black diffuse with ambient and emissive in color leaves the text in that
                        // flat color.
                        glbMaterial.Diffuse = System.Drawing.Color.Black;
                        glbMaterial.Emissive = color;
                        device.Material = glbMaterial;

                        device.SetRenderState(Microsoft.DirectX.Direct3D.RenderStates.DiffuseMaterialSource, 1);

                        device.Transform.View = view;
                        device.Transform.Projection = proj;


                        cameraToObjVec = new Vector3(eye.X - World.M41, eye.Y - World.M42, eye.Z - World.M43);
                        cameraToObjDist2 = Vector3.Length(cameraToObjVec);
                        // write text about 150 times smaller than model
                        txtSizeFactor = cameraToObjDist2 / 150.0f;

                        Matrix tDist = Matrix.Scaling(txtSizeFactor, txtSizeFactor, txtSizeFactor);
                        // reset view matrix (for text orientation)
                        Matrix tMViewInv = Matrix.TransposeMatrix(view);
                        tMViewInv.M14 = 0.0f;
                        tMViewInv.M24 = 0.0f;
                        tMViewInv.M34 = 0.0f;
                        tMViewInv.M41 = md.M41;
                        tMViewInv.M42 = md.M42 + 3;
                        tMViewInv.M43 = md.M43;

                        device.Transform.World = tDist * tMViewInv;


                        device.SetTexture(0, null); device.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);
                        // With both stages disabled the text is coloured by the material alone.
                        device.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);

                        tredifont.Render3DText(this.label, GraphicsFont.RenderFlags.Centered | GraphicsFont.RenderFlags.TwoSided | GraphicsFont.RenderFlags.Filtered);

                    }

            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Effect variant of OnRenderW without text and without op1: it sets scale 0.53 after a
        /// 180-degree Y turn under World, feeds per-subset colours and n_textures, and draws,
        /// calling no Begin or BeginPass itself. Any exception ends the call silently.
        /// </summary>
        public void OnRenderW2(Matrix World, Matrix view, Matrix proj, Vector3 eye)
        {

            try
            {

                Matrix matView = view;

                Matrix matRot = Matrix.RotationY(Geometry.DegreeToRadian(180));

                Matrix omt = Matrix.Translation(posizione.X, posizione.Y, posizione.Z);

                Vector3 cameraToObjDist = Vector3.Subtract(posizione, eye);

                scalefactor = cameraToObjDist.Length() / 5.0f;


                scalefactor = 0.03f;
                // The last assignment wins, so the scale is 0.53.
                scalefactor = 0.53f;

                Matrix mT = Matrix.Scaling(scalefactor, scalefactor, scalefactor);

                Matrix inmMatrix = matRot * mT * World;

                Matrix viewProj = inmMatrix * matView * proj;


                fx.SetValue("worldViewProjection", viewProj);
                fx.SetValue("PPS_view_proj_matrix", viewProj);

                fx.SetValue("worldMatrix", inmMatrix);
                                        

                    for (int p = 0; p < myMesh.NumberAttributes; p++)
                    {

                        fx.SetValue("g_MaterialDiffuseColor", materials[p].Material3D.DiffuseColor);
                        fx.SetValue("g_MaterialAmbientColor", materials[p].Material3D.AmbientColor);

                        // n_textures is 1 only when locktextures is false and the slot holds a
                        // loaded texture.
                        if (locktextures == false)
                        {
                            if (meshTextures[p] != null)
                            {
                                if (meshTexturesLoaded[p] == true)
                                {
                                    fx.SetValue("g_MeshTexture", meshTextures[p]);

                                    fx.SetValue("n_textures", 1);

                                }
                                else
                                {
                                    fx.SetValue("n_textures", 0);

                                }
                            }
                            else
                            {
                                fx.SetValue("n_textures", 0);

                            }




                        }
                        else
                        {
                            fx.SetValue("n_textures", 0);

                        }



                        fx.CommitChanges();

                        myMesh.DrawSubset(p);

                    }


            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Draws the mesh with the RenderSceneNoTexture technique, scaled by eye distance / 5 at
        /// posizione. Inside each pass it draws every subset but sub_star, with the selection shown
        /// white, then subset 0 again, at alpha 0.7 when it is sub_star. DoNotSaveState means
        /// device state changed by the effect is not restored at End.
        /// </summary>
        public void OnRender(Matrix view, Matrix proj, Vector3 eye)
        {

            Matrix matView = view;



            fx.Technique = "RenderSceneNoTexture";
            Matrix omt = Matrix.Translation(posizione.X, posizione.Y, posizione.Z);

            Vector3 cameraToObjDist = Vector3.Subtract(posizione, eye);



            scalefactor = cameraToObjDist.Length() / 5.0f;

            Matrix mT = Matrix.Scaling(scalefactor, scalefactor, scalefactor);
            Matrix mS = mT * omt;

            Matrix viewProj = mS * matView * proj;


            fx.SetValue("worldViewProjection", viewProj);


            fx.SetValue("worldMatrix", mS);


            for (int iPass = fx.Begin(FX.DoNotSaveState), i = 0; i < iPass; i++)
            {

                fx.BeginPass(i);


                for (int p = 0; p < myMesh.NumberAttributes; p++)
                {

                    fx.SetValue("g_MaterialDiffuseColor", materials[p].Material3D.DiffuseColor);
                    fx.SetValue("g_MaterialAmbientColor", materials[p].Material3D.AmbientColor);

                    if (p.Equals(selectedSubId)) fx.SetValue("g_MaterialDiffuseColor", WhiteColor);


                    fx.CommitChanges();

                    if (!p.Equals(sub_star))
                        myMesh.DrawSubset(p);
                }
                for (int p = 0; p < 1; p++)
                {

                    fx.SetValue("g_MaterialDiffuseColor", materials[p].Material3D.DiffuseColor);
                    fx.SetValue("g_MaterialAmbientColor", materials[p].Material3D.AmbientColor);

                    if (p.Equals(selectedSubId)) fx.SetValue("g_MaterialDiffuseColor", WhiteColor);


                    if (p.Equals(sub_star))
                    {
                        ColorValue cv = materials[p].Material3D.DiffuseColor;
                        if (p.Equals(selectedSubId)) cv = WhiteColor;
                        // The star handle is drawn last, at 70 percent alpha.
                        cv.Alpha = 0.7f;
                        fx.SetValue("g_MaterialDiffuseColor", cv);
                    }


                    fx.CommitChanges();

                    myMesh.DrawSubset(p);
                }


                fx.EndPass();
            }

            fx.End();


        }



        /// <summary>
        /// Fixed-function draw of the mesh at posizione, scaled by eye distance / 20, so 40 units
        /// away gives 2. Only the world transform is set; view and proj are not read, so the
        /// device's current view and projection apply. Each subset gets its diffuse colour, white
        /// when selected, with texture t bound.
        /// </summary>
        public void OnRender_noFX(Matrix view, Matrix proj, Vector3 eye, Texture t)
        {

            System.Drawing.Color glbPointLightDiffuseColor = System.Drawing.Color.Yellow;


            glbMaterial.Ambient = glbPointLightDiffuseColor;
            glbMaterial.Diffuse = glbPointLightDiffuseColor;


            device.Material = glbMaterial;


            // Stage 0 outputs its second argument rather than a blend of both.
            device.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.SelectArg2);


            Matrix omt = Matrix.Translation(posizione.X, posizione.Y, posizione.Z);

            Vector3 cameraToObjDist = Vector3.Subtract(posizione, eye);





            scalefactor = cameraToObjDist.Length() / 20.0f;



            Matrix mT = Matrix.Scaling(scalefactor, scalefactor, scalefactor);
            Matrix mS = mT * omt;


            device.SetTransform(TransformType.World, mS);


            for (int p = 0; p < myMesh.NumberAttributes; p++)
            {

                glbMaterial = materials[p].Material3D;

                if (p.Equals(selectedSubId)) glbMaterial.DiffuseColor = WhiteColor;


                // Both colours come from DiffuseColor, which already holds white for a selected
                // subset.
                glbMaterial.Ambient = System.Drawing.Color.FromArgb(glbMaterial.DiffuseColor.ToArgb());
                glbMaterial.Diffuse = System.Drawing.Color.FromArgb(glbMaterial.DiffuseColor.ToArgb());

                // Alpha 128 of 255 is about half opacity; sub_star drops to 80, about 31 percent.
                glbMaterial.Diffuse = System.Drawing.Color.FromArgb(128, glbMaterial.Diffuse.R, glbMaterial.Diffuse.G, glbMaterial.Diffuse.B);


                if (p.Equals(sub_star))
                {
                    glbMaterial.Diffuse = System.Drawing.Color.FromArgb(80, glbMaterial.Diffuse);
                }


                device.Material = glbMaterial;

                device.SetTexture(0, t);

                myMesh.DrawSubset(p);

            }

        }


        /// <summary>
        /// Same as OnRender_noFX but with stage 0 disabled, so subsets show material colour only
        /// and no texture is bound.
        /// </summary>
        public void OnRender_noFX_NoTexture(Matrix view, Matrix proj, Vector3 eye)
        {

            System.Drawing.Color glbPointLightDiffuseColor = System.Drawing.Color.Yellow;


            glbMaterial.Ambient = glbPointLightDiffuseColor;
            glbMaterial.Diffuse = glbPointLightDiffuseColor;


            device.Material = glbMaterial;


            device.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.Disable);


            Matrix omt = Matrix.Translation(posizione.X, posizione.Y, posizione.Z);

            Vector3 cameraToObjDist = Vector3.Subtract(posizione, eye);





            scalefactor = cameraToObjDist.Length() / 20.0f;



            Matrix mT = Matrix.Scaling(scalefactor, scalefactor, scalefactor);
            Matrix mS = mT * omt;


            device.SetTransform(TransformType.World, mS);


            for (int p = 0; p < myMesh.NumberAttributes; p++)
            {

                glbMaterial = materials[p].Material3D;

                if (p.Equals(selectedSubId)) glbMaterial.DiffuseColor = WhiteColor;


                glbMaterial.Ambient = System.Drawing.Color.FromArgb(glbMaterial.DiffuseColor.ToArgb());
                glbMaterial.Diffuse = System.Drawing.Color.FromArgb(glbMaterial.DiffuseColor.ToArgb());

                glbMaterial.Diffuse = System.Drawing.Color.FromArgb(128, glbMaterial.Diffuse.R, glbMaterial.Diffuse.G, glbMaterial.Diffuse.B);


                if (p.Equals(sub_star))
                {
                    glbMaterial.Diffuse = System.Drawing.Color.FromArgb(80, glbMaterial.Diffuse);
                }


                device.Material = glbMaterial;

                myMesh.DrawSubset(p);

            }

        }

        /// <summary>
        /// Sets worldMatrix to a plain translation to posizione, without the scale the other paths
        /// use, and draws every subset through render_detail.
        /// </summary>
        public void render()
        {
            fx.SetValue("worldMatrix", Matrix.Translation(posizione.X, posizione.Y, posizione.Z));

            render_detail();

        }
    }
}
