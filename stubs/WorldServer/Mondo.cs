// Plain stand-in for the world server: the Service1 web methods over the data kept in memory.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using zViewer.localhost;

namespace WorldServer
{
	[XmlType(Namespace = "http://tempuri.org/"), XmlRoot(Namespace = "http://tempuri.org/")]
	public class Dati
	{
		public List<zWorld> mondi = new List<zWorld>();
		public List<zAvatar> avatar = new List<zAvatar>();
		public List<zObjectInfo> oggetti = new List<zObjectInfo>();
		public List<zInfoPoint> infoPoints = new List<zInfoPoint>();
		public List<zGT> percorsi = new List<zGT>();
		public List<zGTNode> keyframes = new List<zGTNode>();
		public List<zNodo> nodi = new List<zNodo>();
		public List<zPath> archi = new List<zPath>();
	}

	public class Mondo
	{
		Dati d;

		public Mondo(string file)
		{
			using (Stream s = File.OpenRead(file))
				d = (Dati)new XmlSerializer(typeof(Dati)).Deserialize(s);
		}

		public zWorld[] getWorldList() { return d.mondi.ToArray(); }

		public zWorld getWorld(int worldId) { return d.mondi.Find(w => w.worldId == worldId.ToString()) ?? throw new System.ArgumentException("mondo " + worldId + " inesistente"); }

		public zAvatarList getAvatarList() { return new zAvatarList { collezione = d.avatar.ToArray<object>() }; }

		public zObjectInfoList getObjectDataList(int worldId)
		{
			return new zObjectInfoList { collezione = d.oggetti.Where(o => o.worldId == worldId).ToArray<object>() };
		}

		public void DeleteObjectData(int xID, int worldId) { d.oggetti.RemoveAll(o => o.xID == xID && o.worldId == worldId); }

		public void InsertObjectData(zObjectInfo info) { d.oggetti.Add(info); }

		public void UpdateObjectData(zObjectInfo info)
		{
			DeleteObjectData(info.xID, info.worldId);
			d.oggetti.Add(info);
		}

		public zInfoPointList getInfoPointList(int worldId)
		{
			return new zInfoPointList { collezione = d.infoPoints.Where(i => i.worldId == worldId).ToArray<object>() };
		}

		public int InsertInfoPoint(zInfoPoint info)
		{
			info.id = d.infoPoints.Select(i => i.id).DefaultIfEmpty(0).Max() + 1;
			d.infoPoints.Add(info);
			return info.id;
		}

		public void UpdateInfoPoint(zInfoPoint info)
		{
			d.infoPoints.RemoveAll(i => i.id == info.id);
			d.infoPoints.Add(info);
		}

		public object[] getGT(int worldId)
		{
			var l = d.percorsi.Where(p => p.WorldId == worldId).ToArray();
			foreach (zGT p in l)
				p.Nodi = d.keyframes.Where(k => k.IdPercorso == p.IdPercorso).ToArray<object>();
			return l;
		}

		public void newGT(int worldId, string nomePercorso, string descrizione, string icona, string previewPage)
		{
			d.percorsi.Add(new zGT { IdPercorso = d.percorsi.Select(p => p.IdPercorso).DefaultIfEmpty(0).Max() + 1, WorldId = worldId,
				NomePercorso = nomePercorso, Descrizione = descrizione, Icona = icona, PreviewPage = previewPage });
		}

		public void newGTNode(int idPercorso, string descrizione, string autolink, double px, double py, double pz, double vx, double vy, double vz, string matrix, bool interrompibile, int next, int prev)
		{
			d.keyframes.Add(new zGTNode { Id = d.keyframes.Select(n => n.Id).DefaultIfEmpty(0).Max() + 1, IdPercorso = idPercorso, Descrizione = descrizione,
				autolink = autolink, px = px, py = py, pz = pz, vx = vx, vy = vy, vz = vz, Matrix = matrix, interrompibile = interrompibile, Next = next, Prev = prev });
		}

		public void UpdateGTNode(int id, string autolink, string descrizione, int next, int prev, int idPercorso, string matrix, bool interrompibile, float px, float py, float pz, float vx, float vy, float vz)
		{
			zGTNode k = d.keyframes.Find(n => n.Id == id);
			k.autolink = autolink; k.Descrizione = descrizione; k.Next = next; k.Prev = prev; k.IdPercorso = idPercorso;
			k.Matrix = matrix; k.interrompibile = interrompibile;
			k.px = px; k.py = py; k.pz = pz; k.vx = vx; k.vy = vy; k.vz = vz;
		}

		public zNodeList getNodeList(int worldId)
		{
			var l = d.nodi.Where(n => n.worldId == worldId).ToArray();
			foreach (zNodo n in l)
				n.percorsi = new zPathList { collezione = d.archi.Where(a => a.A == n.Id).ToArray<object>() };
			return new zNodeList { collezione = l };
		}

		public int InsertNode(int worldId, int ordinale, float px, float py, float pz, float vx, float vy, float vz)
		{
			zNodo n = new zNodo { Id = d.nodi.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1, worldId = worldId, Ordinale = ordinale,
				px = px, py = py, pz = pz, vx = vx, vy = vy, vz = vz };
			d.nodi.Add(n);
			return n.Id;
		}

		public void InsertPath(int a, int b) { d.archi.Add(new zPath { A = a, B = b }); }
	}
}
