// Stand-in for the commercial WinForms control suite (Infragistics.Win.UltraWinGrid): the grid
// types the program uses.
namespace Infragistics.Win.UltraWinGrid
{
    public enum ColumnStyle
    {
        Default
    }
}
