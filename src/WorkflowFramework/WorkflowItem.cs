namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// One workflow of the workflow history database.
    /// </summary>
    public class WorkflowItem
    {
        /// <summary>
        /// Path of the workflow's own database.
        /// </summary>
        public string WorkflowPath { get; set; }
    }
}
