/*
 * Empty configuration class whose only member is a parameterless constructor.
 */
using System.Web;
using SiteDumperCore.Settings;

namespace SiteDumperCore
{
    public class Configuration
    {
        public Configuration()
        {
        }
    }
}
