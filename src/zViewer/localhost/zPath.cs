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
    public partial class zPath {
        
        private int aField;
        
        private int bField;
        
        private int idPercorsoField;
        
        public int A {
            get {
                return this.aField;
            }
            set {
                this.aField = value;
            }
        }
        
        public int B {
            get {
                return this.bField;
            }
            set {
                this.bField = value;
            }
        }
        
        public int idPercorso {
            get {
                return this.idPercorsoField;
            }
            set {
                this.idPercorsoField = value;
            }
        }
    }
}
