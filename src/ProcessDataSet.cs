using System.Data;

namespace BriviNex
{
    /// <summary>
    /// Data set behind the main window's process data binding: one table, ProcessDataTable.
    /// </summary>
    public class ProcessDataSet : DataSet
    {
        public ProcessDataSet()
        {
            Tables.Add("ProcessDataTable");
        }
    }
}
