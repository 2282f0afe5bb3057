/*
 * Edits one author's site settings, which live in two XML files: a config document of text
 * elements under a CONFIG root, and a links file that round-trips through a DataSet bound to the
 * links grid. On Load the two paths are built from the data folder and the author name, each file
 * is created with defaults if absent, and the config values are copied into the text boxes. The
 * color text boxes' TextChanged handlers then recolor the sample panel. The color, radio and
 * picker handlers change only controls; nothing is written until Save passes canSave, which writes
 * the links file, copies every field back into the config and saves it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace EasyDiary00
{
    public class WebConfigForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Author name from the constructor; Load puts it in front of both XML file names.
        /// </summary>
        string strAuthorName;
        /// <summary>
        /// Folder prefix for both file paths. Load joins it to the name by plain concatenation, so
        /// it must already end with a path separator.
        /// </summary>
        string strDataPath;
        /// <summary>
        /// Config document that Load loads or creates; it stays in memory so Save can update its
        /// elements in place and write it back to strConfigPath.
        /// </summary>
        private System.Xml.XmlDocument xmlConfig;
        /// <summary>
        /// Used only to create an empty links file when none exists; reading and writing links
        /// otherwise go through dataSet1.
        /// </summary>
        private System.Xml.XmlDocument xmlLinks;
        /// <summary>
        /// styleSource value read in Load: "XML" selects the own-color settings, "CSS" the external
        /// stylesheet, and any other value leaves the radio buttons as the designer set them.
        /// </summary>
        private string strStyleSource;
        /// <summary>
        /// Set in Load and used again in Save, so Save relies on Load having run first.
        /// </summary>
        private string strConfigPath;
        private string strLinksPath;

        //Controlsの宣言
        private System.Windows.Forms.TabControl tabConfig;
        private System.Windows.Forms.TabPage BaseInfoConfig;
        private System.Windows.Forms.TabPage StyleConfig;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label lblTopURL;
        private System.Windows.Forms.TextBox txtTopURL;
        private System.Windows.Forms.Label lblBackColor;
        private System.Windows.Forms.TextBox txtBackColor;
        private System.Windows.Forms.Button btnBackColor;
        private System.Windows.Forms.Button btnForeColor;
        private System.Windows.Forms.TextBox txtForeColor;
        private System.Windows.Forms.Label lblForeColor;
        private System.Windows.Forms.Button btnLinkColor;
        private System.Windows.Forms.TextBox txtLinkColor;
        private System.Windows.Forms.Label lblLinkColor;
        private System.Windows.Forms.Button btnVisitedLinkColor;
        private System.Windows.Forms.TextBox txtVisitedLinkColor;
        private System.Windows.Forms.Label lblVisitedLInkColor;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.RadioButton rdbOuterStyle;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.TextBox txtCSSPath;
        private System.Windows.Forms.GroupBox grpOuterStyle;
        private System.Windows.Forms.Label lblFilePath;
        private System.Windows.Forms.Button btnChooseFile;
        private System.Windows.Forms.Label lblLink;
        private System.Windows.Forms.RadioButton rdbCreateStyle;
        private System.Windows.Forms.GroupBox grpCreateStyle;
        private System.Windows.Forms.Label lblEMail;
        private System.Windows.Forms.TextBox txtEMail;



        //コンポーネント デザイナ変数
        private System.ComponentModel.Container components = null;
        private System.Data.DataView dataView1;
        private System.Windows.Forms.DataGrid grdLinks;
        /// <summary>
        /// Holds the single "Links" table that the grid edits. ReadXml in Load fills it and
        /// WriteXml in Save writes it, so its table and column names become element names in the
        /// links file.
        /// </summary>
        private System.Data.DataSet dataSet1;
        private System.Data.DataTable Links;
        private System.Data.DataColumn linkText;
        private System.Data.DataColumn linkURL;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyle2;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
        private System.Windows.Forms.Panel pnlBackColorSample;
        private System.Windows.Forms.Label lblForeColorSample;
        private System.Windows.Forms.Label lblLinkColorSample;
        private System.Windows.Forms.Label lblVisitedLInkColorSample;
        private System.Windows.Forms.Label lblSample;
        private System.Windows.Forms.Label lblHTMLFolder;
        private System.Windows.Forms.TextBox txtHTMLFolder;
        private System.Windows.Forms.Button btnHTMLFolder;
        private System.Windows.Forms.TabPage MoreConfig;
        private System.Windows.Forms.Label lblMetaKeyWords;
        private System.Windows.Forms.TextBox txtMetaKeyWords;
        private System.Windows.Forms.Label lblMetaDescription;
        private System.Windows.Forms.TextBox txtMetaDescription;

        /// <summary>
        /// Copies the main form's colors onto this form. The tab pages get theirs only after
        /// InitializeComponent, because they are created inside it.
        /// </summary>
        public WebConfigForm(MainForm frmMain, System.Xml.XmlDocument xmlDoc, string strDataPath, string name)
        {
            this.BackColor = frmMain.BackColor;
            this.ForeColor = frmMain.ForeColor;
            strAuthorName = name;
            this.strDataPath = strDataPath;
            
            
            //この呼び出しは、Windows フォーム デザイナで必要です。
            InitializeComponent();
            this.tabConfig.BackColor = frmMain.BackColor;
            this.BaseInfoConfig.BackColor = frmMain.BackColor;
            this.StyleConfig.BackColor = frmMain.BackColor;
            this.MoreConfig.BackColor = frmMain.BackColor;
        }

        //使用されているリソースに後処理を実行します。
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        /// 
        private void InitializeComponent()
        {
            this.tabConfig = new System.Windows.Forms.TabControl();
            this.BaseInfoConfig = new System.Windows.Forms.TabPage();
            this.grdLinks = new System.Windows.Forms.DataGrid();
            this.dataSet1 = new System.Data.DataSet();
            this.Links = new System.Data.DataTable();
            this.linkText = new System.Data.DataColumn();
            this.linkURL = new System.Data.DataColumn();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTableStyle2 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.txtEMail = new System.Windows.Forms.TextBox();
            this.lblEMail = new System.Windows.Forms.Label();
            this.lblLink = new System.Windows.Forms.Label();
            this.txtTopURL = new System.Windows.Forms.TextBox();
            this.lblTopURL = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.StyleConfig = new System.Windows.Forms.TabPage();
            this.rdbOuterStyle = new System.Windows.Forms.RadioButton();
            this.grpCreateStyle = new System.Windows.Forms.GroupBox();
            this.lblSample = new System.Windows.Forms.Label();
            this.pnlBackColorSample = new System.Windows.Forms.Panel();
            this.lblVisitedLInkColorSample = new System.Windows.Forms.Label();
            this.lblLinkColorSample = new System.Windows.Forms.Label();
            this.lblForeColorSample = new System.Windows.Forms.Label();
            this.btnVisitedLinkColor = new System.Windows.Forms.Button();
            this.txtVisitedLinkColor = new System.Windows.Forms.TextBox();
            this.lblVisitedLInkColor = new System.Windows.Forms.Label();
            this.btnLinkColor = new System.Windows.Forms.Button();
            this.txtLinkColor = new System.Windows.Forms.TextBox();
            this.lblLinkColor = new System.Windows.Forms.Label();
            this.btnForeColor = new System.Windows.Forms.Button();
            this.txtForeColor = new System.Windows.Forms.TextBox();
            this.lblForeColor = new System.Windows.Forms.Label();
            this.btnBackColor = new System.Windows.Forms.Button();
            this.txtBackColor = new System.Windows.Forms.TextBox();
            this.lblBackColor = new System.Windows.Forms.Label();
            this.rdbCreateStyle = new System.Windows.Forms.RadioButton();
            this.grpOuterStyle = new System.Windows.Forms.GroupBox();
            this.btnChooseFile = new System.Windows.Forms.Button();
            this.lblFilePath = new System.Windows.Forms.Label();
            this.txtCSSPath = new System.Windows.Forms.TextBox();
            this.MoreConfig = new System.Windows.Forms.TabPage();
            this.txtMetaDescription = new System.Windows.Forms.TextBox();
            this.lblMetaDescription = new System.Windows.Forms.Label();
            this.txtMetaKeyWords = new System.Windows.Forms.TextBox();
            this.lblMetaKeyWords = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.dataView1 = new System.Data.DataView();
            this.lblHTMLFolder = new System.Windows.Forms.Label();
            this.txtHTMLFolder = new System.Windows.Forms.TextBox();
            this.btnHTMLFolder = new System.Windows.Forms.Button();
            this.tabConfig.SuspendLayout();
            this.BaseInfoConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdLinks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Links)).BeginInit();
            this.StyleConfig.SuspendLayout();
            this.grpCreateStyle.SuspendLayout();
            this.pnlBackColorSample.SuspendLayout();
            this.grpOuterStyle.SuspendLayout();
            this.MoreConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataView1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabConfig
            // 
            this.tabConfig.Controls.Add(this.BaseInfoConfig);
            this.tabConfig.Controls.Add(this.StyleConfig);
            this.tabConfig.Controls.Add(this.MoreConfig);
            this.tabConfig.Location = new System.Drawing.Point(8, 64);
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.SelectedIndex = 0;
            this.tabConfig.Size = new System.Drawing.Size(504, 376);
            this.tabConfig.TabIndex = 2;
            // 
            // BaseInfoConfig
            // 
            this.BaseInfoConfig.Controls.Add(this.grdLinks);
            this.BaseInfoConfig.Controls.Add(this.txtEMail);
            this.BaseInfoConfig.Controls.Add(this.lblEMail);
            this.BaseInfoConfig.Controls.Add(this.lblLink);
            this.BaseInfoConfig.Controls.Add(this.txtTopURL);
            this.BaseInfoConfig.Controls.Add(this.lblTopURL);
            this.BaseInfoConfig.Controls.Add(this.txtTitle);
            this.BaseInfoConfig.Controls.Add(this.lblTitle);
            this.BaseInfoConfig.Location = new System.Drawing.Point(4, 21);
            this.BaseInfoConfig.Name = "BaseInfoConfig";
            this.BaseInfoConfig.Size = new System.Drawing.Size(496, 351);
            this.BaseInfoConfig.TabIndex = 0;
            this.BaseInfoConfig.Text = "サイト情報の設定";
            this.BaseInfoConfig.Click += new System.EventHandler(this.BaseInfoConfig_Click);
            // 
            // grdLinks
            // 
            this.grdLinks.CaptionVisible = false;
            this.grdLinks.DataMember = "Links";
            this.grdLinks.DataSource = this.dataSet1;
            this.grdLinks.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.grdLinks.Location = new System.Drawing.Point(16, 128);
            this.grdLinks.Name = "grdLinks";
            this.grdLinks.PreferredColumnWidth = 160;
            this.grdLinks.Size = new System.Drawing.Size(424, 200);
            this.grdLinks.TabIndex = 3;
            // 
            // dataSet1
            // 
            this.dataSet1.DataSetName = "NewDataSet";
            this.dataSet1.Locale = new System.Globalization.CultureInfo("ja-JP");
            this.dataSet1.Tables.AddRange(new System.Data.DataTable[] {
																		  this.Links});
            // 
            // Links
            // 
            this.Links.Columns.AddRange(new System.Data.DataColumn[] {
																		 this.linkText,
																		 this.linkURL});
            this.Links.TableName = "Links";
            // 
            // linkText
            // 
            this.linkText.ColumnName = "表示する文字";
            // 
            // linkURL
            // 
            this.linkURL.ColumnName = "リンク先のURL";
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.DataGrid = this.grdLinks;
            this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												  this.dataGridTextBoxColumn1});
            this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyle1.MappingName = "";
            // 
            // dataGridTextBoxColumn1
            // 
            this.dataGridTextBoxColumn1.Format = "";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            this.dataGridTextBoxColumn1.MappingName = "表示する文字";
            this.dataGridTextBoxColumn1.NullText = "";
            this.dataGridTextBoxColumn1.Width = 75;
            // 
            // dataGridTableStyle2
            // 
            this.dataGridTableStyle2.DataGrid = this.grdLinks;
            this.dataGridTableStyle2.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												  this.dataGridTextBoxColumn2});
            this.dataGridTableStyle2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyle2.MappingName = "";
            // 
            // dataGridTextBoxColumn2
            // 
            this.dataGridTextBoxColumn2.Format = "";
            this.dataGridTextBoxColumn2.FormatInfo = null;
            this.dataGridTextBoxColumn2.MappingName = "リンク先のURL";
            this.dataGridTextBoxColumn2.NullText = "";
            this.dataGridTextBoxColumn2.Width = 75;
            // 
            // txtEMail
            // 
            this.txtEMail.Location = new System.Drawing.Point(120, 80);
            this.txtEMail.Name = "txtEMail";
            this.txtEMail.Size = new System.Drawing.Size(176, 19);
            this.txtEMail.TabIndex = 2;
            this.txtEMail.Text = "@";
            // 
            // lblEMail
            // 
            this.lblEMail.Location = new System.Drawing.Point(16, 80);
            this.lblEMail.Name = "lblEMail";
            this.lblEMail.TabIndex = 5;
            this.lblEMail.Text = "E-Mailアドレス";
            // 
            // lblLink
            // 
            this.lblLink.Location = new System.Drawing.Point(16, 112);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new System.Drawing.Size(40, 23);
            this.lblLink.TabIndex = 4;
            this.lblLink.Text = "リンク";
            // 
            // txtTopURL
            // 
            this.txtTopURL.Location = new System.Drawing.Point(120, 48);
            this.txtTopURL.Name = "txtTopURL";
            this.txtTopURL.Size = new System.Drawing.Size(176, 19);
            this.txtTopURL.TabIndex = 1;
            this.txtTopURL.Text = "http://";
            // 
            // lblTopURL
            // 
            this.lblTopURL.Location = new System.Drawing.Point(16, 48);
            this.lblTopURL.Name = "lblTopURL";
            this.lblTopURL.TabIndex = 2;
            this.lblTopURL.Text = "トップページのURL";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(120, 16);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.TabIndex = 0;
            this.txtTitle.Text = "";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(16, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "タイトル";
            // 
            // StyleConfig
            // 
            this.StyleConfig.Controls.Add(this.rdbOuterStyle);
            this.StyleConfig.Controls.Add(this.grpCreateStyle);
            this.StyleConfig.Controls.Add(this.rdbCreateStyle);
            this.StyleConfig.Controls.Add(this.grpOuterStyle);
            this.StyleConfig.Location = new System.Drawing.Point(4, 21);
            this.StyleConfig.Name = "StyleConfig";
            this.StyleConfig.Size = new System.Drawing.Size(496, 351);
            this.StyleConfig.TabIndex = 1;
            this.StyleConfig.Text = "スタイルの設定";
            this.StyleConfig.Click += new System.EventHandler(this.StyleConfig_Click);
            // 
            // rdbOuterStyle
            // 
            this.rdbOuterStyle.Location = new System.Drawing.Point(8, 224);
            this.rdbOuterStyle.Name = "rdbOuterStyle";
            this.rdbOuterStyle.Size = new System.Drawing.Size(176, 24);
            this.rdbOuterStyle.TabIndex = 1;
            this.rdbOuterStyle.Text = "スタイルシート（テーマ）を使う";
            this.rdbOuterStyle.CheckedChanged += new System.EventHandler(this.rdbOuterStyle_CheckedChanged);
            // 
            // grpCreateStyle
            // 
            this.grpCreateStyle.Controls.Add(this.lblSample);
            this.grpCreateStyle.Controls.Add(this.pnlBackColorSample);
            this.grpCreateStyle.Controls.Add(this.btnVisitedLinkColor);
            this.grpCreateStyle.Controls.Add(this.txtVisitedLinkColor);
            this.grpCreateStyle.Controls.Add(this.lblVisitedLInkColor);
            this.grpCreateStyle.Controls.Add(this.btnLinkColor);
            this.grpCreateStyle.Controls.Add(this.txtLinkColor);
            this.grpCreateStyle.Controls.Add(this.lblLinkColor);
            this.grpCreateStyle.Controls.Add(this.btnForeColor);
            this.grpCreateStyle.Controls.Add(this.txtForeColor);
            this.grpCreateStyle.Controls.Add(this.lblForeColor);
            this.grpCreateStyle.Controls.Add(this.btnBackColor);
            this.grpCreateStyle.Controls.Add(this.txtBackColor);
            this.grpCreateStyle.Controls.Add(this.lblBackColor);
            this.grpCreateStyle.Location = new System.Drawing.Point(16, 40);
            this.grpCreateStyle.Name = "grpCreateStyle";
            this.grpCreateStyle.Size = new System.Drawing.Size(448, 176);
            this.grpCreateStyle.TabIndex = 29;
            this.grpCreateStyle.TabStop = false;
            this.grpCreateStyle.Text = "設定";
            // 
            // lblSample
            // 
            this.lblSample.Location = new System.Drawing.Point(320, 16);
            this.lblSample.Name = "lblSample";
            this.lblSample.Size = new System.Drawing.Size(48, 23);
            this.lblSample.TabIndex = 41;
            this.lblSample.Text = "サンプル";
            // 
            // pnlBackColorSample
            // 
            this.pnlBackColorSample.Controls.Add(this.lblVisitedLInkColorSample);
            this.pnlBackColorSample.Controls.Add(this.lblLinkColorSample);
            this.pnlBackColorSample.Controls.Add(this.lblForeColorSample);
            this.pnlBackColorSample.Location = new System.Drawing.Point(288, 48);
            this.pnlBackColorSample.Name = "pnlBackColorSample";
            this.pnlBackColorSample.Size = new System.Drawing.Size(128, 112);
            this.pnlBackColorSample.TabIndex = 40;
            // 
            // lblVisitedLInkColorSample
            // 
            this.lblVisitedLInkColorSample.Location = new System.Drawing.Point(8, 88);
            this.lblVisitedLInkColorSample.Name = "lblVisitedLInkColorSample";
            this.lblVisitedLInkColorSample.TabIndex = 2;
            this.lblVisitedLInkColorSample.Text = "訪問済みリンク";
            // 
            // lblLinkColorSample
            // 
            this.lblLinkColorSample.Location = new System.Drawing.Point(8, 48);
            this.lblLinkColorSample.Name = "lblLinkColorSample";
            this.lblLinkColorSample.TabIndex = 1;
            this.lblLinkColorSample.Text = "リンク色";
            // 
            // lblForeColorSample
            // 
            this.lblForeColorSample.Location = new System.Drawing.Point(8, 8);
            this.lblForeColorSample.Name = "lblForeColorSample";
            this.lblForeColorSample.TabIndex = 0;
            this.lblForeColorSample.Text = "文字色";
            // 
            // btnVisitedLinkColor
            // 
            this.btnVisitedLinkColor.Location = new System.Drawing.Point(216, 136);
            this.btnVisitedLinkColor.Name = "btnVisitedLinkColor";
            this.btnVisitedLinkColor.Size = new System.Drawing.Size(48, 23);
            this.btnVisitedLinkColor.TabIndex = 7;
            this.btnVisitedLinkColor.Text = "選択";
            this.btnVisitedLinkColor.Click += new System.EventHandler(this.btnVisitedLinkColor_Click);
            // 
            // txtVisitedLinkColor
            // 
            this.txtVisitedLinkColor.Location = new System.Drawing.Point(112, 136);
            this.txtVisitedLinkColor.Name = "txtVisitedLinkColor";
            this.txtVisitedLinkColor.TabIndex = 6;
            this.txtVisitedLinkColor.Text = "brown";
            this.txtVisitedLinkColor.TextChanged += new System.EventHandler(this.txtVisitedLinkColor_TextChanged);
            // 
            // lblVisitedLInkColor
            // 
            this.lblVisitedLInkColor.Location = new System.Drawing.Point(8, 136);
            this.lblVisitedLInkColor.Name = "lblVisitedLInkColor";
            this.lblVisitedLInkColor.Size = new System.Drawing.Size(104, 23);
            this.lblVisitedLInkColor.TabIndex = 37;
            this.lblVisitedLInkColor.Text = "リンク色（訪問済み）";
            // 
            // btnLinkColor
            // 
            this.btnLinkColor.Location = new System.Drawing.Point(216, 96);
            this.btnLinkColor.Name = "btnLinkColor";
            this.btnLinkColor.Size = new System.Drawing.Size(48, 23);
            this.btnLinkColor.TabIndex = 5;
            this.btnLinkColor.Text = "選択";
            this.btnLinkColor.Click += new System.EventHandler(this.btnLinkColor_Click);
            // 
            // txtLinkColor
            // 
            this.txtLinkColor.Location = new System.Drawing.Point(112, 96);
            this.txtLinkColor.Name = "txtLinkColor";
            this.txtLinkColor.TabIndex = 4;
            this.txtLinkColor.Text = "orange";
            this.txtLinkColor.TextChanged += new System.EventHandler(this.txtLinkColor_TextChanged);
            // 
            // lblLinkColor
            // 
            this.lblLinkColor.Location = new System.Drawing.Point(8, 96);
            this.lblLinkColor.Name = "lblLinkColor";
            this.lblLinkColor.TabIndex = 34;
            this.lblLinkColor.Text = "リンク色";
            // 
            // btnForeColor
            // 
            this.btnForeColor.Location = new System.Drawing.Point(216, 56);
            this.btnForeColor.Name = "btnForeColor";
            this.btnForeColor.Size = new System.Drawing.Size(48, 23);
            this.btnForeColor.TabIndex = 3;
            this.btnForeColor.Text = "選択";
            this.btnForeColor.Click += new System.EventHandler(this.btnForeColor_Click);
            // 
            // txtForeColor
            // 
            this.txtForeColor.Location = new System.Drawing.Point(112, 56);
            this.txtForeColor.Name = "txtForeColor";
            this.txtForeColor.TabIndex = 2;
            this.txtForeColor.Text = "gray";
            this.txtForeColor.TextChanged += new System.EventHandler(this.txtForeColor_TextChanged);
            // 
            // lblForeColor
            // 
            this.lblForeColor.Location = new System.Drawing.Point(8, 56);
            this.lblForeColor.Name = "lblForeColor";
            this.lblForeColor.TabIndex = 31;
            this.lblForeColor.Text = "文字色";
            // 
            // btnBackColor
            // 
            this.btnBackColor.Location = new System.Drawing.Point(216, 16);
            this.btnBackColor.Name = "btnBackColor";
            this.btnBackColor.Size = new System.Drawing.Size(48, 23);
            this.btnBackColor.TabIndex = 1;
            this.btnBackColor.Text = "選択";
            this.btnBackColor.Click += new System.EventHandler(this.btnBackColor_Click);
            // 
            // txtBackColor
            // 
            this.txtBackColor.Location = new System.Drawing.Point(112, 16);
            this.txtBackColor.Name = "txtBackColor";
            this.txtBackColor.TabIndex = 0;
            this.txtBackColor.Text = "white";
            this.txtBackColor.TextChanged += new System.EventHandler(this.txtBackColor_TextChanged);
            // 
            // lblBackColor
            // 
            this.lblBackColor.Location = new System.Drawing.Point(8, 16);
            this.lblBackColor.Name = "lblBackColor";
            this.lblBackColor.TabIndex = 28;
            this.lblBackColor.Text = "背景色";
            // 
            // rdbCreateStyle
            // 
            this.rdbCreateStyle.Checked = true;
            this.rdbCreateStyle.Location = new System.Drawing.Point(8, 8);
            this.rdbCreateStyle.Name = "rdbCreateStyle";
            this.rdbCreateStyle.Size = new System.Drawing.Size(168, 24);
            this.rdbCreateStyle.TabIndex = 0;
            this.rdbCreateStyle.TabStop = true;
            this.rdbCreateStyle.Text = "自分で設定する。";
            this.rdbCreateStyle.CheckedChanged += new System.EventHandler(this.rdbCreateStyle_CheckedChanged);
            // 
            // grpOuterStyle
            // 
            this.grpOuterStyle.Controls.Add(this.btnChooseFile);
            this.grpOuterStyle.Controls.Add(this.lblFilePath);
            this.grpOuterStyle.Controls.Add(this.txtCSSPath);
            this.grpOuterStyle.Enabled = false;
            this.grpOuterStyle.Location = new System.Drawing.Point(24, 256);
            this.grpOuterStyle.Name = "grpOuterStyle";
            this.grpOuterStyle.Size = new System.Drawing.Size(440, 56);
            this.grpOuterStyle.TabIndex = 32;
            this.grpOuterStyle.TabStop = false;
            this.grpOuterStyle.Text = "設定";
            // 
            // btnChooseFile
            // 
            this.btnChooseFile.Location = new System.Drawing.Point(384, 24);
            this.btnChooseFile.Name = "btnChooseFile";
            this.btnChooseFile.Size = new System.Drawing.Size(48, 23);
            this.btnChooseFile.TabIndex = 1;
            this.btnChooseFile.Text = "選択";
            this.btnChooseFile.Click += new System.EventHandler(this.btnChooseFile_Click);
            // 
            // lblFilePath
            // 
            this.lblFilePath.Location = new System.Drawing.Point(16, 24);
            this.lblFilePath.Name = "lblFilePath";
            this.lblFilePath.Size = new System.Drawing.Size(88, 23);
            this.lblFilePath.TabIndex = 32;
            this.lblFilePath.Text = "ファイルの場所";
            // 
            // txtCSSPath
            // 
            this.txtCSSPath.Location = new System.Drawing.Point(120, 24);
            this.txtCSSPath.Name = "txtCSSPath";
            this.txtCSSPath.Size = new System.Drawing.Size(256, 19);
            this.txtCSSPath.TabIndex = 0;
            this.txtCSSPath.Text = "";
            // 
            // MoreConfig
            // 
            this.MoreConfig.Controls.Add(this.txtMetaDescription);
            this.MoreConfig.Controls.Add(this.lblMetaDescription);
            this.MoreConfig.Controls.Add(this.txtMetaKeyWords);
            this.MoreConfig.Controls.Add(this.lblMetaKeyWords);
            this.MoreConfig.Location = new System.Drawing.Point(4, 21);
            this.MoreConfig.Name = "MoreConfig";
            this.MoreConfig.Size = new System.Drawing.Size(496, 351);
            this.MoreConfig.TabIndex = 2;
            this.MoreConfig.Text = "More Settings";
            // 
            // txtMetaDescription
            // 
            this.txtMetaDescription.Location = new System.Drawing.Point(128, 24);
            this.txtMetaDescription.Name = "txtMetaDescription";
            this.txtMetaDescription.Size = new System.Drawing.Size(336, 19);
            this.txtMetaDescription.TabIndex = 3;
            this.txtMetaDescription.Text = "";
            // 
            // lblMetaDescription
            // 
            this.lblMetaDescription.Location = new System.Drawing.Point(16, 24);
            this.lblMetaDescription.Name = "lblMetaDescription";
            this.lblMetaDescription.TabIndex = 2;
            this.lblMetaDescription.Text = "サイトの説明";
            // 
            // txtMetaKeyWords
            // 
            this.txtMetaKeyWords.Location = new System.Drawing.Point(128, 64);
            this.txtMetaKeyWords.Name = "txtMetaKeyWords";
            this.txtMetaKeyWords.Size = new System.Drawing.Size(336, 19);
            this.txtMetaKeyWords.TabIndex = 1;
            this.txtMetaKeyWords.Text = "";
            // 
            // lblMetaKeyWords
            // 
            this.lblMetaKeyWords.Location = new System.Drawing.Point(16, 64);
            this.lblMetaKeyWords.Name = "lblMetaKeyWords";
            this.lblMetaKeyWords.TabIndex = 0;
            this.lblMetaKeyWords.Text = "キーワード";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(344, 456);
            this.btnSave.Name = "btnSave";
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(432, 456);
            this.btnClose.Name = "btnClose";
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "閉じる";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblHTMLFolder
            // 
            this.lblHTMLFolder.Location = new System.Drawing.Point(8, 32);
            this.lblHTMLFolder.Name = "lblHTMLFolder";
            this.lblHTMLFolder.TabIndex = 3;
            this.lblHTMLFolder.Text = "ファイルの出力先";
            // 
            // txtHTMLFolder
            // 
            this.txtHTMLFolder.Location = new System.Drawing.Point(112, 32);
            this.txtHTMLFolder.Name = "txtHTMLFolder";
            this.txtHTMLFolder.Size = new System.Drawing.Size(184, 19);
            this.txtHTMLFolder.TabIndex = 0;
            this.txtHTMLFolder.Text = "";
            // 
            // btnHTMLFolder
            // 
            this.btnHTMLFolder.Location = new System.Drawing.Point(304, 32);
            this.btnHTMLFolder.Name = "btnHTMLFolder";
            this.btnHTMLFolder.Size = new System.Drawing.Size(48, 23);
            this.btnHTMLFolder.TabIndex = 1;
            this.btnHTMLFolder.Text = "選択";
            this.btnHTMLFolder.Click += new System.EventHandler(this.btnHTMLFolder_Click);
            // 
            // WebConfigForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(520, 486);
            this.Controls.Add(this.btnHTMLFolder);
            this.Controls.Add(this.txtHTMLFolder);
            this.Controls.Add(this.lblHTMLFolder);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tabConfig);
            this.Name = "WebConfigForm";
            this.Text = "WebConfigForm";
            this.Load += new System.EventHandler(this.WebConfigForm_Load);
            this.tabConfig.ResumeLayout(false);
            this.BaseInfoConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdLinks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Links)).EndInit();
            this.StyleConfig.ResumeLayout(false);
            this.grpCreateStyle.ResumeLayout(false);
            this.pnlBackColorSample.ResumeLayout(false);
            this.grpOuterStyle.ResumeLayout(false);
            this.MoreConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataView1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Shows a ColorDialog preloaded with a fixed set of custom colors. It returns the chosen
        /// color, or org unchanged when the dialog is cancelled, so callers can assign the result
        /// without checking.
        /// </summary>
        private Color getColor(Color org)
        {
            System.Windows.Forms.ColorDialog winColorDlg = new ColorDialog();
            winColorDlg.AllowFullOpen = true;
            winColorDlg.SolidColorOnly = false;
            // カスタムカラーの表示
            winColorDlg.CustomColors = new int[]{0x000033, 0x000066, 0x000099, 0x0000CC, 0x003300, 0x003333, 0x003366, 0x003399, 0x0033CC, 0x006600, 0x006633, 0x006666, 0x006699, 0x0066CC, 0x009900, 0x009933};
            DialogResult dres = winColorDlg.ShowDialog();

            if ( dres == DialogResult.OK ){
                return winColorDlg.Color;
            }else{
                return org;
            }
        }

        /// <summary>
        /// Empty, but InitializeComponent subscribes it to the style tab's Click event, so removing
        /// it means removing that wiring too.
        /// </summary>
        private void StyleConfig_Click(object sender, System.EventArgs e)
        {
        
        }

        /// <summary>
        /// Lets the user pick a stylesheet and puts its full path in txtCSSPath; Cancel leaves the
        /// text unchanged.
        /// </summary>
        private void btnChooseFile_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog cssFileDialog = new OpenFileDialog();
            // Starts from the current text, which after an earlier pick is a file path rather than
            // a folder.
            cssFileDialog.InitialDirectory = txtCSSPath.Text;
            cssFileDialog.Filter = "Style Sheet files (*.css)|*.css|All files (*.*)|*.*" ;

            // FilterIndex is 1-based, so 1 selects the *.css entry, the first pair in Filter.
            cssFileDialog.FilterIndex = 1 ;
            // Puts the process's current directory back after the dialog closes, so browsing here
            // does not shift relative paths used elsewhere.
            cssFileDialog.RestoreDirectory = true ;

            if ( cssFileDialog.ShowDialog() == DialogResult.OK ){
                txtCSSPath.Text = cssFileDialog.FileName;
            }
        }

        /// <summary>
        /// Empty, kept because InitializeComponent subscribes it to the site info tab's Click
        /// event.
        /// </summary>
        private void BaseInfoConfig_Click(object sender, System.EventArgs e)
        {
        
        }

        private void WebConfigForm_Load(object sender, System.EventArgs e)
        {
            // No separator is inserted: data path "C:\data\" and author "abc" give
            // "C:\data\abc_config.xml", and the links file is "C:\data\abc_links.xml".
            strConfigPath = strDataPath + strAuthorName + "_config.xml";
            strLinksPath =  strDataPath + strAuthorName + "_links.xml";
            xmlConfig = new System.Xml.XmlDocument();
            // Only a missing file is handled here; any other load error passes up to the caller.
            try{
                xmlConfig.Load(strConfigPath);
            }catch(System.IO.FileNotFoundException){
                MessageBox.Show("設定ファイルがありません。\n新たに作成します。","設定データなし");
                xmlConfig.AppendChild(xmlConfig.CreateXmlDeclaration( "1.0", "UTF-8", null ));
                System.Xml.XmlElement elmCnfRoot;
                elmCnfRoot = xmlConfig.CreateElement("CONFIG");
                xmlConfig.AppendChild(elmCnfRoot);
                addElmText(xmlConfig, "saveFolder", txtHTMLFolder.Text);
                addElmText(xmlConfig, "title",  txtTitle.Text);
                addElmText(xmlConfig, "topURL",  txtTopURL.Text);
                addElmText(xmlConfig, "email", txtEMail.Text);
                // New configs start in own-color mode.
                addElmText(xmlConfig, "styleSource", "XML");
                addElmText(xmlConfig, "CSSPath",  txtCSSPath.Text );
                addElmText(xmlConfig, "backColor",  txtBackColor.Text );
                addElmText(xmlConfig, "foreColor",  txtForeColor.Text );
                addElmText(xmlConfig, "linkColor",  txtLinkColor.Text );
                addElmText(xmlConfig, "visitedLinkColor",  txtVisitedLinkColor.Text );
                xmlConfig.Save(strConfigPath);

            }

            // Expects a styleSource element under the CONFIG root; a file created just above
            // always has one.
            strStyleSource = xmlConfig.SelectSingleNode("/CONFIG/styleSource").InnerText;

            switch(strStyleSource)
            {
                case "XML":
                    // Checked and Enabled are both set directly, so the final state does not
                    // depend on the order in which the radio buttons' CheckedChanged handlers
                    // fire.
                    rdbCreateStyle.Checked = true;
                    grpCreateStyle.Enabled = true;
                    rdbOuterStyle.Checked = false;
                    grpOuterStyle.Enabled = false;

                    break;

                case "CSS":
                    rdbCreateStyle.Checked = false;
                    grpCreateStyle.Enabled = false;
                    rdbOuterStyle.Checked = true;
                    grpOuterStyle.Enabled = true;

                    break;
            }

            // These run while the boxes still hold the designer defaults. The setElmText calls
            // below change the text, which fires the TextChanged handlers, and those recolor the
            // samples with the loaded values.
            pnlBackColorSample.BackColor = System.Drawing.ColorTranslator.FromHtml(txtBackColor.Text);
            lblForeColorSample.ForeColor = System.Drawing.ColorTranslator.FromHtml(txtForeColor.Text);
            lblLinkColorSample.ForeColor = System.Drawing.ColorTranslator.FromHtml(txtLinkColor.Text);
            lblVisitedLInkColorSample.ForeColor = System.Drawing.ColorTranslator.FromHtml(txtVisitedLinkColor.Text);


            //テキストへのデータ反映
            setElmText(xmlConfig, "saveFolder", txtHTMLFolder);
            // A missing element clears its box. A config created above has no metaDescription or
            // metaKeyWords, so those two boxes start empty.
            setElmText(xmlConfig, "title",  txtTitle );
            setElmText(xmlConfig, "topURL",  txtTopURL );
            setElmText(xmlConfig, "email",  txtEMail );
            setElmText(xmlConfig, "CSSPath",  txtCSSPath );
            setElmText(xmlConfig, "backColor",  txtBackColor );
            setElmText(xmlConfig, "foreColor",  txtForeColor );
            setElmText(xmlConfig, "linkColor",  txtLinkColor );
            setElmText(xmlConfig, "visitedLinkColor",  txtVisitedLinkColor );
            setElmText(xmlConfig, "metaDescription",  txtMetaDescription );
            setElmText(xmlConfig, "metaKeyWords",  txtMetaKeyWords );

            //DataSetにXMLを反映
            dataSet1.Clear();
            // dataSet1 was cleared first, so the grid shows only rows read from the file.
            try{
                System.IO.FileStream fsIn =
                    new System.IO.FileStream(strLinksPath,
                    System.IO.FileMode.Open);
                System.Xml.XmlTextReader xmlLinksReader =
                    new System.Xml.XmlTextReader(fsIn);
            
                // XMLデータを読み込む
                try{
                    // ReadXml matches elements to the Links table and its columns by name, so the
                    // file must use the names that WriteXml produced in Save.
                    dataSet1.ReadXml(xmlLinksReader);
                }finally{
                    // The finally block closes the reader even when ReadXml throws.
                    xmlLinksReader.Close();
                }
            }catch(System.IO.FileNotFoundException){
                // When no links file exists, a file holding only an empty CONFIG root is written
                // and the grid stays empty.
                MessageBox.Show("リンクの設定ファイルがありません。\n新たに作成します。","設定データなし");
                xmlLinks = new System.Xml.XmlDocument();
                xmlLinks.AppendChild(xmlLinks.CreateXmlDeclaration( "1.0", "UTF-8", null ));
                System.Xml.XmlElement elmCnfRoot = xmlLinks.CreateElement("CONFIG");
                xmlLinks.AppendChild(elmCnfRoot);
                xmlLinks.Save(strLinksPath);
            }
        }

        /// <summary>
        /// Appends &lt;elmName&gt;elmText&lt;/elmName&gt; as the last child of the root, so the
        /// document must already have a root element. Names are not checked for duplicates: two
        /// calls with the same name add two elements.
        /// </summary>
        private void addElmText(System.Xml.XmlDocument xmlDoc, string elmName, string elmText)
        {
            System.Xml.XmlNode root = xmlDoc.DocumentElement;

            System.Xml.XmlElement newElm = xmlDoc.CreateElement(elmName);
            System.Xml.XmlText txt = xmlDoc.CreateTextNode(elmText);
            newElm.AppendChild(txt);
            root.AppendChild(newElm);
        }

        /// <summary>
        /// Update-or-insert by name. It sets the text of the first element with that tag anywhere
        /// in the document, or appends a new one under the root. The null test relies on the
        /// XmlNodeList indexer returning null past the end.
        /// </summary>
        private void updateElmText(System.Xml.XmlDocument xmlDoc, string elmName, string elmText)
        {
            if(xmlDoc.GetElementsByTagName(elmName)[0] != null){
                xmlDoc.GetElementsByTagName(elmName)[0].InnerText = elmText;
            }else{
                addElmText(xmlDoc, elmName, elmText);
            }
        }
        
        /// <summary>
        /// Reverse of updateElmText: copies the first matching element's text into the box, or
        /// empties the box when there is no such element. Setting Text fires the box's TextChanged
        /// handler.
        /// </summary>
        private void setElmText(System.Xml.XmlDocument xmlDoc, string elmName, System.Windows.Forms.TextBox elmText)
        {
            if( xmlDoc.GetElementsByTagName(elmName)[0] != null ){
                elmText.Text = xmlDoc.GetElementsByTagName(elmName)[0].InnerText;
            }else{
                elmText.Text = "";
            }
        }


        /// <summary>
        /// Sets the sample from the dialog first, then writes its ToHtml form into the box. That
        /// assignment fires txtBackColor_TextChanged, which parses the same value back, so box and
        /// sample agree. The next three buttons follow the same pattern on their labels' ForeColor.
        /// </summary>
        private void btnBackColor_Click(object sender, System.EventArgs e)
        {
            pnlBackColorSample.BackColor = getColor(pnlBackColorSample.BackColor);
            txtBackColor.Text = System.Drawing.ColorTranslator.ToHtml(pnlBackColorSample.BackColor);
        }

        private void btnForeColor_Click(object sender, System.EventArgs e)
        {
            lblForeColorSample.ForeColor = getColor(lblForeColorSample.ForeColor);
            txtForeColor.Text = System.Drawing.ColorTranslator.ToHtml(lblForeColorSample.ForeColor);
        }

        private void btnLinkColor_Click(object sender, System.EventArgs e)
        {
            lblLinkColorSample.ForeColor = getColor(lblLinkColorSample.ForeColor);
            txtLinkColor.Text = System.Drawing.ColorTranslator.ToHtml(lblLinkColorSample.ForeColor);
        }

        private void btnVisitedLinkColor_Click(object sender, System.EventArgs e)
        {
            lblVisitedLInkColorSample.ForeColor = getColor(lblVisitedLInkColorSample.ForeColor);     
            txtVisitedLinkColor.Text = System.Drawing.ColorTranslator.ToHtml(lblVisitedLInkColorSample.ForeColor);
        }

        /// <summary>
        /// Runs on both check and uncheck and sets both groups without reading Checked, so after
        /// each call exactly one group is enabled.
        /// </summary>
        private void rdbCreateStyle_CheckedChanged(object sender, System.EventArgs e)
        {
            grpCreateStyle.Enabled = true;
            grpOuterStyle.Enabled = false;
        }

        /// <summary>
        /// Mirror of rdbCreateStyle_CheckedChanged, with the groups swapped.
        /// </summary>
        private void rdbOuterStyle_CheckedChanged(object sender, System.EventArgs e)
        {
            grpCreateStyle.Enabled = false;
            grpOuterStyle.Enabled = true;
        }

        /// <summary>
        /// Closes without writing anything, so unsaved edits are dropped.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Checks the required fields in order and stops at the first failure, focusing that box
        /// before showing the message. Title, e-mail and style fields are not checked.
        /// </summary>
        private Boolean canSave(){
            if(txtHTMLFolder.Text.Length < 1){
                txtHTMLFolder.Focus();
                System.Windows.Forms.MessageBox.Show("ファイルの出力先を入力してください。");
                return false;
            }

            if(txtTopURL.Text.Length < 1 || txtTopURL.Text == "http://"){
                txtTopURL.Focus();
                System.Windows.Forms.MessageBox.Show("トップページのURLを入力してください。");
                return false;
            }


            return true;
        }


        private void btnSave_Click(object sender, System.EventArgs e)
        {
            if(canSave() == true){
                // FileMode.Create replaces any existing links file. Links are written before the
                // config, so a failure later in this method leaves the new links file beside the
                // old config.
                System.IO.FileStream fsOut =
                    new System.IO.FileStream(strLinksPath, System.IO.FileMode.Create);
                System.Xml.XmlTextWriter xmlLinksTextWriter =
                    new System.Xml.XmlTextWriter(fsOut, System.Text.Encoding.UTF8);

                //整形して書き出すように設定
                xmlLinksTextWriter.Formatting = System.Xml.Formatting.Indented;
                try{
                    // Writes the whole DataSet, including the table and column names that Load's
                    // ReadXml matches.
                    dataSet1.WriteXml(xmlLinksTextWriter);
                }finally{
                    xmlLinksTextWriter.Close();
                }

                // updateElmText appends any element the file lacks, so an older config gains
                // metaDescription and metaKeyWords on its first save.
                updateElmText(xmlConfig, "saveFolder", txtHTMLFolder.Text );
                updateElmText(xmlConfig, "title",  txtTitle.Text );
                updateElmText(xmlConfig, "topURL",  txtTopURL.Text );
                updateElmText(xmlConfig, "email",  txtEMail.Text );

                // If neither radio button is checked, styleSource keeps its loaded value.
                if(rdbCreateStyle.Checked == true){
                    updateElmText(xmlConfig, "styleSource", "XML");
                }else if(rdbOuterStyle.Checked == true){
                    updateElmText(xmlConfig, "styleSource", "CSS");
                }
    
                updateElmText(xmlConfig, "CSSPath",  txtCSSPath.Text );
                updateElmText(xmlConfig, "backColor",  txtBackColor.Text );
                updateElmText(xmlConfig, "foreColor",  txtForeColor.Text );
                updateElmText(xmlConfig, "linkColor",  txtLinkColor.Text );
                updateElmText(xmlConfig, "visitedLinkColor",  txtVisitedLinkColor.Text );
                updateElmText(xmlConfig, "metaDescription",  txtMetaDescription.Text );
                updateElmText(xmlConfig, "metaKeyWords",  txtMetaKeyWords.Text );

                // The form closes only after both files are written; an exception from either save
                // leaves it open.
                xmlConfig.Save(strConfigPath);
                this.Close();
            }
        }

        /// <summary>
        /// Picks the output folder into txtHTMLFolder; Cancel leaves it unchanged. The dialog opens
        /// at the executable path with a fixed file name removed. If the executable has another
        /// name, Replace finds nothing and the full file path is passed.
        /// </summary>
        private void btnHTMLFolder_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();

            //ダイアログの説明を設定する
            folderBrowserDialog1.Description = "フォルダを指定してください。";

            //ダイアログのルートフォルダを指定する
            folderBrowserDialog1.RootFolder =
                Environment.SpecialFolder.Desktop;

            //最初に選択するフォルダを指定する
            folderBrowserDialog1.SelectedPath =
                System.Windows.Forms.Application.ExecutablePath.Replace("EasyDiaryBeta.exe" , "");
                
            //ユーザーが新しいフォルダを作成できるようにする
            folderBrowserDialog1.ShowNewFolderButton = true;

            //ダイアログを表示する
            if(folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
            {        
                txtHTMLFolder.Text = folderBrowserDialog1.SelectedPath;
            }        
        }

        /// <summary>
        /// Recolors the sample on every text change. Text that FromHtml can't parse throws, and the
        /// empty catch keeps the last valid color, so partial input while typing is ignored.
        /// </summary>
        private void txtBackColor_TextChanged(object sender, System.EventArgs e)
        {
            try{
                pnlBackColorSample.BackColor = System.Drawing.ColorTranslator.FromHtml(txtBackColor.Text);
            }catch{}
        }

        /// <summary>
        /// Same pattern as txtBackColor_TextChanged, for the text color sample.
        /// </summary>
        private void txtForeColor_TextChanged(object sender, System.EventArgs e)
        {
            try{
                lblForeColorSample.ForeColor = System.Drawing.ColorTranslator.FromHtml(txtForeColor.Text);
            }catch{}
            
        }

        /// <summary>
        /// Same pattern, for the link color sample.
        /// </summary>
        private void txtLinkColor_TextChanged(object sender, System.EventArgs e)
        {
            try{
                lblLinkColorSample.ForeColor = System.Drawing.ColorTranslator.FromHtml(txtLinkColor.Text);
            }catch{}
        }

        /// <summary>
        /// Same pattern, for the visited link color sample.
        /// </summary>
        private void txtVisitedLinkColor_TextChanged(object sender, System.EventArgs e)
        {
                try{
                lblVisitedLInkColorSample.ForeColor = System.Drawing.ColorTranslator.FromHtml(txtVisitedLinkColor.Text);
            }catch{}
        }
    }
}
