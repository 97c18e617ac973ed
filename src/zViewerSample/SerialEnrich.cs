/*
 * Keeps named text values as child elements of an XmlDocument's root and reads them back by tag
 * name. Subclasses supply getValues, which runs after Create or CreateXML loads a document, and
 * saveprops, which toXML runs before serializing. setElem writes the document to xmlname after
 * each change unless xmlname is empty; CreateXML empties it so documents loaded from a string stay
 * in memory.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.DirectX;

using System.IO;
using System.Xml;

namespace zViewerSample
{
	/// <summary>
	/// Summary description for SerialEnrich.
	/// </summary>
	public abstract class SerialEnrich
	{
		public string xmlname="noname.xml";
		public object thiss;
		public XmlDocument pageDoc;
		protected SerialEnrich()
		{
		}
		public abstract void getValues();
		public abstract void saveprops();
		public string getElem(string elemento)
		{
			// Only the first element with this tag is read; a missing document or tag yields the
			// placeholder text instead of null.
			if (pageDoc!=null 
				&& pageDoc.GetElementsByTagName(elemento).Count>0)
				return pageDoc.GetElementsByTagName(elemento).Item(0).InnerText;
			return "Inserire Testo";
		}
		public void setElem(string elemento,string valore)
		{
			if (pageDoc != null)
			{
				// An empty document first gets a root named XML, so the new child has a parent.
				if (pageDoc.DocumentElement==null)
				{
					pageDoc.AppendChild(pageDoc.CreateElement("XML"));
				}
				if (pageDoc.DocumentElement.GetElementsByTagName(elemento).Count>0)
				{
					pageDoc.DocumentElement.GetElementsByTagName(elemento).Item(0).InnerText=valore;
					if (xmlname != "")
					{
						pageDoc.Save(xmlname);
					}
				}
				else
				{
					XmlElement elem = pageDoc.CreateElement(elemento);
					elem.InnerText = valore;
					
					pageDoc.DocumentElement.AppendChild(elem);
					if (xmlname != "")
					{
						pageDoc.Save(xmlname);
					}
				}
			}
			else
			{
				// With no document yet, one with an XML root is created and written once before
				// the element is added, then written again.
				pageDoc = new XmlDocument();
				pageDoc.AppendChild(pageDoc.CreateElement("XML"));
				pageDoc.Save(xmlname);
				XmlElement elem = pageDoc.CreateElement(elemento);
				elem.InnerText = valore;
					
				pageDoc.DocumentElement.AppendChild(elem);
				if (xmlname != "")
				{
					pageDoc.Save(xmlname);
				}
				
			}
		}
		public void Create(string urlxml)
		{
			try
			{
				// The path resolves against the current working directory, not the base directory.
				xmlname=urlxml;
				// When the file is absent, pageDoc keeps its previous value and getValues still
				// runs; any exception is silently dropped.
				if (File.Exists(urlxml))
				{
					pageDoc=new XmlDocument();
					pageDoc.XmlResolver=null;
					pageDoc.Load(urlxml);
				}
				
				getValues();
			}
			catch (Exception)
			{
			}
		}
        public void CreateXML(string xml)
        {
            try
            {
                // An empty xmlname stops setElem from saving this string-loaded document to disk.
                xmlname = "";
                if (pageDoc == null)
                {
                    pageDoc = new XmlDocument();
                }
                pageDoc.XmlResolver = null;
                pageDoc.LoadXml(xml);
                getValues();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.StackTrace + e.Message);
            }
    }
		public string toXML(bool save)
		{
			return toXML(save,@"c:\tt.xml");
		}
		public string toXML(bool save, string nomefile)
		{
			// saveprops runs first so subclass values reach pageDoc before it is written; only the
			// root element's markup is returned.
			saveprops();
			if (save)
			{
				System.Xml.XmlWriter writer=System.Xml.XmlWriter.Create(nomefile);
				pageDoc.WriteTo(writer);
				writer.Close();
			}
			
			
			return pageDoc.DocumentElement.OuterXml;
		}
		
	}
}
