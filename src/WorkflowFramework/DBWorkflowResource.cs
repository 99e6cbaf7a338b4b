namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Names shared by the workflow database classes.
    /// </summary>
    public static class DBWorkflowResource
    {
        /// <summary>
        /// Key of the database path in the Initialize collection.
        /// </summary>
        public const string DBNVColumnName = "DBPath";
    }
}
