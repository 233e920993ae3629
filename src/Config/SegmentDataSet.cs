/*
 * Defines a data set holding a single table, built in code, whose thirteen columns hold the values
 * of one segment; six of them are optional limits. The table creates its rows as
 * SegmentDataTableRow through NewRowFromBuilder, which makes the casts in its indexer and in
 * NewSegmentDataTableRow valid. Each row maps the columns to typed properties. The limit columns
 * have no default, so they hold DBNull until set, and reading one as a number needs an Is...Null
 * check first.
 */
using System;
using System.Data;

namespace BriviNex.Config
{
    /// <summary>
    /// Typed data set behind the segment grid: one row per segment, the limits nullable.
    /// </summary>
    public class SegmentDataSet : DataSet
    {
        /// <summary>
        /// Created with the data set and added to its Tables in the constructor, so this property
        /// and Tables["SegmentDataTable"] refer to the same table.
        /// </summary>
        private readonly SegmentDataTableDataTable segmentDataTable = new SegmentDataTableDataTable();

        public SegmentDataSet()
        {
            Tables.Add(segmentDataTable);
        }

        public SegmentDataTableDataTable SegmentDataTable
        {
            get { return segmentDataTable; }
        }

        public class SegmentDataTableDataTable : DataTable
        {
            public SegmentDataTableDataTable() : base("SegmentDataTable")
            {
                // Nummer has no default, so a new row holds DBNull there until it is set, and
                // reading the Nummer property before that throws.
                Columns.Add("Nummer", typeof(int));
                Columns.Add("Start", typeof(int)).DefaultValue = 0;
                Columns.Add("Stop", typeof(int)).DefaultValue = 0;
                // The only column whose default is neither zero nor false.
                Columns.Add("Lücke", typeof(int)).DefaultValue = 1;
                Columns.Add("Aktiv", typeof(bool)).DefaultValue = false;
                Columns.Add("Scan Lücke", typeof(int)).DefaultValue = 0;
                Columns.Add("Extremwerte", typeof(bool)).DefaultValue = false;
                Columns.Add("MinX", typeof(int));
                Columns.Add("MaxX", typeof(int));
                Columns.Add("MinY", typeof(int));
                Columns.Add("MaxY", typeof(int));
                // Declared as ushort, so the radius properties give values from 0 to 65535.
                Columns.Add("MinRadius", typeof(ushort));
                Columns.Add("MaxRadius", typeof(ushort));
            }

            public SegmentDataTableRow this[int index]
            {
                // The cast holds because NewRowFromBuilder makes every row of this table a
                // SegmentDataTableRow.
                get { return (SegmentDataTableRow)Rows[index]; }
            }

            public SegmentDataTableRow NewSegmentDataTableRow()
            {
                // NewRow only creates a detached row filled with the column defaults; it joins the
                // table once passed to AddSegmentDataTableRow.
                return (SegmentDataTableRow)NewRow();
            }

            public void AddSegmentDataTableRow(SegmentDataTableRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(SegmentDataTableRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SegmentDataTableRow(builder);
            }
        }

        public class SegmentDataTableRow : DataRow
        {
            internal SegmentDataTableRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Each property casts the stored object, so a column holding DBNull makes the getter
            /// throw an InvalidCastException.
            /// </summary>
            public int Nummer { get { return (int)this["Nummer"]; } set { this["Nummer"] = value; } }
            public int Start { get { return (int)this["Start"]; } set { this["Start"] = value; } }
            public int Stop { get { return (int)this["Stop"]; } set { this["Stop"] = value; } }
            public int Lücke { get { return (int)this["Lücke"]; } set { this["Lücke"] = value; } }
            public bool Aktiv { get { return (bool)this["Aktiv"]; } set { this["Aktiv"] = value; } }
            /// <summary>
            /// The property name uses an underscore where the column name has a space.
            /// </summary>
            public int Scan_Lücke { get { return (int)this["Scan Lücke"]; } set { this["Scan Lücke"] = value; } }
            public bool Extremwerte { get { return (bool)this["Extremwerte"]; } set { this["Extremwerte"] = value; } }
            public int MinX { get { return (int)this["MinX"]; } set { this["MinX"] = value; } }
            public int MaxX { get { return (int)this["MaxX"]; } set { this["MaxX"] = value; } }
            public int MinY { get { return (int)this["MinY"]; } set { this["MinY"] = value; } }
            public int MaxY { get { return (int)this["MaxY"]; } set { this["MaxY"] = value; } }
            public ushort MinRadius { get { return (ushort)this["MinRadius"]; } set { this["MinRadius"] = value; } }
            public ushort MaxRadius { get { return (ushort)this["MaxRadius"]; } set { this["MaxRadius"] = value; } }

            public bool IsMinXNull() { return IsNull("MinX"); }
            public bool IsMaxXNull() { return IsNull("MaxX"); }
            public bool IsMinYNull() { return IsNull("MinY"); }
            public bool IsMaxYNull() { return IsNull("MaxY"); }
            public bool IsMinRadiusNull() { return IsNull("MinRadius"); }
            public bool IsMaxRadiusNull() { return IsNull("MaxRadius"); }

            /// <summary>
            /// Assigning DBNull.Value clears a limit; the typed setters have no other way to store
            /// "no value".
            /// </summary>
            public void SetMinXNull() { this["MinX"] = DBNull.Value; }
            public void SetMaxXNull() { this["MaxX"] = DBNull.Value; }
            public void SetMinYNull() { this["MinY"] = DBNull.Value; }
            public void SetMaxYNull() { this["MaxY"] = DBNull.Value; }
            public void SetMinRadiusNull() { this["MinRadius"] = DBNull.Value; }
            public void SetMaxRadiusNull() { this["MaxRadius"] = DBNull.Value; }
        }
    }
}
