// Stand-in for the document generator library (WordDocumentGenerator.Library), written from its
// callers on DocumentFormat.OpenXml: puts new data into the line chart of a chart part.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using C = DocumentFormat.OpenXml.Drawing.Charts;

namespace WordDocumentGenerator.Library
{
    /// <summary>
    /// Columns by name: the first holds the categories (x), each further one the values of one
    /// series, in order. "" is a blank value.
    /// </summary>
    public class LineChartData
    {
        public Dictionary<string, List<string>> columnNameToSeries = new Dictionary<string, List<string>>();
    }

    public class LineChartEx
    {
        private readonly ChartPart chartPart;
        private readonly LineChartData data;

        public LineChartEx(ChartPart chartPart, LineChartData data)
        {
            this.chartPart = chartPart;
            this.data = data;
        }

        /// <summary>
        /// Updates the template's series in place (series i takes column i + 1), keeping their
        /// format: name, category cache and value cache. Blank values are left out, so the line
        /// has a gap there; numbers (given in the current culture) are written in the invariant
        /// culture.
        /// </summary>
        public void Refresh()
        {
            var columns = data.columnNameToSeries.ToList();
            var series = chartPart.ChartSpace.Descendants<C.LineChart>().First().Elements<C.LineChartSeries>().ToList();
            for (var i = 0; i < series.Count && i + 1 < columns.Count; i++)
            {
                var name = series[i].SeriesText?.Descendants<C.NumericValue>().FirstOrDefault();
                if (name != null)
                {
                    name.Text = columns[i + 1].Key;
                }
                Fill(series[i].GetFirstChild<C.CategoryAxisData>().Descendants<C.StringCache>().First(), columns[0].Value, false);
                Fill(series[i].GetFirstChild<C.Values>().Descendants<C.NumberingCache>().First(), columns[i + 1].Value, true);
            }
        }

        private static void Fill(OpenXmlCompositeElement cache, List<string> values, bool numbers)
        {
            cache.RemoveAllChildren<C.PointCount>();
            cache.RemoveAllChildren<C.StringPoint>();
            cache.RemoveAllChildren<C.NumericPoint>();

            OpenXmlElement last = new C.PointCount { Val = (uint)values.Count };
            var formatCode = cache.GetFirstChild<C.FormatCode>();
            if (formatCode == null)
            {
                cache.PrependChild(last);
            }
            else
            {
                cache.InsertAfter(last, formatCode);
            }

            for (var i = 0; i < values.Count; i++)
            {
                if (values[i] == "")
                {
                    continue;
                }
                OpenXmlElement point = numbers
                    ? (OpenXmlElement)new C.NumericPoint(new C.NumericValue(double.Parse(values[i], CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture))) { Index = (uint)i }
                    : new C.StringPoint(new C.NumericValue(values[i])) { Index = (uint)i };
                last = cache.InsertAfter(point, last);
            }
        }
    }
}
