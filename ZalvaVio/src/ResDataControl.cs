/*
 * Holds a whole DataTable and shows one page of it at a time in a read-only grid. The toolbar
 * buttons either raise events or move between pages. GotoPage rebuilds the grid's columns and rows
 * from Data, and it is the only place that updates the page label and the Prev/Next buttons, so it
 * must be called after Data or PageSize changes. CurrentDataRow maps the grid's current cell back
 * to the DataTable by page offset. Double-click and Enter raise DataSelected only when that row
 * exists. ImageControl is a separate picture pane that fits its image to its size.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ZalvaVio
{
    /// <summary>
    /// Kinds of resource table (ResTablePrptys.TableType), numbered as the resource tree's node
    /// types and images (2 table, 3 view, 4 SQL); SQLStmt keeps its whole query in TagStr.
    /// </summary>
    public enum en_ResTableType
    {
        Table = 2,
        View = 3,
        SQLStmt = 4
    }

    /// <summary>
    /// Paged data grid of a resource: a title, buttons for filter, refresh, full window and exit,
    /// and page steps. A double-click on a cell or Enter chooses the current cell (DataSelected).
    /// </summary>
    public class ResDataControl : UserControl
    {
        readonly Label lblTitle = new Label();
        readonly Label lblPage = new Label();
        readonly Button btnFilter = new Button();
        readonly Button btnRefresh = new Button();
        readonly Button btnFullWindow = new Button();
        readonly Button btnExit = new Button();
        readonly Button btnPrev = new Button();
        readonly Button btnNext = new Button();
        readonly DataGridView grdData = new DataGridView();
        /// <summary>
        /// The full result table; the grid holds copies of one page's values and is not bound to
        /// these rows.
        /// </summary>
        DataTable m_Data;
        /// <summary>
        /// Rows per page; the PageSize setter keeps this value positive.
        /// </summary>
        int m_PageSize = 50;
        /// <summary>
        /// Tracks only the toggle state and the button caption; this control changes no layout
        /// itself.
        /// </summary>
        bool m_FullWindow;

        /// <summary>
        /// Raised when the grid's current cell changes and at the end of every GotoPage call.
        /// </summary>
        public event EventHandler DataRowIndexChanged;
        public event EventHandler DataSelected;
        public event EventHandler OnFullWindow;
        public event EventHandler OnResDataFilter;
        public event EventHandler RefreshData;

        public ResDataControl()
        {
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font(Font, FontStyle.Bold);
            lblPage.AutoSize = true;
            // Filter and Refresh do nothing here except raise their events.
            AddButton(bar, btnFilter, "过滤", (s, e) => OnResDataFilter?.Invoke(this, EventArgs.Empty));
            AddButton(bar, btnRefresh, "刷新", (s, e) => RefreshData?.Invoke(this, EventArgs.Empty));
            // The flag is flipped before OnFullWindow fires, so handlers see the new state.
            AddButton(bar, btnFullWindow, "全屏", (s, e) => { FullWindow = !FullWindow; OnFullWindow?.Invoke(this, EventArgs.Empty); });
            // GotoPage clamps any out-of-range page, and 0,0 makes the first cell of the new page
            // current.
            AddButton(bar, btnPrev, "上页", (s, e) => GotoPage(PageIndex - 1, 0, 0));
            AddButton(bar, btnNext, "下页", (s, e) => GotoPage(PageIndex + 1, 0, 0));
            // FindForm returns null when the control is not on a form, and then nothing is closed.
            AddButton(bar, btnExit, "退出", (s, e) => FindForm()?.Close());
            bar.Controls.Add(lblPage);
            bar.Controls.Add(lblTitle);
            // Exit stays hidden until ShowExit is set to true.
            btnExit.Visible = false;

            grdData.Dock = DockStyle.Fill;
            grdData.ReadOnly = true;
            grdData.AllowUserToAddRows = false;
            grdData.AllowUserToDeleteRows = false;
            grdData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grdData.CurrentCellChanged += (s, e) => DataRowIndexChanged?.Invoke(this, EventArgs.Empty);
            // RowIndex -1 is the column header, so double-clicks on headers are ignored.
            grdData.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0 && CurrentDataRow != null) DataSelected?.Invoke(this, EventArgs.Empty); };
            grdData.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter && CurrentDataRow != null)
                {
                    // Marking the key handled keeps the grid from also acting on Enter.
                    e.Handled = true;
                    DataSelected?.Invoke(this, EventArgs.Empty);
                }
            };
            // The Fill grid is added before the Top bar, so the bar docks first and the grid takes
            // the space below it.
            Controls.Add(grdData);
            Controls.Add(bar);
        }

        /// <summary>
        /// Buttons are appended in call order, so the bar reads filter, refresh, full window, prev,
        /// next, exit, then the page and title labels.
        /// </summary>
        static void AddButton(Control bar, Button button, string text, EventHandler click)
        {
            button.Text = text;
            button.AutoSize = true;
            button.Click += click;
            bar.Controls.Add(button);
        }

        public string ConnectString { get; set; }
        public string DataConnection { get; set; } = "";
        public string Open { get; set; } = "";
        public int TheType { get; set; }
        public bool IsQuery { get; set; }
        public bool DataFilter { get; set; }

        public string TableTitle
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public bool ShowExit
        {
            get { return btnExit.Visible; }
            set { btnExit.Visible = value; }
        }

        public bool FullWindow
        {
            get { return m_FullWindow; }
            set { m_FullWindow = value; btnFullWindow.Text = value ? "还原" : "全屏"; }
        }

        public bool FullRowSelect
        {
            get { return grdData.SelectionMode == DataGridViewSelectionMode.FullRowSelect; }
            // Passing false switches the grid to single-cell selection.
            set { grdData.SelectionMode = value ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect; }
        }

        /// <summary>The whole result; the grid shows one page of it (GotoPage).</summary>
        public DataTable Data
        {
            get { return m_Data; }
            // Only PageIndex is reset here; the grid keeps the old rows until GotoPage runs.
            set { m_Data = value; PageIndex = 0; }
        }

        public int PageSize
        {
            get { return m_PageSize; }
            // A zero or negative size falls back to 50, which keeps the page arithmetic from
            // dividing by zero.
            set { m_PageSize = value > 0 ? value : 50; }
        }

        public int PageIndex { get; set; }

        int m_PageCount;
        public int PageCount
        {
            // Ceiling division over the rows: 120 rows at 50 per page gives (120 + 49) / 50 = 3
            // pages. The stored m_PageCount is used only while Data is null.
            get { return m_Data == null ? m_PageCount : (m_Data.Rows.Count + PageSize - 1) / PageSize; }
            set { m_PageCount = value; }
        }

        /// <summary>The row of Data under the grid's current cell, or null.</summary>
        public DataRow CurrentDataRow
        {
            get
            {
                if (m_Data == null || grdData.CurrentCell == null) return null;
                // The grid holds only the current page, so earlier pages' rows are added: page 2,
                // size 50 and grid row 3 give table row 103.
                int i = PageIndex * PageSize + grdData.CurrentCell.RowIndex;
                return i < m_Data.Rows.Count ? m_Data.Rows[i] : null;
            }
        }

        public string CurrentColumnName
        {
            // Returns an empty string, not null, when no cell is current.
            get { return grdData.CurrentCell == null ? "" : grdData.Columns[grdData.CurrentCell.ColumnIndex].Name; }
        }

        public DataGridViewSelectedRowCollection SelectedRows
        {
            get { return grdData.SelectedRows; }
        }

        /// <summary>Shows page pageIndex (kept within the pages) with the cell at rowIndex, columnIndex current.</summary>
        public void GotoPage(int pageIndex, int rowIndex, int columnIndex)
        {
            grdData.Rows.Clear();
            grdData.Columns.Clear();
            // Clamps the page to 0..PageCount-1. With no rows PageCount is 0, so Min gives -1 and
            // Max lifts it back to 0.
            PageIndex = Math.Max(0, Math.Min(pageIndex, PageCount - 1));
            if (m_Data != null)
            {
                foreach (DataColumn col in m_Data.Columns)
                    grdData.Columns.Add(col.ColumnName, col.ColumnName);
                int first = PageIndex * PageSize;
                // Stops at the page end or the last row, so the last page can be short.
                for (int i = first; i < m_Data.Rows.Count && i < first + PageSize; i++)
                    grdData.Rows.Add(m_Data.Rows[i].ItemArray);
                // The requested cell is made current only if it lies inside the page just filled.
                if (rowIndex >= 0 && rowIndex < grdData.Rows.Count && columnIndex >= 0 && columnIndex < grdData.Columns.Count)
                    grdData.CurrentCell = grdData.Rows[rowIndex].Cells[columnIndex];
            }
            // Shows 0/0 for an empty table instead of 1/0.
            lblPage.Text = string.Format("{0}/{1}", PageCount == 0 ? 0 : PageIndex + 1, PageCount);
            btnPrev.Enabled = PageIndex > 0;
            // Both buttons end up disabled when there is no data or only one page.
            btnNext.Enabled = PageIndex < PageCount - 1;
            DataRowIndexChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Shows the current resource row's picture, scaled to fit.</summary>
    public class ImageControl : UserControl
    {
        /// <summary>
        /// Zoom fits the image while keeping its aspect ratio.
        /// </summary>
        readonly PictureBox picImage = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

        public ImageControl()
        {
            Controls.Add(picImage);
        }

        public Image Image
        {
            get { return picImage.Image; }
            set { picImage.Image = value; }
        }
    }
}
