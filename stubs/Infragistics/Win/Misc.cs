// Stand-in for the commercial WinForms control suite (Infragistics.Win.Misc): its group box on a
// standard GroupBox.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraGroupBox : GroupBox, ISupportInitialize
    {
        public Appearance HeaderAppearance { get; } = new Appearance();

        public void BeginInit()
        {
        }

        /// <summary>Applies the header appearance to the caption.</summary>
        public void EndInit()
        {
            if (!HeaderAppearance.ForeColor.IsEmpty) ForeColor = HeaderAppearance.ForeColor;
            Font = HeaderAppearance.FontData.ApplyTo(Font);
        }
    }
}
