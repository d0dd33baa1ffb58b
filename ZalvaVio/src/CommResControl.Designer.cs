namespace ZalvaVio
{
    partial class CommResControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommResControl));
            this.panTitle = new System.Windows.Forms.Panel();
            this.btnPropPos = new System.Windows.Forms.Button();
            this.chkPicture = new System.Windows.Forms.CheckBox();
            this.chkTree = new System.Windows.Forms.CheckBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.picTitle = new System.Windows.Forms.PictureBox();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.sptCont1 = new System.Windows.Forms.SplitContainer();
            this.tabRes = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.trvTree = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lstQueryResult = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.prgBar = new System.Windows.Forms.ProgressBar();
            this.btnResQuery = new System.Windows.Forms.Button();
            this.tabQuery = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdLast = new System.Windows.Forms.RadioButton();
            this.rdHead = new System.Windows.Forms.RadioButton();
            this.rdFix = new System.Windows.Forms.RadioButton();
            this.rdLike = new System.Windows.Forms.RadioButton();
            this.txtNodeName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.lstQueryField = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.btnRemoveField = new System.Windows.Forms.Button();
            this.btnAddField = new System.Windows.Forms.Button();
            this.txtFieldName = new System.Windows.Forms.TextBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.cmbProp = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.sptCont2 = new System.Windows.Forms.SplitContainer();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timRes = new System.Windows.Forms.Timer(this.components);
            this.ctrlData = new ResDataControl();
            this.ctrlImage = new ImageControl();
            this.panTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTitle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sptCont1)).BeginInit();
            this.sptCont1.Panel1.SuspendLayout();
            this.sptCont1.Panel2.SuspendLayout();
            this.sptCont1.SuspendLayout();
            this.tabRes.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabQuery.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sptCont2)).BeginInit();
            this.sptCont2.Panel1.SuspendLayout();
            this.sptCont2.Panel2.SuspendLayout();
            this.sptCont2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panTitle
            // 
            this.panTitle.BackColor = System.Drawing.Color.White;
            this.panTitle.Controls.Add(this.btnPropPos);
            this.panTitle.Controls.Add(this.chkPicture);
            this.panTitle.Controls.Add(this.chkTree);
            this.panTitle.Controls.Add(this.lblTitle);
            this.panTitle.Controls.Add(this.picTitle);
            this.panTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTitle.Location = new System.Drawing.Point(0, 0);
            this.panTitle.Margin = new System.Windows.Forms.Padding(4);
            this.panTitle.Name = "panTitle";
            this.panTitle.Size = new System.Drawing.Size(1400, 58);
            this.panTitle.TabIndex = 1;
            // 
            // btnPropPos
            // 
            this.btnPropPos.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnPropPos.Location = new System.Drawing.Point(395, 21);
            this.btnPropPos.Margin = new System.Windows.Forms.Padding(4);
            this.btnPropPos.Name = "btnPropPos";
            this.btnPropPos.Size = new System.Drawing.Size(100, 29);
            this.btnPropPos.TabIndex = 3;
            this.btnPropPos.Text = "定位属性";
            this.btnPropPos.UseVisualStyleBackColor = true;
            this.btnPropPos.Click += new System.EventHandler(this.btnPropPos_Click);
            // 
            // chkPicture
            // 
            this.chkPicture.AutoSize = true;
            this.chkPicture.Location = new System.Drawing.Point(323, 30);
            this.chkPicture.Margin = new System.Windows.Forms.Padding(4);
            this.chkPicture.Name = "chkPicture";
            this.chkPicture.Size = new System.Drawing.Size(59, 19);
            this.chkPicture.TabIndex = 3;
            this.chkPicture.Text = "图形";
            this.chkPicture.UseVisualStyleBackColor = true;
            this.chkPicture.CheckedChanged += new System.EventHandler(this.chkPicture_CheckedChanged);
            // 
            // chkTree
            // 
            this.chkTree.AutoSize = true;
            this.chkTree.Checked = true;
            this.chkTree.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTree.Location = new System.Drawing.Point(235, 30);
            this.chkTree.Margin = new System.Windows.Forms.Padding(4);
            this.chkTree.Name = "chkTree";
            this.chkTree.Size = new System.Drawing.Size(74, 19);
            this.chkTree.TabIndex = 2;
            this.chkTree.Text = "资源树";
            this.chkTree.UseVisualStyleBackColor = true;
            this.chkTree.CheckedChanged += new System.EventHandler(this.chkTree_CheckedChanged);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("楷体", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTitle.Location = new System.Drawing.Point(59, 24);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(128, 27);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "天河软件";
            // 
            // picTitle
            // 
            this.picTitle.Image = global::ZalvaVio.Properties.Resources.pccad;
            this.picTitle.Location = new System.Drawing.Point(11, 10);
            this.picTitle.Margin = new System.Windows.Forms.Padding(4);
            this.picTitle.Name = "picTitle";
            this.picTitle.Size = new System.Drawing.Size(32, 32);
            this.picTitle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picTitle.TabIndex = 0;
            this.picTitle.TabStop = false;
            // 
            // statusBar
            // 
            this.statusBar.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusBar.Location = new System.Drawing.Point(0, 609);
            this.statusBar.Name = "statusBar";
            this.statusBar.Padding = new System.Windows.Forms.Padding(1, 0, 19, 0);
            this.statusBar.Size = new System.Drawing.Size(1400, 22);
            this.statusBar.TabIndex = 2;
            this.statusBar.Text = "statusStrip1";
            // 
            // sptCont1
            // 
            this.sptCont1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sptCont1.Location = new System.Drawing.Point(0, 58);
            this.sptCont1.Margin = new System.Windows.Forms.Padding(4);
            this.sptCont1.Name = "sptCont1";
            // 
            // sptCont1.Panel1
            // 
            this.sptCont1.Panel1.Controls.Add(this.tabRes);
            // 
            // sptCont1.Panel2
            // 
            this.sptCont1.Panel2.Controls.Add(this.sptCont2);
            this.sptCont1.Size = new System.Drawing.Size(1400, 551);
            this.sptCont1.SplitterDistance = 314;
            this.sptCont1.SplitterWidth = 5;
            this.sptCont1.TabIndex = 3;
            // 
            // tabRes
            // 
            this.tabRes.Controls.Add(this.tabPage1);
            this.tabRes.Controls.Add(this.tabPage2);
            this.tabRes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabRes.Location = new System.Drawing.Point(0, 0);
            this.tabRes.Margin = new System.Windows.Forms.Padding(4);
            this.tabRes.Name = "tabRes";
            this.tabRes.SelectedIndex = 0;
            this.tabRes.Size = new System.Drawing.Size(314, 551);
            this.tabRes.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.trvTree);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage1.Size = new System.Drawing.Size(306, 522);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "资源树";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // trvTree
            // 
            this.trvTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvTree.HideSelection = false;
            this.trvTree.ImageIndex = 0;
            this.trvTree.ImageList = this.imageList1;
            this.trvTree.Location = new System.Drawing.Point(4, 4);
            this.trvTree.Margin = new System.Windows.Forms.Padding(4);
            this.trvTree.Name = "trvTree";
            this.trvTree.SelectedImageIndex = 0;
            this.trvTree.Size = new System.Drawing.Size(298, 514);
            this.trvTree.TabIndex = 1;
            this.trvTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvTree_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "TreeRoot.ico");
            this.imageList1.Images.SetKeyName(1, "TreeDB.ico");
            this.imageList1.Images.SetKeyName(2, "TreeTable.ico");
            this.imageList1.Images.SetKeyName(3, "TreeView.ico");
            this.imageList1.Images.SetKeyName(4, "TreeSQL.ico");
            this.imageList1.Images.SetKeyName(5, "TreeFolder.ico");
            this.imageList1.Images.SetKeyName(6, "TreeFolder.ico");
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lstQueryResult);
            this.tabPage2.Controls.Add(this.prgBar);
            this.tabPage2.Controls.Add(this.btnResQuery);
            this.tabPage2.Controls.Add(this.tabQuery);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage2.Size = new System.Drawing.Size(306, 522);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "资源查询";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lstQueryResult
            // 
            this.lstQueryResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstQueryResult.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.lstQueryResult.FullRowSelect = true;
            this.lstQueryResult.GridLines = true;
            this.lstQueryResult.HideSelection = false;
            this.lstQueryResult.Location = new System.Drawing.Point(8, 278);
            this.lstQueryResult.Margin = new System.Windows.Forms.Padding(4);
            this.lstQueryResult.Name = "lstQueryResult";
            this.lstQueryResult.Size = new System.Drawing.Size(286, 229);
            this.lstQueryResult.TabIndex = 3;
            this.lstQueryResult.UseCompatibleStateImageBehavior = false;
            this.lstQueryResult.View = System.Windows.Forms.View.Details;
            this.lstQueryResult.DoubleClick += new System.EventHandler(this.lstQueryResult_DoubleClick);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "查询结果";
            this.columnHeader2.Width = 204;
            // 
            // prgBar
            // 
            this.prgBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.prgBar.Location = new System.Drawing.Point(8, 256);
            this.prgBar.Margin = new System.Windows.Forms.Padding(4);
            this.prgBar.Name = "prgBar";
            this.prgBar.Size = new System.Drawing.Size(171, 12);
            this.prgBar.TabIndex = 2;
            this.prgBar.Visible = false;
            // 
            // btnResQuery
            // 
            this.btnResQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResQuery.Location = new System.Drawing.Point(194, 240);
            this.btnResQuery.Margin = new System.Windows.Forms.Padding(4);
            this.btnResQuery.Name = "btnResQuery";
            this.btnResQuery.Size = new System.Drawing.Size(100, 29);
            this.btnResQuery.TabIndex = 1;
            this.btnResQuery.Text = "查询";
            this.btnResQuery.UseVisualStyleBackColor = true;
            this.btnResQuery.Click += new System.EventHandler(this.btnResQuery_Click);
            // 
            // tabQuery
            // 
            this.tabQuery.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabQuery.Controls.Add(this.tabPage3);
            this.tabQuery.Controls.Add(this.tabPage4);
            this.tabQuery.Controls.Add(this.tabPage5);
            this.tabQuery.Location = new System.Drawing.Point(8, 8);
            this.tabQuery.Margin = new System.Windows.Forms.Padding(4);
            this.tabQuery.Name = "tabQuery";
            this.tabQuery.SelectedIndex = 0;
            this.tabQuery.Size = new System.Drawing.Size(284, 226);
            this.tabQuery.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox1);
            this.tabPage3.Controls.Add(this.txtNodeName);
            this.tabPage3.Controls.Add(this.label2);
            this.tabPage3.Location = new System.Drawing.Point(4, 25);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage3.Size = new System.Drawing.Size(276, 197);
            this.tabPage3.TabIndex = 0;
            this.tabPage3.Text = "节点名称";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.rdLast);
            this.groupBox1.Controls.Add(this.rdHead);
            this.groupBox1.Controls.Add(this.rdFix);
            this.groupBox1.Controls.Add(this.rdLike);
            this.groupBox1.Location = new System.Drawing.Point(17, 44);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(247, 141);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "查询选项";
            // 
            // rdLast
            // 
            this.rdLast.AutoSize = true;
            this.rdLast.Location = new System.Drawing.Point(13, 106);
            this.rdLast.Margin = new System.Windows.Forms.Padding(4);
            this.rdLast.Name = "rdLast";
            this.rdLast.Size = new System.Drawing.Size(88, 19);
            this.rdLast.TabIndex = 3;
            this.rdLast.Text = "尾部包含";
            this.rdLast.UseVisualStyleBackColor = true;
            // 
            // rdHead
            // 
            this.rdHead.AutoSize = true;
            this.rdHead.Location = new System.Drawing.Point(13, 79);
            this.rdHead.Margin = new System.Windows.Forms.Padding(4);
            this.rdHead.Name = "rdHead";
            this.rdHead.Size = new System.Drawing.Size(88, 19);
            this.rdHead.TabIndex = 2;
            this.rdHead.Text = "头部包含";
            this.rdHead.UseVisualStyleBackColor = true;
            // 
            // rdFix
            // 
            this.rdFix.AutoSize = true;
            this.rdFix.Location = new System.Drawing.Point(13, 51);
            this.rdFix.Margin = new System.Windows.Forms.Padding(4);
            this.rdFix.Name = "rdFix";
            this.rdFix.Size = new System.Drawing.Size(88, 19);
            this.rdFix.TabIndex = 1;
            this.rdFix.Text = "全词匹配";
            this.rdFix.UseVisualStyleBackColor = true;
            // 
            // rdLike
            // 
            this.rdLike.AutoSize = true;
            this.rdLike.Checked = true;
            this.rdLike.Location = new System.Drawing.Point(13, 24);
            this.rdLike.Margin = new System.Windows.Forms.Padding(4);
            this.rdLike.Name = "rdLike";
            this.rdLike.Size = new System.Drawing.Size(58, 19);
            this.rdLike.TabIndex = 0;
            this.rdLike.TabStop = true;
            this.rdLike.Text = "包含";
            this.rdLike.UseVisualStyleBackColor = true;
            // 
            // txtNodeName
            // 
            this.txtNodeName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNodeName.Location = new System.Drawing.Point(64, 9);
            this.txtNodeName.Margin = new System.Windows.Forms.Padding(4);
            this.txtNodeName.Name = "txtNodeName";
            this.txtNodeName.Size = new System.Drawing.Size(200, 25);
            this.txtNodeName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 15);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 15);
            this.label2.TabIndex = 0;
            this.label2.Text = "名称:";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.lstQueryField);
            this.tabPage4.Controls.Add(this.btnRemoveField);
            this.tabPage4.Controls.Add(this.btnAddField);
            this.tabPage4.Controls.Add(this.txtFieldName);
            this.tabPage4.Location = new System.Drawing.Point(4, 25);
            this.tabPage4.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage4.Size = new System.Drawing.Size(276, 197);
            this.tabPage4.TabIndex = 1;
            this.tabPage4.Text = "资源内容";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // lstQueryField
            // 
            this.lstQueryField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstQueryField.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lstQueryField.FullRowSelect = true;
            this.lstQueryField.GridLines = true;
            this.lstQueryField.HideSelection = false;
            this.lstQueryField.Location = new System.Drawing.Point(8, 41);
            this.lstQueryField.Margin = new System.Windows.Forms.Padding(4);
            this.lstQueryField.MultiSelect = false;
            this.lstQueryField.Name = "lstQueryField";
            this.lstQueryField.Size = new System.Drawing.Size(245, 144);
            this.lstQueryField.TabIndex = 5;
            this.lstQueryField.UseCompatibleStateImageBehavior = false;
            this.lstQueryField.View = System.Windows.Forms.View.Details;
            this.lstQueryField.SelectedIndexChanged += new System.EventHandler(this.lstQueryField_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "字段名称";
            this.columnHeader1.Width = 184;
            // 
            // btnRemoveField
            // 
            this.btnRemoveField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveField.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRemoveField.ForeColor = System.Drawing.Color.Red;
            this.btnRemoveField.Location = new System.Drawing.Point(221, 8);
            this.btnRemoveField.Margin = new System.Windows.Forms.Padding(4);
            this.btnRemoveField.Name = "btnRemoveField";
            this.btnRemoveField.Size = new System.Drawing.Size(33, 29);
            this.btnRemoveField.TabIndex = 4;
            this.btnRemoveField.Text = "×";
            this.btnRemoveField.UseVisualStyleBackColor = true;
            this.btnRemoveField.Click += new System.EventHandler(this.btnRemoveField_Click);
            // 
            // btnAddField
            // 
            this.btnAddField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddField.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAddField.ForeColor = System.Drawing.Color.Green;
            this.btnAddField.Location = new System.Drawing.Point(185, 8);
            this.btnAddField.Margin = new System.Windows.Forms.Padding(4);
            this.btnAddField.Name = "btnAddField";
            this.btnAddField.Size = new System.Drawing.Size(33, 29);
            this.btnAddField.TabIndex = 3;
            this.btnAddField.Text = "＋";
            this.btnAddField.UseVisualStyleBackColor = true;
            this.btnAddField.Click += new System.EventHandler(this.btnAddField_Click);
            // 
            // txtFieldName
            // 
            this.txtFieldName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFieldName.Location = new System.Drawing.Point(8, 8);
            this.txtFieldName.Margin = new System.Windows.Forms.Padding(4);
            this.txtFieldName.Name = "txtFieldName";
            this.txtFieldName.Size = new System.Drawing.Size(172, 25);
            this.txtFieldName.TabIndex = 2;
            this.txtFieldName.TextChanged += new System.EventHandler(this.txtFieldName_TextChanged);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.cmbProp);
            this.tabPage5.Controls.Add(this.label3);
            this.tabPage5.Location = new System.Drawing.Point(4, 25);
            this.tabPage5.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(276, 197);
            this.tabPage5.TabIndex = 2;
            this.tabPage5.Text = "引用属性";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // cmbProp
            // 
            this.cmbProp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbProp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProp.FormattingEnabled = true;
            this.cmbProp.Location = new System.Drawing.Point(67, 20);
            this.cmbProp.Margin = new System.Windows.Forms.Padding(4);
            this.cmbProp.Name = "cmbProp";
            this.cmbProp.Size = new System.Drawing.Size(175, 23);
            this.cmbProp.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 25);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 15);
            this.label3.TabIndex = 0;
            this.label3.Text = "名称:";
            // 
            // sptCont2
            // 
            this.sptCont2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sptCont2.Location = new System.Drawing.Point(0, 0);
            this.sptCont2.Margin = new System.Windows.Forms.Padding(4);
            this.sptCont2.Name = "sptCont2";
            this.sptCont2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sptCont2.Panel1
            // 
            this.sptCont2.Panel1.Controls.Add(this.ctrlData);
            // 
            // sptCont2.Panel2
            // 
            this.sptCont2.Panel2.Controls.Add(this.ctrlImage);
            this.sptCont2.Size = new System.Drawing.Size(1081, 551);
            this.sptCont2.SplitterDistance = 449;
            this.sptCont2.SplitterWidth = 5;
            this.sptCont2.TabIndex = 0;
            // 
            // timRes
            // 
            this.timRes.Tick += new System.EventHandler(this.timRes_Tick);
            // 
            // ctrlData
            // 
            this.ctrlData.ConnectString = null;
            this.ctrlData.Data = null;
            this.ctrlData.DataConnection = "";
            this.ctrlData.DataFilter = false;
            this.ctrlData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlData.FullRowSelect = true;
            this.ctrlData.FullWindow = false;
            this.ctrlData.Location = new System.Drawing.Point(0, 0);
            this.ctrlData.Margin = new System.Windows.Forms.Padding(5);
            this.ctrlData.Name = "ctrlData";
            this.ctrlData.Open = "";
            this.ctrlData.PageCount = 0;
            this.ctrlData.PageIndex = 0;
            this.ctrlData.PageSize = 50;
            this.ctrlData.ShowExit = false;
            this.ctrlData.Size = new System.Drawing.Size(1081, 449);
            this.ctrlData.TabIndex = 0;
            this.ctrlData.TableTitle = "";
            this.ctrlData.TheType = 0;
            this.ctrlData.DataRowIndexChanged += new System.EventHandler(this.ctrlData_DataRowIndexChanged_1);
            this.ctrlData.DataSelected += new System.EventHandler(this.ctrlData_DataSelected);
            this.ctrlData.OnFullWindow += new System.EventHandler(this.ctrlData_OnFullWindow);
            this.ctrlData.OnResDataFilter += new System.EventHandler(this.ctrlData_OnResDataFilter);
            this.ctrlData.RefreshData += new System.EventHandler(this.ctrlData_RefreshData);
            // 
            // ctrlImage
            // 
            this.ctrlImage.BackColor = System.Drawing.Color.Black;
            this.ctrlImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlImage.Image = null;
            this.ctrlImage.Location = new System.Drawing.Point(0, 0);
            this.ctrlImage.Margin = new System.Windows.Forms.Padding(5);
            this.ctrlImage.Name = "ctrlImage";
            this.ctrlImage.Size = new System.Drawing.Size(1081, 97);
            this.ctrlImage.TabIndex = 0;
            // 
            // CommResControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sptCont1);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.panTitle);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "CommResControl";
            this.Size = new System.Drawing.Size(1400, 631);
            this.Load += new System.EventHandler(this.CommResControl_Load);
            this.panTitle.ResumeLayout(false);
            this.panTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTitle)).EndInit();
            this.sptCont1.Panel1.ResumeLayout(false);
            this.sptCont1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sptCont1)).EndInit();
            this.sptCont1.ResumeLayout(false);
            this.tabRes.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabQuery.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.sptCont2.Panel1.ResumeLayout(false);
            this.sptCont2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sptCont2)).EndInit();
            this.sptCont2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panTitle;
        private System.Windows.Forms.Button btnPropPos;
        private System.Windows.Forms.CheckBox chkPicture;
        private System.Windows.Forms.CheckBox chkTree;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picTitle;
        private System.Windows.Forms.StatusStrip statusBar;
        private System.Windows.Forms.SplitContainer sptCont1;
        private System.Windows.Forms.TabControl tabRes;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TreeView trvTree;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ListView lstQueryResult;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ProgressBar prgBar;
        private System.Windows.Forms.Button btnResQuery;
        private System.Windows.Forms.TabControl tabQuery;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdLast;
        private System.Windows.Forms.RadioButton rdHead;
        private System.Windows.Forms.RadioButton rdFix;
        private System.Windows.Forms.RadioButton rdLike;
        private System.Windows.Forms.TextBox txtNodeName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.ListView lstQueryField;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button btnRemoveField;
        private System.Windows.Forms.Button btnAddField;
        private System.Windows.Forms.TextBox txtFieldName;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.ComboBox cmbProp;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.SplitContainer sptCont2;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Timer timRes;
        private ImageControl ctrlImage;
        private ResDataControl ctrlData;
    }
}
