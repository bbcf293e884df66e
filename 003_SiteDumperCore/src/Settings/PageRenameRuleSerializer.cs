using System;
using System.Linq;
using System.Xml.Serialization;
using SiteDumperCore.PageRenameRules;

namespace SiteDumperCore.Settings
{
    /// <summary>
    /// Serializer that can handle PageRenameRule objects.
    /// </summary>
    public class PageRenameRuleSerializer : IXmlSerializable
    {
        /// <summary>
        /// The page rename rule being serialized.
        /// </summary>
        PageRenameRule pageRenameRule;

        /// <summary>
        /// Performs an implicit conversion from <see cref="SiteDumperCore.PageRenameRules.PageRenameRule"/> to <see cref="PageRenameRuleSerializer"/>.
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator PageRenameRuleSerializer(PageRenameRule p)
        {
            if (p != null)
            {
                return new PageRenameRuleSerializer(p);
            }
            return null;
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="PageRenameRuleSerializer"/> to <see cref="SiteDumperCore.PageRenameRules.PageRenameRule"/>.
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator PageRenameRule(PageRenameRuleSerializer p)
        {
            if (p != null)
            {
                return p.pageRenameRule;
            }
            return null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageRenameRuleSerializer"/> class.
        /// </summary>
        public PageRenameRuleSerializer()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageRenameRuleSerializer"/> class, wrapping the specified
        /// page rename rule instance.
        /// </summary>
        /// <param name="pageRenameRuleSetting">The page rename rule setting.</param>
        public PageRenameRuleSerializer(PageRenameRule pageRenameRuleSetting)
        {
            this.pageRenameRule = pageRenameRuleSetting;
        }

        /// <summary>
        /// Gets the page rename rule wrapped by the current serializer instance.
        /// </summary>
        /// <value>The page rename rule.</value>
        public PageRenameRule PageRenameRule
        {
            get { return pageRenameRule; }
        }
        /// <summary>
        /// This method is reserved and should not be used. When implementing the IXmlSerializable interface, you should return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply the <see cref="T:System.Xml.Serialization.XmlSchemaProviderAttribute"/> to the class.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            Type type = System.Type.GetType(reader.GetAttribute("type"));
            reader.ReadStartElement();
            XmlSerializer valueSerializer = new XmlSerializer(type);
            pageRenameRule = (PageRenameRule)valueSerializer.Deserialize(reader);
            
            reader.ReadEndElement();
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("type", pageRenameRule.GetType().ToString());
            
            XmlSerializer valueSerializer = new XmlSerializer(pageRenameRule.GetType());
            valueSerializer.Serialize(writer, pageRenameRule);
        }
    }
}
