// Stand-in for the commercial control suite's portable chart types (Infragistics.Portable.*):
// the geometry, brush and marker-attribute types src/Infragistics name. Only Rect does
// anything: it converts to and from System.Drawing.RectangleF.
using System;
using System.Collections.Generic;

namespace Infragistics.Portable
{
    internal struct Rect
    {
        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public static explicit operator Rect(System.Drawing.RectangleF rect)
        {
            return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }

        public static explicit operator System.Drawing.RectangleF(Rect rect)
        {
            return new System.Drawing.RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
        }
    }

    internal struct Point
    {
    }

    internal struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }
    }

    internal class PointCollection : List<Point>
    {
    }

    internal interface IFastItemColumn<T>
    {
    }
}

namespace Infragistics.Portable.Graphics.Media
{
    public class Brush
    {
    }

    internal class GeometryCollection
    {
    }
}

namespace Infragistics.Portable.Charts
{
    public class FinancialCalculationDataSource
    {
    }
}

namespace Infragistics.Portable.Charts.VisualData
{
    public class ChartVisualData
    {
    }
}

namespace Infragistics.Portable.Runtime
{
    internal class DontObfuscateAttribute : Attribute
    {
    }

    internal class ClientNameAttribute : Attribute
    {
        public ClientNameAttribute(string name)
        {
        }
    }

    internal class WidgetIgnoreDependsAttribute : Attribute
    {
        public WidgetIgnoreDependsAttribute(string name)
        {
        }
    }

    internal class MainWidgetAttribute : Attribute
    {
        public MainWidgetAttribute(string name)
        {
        }
    }

    internal class WidgetModuleAttribute : Attribute
    {
        public WidgetModuleAttribute(string name)
        {
        }
    }
}
