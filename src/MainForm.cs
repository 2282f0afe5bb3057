/*
 * Main window of the diary tool: on load it applies the init.xml settings through ConfigMyself and
 * fills the author list from authors.xml in strDataPath, creating an empty AUTHORS file when none
 * exists. The diary, web-settings and HTML buttons each need a selected author and hand that name
 * plus strDataPath to another form or generator. Adding an author reloads authors.xml and passes
 * it to AuthorForm. Deleting one removes that author's files from the data folder and their entry.
 * strDataPath is joined directly with file names, so it must end with a separator.
 */
namespace EasyDiary00
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml;
	using System.IO;
	using System.Text.RegularExpressions;

	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set by ConfigMyself.set and by btnConfigMyself_Click, and every authors.xml path is
		/// built from it.
		/// </summary>
		public string strDataPath;
		private System.Windows.Forms.ListBox lstAuthors;
		private System.Windows.Forms.GroupBox grpDiary;
		private System.Windows.Forms.Button btnGenerateHTML;
		private System.Windows.Forms.Button btnConfigHTML;
		private System.Windows.Forms.GroupBox grpAuthors;
		private System.Windows.Forms.Button btnAddAuthor;
		private System.Windows.Forms.Button btnDeleteAuthor;
		private System.Windows.Forms.GroupBox grpMisc;
		private System.Windows.Forms.Button btnConfigMyself;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label lblAuthors;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button btnWriteDiary;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MainForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.lstAuthors = new System.Windows.Forms.ListBox();
			this.grpDiary = new System.Windows.Forms.GroupBox();
			this.btnWriteDiary = new System.Windows.Forms.Button();
			this.btnConfigHTML = new System.Windows.Forms.Button();
			this.btnGenerateHTML = new System.Windows.Forms.Button();
			this.grpAuthors = new System.Windows.Forms.GroupBox();
			this.btnDeleteAuthor = new System.Windows.Forms.Button();
			this.btnAddAuthor = new System.Windows.Forms.Button();
			this.grpMisc = new System.Windows.Forms.GroupBox();
			this.btnConfigMyself = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.lblAuthors = new System.Windows.Forms.Label();
			this.lblMessage = new System.Windows.Forms.Label();
			this.grpDiary.SuspendLayout();
			this.grpAuthors.SuspendLayout();
			this.grpMisc.SuspendLayout();
			this.SuspendLayout();
			// 
			// lstAuthors
			// 
			this.lstAuthors.ItemHeight = 12;
			this.lstAuthors.Location = new System.Drawing.Point(8, 64);
			this.lstAuthors.Name = "lstAuthors";
			this.lstAuthors.Size = new System.Drawing.Size(120, 88);
			this.lstAuthors.TabIndex = 0;
			// 
			// grpDiary
			// 
			this.grpDiary.Controls.Add(this.btnWriteDiary);
			this.grpDiary.Controls.Add(this.btnConfigHTML);
			this.grpDiary.Controls.Add(this.btnGenerateHTML);
			this.grpDiary.Location = new System.Drawing.Point(144, 40);
			this.grpDiary.Name = "grpDiary";
			this.grpDiary.Size = new System.Drawing.Size(312, 112);
			this.grpDiary.TabIndex = 1;
			this.grpDiary.TabStop = false;
			this.grpDiary.Text = "日記＆WEB";
			// 
			// btnWriteDiary
			// 
			this.btnWriteDiary.Image = ((System.Drawing.Image)(resources.GetObject("btnWriteDiary.Image")));
			this.btnWriteDiary.Location = new System.Drawing.Point(24, 24);
			this.btnWriteDiary.Name = "btnWriteDiary";
			this.btnWriteDiary.Size = new System.Drawing.Size(75, 75);
			this.btnWriteDiary.TabIndex = 0;
			this.btnWriteDiary.Text = "日記を書く";
			this.btnWriteDiary.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnWriteDiary.Click += new System.EventHandler(this.btnWriteDiary_Click1);
			// 
			// btnConfigHTML
			// 
			this.btnConfigHTML.Image = ((System.Drawing.Image)(resources.GetObject("btnConfigHTML.Image")));
			this.btnConfigHTML.Location = new System.Drawing.Point(224, 24);
			this.btnConfigHTML.Name = "btnConfigHTML";
			this.btnConfigHTML.Size = new System.Drawing.Size(75, 75);
			this.btnConfigHTML.TabIndex = 2;
			this.btnConfigHTML.Text = "Web変換の設定";
			this.btnConfigHTML.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnConfigHTML.Click += new System.EventHandler(this.btnConfigHTML_Click);
			// 
			// btnGenerateHTML
			// 
			this.btnGenerateHTML.Image = ((System.Drawing.Image)(resources.GetObject("btnGenerateHTML.Image")));
			this.btnGenerateHTML.Location = new System.Drawing.Point(120, 24);
			this.btnGenerateHTML.Name = "btnGenerateHTML";
			this.btnGenerateHTML.Size = new System.Drawing.Size(75, 75);
			this.btnGenerateHTML.TabIndex = 1;
			this.btnGenerateHTML.Text = "Webに変換";
			this.btnGenerateHTML.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnGenerateHTML.Click += new System.EventHandler(this.btnGenerateHTML_Click);
			// 
			// grpAuthors
			// 
			this.grpAuthors.Controls.Add(this.btnDeleteAuthor);
			this.grpAuthors.Controls.Add(this.btnAddAuthor);
			this.grpAuthors.Location = new System.Drawing.Point(144, 168);
			this.grpAuthors.Name = "grpAuthors";
			this.grpAuthors.Size = new System.Drawing.Size(312, 112);
			this.grpAuthors.TabIndex = 2;
			this.grpAuthors.TabStop = false;
			this.grpAuthors.Text = "作者の追加と削除";
			// 
			// btnDeleteAuthor
			// 
			this.btnDeleteAuthor.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteAuthor.Image")));
			this.btnDeleteAuthor.Location = new System.Drawing.Point(120, 24);
			this.btnDeleteAuthor.Name = "btnDeleteAuthor";
			this.btnDeleteAuthor.Size = new System.Drawing.Size(75, 75);
			this.btnDeleteAuthor.TabIndex = 1;
			this.btnDeleteAuthor.Text = "作者を削除";
			this.btnDeleteAuthor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnDeleteAuthor.Click += new System.EventHandler(this.btnDeleteAuthor_Click);
			// 
			// btnAddAuthor
			// 
			this.btnAddAuthor.Image = ((System.Drawing.Image)(resources.GetObject("btnAddAuthor.Image")));
			this.btnAddAuthor.Location = new System.Drawing.Point(16, 24);
			this.btnAddAuthor.Name = "btnAddAuthor";
			this.btnAddAuthor.Size = new System.Drawing.Size(75, 75);
			this.btnAddAuthor.TabIndex = 0;
			this.btnAddAuthor.Text = "作者を追加";
			this.btnAddAuthor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnAddAuthor.Click += new System.EventHandler(this.btnAddAuthor_Click);
			// 
			// grpMisc
			// 
			this.grpMisc.Controls.Add(this.btnConfigMyself);
			this.grpMisc.Location = new System.Drawing.Point(144, 296);
			this.grpMisc.Name = "grpMisc";
			this.grpMisc.Size = new System.Drawing.Size(312, 112);
			this.grpMisc.TabIndex = 3;
			this.grpMisc.TabStop = false;
			this.grpMisc.Text = "その他";
			// 
			// btnConfigMyself
			// 
			this.btnConfigMyself.Image = ((System.Drawing.Image)(resources.GetObject("btnConfigMyself.Image")));
			this.btnConfigMyself.Location = new System.Drawing.Point(16, 24);
			this.btnConfigMyself.Name = "btnConfigMyself";
			this.btnConfigMyself.Size = new System.Drawing.Size(75, 75);
			this.btnConfigMyself.TabIndex = 0;
			this.btnConfigMyself.Text = "このツールの設定";
			this.btnConfigMyself.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnConfigMyself.Click += new System.EventHandler(this.btnConfigMyself_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(448, 464);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "閉じる";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblAuthors
			// 
			this.lblAuthors.Location = new System.Drawing.Point(16, 32);
			this.lblAuthors.Name = "lblAuthors";
			this.lblAuthors.TabIndex = 0;
			this.lblAuthors.Text = "作者を選んでください。";
			// 
			// lblMessage
			// 
			this.lblMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMessage.Location = new System.Drawing.Point(144, 424);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(312, 23);
			this.lblMessage.TabIndex = 2;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(528, 494);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblMessage,
																		  this.lblAuthors,
																		  this.btnClose,
																		  this.grpMisc,
																		  this.grpAuthors,
																		  this.grpDiary,
																		  this.lstAuthors});
			this.Name = "MainForm";
			this.Text = "MainForm";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.grpDiary.ResumeLayout(false);
			this.grpAuthors.ResumeLayout(false);
			this.grpMisc.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// ConfigMyself.set must run first, since it fills the strDataPath used below. Only a
		/// missing file is handled here, and other load failures propagate to the caller. If saving
		/// the new empty file fails, the list is still built from the in-memory document and ends
		/// up empty.
		/// </summary>
		private void SetThisForm()
		{
			ConfigMyself m = new ConfigMyself(this, false);
			m.set();
			m = null;
			
			XmlDocument oDoc = new XmlDocument();
			try
			{
				oDoc.Load(strDataPath + "authors.xml");
			}
			catch(System.IO.FileNotFoundException ex)
			{
				oDoc.AppendChild(oDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
				XmlElement authors=oDoc.CreateElement("AUTHORS");
				oDoc.AppendChild(authors);
				try
				{
					oDoc.Save(strDataPath + "authors.xml");	
				}
				catch(Exception ex2)
				{
					System.Windows.Forms.MessageBox.Show("作者ファイルの設定に失敗しました。\n" + strDataPath + "authors.xml");
				}
			}

			lstAuthors.Items.Clear();
			XmlNodeList elements = oDoc.SelectNodes("/AUTHORS/author/name");
			foreach(XmlNode element in elements)
			{
				lstAuthors.Items.Add(element.InnerText);
			}

			oDoc=null;

		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			SetThisForm();
		}

		private void btnConfigMyself_Click(object sender, System.EventArgs e)
		{
			// setConfig shows the settings dialog and reapplies it. The data folder is then
			// re-read from init.xml, and SetThisForm rebuilds the colors and the author list.
			ConfigMyself m = new ConfigMyself(this, true);
			m.setConfig();
			strDataPath = m.getDataFolderPath();
			m=null;
			SetThisForm();
		}

		private void btnAddAuthor_Click(object sender, System.EventArgs e)
		{
			XmlDocument oDoc = new XmlDocument();
			oDoc.Load(strDataPath + "authors.xml");
			// The list is rebuilt from this same XmlDocument after the dialog, so it shows
			// whatever AuthorForm changed in it.
			AuthorForm frm = new AuthorForm(this, oDoc, strDataPath);
			frm.ShowDialog(this);
			frm.Dispose();
			lstAuthors.Items.Clear();
			XmlNodeList elements = oDoc.SelectNodes("/AUTHORS/author/name");
			foreach(XmlNode element in elements)
			{
				lstAuthors.Items.Add(element.InnerText);
			}
			oDoc=null;
		}

		private void btnWriteDiary_Click(object sender, System.EventArgs e)
		{
			if (lstAuthors.Text.Length==0)
			{
				MessageBox.Show("作者を選んでください。", "");
				return;
			}
			XmlDocument oDoc = new XmlDocument();
			oDoc.Load(strDataPath + "authors.xml");
			DiaryForm frm = new DiaryForm(this, oDoc, strDataPath, lstAuthors.Text);
			frm.ShowDialog(this);
			frm.Dispose();
		}

		private void btnConfigHTML_Click(object sender, System.EventArgs e)
		{
			if (lstAuthors.Text.Length==0)
			{
				MessageBox.Show("作者を選んでください。", "");
				return;
			}
			XmlDocument oDoc = new XmlDocument();
			oDoc.Load(strDataPath + "authors.xml");
			WebConfigForm frm = new WebConfigForm(this, oDoc, strDataPath, lstAuthors.Text);
			frm.ShowDialog(this);
			frm.Dispose();
		}

		private void btnGenerateHTML_Click(object sender, System.EventArgs e)
		{
			if (lstAuthors.Text.Length==0)
			{
				MessageBox.Show("作者を選んでください。", "");
				return;
			}
			// Generation runs from the author name and data folder alone, and no XmlDocument is
			// loaded here.
			HTMLGenerator th = new HTMLGenerator(lstAuthors.Text, strDataPath);
			th.start();

		}

		private void btnDeleteAuthor_Click(object sender, System.EventArgs e)
		{
			if (lstAuthors.Text.Length==0)
			{
				MessageBox.Show("作者を選んでください。", "");
				return;
			}

			// Only OK continues, while Cancel or closing the box leaves every file in place.
			bool bRes = 
				MessageBox.Show
				("削除されたデータは復旧できません。\n本当に削除しますか？", 
					"確認", 
					MessageBoxButtons.OKCancel, 
					MessageBoxIcon.Exclamation
				) == DialogResult.OK ? true : false;
			if (!bRes) return;

			ConfigMyself m = new ConfigMyself(this, false);
			// The folder is read again from init.xml rather than taken from strDataPath.
			string strFolderPath = m.getDataFolderPath();
			m=null;
			DirectoryInfo di = new DirectoryInfo(strFolderPath);
			foreach (FileInfo fi in di.GetFiles())
			{
				// Only the author's own files go: <name>_diaryYYYY.xml, <name>_config.xml and
				// <name>_links.xml. For author "Ann", "Anna_diary2026.xml" stays.
				if(Regex.IsMatch(fi.Name, "^" + Regex.Escape(lstAuthors.Text) + "_(diary[0-9]{4}|config|links)\\.xml$"))
				{
					fi.Delete();
					// Shows the last deleted file, and is cleared once authors.xml is updated.
					lblMessage.Text = "Deleting.." + fi.Name;
				}
			
			}
			XmlDocument oDoc;
			oDoc = new XmlDocument();
			try
			{
				oDoc.Load(strDataPath + "authors.xml");
				XmlNode author = null;
				foreach(XmlNode name in oDoc.SelectNodes("/AUTHORS/author/name"))
				{
					if (name.InnerText == lstAuthors.Text)
					{
						author = name.ParentNode;
						break;
					}
				}

				// RemoveAll clears the element's children and attributes but leaves an empty
				// author element, which the name query below no longer matches. If no name
				// matched, author is null, the call throws and the catch shows the message.
				author.RemoveAll();
				oDoc.Save(strDataPath + "authors.xml");
				lstAuthors.Items.Clear();
				XmlNodeList elements = oDoc.SelectNodes("/AUTHORS/author/name");
				foreach(XmlNode element in elements)
				{
					lstAuthors.Items.Add(element.InnerText);
				}
				oDoc=null;
				lblMessage.Text="";
			}
			catch
			{
				MessageBox.Show("削除できないデータがありました。");
			}
		}

		private void btnWriteDiary_Click1(object sender, System.EventArgs e)
		{
			// ListBox.Text is the selected item's text, which is empty when nothing is selected.
			if (lstAuthors.Text.Length==0)
			{
				MessageBox.Show("作者を選んでください。", "");
				return;
			}
			XmlDocument oDoc = new XmlDocument();
			oDoc.Load(strDataPath + "authors.xml");
			DiaryForm frm = new DiaryForm(this, oDoc, strDataPath, lstAuthors.Text);
			frm.ShowDialog(this);
			frm.Dispose();
		}


	}
}
