/*
 * Lists the rows of a DataTable in a read-only grid and records which row the user picks. The
 * constructor only builds the layout; FillTable runs on Load, so m_Title, m_ayColumn, m_ayTitle
 * and m_tblSource must be set before the form is shown, and m_tblSource must not be null then.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace BribeTec
{
    /// <summary>
    /// Shows m_tblSource for the user to choose a row. A column named in m_ayColumn is headed by the
    /// m_ayTitle entry at the same index. OK sets m_SelectedRow.
    /// </summary>
    public class dlgShowTable : Form
    {
        public string m_Title = "";
        public List<string> m_ayColumn = new List<string>();
        public List<string> m_ayTitle = new List<string>();
        public DataTable m_tblSource;
        /// <summary>
        /// Stays -1 when the dialog is cancelled or closed.
        /// </summary>
        public int m_SelectedRow = -1;
        readonly DataGridView grdTable = new DataGridView();
        readonly Button btnOK = new Button();
        readonly Button btnCancel = new Button();

        public dlgShowTable()
        {
            Width = 640;
            Height = 400;
            StartPosition = FormStartPosition.CenterScreen;
            grdTable.Dock = DockStyle.Fill;
            grdTable.ReadOnly = true;
            grdTable.AllowUserToAddRows = false;
            grdTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grdTable.MultiSelect = false;
            // RowIndex is -1 on the header, so only a double-click on a data row chooses it.
            grdTable.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) btnOK.PerformClick(); };
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnOK.Text = "确定";
            btnOK.Click += (s, e) =>
            {
                // With no current cell the click does nothing and the dialog stays open.
                if (grdTable.CurrentCell == null) return;
                m_SelectedRow = grdTable.CurrentCell.RowIndex;
                DialogResult = DialogResult.OK;
                Close();
            };
            bar.Controls.Add(btnCancel);
            bar.Controls.Add(btnOK);
            // The grid is added first so that it lies in front and docks last, filling the space
            // the bottom bar leaves.
            Controls.Add(grdTable);
            Controls.Add(bar);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Load += (s, e) => FillTable();
        }

        void FillTable()
        {
            Text = m_Title;
            foreach (DataColumn col in m_tblSource.Columns)
            {
                int i = m_ayColumn.IndexOf(col.ColumnName);
                // With m_ayColumn {"CODE"} and m_ayTitle {"编码"}, column CODE is headed 编码, and
                // columns not named there keep their own name.
                grdTable.Columns.Add(col.ColumnName, i >= 0 && i < m_ayTitle.Count ? m_ayTitle[i] : col.ColumnName);
            }
            foreach (DataRow row in m_tblSource.Rows)
                grdTable.Rows.Add(row.ItemArray);
        }
    }
}
