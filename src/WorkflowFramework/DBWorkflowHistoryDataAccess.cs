/*
 * Finds a workflow in the history database by its submit date, reusing the base class's read-only
 * first-column query.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Reads the workflow history SQLite database.
    /// </summary>
    public class DBWorkflowHistoryDataAccess : DBWorkflowDataAccess, IWorkflowHistoryDataAccess
    {
        /// <inheritdoc/>
        public WorkflowItem GetWorkflowBySubmitDate(DateTime submitDate)
        {
            // The date is formatted to the second, so 10:30:00.5 becomes "2026-12-01 10:30:00" and
            // must match the stored text exactly.
            List<string> paths = ReadColumn("SELECT WorkflowPath FROM Workflow WHERE SubmitDate = @value", submitDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            return paths.Count > 0 ? new WorkflowItem { WorkflowPath = paths[0] } : null;
        }
    }
}
