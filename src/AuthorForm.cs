/*
 * Registers a new author name. The dialog takes the main form's colours and accepts only ASCII
 * letters and digits. It then checks authors.xml on disk for an author element with the same name.
 * If none exists, it appends the name to the shared XmlDocument and saves that document back to
 * authors.xml.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;
using System.Xml.XPath;

namespace EasyDiary00
{
	/// <summary>
	/// AuthorForm の概要の説明です。
	/// </summary>
	public class AuthorForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Folder path that is prefixed directly to "authors.xml", so it must end with a separator.
		/// </summary>
		private string strDataPath;
		/// <summary>
		/// Document supplied by the caller; nodes added here are visible to the caller, and saving
		/// it overwrites authors.xml.
		/// </summary>
		private XmlDocument xmlDoc;

		private System.Windows.Forms.Button bntClose;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblName;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AuthorForm(MainForm frmMain, XmlDocument xmlDoc, string strDataPath) {
			this.strDataPath = strDataPath;
			this.xmlDoc = xmlDoc;
			this.BackColor = frmMain.BackColor;
			this.ForeColor = frmMain.ForeColor;
			
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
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
			this.bntClose = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// bntClose
			// 
			this.bntClose.Location = new System.Drawing.Point(376, 64);
			this.bntClose.Name = "bntClose";
			this.bntClose.TabIndex = 3;
			this.bntClose.Text = "閉じる";
			this.bntClose.Click += new System.EventHandler(this.bntClose_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(264, 16);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = "追加";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(104, 16);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(152, 19);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 16);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(88, 23);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "名前（ローマ字）";
			// 
			// AuthorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(464, 102);
			this.Controls.Add(this.bntClose);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Name = "AuthorForm";
			this.Text = "AuthorForm";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnAdd_Click(object sender, System.EventArgs e) {
			// 英数字チェック
			Regex rx = new Regex("^[a-zA-Z0-9]+$");
			// Empty text fails because + needs at least one character; "taro01" passes and
			// "taro-01" fails.
			Match match = rx.Match(txtName.Text);

			if (match.Success){
				//登録されているか確認する=========================
				//XML読み込みデータ
				XPathDocument dataDoc = new XPathDocument(strDataPath + "authors.xml");
				XPathNavigator dataPath = dataDoc.CreateNavigator();
			
				//xpathで検索式を指定(author)====================================
				String strQuery;
				// The name is placed inside single quotes in the predicate; the letters-and-digits
				// check above means it can never contain a quote.
				strQuery = "/AUTHORS/author[name='" + txtName.Text + "']";
				XPathExpression expr = dataPath.Compile(strQuery);
				XPathNodeIterator ite = dataPath.Select(expr);

				// A match in the file read from disk stops here without touching xmlDoc.
				if (ite.Count>0){
					MessageBox.Show("その名前はすでに使われています。");
					return;
				} else {
					//登録されていないときは書き込み===============
					XmlNode rootNode = xmlDoc.DocumentElement;
					XmlElement author = xmlDoc.CreateElement("author");
					XmlElement name = xmlDoc.CreateElement("name");

					rootNode.AppendChild(author);
					author.AppendChild(name);

					//テキストデータの追加
					XmlText nametext = xmlDoc.CreateTextNode(txtName.Text);
					name.AppendChild(nametext);

					// Writes the whole shared document, so any other unsaved changes made to it
					// are written as well.
					xmlDoc.Save(strDataPath + "authors.xml");

					Close();
				}
			} else {
				MessageBox.Show("名前はローマ字のみです。");
			}
		}

		private void bntClose_Click(object sender, System.EventArgs e) {
			this.Close();
		}
	}
}
