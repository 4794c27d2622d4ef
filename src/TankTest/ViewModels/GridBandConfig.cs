using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TankTest.ViewModels
{
    /// <summary>
    /// How one grid band is shown: matched by Index, or by Key when Index is -1.
    /// </summary>
    public class GridBandConfig
    {
        public int Index { get; set; }
        public string Key { get; set; }
        public List<GridColumnConfig> Columns { get; set; }

        public GridBandConfig()
        {
            Index = -1;
            Columns = new List<GridColumnConfig>();
        }

        /// <summary>The columns that the grid does not bind and must add itself.</summary>
        public IEnumerable<GridColumnConfig> GetManualGridColumns()
        {
            return Columns.Where(c => c.ManualGridColumn != null);
        }

        /// <summary>The config of the column with this key, or null.</summary>
        public GridColumnConfig GetColumnConfig(string key)
        {
            return Columns.FirstOrDefault(c => c.Key == key);
        }
    }

    public class GridColumnConfig
    {
        public string Key { get; set; }
        public int Position { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public HAlign HAlign { get; set; }
        public HAlign HAlignCaption { get; set; }
        public HAlign HAlignImage { get; set; }
        public DefaultableBoolean MultiLine { get; set; }
        public bool Hidden { get; set; }
        public ColumnStyle Style { get; set; }
        public string Format { get; set; } = string.Empty;
        public ManualGridColumn ManualGridColumn { get; set; }
    }

    /// <summary>A column the grid adds itself, of the given type.</summary>
    public class ManualGridColumn
    {
        public Type DataType { get; set; }
    }
}
