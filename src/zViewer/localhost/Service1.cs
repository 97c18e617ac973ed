/*
 * A SOAP client for the world service: each method passes its arguments, in order, to Invoke under
 * the method's own name and casts the first element of the returned array to its result type. The
 * methods that return nothing ignore that array. Worlds, avatars, object data, info points,
 * navigation nodes and guided tours (zGT with their nodes) are read and written through it. The
 * only state is the endpoint Url chosen in the constructor, so a single instance serves every
 * call.
 */
namespace zViewer.localhost {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// The XmlInclude list lets the XML serializer recognise these types when they arrive inside
    /// untyped members such as the collezione and Nodi object arrays, or the object[] that getGT
    /// returns.
    /// </summary>
    [WebServiceBinding(Name="Service1Soap", Namespace="http://tempuri.org/")]
    [XmlInclude(typeof(zAvatar))]
    [XmlInclude(typeof(zObjectInfo))]
    [XmlInclude(typeof(zInfoPoint))]
    [XmlInclude(typeof(zGT))]
    [XmlInclude(typeof(zGTNode))]
    [XmlInclude(typeof(zNodo))]
    [XmlInclude(typeof(zPath))]
    public class Service1 : SoapHttpClientProtocol {

        public Service1() {
            // Reads the endpoint from the application settings under this key. When the key is
            // absent it falls back to the local address.
            Url = System.Configuration.ConfigurationManager.AppSettings["zViewer.localhost.Service1"] ?? "http://localhost:8765/Service1.asmx";
        }

        [SoapDocumentMethod]
        public zAvatarList getAvatarList() {
            // Invoke returns the decoded out values as an object array; index 0 holds the return
            // value, so the cast fails if the service sends another type.
            return (zAvatarList)Invoke("getAvatarList", new object[0])[0];
        }

        [SoapDocumentMethod]
        public zWorld getWorld(int worldId) {
            return (zWorld)Invoke("getWorld", new object[] { worldId })[0];
        }

        [SoapDocumentMethod]
        public zObjectInfoList getObjectDataList(int worldId) {
            return (zObjectInfoList)Invoke("getObjectDataList", new object[] { worldId })[0];
        }

        [SoapDocumentMethod]
        public void DeleteObjectData(int xID, int worldId) {
            Invoke("DeleteObjectData", new object[] { xID, worldId });
        }

        [SoapDocumentMethod]
        public object[] getGT(int worldId) {
            return (object[])Invoke("getGT", new object[] { worldId })[0];
        }

        [SoapDocumentMethod]
        public void newGT(int worldId, string nomePercorso, string descrizione, string icona, string previewPage) {
            Invoke("newGT", new object[] { worldId, nomePercorso, descrizione, icona, previewPage });
        }

        [SoapDocumentMethod]
        public void newGTNode(int idPercorso, string descrizione, string autolink, double px, double py, double pz, double vx, double vy, double vz, string matrix, bool interrompibile, int next, int prev) {
            // The service matches arguments by position and name, so this order and these types
            // must stay as they are: doubles here, whereas UpdateGTNode takes floats with id,
            // autolink and descrizione first.
            Invoke("newGTNode", new object[] { idPercorso, descrizione, autolink, px, py, pz, vx, vy, vz, matrix, interrompibile, next, prev });
        }

        [SoapDocumentMethod]
        public void UpdateGTNode(int id, string autolink, string descrizione, int next, int prev, int idPercorso, string matrix, bool interrompibile, float px, float py, float pz, float vx, float vy, float vz) {
            Invoke("UpdateGTNode", new object[] { id, autolink, descrizione, next, prev, idPercorso, matrix, interrompibile, px, py, pz, vx, vy, vz });
        }

        [SoapDocumentMethod]
        public int InsertNode(int worldId, int ordinale, float px, float py, float pz, float vx, float vy, float vz) {
            // Returns the new node's id as decoded from the response; InsertPath then takes two
            // such ids.
            return (int)Invoke("InsertNode", new object[] { worldId, ordinale, px, py, pz, vx, vy, vz })[0];
        }

        [SoapDocumentMethod]
        public void InsertPath(int a, int b) {
            Invoke("InsertPath", new object[] { a, b });
        }

        [SoapDocumentMethod]
        public zWorld[] getWorldList() {
            return (zWorld[])Invoke("getWorldList", new object[0])[0];
        }

        [SoapDocumentMethod]
        public zNodeList getNodeList(int worldId) {
            return (zNodeList)Invoke("getNodeList", new object[] { worldId })[0];
        }

        [SoapDocumentMethod]
        public zInfoPointList getInfoPointList(int worldId) {
            return (zInfoPointList)Invoke("getInfoPointList", new object[] { worldId })[0];
        }

        [SoapDocumentMethod]
        public int InsertInfoPoint(zInfoPoint info) {
            // Returns the id decoded from the response, which the caller can then use with
            // UpdateInfoPoint.
            return (int)Invoke("InsertInfoPoint", new object[] { info })[0];
        }

        [SoapDocumentMethod]
        public void UpdateInfoPoint(zInfoPoint info) {
            Invoke("UpdateInfoPoint", new object[] { info });
        }

        [SoapDocumentMethod]
        public void InsertObjectData(zObjectInfo info) {
            Invoke("InsertObjectData", new object[] { info });
        }

        [SoapDocumentMethod]
        public void UpdateObjectData(zObjectInfo info) {
            Invoke("UpdateObjectData", new object[] { info });
        }
    }
}
