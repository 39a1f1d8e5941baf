using System;
using System.Configuration;
using System.IO;
using System.Xml;

namespace SolroMex.DBUtility
{
    /// <summary>
    /// SQL text and procedure names kept in the XML file that the SqlConfig setting names (SqlConfig.xml by default), loaded once.
    /// </summary>
    public class ConfigEngine
    {
        private static readonly Lazy<ConfigEngine> instance = new Lazy<ConfigEngine>(() => new ConfigEngine());
        private readonly XmlDocument document = new XmlDocument();

        private ConfigEngine()
        {
            string path = ConfigurationManager.AppSettings["SqlConfig"] ?? "SqlConfig.xml";
            document.Load(Path.Combine(AppDomain.CurrentDomain.RelativeSearchPath ?? AppDomain.CurrentDomain.BaseDirectory, path));
        }

        public static ConfigEngine Instance()
        {
            return instance.Value;
        }

        /// <summary>
        /// The text of key in section, or null when either is missing.
        /// </summary>
        public string GetSql(string section, string key)
        {
            XmlNode node = document.SelectSingleNode("/SqlConfig/Section[@name='" + section + "']/Sql[@key='" + key + "']");
            return node == null ? null : node.InnerText.Trim();
        }
    }
}
