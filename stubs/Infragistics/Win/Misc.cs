// Stand-in for the commercial WinForms control suite (Infragistics.Win.Misc, UltraWinEditors,
// UltraWinListView, FormattedLinkLabel): its simple controls on the standard WinForms ones; the
// namespaces UltraWinChart and UltraWinToolbars, which the program imports but does not use.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraGroupBox : GroupBox, ISupportInitialize
    {
        public Appearance HeaderAppearance { get; set; } = new Appearance();

        public void BeginInit()
        {
        }

        /// <summary>Applies the header appearance to the caption.</summary>
        public void EndInit()
        {
            if (!HeaderAppearance.ForeColor.IsEmpty) ForeColor = HeaderAppearance.ForeColor;
            // The header appearance is applied once, here; unlike the suite's group box, later
            // changes to it or its font data are not shown.
            Font = HeaderAppearance.FontData.ApplyTo(Font);
        }
    }

    /// <summary>A label showing the colour and font of its appearance; Padding is a Size here.</summary>
    public class UltraLabel : Label
    {
        private Appearance m_appearance = new Appearance();

        public Appearance Appearance
        {
            get { return m_appearance; }
            set
            {
                m_appearance = value;
                // Only fore colour and font are taken, at assignment; alignment, back colour and
                // image are ignored, and later edits to the appearance do not show as they do in
                // the suite's label.
                if (!value.ForeColor.IsEmpty) ForeColor = value.ForeColor;
                Font = value.FontData.ApplyTo(Font);
            }
        }

        public Size InnerBorderPadding { get; set; }

        public new Size Padding
        {
            get { return new Size(base.Padding.Left, base.Padding.Top); }
            set { base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height); }
        }
    }

    /// <summary>A panel whose content goes into its client area.</summary>
    public class UltraPanel : Panel
    {
        public UltraPanel()
        {
            ClientArea = new Panel { Dock = DockStyle.Fill };
            Controls.Add(ClientArea);
        }

        public Panel ClientArea { get; private set; }

        /// <summary>The panel's colours.</summary>
        public Appearance Appearance
        {
            get { return m_appearance; }
            set
            {
                m_appearance = value;
                // Only the back colour is taken, at assignment.
                if (!value.BackColor.IsEmpty) BackColor = value.BackColor;
            }
        }

        private Appearance m_appearance = new Appearance();
    }

    /// <summary>A button showing the image, colour and font of its appearance.</summary>
    public class UltraButton : Button
    {
        private Appearance m_appearance = new Appearance();

        public UltraButton()
        {
            Appearances = new AppearancesCollection(this);
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public AppearancesCollection Appearances { get; private set; }
        public Size ImageSize { get; set; }

        public Appearance Appearance
        {
            get { return m_appearance; }
            set
            {
                m_appearance = value;
                ApplyAppearance();
            }
        }

        internal void ApplyAppearance()
        {
            Appearance appearance = m_appearance;
            if (appearance is LinkedAppearance)
            {
                foreach (Appearance named in Appearances)
                {
                    if (named.Hash == appearance.Hash) appearance = named;
                }
            }
            if (appearance.Image != null) Image = appearance.Image;
            if (!appearance.ForeColor.IsEmpty) ForeColor = appearance.ForeColor;
            Font = appearance.FontData.ApplyTo(Font);
        }

        public class AppearancesCollection : Collection<Appearance>
        {
            private readonly UltraButton m_owner;

            internal AppearancesCollection(UltraButton owner)
            {
                m_owner = owner;
            }

            protected override void InsertItem(int index, Appearance item)
            {
                base.InsertItem(index, item);
                m_owner.ApplyAppearance();
            }
        }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraCheckEditor : CheckBox, ISupportInitialize
    {
        private Appearance m_appearance = new Appearance();

        public new Appearance Appearance
        {
            get { return m_appearance; }
            set
            {
                m_appearance = value;
                // Only the fore colour is taken, at assignment; font and the other settings are
                // ignored.
                if (!value.ForeColor.IsEmpty) ForeColor = value.ForeColor;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class UltraPictureBox : PictureBox
    {
        public UltraPictureBox()
        {
            SizeMode = PictureBoxSizeMode.AutoSize;
        }
    }

    /// <summary>The element that draws a picture box's image inside another element.</summary>
    public class UltraPictureBoxControlUIElement : UIElement
    {
        public UltraPictureBoxControlUIElement(UltraPictureBox pictureBox)
            : base(null)
        {
            PictureBox = pictureBox;
        }

        public UltraPictureBox PictureBox { get; private set; }
    }
}

namespace Infragistics.Win.UltraWinListView
{
    public enum UltraListViewStyle { Icons, List }

    public class UltraListViewItemSettings
    {
        public DefaultableBoolean AllowEdit { get; set; }
    }

    public class UltraListView : ListView, ISupportInitialize
    {
        public UltraListViewItemSettings ItemSettings { get; } = new UltraListViewItemSettings();

        public new UltraListViewStyle View
        {
            get { return base.View == System.Windows.Forms.View.List ? UltraListViewStyle.List : UltraListViewStyle.Icons; }
            set { base.View = value == UltraListViewStyle.List ? System.Windows.Forms.View.List : System.Windows.Forms.View.LargeIcon; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            LabelEdit = ItemSettings.AllowEdit == DefaultableBoolean.True;
        }
    }
}

namespace Infragistics.Win.FormattedLinkLabel
{
    public class LinkClickedEventArgs : EventArgs
    {
    }

    public delegate void LinkClickedEventHandler(object sender, LinkClickedEventArgs e);

    public class FormattedLinkEditor
    {
        /// <summary>
        /// Nothing here raises LinkClicked, and this editor is not a control, so no link can be
        /// clicked.
        /// </summary>
        public event LinkClickedEventHandler LinkClicked;
    }
}

namespace Infragistics.Win.UltraWinChart
{
    /// <summary>Only so the namespace is seen from the program.</summary>
    internal static class Namespace
    {
    }
}

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>Only so the namespace is seen from the program.</summary>
    internal static class Namespace
    {
    }
}
