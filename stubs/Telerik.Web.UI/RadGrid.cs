// Part of the Telerik stand-in (see StandIn.cs): RadGrid, its table view, items and columns.
//
// Markup the grid understands (everything else is left out):
//   <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" ShowFooter="true"
//       OnNeedDataSource="..." OnItemCreated="..." OnItemDataBound="..." OnItemCommand="..." OnPreRender="...">
//     <ExportSettings FileName="Export" IgnorePaging="true" />
//     <MasterTableView DataKeyNames="ID,OrgID" GroupByField="ORGANIZATION_NAME" CommandItemDisplay="Top">
//       <CommandItemTemplate><asp:LinkButton runat="server" CommandName="Insert" Text="Add line" /></CommandItemTemplate>
//       <Columns>
//         <telerik:GridBoundColumn DataField="NAME" HeaderText="Name" UniqueName="NAME" DataFormatString="{0:d}" ItemStyle-Width="20%" />
//         <telerik:GridImageColumn UniqueName="GridImageColumn" DataImageUrlFields="Image" DataImageUrlFormatString="{0}" ImageWidth="40px" />
//         <telerik:GridTemplateColumn UniqueName="TotalPrice" HeaderText="Total">
//           <ItemTemplate><telerik:RadNumericTextBox ID="rntxtTotalPrice" runat="server" /></ItemTemplate>
//           <FooterTemplate><telerik:RadNumericTextBox ID="rntxtTotalPriceFooter" runat="server" /></FooterTemplate>
//         </telerik:GridTemplateColumn>
//         <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Delete" ConfirmText="Delete this row?" ButtonType="LinkButton" />
//       </Columns>
//     </MasterTableView>
//   </telerik:RadGrid>
// Rows live in a <table class="rg-table"> inside the grid's <div>; a row's controls are named
// RadGrid1$ctlNN$<ID> (one ctlNN per row, counted from the first row of the table).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Imitates Telerik's RadGrid for pages written against it. Columns fill new cells in
    /// InitializeCell and put data into them in BindCell. RadGrid builds every row through
    /// CreateItem and records each row's kind, or a data row's key values, in a plan saved to
    /// ViewState, so LoadViewState can rebuild the same rows before posted data arrives. Commands
    /// from controls in a row bubble to GridItem, which wraps them in GridCommandEventArgs, and
    /// then to RadGrid, which raises ItemCommand and may mark a rebind. OnPreRender then raises
    /// NeedDataSource and binds. Rendering writes one table, and ExportToCsv rebinds and writes the
    /// visible, displayed, exportable columns as CSV.
    /// </summary>
    public enum GridItemType { Item, AlternatingItem, Header, Footer, Pager, GroupHeader, CommandItem }
    public enum GridCommandItemDisplay { None, Top, Bottom, TopAndBottom }
    public enum GridButtonColumnType { LinkButton, PushButton, ImageButton }

    public delegate void GridNeedDataSourceEventHandler(object sender, GridNeedDataSourceEventArgs e);
    public delegate void GridItemEventHandler(object sender, GridItemEventArgs e);
    public delegate void GridCommandEventHandler(object sender, GridCommandEventArgs e);

    public class GridNeedDataSourceEventArgs : EventArgs { }

    public class GridItemEventArgs : EventArgs
    {
        public GridItemEventArgs(GridItem item) { Item = item; }
        public GridItem Item { get; private set; }
    }

    public class GridCommandEventArgs : CommandEventArgs
    {
        public GridCommandEventArgs(GridItem item, object commandSource, CommandEventArgs e) : base(e)
        {
            Item = item; CommandSource = commandSource;
        }
        /// <summary>The row the command came from (a GridDataItem for data rows).</summary>
        public GridItem Item { get; private set; }
        public object CommandSource { get; private set; }
        /// <summary>Set by an ItemCommand handler to stop the grid's own handling (paging, rebinding).</summary>
        public bool Canceled { get; set; }
    }

    public class GridExportSettings
    {
        public GridExportSettings() { FileName = "RadGridExport"; }
        /// <summary>The download is named FileName.csv.</summary>
        public string FileName { get; set; }
        /// <summary>Export every row rather than the current page.</summary>
        public bool IgnorePaging { get; set; }
        /// <summary>Send the file as an attachment (a download) rather than inline.</summary>
        public bool OpenInNewWindow { get; set; }
        /// <summary>Kept for the pages; CSV has no styles.</summary>
        public bool UseItemStyles { get; set; }
    }

    // ---------------------------------------------------------------- columns

    public abstract class GridColumn
    {
        readonly TableItemStyle itemStyle = new TableItemStyle(), headerStyle = new TableItemStyle(), footerStyle = new TableItemStyle();
        string uniqueName;

        protected GridColumn() { Visible = true; Display = true; HeaderText = ""; FooterText = ""; }

        /// <summary>The name pages look the column and its cells up by; defaults to the data field.</summary>
        public string UniqueName
        {
            get
            {
                if (!string.IsNullOrEmpty(uniqueName)) return uniqueName;
                string fallback = DefaultUniqueName;
                if (!string.IsNullOrEmpty(fallback)) return fallback;
                return "column" + (OwnerTableView == null ? 0 : OwnerTableView.Columns.IndexOf(this));
            }
            set { uniqueName = value; }
        }

        protected virtual string DefaultUniqueName { get { return HeaderText; } }
        public string HeaderText { get; set; }
        public string FooterText { get; set; }
        /// <summary>False leaves the column's cells out of the page and of the export.</summary>
        public bool Visible { get; set; }
        /// <summary>False hides the column's cells with CSS and leaves them out of the export.</summary>
        public bool Display { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableItemStyle ItemStyle { get { return itemStyle; } }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableItemStyle HeaderStyle { get { return headerStyle; } }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableItemStyle FooterStyle { get { return footerStyle; } }

        public GridTableView OwnerTableView { get; internal set; }

        /// <summary>Fills a new cell of this column (before data binding, and again when rows are rebuilt on postback).</summary>
        internal virtual void InitializeCell(TableCell cell, GridItem item)
        {
            if (item is GridHeaderItem) cell.Text = HeaderText.Length > 0 ? HeaderText : "&nbsp;";
            else if (item is GridFooterItem) cell.Text = FooterText.Length > 0 ? FooterText : "&nbsp;";
        }

        internal virtual void BindCell(TableCell cell, object dataItem) { }

        internal virtual bool Exportable { get { return true; } }

        internal virtual string GetExportText(TableCell cell) { return GridExport.CellText(cell); }
    }

    public class GridBoundColumn : GridColumn
    {
        public GridBoundColumn() { DataField = ""; DataFormatString = ""; }
        public string DataField { get; set; }
        /// <summary>E.g. "{0:dd/MM/yyyy}".</summary>
        public string DataFormatString { get; set; }
        protected override string DefaultUniqueName { get { return DataField; } }

        internal override void BindCell(TableCell cell, object dataItem)
        {
            if (DataField.Length == 0) return;
            object value = Data.Eval(dataItem, DataField);
            string text = value == null ? "" : DataFormatString.Length > 0
                ? string.Format(CultureInfo.CurrentCulture, DataFormatString, value)
                : Convert.ToString(value, CultureInfo.CurrentCulture);
            cell.Text = text.Length == 0 ? "&nbsp;" : text;
        }

        internal override string GetExportText(TableCell cell)
        {
            return cell.HasControls() ? GridExport.CellText(cell) : cell.Text == "&nbsp;" ? "" : cell.Text;
        }
    }

    public class GridTemplateColumn : GridColumn
    {
        public GridTemplateColumn() { DataField = ""; }
        public string DataField { get; set; }
        protected override string DefaultUniqueName { get { return DataField.Length > 0 ? DataField : HeaderText; } }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate ItemTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate HeaderTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate FooterTemplate { get; set; }

        internal override void InitializeCell(TableCell cell, GridItem item)
        {
            ITemplate template = item is GridHeaderItem ? HeaderTemplate : item is GridFooterItem ? FooterTemplate : ItemTemplate;
            if (template != null) template.InstantiateIn(cell);
            else if (item is GridDataItem) cell.Text = "&nbsp;";
            else base.InitializeCell(cell, item);
        }
    }

    /// <summary>Shows an Image (the cell's Controls[0]) whose ImageUrl is DataImageUrlFormatString applied to DataImageUrlFields.</summary>
    public class GridImageColumn : GridColumn
    {
        public GridImageColumn() { DataImageUrlFormatString = "{0}"; ImageUrl = ""; AlternateText = ""; }

        [TypeConverter(typeof(StringArrayConverter))]
        public string[] DataImageUrlFields { get; set; }
        public string DataImageUrlFormatString { get; set; }
        /// <summary>Shown when the data fields are empty.</summary>
        public string ImageUrl { get; set; }
        public string AlternateText { get; set; }
        public Unit ImageWidth { get; set; }
        public Unit ImageHeight { get; set; }

        protected override string DefaultUniqueName
        {
            get { return DataImageUrlFields != null && DataImageUrlFields.Length > 0 ? DataImageUrlFields[0].Trim() : HeaderText; }
        }

        internal override void InitializeCell(TableCell cell, GridItem item)
        {
            if (!(item is GridDataItem)) { base.InitializeCell(cell, item); return; }
            var image = new Image { AlternateText = AlternateText, ImageUrl = ImageUrl };
            if (!ImageWidth.IsEmpty) image.Width = ImageWidth;
            if (!ImageHeight.IsEmpty) image.Height = ImageHeight;
            cell.Controls.Add(image);
        }

        internal override void BindCell(TableCell cell, object dataItem)
        {
            if (DataImageUrlFields == null || DataImageUrlFields.Length == 0 || !cell.HasControls()) return;
            object[] values = DataImageUrlFields.Select(f => Data.Eval(dataItem, f.Trim())).ToArray();
            if (values.Any(v => v != null && Convert.ToString(v, CultureInfo.InvariantCulture).Length > 0))
                ((Image)cell.Controls[0]).ImageUrl = string.Format(CultureInfo.InvariantCulture, DataImageUrlFormatString, values);
        }

        internal override bool Exportable { get { return false; } }
    }

    /// <summary>A LinkButton (or push / image button) raising ItemCommand with CommandName, after an optional confirm().</summary>
    public class GridButtonColumn : GridColumn
    {
        public GridButtonColumn() { CommandName = ""; CommandArgument = ""; Text = ""; ImageUrl = ""; ConfirmText = ""; }
        public string CommandName { get; set; }
        public string CommandArgument { get; set; }
        public string Text { get; set; }
        public string ImageUrl { get; set; }
        public string ConfirmText { get; set; }
        public GridButtonColumnType ButtonType { get; set; }
        protected override string DefaultUniqueName { get { return CommandName; } }

        internal override void InitializeCell(TableCell cell, GridItem item)
        {
            if (!(item is GridDataItem)) { base.InitializeCell(cell, item); return; }
            string confirm = ConfirmText.Length > 0 ? "if(!confirm('" + HttpUtility.JavaScriptStringEncode(ConfirmText) + "'))return false;" : "";
            if (ButtonType == GridButtonColumnType.PushButton)
                cell.Controls.Add(new Button { Text = Text, CommandName = CommandName, CommandArgument = CommandArgument, CausesValidation = false, OnClientClick = confirm });
            else if (ButtonType == GridButtonColumnType.ImageButton)
                cell.Controls.Add(new ImageButton { ImageUrl = ImageUrl, AlternateText = Text, CommandName = CommandName, CommandArgument = CommandArgument, CausesValidation = false, OnClientClick = confirm });
            else
                cell.Controls.Add(new LinkButton { Text = Text, CommandName = CommandName, CommandArgument = CommandArgument, CausesValidation = false, OnClientClick = confirm });
        }

        internal override bool Exportable { get { return false; } }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridTableView owner;
        internal GridColumnCollection(GridTableView owner) { this.owner = owner; }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.OwnerTableView = owner;
            base.InsertItem(index, item);
        }
    }

    // ---------------------------------------------------------------- items

    /// <summary>A row of the grid: a &lt;tr&gt; and the naming container of the controls in its cells.</summary>
    public abstract class GridItem : TableRow, INamingContainer, IDataItemContainer
    {
        readonly GridItemType itemType;

        internal GridItem(GridTableView owner, GridItemType itemType)
        {
            OwnerTableView = owner; this.itemType = itemType; ItemIndex = -1;
            ClientIDMode = ClientIDMode.AutoID; // client ids like RadGrid1_ctl04_txtName
        }

        public GridTableView OwnerTableView { get; private set; }
        public GridItemType ItemType { get { return itemType; } }
        /// <summary>For data rows, the row's index in Items; -1 for other rows.</summary>
        public int ItemIndex { get; internal set; }
        public string ItemIndexHierarchical { get { return ItemIndex.ToString(CultureInfo.InvariantCulture); } }
        /// <summary>The bound row while data binding; null on postbacks that rebuild rows from ViewState.</summary>
        public object DataItem { get; internal set; }
        int IDataItemContainer.DataItemIndex { get { return ItemIndex; } }
        int IDataItemContainer.DisplayIndex { get { return ItemIndex; } }

        /// <summary>The cell of the column with that UniqueName (null for rows without column cells).</summary>
        public TableCell this[string columnUniqueName]
        {
            get
            {
                int i = OwnerTableView.IndexOfColumn(columnUniqueName);
                // An unknown UniqueName gives null in this stub, unlike Telerik's RadGrid, whose
                // item indexer throws when no cell is bound to that column name.
                return i >= 0 && Cells.Count == OwnerTableView.Columns.Count ? Cells[i] : null;
            }
        }

        public TableCell this[GridColumn column] { get { return column == null ? null : this[column.UniqueName]; } }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            var command = args as CommandEventArgs;
            if (command == null || command is GridCommandEventArgs) return false;
            RaiseBubbleEvent(this, new GridCommandEventArgs(this, source, command));
            return true;
        }
    }

    public class GridEditableItem : GridItem
    {
        internal object[] KeyValues;
        internal GridEditableItem(GridTableView owner, GridItemType itemType) : base(owner, itemType) { }

        /// <summary>The row's value of a field named in DataKeyNames (null for a null value).</summary>
        public object GetDataKeyValue(string keyName)
        {
            string[] names = OwnerTableView.DataKeyNames ?? new string[0];
            for (int i = 0; i < names.Length; i++)
                if (string.Equals(names[i].Trim(), keyName, StringComparison.OrdinalIgnoreCase))
                    return KeyValues != null && i < KeyValues.Length ? KeyValues[i] : null;
            return null;
        }
    }

    public class GridDataItem : GridEditableItem
    {
        internal GridDataItem(GridTableView owner, int itemIndex, object[] keyValues)
            : base(owner, itemIndex % 2 == 0 ? GridItemType.Item : GridItemType.AlternatingItem)
        {
            ItemIndex = itemIndex; KeyValues = keyValues;
        }
    }

    public class GridHeaderItem : GridItem { internal GridHeaderItem(GridTableView owner) : base(owner, GridItemType.Header) { } }
    public class GridFooterItem : GridItem { internal GridFooterItem(GridTableView owner) : base(owner, GridItemType.Footer) { } }
    public class GridCommandItem : GridItem { internal GridCommandItem(GridTableView owner) : base(owner, GridItemType.CommandItem) { } }

    /// <summary>The pager row: page links and the RadComboBox "PageSizeComboBox" that sets the page size.</summary>
    public class GridPagerItem : GridItem { internal GridPagerItem(GridTableView owner) : base(owner, GridItemType.Pager) { } }

    /// <summary>Starts a group of rows sharing the GroupByField value; DataCell.Text reads "FIELD: value".</summary>
    public class GridGroupHeaderItem : GridItem
    {
        internal readonly List<GridItem> Children = new List<GridItem>();
        internal GridGroupHeaderItem(GridTableView owner) : base(owner, GridItemType.GroupHeader) { }
        public TableCell DataCell { get; internal set; }
        /// <summary>The data rows of this group on the current page.</summary>
        public GridItem[] GetChildItems() { return Children.ToArray(); }
    }

    public class GridDataItemCollection : ReadOnlyCollection<GridDataItem>
    {
        internal GridDataItemCollection(IList<GridDataItem> items) : base(items) { }
    }

    // ---------------------------------------------------------------- table view

    /// <summary>The grid's table: its columns, data keys, grouping and command item (markup &lt;MasterTableView&gt;).</summary>
    public class GridTableView
    {
        readonly RadGrid owner;
        readonly GridColumnCollection columns;

        internal GridTableView(RadGrid owner)
        {
            this.owner = owner;
            columns = new GridColumnCollection(this);
            DataKeyNames = new string[0];
            GroupByField = "";
            NoMasterRecordsText = "No records to display.";
        }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridColumnCollection Columns { get { return columns; } }

        /// <summary>E.g. DataKeyNames="ID,ProductID": fields kept per row for GetDataKeyValue.</summary>
        [TypeConverter(typeof(StringArrayConverter))]
        public string[] DataKeyNames { get; set; }

        /// <summary>Field the rows are sorted and grouped by; each group starts with a GridGroupHeaderItem.</summary>
        public string GroupByField { get; set; }

        public string NoMasterRecordsText { get; set; }
        public GridCommandItemDisplay CommandItemDisplay { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate CommandItemTemplate { get; set; }

        public Unit Width { get; set; }
        public bool ShowFooter { get { return owner.ShowFooter; } set { owner.ShowFooter = value; } }
        public bool AllowPaging { get { return owner.AllowPaging; } set { owner.AllowPaging = value; } }
        public int PageSize { get { return owner.PageSize; } set { owner.PageSize = value; } }

        public GridDataItemCollection Items { get { return owner.Items; } }

        public GridColumn GetColumn(string columnUniqueName)
        {
            int i = IndexOfColumn(columnUniqueName);
            return i < 0 ? null : columns[i];
        }

        internal int IndexOfColumn(string name)
        {
            for (int i = 0; i < columns.Count; i++)
                if (string.Equals(columns[i].UniqueName, name, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        public GridItem[] GetItems(GridItemType itemType)
        {
            return owner.AllItems.Where(i => i.ItemType == itemType).ToArray();
        }

        /// <summary>Sends the shown columns of every row as the download ExportSettings.FileName.csv and ends the response.</summary>
        public void ExportToCSV() { owner.ExportToCsv(); }
    }

    // ---------------------------------------------------------------- grid

    /// <summary>
    /// A data grid. Data comes from DataSource + DataBind(), or from NeedDataSource, which it raises
    /// whenever it needs data it lacks: first render when not bound, Rebind(), paging, page-size change,
    /// and after the Edit/Delete/Update/Insert commands unless the ItemCommand handler bound it.
    /// On postback the rows are rebuilt from ViewState (data keys, cell texts, template controls'
    /// state), so template controls keep what was posted and raise their events.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadGrid : WebControl, INamingContainer
    {
        public const string EditCommandName = "Edit";
        public const string DeleteCommandName = "Delete";
        public const string UpdateCommandName = "Update";
        public const string PageCommandName = "Page";
        static readonly string[] RebindingCommands = { EditCommandName, DeleteCommandName, UpdateCommandName, "Insert", "InitInsert", "PerformInsert", "Cancel" };

        readonly GridTableView masterTableView;
        readonly GridExportSettings exportSettings = new GridExportSettings();
        readonly List<GridItem> allItems = new List<GridItem>();
        readonly List<GridDataItem> dataItems = new List<GridDataItem>();
        readonly List<object> plan = new List<object>(); // per row: its kind, or a data row's key values
        readonly GridDataItemCollection items;
        GridGroupHeaderItem currentGroup;
        int bindCount;
        bool restored, rebindPending;

        public RadGrid() : base(HtmlTextWriterTag.Div)
        {
            masterTableView = new GridTableView(this);
            items = new GridDataItemCollection(dataItems);
        }

        public event GridNeedDataSourceEventHandler NeedDataSource;
        public event GridItemEventHandler ItemCreated;
        public event GridItemEventHandler ItemDataBound;
        public event GridCommandEventHandler ItemCommand;

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridTableView MasterTableView { get { return masterTableView; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridExportSettings ExportSettings { get { return exportSettings; } }

        public object DataSource { get; set; }

        /// <summary>The data rows of the current page.</summary>
        public GridDataItemCollection Items { get { return items; } }
        internal IList<GridItem> AllItems { get { return allItems; } }

        public bool AllowPaging { get { return (bool?)ViewState["AllowPaging"] ?? false; } set { ViewState["AllowPaging"] = value; } }
        public int PageSize { get { return (int?)ViewState["PageSize"] ?? 10; } set { ViewState["PageSize"] = value; } }
        public int CurrentPageIndex { get { return (int?)ViewState["PageIndex"] ?? 0; } set { ViewState["PageIndex"] = value; } }
        internal int PageCount { get { return (int?)ViewState["PageCount"] ?? 1; } }
        public bool ShowFooter { get { return (bool?)ViewState["ShowFooter"] ?? false; } set { ViewState["ShowFooter"] = value; } }
        int ItemCount { get { return (int?)ViewState["ItemCount"] ?? 0; } }

        protected virtual void OnNeedDataSource(GridNeedDataSourceEventArgs e) { if (NeedDataSource != null) NeedDataSource(this, e); }
        protected virtual void OnItemCreated(GridItemEventArgs e) { if (ItemCreated != null) ItemCreated(this, e); }
        protected virtual void OnItemDataBound(GridItemEventArgs e) { if (ItemDataBound != null) ItemDataBound(this, e); }
        protected virtual void OnItemCommand(GridCommandEventArgs e) { if (ItemCommand != null) ItemCommand(this, e); }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            Bind(DataSource);
        }

        /// <summary>Raises NeedDataSource and binds at once.</summary>
        public void Rebind()
        {
            OnNeedDataSource(new GridNeedDataSourceEventArgs());
            Bind(DataSource);
        }

        void Bind(object source)
        {
            bindCount++;
            rebindPending = false;
            List<object> rows = Data.Enumerate(source);
            string groupBy = masterTableView.GroupByField;
            bool grouping = !string.IsNullOrEmpty(groupBy);
            if (grouping) rows = rows.OrderBy(r => Data.Eval(r, groupBy), GroupComparer.Instance).ToList();
            ViewState["ItemCount"] = rows.Count;
            int pageCount = 1;
            if (AllowPaging && PageSize > 0)
            {
                pageCount = Math.Max(1, (rows.Count + PageSize - 1) / PageSize);
                CurrentPageIndex = Math.Max(0, Math.Min(CurrentPageIndex, pageCount - 1));
                rows = rows.Skip(CurrentPageIndex * PageSize).Take(PageSize).ToList();
            }
            ViewState["PageCount"] = pageCount;

            ClearItems();
            CreateTopItems(true);
            object lastGroup = null;
            for (int i = 0; i < rows.Count; i++)
            {
                object row = rows[i];
                if (grouping)
                {
                    object value = Data.Eval(row, groupBy);
                    if (i == 0 || GroupComparer.Instance.Compare(value, lastGroup) != 0)
                    {
                        var header = (GridGroupHeaderItem)CreateItem("G", null);
                        header.DataCell.Text = groupBy + ": " + Convert.ToString(value, CultureInfo.CurrentCulture);
                        BindItem(header);
                    }
                    lastGroup = value;
                }
                object[] keys = (masterTableView.DataKeyNames ?? new string[0]).Select(k => Data.Eval(row, k.Trim())).ToArray();
                var item = (GridDataItem)CreateItem("D", keys);
                item.DataItem = row;
                for (int c = 0; c < masterTableView.Columns.Count; c++) masterTableView.Columns[c].BindCell(item.Cells[c], row);
                BindItem(item);
            }
            CreateBottomItems(true);
        }

        void BindItem(GridItem item)
        {
            item.DataBind();
            OnItemDataBound(new GridItemEventArgs(item));
        }

        void CreateTopItems(bool bind)
        {
            var display = masterTableView.CommandItemDisplay;
            if (display == GridCommandItemDisplay.Top || display == GridCommandItemDisplay.TopAndBottom) Created(CreateItem("CT", null), bind);
            Created(CreateItem("H", null), bind);
        }

        void CreateBottomItems(bool bind)
        {
            if (ShowFooter) Created(CreateItem("F", null), bind);
            if (AllowPaging) Created(CreateItem("P", null), bind);
            var display = masterTableView.CommandItemDisplay;
            if (display == GridCommandItemDisplay.Bottom || display == GridCommandItemDisplay.TopAndBottom) Created(CreateItem("CB", null), bind);
        }

        void Created(GridItem item, bool bind) { if (bind) BindItem(item); }

        void ClearItems()
        {
            Controls.Clear();
            allItems.Clear();
            dataItems.Clear();
            plan.Clear();
            currentGroup = null;
        }

        /// <summary>Makes a row of the given kind with its cells and controls, adds it and raises ItemCreated.</summary>
        GridItem CreateItem(string kind, object[] keys)
        {
            GridItem item;
            switch (kind)
            {
                case "H": item = new GridHeaderItem(masterTableView); break;
                case "F": item = new GridFooterItem(masterTableView); break;
                case "P": item = new GridPagerItem(masterTableView); break;
                case "G": item = new GridGroupHeaderItem(masterTableView); break;
                case "CT": case "CB": item = new GridCommandItem(masterTableView); break;
                default: item = new GridDataItem(masterTableView, dataItems.Count, keys); break;
            }
            item.ID = "ctl" + allItems.Count.ToString("00", CultureInfo.InvariantCulture);
            if (item is GridHeaderItem || item is GridFooterItem || item is GridDataItem)
            {
                foreach (GridColumn column in masterTableView.Columns)
                {
                    TableCell cell = item is GridHeaderItem ? new TableHeaderCell() : new TableCell();
                    column.InitializeCell(cell, item);
                    item.Cells.Add(cell);
                }
            }
            else
            {
                var cell = new TableCell();
                if (item is GridPagerItem) BuildPager(cell);
                else if (item is GridCommandItem && masterTableView.CommandItemTemplate != null) masterTableView.CommandItemTemplate.InstantiateIn(cell);
                item.Cells.Add(cell);
                var header = item as GridGroupHeaderItem;
                if (header != null) { header.DataCell = cell; currentGroup = header; }
            }
            Controls.Add(item);
            allItems.Add(item);
            plan.Add(kind == "D" ? (object)(keys ?? new object[0]) : kind);
            var dataItem = item as GridDataItem;
            if (dataItem != null)
            {
                dataItems.Add(dataItem);
                if (currentGroup != null) currentGroup.Children.Add(dataItem);
            }
            OnItemCreated(new GridItemEventArgs(item));
            return item;
        }

        void BuildPager(TableCell cell)
        {
            int pageCount = PageCount, page = Math.Min(CurrentPageIndex, pageCount - 1);
            AddPagerLink(cell, "&laquo;", "First", page > 0);
            AddPagerLink(cell, "&lsaquo;", "Prev", page > 0);
            int first = Math.Max(0, Math.Min(page - 4, pageCount - 10));
            for (int i = first; i < Math.Min(pageCount, first + 10); i++)
                AddPagerLink(cell, (i + 1).ToString(CultureInfo.InvariantCulture), (i + 1).ToString(CultureInfo.InvariantCulture), i != page);
            AddPagerLink(cell, "&rsaquo;", "Next", page < pageCount - 1);
            AddPagerLink(cell, "&raquo;", "Last", page < pageCount - 1);
            cell.Controls.Add(new LiteralControl(" &nbsp;Page size: "));
            var combo = new RadComboBox { ID = "PageSizeComboBox", AutoPostBack = true };
            var sizes = new SortedSet<int> { 10, 20, 50, PageSize };
            foreach (int size in sizes)
            {
                string text = size.ToString(CultureInfo.InvariantCulture);
                combo.Items.Add(new RadComboBoxItem(text, text) { Selected = size == PageSize });
            }
            combo.SelectedIndexChanged += PageSizeChanged;
            cell.Controls.Add(combo);
            cell.Controls.Add(new LiteralControl(" &nbsp;" + ItemCount + " items in " + pageCount + " pages"));
        }

        static void AddPagerLink(TableCell cell, string text, string argument, bool enabled)
        {
            cell.Controls.Add(new LinkButton { Text = text, CommandName = PageCommandName, CommandArgument = argument, Enabled = enabled, CausesValidation = false });
        }

        void PageSizeChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            int size;
            if (!int.TryParse(e.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out size) || size <= 0) return;
            PageSize = size;
            CurrentPageIndex = 0;
            rebindPending = true;
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            var e = args as GridCommandEventArgs;
            if (e == null) return false;
            int bindsBefore = bindCount;
            OnItemCommand(e);
            if (e.Canceled) return true;
            if (e.CommandName == PageCommandName)
            {
                int page = CurrentPageIndex, last = PageCount - 1, number;
                switch (Convert.ToString(e.CommandArgument, CultureInfo.InvariantCulture))
                {
                    case "First": page = 0; break;
                    case "Prev": page--; break;
                    case "Next": page++; break;
                    case "Last": page = last; break;
                    default:
                        if (int.TryParse(Convert.ToString(e.CommandArgument, CultureInfo.InvariantCulture), out number)) page = number - 1;
                        break;
                }
                CurrentPageIndex = Math.Max(0, Math.Min(page, last));
                rebindPending = true;
            }
            else if (Array.IndexOf(RebindingCommands, e.CommandName) >= 0 && bindCount == bindsBefore)
                rebindPending = true;
            return true;
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (rebindPending || (!restored && bindCount == 0)) Rebind();
            base.OnPreRender(e);
            StandInScript.Register(Page);
        }

        protected override object SaveViewState()
        {
            var columns = masterTableView.Columns;
            return new Pair(base.SaveViewState(), new object[]
            {
                plan.ToArray(),
                columns.Select(c => c.Visible).ToArray(),
                columns.Select(c => c.Display).ToArray()
            });
        }

        protected override void LoadViewState(object savedState)
        {
            var pair = savedState as Pair;
            if (pair == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(pair.First);
            var state = (object[])pair.Second;
            var visible = (bool[])state[1];
            var display = (bool[])state[2];
            var columns = masterTableView.Columns;
            if (visible.Length == columns.Count)
                for (int i = 0; i < columns.Count; i++) { columns[i].Visible = visible[i]; columns[i].Display = display[i]; }
            // rebuild the rows as they were rendered; their controls then get their own ViewState and posted data
            ClearItems();
            foreach (object entry in (object[])state[0])
            {
                string kind = entry as string;
                CreateItem(kind ?? "D", kind == null ? (object[])entry : null);
            }
            restored = true;
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var columns = masterTableView.Columns;
            int shown = Math.Max(1, columns.Count(c => c.Visible));
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rg-table");
            if (!masterTableView.Width.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.Width, masterTableView.Width.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            foreach (GridItem item in allItems)
            {
                PrepareRow(item, columns, shown);
                item.RenderControl(writer);
                if (item is GridHeaderItem && dataItems.Count == 0)
                    writer.Write("<tr class=\"rg-norecords\"><td colspan=\"" + shown + "\">" + HttpUtility.HtmlEncode(masterTableView.NoMasterRecordsText) + "</td></tr>");
            }
            writer.RenderEndTag();
        }

        static void PrepareRow(GridItem item, GridColumnCollection columns, int shown)
        {
            // The row classes set here (rg-header, rg-row, rg-alt and the rest) are not the class
            // names Telerik's skins style, such as rgHeader, rgRow and rgAltRow, so CSS written
            // for those skins will not match these rows.
            if (item.CssClass.Length == 0)
                item.CssClass = item is GridHeaderItem ? "rg-header" : item is GridFooterItem ? "rg-footer" : item is GridPagerItem ? "rg-pager"
                    : item is GridGroupHeaderItem ? "rg-group" : item is GridCommandItem ? "rg-command"
                    : item.ItemType == GridItemType.AlternatingItem ? "rg-row rg-alt" : "rg-row";
            if (item.Cells.Count == 1 && !(item is GridHeaderItem || item is GridFooterItem || item is GridDataItem))
            {
                item.Cells[0].ColumnSpan = shown;
                return;
            }
            for (int i = 0; i < columns.Count && i < item.Cells.Count; i++)
            {
                GridColumn column = columns[i];
                TableCell cell = item.Cells[i];
                cell.Visible = column.Visible;
                if (!column.Display) cell.Style[HtmlTextWriterStyle.Display] = "none";
                cell.MergeStyle(item is GridHeaderItem ? column.HeaderStyle : item is GridFooterItem ? column.FooterStyle : column.ItemStyle);
            }
        }

        internal void ExportToCsv()
        {
            bool paging = AllowPaging;
            if (exportSettings.IgnorePaging) AllowPaging = false;
            Rebind();
            AllowPaging = paging;
            base.OnPreRender(EventArgs.Empty); // PreRender handlers (e.g. ones that change cell texts) run before the export, as before a render
            List<GridColumn> shown = masterTableView.Columns.Where(c => c.Visible && c.Display && c.Exportable).ToList();
            var csv = new StringBuilder();
            csv.Append(string.Join(",", shown.Select(c => GridExport.Quote(c.HeaderText.Length > 0 ? c.HeaderText : c.UniqueName)))).Append("\r\n");
            foreach (GridDataItem item in dataItems)
                csv.Append(string.Join(",", shown.Select(c => GridExport.Quote(c.GetExportText(item[c]))))).Append("\r\n");

            HttpResponse response = Page.Response;
            response.Clear();
            response.ContentType = "text/csv";
            response.ContentEncoding = Encoding.UTF8;
            string fileName = (string.IsNullOrEmpty(exportSettings.FileName) ? "RadGridExport" : exportSettings.FileName).Replace("\"", "") + ".csv";
            response.AddHeader("Content-Disposition", (exportSettings.OpenInNewWindow ? "attachment" : "inline") + "; filename=\"" + fileName + "\"");
            response.Write(csv.ToString());
            response.End();
        }

        sealed class GroupComparer : IComparer<object>
        {
            public static readonly GroupComparer Instance = new GroupComparer();
            public int Compare(object a, object b)
            {
                if (a == null) return b == null ? 0 : -1;
                if (b == null) return 1;
                if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
                return string.CompareOrdinal(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
            }
        }
    }

    /// <summary>Text of grid cells for the CSV export.</summary>
    internal static class GridExport
    {
        public static string Quote(string value)
        {
            return "\"" + (value ?? "").Replace("\"", "\"\"") + "\"";
        }

        public static string CellText(TableCell cell)
        {
            var text = new StringBuilder();
            if (cell.HasControls()) Collect(cell, text);
            else text.Append(cell.Text);
            string plain = HttpUtility.HtmlDecode(Regex.Replace(text.ToString(), "<[^>]*>", " ")).Replace('\u00a0', ' ');
            return Regex.Replace(plain, @"\s+", " ").Trim();
        }

        static void Collect(Control control, StringBuilder text)
        {
            foreach (Control c in control.Controls)
            {
                if (!c.Visible) continue;
                if (c is RadComboBox) text.Append(((RadComboBox)c).Text);
                else if (c is RadNumericTextBox) text.Append(((RadNumericTextBox)c).Text);
                else if (c is RadDatePicker) text.Append(((RadDatePicker)c).SelectedDate == null ? "" : ((RadDatePicker)c).SelectedDate.Value.ToShortDateString());
                else if (c is ListControl) text.Append(((ListControl)c).SelectedItem == null ? "" : ((ListControl)c).SelectedItem.Text);
                else if (c is LiteralControl) text.Append(((LiteralControl)c).Text);
                else if (c is DataBoundLiteralControl) text.Append(((DataBoundLiteralControl)c).Text);
                else if (c is ITextControl) text.Append(((ITextControl)c).Text);
                else if (c is IButtonControl) text.Append(((IButtonControl)c).Text);
                else if (c is HyperLink) text.Append(((HyperLink)c).Text);
                else Collect(c, text);
                text.Append(' ');
            }
        }
    }
}
