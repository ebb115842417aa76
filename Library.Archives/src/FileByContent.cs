namespace Library.Archives
{
    /// <summary>
    /// Describes one archive entry whose bytes come from memory; the destination name becomes the
    /// entry key and must be unique within one compression job.
    /// </summary>
    public class FileByContent
    {
        #region Public Properties

        /// <summary>
        ///   Gets or sets the name of the destination file.
        /// </summary>
        /// <value>
        ///   The name of the destination file.
        /// </value>
        public string DestinationFileName { get; set; }

        /// <summary>
        ///   Gets or sets the source file content.
        /// </summary>
        /// <value>
        ///   The source file content.
        /// </value>
        public byte[] SourceFileContent { get; set; }

        #endregion Public Properties
    }
}
