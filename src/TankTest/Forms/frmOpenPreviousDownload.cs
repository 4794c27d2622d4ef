/*
 * Shows earlier downloads in a grid and hands the one the user picks back to the caller. The
 * constructor sets up the grid and calls InitGrid, which builds _gridConfig, before ShowData,
 * which binds the result of DownloadController.GetData and then reads that config. Bands and
 * columns with no config entry are hidden, and the rest get captions, widths, alignment and
 * positions from it. The Open button and a row double-click both store the row's list object in
 * SelectedDownload and set DialogResult to OK, which closes the dialog when it is shown modally.
 */
#pragma warning disable 0108
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using TankTest.BAL;
using TankTest.BAL.Translation;
using TankTest.Common;
using TankTest.Common.Interfaces;
using TankTest.ViewModels;


namespace TankTest.Forms
{
    public partial class frmOpenPreviousDownload : Form
    {
        /// <summary>
        /// Stays null until a row is taken. It can still be null after an OK result, when Open is
        /// pressed with no active row and a row count other than one.
        /// </summary>
        public IDownload SelectedDownload { get; set; }

        /// <summary>
        /// InitGridConfig replaces this instance. The initializer only keeps the field non-null
        /// before that happens.
        /// </summary>
        private GridConfig _gridConfig = new GridConfig();

        public frmOpenPreviousDownload()
        {
            SelectedDownload = null;
            InitializeComponent();
            // Gives the binding source the Download type as its item type but no items. ShowData
            // binds the grid directly and does not use this source.
            downloadLogBindingSource.DataSource = typeof(Download);

            // Must run before ShowData, because ShowData looks up every band and column in the
            // _gridConfig that InitGridConfig fills.
            InitGrid();
            ShowData();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Sets DialogResult before Close so that the caller's ShowDialog reports Cancel.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the active row first. If there is none, it takes the row only when the grid
                // holds exactly one. In any other case SelectedDownload keeps its previous value.
                if (downloadLogGrid.ActiveRow != null)
                    SelectedDownload = (IDownload) downloadLogGrid.ActiveRow.ListObject;
                else if (downloadLogGrid.Rows.Count == 1)
                    SelectedDownload = (IDownload) downloadLogGrid.Rows[0].ListObject;
            }
            finally
            {
                // Runs even if the cast throws, so the result is OK while the exception still
                // propagates. Setting DialogResult on a modal form closes it.
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private void InitGrid()
        {
            downloadLogGrid.DisplayLayout.Override.ExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
            downloadLogGrid.DisplayLayout.RowConnectorStyle = RowConnectorStyle.Dashed;
            downloadLogGrid.DisplayLayout.RowConnectorColor = System.Drawing.Color.Silver;
            downloadLogGrid.DisplayLayout.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            downloadLogGrid.DisplayLayout.SelectionOverlayColor = System.Drawing.Color.Transparent;
            downloadLogGrid.DisplayLayout.SelectionOverlayBorderThickness = 0;
            downloadLogGrid.DisplayLayout.SelectionOverlayBorderColor = System.Drawing.Color.Transparent;
            downloadLogGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            downloadLogGrid.DisplayLayout.Override.RowSizing = RowSizing.AutoFree;
            // Replaces the Middle alignment set a few lines earlier, so cell text ends up aligned
            // to the top.
            downloadLogGrid.DisplayLayout.Appearance.TextVAlign = Infragistics.Win.VAlign.Top;
            InitGridConfig();
        }

        private void InitGridConfig()
        {
            // Discards any earlier config, so calling this again rebuilds the layout from scratch.
            _gridConfig = new GridConfig();

            
            {
                GridBandConfig bandConfig = new GridBandConfig();
                bandConfig.Index = 0;
                // Starts at 1 because ShowData applies a position only when it is greater than
                // zero. The four columns get positions 1 to 4 in the order they are added.
                int pos = 1;

                {
                    var gridColumnConfig = new GridColumnConfig();
                    gridColumnConfig.Key = nameof(Download.EquipmentNr);
                    gridColumnConfig.Position = pos++;
                    gridColumnConfig.Caption = "GARRALIA";
                    gridColumnConfig.Width = 100;
                    gridColumnConfig.HAlignCaption = Infragistics.Win.HAlign.Center;
                    bandConfig.Columns.Add(gridColumnConfig);
                }
                {
                    var gridColumnConfig = new GridColumnConfig();
                    gridColumnConfig.Key = nameof(Download.DownloadedOn);
                    gridColumnConfig.Position = pos++;
                    gridColumnConfig.Caption = Labels.GridCaption_DownloadedOn;
                    gridColumnConfig.Width = 100;
                    gridColumnConfig.HAlign = Infragistics.Win.HAlign.Center;
                    gridColumnConfig.HAlignCaption = Infragistics.Win.HAlign.Center;
                    bandConfig.Columns.Add(gridColumnConfig);
                }

                {
                    var gridColumnConfig = new GridColumnConfig();
                    gridColumnConfig.Key = nameof(Download.LastEntry);
                    gridColumnConfig.Position = pos++;
                    gridColumnConfig.Caption = Labels.GridCaption_LastEntry;
                    gridColumnConfig.Width = 100;
                    gridColumnConfig.HAlign = Infragistics.Win.HAlign.Center;
                    gridColumnConfig.HAlignCaption = Infragistics.Win.HAlign.Center;
                    bandConfig.Columns.Add(gridColumnConfig);
                }


                {
                    var gridColumnConfig = new GridColumnConfig();
                    // The key is a member name. A grid column gets this config only if the bound
                    // data produced a column with that exact key.
                    gridColumnConfig.Key = nameof(Download.GetReportSummary);
                    gridColumnConfig.Position = pos++;
                    gridColumnConfig.Caption = Labels.GridCaption_Reports;
                    gridColumnConfig.HAlign = Infragistics.Win.HAlign.Left;
                    gridColumnConfig.HAlignCaption = Infragistics.Win.HAlign.Center;
                    // Together with RowSizing.AutoFree set in InitGrid, this lets a row grow tall
                    // enough for multi-line report text.
                    gridColumnConfig.MultiLine = Infragistics.Win.DefaultableBoolean.True;
                    bandConfig.Columns.Add(gridColumnConfig);
                }


                // Only band 0 is configured, so ShowData hides every other band.
                _gridConfig.Bands.Add(bandConfig);
            }
        }


        private void downloadLogGrid_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            // Reads the selected rows rather than the active row. The designer limits row
            // selection to Single, so at most one row counts. If none is selected, the
            // double-click does nothing.
            if (downloadLogGrid.Selected.Rows.Count > 0)
            {
                SelectedDownload = (IDownload)downloadLogGrid.Selected.Rows[0].ListObject;
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private void ShowData()
        {
            // Suspends painting while the data source is swapped. EndUpdate repaints once at the
            // end.
            downloadLogGrid.BeginUpdate();

            // The empty data member binds the returned object itself.
            downloadLogGrid.SetDataBinding(DownloadController.GetData(), "");
            downloadLogGrid.ResumeRowSynchronization();
            downloadLogGrid.EndUpdate();


            foreach (UltraGridBand band in downloadLogGrid.DisplayLayout.Bands)
            {
                // A null result means this band has no config, and the band is hidden.
                var bandConfig = _gridConfig.GetBandConfig(band.Key, band.Index);

                //Format Band appearance, sort order
                if (bandConfig == null)
                {
                    band.Hidden = true;
                }
                else
                {
                    //Format Bands
                    band.Override.CellAppearance.ForeColor = GARRALIA.SharedClasses.Style.Colors.BLUE_MEDIUM;
                    // Editing cells keep the same text colour as normal cells.
                    band.Override.EditCellAppearance.ForeColor = band.Override.CellAppearance.ForeColor;

                    band.Override.SelectedRowAppearance.ForeColor = GARRALIA.SharedClasses.Style.Colors.BLUE_DARK;
                    band.Override.SelectedRowAppearance.BackColor = GARRALIA.SharedClasses.Style.Colors.BLUE_LIGHT;

                    // The active row takes the selected-row colours, so a row activated by code or
                    // the keyboard looks the same as a clicked one.
                    band.Override.ActiveRowCellAppearance.ForeColor = band.Override.SelectedRowAppearance.ForeColor;
                    band.Override.ActiveRowCellAppearance.BackColor = band.Override.SelectedRowAppearance.BackColor;

                    // Selected cells keep normal cell colours, so only whole-row selection stands
                    // out.
                    band.Override.SelectedCellAppearance.ForeColor = band.Override.CellAppearance.ForeColor;
                    band.Override.SelectedCellAppearance.BackColor = band.Override.CellAppearance.BackColor;


                    if (band.Index == 0)
                    {
                        band.Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;

                        band.SortedColumns.Clear();
                        // The second argument marks the sort as descending, so the newest
                        // DownloadedOn comes first.
                        band.SortedColumns.Add(nameof(Download.DownloadedOn),true);

                        band.Override.AllowColSizing = AllowColSizing.Free;
                        // Hides the band header, not the column headers.
                        band.HeaderVisible = false;
                    }

                    // Adds any column the config asks for that the data does not supply, using the
                    // config's type. Image-typed columns are drawn as images.
                    foreach (GridColumnConfig col in bandConfig.GetManualGridColumns())
                    {
                        if (!band.Columns.Exists(col.Key))
                        {
                            var c = band.Columns.Add(col.Key);
                            c.DataType = col.ManualGridColumn.DataType;

                            if (c.DataType == typeof(System.Drawing.Image))
                                c.Style = ColumnStyle.Image;
                        }
                    }

                    //Format Columns
                    for (int i = band.Columns.Count - 1; i >= 0; i--)
                    {
                        UltraGridColumn col = band.Columns[i];

                        //Attempt to find config
                        GridColumnConfig colConfig = bandConfig.GetColumnConfig(col.Key);

                        //If config does not exist, hide column.
                        //On intialization, grid will display all available columns
                        if (colConfig == null)
                        {
                            // Columns from the data that have no config stay out of view.
                            col.Hidden = true;
                        }
                        else // Column Configuration found.
                        {
                            //Make column header transparent
                            col.Header.Appearance.ForeColor = System.Drawing.Color.Gray;
                            col.Header.Appearance.BackColor = System.Drawing.Color.Transparent;
                            col.Header.Appearance.BackColor2 = System.Drawing.Color.Transparent;
                            col.Header.Appearance.BorderColor = System.Drawing.Color.Transparent;
                            col.Header.Appearance.BorderColor2 = System.Drawing.Color.Transparent;
                            col.Header.Appearance.BorderColor3DBase = System.Drawing.Color.Transparent;


                            // Only a column keyed Selected can be edited by clicking. Every other
                            // column is read-only.
                            if (col.Key != nameof(Download.Selected))
                                col.CellActivation = Activation.NoEdit;
                            else
                                col.CellClickAction=CellClickAction.Edit;


                            col.Hidden = colConfig.Hidden;
                            col.Header.Caption = colConfig.Caption;

                            // A width of zero or less leaves the grid's own width untouched, and
                            // the same holds for MinWidth.
                            if (colConfig.Width > 0)
                                col.Width = colConfig.Width;
                            if (colConfig.MinWidth > 0)
                                col.MinWidth = colConfig.MinWidth;

                            col.Header.Appearance.TextHAlign = colConfig.HAlignCaption;
                            col.CellAppearance.TextHAlign = colConfig.HAlign;
                            col.CellAppearance.ImageHAlign = colConfig.HAlignImage;
                            col.CellMultiLine = colConfig.MultiLine;
                            col.Style = colConfig.Style;

                            if (
                                colConfig.Style == ColumnStyle.FormattedLinkLabel
                                )
                            {
                                (col.Editor as Infragistics.Win.FormattedLinkLabel.FormattedLinkEditor).LinkClicked +=
                                    lnkFiller_Click;
                            }

                            // Positions of zero or less keep the grid's default order.
                            if (colConfig.Position > 0)
                                col.Header.VisiblePosition = colConfig.Position;

                            // An empty format leaves any existing column format in place.
                            if (colConfig.Format != string.Empty)
                                col.Format = colConfig.Format;


                            if (col.DataType == typeof(DateTime) || col.DataType == typeof(DateTime?))
                            {
                                // For DateTime columns this replaces the format set just above
                                // with the shared timestamp format.
                                FormatColAsDateTime(col);
                            }
                        }
                    }
                }

            }


            // Sizes visible columns to their content only after all columns are configured and
            // hidden, so hidden columns are not measured.
            downloadLogGrid.DisplayLayout.PerformAutoResizeColumns(true, PerformAutoSizeType.VisibleRows, true);

            if (downloadLogGrid.Rows.Count > 0)
            {
                downloadLogGrid.Rows[0].ExpandAll();
                // Activating the first row lets Open work at once without a click, because
                // btnOpen_Click reads ActiveRow first.
                downloadLogGrid.ActiveRow = downloadLogGrid.Rows[0];
            }

        }

        public static void FormatColAsDateTime(UltraGridColumn col)
        {
            // Public and static so other grids can apply the same timestamp display to a column.
            col.Format = Settings.GridTimestampFormat;
            col.Style = ColumnStyle.DateTime;
        }
        

        //Grid Column event handler
        private void downloadLogGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
        }


        private void lnkFiller_Click(object sender, Infragistics.Win.FormattedLinkLabel.LinkClickedEventArgs e)
        {
        }



    }
}
