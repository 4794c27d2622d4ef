/*
 * A dialog that shows the machine's hardware code, prefills the stored licence values, and on OK
 * writes the entered values to the licence file. It can also store a UI language in the user
 * configuration. The language row is hidden until a caller sets ShowLanguageList. The OK handler
 * sets DialogResult only after all storing is done, and that is what closes the dialog. Cancel
 * closes through the button's own DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TankTest.BAL;
using TankTest.Common.Interfaces;
using TankTest.XML;

namespace TankTest.License
{
    /// <summary>
    /// Shows this machine's hardware code and takes the licence data. OK stores it in the licence
    /// file (the caller checks it again); Cancel stores nothing.
    /// </summary>
    public class LicenceForm : Form
    {
        /// <summary>
        /// Read-only, so the stored hardware code is always the one computed for this machine.
        /// </summary>
        internal readonly TextBox txtHardwareCode = new TextBox { ReadOnly = true };
        internal readonly TextBox txtSerial = new TextBox();
        internal readonly TextBox txtUsername = new TextBox();
        internal readonly TextBox txtCompany = new TextBox();
        internal readonly TextBox txtUpdateLicense = new TextBox();
        internal readonly ComboBox cboLanguage = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// Unlike Cancel, OK has no DialogResult of its own; btnOK_Click sets it after saving.
        /// </summary>
        internal readonly Button btnOK = new Button { Text = "OK" };
        internal readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        /// <summary>
        /// Kept as a field so ShowLanguageList can hide the label together with the list.
        /// </summary>
        private readonly Label lblLanguage = new Label { Text = "Language" };

        public LicenceForm()
        {
            Text = "Licence";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(420, 250);
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            // Rows are 32 pixels apart. Row 5 puts its label at y 175 and its field at y 172,
            // above the buttons at 210.
            AddRow(0, "Hardware code", txtHardwareCode);
            AddRow(1, "Serial", txtSerial);
            AddRow(2, "User", txtUsername);
            AddRow(3, "Company", txtCompany);
            AddRow(4, "Update licence", txtUpdateLicense);
            AddRow(5, lblLanguage, cboLanguage);
            btnOK.Location = new Point(240, 210);
            btnCancel.Location = new Point(325, 210);
            btnOK.Click += btnOK_Click;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);

            // No item is preselected, so SelectedItem stays null unless the user picks a language.
            cboLanguage.Items.AddRange(new object[] { "en", "fr", "it", "nl" });
            txtHardwareCode.Text = LicenseLogic.GetHardwareCode();
            // The current licence values prefill the boxes, so OK without edits stores them again.
            LicenseInfo li = new LicenseLogic().p_LicenseInfo;
            txtSerial.Text = li.p_SerialNr;
            txtUsername.Text = li.p_Username;
            txtCompany.Text = li.p_Company;
            txtUpdateLicense.Text = li.p_UpdateLicenseNr;
            // Hidden by default; the language part of btnOK_Click runs only when a caller shows
            // it.
            ShowLanguageList = false;
        }

        /// <summary>Shows the list of user interface languages.</summary>
        public bool ShowLanguageList
        {
            get { return cboLanguage.Visible; }
            set
            {
                // The label follows the list so a hidden list leaves no caption behind.
                cboLanguage.Visible = value;
                lblLanguage.Visible = value;
            }
        }

        private void AddRow(int row, string caption, Control field)
        {
            // Wraps the caption in a new label so both overloads share one layout.
            AddRow(row, new Label { Text = caption }, field);
        }

        private void AddRow(int row, Label label, Control field)
        {
            label.Location = new Point(12, 15 + row * 32);
            label.Size = new Size(110, 20);
            field.Location = new Point(130, 12 + row * 32);
            field.Size = new Size(270, 20);
            Controls.Add(label);
            Controls.Add(field);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // User-entered fields are trimmed of surrounding spaces. The hardware code is taken as
            // shown.
            LicenseInfo li = new LicenseInfo
            {
                p_SerialNr = txtSerial.Text.Trim(),
                p_HardwareCode = txtHardwareCode.Text,
                p_Username = txtUsername.Text.Trim(),
                p_Company = txtCompany.Text.Trim(),
                p_UpdateLicenseNr = txtUpdateLicense.Text.Trim()
            };
            XMLLicenseInfo xmlLicenseInfo = new XMLLicenseInfo();
            // The document is opened before both store calls, which write the licence and
            // update-licence values.
            xmlLicenseInfo.OpenDocument();
            xmlLicenseInfo.StoreLicenceParameters(li);
            xmlLicenseInfo.StoreUpdateLicenceParameters(li);

            // The culture is saved only when the list is visible and a language was chosen.
            if (ShowLanguageList && cboLanguage.SelectedItem != null)
            {
                IUserConfig userConfig = UserConfigController.GetData();
                userConfig.UICulture = (string)cboLanguage.SelectedItem;
                UserConfigController.Save(userConfig);
                // The new culture is applied in this run as well as saved for the next one.
                Settings.InitCultureInfo(userConfig.UICulture);
            }
            // Setting DialogResult on a modal form closes it with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
