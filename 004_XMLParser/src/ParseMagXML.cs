/*
 * Builds a zmj_job document whose number attribute is a freshly generated GUID and which holds one
 * card element with fixed attributes, including read="mag". The XML text comes back through
 * outputXML, or the exception text through errorText.
 */
using System;

namespace XMLParser {
    public class ParseMagXML {
        public void ComposeMagReadXML(ref string outputXML, ref string errorText) {
            try {
                System.Guid newJobID = new Guid();
                newJobID = Guid.NewGuid();
                var jobIDStr = newJobID.ToString();

                // Utf8StringWriter makes the XML declaration state UTF-8 instead of the UTF-16 a
                // plain StringWriter would report.
                System.IO.TextWriter stringWriter = new Utf8StringWriter();

                //Setup Xml Writer to write XML.
                System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(stringWriter);

                writer.WriteStartDocument();
                writer.WriteStartElement("zmj_job");
                writer.WriteAttributeString("number", newJobID.ToString());

                writer.WriteStartElement("card");
                writer.WriteAttributeString("source", "1");
                writer.WriteAttributeString("type", "4");
                writer.WriteAttributeString("copies", "1");
                writer.WriteAttributeString("read", "mag");
                writer.WriteAttributeString("delete", "no_reprint_suppress");
                writer.WriteAttributeString("thickness", "30");
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Flush pushes the writer's buffered output into the string writer, so ToString
                // returns the complete document.
                writer.Flush();
                outputXML = stringWriter.ToString();


            }
            catch (Exception e) {
                errorText = e.ToString();
            }
        }
    }
}
