// Stand-in for the ReflectionStudio shell: its filtering grid, here a plain DataGrid.
using System.Windows.Controls;

namespace Labs.Filtering
{
    public class FilteringDataGrid : DataGrid { }
}
