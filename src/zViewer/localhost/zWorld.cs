namespace zViewer.localhost {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.312")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class zWorld {
        
        private string worldIdField;
        
        private string worldNameField;
        
        private string worldDescriptionField;
        
        private string worldServerField;
        
        private string xNameField;
        
        private string ownerField;
        
        private long owner_idField;
        
        private int ambientField;
        
        private int diffuseField;
        
        private int specularField;
        
        private float specularsharpnessField;
        
        private float cxField;
        
        private float cyField;
        
        private float czField;
        
        private float sxField;
        
        private float syField;
        
        private float szField;
        
        public string worldId {
            get {
                return this.worldIdField;
            }
            set {
                this.worldIdField = value;
            }
        }
        
        public string worldName {
            get {
                return this.worldNameField;
            }
            set {
                this.worldNameField = value;
            }
        }
        
        public string worldDescription {
            get {
                return this.worldDescriptionField;
            }
            set {
                this.worldDescriptionField = value;
            }
        }
        
        public string worldServer {
            get {
                return this.worldServerField;
            }
            set {
                this.worldServerField = value;
            }
        }
        
        public string xName {
            get {
                return this.xNameField;
            }
            set {
                this.xNameField = value;
            }
        }
        
        public string owner {
            get {
                return this.ownerField;
            }
            set {
                this.ownerField = value;
            }
        }
        
        public long owner_id {
            get {
                return this.owner_idField;
            }
            set {
                this.owner_idField = value;
            }
        }
        
        public int ambient {
            get {
                return this.ambientField;
            }
            set {
                this.ambientField = value;
            }
        }
        
        public int diffuse {
            get {
                return this.diffuseField;
            }
            set {
                this.diffuseField = value;
            }
        }
        
        public int specular {
            get {
                return this.specularField;
            }
            set {
                this.specularField = value;
            }
        }
        
        public float specularsharpness {
            get {
                return this.specularsharpnessField;
            }
            set {
                this.specularsharpnessField = value;
            }
        }
        
        public float cx {
            get {
                return this.cxField;
            }
            set {
                this.cxField = value;
            }
        }
        
        public float cy {
            get {
                return this.cyField;
            }
            set {
                this.cyField = value;
            }
        }
        
        public float cz {
            get {
                return this.czField;
            }
            set {
                this.czField = value;
            }
        }
        
        public float sx {
            get {
                return this.sxField;
            }
            set {
                this.sxField = value;
            }
        }
        
        public float sy {
            get {
                return this.syField;
            }
            set {
                this.syField = value;
            }
        }
        
        public float sz {
            get {
                return this.szField;
            }
            set {
                this.szField = value;
            }
        }
    }
}
