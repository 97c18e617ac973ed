/*
 * Converts the web-service types from zViewer.localhost to and from XML. Each SerialEnrich
 * subclass keeps its object in thiss. getValues builds a new one from named elements read with
 * getElem, and saveprops writes its fields back with setElem. List and path classes nest their
 * children as XML strings: they hand each child to a single-item converter through CreateXML and
 * read its thiss back, or call its toXML(false) when saving. zWorldX stands alone; it reads and
 * writes a file on disk itself, saving after every element it sets.
 */
using System;
using zViewer.localhost;
using System.Xml;

namespace zViewerSample{
   public class zInfoPointListX:SerialEnrich
    {
        public zInfoPointList thiss;
        public override void getValues()
        {

            thiss=new zInfoPointList();
            string strt = getElem("collezione");
            XmlDocument docp = new XmlDocument();
            // The collezione element's text is itself an XML document, and its first child node is
            // taken as the list container.
            docp.LoadXml(strt);

            XmlNodeList xnl = docp.ChildNodes;
            // The array length equals the container's child count. For example, three InfoPoint
            // children give a three-slot array, filled in document order by i.
            thiss.collezione = new object[xnl.Item(0).ChildNodes.Count];
            int i = 0;

            foreach (XmlNode xn in xnl.Item(0).ChildNodes)
            {
                zInfoPointX zif = new zInfoPointX();
                // Only the child's inner XML is passed, dropping the InfoPoint wrapper that
                // saveprops writes, so reading accepts exactly what saving produces.
                zif.CreateXML(xn.InnerXml);
                thiss.collezione[i] = zif.thiss;
                i += 1;
            }


        }
        public override void saveprops()
        {
            // pageDoc must exist here because CreateElement is an instance method of XmlDocument.
            if (pageDoc == null)
            {
                pageDoc = new XmlDocument();

            }
            XmlNode lista = pageDoc.CreateElement("collezione");
            for (int i = 0; i < thiss.collezione.Length; i++)
            {
                    zInfoPointX zif=new zInfoPointX();
                    // The cast throws InvalidCastException if collezione holds anything other than
                    // a zInfoPoint.
                    zif.thiss=(global::zViewer.localhost.zInfoPoint)thiss.collezione[i];
                    XmlNode voce= pageDoc.CreateElement("InfoPoint");
                    // Each entry is wrapped in an InfoPoint element, so the stored string is a
                    // collezione element with one InfoPoint child per point.
                    voce.InnerXml = zif.toXML(false);
                    lista.AppendChild(voce);
             }
            setElem("collezione", lista.OuterXml);
        }    

    }

   /// <summary>
   /// Uses the same layout as zInfoPointListX, with ObjectInfo wrappers and zObjectInfoX converting
   /// each entry.
   /// </summary>
   public class zObjectInfoListX:SerialEnrich
   {
      public zObjectInfoList thiss;
      public override void getValues()
      {

         thiss=new zObjectInfoList();
         string strt = getElem("collezione");
         XmlDocument docp = new XmlDocument();
         docp.LoadXml(strt);

         XmlNodeList xnl = docp.ChildNodes;
         thiss.collezione = new object[xnl.Item(0).ChildNodes.Count];
         int i = 0;

         foreach (XmlNode xn in xnl.Item(0).ChildNodes)
         {
            zObjectInfoX zif = new zObjectInfoX();
            zif.CreateXML(xn.InnerXml);
            thiss.collezione[i] = zif.thiss;
            i += 1;
         }


      }
      public override void saveprops()
      {
         if (pageDoc == null)
         {
            pageDoc = new XmlDocument();

         }
         XmlNode lista = pageDoc.CreateElement("collezione");
         for (int i = 0; i < thiss.collezione.Length; i++)
         {
            zObjectInfoX zif=new zObjectInfoX();
            zif.thiss=(global::zViewer.localhost.zObjectInfo)thiss.collezione[i];
            XmlNode voce= pageDoc.CreateElement("ObjectInfo");
            voce.InnerXml = zif.toXML(false);
            lista.AppendChild(voce);
         }
         setElem("collezione", lista.OuterXml);
      }    

   }

   public class zObjectInfoX:SerialEnrich {
      public zObjectInfo thiss;
      public override void getValues()
      {
         thiss=new zObjectInfo();
         // Reloads pageDoc from its first child alone, so any sibling nodes after it are dropped
         // before the fields are read.
         pageDoc.LoadXml(pageDoc.FirstChild.OuterXml);
         thiss.Links = getElem("Links");
         thiss.SottoTitolo = getElem("SottoTitolo");
         thiss.Testo = getElem("Testo");
         thiss.Texture = getElem("Texture");
         thiss.Titolo = getElem("Titolo");
         // int.Parse throws FormatException if the element text is not an integer, which aborts
         // getValues with thiss only partly filled.
         thiss.worldId = int.Parse(getElem("worldId"));
         thiss.xID = int.Parse(getElem("xID"));
         thiss.xName = getElem("xName");
      }
      public override void saveprops()
      {
         // Unlike zInfoPointX.saveprops, this method does not create pageDoc before setting
         // elements.
         setElem("Links",thiss.Links);
         setElem("SottoTitolo",thiss.SottoTitolo);
         setElem("Testo",thiss.Testo);
         setElem("Texture",thiss.Texture);
         setElem("Titolo",thiss.Titolo);
         setElem("worldId",thiss.worldId.ToString());
         setElem("xID",thiss.xID.ToString());
         setElem("xName",thiss.xName);
      }
   }
   public class zInfoPointX : SerialEnrich
    {
       public zInfoPoint thiss;

        public override void getValues(){
             thiss=new zInfoPoint();
            thiss.descrizione = getElem("descrizione");
            thiss.id=int.Parse(getElem("id"));
            // Element names differ from property names here: nome for Nome, anteprima for
            // urlAnteprima and worldid for worldId. saveprops must use the same names.
            thiss.Nome = getElem("nome");
            thiss.urlAnteprima = getElem("anteprima");
            thiss.worldId=int.Parse(getElem("worldid"));
            // float.Parse and the ToString calls in saveprops both use the current culture. A
            // value written as "1,5" under a comma-decimal culture reads back only under a culture
            // that accepts that format.
            thiss.x=float.Parse(getElem("x"));
            thiss.y=float.Parse(getElem("y"));
            thiss.z=float.Parse(getElem("z"));
            thiss.xName = getElem("xName");
        }
        public override void saveprops() {
            if (pageDoc == null)
            {
                pageDoc = new XmlDocument();
            }
            setElem("descrizione",thiss.descrizione);
            setElem("id",thiss.id.ToString());
            setElem("nome",thiss.Nome);
            setElem("anteprima",thiss.urlAnteprima);
            setElem("worldid",thiss.worldId.ToString());
            setElem("x",thiss.x.ToString());
            setElem("y",thiss.y.ToString());
            setElem("z",thiss.z.ToString());
            setElem("xName",thiss.xName.ToString());
        }
   }

   public class zPathX : SerialEnrich
    {
       public zPath thiss;

        public override void getValues(){
             thiss=new zPath();
            // All three fields are parsed as int, so none of the A, B or idpercorso elements may
            // hold non-numeric text.
            thiss.A=int.Parse(   getElem("A")   );
            thiss.B=int.Parse(   getElem("B")   );
            thiss.idPercorso=int.Parse(   getElem("idpercorso")   );
        }
        public override void saveprops() {
            setElem("A",thiss.A.ToString());
            setElem("B",thiss.B.ToString());
            setElem("idpercorso",thiss.idPercorso.ToString());
        }
   }

   public class zPathListX : SerialEnrich
    {
       public zPathList thiss;
        public override void getValues()
        {
             thiss=new zPathList();
            XmlDocument docm= new XmlDocument();
            docm.LoadXml(getElem("collezione"));
            // Unlike zInfoPointListX, the children come from DocumentElement, and each child's
            // whole OuterXml, wrapper included, is passed to zPathX. For example, two path
            // elements fill a two-slot array in document order.
            XmlNodeList xnl = docm.DocumentElement.ChildNodes;
            int i=0;
            thiss.collezione=new object[xnl.Count];
            foreach (XmlNode xn in xnl){
                zPathX pathx=new zPathX();
                pathx.CreateXML(xn.OuterXml);
                thiss.collezione[i]=pathx.thiss;
                i++;
            }
        }
        public override void saveprops()
        {
            XmlDocument docm = new XmlDocument();
            // A fresh document with a collezione root collects the entries, independent of
            // pageDoc.
            docm.AppendChild(docm.CreateElement("collezione"));
            docm.DocumentElement.InnerXml = "";
            for (int i = 0; i < thiss.collezione.Length; i++)
            {
                zPathX pathx = new zPathX();
                pathx.thiss = (global::zViewer.localhost.zPath)thiss.collezione[i];
                // Each += reparses the root's content. The result is the toXML output of every
                // path, concatenated in array order.
                docm.DocumentElement.InnerXml +=  pathx.toXML(false);
            }
            setElem("collezione", docm.DocumentElement.OuterXml);            
        }
   }

    public class zNodoX:SerialEnrich {
        public zNodo thiss;

        public override void getValues() {
            thiss=new zNodo();
            thiss.Id=int.Parse(getElem("id"));
            thiss.Ordinale=int.Parse(getElem("ordinale"));

            // The percorsi element holds a serialized zPathListX, so a node's path list
            // round-trips through the nested converter that saveprops also uses.
            zPathListX z=new zPathListX();
              z.CreateXML(getElem("percorsi"));
            thiss.percorsi=z.thiss;
            thiss.px=float.Parse(getElem("px"));
            thiss.py=float.Parse(getElem("py"));
            thiss.pz=float.Parse(getElem("pz"));
            thiss.vx=float.Parse(getElem("vx"));
            thiss.vy=float.Parse(getElem("vy")); 
            thiss.vz=float.Parse(getElem("vz"));
            thiss.worldId=int.Parse(getElem("worldid"));
        }
        public override void saveprops() {
            setElem("id",thiss.Id.ToString());
            setElem("ordinale",thiss.Ordinale.ToString());

            zPathListX z=new zPathListX();
              z.thiss=thiss.percorsi;
            // Writes the nested list as a string. The element order differs from getValues, which
            // reads each field by name.
            setElem("percorsi",z.toXML(false));
            setElem("worldid",thiss.worldId.ToString());
            setElem("vz",thiss.vz.ToString());
            setElem("vy",thiss.vy.ToString());
            setElem("vx",thiss.vx.ToString());
            setElem("pz",thiss.pz.ToString());
            setElem("py",thiss.py.ToString());
            setElem("px",thiss.px.ToString());
         }

    }

   public class zNodeListX
   {
   }


    public class zGTX : SerialEnrich
    {
        public zGT thiss;

        public override void getValues() {
             thiss=new zGT();
             thiss.Descrizione=getElem("descrizione");
             thiss.Icona=getElem("icona");
             thiss.IdPercorso=int.Parse(getElem("idpercorso"));

             // The nodi element contains its own document whose root children are individual
             // zGTNode entries, each passed whole to zGTNodeX.
             XmlDocument docn=new XmlDocument();
             docn.LoadXml(getElem("nodi"));
             XmlNodeList xnl= docn.DocumentElement.ChildNodes;
             int i=0;
             thiss.Nodi=new object[xnl.Count];
             foreach (XmlNode x in xnl)
             {
                 zGTNodeX gtx=new zGTNodeX();
                 gtx.CreateXML(x.OuterXml);
                 thiss.Nodi[i]=gtx.thiss;
                 i++;                 
             }
             thiss.NomePercorso=getElem("nomepercorso");
             thiss.PreviewPage=getElem("previewpage");
             thiss.WorldId=int.Parse(getElem("worldid"));
        }
        public override void saveprops()
        {
            setElem("idpercorso",thiss.IdPercorso.ToString());
            setElem("icona",thiss.Icona);
            setElem("descrizione",thiss.Descrizione);

            XmlDocument docn=new XmlDocument();
            docn.AppendChild(docn.CreateElement("nodi"));
            docn.DocumentElement.InnerXml = "";
            for (int i = 0; i < thiss.Nodi.Length;i++)
            {
                zGTNodeX gtx=new zGTNodeX();
                gtx.thiss=(zGTNode) thiss.Nodi[i];
                // Uses the same concatenation pattern as zPathListX.saveprops, producing a nodi
                // root with one fragment per node.
                docn.DocumentElement.InnerXml += gtx.toXML(false);
            }
            setElem("nodi",docn.DocumentElement.OuterXml);
            setElem("nomepercorso",thiss.NomePercorso);
            setElem("previewpage",thiss.PreviewPage);
            setElem("worldid",thiss.WorldId.ToString());
        }



    }

   public class zGTNodeX : SerialEnrich
    {
         public zGTNode thiss;
        public override void getValues()
        {
            thiss=new zGTNode();
            thiss.autolink=getElem("autolink");
            thiss.Descrizione=getElem("Descrizione");
            thiss.Id=int.Parse(getElem("Id"));
            thiss.IdPercorso=int.Parse(getElem("IdPercorso"));
            // bool.Parse accepts the "True" or "False" text that bool.ToString writes in
            // saveprops, regardless of case.
            thiss.interrompibile=bool.Parse(getElem("interrompibile"));
            thiss.Matrix=getElem("Matrix");
            thiss.Next=int.Parse(getElem("Next"));
            thiss.Prev=int.Parse(getElem("Prev"));
            // Coordinates here are double, unlike the float fields of zNodoX, and they follow the
            // same current-culture rule as zInfoPointX.
            thiss.px=double.Parse(getElem("px"));
            thiss.py=double.Parse(getElem("py"));
            thiss.pz=double.Parse(getElem("pz"));
            thiss.vx=double.Parse(getElem("vx"));
            thiss.vy=double.Parse(getElem("vy"));
            thiss.vz=double.Parse(getElem("vz"));
        }
        public override void saveprops()
        {            
            setElem("autolink",thiss.autolink);
            setElem("Descrizione",thiss.Descrizione);
            setElem("Id",thiss.Id.ToString());
            setElem("IdPercorso",thiss.IdPercorso.ToString());
            setElem("interrompibile",thiss.interrompibile.ToString());
            setElem("Matrix",thiss.Matrix);
            setElem("Next",thiss.Next.ToString());
            setElem("Prev",thiss.Prev.ToString());
            setElem("px",thiss.px.ToString());
            setElem("py",thiss.py.ToString());
            setElem("pz",thiss.pz.ToString());
            setElem("vx",thiss.vx.ToString());
            setElem("vy",thiss.vy.ToString());
            setElem("vz",thiss.vz.ToString());
        }

    }

   /// <summary>
   /// Keeps a zWorld in sync with the XML file named by xmlname, reading and writing it directly
   /// through pageDoc rather than through SerialEnrich.
   /// </summary>
   public class zWorldX
   {
      public bool edit;
      public zWorld thiss;
      public string ipaddress = "";
      public XmlDocument pageDoc = null;
      public string xmlname = "noname.xml";
      /// <summary>
      /// Leaves pageDoc null and xmlname at noname.xml, so the first setElem creates that file with
      /// an XML root.
      /// </summary>
      public zWorldX(zWorld zz) { thiss = zz; }

      public zWorldX(string urlxml)
      {
         try
         {
            xmlname = urlxml;

            // If the file is absent, pageDoc stays null and every getElem returns "Inserire
            // Testo". worldId gets that text, then int.Parse of ambient throws, the empty catch
            // swallows the exception, and every field after worldId keeps its default value.
            if (System.IO.File.Exists(urlxml))
            {
               pageDoc = new XmlDocument();
               pageDoc.Load(urlxml);
            }

            // thiss is created only after the file has loaded. A Load failure leaves it null,
            // while a later parse failure leaves a partly filled zWorld.
            thiss = new zWorld();

            thiss.worldId = getElem("worldId");

            thiss.ambient =  int.Parse  (getElem("ambient"));
            thiss.cx =  float.Parse  (getElem("cx"));
            thiss.cy =  float.Parse  (getElem("cy")); 
            thiss.cz =  float.Parse  (getElem("cz"));
            thiss.diffuse =  int.Parse  (getElem("diffuse"));
            thiss.owner =  getElem("owner");
            thiss.owner_id =  long.Parse  (getElem("owner_id"));
            thiss.specular =  int.Parse  (getElem("specular"));
            thiss.specularsharpness =  float.Parse(getElem("specularsharpness"));
            thiss.sx =  float.Parse  (getElem("sx"));
            thiss.sy =  float.Parse  (getElem("sy")); 
            thiss.sz =  float.Parse  (getElem("sz"));
            thiss.worldDescription =  getElem("worldDescription");
            thiss.worldId =  getElem("worldId");
            thiss.worldName =  getElem("worldName");
            thiss.worldServer =  getElem("worldServer");
            thiss.xName = getElem("xName");
         }
         catch
         {
         }
      }

      public string getElem(string elemento)
      {
         // Searches the whole document and returns the text of the first element with that tag,
         // even if several exist.
         if
            (
                 (pageDoc != null) &&
                 (pageDoc.GetElementsByTagName(elemento).Count > 0))
            return (pageDoc.GetElementsByTagName(elemento).Item(0).InnerText);
         else
            return "Inserire Testo";
      }

      public void setElem(string elemento, string valore)
      {
         if (pageDoc != null)
         {
            // Only the first matching element under the root is updated; when none matches, a new
            // element is appended to the root.
            if (pageDoc.DocumentElement.GetElementsByTagName(elemento).Count > 0)
            {
               pageDoc.DocumentElement.GetElementsByTagName(elemento).Item(0).InnerText = valore;
               // The file is saved after every single update, so toXML rewrites it once per field.
               pageDoc.Save(xmlname);
            }
            else
            {
               XmlElement xe = pageDoc.CreateElement(elemento);
               xe.InnerText = valore;
               pageDoc.DocumentElement.AppendChild(xe);
               pageDoc.Save(xmlname);
            }
         }
         else
         {
            // With no document yet, an empty XML root is created and saved before the element is
            // added and saved again.
            pageDoc = new XmlDocument();
            pageDoc.AppendChild(pageDoc.CreateElement("XML"));
            pageDoc.Save(xmlname);
            XmlElement xe = pageDoc.CreateElement(elemento);
            xe.InnerText = valore;
            pageDoc.DocumentElement.AppendChild(xe);
            pageDoc.Save(xmlname);
         }
      }

      public string toXML()
      {
         // XML names are case-sensitive, so worldid here and worldId below become two separate
         // elements; the constructor reads only worldId.
         setElem("worldid",thiss.worldId);
         setElem("ambient",thiss.ambient.ToString());
         setElem("cx",thiss.cx.ToString());
         setElem("cy",thiss.cy.ToString()); 
         setElem("cz",thiss.cz.ToString());
         setElem("diffuse",thiss.diffuse.ToString());
         setElem("owner",thiss.owner);
         setElem("owner_id",thiss.owner_id.ToString());
         setElem("specular",thiss.specular.ToString());
         setElem("specularsharpness",thiss.specularsharpness.ToString());
         setElem("sx",thiss.sx.ToString());
         setElem("sy",thiss.sy.ToString()); 
         setElem("sz",thiss.sz.ToString());
         setElem("worldDescription",thiss.worldDescription);
         setElem("worldId",thiss.worldId);
         setElem("worldName",thiss.worldName);
         setElem("worldServer",thiss.worldServer);
         setElem("xName",thiss.xName);
         // Returns the whole document, including any elements already in the file that toXML did
         // not touch.
         return pageDoc.OuterXml;
      }
   }

}
