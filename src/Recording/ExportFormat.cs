namespace BriviNex.Recording
{
    /// <summary>
    /// Defines supported recording formats
    /// </summary>
    internal enum ExportFormat : byte
    {
        /// <summary>
        /// Starts at 1; ProtocolDependent is 2.
        /// </summary>
        CSV_XY = 1,
        ProtocolDependent
    }
}
