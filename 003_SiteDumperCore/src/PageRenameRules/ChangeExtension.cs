using System;
using System.IO;
using System.Xml.Serialization;

namespace SiteDumperCore.PageRenameRules
{
	/// <summary>
	/// Page rename rule for changing the extension of the file. 
	/// </summary>
	[Serializable]
	[XmlRoot("changeExtension")]
	public class ChangeExtension : PageRenameRule
	{
		
		/// <summary>
		/// Create a change extension page rename rule. 
		/// </summary>
		/// <param name="oldExtension">The extension to replace, starting with a dot.</param>
		/// <param name="newExtension">The new extension, starting with a dot.</param>
		public ChangeExtension(string oldExtension, string newExtension)
		{
			if (oldExtension == null || oldExtension.IndexOf('.') != 0)
			{
				throw new ArgumentException("Invalid extension format.", oldExtension);
			}

			if (newExtension == null || newExtension.IndexOf('.') != 0)
			{
				throw new ArgumentException("Invalid extension format.", newExtension);
			}

			this.OldExtension = oldExtension;
			this.NewExtension = newExtension;
		}

		public ChangeExtension()
		{
		}

		/// <summary>
		/// Old extension. 
		/// </summary>
		[XmlAttribute("oldExtension")]
		public string OldExtension
		{
			get
			{
				return oldExtension;
			}
			set
			{
				oldExtension = value;
			}
		}
		private string oldExtension;

		/// <summary>
		/// New extension. 
		/// </summary>
		[XmlAttribute("newExtension")]
		public string NewExtension
		{
			get
			{
				return newExtension;
			}
			set
			{
				newExtension = value;
			}
		}
		private string newExtension;

		public override string PageRename(string pageName)
		{
			string currentExtension = System.IO.Path.GetExtension(pageName);
			if (string.Compare(currentExtension, this.oldExtension, true) == 0)
			{
				return System.IO.Path.ChangeExtension(pageName, this.newExtension);
			}

			return pageName;
		}
	}
}
