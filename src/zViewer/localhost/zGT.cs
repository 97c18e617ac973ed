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
    public partial class zGT {
        
        private int idPercorsoField;
        
        private int worldIdField;
        
        private string nomePercorsoField;
        
        private string descrizioneField;
        
        private string iconaField;
        
        private string previewPageField;
        
        private object[] nodiField;
        
        public int IdPercorso {
            get {
                return this.idPercorsoField;
            }
            set {
                this.idPercorsoField = value;
            }
        }
        
        public int WorldId {
            get {
                return this.worldIdField;
            }
            set {
                this.worldIdField = value;
            }
        }
        
        public string NomePercorso {
            get {
                return this.nomePercorsoField;
            }
            set {
                this.nomePercorsoField = value;
            }
        }
        
        public string Descrizione {
            get {
                return this.descrizioneField;
            }
            set {
                this.descrizioneField = value;
            }
        }
        
        public string Icona {
            get {
                return this.iconaField;
            }
            set {
                this.iconaField = value;
            }
        }
        
        public string PreviewPage {
            get {
                return this.previewPageField;
            }
            set {
                this.previewPageField = value;
            }
        }
        
        public object[] Nodi {
            get {
                return this.nodiField;
            }
            set {
                this.nodiField = value;
            }
        }
    }
}
