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
    public partial class zObjectInfo {
        
        private int xIDField;
        
        private int worldIdField;
        
        private string xNameField;
        
        private string titoloField;
        
        private string sottoTitoloField;
        
        private string testoField;
        
        private string textureField;
        
        private string linksField;
        
        public int xID {
            get {
                return this.xIDField;
            }
            set {
                this.xIDField = value;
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
        
        public string xName {
            get {
                return this.xNameField;
            }
            set {
                this.xNameField = value;
            }
        }
        
        public string Titolo {
            get {
                return this.titoloField;
            }
            set {
                this.titoloField = value;
            }
        }
        
        public string SottoTitolo {
            get {
                return this.sottoTitoloField;
            }
            set {
                this.sottoTitoloField = value;
            }
        }
        
        public string Testo {
            get {
                return this.testoField;
            }
            set {
                this.testoField = value;
            }
        }
        
        public string Texture {
            get {
                return this.textureField;
            }
            set {
                this.textureField = value;
            }
        }
        
        public string Links {
            get {
                return this.linksField;
            }
            set {
                this.linksField = value;
            }
        }
    }
}
