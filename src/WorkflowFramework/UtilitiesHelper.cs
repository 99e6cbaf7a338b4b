using System.Xml;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Reads the system configuration file.
    /// </summary>
    public static class UtilitiesHelper
    {
        /// <summary>
        /// Get the workflow history database path from the appSettings key WorkflowDBPath.
        /// </summary>
        public static string GetConfigWorkflowDBPath(string systemConfigurationFullName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(systemConfigurationFullName);
            return document.SelectSingleNode("/configuration/appSettings/add[@key='WorkflowDBPath']/@value").Value;
        }
    }
}
