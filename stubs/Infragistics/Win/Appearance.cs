// Stand-in for the commercial WinForms control suite (Infragistics.Win): the appearance types
// the program's controls set (data holders that the stand-in controls map onto standard WinForms
// properties) and the UI elements its creation and draw filters are handed.
using System.Drawing;

namespace Infragistics.Win
{
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }

    public enum HAlign { Default, Left, Center }
    public enum VAlign { Default, Top, Middle }
    public enum GradientStyle { Default, Vertical, Horizontal }
    public enum GradientAlignment { Default, Element }
    public enum TextTrimming { Default, EllipsisCharacter }
    public enum UIElementBorderStyle { Default, Solid, Dotted }
    public enum HeaderStyle { Default, Standard, WindowsXPCommand }
    public enum Office2010ColorScheme { Silver }

    /// <summary>The colour scheme of the Office 2010 look (kept; the standard controls draw as they do).</summary>
    public static class Office2010ColorTable
    {
        public static Office2010ColorScheme ColorScheme { get; set; }
    }

    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }
        public string Name { get; set; }
        public string BoldAsString
        {
            get { return Bold.ToString(); }
            set { Bold = (DefaultableBoolean)System.Enum.Parse(typeof(DefaultableBoolean), value); }
        }
        public float SizeInPoints { get; set; }

        /// <summary>The font these settings give when applied to baseFont.</summary>
        public Font ApplyTo(Font baseFont)
        {
            FontStyle style = baseFont.Style;
            if (Bold == DefaultableBoolean.True) style |= FontStyle.Bold;
            return new Font(Name ?? baseFont.FontFamily.Name, SizeInPoints > 0 ? SizeInPoints : baseFont.SizeInPoints, style);
        }
    }

    public class Appearance
    {
        public Appearance()
        {
        }

        /// <summary>A named appearance that LinkedAppearance objects with the same hash refer to.</summary>
        public Appearance(string key, int hash)
        {
            Hash = hash;
        }

        public int Hash { get; protected set; }
        public Color BorderColor2 { get; set; }
        public Color BorderColor3DBase { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }
        public HAlign ImageHAlign { get; set; }
        public string ForceApplyResources { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public Image Image { get; set; }
        public FontData FontData { get; } = new FontData();
    }
}

namespace Infragistics.Win
{
    /// <summary>Refers to the appearance with the same hash in a control's Appearances.</summary>
    public class LinkedAppearance : Appearance
    {
        public LinkedAppearance(int hash)
        {
            Hash = hash;
        }
    }

    /// <summary>The colours a draw filter may change before an element is drawn.</summary>
    public class AppearanceData
    {
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }

    [System.Flags]
    public enum DrawPhase
    {
        None = 0,
        BeforeDrawElement = 1
    }

    public struct UIElementDrawParams
    {
        public UIElementDrawParams(UIElement element, AppearanceData appearanceData)
        {
            Element = element;
            AppearanceData = appearanceData;
        }

        public UIElement Element { get; private set; }
        public AppearanceData AppearanceData { get; private set; }
    }

    public interface IUIElementCreationFilter
    {
        void AfterCreateChildElements(UIElement parent);
        bool BeforeCreateChildElements(UIElement parent);
    }

    public interface IUIElementDrawFilter
    {
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
    }

    /// <summary>
    /// A part of a control's drawing: its rectangle, its child elements, and the objects it shows
    /// (found by GetContext in it or its parents).
    /// </summary>
    public class UIElement
    {
        private readonly object[] m_contexts;

        public UIElement(UIElement parent, params object[] contexts)
        {
            Parent = parent;
            m_contexts = contexts;
            ChildElements = new UIElementsCollection();
        }

        public UIElement Parent { get; private set; }
        public Rectangle Rect { get; set; }
        public Rectangle RectInsideBorders
        {
            get { return Rectangle.Inflate(Rect, -1, -1); }
        }
        public UIElementsCollection ChildElements { get; private set; }

        public object GetContext(System.Type type)
        {
            foreach (object context in m_contexts)
            {
                if (type.IsInstanceOfType(context)) return context;
            }
            return Parent != null ? Parent.GetContext(type) : null;
        }
    }

    public class UIElementsCollection : System.Collections.ObjectModel.Collection<UIElement>
    {
    }

    public class EmbeddableCheckUIElement : UIElement
    {
        public EmbeddableCheckUIElement(UIElement parent) : base(parent) { }
    }

    public class TextSectionUIElement : UIElement
    {
        public TextSectionUIElement(UIElement parent) : base(parent) { }
    }
}
