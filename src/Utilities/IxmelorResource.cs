namespace Zensaro.AnalysisApplication.Utilities
{
    /// <summary>
    /// Keys of the classes that DIContainer resolves.
    /// </summary>
    public static class IxmelorResource
    {
        /// <summary>
        /// Full type name of the workflow history data access class.
        /// </summary>
        public const string WFHistoryKey = "Zensaro.WorkflowFramework.DBWorkflowHistoryDataAccess";
    }
}
