// Stand-in for Enterprise Library's dataConfiguration section: only its defaultDatabase attribute.
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Configuration
{
    public class DatabaseSettings : ConfigurationSection
    {
        [ConfigurationProperty("defaultDatabase")]
        public string DefaultDatabase
        {
            get { return (string)this["defaultDatabase"]; }
        }
    }
}
