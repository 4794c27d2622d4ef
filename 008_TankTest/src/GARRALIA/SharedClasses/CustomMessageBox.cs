using System.Drawing;
using System.Windows.Forms;

namespace GARRALIA.SharedClasses.Application
{
    /// <summary>
    /// A message box that shows the caller's own icon.
    /// </summary>
    public static class CustomMessageBox
    {
        public enum eDialogButtons { OK, OKCancel, YesNo }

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
                form.Controls.Add(new PictureBox { Image = icon, Location = new Point(12, 12), Size = new Size(48, 48), SizeMode = PictureBoxSizeMode.Zoom });
                form.Controls.Add(new Label { Text = text, Location = new Point(72, 12), Size = new Size(336, 110) });

                DialogResult[] results = buttons == eDialogButtons.OK ? new[] { DialogResult.OK }
                    : buttons == eDialogButtons.OKCancel ? new[] { DialogResult.OK, DialogResult.Cancel } : new[] { DialogResult.Yes, DialogResult.No };
                for (int i = 0; i < results.Length; i++)
                {
                    Button button = new Button { Text = results[i].ToString(), DialogResult = results[i], Location = new Point(form.ClientSize.Width - 90 * (results.Length - i), 132), Size = new Size(80, 26) };
                    form.Controls.Add(button);
                    if (i == 0) form.AcceptButton = button;
                    if (i == results.Length - 1) form.CancelButton = button;
                }
                return form.ShowDialog();
            }
        }
    }
}
