namespace Library.Archives
{
    /// <summary>
    /// Describes one archive entry read from disk; the source file is opened when compression
    /// starts and must exist and be readable then.
    /// </summary>
    public class FileByPath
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
        ///   Gets or sets the source file path.
        /// </summary>
        /// <value>
        ///   The source file path.
        /// </value>
        public string SourceFilePath { get; set; }

        #endregion Public Properties
    }
}
