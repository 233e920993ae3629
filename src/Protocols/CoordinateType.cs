namespace BriviNex.Protocols
{
    /// <summary>
    /// Defines the type of coordinates a RODplus can process
    /// </summary>
    public enum CoordinateType
    {
        /// <summary>
        /// None means the coordinate type has not been set yet.
        /// </summary>
        None = 0,
        Polar,
        Cartesian
    };
}
