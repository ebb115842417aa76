namespace Library.Grace
{
    using global::Grace.DependencyInjection;

    /// <summary>
    /// Entry point for the ExportFrom builder, which registers services taken from members of a
    /// source type the container already resolves.
    /// </summary>
    public static class GraceExportMemberExtensions
    {
        /// <summary>
        /// Creates an export from member builder
        /// </summary>
        /// <typeparam name="TSourceType">The export registration's export type</typeparam>
        /// <param name="registrationBlock">registration block we're contributing to</param>
        /// <returns>an export from member builder</returns>
        public static ExportFrom<TSourceType> ExportFrom<TSourceType>(this IExportRegistrationBlock registrationBlock)
        {
            return new ExportFrom<TSourceType>(registrationBlock);
        }
    }
}
