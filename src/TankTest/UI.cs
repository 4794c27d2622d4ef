/*
 * Two static user-interface helpers: one shows an error text in a message box, the other turns the
 * wait cursor on or off.
 */
using System.Windows.Forms;

namespace TankTest
{
    public class UI
    {
        public UI()
        {
        }

        public static void ShowError( string msg )
        {
            MessageBox.Show( msg );
        }

        public static void Hourglass( bool Show )
        {			
            Cursor.Current = ( Show ) ? Cursors.WaitCursor : Cursors.Default;
        }
    }
}
