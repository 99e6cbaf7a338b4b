using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using Zensaro.WorkflowFramework;
using Zensaro.CytoIVD.QCHistory;

namespace Zensaro.AnalysisApplication
{
    /// <summary>
    /// This class is used for Retrieving ChAS QC data. 
    /// </summary>
    public class ChASQCMetrics : IChASQCMetrics
    {
        #region IChASQCMetrics Members
        /// <summary>
        /// Get the ChAS QC configuration and result files path 
        /// </summary>
        /// <param name="chasAppSystemConfigurationFullName">string - [in] chas application system configuration full file name.</param>
        /// <param name="submitDate">DateTime - [in] submit date</param>
        /// <param name="resultFiles">List{string} - [in,out] result files full path</param>
        /// <param name="chasqcconfig">string - [in,out] ChasQC configuration full path</param>
        /// <returns>bool.</returns>
        public bool GetChASQCConfig(string chasAppSystemConfigurationFullName, DateTime submitDate, ref List<string> resultFiles, ref string chasqcconfig)
        {
            string dbPath = UtilitiesHelper.GetConfigWorkflowDBPath(chasAppSystemConfigurationFullName);

            IWorkflowHistoryDataAccess workflowHistoryDataAccess = DIContainer.Resolve<IWorkflowHistoryDataAccess>(Utilities.IxmelorResource.WFHistoryKey);

            NameValueCollection nvProperty = new NameValueCollection();
            // Initialize must run before any query, because it supplies the database path the
            // lookups read from.
            nvProperty.Add(DBWorkflowResource.DBNVColumnName, dbPath);
            workflowHistoryDataAccess.Initialize(nvProperty);


            // get the workflow path by submit date from workflow.db
            string workflowPath = string.Empty;
            WorkflowItem item = workflowHistoryDataAccess.GetWorkflowBySubmitDate(submitDate);
            // If no workflow matches the submit date, workflowPath stays empty and is still passed
            // to the data access below.
            if (item != null)
            {
                workflowPath = item.WorkflowPath;
            }

            // get the result files full path
            // chasQC config file full path from workflow.db
            DBWorkflowDataAccess dbWorkflowDataAccess = new DBWorkflowDataAccess();

            NameValueCollection nvWorkflowPath = new NameValueCollection();
            nvWorkflowPath.Add(DBWorkflowResource.DBNVColumnName, workflowPath);
            dbWorkflowDataAccess.Initialize(nvWorkflowPath);

            // Result File Full Path
            dbWorkflowDataAccess.GetResultfiles(ref resultFiles);
            dbWorkflowDataAccess.GetQCConfigurationFile(ref chasqcconfig);

            // This always returns true, so callers must inspect resultFiles and chasqcconfig to
            // tell whether anything was found.
            return true;
        }

        /// <summary>
        /// Get QC metrics from ChAS.
        /// </summary>
        /// <param name="resultFile">string - [in] ChAS Result file cychpfile full path.</param>
        /// <param name="chasqcconfig">string - [in] ChAS QC configuration full path.</param>
        /// <param name="metrics">IList{QCEntity} - [in,out] The result ChAS QC list.</param>
        /// <param name="qcResult">bool - [out] QC status.</param>
        /// <returns>bool</returns>
        public bool GetChASQCMetrics(string resultFile, string chasqcconfig ,ref IList<QCEntity> metrics, out bool? qcResult)
        {
            QCResultProcessor qcResultProcessor = new QCResultProcessor
            {
                ChasQCConfigFilePath = chasqcconfig,
                CYCHPFilePath = resultFile
            };

            // get the ChAS qc result
            // xmlnodelist will be used to find the units. 
            XmlNodeList qcNodes;
            IList<QCEntity> list = qcResultProcessor.ExportQCResult(out qcNodes);

            // if the result ChAS QC list is empty then exit.
            if (list == null || list.Count < 1 || qcNodes == null)
            {
                // Null means no QC data was exported, which is distinct from a failed QC result.
                qcResult = null;
                return false;
            }
   
            // populate the Units.
            foreach (QCEntity qce in list)
            {
                foreach (XmlElement element in qcNodes)
                {
                    string uri = element.GetAttribute("propertyURI");

                    // An entity is added once for each node whose propertyURI matches its Id.
                    // Duplicate URIs in qcNodes therefore add the same entity more than once, and
                    // entities with no matching node are left out.
                    if (qce != null && qce.Id == uri)
                    {
                        // update the status and value
                        qce.Status = qce.Compare ? "Pass" : "Fail";
                        qce.Value = Math.Round(Convert.ToDouble(qce.Value), 3).ToString();
                        // add the QC entity to the list.
                        metrics.Add(qce);
                    }
                }
            }

            // QC result
            const string qcResultLabel = "QC Result";
            QCEntity resultEntity = list.Where(q => q.Name == qcResultLabel).FirstOrDefault();

            // The match ignores case, so "pass" and "Pass" also count. The entity is looked up in
            // the full exported list, so it is found even if no node matched it.
            qcResult = resultEntity != null && resultEntity.Value.ToUpper() == "PASS";

            // This can return false while qcResult is true, because the return value only reports
            // whether any metric was added to the caller's list.
            return metrics != null && metrics.Count > 0; 
        }
        #endregion IChASQCMetrics Members

        /// <summary>
        /// Check the ChAS QC status.
        /// </summary>
        /// <param name="resultFile">string - [in] ChAS Result file cychpfile full path.</param>
        /// <param name="chasQCConfigFilePath">string - [in] ChAS QC configuration full path.</param>
        /// <param name="metrics">IList{QCEntity} - [in,out] The result ChAS QC list.</param>
        /// <returns>bool - true if the QC result passed.</returns>
        public bool CheckQCStatus(string resultFile, string chasQCConfigFilePath, ref IList<QCEntity> metrics)
        {
            QCResultProcessor qcResultProcessor = new QCResultProcessor
            {
                ChasQCConfigFilePath = chasQCConfigFilePath,
                CYCHPFilePath = resultFile
            };

            // get the ChAS qc result
            XmlNodeList qcNodes;
            List<QCEntity> list = qcResultProcessor.ExportQCResult(out qcNodes);

            // An empty or null export returns false and leaves metrics unchanged.
            if (list != null && list.Count > 0)
            {
                // populate the Units.
                foreach (QCEntity qce in list)
                {
                    foreach (XmlElement element in qcNodes)
                    {
                        string uri = element.GetAttribute("propertyURI");

                        if (qce != null && qce.Id == uri)
                        {
                            // Status is not set here, and only values are rounded before entities
                            // are added.
                            qce.Value = Math.Round(Convert.ToDouble(qce.Value), 3).ToString();
                            metrics.Add(qce);
                        }
                    }
                }

                // QC result
                string qcResultLabel = "QC Result";
                QCEntity resultEntity = list.Where(q => q.Name == qcResultLabel).FirstOrDefault();

                // Unlike GetChASQCMetrics, only the exact upper-case "PASS" counts as passed.
                return resultEntity != null && resultEntity.Value == "PASS";
            }

            return false;
        }
    }
}
