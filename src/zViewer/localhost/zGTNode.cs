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
    public partial class zGTNode {
        
        private int idPercorsoField;
        
        private int idField;
        
        private double pxField;
        
        private double pyField;
        
        private double pzField;
        
        private double vxField;
        
        private double vyField;
        
        private double vzField;
        
        private int nextField;
        
        private int prevField;
        
        private string autolinkField;
        
        private string descrizioneField;
        
        private string matrixField;
        
        private bool interrompibileField;
        
        public int IdPercorso {
            get {
                return this.idPercorsoField;
            }
            set {
                this.idPercorsoField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public double px {
            get {
                return this.pxField;
            }
            set {
                this.pxField = value;
            }
        }
        
        public double py {
            get {
                return this.pyField;
            }
            set {
                this.pyField = value;
            }
        }
        
        public double pz {
            get {
                return this.pzField;
            }
            set {
                this.pzField = value;
            }
        }
        
        public double vx {
            get {
                return this.vxField;
            }
            set {
                this.vxField = value;
            }
        }
        
        public double vy {
            get {
                return this.vyField;
            }
            set {
                this.vyField = value;
            }
        }
        
        public double vz {
            get {
                return this.vzField;
            }
            set {
                this.vzField = value;
            }
        }
        
        public int Next {
            get {
                return this.nextField;
            }
            set {
                this.nextField = value;
            }
        }
        
        public int Prev {
            get {
                return this.prevField;
            }
            set {
                this.prevField = value;
            }
        }
        
        public string autolink {
            get {
                return this.autolinkField;
            }
            set {
                this.autolinkField = value;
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
        
        public string Matrix {
            get {
                return this.matrixField;
            }
            set {
                this.matrixField = value;
            }
        }
        
        public bool interrompibile {
            get {
                return this.interrompibileField;
            }
            set {
                this.interrompibileField = value;
            }
        }
    }
}
