/*
 * Exercises ChASQCMetrics on files built in a temporary folder, which is created per test instance
 * and deleted with its contents by Dispose: a SQLite database from WorkflowFramework/Workflow.sql,
 * an XML QC configuration, and a binary result file with two typed header parameters.
 */
using System.Buffers.Binary;
using System.Text;
using Microsoft.Data.Sqlite;
using Xunit;
using Zensaro.CytoIVD.QCHistory;

namespace Zensaro.AnalysisApplication.Tests
{
    public class ChASQCMetricsTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void GetChASQCConfigFindsTheWorkflowOfTheSubmitDate()
        {
            // The history database is also the workflow's own.
            string database = Path.Combine(folder, "workflow.db");
            using SqliteConnection connection = new SqliteConnection($"Data Source={database}");
            connection.Open();
            // Runs the schema script and the inserts as one batch, binding @p0 to @p4 in order
            // from values.
            SqliteCommand command = new SqliteCommand(File.ReadAllText("WorkflowFramework/Workflow.sql")
                + "INSERT INTO Workflow VALUES (@p0, @p1); INSERT INTO ResultFile VALUES (@p2), (@p3); INSERT INTO QCConfiguration VALUES (@p4);", connection);
            // The second value is the WorkflowPath row, pointing the date lookup back at this
            // database.
            string[] values = { "2026-12-01 10:30:00", database, "/data/a.cychp", "/data/b.cychp", "/data/qc.xml" };
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }

            command.ExecuteNonQuery();

            string systemConfig = Path.Combine(folder, "system.config");
            // UtilitiesHelper reads the database path from this appSettings entry keyed
            // WorkflowDBPath.
            File.WriteAllText(systemConfig, $"<configuration><appSettings><add key=\"WorkflowDBPath\" value=\"{database}\"/></appSettings></configuration>");
            List<string> resultFiles = new List<string>();
            string chasqcconfig = string.Empty;
            Assert.True(new ChASQCMetrics().GetChASQCConfig(systemConfig, new DateTime(2026, 12, 1, 10, 30, 0), ref resultFiles, ref chasqcconfig));
            Assert.Equal(new[] { "/data/a.cychp", "/data/b.cychp" }, resultFiles);
            Assert.Equal("/data/qc.xml", chasqcconfig);

            resultFiles.Clear();
            chasqcconfig = string.Empty;
            // One minute later no Workflow row matches, yet the call returns true with no result
            // files and an empty configuration path.
            Assert.True(new ChASQCMetrics().GetChASQCConfig(systemConfig, new DateTime(2026, 12, 1, 10, 31, 0), ref resultFiles, ref chasqcconfig));
            Assert.Empty(resultFiles);
            Assert.Empty(chasqcconfig);
        }

        [Fact]
        public void GetChASQCMetricsRoundsValuesAndSetsStatuses()
        {
            string qcConfig = WriteQCConfiguration("");
            IList<QCEntity> metrics = new List<QCEntity>();
            // MAPD 0.12345 shows as 0.123 and passes its 0.15 maximum; SNPQC 12 is below its
            // minimum of 15 and fails, so the overall result is false.
            Assert.True(new ChASQCMetrics().GetChASQCMetrics(WriteResultFile(0.12345f, 12), qcConfig, ref metrics, out bool? qcResult));
            Assert.Equal(new[] { "MAPD 0.123 Pass", "SNPQC 12 Fail" }, metrics.Select(m => $"{m.Name} {m.Value} {m.Status}"));
            Assert.False(qcResult);

            metrics.Clear();
            // A missing result file returns false, a null overall result and no metrics.
            Assert.False(new ChASQCMetrics().GetChASQCMetrics(Path.Combine(folder, "missing.cychp"), qcConfig, ref metrics, out qcResult));
            Assert.Null(qcResult);
            Assert.Empty(metrics);
        }

        /// <summary>
        /// Both values sit exactly on the bounds 0.15 and 15 and pass, because the bounds are
        /// inclusive; an extra waviness metric that the header lacks makes the check fail.
        /// </summary>
        [Theory]
        [InlineData("", true)]
        [InlineData("<Metric propertyURI=\"waviness\"/>", false)]
        public void CheckQCStatusPassesWhenEveryMetricIsFoundWithinItsInclusiveBounds(string missingMetric, bool passed)
        {
            string qcConfig = WriteQCConfiguration(missingMetric);
            IList<QCEntity> metrics = new List<QCEntity>();
            Assert.Equal(passed, new ChASQCMetrics().CheckQCStatus(WriteResultFile(0.15f, 15), qcConfig, ref metrics));
            Assert.Equal(new[] { "0.15", "15" }, metrics.Select(m => m.Value));
        }

        private string WriteQCConfiguration(string moreMetrics)
        {
            string path = Path.Combine(folder, "qc.xml");
            // MAPD gets only an upper bound, SNPQC only a lower one.
            File.WriteAllText(path, "<QCConfiguration><Metric name=\"MAPD\" propertyURI=\"mapd\" max=\"0.15\"/><Metric name=\"SNPQC\" propertyURI=\"snpqc\" min=\"15\"/>" + moreMetrics + "</QCConfiguration>");
            return path;
        }

        // A result file whose header holds mapd as text/x-calvin-float and snpqc as text/x-calvin-integer-32.
        private string WriteResultFile(float mapd, int snpqc)
        {
            // file header, data type id "chp" (8-bit), empty file id
            List<byte> bytes = new List<byte> { 59, 1, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 3, 99, 104, 112, 0, 0, 0, 0 };
            // Writes four big-endian bytes, as ReadInt32 in QCResultProcessor expects.
            void Int(int value)
            {
                byte[] number = new byte[4];
                BinaryPrimitives.WriteInt32BigEndian(number, value);
                bytes.AddRange(number);
            }
            // The length prefix counts characters, not bytes: "mapd" gives 4, then 8 bytes of
            // UTF-16 big-endian.
            void Text(string text)
            {
                Int(text.Length);
                bytes.AddRange(Encoding.BigEndianUnicode.GetBytes(text));
            }

            // Creation date and locale, which the header reader skips.
            Text("2026-12-01");
            Text("en-US");
            Int(2);
            Text("mapd");
            Int(4);
            // The float's raw bits, written big-endian, are what ReadSingleBigEndian turns back
            // into the float.
            Int(BitConverter.SingleToInt32Bits(mapd));
            Text("text/x-calvin-float");
            Text("snpqc");
            Int(4);
            Int(snpqc);
            Text("text/x-calvin-integer-32");
            string path = Path.Combine(folder, "result.cychp");
            File.WriteAllBytes(path, bytes.ToArray());
            return path;
        }
    }
}
