using System;
using System.Collections.Generic;
using Zensaro.CytoIVD.QCHistory;

namespace Zensaro.AnalysisApplication
{
    #region ChasQC Metrics Interface

    /// <summary>
    /// This interface is used for Retrieving ChAS QC data. 
    /// </summary>
    public interface IChASQCMetrics
    {
        /// <summary>
        /// Get the ChAS QC configuration and result files path
        /// </summary>
        /// <param name="chasAppSystemConfigurationFullName">string - [in] chas application system configuration full file name.</param>
        /// <param name="submitDate">DateTime - [in] submit date</param>
        /// <param name="resultFiles">List{string} - [in,out] result files full path</param>
        /// <param name="chasqcconfig">string - [in,out] ChasQC configuration full path</param>
        /// <returns>bool.</returns>
        bool GetChASQCConfig(string chasAppSystemConfigurationFullName, DateTime submitDate, ref List<string> resultFiles, ref string chasqcconfig);

        /// <summary>
        /// Get QC metrics from ChAS.
        /// </summary>
        /// <param name="resultFile">string - [in] ChAS Result file cychpfile full path.</param>
        /// <param name="chasqcconfig">string - [in] ChAS QC configuration full path.</param>
        /// <param name="metrics">IList{QCEntity} - [in,out] The result ChAS QC list.</param>
        /// <param name="qcResult">bool - [out] QC status.</param>
        /// <returns>bool</returns>
        bool GetChASQCMetrics(string resultFile, string chasqcconfig, ref IList<QCEntity> metrics, out bool? qcResult);
    }

    #endregion
}
