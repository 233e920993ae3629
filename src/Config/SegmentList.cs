using System.Collections.Generic;

namespace BriviNex.Config
{
    /// <summary>
    /// The segments of a ROD4plus ASCII configuration, in the order of their numbers.
    /// </summary>
    public class SegmentList : List<Segment>
    {
    }
}
