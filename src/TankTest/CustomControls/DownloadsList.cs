/*
 * Hosts a single read-only list view, docked to fill the control and shown in list style.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;

namespace TankTest.CustomControls
{
    public class DownloadsList : UserControl
    {
        private System.ComponentModel.IContainer components;
        private UltraListView lstDownloads;

        public DownloadsList()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is never assigned in the shown code, so only base disposal
            // runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit/EndInit and SuspendLayout/ResumeLayout delay the list view's setup and the
        /// layout pass until every property is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstDownloads = new UltraListView();
            ((System.ComponentModel.ISupportInitialize)(this.lstDownloads)).BeginInit();
            this.SuspendLayout();
            // 
            // lstDownloads
            // 
            this.lstDownloads.Dock = DockStyle.Fill;
            this.lstDownloads.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            this.lstDownloads.Location = new Point(0, 0);
            this.lstDownloads.Name = "lstDownloads";
            this.lstDownloads.Size = new Size(162, 150);
            this.lstDownloads.TabIndex = 0;
            this.lstDownloads.View = UltraListViewStyle.List;
            // 
            // DownloadsList
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.lstDownloads);
            this.Name = "DownloadsList";
            this.Size = new Size(162, 150);
            ((System.ComponentModel.ISupportInitialize)(this.lstDownloads)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
