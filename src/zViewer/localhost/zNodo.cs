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
    public partial class zNodo {
        
        private int idField;
        
        private int ordinaleField;
        
        private zPathList percorsiField;
        
        private float pxField;
        
        private float pyField;
        
        private float pzField;
        
        private float vxField;
        
        private float vyField;
        
        private float vzField;
        
        private int worldIdField;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public int Ordinale {
            get {
                return this.ordinaleField;
            }
            set {
                this.ordinaleField = value;
            }
        }
        
        public zPathList percorsi {
            get {
                return this.percorsiField;
            }
            set {
                this.percorsiField = value;
            }
        }
        
        public float px {
            get {
                return this.pxField;
            }
            set {
                this.pxField = value;
            }
        }
        
        public float py {
            get {
                return this.pyField;
            }
            set {
                this.pyField = value;
            }
        }
        
        public float pz {
            get {
                return this.pzField;
            }
            set {
                this.pzField = value;
            }
        }
        
        public float vx {
            get {
                return this.vxField;
            }
            set {
                this.vxField = value;
            }
        }
        
        public float vy {
            get {
                return this.vyField;
            }
            set {
                this.vyField = value;
            }
        }
        
        public float vz {
            get {
                return this.vzField;
            }
            set {
                this.vzField = value;
            }
        }
        
        public int worldId {
            get {
                return this.worldIdField;
            }
            set {
                this.worldIdField = value;
            }
        }
    }
}
