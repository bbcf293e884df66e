using System;

namespace SiteDumperCore.PageCleanupRules
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot("removeWhiteSpaces")]
    public class RemoveWhiteSpaces : PageCleanupRule
    {
        public override string PageCleanup(string dirtyPage)
		{
			throw new Exception("The method or operation is not implemented.");
		}
    }
}
