/*
 * Runs the QC flow from the command line: args[0] is passed as the system configuration path and
 * args[1] is parsed as the submit date, then each found result file's metrics and QC outcomes are
 * printed.
 */
#:project ../src/Zensaro.AnalysisApplication.csproj
using Zensaro.AnalysisApplication;
using Zensaro.CytoIVD.QCHistory;

ChASQCMetrics chasQCMetrics = new ChASQCMetrics();
List<string> resultFiles = new List<string>();
string chasqcconfig = string.Empty;
chasQCMetrics.GetChASQCConfig(args[0], DateTime.Parse(args[1]), ref resultFiles, ref chasqcconfig);
Console.WriteLine("QC configuration: " + chasqcconfig);
foreach (string resultFile in resultFiles)
{
    Console.WriteLine("Result file: " + resultFile);
    IList<QCEntity> metrics = new List<QCEntity>();
    chasQCMetrics.GetChASQCMetrics(resultFile, chasqcconfig, ref metrics, out bool? qcResult);
    foreach (QCEntity metric in metrics)
    {
        Console.WriteLine($"  {metric.Name}: {metric.Value} {metric.Status}");
    }

    Console.WriteLine("  QC result: " + qcResult);
    // Empties the reused list so CheckQCStatus starts from nothing.
    metrics.Clear();
    Console.WriteLine("  CheckQCStatus: " + chasQCMetrics.CheckQCStatus(resultFile, chasqcconfig, ref metrics));
}
