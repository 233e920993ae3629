namespace BriviNex.Ports
{
    /// <summary>
    /// Defines the channel of a RODplus which is currently active
    /// </summary>
    public enum YChannel
    {
        /// <summary>
        /// The values match the channel numbers, so a cast gives Y2 to Y4.
        /// </summary>
        Y2 = 2,
        Y3 = 3,
        Y4 = 4
    }
}
