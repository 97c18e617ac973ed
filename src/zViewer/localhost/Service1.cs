namespace zViewer.localhost {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.312")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Service1Soap", Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(zAvatar))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(zObjectInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(zInfoPoint))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(zGT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(zGTNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(zNodo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(zPath))]
    public partial class Service1 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public Service1() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["zViewer.localhost.Service1"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost:8765/Service1.asmx";
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getAvatarList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public zAvatarList getAvatarList() {
            object[] results = this.Invoke("getAvatarList", new object[0]);
            return ((zAvatarList)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getWorld", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public zWorld getWorld(int worldId) {
            object[] results = this.Invoke("getWorld", new object[] {
                        worldId});
            return ((zWorld)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getObjectDataList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public zObjectInfoList getObjectDataList(int worldId) {
            object[] results = this.Invoke("getObjectDataList", new object[] {
                        worldId});
            return ((zObjectInfoList)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteObjectData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteObjectData(int xID, int worldId) {
            this.Invoke("DeleteObjectData", new object[] {
                        xID,
                        worldId});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getGT", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] getGT(int worldId) {
            object[] results = this.Invoke("getGT", new object[] {
                        worldId});
            return ((object[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/newGT", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void newGT(int worldId, string nomePercorso, string descrizione, string icona, string previewPage) {
            this.Invoke("newGT", new object[] {
                        worldId,
                        nomePercorso,
                        descrizione,
                        icona,
                        previewPage});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/newGTNode", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void newGTNode(int idPercorso, string descrizione, string autolink, double px, double py, double pz, double vx, double vy, double vz, string matrix, bool interrompibile, int next, int prev) {
            this.Invoke("newGTNode", new object[] {
                        idPercorso,
                        descrizione,
                        autolink,
                        px,
                        py,
                        pz,
                        vx,
                        vy,
                        vz,
                        matrix,
                        interrompibile,
                        next,
                        prev});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateGTNode", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateGTNode(int id, string autolink, string descrizione, int next, int prev, int idPercorso, string matrix, bool interrompibile, float px, float py, float pz, float vx, float vy, float vz) {
            this.Invoke("UpdateGTNode", new object[] {
                        id,
                        autolink,
                        descrizione,
                        next,
                        prev,
                        idPercorso,
                        matrix,
                        interrompibile,
                        px,
                        py,
                        pz,
                        vx,
                        vy,
                        vz});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/InsertNode", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int InsertNode(int worldId, int ordinale, float px, float py, float pz, float vx, float vy, float vz) {
            object[] results = this.Invoke("InsertNode", new object[] {
                        worldId,
                        ordinale,
                        px,
                        py,
                        pz,
                        vx,
                        vy,
                        vz});
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/InsertPath", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void InsertPath(int a, int b) {
            this.Invoke("InsertPath", new object[] {
                        a,
                        b});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getWorldList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public zWorld[] getWorldList() {
            object[] results = this.Invoke("getWorldList", new object[0]);
            return ((zWorld[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getNodeList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public zNodeList getNodeList(int worldId) {
            object[] results = this.Invoke("getNodeList", new object[] {
                        worldId});
            return ((zNodeList)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getInfoPointList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public zInfoPointList getInfoPointList(int worldId) {
            object[] results = this.Invoke("getInfoPointList", new object[] {
                        worldId});
            return ((zInfoPointList)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/InsertInfoPoint", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int InsertInfoPoint(zInfoPoint info) {
            object[] results = this.Invoke("InsertInfoPoint", new object[] {
                        info});
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateInfoPoint", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateInfoPoint(zInfoPoint info) {
            this.Invoke("UpdateInfoPoint", new object[] {
                        info});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/InsertObjectData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void InsertObjectData(zObjectInfo info) {
            this.Invoke("InsertObjectData", new object[] {
                        info});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateObjectData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateObjectData(zObjectInfo info) {
            this.Invoke("UpdateObjectData", new object[] {
                        info});
        }
    }
}
