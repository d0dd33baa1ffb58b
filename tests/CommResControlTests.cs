/*
 * Drives the resource picker control through its private fields and handlers by reflection,
 * against databases built by PickerData.Make and a registry path unique to each test. Each test
 * calls Open to set the active property and initialise the control. It then selects tree nodes,
 * moves the grid's current cell, or invokes click, double-click and timer handlers. Finally it
 * checks grid data, tree selection, result strings, registry values and raised events. xUnit
 * builds a new instance for each test, so every test has its own form, data folder and registry
 * path.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using ZalvaVio;

namespace Tests
{
    public class CommResControlTests : IDisposable
    {
        /// <summary>
        /// The form owns the picker, so disposing it in Dispose also disposes the picker.
        /// </summary>
        readonly Form m_Form = new Form();
        readonly CommResControl m_Picker = new CommResControl { Dock = DockStyle.Fill };
        readonly string m_Dir = PickerData.Make();

        public CommResControlTests()
        {
            m_Form.Controls.Add(m_Picker);
            // A new GUID per instance keeps each test's registry values apart under
            // HKEY_CURRENT_USER.
            m_Picker.RegistPath = @"Software\CadPartsTests\" + Guid.NewGuid().ToString("N");
            m_Picker.Path = m_Dir;
        }

        public void Dispose() { m_Form.Dispose(); }

        /// <summary>
        /// Reads a private instance field by name. An unknown name makes GetField return null and
        /// the call throw.
        /// </summary>
        T Get<T>(string field) { return (T)typeof(CommResControl).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Picker); }
        /// <summary>
        /// Invokes a private instance method, used to fire event handlers without UI input.
        /// </summary>
        void Call(string method, params object[] args) { typeof(CommResControl).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_Picker, args); }
        ResDataControl Grid { get { return Get<ResDataControl>("ctrlData"); } }
        DataGridView GridView { get { return Grid.Controls.OfType<DataGridView>().Single(); } }
        /// <summary>
        /// Returns the first node with that text in a depth-first walk of the whole tree, so nested
        /// nodes are found too.
        /// </summary>
        TreeNode Node(string name) { return All(Get<TreeView>("trvTree").Nodes).First(n => n.Text == name); }
        static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection nodes) { foreach (TreeNode n in nodes) { yield return n; foreach (TreeNode c in All(n.Nodes)) yield return c; } }
        /// <summary>
        /// Joins one column's values with commas in row order, giving strings such as "M10,M12".
        /// </summary>
        static string Column(DataTable t, string name) { return string.Join(",", t.Rows.Cast<DataRow>().Select(r => r[name].ToString())); }

        void Open(string property = "")
        {
            // The active property is set before InitControl, which opens on that property's first
            // resource.
            m_Picker.ActiveDFName = property;
            m_Picker.InitControl();
        }

        void DoubleClickCell(int row, int column)
        {
            // GotoPage moves the grid's current cell first, so the double-click handler reads that
            // row and column.
            Grid.GotoPage(0, row, column);
            // OnCellDoubleClick is protected, so it is invoked by reflection to raise
            // CellDoubleClick as a user would.
            typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(GridView, new object[] { new DataGridViewCellEventArgs(column, row) });
        }

        [Fact]
        public void OpensOnTheActivePropertysFirstResourceWithItsFilter()
        {
            Open("规格");
            // 垫圈 sits under 垫片 even though its parent row comes after it in ResTree, and the tree
            // has a single root.
            Assert.Equal(new[] { "标准件库" }, Get<TreeView>("trvTree").Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("垫片", Node("垫圈").Parent.Text);
            Assert.Equal(new[] { "规格", "材料" }, Get<ComboBox>("cmbProp").Items.Cast<string>());
            // Resource 3 carries filter 1 (Size >= 10) for property 规格, so only M10 and M12 show.
            Assert.Same(Node("螺栓"), Get<TreeView>("trvTree").SelectedNode);
            Assert.Equal("M10,M12", Column(Grid.Data, "Code"));
            Assert.Equal("螺栓", Grid.TableTitle);
        }

        [Fact]
        public void BrowsesTableFieldListSqlAndOracleResources()
        {
            Open();
            Get<TreeView>("trvTree").SelectedNode = Node("螺栓");
            // Selected without a property, resource 3 shows all four bolts ordered by Code as
            // text, so M10 and M12 come before M6.
            Assert.Equal("M10,M12,M6,M8", Column(Grid.Data, "Code"));
            Assert.Equal(1, Grid.TheType);
            string error;
            // Resource 4's query reads N8 then N6 in insert order and is ordered by Size to N6,N8.
            // Resource 5's own SQL keeps only sizes 8 and up.
            Assert.Equal("N6,N8", Column(m_Picker.GetComResData(4, out error), "Code"));
            Assert.Equal("8,10,12", Column(m_Picker.GetComResData(5, out error), "Size"));
            DataTable ora = m_Picker.GetComResData(6, out error);
            Assert.Equal("", error);
            // Resource 6 reads OraPart from the server database and gains a 序号 column numbering
            // rows from 1.
            Assert.Equal("P1,P2", Column(ora, "Code"));
            Assert.Equal("1,2", Column(ora, "序号"));
            Assert.Equal("M10,M12", Column(m_Picker.GetComResDataFilter(3, 1, out error), "Code"));
            // Changing Fields and OrderFields in the configuration takes effect on the next call,
            // reversing the order to P2,P1.
            PickerData.Run(PickerData.Access(m_Dir + "/FenviNia.mdb"), "UPDATE ResTablePrptys SET Fields = 'Select Code, Name from OraPart where Code <> ''P3''', OrderFields = 'Code desc' WHERE ResID = 6");
            Assert.Equal("P2,P1", Column(m_Picker.GetComResData(6, out error), "Code"));
        }

        [Fact]
        public void ShowsTheCurrentRowsPicture()
        {
            Open();
            Get<TreeView>("trvTree").SelectedNode = Node("螺栓");
            ImageControl image = Get<ImageControl>("ctrlImage");
            // Row 0 is M10, the only bolt with Picture bytes. Row 1, M12, has NULL, which clears
            // the image.
            Grid.GotoPage(0, 0, 0);
            Assert.NotNull(image.Image);
            Grid.GotoPage(0, 1, 0);
            Assert.Null(image.Image);
        }

        [Fact]
        public void ChoosingACellOrRowGivesResultsRegistryValuesAndTheEvent()
        {
            Open();
            Get<TreeView>("trvTree").SelectedNode = Node("螺栓");
            int selected = 0;
            m_Picker.DataSelected += (s, e) => selected++;
            Grid.FullRowSelect = false;
            // One cell at row 0, column 0 gives field, caption and value. The full row joins every
            // column with "|". Size, whose caption row repeats its name, and Picture, with no
            // caption row, appear without a caption, and the byte array shows as its type name.
            DoubleClickCell(0, 0);
            Assert.Equal("Code#代号=M10", m_Picker.ResCellResult);
            Assert.Equal("Code#代号=M10|Name#名称=螺栓|Size=10|Picture=System.Byte[]", m_Picker.ResFullRowResult);
            Assert.False(m_Picker.ResFullRowSelected);
            // With no MainWindowHandle set, nothing is written to the registry.
            Assert.Null(Registry.CurrentUser.OpenSubKey(m_Picker.RegistPath));

            // Once a handle is set and full-row selection is on, the choice is also written under
            // RegistPath, with the handle stored as text.
            m_Picker.MainWindowHandle = 77;
            Grid.FullRowSelect = true;
            DoubleClickCell(1, 2);
            Assert.True(m_Picker.ResFullRowSelected);
            Assert.Equal("Size=12", m_Picker.ResCellResult);
            RegistryKey key = Registry.CurrentUser.OpenSubKey(m_Picker.RegistPath);
            Assert.Equal("Size=12", key.GetValue("Res_CellResult"));
            Assert.Equal("1", key.GetValue("Res_FullRowSelected"));
            Assert.Equal("1", key.GetValue("Res_AcceptState"));
            Assert.Equal("77", key.GetValue("Res_MainWindowHandle"));
            Assert.StartsWith("Code#代号=M12|", (string)key.GetValue("Res_FullRow"));
            // DataSelected fires on both double-clicks, including the first, which wrote no
            // registry values.
            Assert.Equal(2, selected);
        }

        /// <summary>
        /// Selects a query tab page, applies the given setting, runs the query handler and returns
        /// the result list's item texts in order.
        /// </summary>
        string[] Search(int page, Action set)
        {
            Get<TabControl>("tabQuery").SelectedIndex = page;
            set();
            Call("btnResQuery_Click", this, EventArgs.Empty);
            return Get<ListView>("lstQueryResult").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        [Fact]
        public void SearchesByNameFieldsAndPropertyAndJumpsToAResult()
        {
            Open();
            Get<TextBox>("txtNodeName").Text = "螺";
            // With "螺" the radio buttons give contains, starts-with and ends-with matches. M8 以上螺栓
            // only contains it, and no name ends with it.
            Assert.Equal(new[] { "螺栓", "螺母规格", "M8 以上螺栓" }, Search(0, () => Get<RadioButton>("rdLike").Checked = true));
            Assert.Equal(new[] { "螺栓", "螺母规格" }, Search(0, () => Get<RadioButton>("rdHead").Checked = true));
            Assert.Equal(new string[0], Search(0, () => Get<RadioButton>("rdLast").Checked = true));
            Get<TextBox>("txtNodeName").Text = "螺栓";
            // With "螺栓", the ends-with match finds two nodes and the exact match finds one.
            Assert.Equal(new[] { "螺栓", "M8 以上螺栓" }, Search(0, () => Get<RadioButton>("rdLast").Checked = true));
            Assert.Equal(new[] { "螺栓" }, Search(0, () => Get<RadioButton>("rdFix").Checked = true));
            // Field and property searches list the table name of each matching resource. Resources
            // 3 and 5 both read Bolt.
            Assert.Equal(new[] { "Bolt", "Bolt" }, Search(1, () => Get<ListView>("lstQueryField").Items.Add("pict")));
            Get<ComboBox>("cmbProp").SelectedItem = "规格";
            Assert.Equal(new[] { "Bolt", "Bolt" }, Search(2, () => { }));

            ListView results = Get<ListView>("lstQueryResult");
            // The focused item decides the jump; item 1 is resource 5.
            results.Items[1].Focused = true;
            Call("lstQueryResult_DoubleClick", this, EventArgs.Empty);
            Assert.Same(Node("M8 以上螺栓"), Get<TreeView>("trvTree").SelectedNode);
        }

        [Fact]
        public void PropertySteppingWrapsAndAHostRequestSwitchesTheProperty()
        {
            m_Picker.MainWindowHandle = 99;
            Open("规格");
            // Stepping moves to the next resource with property 规格, resource 5, and from there
            // wraps back to resource 3.
            Call("btnPropPos_Click", this, EventArgs.Empty);
            Assert.Same(Node("M8 以上螺栓"), Get<TreeView>("trvTree").SelectedNode);
            Call("btnPropPos_Click", this, EventArgs.Empty);
            Assert.Same(Node("螺栓"), Get<TreeView>("trvTree").SelectedNode);

            // Simulates a host request: the same handle the picker holds, a new property value and
            // a state of "1". The timer tick applies it, resets the state to "0" and opens
            // resource 4, the one tied to 材料.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(m_Picker.RegistPath);
            key.SetValue("Res_MainWindowHandle", "99");
            key.SetValue("Res_DFNameValue", "材料");
            key.SetValue("Res_DFNameState", "1");
            Call("timRes_Tick", this, EventArgs.Empty);
            Assert.Equal("材料", m_Picker.ActiveDFName);
            Assert.Equal("0", Registry.CurrentUser.OpenSubKey(m_Picker.RegistPath).GetValue("Res_DFNameState"));
            Assert.Same(Node("螺母规格"), Get<TreeView>("trvTree").SelectedNode);
        }

        [Fact]
        public void AMissingResourceOrAFailingQueryLeavesTheControlUsable()
        {
            Open();
            string error;
            // An unknown resource id returns null.
            Assert.Null(m_Picker.GetComResData(42, out error));
            PickerData.Run(PickerData.Access(m_Dir + "/FenviNia.mdb"), "UPDATE ResTablePrptys SET Fields = 'Select Nothing from Nowhere' WHERE ResID = 4");
            // A broken query gives an empty table and a non-empty error instead of throwing, and
            // the grid stays enabled when that resource is selected.
            Assert.Equal(0, m_Picker.GetComResData(4, out error).Rows.Count);
            Assert.NotEqual("", error);
            Get<TreeView>("trvTree").SelectedNode = Node("螺母规格");
            Assert.True(Grid.Enabled);
            Get<TreeView>("trvTree").SelectedNode = Node("螺栓");
            Assert.Equal(4, Grid.Data.Rows.Count);
            // Without resource 3's table row, reloading property 规格 leaves the grid disabled.
            PickerData.Run(PickerData.Access(m_Dir + "/FenviNia.mdb"), "DELETE FROM ResTablePrptys WHERE ResID = 3");
            m_Picker.ActiveDFName = "规格";
            Call("UpdateDFName", true);
            Assert.False(Grid.Enabled);
        }

        [Fact]
        public void RefreshesShowsOrHidesPanelsAndOffersTheResourcesFilters()
        {
            Open();
            // Unchecking the tree box collapses the tree's panel, and checking the picture box
            // shows the picture panel.
            Get<CheckBox>("chkTree").Checked = false;
            Get<CheckBox>("chkPicture").Checked = true;
            Assert.True(Get<SplitContainer>("sptCont1").Panel1Collapsed);
            Assert.False(Get<SplitContainer>("sptCont2").Panel2Collapsed);

            Get<TreeView>("trvTree").SelectedNode = Node("螺栓");
            // The row is inserted after the grid has loaded, so the five rows show that the grid's
            // refresh button queries again.
            PickerData.Run(PickerData.Access(m_Dir + "/Parts.mdb"), "INSERT INTO Bolt VALUES ('M16', '螺栓', 16, NULL)");
            Button refresh = (Button)typeof(ResDataControl).GetField("btnRefresh", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Grid);
            typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(refresh, new object[] { EventArgs.Empty });
            Assert.Equal(5, Grid.Data.Rows.Count);

            // The filter dialog for resource 3 accepts with filter 1, the only filter tied to that
            // resource in ResTableFilters.
            using (dlgDataResFilter dlg = new dlgDataResFilter { m_ResId = 3, m_Connect = PickerData.Access(m_Dir + "/FenviNia.mdb") })
            {
                dlg.Show();
                ((Button)dlg.AcceptButton).PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal(1, dlg.m_FilterId);
            }
        }
    }
}
