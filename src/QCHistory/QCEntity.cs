namespace Zensaro.CytoIVD.QCHistory
{
    /// <summary>
    /// One QC metric of a result file.
    /// </summary>
    public class QCEntity
    {
        /// <summary>
        /// The metric's propertyURI.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The metric's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The metric's value as text.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The metric's QC status.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Whether the value lies within the configured bounds.
        /// </summary>
        public bool Compare { get; set; }
    }
}
