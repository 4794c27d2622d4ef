/*
 * A fixed-layout dialog that collects the report template, site name, address and operator. The
 * caller passes the available templates and the last template and operator used, and these
 * preselect the fields. The caller then reads the fields directly after an OK result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TankTest.Common.Interfaces;

namespace TankTest.Forms
{
    /// <summary>
    /// Takes what a report needs besides the measurements: the template, the site and the
    /// operator.
    /// </summary>
    public class frmCreateReport : Form
    {
        /// <summary>
        /// DisplayMember makes the list show each template's Name while SelectedItem stays the
        /// template object.
        /// </summary>
        internal readonly ComboBox cboTemplate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(IReportTemplate.Name) };
        internal readonly TextBox txtSiteName = new TextBox();
        internal readonly TextBox txtSiteAddress = new TextBox { Multiline = true, AcceptsReturn = true };
        internal readonly TextBox txtOperator = new TextBox();
        /// <summary>
        /// The button's DialogResult closes the dialog with OK without any handler, so empty site
        /// or operator fields are accepted.
        /// </summary>
        internal readonly Button btnCreate = new Button { Text = "Create", DialogResult = DialogResult.OK };
        internal readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public frmCreateReport(IList<IReportTemplate> templates, string lastTemplate, string lastOperator)
        {
            Text = "Create report";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(420, 230);
            AcceptButton = btnCreate;
            CancelButton = btnCancel;

            // Rows are placed by pixel top. The address box is 60 high, so the next row starts at
            // 76 + 60 + 12 = 148.
            AddRow(12, "Template", cboTemplate, 20);
            AddRow(44, "Site", txtSiteName, 20);
            AddRow(76, "Address", txtSiteAddress, 60);
            AddRow(148, "Operator", txtOperator, 20);
            btnCreate.Location = new Point(240, 190);
            btnCancel.Location = new Point(325, 190);
            Controls.Add(btnCreate);
            Controls.Add(btnCancel);

            cboTemplate.Items.AddRange(templates.Cast<object>().ToArray());
            // The template whose Name matches lastTemplate is chosen, otherwise the first one.
            // With no templates the selection is null and Template returns null, which frmMain
            // checks.
            cboTemplate.SelectedItem = templates.FirstOrDefault(t => t.Name == lastTemplate) ?? templates.FirstOrDefault();
            txtOperator.Text = lastOperator;
        }

        public IReportTemplate Template
        {
            // The cast yields null when nothing is selected.
            get { return (IReportTemplate)cboTemplate.SelectedItem; }
        }

        private void AddRow(int top, string caption, Control field, int height)
        {
            // The label sits 3 pixels lower than its field so their text lines up.
            Controls.Add(new Label { Text = caption, Location = new Point(12, top + 3), Size = new Size(110, 20) });
            field.Location = new Point(130, top);
            // The field spans x 130 to 400, inside the 420-wide client area.
            field.Size = new Size(270, height);
            Controls.Add(field);
        }
    }
}
