/*
 * A serializable cookie made of a name and a value, with no validation on either field.
 */
using System;
using System.Xml.Serialization;

namespace SiteDumperCore
{
    [Serializable]
    public class WebCookie
    {
        private string name;
        private string value;

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
