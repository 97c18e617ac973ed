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
    public partial class zInfoPoint {
        
        private int idField;
        
        private int worldIdField;
        
        private string nomeField;
        
        private string descrizioneField;
        
        private string urlAnteprimaField;
        
        private string xNameField;
        
        private float xField;
        
        private float yField;
        
        private float zField;
        
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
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
        
        public string Nome {
            get {
                return this.nomeField;
            }
            set {
                this.nomeField = value;
            }
        }
        
        public string descrizione {
            get {
                return this.descrizioneField;
            }
            set {
                this.descrizioneField = value;
            }
        }
        
        public string urlAnteprima {
            get {
                return this.urlAnteprimaField;
            }
            set {
                this.urlAnteprimaField = value;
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
        
        public float x {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }
        
        public float y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
            }
        }
        
        public float z {
            get {
                return this.zField;
            }
            set {
                this.zField = value;
            }
        }
    }
}
