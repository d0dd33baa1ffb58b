/*
 * Shows the filters attached to one resource and returns the chosen filter's id. The caller must
 * set m_ResId and m_Connect before showing the dialog, because the list is queried in the Load
 * handler rather than in the constructor. Each item shows a filter's name and SQL text and carries
 * the filter id in its Tag. OK copies that Tag into m_FilterId.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;

namespace ZalvaVio
{
    /// <summary>
    /// Lists the filters of resource m_ResId from the configuration database m_Connect; OK gives
    /// the chosen one's id in m_FilterId.
    /// </summary>
    public class dlgDataResFilter : Form
    {
        public int m_ResId;
        public string m_Connect;
        /// <summary>
        /// Set only when OK is accepted with a row selected; otherwise it keeps its previous value.
        /// </summary>
        public int m_FilterId;
        readonly ListView lstFilter = new ListView();
        readonly Button btnOK = new Button();
        readonly Button btnCancel = new Button();

        public dlgDataResFilter()
        {
            Text = "资源过滤";
            Width = 480;
            Height = 320;
            StartPosition = FormStartPosition.CenterParent;
            lstFilter.Dock = DockStyle.Fill;
            lstFilter.View = View.Details;
            lstFilter.FullRowSelect = true;
            lstFilter.MultiSelect = false;
            lstFilter.HideSelection = false;
            lstFilter.Columns.Add("属性", 120);
            lstFilter.Columns.Add("过滤条件", 320);
            // Double-click takes the same path as the OK button.
            lstFilter.DoubleClick += (s, e) => btnOK.PerformClick();
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnOK.Text = "确定";
            btnOK.Click += btnOK_Click;
            bar.Controls.Add(btnCancel);
            bar.Controls.Add(btnOK);
            // The list is added before the bottom bar, so the Fill list takes the space above it.
            Controls.Add(lstFilter);
            Controls.Add(bar);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Load += (s, e) => FillFilters();
        }

        void FillFilters()
        {
            // Given a connection string, the adapter opens and closes its own connection around
            // Fill.
            OdbcDataAdapter adapter = new OdbcDataAdapter("Select Filter.ID, ResTableFilters.DFName, Filter.SQLStatement from ResTableFilters INNER JOIN Filter ON ResTableFilters.FilterId = Filter.ID where ResTableFilters.ResId = ?", m_Connect);
            // ODBC binds parameters by position to the ?, so the parameter name does not matter.
            adapter.SelectCommand.Parameters.AddWithValue("@ResId", m_ResId);
            DataTable data = new DataTable();
            try
            {
                adapter.Fill(data);
            }
            catch (Exception ex)
            {
                // After a failure the loop below still runs over whatever rows Fill put into the
                // table.
                MessageBox.Show(this, ex.Message, Text);
            }
            foreach (DataRow row in data.Rows)
            {
                ListViewItem item = new ListViewItem(new[] { row["DFName"].ToString(), row["SQLStatement"].ToString() });
                item.Tag = Convert.ToInt32(row["ID"]);
                lstFilter.Items.Add(item);
            }
            // Preselecting the first item lets Enter or OK work without a click first.
            if (lstFilter.Items.Count > 0)
                lstFilter.Items[0].Selected = true;
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            // With nothing selected, OK leaves the dialog open.
            if (lstFilter.SelectedItems.Count == 0) return;
            m_FilterId = (int)lstFilter.SelectedItems[0].Tag;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
