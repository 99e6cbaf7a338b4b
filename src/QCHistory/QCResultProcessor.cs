using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Zensaro.CytoIVD.QCHistory
{
    /// <summary>
    /// Reads a result file's QC metrics against a QC configuration file.
    /// </summary>
    public class QCResultProcessor
    {
        /// <summary>
        /// QC configuration full path.
        /// </summary>
        public string ChasQCConfigFilePath { get; set; }

        /// <summary>
        /// Result (CYCHP) file full path.
        /// </summary>
        public string CYCHPFilePath { get; set; }

        /// <summary>
        /// The configured metrics (qcNodes) that the result file's header holds, then "QC Result"; a missing file gives none.
        /// </summary>
        public List<QCEntity> ExportQCResult(out XmlNodeList qcNodes)
        {
            qcNodes = null;
            List<QCEntity> list = new List<QCEntity>();
            if (!File.Exists(ChasQCConfigFilePath) || !File.Exists(CYCHPFilePath))
            {
                return list;
            }

            XmlDocument configuration = new XmlDocument();
            configuration.Load(ChasQCConfigFilePath);
            qcNodes = configuration.SelectNodes("//*[@propertyURI]");
            Dictionary<string, string> parameters = ReadHeaderParameters(CYCHPFilePath);

            bool passed = true;
            foreach (XmlElement element in qcNodes)
            {
                string uri = element.GetAttribute("propertyURI");
                if (!parameters.TryGetValue(uri, out string value))
                {
                    passed = false;
                    continue;
                }

                double number = double.Parse(value);
                string min = element.GetAttribute("min");
                string max = element.GetAttribute("max");
                bool compare = (min.Length == 0 || number >= double.Parse(min, CultureInfo.InvariantCulture))
                    && (max.Length == 0 || number <= double.Parse(max, CultureInfo.InvariantCulture));
                passed &= compare;
                list.Add(new QCEntity { Id = uri, Name = element.GetAttribute("name"), Value = value, Compare = compare });
            }

            list.Add(new QCEntity { Name = "QC Result", Value = passed ? "PASS" : "FAIL" });
            return list;
        }

        // Read the float and int32 parameters of a generic data file's own header, by name.
        private static Dictionary<string, string> ReadHeaderParameters(string path)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            using BinaryReader reader = new BinaryReader(File.OpenRead(path));
            // file header, then data type id and file id (8-bit), creation date and locale
            reader.ReadBytes(10);
            reader.ReadBytes(ReadInt32(reader));
            reader.ReadBytes(ReadInt32(reader));
            ReadText(reader);
            ReadText(reader);
            int count = ReadInt32(reader);
            for (int i = 0; i < count; i++)
            {
                string name = ReadText(reader);
                byte[] value = reader.ReadBytes(ReadInt32(reader));
                string type = ReadText(reader);
                if (type == "text/x-calvin-float")
                {
                    parameters[name] = BinaryPrimitives.ReadSingleBigEndian(value).ToString();
                }
                else if (type == "text/x-calvin-integer-32")
                {
                    parameters[name] = BinaryPrimitives.ReadInt32BigEndian(value).ToString();
                }
            }

            return parameters;
        }

        private static int ReadInt32(BinaryReader reader)
        {
            return BinaryPrimitives.ReadInt32BigEndian(reader.ReadBytes(4));
        }

        private static string ReadText(BinaryReader reader)
        {
            return Encoding.BigEndianUnicode.GetString(reader.ReadBytes(ReadInt32(reader) * 2));
        }
    }
}
