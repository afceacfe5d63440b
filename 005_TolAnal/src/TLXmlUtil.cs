/*
 * Prepares XML report documents and renders them to HTML. getDefaultDoc returns a document holding
 * only a declaration, a stylesheet instruction and a timestamp comment, so the caller must add the
 * single root element. Xml2Html applies an XSLT file to such a document and writes the result to
 * an HTML file.
 */
using System;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.IO;

namespace TolAnal {
    public class TLXmlUtil {
        public TLXmlUtil() {
        }

        public static XmlDocument getDefaultDoc() {
            XmlDocument doc = new XmlDocument();

            XmlDeclaration dd;
            dd = doc.CreateXmlDeclaration("1.0", "euc-kr", "no");
            doc.AppendChild(dd);
            
            XmlProcessingInstruction dxsl;
            // The href is relative, so a browser opening the saved XML looks for TolAnalReport.xsl
            // beside it.
            string sxsl = "type='text/xsl' href='TolAnalReport.xsl'";
            dxsl = doc.CreateProcessingInstruction("xml-stylesheet", sxsl);
            doc.AppendChild(dxsl);
            
            XmlComment dcom = doc.CreateComment("created by TolAnal program " + DateTime.Now);
            doc.AppendChild(dcom);
					
            return doc;
        }

        public static void Xml2Html(XmlDocument doc, string xslFileName, string htmlFileName) {
            XslCompiledTransform xslt = new XslCompiledTransform();
               
            xslt.Load(xslFileName);
                                    
            // The output file is overwritten. The stream is closed even if Transform throws.
            FileStream st = new FileStream(htmlFileName, FileMode.Create);
            try {
                XPathNavigator nav = doc.CreateNavigator();
                xslt.Transform(nav, null, st);
            } finally {
                st.Close();
            }
        }
    }
}
