/*
 * Builds and shows a fixed-size modal dialog with the caller's bitmap at the top left, the text
 * beside it and OK and Cancel at the bottom right, then returns the button's result. A new form is
 * created for each call and disposed once ShowDialog returns.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GARRALIA.SharedClasses.Application
{
    /// <summary>
    /// A message box that shows the caller's own icon, with OK and Cancel.
    /// </summary>
    public static class CustomMessageBox
    {
        public enum eDialogButtons { OKCancel }

        public static DialogResult Show(string text, string caption, eDialogButtons buttons, Bitmap icon)
        {
            using (Form form = new Form())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MaximizeBox = false;
                form.MinimizeBox = false;
                form.ShowInTaskbar = false;
                form.ClientSize = new Size(420, 170);
                // Zoom scales the caller's bitmap to fit the 48 by 48 box and keeps its
                // proportions.
                form.Controls.Add(new PictureBox { Image = icon, Location = new Point(12, 12), Size = new Size(48, 48), SizeMode = PictureBoxSizeMode.Zoom });
                form.Controls.Add(new Label { Text = text, Location = new Point(72, 12), Size = new Size(336, 110) });

                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(240, 132), Size = new Size(80, 26) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(330, 132), Size = new Size(80, 26) };
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                // Enter presses OK and Escape presses Cancel. Closing the window by its close box
                // also returns Cancel.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog();
            }
        }
    }
}
