#pragma warning disable 0109

using Infragistics.Win;

namespace TankTest.Forms
{
    partial class frmOpenPreviousDownload
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		
        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOpenPreviousDownload));
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance("GARRALIA_Button", 1217806767);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
            this.frmOpenData_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOpen2 = new Infragistics.Win.Misc.UltraButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlMenu = new Infragistics.Win.Misc.UltraPanel();
            this.downloadLogGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.downloadLogBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.frmOpenData_Fill_Panel.ClientArea.SuspendLayout();
            this.frmOpenData_Fill_Panel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.pnlMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.downloadLogGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.downloadLogBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // frmOpenData_Fill_Panel
            // 
            // 
            // frmOpenData_Fill_Panel.ClientArea
            // 
            this.frmOpenData_Fill_Panel.ClientArea.Controls.Add(this.tableLayoutPanel1);
            this.frmOpenData_Fill_Panel.ClientArea.Controls.Add(this.panel1);
            this.frmOpenData_Fill_Panel.ClientArea.Controls.Add(this.pnlMenu);
            this.frmOpenData_Fill_Panel.ClientArea.Controls.Add(this.downloadLogGrid);
            this.frmOpenData_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.frmOpenData_Fill_Panel, "frmOpenData_Fill_Panel");
            this.frmOpenData_Fill_Panel.Name = "frmOpenData_Fill_Panel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.btnOpen2);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btnOpen2
            // 
            this.btnOpen2.Appearance = new Infragistics.Win.LinkedAppearance(1217806767);
            appearance13.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            appearance13.FontData.Name = resources.GetString("resource.Name");
            appearance13.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            appearance13.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(75)))), ((int)(((byte)(133)))));
            appearance13.Image = global::TankTest.Properties.Resources.icoBrowseDownloads;
            this.btnOpen2.Appearances.Add(appearance13);
            resources.ApplyResources(this.btnOpen2, "btnOpen2");
            this.btnOpen2.ImageSize = new System.Drawing.Size(29, 30);
            this.btnOpen2.Name = "btnOpen2";
            this.btnOpen2.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pnlMenu
            // 
            resources.ApplyResources(this.pnlMenu, "pnlMenu");
            this.pnlMenu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlMenu.Name = "pnlMenu";
            // 
            // downloadLogGrid
            // 
            resources.ApplyResources(this.downloadLogGrid, "downloadLogGrid");
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.downloadLogGrid.DisplayLayout.Appearance = appearance1;
            this.downloadLogGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.downloadLogGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.downloadLogGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance17.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance17.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance17.BorderColor = System.Drawing.SystemColors.Window;
            this.downloadLogGrid.DisplayLayout.GroupByBox.Appearance = appearance17;
            appearance23.ForeColor = System.Drawing.SystemColors.GrayText;
            this.downloadLogGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance23;
            this.downloadLogGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance29.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance29.BackColor2 = System.Drawing.SystemColors.Control;
            appearance29.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance29.ForeColor = System.Drawing.SystemColors.GrayText;
            this.downloadLogGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance29;
            this.downloadLogGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.downloadLogGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance45.BackColor = System.Drawing.SystemColors.Window;
            appearance45.ForeColor = System.Drawing.SystemColors.ControlText;
            this.downloadLogGrid.DisplayLayout.Override.ActiveCellAppearance = appearance45;
            appearance49.BackColor = System.Drawing.Color.White;
            appearance49.ForeColor = System.Drawing.SystemColors.ControlText;
            this.downloadLogGrid.DisplayLayout.Override.ActiveRowAppearance = appearance49;
            this.downloadLogGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.downloadLogGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.downloadLogGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.downloadLogGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.downloadLogGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance51.BackColor = System.Drawing.SystemColors.Window;
            this.downloadLogGrid.DisplayLayout.Override.CardAreaAppearance = appearance51;
            appearance47.BorderColor = System.Drawing.Color.Silver;
            appearance47.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.downloadLogGrid.DisplayLayout.Override.CellAppearance = appearance47;
            this.downloadLogGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.downloadLogGrid.DisplayLayout.Override.CellPadding = 0;
            appearance56.BackColor = System.Drawing.SystemColors.Control;
            appearance56.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance56.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance56.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance56.BorderColor = System.Drawing.SystemColors.Window;
            this.downloadLogGrid.DisplayLayout.Override.GroupByRowAppearance = appearance56;
            resources.ApplyResources(appearance58, "appearance11");
            this.downloadLogGrid.DisplayLayout.Override.HeaderAppearance = appearance58;
            this.downloadLogGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.downloadLogGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance48.BackColor = System.Drawing.SystemColors.Window;
            appearance48.BorderColor = System.Drawing.Color.Silver;
            this.downloadLogGrid.DisplayLayout.Override.RowAppearance = appearance48;
            this.downloadLogGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.downloadLogGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.downloadLogGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.downloadLogGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance55.BackColor = System.Drawing.SystemColors.ControlLight;
            this.downloadLogGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance55;
            this.downloadLogGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.downloadLogGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.downloadLogGrid.Name = "downloadLogGrid";
            this.downloadLogGrid.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.downloadLogGrid_DoubleClickRow);
            // 
            // downloadLogBindingSource
            // 
            this.downloadLogBindingSource.AllowNew = false;
            // 
            // frmOpenPreviousDownload
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.frmOpenData_Fill_Panel);
            this.Name = "frmOpenPreviousDownload";
            this.ShowInTaskbar = false;
            this.frmOpenData_Fill_Panel.ClientArea.ResumeLayout(false);
            this.frmOpenData_Fill_Panel.ClientArea.PerformLayout();
            this.frmOpenData_Fill_Panel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.pnlMenu.ResumeLayout(false);
            this.pnlMenu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.downloadLogGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.downloadLogBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
		
	#endregion
		
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource downloadLogBindingSource;
        private Infragistics.Win.Misc.UltraPanel frmOpenData_Fill_Panel;
        private Infragistics.Win.UltraWinGrid.UltraGrid downloadLogGrid;
        private Infragistics.Win.Misc.UltraPanel pnlMenu;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private Infragistics.Win.Misc.UltraButton btnOpen2;
    }
}
