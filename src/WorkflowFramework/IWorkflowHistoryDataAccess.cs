using System;
using System.Collections.Specialized;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Reads the workflow history database.
    /// </summary>
    public interface IWorkflowHistoryDataAccess
    {
        /// <summary>
        /// Take the database path from the collection, under DBWorkflowResource.DBNVColumnName.
        /// </summary>
        void Initialize(NameValueCollection properties);

        /// <summary>
        /// Get the workflow submitted at the date, to the second; null when none matches.
        /// </summary>
        WorkflowItem GetWorkflowBySubmitDate(DateTime submitDate);
    }
}
