/*
 * Lets XmlSerializer round-trip any concrete PageCleanupRule by writing its runtime type name as a
 * "type" attribute on the wrapper element and the rule as a child element serialized for that
 * exact type. The implicit conversions turn a rule into a wrapper and back, with null staying
 * null.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using SiteDumperCore.PageCleanupRules;
using System.Xml;

namespace SiteDumperCore.Settings
{
    public class PageCleanupRuleSerializer : IXmlSerializable
    {
        PageCleanupRule pageCleanupRule;
        public static implicit operator PageCleanupRuleSerializer(PageCleanupRule p)
        {
            if (p != null)
                return new PageCleanupRuleSerializer(p);
            return null;
        }

        public static implicit operator PageCleanupRule(PageCleanupRuleSerializer p)
        {
            if (p != null)
                return p.pageCleanupRule;
            return null;
        }

        public PageCleanupRuleSerializer()
        {
        }
        public PageCleanupRuleSerializer(PageCleanupRule pageCleanupRuleSetting)
        {
            pageCleanupRule = pageCleanupRuleSetting;
        }

        #region IXmlSerializable Members

        public PageCleanupRule PageCleanupRule
        {
            get
            {
                return pageCleanupRule;
            }
        }
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // GetAttribute has to run while the reader is still on the wrapper element;
            // ReadStartElement then steps inside so the child rule can be read, and ReadEndElement
            // closes the wrapper. Names that do not resolve fail, and types not derived from
            // PageCleanupRule are refused.
            string typeString = reader.GetAttribute("type");
            Type depencyType = Type.GetType(typeString);
            if (depencyType == null || !typeof(PageCleanupRule).IsAssignableFrom(depencyType))
                throw new InvalidOperationException("Unexpected rule type: " + typeString);
            
            reader.ReadStartElement();
            XmlSerializer serializer = new XmlSerializer(depencyType);
            pageCleanupRule = (PageCleanupRule)serializer.Deserialize(reader);
            reader.ReadEndElement();
            
        }

        public void WriteXml(XmlWriter writer)
        {
            // The attribute is written before any child content, as XML requires; the stored name
            // carries no assembly, so reading it back works only for types Type.GetType finds by
            // full name alone.
            writer.WriteAttributeString("type", pageCleanupRule.GetType().ToString());

            XmlSerializer serializer = new XmlSerializer(pageCleanupRule.GetType());
            serializer.Serialize(writer, pageCleanupRule);
        }

        #endregion
    }
}
