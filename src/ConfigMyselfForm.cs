/*
 * Edits the settings kept in init.xml in the application folder: data folder, background colour
 * and text colour. On first run the fields get defaults, the close button is disabled and no
 * document is loaded. Otherwise init.xml is read into the fields and its colours are applied to
 * the form. The Load handler records the data folder so Apply can tell whether it changed. Apply
 * creates the folder if it is missing, then either builds a new init.xml or updates the loaded
 * one, and closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;


namespace EasyDiary00
{
	/// <summary>
	/// ConfigMyselfForm の概要の説明です。
	/// </summary>
	public class ConfigMyselfForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Null exactly when the constructor ran in first-time mode; btnApply_Click uses that to
		/// choose between creating and updating init.xml.
		/// </summary>
		private System.Xml.XmlDocument xmlDoc;
		private string strApplicationFolder;
		/// <summary>
		/// Data folder text as it stood when the form loaded, set after the constructor filled the
		/// fields.
		/// </summary>
		private string strDataFolderOld;

		private System.Windows.Forms.TextBox txtDataFolder;
		private System.Windows.Forms.TextBox txtBackColor;
		private System.Windows.Forms.TextBox txtForeColor;
		private System.Windows.Forms.Button btnSetDefault;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label lblDataFolder;
		private System.Windows.Forms.Label lblBackColor;
		private System.Windows.Forms.Label lblForeColor;
		private System.Windows.Forms.Button btnBackColor;
		private System.Windows.Forms.Button btnForeColor;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.Button btnDataFolder;
	    /// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ConfigMyselfForm(bool isFirstTime, ConfigMyself cfg)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			strApplicationFolder = cfg.strApplicationFolder;

			// First-time mode leaves xmlDoc null, and only the Apply button can close the form.
			if (isFirstTime) {
				//初期設定
				btnClose.Enabled = false;			//閉じるボタンは使えない
				txtDataFolder.Text = cfg.strApplicationFolder + "Data\\";
				txtBackColor.Text = "gray";
				txtForeColor.Text = "white";
			} else {
				//既存のものを読み込んで使用する
				xmlDoc = new XmlDocument();
				xmlDoc.Load(cfg.strApplicationFolder + "init.xml");
				// Each SelectSingleNode assumes the element exists in init.xml. The colour strings
				// go through ColorTranslator.FromHtml, which reads the ToHtml format that the
				// colour buttons write.
				txtDataFolder.Text = xmlDoc.SelectSingleNode("/ROOT/dataFolder").InnerText;
				txtBackColor.Text = xmlDoc.SelectSingleNode("/ROOT/backColor").InnerText;
				txtForeColor.Text = xmlDoc.SelectSingleNode("/ROOT/foreColor").InnerText;
				this.BackColor = ColorTranslator.FromHtml(txtBackColor.Text);
				this.ForeColor = ColorTranslator.FromHtml(txtForeColor.Text);
			}
		}
	
		/// <summary>
		/// 使用されているリソースすべてをクリーンアップします。
		/// </summary>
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
		private void InitializeComponent()
		{
			this.txtDataFolder = new System.Windows.Forms.TextBox();
			this.txtBackColor = new System.Windows.Forms.TextBox();
			this.txtForeColor = new System.Windows.Forms.TextBox();
			this.btnSetDefault = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.lblDataFolder = new System.Windows.Forms.Label();
			this.lblBackColor = new System.Windows.Forms.Label();
			this.lblForeColor = new System.Windows.Forms.Label();
			this.btnBackColor = new System.Windows.Forms.Button();
			this.btnForeColor = new System.Windows.Forms.Button();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.btnDataFolder = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtDataFolder
			// 
			this.txtDataFolder.Location = new System.Drawing.Point(112, 16);
			this.txtDataFolder.Name = "txtDataFolder";
			this.txtDataFolder.Size = new System.Drawing.Size(296, 19);
			this.txtDataFolder.TabIndex = 0;
			this.txtDataFolder.Text = "textBox1";
			// 
			// txtBackColor
			// 
			this.txtBackColor.Location = new System.Drawing.Point(112, 56);
			this.txtBackColor.Name = "txtBackColor";
			this.txtBackColor.TabIndex = 3;
			this.txtBackColor.Text = "textBox2";
			// 
			// txtForeColor
			// 
			this.txtForeColor.Location = new System.Drawing.Point(112, 88);
			this.txtForeColor.Name = "txtForeColor";
			this.txtForeColor.TabIndex = 5;
			this.txtForeColor.Text = "textBox3";
			// 
			// btnSetDefault
			// 
			this.btnSetDefault.Location = new System.Drawing.Point(496, 16);
			this.btnSetDefault.Name = "btnSetDefault";
			this.btnSetDefault.Size = new System.Drawing.Size(104, 23);
			this.btnSetDefault.TabIndex = 2;
			this.btnSetDefault.Text = "規定値に戻す";
			this.btnSetDefault.Click += new System.EventHandler(this.btnSetDefault_Click);
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(400, 184);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(128, 23);
			this.btnApply.TabIndex = 7;
			this.btnApply.Text = "この設定を適用";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(536, 184);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 8;
			this.btnClose.Text = "閉じる";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblDataFolder
			// 
			this.lblDataFolder.Location = new System.Drawing.Point(8, 16);
			this.lblDataFolder.Name = "lblDataFolder";
			this.lblDataFolder.TabIndex = 7;
			this.lblDataFolder.Text = "データフォルダ";
			// 
			// lblBackColor
			// 
			this.lblBackColor.Location = new System.Drawing.Point(8, 56);
			this.lblBackColor.Name = "lblBackColor";
			this.lblBackColor.TabIndex = 8;
			this.lblBackColor.Text = "背景色";
			// 
			// lblForeColor
			// 
			this.lblForeColor.Location = new System.Drawing.Point(8, 88);
			this.lblForeColor.Name = "lblForeColor";
			this.lblForeColor.TabIndex = 9;
			this.lblForeColor.Text = "文字色";
			// 
			// btnBackColor
			// 
			this.btnBackColor.Location = new System.Drawing.Point(216, 56);
			this.btnBackColor.Name = "btnBackColor";
			this.btnBackColor.TabIndex = 4;
			this.btnBackColor.Text = "選択";
			this.btnBackColor.Click += new System.EventHandler(this.btnBackColor_Click);
			// 
			// btnForeColor
			// 
			this.btnForeColor.Location = new System.Drawing.Point(216, 88);
			this.btnForeColor.Name = "btnForeColor";
			this.btnForeColor.TabIndex = 6;
			this.btnForeColor.Text = "選択";
			this.btnForeColor.Click += new System.EventHandler(this.btnForeColor_Click);
			// 
			// btnDataFolder
			// 
			this.btnDataFolder.Location = new System.Drawing.Point(416, 16);
			this.btnDataFolder.Name = "btnDataFolder";
			this.btnDataFolder.TabIndex = 1;
			this.btnDataFolder.Text = "選択";
			this.btnDataFolder.Click += new System.EventHandler(this.btnDataFolder_Click);
			// 
			// ConfigMyselfForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(616, 214);
			this.Controls.Add(this.btnDataFolder);
			this.Controls.Add(this.btnForeColor);
			this.Controls.Add(this.btnBackColor);
			this.Controls.Add(this.lblForeColor);
			this.Controls.Add(this.lblBackColor);
			this.Controls.Add(this.lblDataFolder);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnSetDefault);
			this.Controls.Add(this.txtForeColor);
			this.Controls.Add(this.txtBackColor);
			this.Controls.Add(this.txtDataFolder);
			this.Name = "ConfigMyselfForm";
			this.Text = "WinForm";
			this.Load += new System.EventHandler(this.ConfigMyselfForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns the picked colour on OK and the passed-in colour on cancel, so callers can
		/// assign the result unconditionally.
		/// </summary>
		private Color getColor(Color org){
			ColorDialog d = new ColorDialog();
			d.AllowFullOpen = true;
			d.SolidColorOnly = false;
			// Sixteen fixed custom colour slots are preloaded on each call.
			d.CustomColors = new Int32[]{
				0x33, 0x66, 0x99, 0xCC, 0x3300, 0x3333, 0x3366, 0x3399,
				0x33CC, 0x6600, 0x6633, 0x6666, 0x6699, 0x66CC, 0x9900, 0x9933
			};
			if (d.ShowDialog() == DialogResult.OK){
				return d.Color;
			} else {
				return org;
			}
		}

		private void btnBackColor_Click(object sender, System.EventArgs e) {
			// The form colour changes immediately as a preview, while the text box holds the value
			// that Apply saves.
			this.BackColor = getColor(this.BackColor);
			txtBackColor.Text = System.Drawing.ColorTranslator.ToHtml(this.BackColor);
		}

		private void btnForeColor_Click(object sender, System.EventArgs e) {
			this.ForeColor = getColor(this.ForeColor);
			txtForeColor.Text = System.Drawing.ColorTranslator.ToHtml(this.ForeColor);
		}

		private void btnDataFolder_Click(object sender, System.EventArgs e) {
			//参照ダイアログ
			FolderBrowserDialog fb = new FolderBrowserDialog();

			fb.Description = "フォルダを指定してください。";
			fb.RootFolder = Environment.SpecialFolder.Desktop;

			string strPath;
			string strExe;
			strExe = Path.GetFileName(System.Windows.Forms.Application.ExecutablePath);
			strPath = System.Windows.Forms.Application.ExecutablePath;
			// Starts browsing in the executable's folder by removing the file name from its full
			// path.
			fb.SelectedPath = strPath.Replace(strExe, "");
			fb.ShowNewFolderButton = true;

			if (fb.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
				// A trailing backslash is added because other code appends file names directly to
				// this folder string.
				txtDataFolder.Text = fb.SelectedPath + "\\";

			}
		}

		private void btnClose_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		private void btnApply_Click(object sender, System.EventArgs e) {
			//データフォルダが存在するか確認
			DirectoryInfo dir = new DirectoryInfo(txtDataFolder.Text);
			// A missing folder is created after the notice and before any settings are written.
			if (!dir.Exists){
				MessageBox.Show("データフォルダがありません。\n作成します。");
				dir.Create();
			}

			if (xmlDoc == null)	{
				//データ保存先がない＝初回起動
				xmlDoc = new XmlDocument();
				xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0","UTF-8",null));
				XmlElement root = xmlDoc.CreateElement("ROOT");
				xmlDoc.AppendChild(root);

				addElmText(root,"dataFolder", txtDataFolder.Text);
				addElmText(root,"backColor", txtBackColor.Text);
				addElmText(root,"foreColor", txtForeColor.Text);

				xmlDoc.Save(strApplicationFolder + "init.xml");


			} else {
				// Only a changed folder asks for confirmation; on Cancel nothing is written, but
				// the form still closes below.
				if (strDataFolderOld != txtDataFolder.Text){
					if (MessageBox.Show(	"データフォルダを変更すると今までのデータは参照できません。\n変更しますか？",
						"確認",
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Warning) == DialogResult.OK){

						//セレクトして入れ替え
						xmlDoc.SelectSingleNode("/ROOT/dataFolder").InnerText = txtDataFolder.Text;
						xmlDoc.SelectSingleNode("/ROOT/backColor").InnerText = txtBackColor.Text;
						xmlDoc.SelectSingleNode("/ROOT/foreColor").InnerText = txtForeColor.Text;

						//上書き保存
						xmlDoc.Save(strApplicationFolder + "init.xml");
					}
				} else {
					//セレクトして入れ替え
					xmlDoc.SelectSingleNode("/ROOT/dataFolder").InnerText = txtDataFolder.Text;
					xmlDoc.SelectSingleNode("/ROOT/backColor").InnerText = txtBackColor.Text;
					xmlDoc.SelectSingleNode("/ROOT/foreColor").InnerText = txtForeColor.Text;
					
					//上書き保存
					xmlDoc.Save(strApplicationFolder + "init.xml");
				}
			}
			this.Close();
		}

		private void addElmText(XmlNode rootNode, String elmName, String elmText){
			//子要素と子要素のテキストの追加
			XmlElement e0 = xmlDoc.CreateElement(elmName);
			XmlText t0 = xmlDoc.CreateTextNode(elmText);

			e0.AppendChild(t0);
			rootNode.AppendChild(e0);
		}

		private void btnSetDefault_Click(object sender, System.EventArgs e) {
			// Resets only the data folder; the colour fields keep their values.
			txtDataFolder.Text = strApplicationFolder + "Data\\";
		}

		/// <summary>
		/// Runs after the constructor, so it records either the default folder or the loaded one.
		/// </summary>
		private void ConfigMyselfForm_Load(object sender, System.EventArgs e) {
			strDataFolderOld = txtDataFolder.Text;
		}
	}
}
