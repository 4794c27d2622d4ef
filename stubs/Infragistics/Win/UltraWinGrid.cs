// Stand-in for the commercial WinForms control suite (Infragistics.Win.UltraWinGrid): a grid over
// a standard DataGridView. It binds a list (band 0) and, a few levels deep, the list-typed
// properties of its items (child bands, whose rows show under each expanded row; columns of the
// same key share one view column), sorts each band by its sorted columns (with a column's
// SortComparer when it has one), and hands each cell to the creation and draw filters it is given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace Infragistics.Win.UltraWinGrid
{
    public enum ColumnStyle { Default, DateTime, Image, FormattedLinkLabel }
    public enum ShowExpansionIndicator { Default, CheckOnExpand }
    public enum RowConnectorStyle { Default, Dashed }
    public enum RowSizing { Default, AutoFree }
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    public enum AllowAddNew { Default, No }
    public enum AllowColSizing { Default, Free }
    public enum CellClickAction { Default, RowSelect, Edit }
    public enum HeaderClickAction { Default, SortMulti }
    public enum SelectType { Default, None, Single }
    public enum ScrollBounds { Default, ScrollToFill }
    public enum ScrollStyle { Default, Immediate }
    public enum Activation { AllowEdit, NoEdit }
    public enum PerformAutoSizeType { VisibleRows }

    /// <summary>
    /// The grid reads only AllowUpdate from the layout's override, and from a band's override the
    /// cell and selected-row colours and the cell bold; every other setting is kept but ignored,
    /// whereas the suite's grid applies them.
    /// </summary>
    public class UltraGridOverride
    {
        public ShowExpansionIndicator ExpansionIndicator { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public RowSizing RowSizing { get; set; }
        public AllowAddNew AllowAddNew { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public AllowColSizing AllowColSizing { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public int CellPadding { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeCol { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public Appearance ActiveCellAppearance { get; set; } = new Appearance();
        public Appearance ActiveRowAppearance { get; set; } = new Appearance();
        public Appearance ActiveRowCellAppearance { get; set; } = new Appearance();
        public Appearance CardAreaAppearance { get; set; } = new Appearance();
        public Appearance CellAppearance { get; set; } = new Appearance();
        public Appearance EditCellAppearance { get; set; } = new Appearance();
        public Appearance GroupByRowAppearance { get; set; } = new Appearance();
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public Appearance RowAppearance { get; set; } = new Appearance();
        public Appearance SelectedCellAppearance { get; set; } = new Appearance();
        public Appearance SelectedRowAppearance { get; set; } = new Appearance();
        public Appearance TemplateAddRowAppearance { get; set; } = new Appearance();
    }

    public class GroupByBox
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance BandLabelAppearance { get; set; } = new Appearance();
        public Appearance PromptAppearance { get; set; } = new Appearance();
        public UIElementBorderStyle BorderStyle { get; set; }
    }

    public class UltraGridLayout
    {
        private readonly UltraGrid m_grid;

        internal UltraGridLayout(UltraGrid grid)
        {
            m_grid = grid;
            Bands = new BandsCollection();
        }

        /// <summary>
        /// Of the layout's own settings only Bands and AutoFitStyle change the view; the
        /// appearance, border, caption, scrolling, connector and selection-overlay settings are
        /// stored and never read.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        public BandsCollection Bands { get; private set; }
        public AutoFitStyle AutoFitStyle { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public RowConnectorStyle RowConnectorStyle { get; set; }
        public Color RowConnectorColor { get; set; }
        public Color SelectionOverlayColor { get; set; }
        public int SelectionOverlayBorderThickness { get; set; }
        public Color SelectionOverlayBorderColor { get; set; }

        /// <summary>Shows the grid as configured and sizes the columns without a width to their content.</summary>
        public void PerformAutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType autoSizeType, bool includeHeader)
        {
            // All three arguments are ignored: the whole view is rebuilt, rows included, and every
            // column without a width is sized to all its cells, where the suite's grid only
            // resizes columns as the arguments ask.
            m_grid.RefreshView(true);
        }
    }

    public class BandsCollection : Collection<UltraGridBand>
    {
    }

    public class UltraGridBand
    {
        internal UltraGridBand(UltraGrid grid, string key, int index, Type itemType, UltraGridBand parentBand, PropertyInfo parentProperty)
        {
            Grid = grid;
            ParentBand = parentBand;
            Key = key;
            Index = index;
            ParentProperty = parentProperty;
            Columns = new ColumnsCollection(this);
            SortedColumns = new SortedColumnsCollection(this);
            foreach (PropertyInfo property in PublicProperties(itemType).Where(p => !IsChildList(p.PropertyType)))
            {
                Columns.Add(new UltraGridColumn(this, property.Name, property.PropertyType, property));
            }
        }

        internal UltraGrid Grid { get; private set; }
        internal UltraGridBand ParentBand { get; private set; }
        internal PropertyInfo ParentProperty { get; private set; }
        public string Key { get; private set; }
        public int Index { get; private set; }
        public bool Hidden { get; set; }
        /// <summary>
        /// HeaderVisible is never read here, so a band's headers cannot be hidden as in the suite's
        /// grid.
        /// </summary>
        public bool HeaderVisible { get; set; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public ColumnsCollection Columns { get; private set; }
        public SortedColumnsCollection SortedColumns { get; private set; }

        internal static IEnumerable<PropertyInfo> PublicProperties(Type type)
        {
            IEnumerable<Type> types = type.IsInterface ? new[] { type }.Concat(type.GetInterfaces()) : new[] { type };
            return types.SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)).Where(p => p.GetIndexParameters().Length == 0)
                .GroupBy(p => p.Name).Select(g => g.First());
        }

        internal static Type ChildListItemType(Type type)
        {
            Type enumerable = type == typeof(string) ? null : new[] { type }.Concat(type.GetInterfaces())
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? null : enumerable.GetGenericArguments()[0];
        }

        internal static bool IsChildList(Type type)
        {
            return ChildListItemType(type) != null;
        }

        /// <summary>The rows in the order of the sorted columns.</summary>
        internal List<UltraGridRow> Sort(IEnumerable<UltraGridRow> rows)
        {
            List<UltraGridRow> sorted = rows.ToList();
            for (int i = SortedColumns.Count - 1; i >= 0; i--)
            {
                UltraGridColumn column = SortedColumns[i];
                IComparer comparer = column.SortComparer;
                IComparer<UltraGridRow> compare = Comparer<UltraGridRow>.Create((a, b) => comparer != null
                    ? comparer.Compare(a.Cells[column.Key], b.Cells[column.Key])
                    : Comparer.Default.Compare(a.Cells[column.Key].Value, b.Cells[column.Key].Value));
                // stable sorts from the last key to the first: the later keys break the ties
                sorted = (column.SortDescending ? sorted.OrderByDescending(r => r, compare) : sorted.OrderBy(r => r, compare)).ToList();
            }
            return sorted;
        }
    }

    public class ColumnsCollection : Collection<UltraGridColumn>
    {
        private readonly UltraGridBand m_band;

        internal ColumnsCollection(UltraGridBand band)
        {
            m_band = band;
        }

        public UltraGridColumn this[string key]
        {
            get { return this.First(c => c.Key == key); }
        }

        public bool Exists(string key)
        {
            return this.Any(c => c.Key == key);
        }

        /// <summary>Adds an unbound column.</summary>
        public UltraGridColumn Add(string key)
        {
            // An unbound column has no property behind it, so its cells always read null and drop
            // values written to them; in the suite's grid an unbound cell keeps the value set on
            // it.
            UltraGridColumn column = new UltraGridColumn(m_band, key, typeof(object), null);
            Add(column);
            return column;
        }
    }

    public class SortedColumnsCollection : Collection<UltraGridColumn>
    {
        private readonly UltraGridBand m_band;

        internal SortedColumnsCollection(UltraGridBand band)
        {
            m_band = band;
        }

        public UltraGridColumn Add(string key, bool descending)
        {
            UltraGridColumn column = m_band.Columns[key];
            column.SortDescending = descending;
            Add(column);
            return column;
        }
    }

    public class ColumnHeader
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public string Caption { get; set; }
        public int VisiblePosition { get; set; }
    }

    public class UltraGridColumn
    {
        internal UltraGridColumn(UltraGridBand band, string key, Type dataType, PropertyInfo property)
        {
            Band = band;
            Key = key;
            DataType = dataType;
            Property = property;
            Header.Caption = key;
            Header.VisiblePosition = band.Columns.Count;
        }

        internal UltraGridBand Band { get; private set; }
        internal PropertyInfo Property { get; private set; }
        internal bool SortDescending { get; set; }
        public string Key { get; private set; }
        public Type DataType { get; set; }
        /// <summary>
        /// Of the styles only Image changes the view column; DateTime and FormattedLinkLabel give a
        /// text column, and Editor is never read, whereas the suite's grid picks the cell editor
        /// from them.
        /// </summary>
        public ColumnStyle Style { get; set; }
        public ColumnHeader Header { get; } = new ColumnHeader();
        public Appearance CellAppearance { get; set; } = new Appearance();
        public Activation CellActivation { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }
        public bool Hidden { get; set; }
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public string Format { get; set; }
        public IComparer SortComparer { get; set; }
        public object Editor { get; set; }
    }

    public class UltraGridCell
    {
        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; private set; }
        public UltraGridColumn Column { get; private set; }

        public object Value
        {
            get { return Column.Property != null ? Column.Property.GetValue(Row.ListObject, null) : null; }
            set
            {
                if (Column.Property != null && Column.Property.CanWrite) Column.Property.SetValue(Row.ListObject, value, null);
            }
        }
    }

    public class CellsCollection
    {
        private readonly UltraGridRow m_row;

        internal CellsCollection(UltraGridRow row)
        {
            m_row = row;
        }

        public UltraGridCell this[string key]
        {
            get { return new UltraGridCell(m_row, m_row.Band.Columns[key]); }
        }
    }

    public class UltraGridRow
    {
        private readonly Dictionary<UltraGridBand, List<UltraGridRow>> m_childRows = new Dictionary<UltraGridBand, List<UltraGridRow>>();

        internal UltraGridRow(UltraGridBand band, object listObject)
        {
            Band = band;
            ListObject = listObject;
            Cells = new CellsCollection(this);
        }

        public UltraGridBand Band { get; private set; }
        public object ListObject { get; private set; }
        public CellsCollection Cells { get; private set; }
        internal bool Expanded { get; set; }
        internal DataGridViewRow ViewRow { get; set; }

        public bool Selected
        {
            get { return ViewRow != null && ViewRow.DataGridView != null && ViewRow.Selected; }
        }

        public bool Activated
        {
            get { return Band.Grid.ActiveRow == this; }
        }

        /// <summary>The rows of a child band under this row, sorted as that band is.</summary>
        internal List<UltraGridRow> ChildRows(UltraGridBand childBand)
        {
            List<UltraGridRow> rows;
            if (!m_childRows.TryGetValue(childBand, out rows))
            {
                IEnumerable items = (IEnumerable)childBand.ParentProperty.GetValue(ListObject, null);
                rows = (items ?? new object[0]).Cast<object>().Select(i => new UltraGridRow(childBand, i)).ToList();
                m_childRows[childBand] = rows;
            }
            return childBand.Sort(rows);
        }

        /// <summary>Expands this row and every row under it.</summary>
        public void ExpandAll()
        {
            Expand();
            Band.Grid.RefreshView(false);
        }

        private void Expand()
        {
            Expanded = true;
            foreach (UltraGridBand childBand in Band.Grid.DisplayLayout.Bands.Where(b => b.ParentBand == Band))
            {
                ChildRows(childBand).ForEach(r => r.Expand());
            }
        }
    }

    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid m_grid;

        internal RowsCollection(UltraGrid grid)
        {
            m_grid = grid;
        }

        public int Count
        {
            get { return m_grid.BandRows.Count; }
        }

        public UltraGridRow this[int index]
        {
            get { return m_grid.BandRows[index]; }
        }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            return m_grid.BandRows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SelectedRowsCollection : ReadOnlyCollection<UltraGridRow>
    {
        internal SelectedRowsCollection(IList<UltraGridRow> rows) : base(rows) { }
    }

    public class Selected
    {
        private readonly UltraGrid m_grid;

        internal Selected(UltraGrid grid)
        {
            m_grid = grid;
        }

        public SelectedRowsCollection Rows
        {
            // The view allows one selected row, so this holds at most one, whatever SelectTypeRow
            // says; it may be a child band's row, since every view row is scanned.
            get { return new SelectedRowsCollection(m_grid.AllRows().Where(r => r.Selected).ToList()); }
        }
    }

    public class DoubleClickRowEventArgs : EventArgs
    {
        public DoubleClickRowEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; private set; }
    }

    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);

    /// <summary>The arguments of the layout handler the program has (no grid raises it here).</summary>
    public class InitializeLayoutEventArgs : EventArgs
    {
        public UltraGridLayout Layout { get; }
    }

    /// <summary>The element of one grid cell, handed to the creation filter.</summary>
    public class CellUIElement : UIElement
    {
        public CellUIElement(UltraGridColumn column, UltraGridRow row)
            : base(null, column, row)
        {
        }
    }

    public class UltraGrid : UserControl, ISupportInitialize
    {
        private DataGridView m_view;
        private IEnumerable m_dataSource;
        private List<UltraGridRow> m_rows = new List<UltraGridRow>();
        private UltraGridRow m_activeRow;
        private bool m_refreshing;

        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout(this);
            Rows = new RowsCollection(this);
            Selected = new Selected(this);
            CreateView();
        }

        /// <summary>
        /// A new view each time the grid is shown again: the view cannot clear rows and columns
        /// while it has a current cell. When the old view (or its cell editor) is the active
        /// control, the new view takes its place, so a later focus does not select a disposed one.
        /// </summary>
        private void CreateView()
        {
            bool wasActive = m_view != null && ActiveControl != null && (ActiveControl == m_view || m_view.Contains(ActiveControl));
            if (m_view != null)
            {
                Controls.Remove(m_view);
                m_view.Dispose();
            }
            m_view = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                BackgroundColor = Color.White,
                EditMode = DataGridViewEditMode.EditOnEnter
            };
            m_view.CellDoubleClick += (s, e) =>
            {
                if (e.RowIndex >= 0 && DoubleClickRow != null) DoubleClickRow(this, new DoubleClickRowEventArgs(RowAt(e.RowIndex)));
            };
            m_view.CurrentCellChanged += (s, e) =>
            {
                if (!m_refreshing && m_view.CurrentRow != null) m_activeRow = RowAt(m_view.CurrentRow.Index);
            };
            m_view.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (m_view.IsCurrentCellDirty) m_view.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            // Mono raises no dirty state change for a click on a check box: the click commits it
            m_view.CellContentClick += (s, e) => m_view.CommitEdit(DataGridViewDataErrorContexts.Commit);
            m_view.CellValueChanged += (s, e) =>
            {
                if (!m_refreshing && e.RowIndex >= 0) RowAt(e.RowIndex).Cells[((UltraGridColumn)m_view.Columns[e.ColumnIndex].Tag).Key].Value = m_view[e.ColumnIndex, e.RowIndex].Value;
            };
            m_view.CellFormatting += View_CellFormatting;
            m_view.CellPainting += View_CellPainting;
            Controls.Add(m_view);
            if (wasActive) ActiveControl = m_view;
        }

        public UltraGridLayout DisplayLayout { get; private set; }
        public RowsCollection Rows { get; private set; }
        public Selected Selected { get; private set; }
        public IUIElementCreationFilter CreationFilter { get; set; }
        public IUIElementDrawFilter DrawFilter { get; set; }
        public event DoubleClickRowEventHandler DoubleClickRow;

        public UltraGridRow ActiveRow
        {
            get { return m_activeRow; }
            set
            {
                m_activeRow = value;
                SelectActiveRow();
            }
        }

        internal List<UltraGridRow> BandRows
        {
            get { return m_rows; }
        }

        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>
        /// These do nothing here: the suite's BeginUpdate suspends painting until EndUpdate, but in
        /// this grid each change that rebuilds the view shows at once.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void ResumeRowSynchronization() { }

        /// <summary>
        /// Binds a list: band 0 has a column per public property of its items, and a child band per
        /// property that is itself a list.
        /// </summary>
        public void SetDataBinding(object dataSource, string dataMember)
        {
            // The data member is ignored, so a table of a DataSet cannot be picked by name as in
            // the suite's grid; the source must itself be an IEnumerable, else the cast throws.
            // Rebinding replaces every band, so column settings and sorted columns made before are
            // lost.
            m_dataSource = (IEnumerable)dataSource;
            Type itemType = UltraGridBand.ChildListItemType(dataSource.GetType()) ?? typeof(object);
            DisplayLayout.Bands.Clear();
            AddBand(itemType.Name, itemType, null, null);
            m_rows = new List<UltraGridRow>();
            m_activeRow = null;
            RefreshView(false);
        }

        /// <summary>
        /// A fixed limit where the suite's layout has a MaxBandDepth setting: a band with four
        /// ancestors gets no child bands, so at most five levels are built and an item type holding
        /// lists of itself does not recurse forever.
        /// </summary>
        private const int MaxBandDepth = 4;

        private void AddBand(string key, Type itemType, UltraGridBand parentBand, PropertyInfo parentProperty)
        {
            UltraGridBand band = new UltraGridBand(this, key, DisplayLayout.Bands.Count, itemType, parentBand, parentProperty);
            DisplayLayout.Bands.Add(band);
            int depth = 0;
            for (UltraGridBand parent = parentBand; parent != null; parent = parent.ParentBand) depth++;
            if (depth >= MaxBandDepth) return;
            foreach (PropertyInfo property in UltraGridBand.PublicProperties(itemType).Where(p => UltraGridBand.IsChildList(p.PropertyType)))
            {
                AddBand(property.Name, UltraGridBand.ChildListItemType(property.PropertyType), band, property);
            }
        }

        internal IEnumerable<UltraGridRow> AllRows()
        {
            return m_view.Rows.Cast<DataGridViewRow>().Select(r => (UltraGridRow)r.Tag);
        }

        private UltraGridRow RowAt(int index)
        {
            return (UltraGridRow)m_view.Rows[index].Tag;
        }

        /// <summary>The column of the row's band shown in a view column, or null.</summary>
        private static UltraGridColumn ColumnOf(UltraGridRow row, DataGridViewColumn viewColumn)
        {
            string key = ((UltraGridColumn)viewColumn.Tag).Key;
            return row.Band.Columns.FirstOrDefault(c => c.Key == key && !c.Hidden);
        }

        /// <summary>Rebuilds the view from the bound list and the layout.</summary>
        internal void RefreshView(bool autoResize)
        {
            if (m_dataSource == null) return;
            m_refreshing = true;
            UltraGridBand rootBand = DisplayLayout.Bands[0];
            m_rows = rootBand.Sort(m_dataSource.Cast<object>().Select(i => m_rows.FirstOrDefault(r => r.ListObject == i) ?? new UltraGridRow(rootBand, i)));
            List<UltraGridBand> bands = DisplayLayout.Bands.Where(b => !b.Hidden).ToList();
            CreateView();
            // A key shared by several bands gets one view column, captioned and sized by the first
            // band's column in band order, where the suite's grid gives each band its own headers.
            foreach (UltraGridColumn column in bands.SelectMany(b => b.Columns.Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePosition)).GroupBy(c => c.Key).Select(g => g.First()))
            {
                m_view.Columns.Add(CreateViewColumn(column));
            }
            foreach (UltraGridRow row in m_rows)
            {
                AddViewRows(row, bands);
            }
            if (autoResize)
            {
                foreach (DataGridViewColumn viewColumn in m_view.Columns)
                {
                    if (((UltraGridColumn)viewColumn.Tag).Width <= 0) m_view.AutoResizeColumn(viewColumn.Index, DataGridViewAutoSizeColumnMode.AllCells);
                }
            }
            // Any AutoFitStyle other than None only lets the last column fill the spare width; the
            // suite's ResizeAllColumns would shrink or grow every column to fit.
            if (DisplayLayout.AutoFitStyle != AutoFitStyle.None && m_view.Columns.Count > 0)
            {
                m_view.Columns[m_view.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            SizeMultiLineRows();
            m_refreshing = false;
            SelectActiveRow();
        }

        /// <summary>
        /// Grows each row to all the lines of its multi-line cells, with the padding a one-line row
        /// has (the view does not size its rows to wrapped text under Mono).
        /// </summary>
        private void SizeMultiLineRows()
        {
            foreach (DataGridViewColumn viewColumn in m_view.Columns.Cast<DataGridViewColumn>().Where(c => c.DefaultCellStyle.WrapMode == DataGridViewTriState.True))
            {
                Font font = viewColumn.InheritedStyle.Font;
                foreach (DataGridViewRow viewRow in m_view.Rows)
                {
                    Size text = TextRenderer.MeasureText(Convert.ToString(viewRow.Cells[viewColumn.Index].Value), font, new Size(viewColumn.Width, 0), TextFormatFlags.WordBreak);
                    viewRow.Height = Math.Max(viewRow.Height, text.Height + m_view.RowTemplate.Height - font.Height);
                }
            }
        }

        private DataGridViewColumn CreateViewColumn(UltraGridColumn column)
        {
            DataGridViewColumn viewColumn = column.DataType == typeof(bool) ? new DataGridViewCheckBoxColumn()
                : column.Style == ColumnStyle.Image ? (DataGridViewColumn)new DataGridViewImageColumn() : new DataGridViewTextBoxColumn();
            UltraGridOverride bandOverride = column.Band.Override;
            viewColumn.Tag = column;
            viewColumn.Name = column.Band.Index + "|" + column.Key;
            viewColumn.HeaderText = column.Header.Caption;
            // Header clicks never sort here, so HeaderClickAction is ignored; sorting comes only
            // from the band's SortedColumns when the view is rebuilt.
            viewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            viewColumn.ReadOnly = column.CellActivation == Activation.NoEdit || column.Property == null || !column.Property.CanWrite
                || (column.CellClickAction != CellClickAction.Edit && DisplayLayout.Override.AllowUpdate == DefaultableBoolean.False);
            if (column.Width > 0) viewColumn.Width = column.Width;
            if (column.MinWidth > 0) viewColumn.MinimumWidth = column.MinWidth;
            viewColumn.HeaderCell.Style.Alignment = Alignment(column.Header.Appearance.TextHAlign);
            DataGridViewCellStyle style = viewColumn.DefaultCellStyle;
            style.Alignment = Alignment(column.CellAppearance.TextHAlign);
            style.Format = column.Format;
            style.WrapMode = column.CellMultiLine == DefaultableBoolean.True ? DataGridViewTriState.True : DataGridViewTriState.NotSet;
            if (!bandOverride.CellAppearance.ForeColor.IsEmpty) style.ForeColor = bandOverride.CellAppearance.ForeColor;
            if (!bandOverride.SelectedRowAppearance.ForeColor.IsEmpty) style.SelectionForeColor = bandOverride.SelectedRowAppearance.ForeColor;
            if (!bandOverride.SelectedRowAppearance.BackColor.IsEmpty) style.SelectionBackColor = bandOverride.SelectedRowAppearance.BackColor;
            if (bandOverride.CellAppearance.FontData.Bold == DefaultableBoolean.True) style.Font = new Font(m_view.Font, FontStyle.Bold);
            return viewColumn;
        }

        private static DataGridViewContentAlignment Alignment(HAlign align)
        {
            return align == HAlign.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
        }

        private void AddViewRows(UltraGridRow row, List<UltraGridBand> bands)
        {
            AddViewRow(row);
            if (!row.Expanded) return;
            foreach (UltraGridBand childBand in bands.Where(b => b.ParentBand == row.Band))
            {
                foreach (UltraGridRow childRow in row.ChildRows(childBand))
                {
                    AddViewRows(childRow, bands);
                }
            }
        }

        private void AddViewRow(UltraGridRow row)
        {
            DataGridViewRow viewRow = new DataGridViewRow { Tag = row };
            List<bool> readOnly = new List<bool>();
            foreach (DataGridViewColumn viewColumn in m_view.Columns)
            {
                UltraGridColumn column = ColumnOf(row, viewColumn);
                DataGridViewCell cell = column != null ? (DataGridViewCell)viewColumn.CellTemplate.Clone() : new DataGridViewTextBoxCell();
                cell.Value = column != null ? row.Cells[column.Key].Value : null;
                viewRow.Cells.Add(cell);
                readOnly.Add(column == null || viewColumn.ReadOnly);
            }
            m_view.Rows.Add(viewRow);
            row.ViewRow = viewRow;
            for (int i = 0; i < readOnly.Count; i++)
            {
                viewRow.Cells[i].ReadOnly = readOnly[i];
            }
        }

        private void SelectActiveRow()
        {
            if (m_refreshing || m_activeRow == null || m_activeRow.ViewRow == null || m_activeRow.ViewRow.DataGridView != m_view) return;
            DataGridViewCell cell = m_activeRow.ViewRow.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            try
            {
                if (cell != null) m_view.CurrentCell = cell;
                m_activeRow.ViewRow.Selected = true;
            }
            catch (InvalidOperationException)
            {
                // the view cannot move its current cell now; the active row is kept all the same
            }
        }

        /// <summary>Hands the cell's text element to the draw filter, which may set its colours.</summary>
        private void View_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (m_refreshing || DrawFilter == null || e.RowIndex < 0) return;
            // A draw filter here can only change the cell's fore and back colours, in the
            // before-draw phase; its other phases are never called and it is given nothing to draw
            // on.
            UIElement text = new TextSectionUIElement(new CellUIElement(ColumnOf(RowAt(e.RowIndex), m_view.Columns[e.ColumnIndex]), RowAt(e.RowIndex)));
            UIElementDrawParams drawParams = new UIElementDrawParams(text, new AppearanceData { ForeColor = e.CellStyle.ForeColor, BackColor = e.CellStyle.BackColor });
            if ((DrawFilter.GetPhasesToFilter(ref drawParams) & DrawPhase.BeforeDrawElement) != 0)
            {
                DrawFilter.DrawElement(DrawPhase.BeforeDrawElement, ref drawParams);
            }
            e.CellStyle.ForeColor = e.CellStyle.SelectionForeColor = drawParams.AppearanceData.ForeColor;
            e.CellStyle.BackColor = e.CellStyle.SelectionBackColor = drawParams.AppearanceData.BackColor;
        }

        /// <summary>
        /// Builds the cell's element with its default child (a check box for a bool value, else
        /// text), lets the creation filter change the children, and draws a picture that it put in.
        /// </summary>
        private void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // A creation filter here only sees cells as they are painted and can only swap in a
            // picture; other elements it adds are not drawn, unlike in the suite's grid.
            if (m_refreshing || CreationFilter == null || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            CellUIElement cell = new CellUIElement(ColumnOf(RowAt(e.RowIndex), m_view.Columns[e.ColumnIndex]), RowAt(e.RowIndex)) { Rect = e.CellBounds };
            cell.ChildElements.Add(e.Value is bool ? (UIElement)new EmbeddableCheckUIElement(cell) : new TextSectionUIElement(cell));
            if (CreationFilter.BeforeCreateChildElements(cell)) return;
            CreationFilter.AfterCreateChildElements(cell);
            UltraPictureBoxControlUIElement picture = cell.ChildElements.OfType<UltraPictureBoxControlUIElement>().FirstOrDefault();
            if (picture != null)
            {
                e.PaintBackground(e.ClipBounds, true);
                if (picture.PictureBox.Image != null) e.Graphics.DrawImage(picture.PictureBox.Image, picture.Rect);
                e.Handled = true;
            }
        }
    }
}
