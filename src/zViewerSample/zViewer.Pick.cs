// Selezione col mouse: raggio dallo schermo, intersezione coi frame della scena o col mesh singolo, subset della faccia.
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;

namespace zViewerSample
{
	public partial class zViewer : IFrameworkCallback, IDeviceCreation
	{
		/// <summary>
		/// punto colpito (nel mondo) dall'ultima Intersezione, null se non ha colpito nulla
		/// </summary>
		private Vector3? puntoPiccato;

		public Vector3 getScreenPickVector(long x, long y)
		{
			return curs.getScreenPickVector(x, y, FPcamera, sampleFramework.BackBufferSurfaceDescription);
		}

		/// <summary>
		/// Raggio nello spazio del mesh singolo (mondo worldFix) dalla direzione v della camera.
		/// </summary>
		public void Screen23DRay(Vector3 v, out Vector3 rayOrigin, out Vector3 rayDirection)
		{
			Matrix m2 = Matrix.Invert(worldFix * FPcamera.ViewMatrix);
			rayDirection = new Vector3(v.X * m2.M11 + v.Y * m2.M21 + v.Z * m2.M31, v.X * m2.M12 + v.Y * m2.M22 + v.Z * m2.M32, v.X * m2.M13 + v.Y * m2.M23 + v.Z * m2.M33);
			rayOrigin = new Vector3(m2.M41, m2.M42, m2.M43);
		}

		/// <summary>
		/// Il mesh singolo objid (se caricato e colpito; frame resta null e currentSubset diventa il subset colpito),
		/// altrimenti il frame della scena colpito più vicino alla camera, con la sua matrice combinata.
		/// </summary>
		public bool Intersezione(Vector3 direction, int objid, Vector3 rayOrigin, Vector3 rayDirection, out IntersectInformation interInfo, out Frame frame, out Matrix combinedMatrix)
		{
			interInfo = new IntersectInformation();
			frame = null;
			combinedMatrix = worldFix;
			puntoPiccato = null;
			if (objid < meshcaricate && myMesh[objid].Intersect(rayOrigin, rayDirection, out interInfo))
			{
				puntoPiccato = Vector3.TransformCoordinate(rayOrigin + rayDirection * interInfo.Dist, worldFix);
				currentSubset = getSubsetFromFace(interInfo.FaceIndex, objid, null);
				return true;
			}
			float distanza = float.MaxValue;
			if (ar != null && ar.FrameHierarchy != null)
				intersecaFrame((dFrame)ar.FrameHierarchy, worldFix, direction, ref distanza, ref interInfo, ref frame, ref combinedMatrix);
			return frame != null;
		}

		private void intersecaFrame(dFrame f, Matrix parent, Vector3 direction, ref float distanza, ref IntersectInformation interInfo, ref Frame frame, ref Matrix combinedMatrix)
		{
			for (; f != null; f = (dFrame)f.FrameSibling)
			{
				Matrix combined = f.TransformationMatrix * parent;
				MeshContainerDerived mc = f.MeshContainer as MeshContainerDerived;
				if (mc != null && mc.MeshData.Mesh != null && !mc.isCollision && !mc.isOmbre)
				{
					Vector3 o, d;
					IntersectInformation info;
					f.Screen23DRay(FPcamera, direction, out o, out d, combined);
					if (mc.MeshData.Mesh.Intersect(o, d, out info))
					{
						Vector3 p = Vector3.TransformCoordinate(o + d * info.Dist, combined);
						float dist = (p - FPcamera.EyeLocation).Length();
						if (dist < distanza)
						{
							distanza = dist;
							interInfo = info;
							frame = f;
							combinedMatrix = combined;
							puntoPiccato = p;
						}
					}
				}
				if (f.FrameFirstChild != null)
					intersecaFrame((dFrame)f.FrameFirstChild, combined, direction, ref distanza, ref interInfo, ref frame, ref combinedMatrix);
			}
		}

		/// <summary>
		/// Subset (AttributeId) del mesh del frame che contiene la faccia, -1 se nessuno.
		/// </summary>
		public int getSubset(int faceIndex, Frame frame)
		{
			return subsetDellaFaccia(frame.MeshContainer.MeshData.Mesh, faceIndex);
		}

		/// <summary>
		/// Come getSubset; senza frame la faccia è del mesh singolo objid.
		/// </summary>
		public int getSubsetFromFace(int faceIndex, int objid, Frame frame)
		{
			if (frame != null)
				return getSubset(faceIndex, frame);
			return objid < meshcaricate ? subsetDellaFaccia(myMesh[objid], faceIndex) : -1;
		}

		private static int subsetDellaFaccia(Mesh mesh, int faceIndex)
		{
			foreach (AttributeRange r in mesh.GetAttributeTable())
				if (faceIndex >= r.FaceStart && faceIndex < r.FaceStart + r.FaceCount)
					return r.AttributeId;
			return -1;
		}

		/// <summary>
		/// Subset colpito al pixel (x, y), -1 se non si colpisce nulla.
		/// </summary>
		public int GetSubObjbyPick(long x, long y, int objid)
		{
			Vector3 v = getScreenPickVector(x, y);
			Vector3 o, d;
			Screen23DRay(v, out o, out d);
			IntersectInformation info;
			Frame f;
			Matrix m;
			return Intersezione(v, objid, o, d, out info, out f, out m) ? getSubsetFromFace(info.FaceIndex, objid, f) : -1;
		}

		/// <summary>
		/// Come GetSubObjbyPickInfoNoCurs, e il cursore 3D va sul punto colpito.
		/// </summary>
		public int GetSubObjbyPickInfo(long x, long y, int objid, out Frame returnFrame, out Matrix returnCombinedMatrix)
		{
			puntoPiccato = null;
			int subset = GetSubObjbyPickInfoNoCurs(x, y, objid, out returnFrame, out returnCombinedMatrix);
			if (puntoPiccato.HasValue && curs != null)
				curs.posizione = puntoPiccato.Value;
			return subset;
		}

		/// <summary>
		/// Solo il frame della scena al pixel (x, y) e la sua matrice combinata.
		/// </summary>
		public void GetSubObjbyPickInfo_FAST(long x, long y, int objid, out Frame returnFrame, out Matrix returnCombinedMatrix)
		{
			IntersectInformation info = new IntersectInformation();
			float distanza = float.MaxValue;
			returnFrame = null;
			returnCombinedMatrix = worldFix;
			if (ar != null && ar.FrameHierarchy != null)
				intersecaFrame((dFrame)ar.FrameHierarchy, worldFix, getScreenPickVector(x, y), ref distanza, ref info, ref returnFrame, ref returnCombinedMatrix);
		}

		/// <summary>
		/// Come GetSubObjbyPickInfo_FAST (sotto il mouse) e infosottoilmouse dice se il frame ha un'informazione.
		/// </summary>
		public void GetSubObjbyPickInfo_FAST2(long x, long y, int objid, out Frame returnFrame, out Matrix returnCombinedMatrix)
		{
			GetSubObjbyPickInfo_FAST(x, y, objid, out returnFrame, out returnCombinedMatrix);
			infosottoilmouse = returnFrame != null && ((dFrame)returnFrame).hasInfo;
		}
	}
}
