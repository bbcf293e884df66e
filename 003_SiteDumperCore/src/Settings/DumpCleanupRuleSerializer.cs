/*
 * Wraps a DumpCleanupRule so XmlSerializer can store any concrete subclass: the wrapper element
 * gets a "type" attribute naming the runtime class, and the rule itself is serialized inside it
 * with a serializer built for that class. Implicit conversions let code pass rules and wrappers
 * interchangeably, mapping null to null.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using SiteDumperCore.DumpCleanupRules;
using System.Xml;

namespace SiteDumperCore.Settings
{
    public class DumpCleanupRuleSerializer : IXmlSerializable
    {
        DumpCleanupRule dumpCleanupRule;
        public static implicit operator DumpCleanupRuleSerializer(DumpCleanupRule p)
        {
            if (p != null)
                return new DumpCleanupRuleSerializer(p);
            return null;
        }

        public static implicit operator DumpCleanupRule(DumpCleanupRuleSerializer p)
        {
            if (p != null)
                return p.dumpCleanupRule;
            return null;
        }

        public DumpCleanupRuleSerializer()
        {
        }
        public DumpCleanupRuleSerializer(DumpCleanupRule dumpCleanupRuleSetting)
        {
            dumpCleanupRule = dumpCleanupRuleSetting;
        }

        #region IXmlSerializable Members

        public DumpCleanupRule DumpCleanupRule
        {
            get
            {
                return dumpCleanupRule;
            }
        }
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The attribute must be read before ReadStartElement moves past the wrapper's start
            // tag; a missing attribute makes Type.GetType throw, and a name resolving to a type
            // that is not a DumpCleanupRule is rejected.
            string typeString = reader.GetAttribute("type");
            Type depencyType = Type.GetType(typeString);
            if (depencyType == null || !typeof(DumpCleanupRule).IsAssignableFrom(depencyType))
                throw new InvalidOperationException("Unexpected rule type: " + typeString);
            
            reader.ReadStartElement();
            XmlSerializer serializer = new XmlSerializer(depencyType);
            dumpCleanupRule = (DumpCleanupRule)serializer.Deserialize(reader);
            reader.ReadEndElement();
            
        }

        public void WriteXml(XmlWriter writer)
        {
            // Type.ToString gives the full name without an assembly, which Type.GetType resolves
            // only from this assembly or the core library. A wrapper made with the parameterless
            // constructor holds no rule, so writing it throws.
            writer.WriteAttributeString("type", dumpCleanupRule.GetType().ToString());

            XmlSerializer serializer = new XmlSerializer(dumpCleanupRule.GetType());
            serializer.Serialize(writer, dumpCleanupRule);
        }

        #endregion
    }
}
