/*
 * Holds per-band grid settings.
 */
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Linq;


namespace TankTest.ViewModels
{
    public class GridConfig
    {
        public List<GridBandConfig> Bands { get; set; }
        public GridConfig()
        {
            Bands = new List<GridBandConfig>();
        }

        public GridBandConfig GetBandConfig(string key, int index)
        {
            // An entry with Index -1 matches by key, any other entry matches by index. The first
            // match in list order is returned, or null if none matches.
            return Bands.Where(b => (b.Index > -1 && b.Index == index) || (b.Index == -1 && b.Key == key)).FirstOrDefault();
        }
    }
    
}
