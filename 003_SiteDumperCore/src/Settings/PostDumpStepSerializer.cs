using System;

using SiteDumperCore.PostDumpSteps;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.ComponentModel.Design.Serialization;

namespace SiteDumperCore.Settings
{
	/// <summary>
	/// Provides methods for serializing a PostDump object. Since we need to be able to persist different types of 
	/// PostDump.. objects we do this. 
	/// </summary>
	/// <remarks>
	/// When writing add:
	/// [XmlElement("postDumpStep", typeof(SiteDumperCore.Settings.PostDumpStepSerializer))]
	/// 
	/// when reading set:
	/// XmlSerializer ser = new XmlSerializer(objectType, new XmlAttributeOverrides(), new System.Type[]{typeof(SiteDumperCore.Settings.PostDumpStepSerializer)}, new XmlRootAttribute(rootTag), ns); 
	/// </remarks>
	public class PostDumpStepSerializer : IXmlSerializable
	{
		public static implicit operator PostDumpStepSerializer(PostDumpStep p)
		{
			if (p != null)
			{
				return new PostDumpStepSerializer(p);
			}
			return null;
		}

		public static implicit operator PostDumpStep(PostDumpStepSerializer p)
		{
			if (p != null)
			{
				return p.postDumpStep;
			}
			return null;
		}


		/// <summary>
		/// Default constructor. 
		/// </summary>
		public PostDumpStepSerializer()
		{}
		
		/// <summary>
		/// Constructor. 
		/// </summary>
		/// <param name="postDumpStepSetting">The settings object. </param>
		public PostDumpStepSerializer(PostDumpStep postDumpStepSetting)
		{
			this.postDumpStep = postDumpStepSetting;
		}

		/// <summary>
		/// The PostDump object. 
		/// </summary>
		public PostDumpStep PostDumpStep
		{
			get
			{
				return postDumpStep;
			}
		}
		private PostDumpStep postDumpStep;
		
		#region IXmlSerializable Members

		/// <summary>
		/// Return an XmlSchema. 
		/// </summary>
		/// <returns>Null because we don't need one. </returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Read the XML. 
		/// </summary>
		/// <param name="reader">The XML we are reading. </param>
		public void ReadXml(XmlReader reader)
		{
			System.Type dynamicType = System.Type.GetType(reader.GetAttribute("type"));
			reader.ReadStartElement();
			XmlSerializer ser = new XmlSerializer(dynamicType);
			postDumpStep = (PostDumpStep)ser.Deserialize(reader);
			reader.ReadEndElement();
		}

		/// <summary>
		/// Write out the xml. 
		/// </summary>
		/// <param name="writer">The output stream.</param>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("type", this.postDumpStep.GetType().ToString());
			XmlSerializer serializer = new XmlSerializer(this.PostDumpStep.GetType());
			serializer.Serialize(writer, this.PostDumpStep);
		}

		#endregion
	}
}
