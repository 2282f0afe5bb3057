/*
 * Runs a diary editor window for one author and one year. On load it reads that author's genres
 * and years from the shared authors document. It then opens the year's diary file, or creates it,
 * and lists its dates in the tree. Picking a date in the picker or the tree refills the fields
 * from the in-memory diary document. Saving edits that date's entry in place or appends a new one,
 * and records an unseen genre in authors.xml. Everything turns on the shared fields xmlDiary and
 * currentYear, which loadDiaryData resets whenever the year combo changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace EasyDiary00 {
	public class DiaryForm : System.Windows.Forms.Form {
		/// <summary>
		/// Used as a bare prefix: file names are built by appending directly to it, so it must
		/// already end with a directory separator.
		/// </summary>
		private string strDataPath;
		/// <summary>
		/// Authors document handed in by the caller; this form adds years and genres to it and
		/// writes it back to authors.xml under strDataPath.
		/// </summary>
		private XmlDocument xmlAuthors;
		/// <summary>
		/// Document for the diary file of currentYear; replaced by loadDiaryData on each year load
		/// and by addDiary after each new entry.
		/// </summary>
		private XmlDocument xmlDiary;
		private string strAuthorName;
		/// <summary>
		/// Four-digit year string, taken from today's date at construction and later from the year
		/// combo; it is parsed with int.Parse and spliced into every diary file name.
		/// </summary>
		private String currentYear = System.DateTime.Today.ToString("yyyy");
		
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.Label lblLinkWord;
		private System.Windows.Forms.Label lblLinkURL;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.Label lblYear;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblGenre;
		private System.Windows.Forms.TextBox textBox3;
		private System.Windows.Forms.TextBox textBox4;
		private System.Windows.Forms.TextBox textBox5;
		private System.Windows.Forms.TextBox textBox6;
		private System.Windows.Forms.TextBox textBox7;
		private System.Windows.Forms.TextBox textBox8;
		private System.Windows.Forms.TextBox textBox9;
		private System.Windows.Forms.TextBox textBox10;
		private System.Windows.Forms.TextBox textBox11;
		private System.Windows.Forms.TextBox textBox12;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label lblArrow;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DateTimePicker dtmToday;
		private System.Windows.Forms.TextBox txtTitle;
    private System.Windows.Forms.ComboBox cmbGenre;
    private System.Windows.Forms.TextBox txtBody;
    private System.Windows.Forms.TextBox txtLinkWord1;
    private System.Windows.Forms.TextBox txtLinkURL1;
    private System.Windows.Forms.TextBox txtLinkWord2;
    private System.Windows.Forms.TextBox txtLinkURL2;
    private System.Windows.Forms.TextBox txtLinkWord3;
    private System.Windows.Forms.TextBox txtLinkURL3;
    private System.Windows.Forms.TextBox txtLinkWord4;
    private System.Windows.Forms.TextBox txtLinkURL4;
    private System.Windows.Forms.TextBox txtLinkWord5;
    private System.Windows.Forms.TextBox txtLinkURL5;
    private System.Windows.Forms.Label lblStatus;
    private System.Windows.Forms.ComboBox cmbYears;
    private System.Windows.Forms.Button btnDelete;
    private System.Windows.Forms.Button btnAddImage;
    private System.Windows.Forms.TreeView treeDates;
    
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Copies the caller's colours before building controls; name must match an author's name
		/// element in xmlDoc, because DiaryForm_Load and btnSave_Click use the lookup result
		/// without a null check.
		/// </summary>
		public DiaryForm(MainForm frmMain, XmlDocument xmlDoc, String strDataPath, String name)
		{
			this.strDataPath = strDataPath;
			xmlAuthors = xmlDoc;
			
			strAuthorName= name;
			this.BackColor = frmMain.BackColor;
			this.ForeColor = frmMain.ForeColor;

      InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing ){
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Lays out the controls and wires the handlers, including Load, which does all the data
		/// loading.
		/// </summary>
		private void InitializeComponent() {
      this.lblDate = new System.Windows.Forms.Label();
      this.dtmToday = new System.Windows.Forms.DateTimePicker();
      this.lblYear = new System.Windows.Forms.Label();
      this.lblTitle = new System.Windows.Forms.Label();
      this.txtTitle = new System.Windows.Forms.TextBox();
      this.lblGenre = new System.Windows.Forms.Label();
      this.cmbGenre = new System.Windows.Forms.ComboBox();
      this.txtBody = new System.Windows.Forms.TextBox();
      this.lblLinkWord = new System.Windows.Forms.Label();
      this.lblLinkURL = new System.Windows.Forms.Label();
      this.txtLinkWord1 = new System.Windows.Forms.TextBox();
      this.txtLinkURL1 = new System.Windows.Forms.TextBox();
      this.txtLinkWord2 = new System.Windows.Forms.TextBox();
      this.txtLinkURL2 = new System.Windows.Forms.TextBox();
      this.txtLinkWord3 = new System.Windows.Forms.TextBox();
      this.txtLinkURL3 = new System.Windows.Forms.TextBox();
      this.txtLinkWord4 = new System.Windows.Forms.TextBox();
      this.txtLinkURL4 = new System.Windows.Forms.TextBox();
      this.txtLinkWord5 = new System.Windows.Forms.TextBox();
      this.txtLinkURL5 = new System.Windows.Forms.TextBox();
      this.btnSave = new System.Windows.Forms.Button();
      this.btnClose = new System.Windows.Forms.Button();
      this.lblArrow = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.lblStatus = new System.Windows.Forms.Label();
      this.cmbYears = new System.Windows.Forms.ComboBox();
      this.btnDelete = new System.Windows.Forms.Button();
      this.btnAddImage = new System.Windows.Forms.Button();
      this.treeDates = new System.Windows.Forms.TreeView();
      this.SuspendLayout();
      // 
      // lblDate
      // 
      this.lblDate.Location = new System.Drawing.Point(160, 24);
      this.lblDate.Name = "lblDate";
      this.lblDate.Size = new System.Drawing.Size(56, 23);
      this.lblDate.TabIndex = 0;
      this.lblDate.Text = "日付";
      // 
      // dtmToday
      // 
      this.dtmToday.Location = new System.Drawing.Point(232, 24);
      this.dtmToday.Name = "dtmToday";
      this.dtmToday.Size = new System.Drawing.Size(120, 19);
      this.dtmToday.TabIndex = 0;
      this.dtmToday.ValueChanged += new System.EventHandler(this.dtmToday_ValueChanged);
      // 
      // lblYear
      // 
      this.lblYear.Location = new System.Drawing.Point(448, 24);
      this.lblYear.Name = "lblYear";
      this.lblYear.Size = new System.Drawing.Size(64, 23);
      this.lblYear.TabIndex = 2;
      this.lblYear.Text = "日記帳の年";
      // 
      // lblTitle
      // 
      this.lblTitle.Location = new System.Drawing.Point(160, 56);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(56, 23);
      this.lblTitle.TabIndex = 4;
      this.lblTitle.Text = "題名";
      // 
      // txtTitle
      // 
      this.txtTitle.Location = new System.Drawing.Point(232, 56);
      this.txtTitle.Name = "txtTitle";
      this.txtTitle.Size = new System.Drawing.Size(192, 19);
      this.txtTitle.TabIndex = 2;
      this.txtTitle.Text = "";
      // 
      // lblGenre
      // 
      this.lblGenre.Location = new System.Drawing.Point(448, 56);
      this.lblGenre.Name = "lblGenre";
      this.lblGenre.Size = new System.Drawing.Size(48, 23);
      this.lblGenre.TabIndex = 6;
      this.lblGenre.Text = "ジャンル";
      // 
      // cmbGenre
      // 
      this.cmbGenre.Location = new System.Drawing.Point(520, 56);
      this.cmbGenre.Name = "cmbGenre";
      this.cmbGenre.Size = new System.Drawing.Size(121, 20);
      this.cmbGenre.TabIndex = 3;
      // 
      // txtBody
      // 
      this.txtBody.Location = new System.Drawing.Point(160, 96);
      this.txtBody.Multiline = true;
      this.txtBody.Name = "txtBody";
      this.txtBody.Size = new System.Drawing.Size(480, 232);
      this.txtBody.TabIndex = 4;
      this.txtBody.Text = "本文";
      // 
      // lblLinkWord
      // 
      this.lblLinkWord.Location = new System.Drawing.Point(160, 344);
      this.lblLinkWord.Name = "lblLinkWord";
      this.lblLinkWord.TabIndex = 9;
      this.lblLinkWord.Text = "リンクを貼る言葉";
      // 
      // lblLinkURL
      // 
      this.lblLinkURL.Location = new System.Drawing.Point(296, 344);
      this.lblLinkURL.Name = "lblLinkURL";
      this.lblLinkURL.TabIndex = 10;
      this.lblLinkURL.Text = "リンク先のURL";
      // 
      // txtLinkWord1
      // 
      this.txtLinkWord1.Location = new System.Drawing.Point(160, 376);
      this.txtLinkWord1.Name = "txtLinkWord1";
      this.txtLinkWord1.TabIndex = 5;
      this.txtLinkWord1.Text = "";
      // 
      // txtLinkURL1
      // 
      this.txtLinkURL1.Location = new System.Drawing.Point(304, 376);
      this.txtLinkURL1.Name = "txtLinkURL1";
      this.txtLinkURL1.Size = new System.Drawing.Size(176, 19);
      this.txtLinkURL1.TabIndex = 6;
      this.txtLinkURL1.Text = "";
      // 
      // txtLinkWord2
      // 
      this.txtLinkWord2.Location = new System.Drawing.Point(160, 408);
      this.txtLinkWord2.Name = "txtLinkWord2";
      this.txtLinkWord2.TabIndex = 7;
      this.txtLinkWord2.Text = "";
      // 
      // txtLinkURL2
      // 
      this.txtLinkURL2.Location = new System.Drawing.Point(304, 408);
      this.txtLinkURL2.Name = "txtLinkURL2";
      this.txtLinkURL2.Size = new System.Drawing.Size(176, 19);
      this.txtLinkURL2.TabIndex = 8;
      this.txtLinkURL2.Text = "";
      // 
      // txtLinkWord3
      // 
      this.txtLinkWord3.Location = new System.Drawing.Point(160, 440);
      this.txtLinkWord3.Name = "txtLinkWord3";
      this.txtLinkWord3.TabIndex = 9;
      this.txtLinkWord3.Text = "";
      // 
      // txtLinkURL3
      // 
      this.txtLinkURL3.Location = new System.Drawing.Point(304, 440);
      this.txtLinkURL3.Name = "txtLinkURL3";
      this.txtLinkURL3.Size = new System.Drawing.Size(176, 19);
      this.txtLinkURL3.TabIndex = 10;
      this.txtLinkURL3.Text = "";
      // 
      // txtLinkWord4
      // 
      this.txtLinkWord4.Location = new System.Drawing.Point(160, 472);
      this.txtLinkWord4.Name = "txtLinkWord4";
      this.txtLinkWord4.TabIndex = 11;
      this.txtLinkWord4.Text = "";
      // 
      // txtLinkURL4
      // 
      this.txtLinkURL4.Location = new System.Drawing.Point(304, 472);
      this.txtLinkURL4.Name = "txtLinkURL4";
      this.txtLinkURL4.Size = new System.Drawing.Size(176, 19);
      this.txtLinkURL4.TabIndex = 12;
      this.txtLinkURL4.Text = "";
      // 
      // txtLinkWord5
      // 
      this.txtLinkWord5.Location = new System.Drawing.Point(160, 504);
      this.txtLinkWord5.Name = "txtLinkWord5";
      this.txtLinkWord5.TabIndex = 13;
      this.txtLinkWord5.Text = "";
      // 
      // txtLinkURL5
      // 
      this.txtLinkURL5.Location = new System.Drawing.Point(304, 504);
      this.txtLinkURL5.Name = "txtLinkURL5";
      this.txtLinkURL5.Size = new System.Drawing.Size(176, 19);
      this.txtLinkURL5.TabIndex = 14;
      this.txtLinkURL5.Text = "";
      // 
      // btnSave
      // 
      this.btnSave.Location = new System.Drawing.Point(544, 512);
      this.btnSave.Name = "btnSave";
      this.btnSave.TabIndex = 16;
      this.btnSave.Text = "保存";
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      // 
      // btnClose
      // 
      this.btnClose.Location = new System.Drawing.Point(632, 512);
      this.btnClose.Name = "btnClose";
      this.btnClose.TabIndex = 17;
      this.btnClose.Text = "閉じる";
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // lblArrow
      // 
      this.lblArrow.Location = new System.Drawing.Point(272, 376);
      this.lblArrow.Name = "lblArrow";
      this.lblArrow.Size = new System.Drawing.Size(24, 16);
      this.lblArrow.TabIndex = 44;
      this.lblArrow.Text = "=>";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(272, 408);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(24, 16);
      this.label1.TabIndex = 45;
      this.label1.Text = "=>";
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(272, 440);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(24, 16);
      this.label2.TabIndex = 46;
      this.label2.Text = "=>";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(272, 472);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(24, 16);
      this.label3.TabIndex = 47;
      this.label3.Text = "=>";
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(272, 504);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(24, 16);
      this.label4.TabIndex = 48;
      this.label4.Text = "=>";
      // 
      // lblStatus
      // 
      this.lblStatus.Location = new System.Drawing.Point(536, 440);
      this.lblStatus.Name = "lblStatus";
      this.lblStatus.TabIndex = 19;
      // 
      // cmbYears
      // 
      this.cmbYears.Location = new System.Drawing.Point(520, 16);
      this.cmbYears.Name = "cmbYears";
      this.cmbYears.Size = new System.Drawing.Size(121, 20);
      this.cmbYears.TabIndex = 1;
      this.cmbYears.Text = "comboBox2";
      this.cmbYears.SelectedIndexChanged += new System.EventHandler(this.cmbYears_SelectedIndexChanged);
      // 
      // btnDelete
      // 
      this.btnDelete.Location = new System.Drawing.Point(544, 480);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.TabIndex = 15;
      this.btnDelete.Text = "削除";
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // btnAddImage
      // 
      this.btnAddImage.Location = new System.Drawing.Point(656, 104);
      this.btnAddImage.Name = "btnAddImage";
      this.btnAddImage.TabIndex = 49;
      this.btnAddImage.Text = "画像";
      this.btnAddImage.Click += new System.EventHandler(this.btnAddImage_Click);
      // 
      // treeDates
      // 
      this.treeDates.ImageIndex = -1;
      this.treeDates.Location = new System.Drawing.Point(8, 96);
      this.treeDates.Name = "treeDates";
      this.treeDates.SelectedImageIndex = -1;
      this.treeDates.Size = new System.Drawing.Size(136, 424);
      this.treeDates.TabIndex = 50;
      this.treeDates.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeDates_AfterSelect);
      // 
      // DiaryForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
      this.ClientSize = new System.Drawing.Size(736, 550);
      this.Controls.Add(this.treeDates);
      this.Controls.Add(this.btnAddImage);
      this.Controls.Add(this.btnDelete);
      this.Controls.Add(this.cmbYears);
      this.Controls.Add(this.lblStatus);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lblArrow);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.btnSave);
      this.Controls.Add(this.txtLinkURL5);
      this.Controls.Add(this.txtLinkWord5);
      this.Controls.Add(this.txtLinkURL4);
      this.Controls.Add(this.txtLinkWord4);
      this.Controls.Add(this.txtLinkURL3);
      this.Controls.Add(this.txtLinkWord3);
      this.Controls.Add(this.txtLinkURL2);
      this.Controls.Add(this.txtLinkWord2);
      this.Controls.Add(this.txtLinkURL1);
      this.Controls.Add(this.txtLinkWord1);
      this.Controls.Add(this.txtBody);
      this.Controls.Add(this.txtTitle);
      this.Controls.Add(this.lblLinkURL);
      this.Controls.Add(this.lblLinkWord);
      this.Controls.Add(this.cmbGenre);
      this.Controls.Add(this.lblGenre);
      this.Controls.Add(this.lblTitle);
      this.Controls.Add(this.lblYear);
      this.Controls.Add(this.dtmToday);
      this.Controls.Add(this.lblDate);
      this.Name = "DiaryForm";
      this.Text = "DiaryForm";
      this.Load += new System.EventHandler(this.DiaryForm_Load);
      this.ResumeLayout(false);

    }
    
    /// <summary>
    /// Quotes a string as an XPath literal: single quotes when it has none, otherwise double
    /// quotes, otherwise a concat. For O'Neil it returns "O'Neil" in double quotes; for a'b"c it
    /// returns concat('a',"'",'b"c'). Null is treated as empty and gives ''.
    /// </summary>
    internal static string toXPathLiteral(string value) {
      if (value == null) value = "";
      if (value.IndexOf('\'') < 0) return "'" + value + "'";
      if (value.IndexOf('"') < 0) return "\"" + value + "\"";
      return "concat('" + value.Replace("'", "',\"'\",'") + "')";
    }

		private void DiaryForm_Load(object sender, System.EventArgs e)
		{
			// Finds this author's element; every later step reads from it.
			XmlNode na=xmlAuthors.SelectSingleNode("/AUTHORS/author[name=" + toXPathLiteral(strAuthorName) + "]");

			if(na.SelectNodes("genres/genre") !=null){
				XmlNodeList nGenres = na.SelectNodes("genres/genre");
				// Genre texts fill the combo in document order, with no check for duplicates.
				foreach(XmlNode nGenre in nGenres){
					cmbGenre.Items.Add(nGenre.InnerText);
				}
			}
      if (na.SelectNodes("years/year") != null) {
        XmlNodeList nYears = na.SelectNodes("years/year");
        foreach (XmlNode nYear in nYears) {
          cmbYears.Items.Add(nYear.InnerText);
        }
        cmbYears.Text = currentYear;
      }
      // Runs only after both combos are filled, so the form shows the current year's entries.
      loadDiaryData();
		}
		/// <summary>
		/// Sets the picker to the year, loads or creates that year's diary file, then refreshes the
		/// fields and the date tree.
		/// </summary>
		private void loadDiaryData() {
      // Throws FormatException if currentYear is not numeric, for example when the year combo
      // holds free text.
      System.DateTime firstDateInTheYear = new System.DateTime(int.Parse(this.currentYear), 1, 1);
      // DateTimePicker rejects a MinDate later than MaxDate, so the setting order depends on
      // direction. Moving from a 2023 range to 2024: 2024-01-01 is not before 2023-12-31, so
      // MaxDate becomes 2024-12-31 first and MinDate follows. Moving to 2022 sets MinDate first.
      if (firstDateInTheYear < this.dtmToday.MaxDate) {
        this.dtmToday.MinDate = firstDateInTheYear;
        this.dtmToday.MaxDate = firstDateInTheYear.AddYears(1).AddDays(-1);
      }
      else {
        this.dtmToday.MaxDate = firstDateInTheYear.AddYears(1).AddDays(-1);
        this.dtmToday.MinDate = firstDateInTheYear;
      }
			xmlDiary=new XmlDocument();
      // Name pattern shared by all readers and writers of the diary: path + author + "_diary" +
      // year + ".xml". For author taro and year 2024 this gives taro_diary2024.xml.
      String filename = strDataPath + strAuthorName + "_diary" + currentYear + ".xml";
			try{
				xmlDiary.Load(filename);
			}
			catch(System.IO.FileNotFoundException){
				MessageBox.Show("この年の日記データが見つかりません。\n新たに作成します。","日記データなし");
				XmlDocument doc = new XmlDocument();
				doc.AppendChild( doc.CreateXmlDeclaration("1.0", "UTF-8", null) );
				XmlElement root = doc.CreateElement( "DIARIES" );
				doc.AppendChild( root );
				// Written to disk at once because addDiary reloads the file from disk rather than
				// using xmlDiary.
				doc.Save(filename);
				
				xmlDiary=doc;
				doc = null;

				// Records the new year under the author, creating the years element if absent, and
				// saves authors.xml.
				XmlNode authorNode = xmlAuthors.SelectSingleNode("/AUTHORS/author[name=" + toXPathLiteral(strAuthorName) + "]");
				XmlNode yearsNode;
				if (authorNode.SelectSingleNode("years") == null) {
					yearsNode = xmlAuthors.CreateElement("years");
					authorNode.AppendChild(yearsNode);
				} else {
					yearsNode = authorNode.SelectSingleNode("years");
				}
				XmlNode yearNode = xmlAuthors.CreateElement("year");
        XmlText yearText = xmlAuthors.CreateTextNode(currentYear);
				yearNode.AppendChild(yearText);
				yearsNode.AppendChild(yearNode);
				xmlAuthors.Save(this.strDataPath + "authors.xml");
				// Keeps the combo from listing the year twice, e.g. when authors.xml already named
				// the year but its file was missing.
				if (!cmbYears.Items.Contains(currentYear)) cmbYears.Items.Add(currentYear);
			}
      this.setFromXml(xmlDiary);
      updateTree();
			
		}
		/// <summary>
		/// Clears every field first, so a date with no entry shows a blank form. Lookup is by the
		/// picker's display text, the same string addDiary stores in date, so matching depends on
		/// that format staying unchanged. A missing entry or child element throws
		/// NullReferenceException, and the catch marks the status 未記入; fields filled before the
		/// failing child keep their values.
		/// </summary>
		private void setFromXml(XmlDocument xmlDoc) {
      cmbGenre.Text = "";
			txtTitle.Text="";
			txtBody.Text="";
      txtLinkWord1.Text = "";
      txtLinkWord2.Text = "";
      txtLinkWord3.Text = "";
      txtLinkWord4.Text = "";
      txtLinkWord5.Text = "";
      txtLinkURL1.Text = "";
      txtLinkURL2.Text = "";
      txtLinkURL3.Text = "";
      txtLinkURL4.Text = "";
      txtLinkURL5.Text = "";

      try {
        XmlNode diaryNode = xmlDoc.SelectSingleNode("/DIARIES/diary[date='" + dtmToday.Text + "']");
        cmbGenre.Text = diaryNode.SelectSingleNode("genre").InnerText;
        txtTitle.Text = diaryNode.SelectSingleNode("title").InnerText;
        txtBody.Text = diaryNode.SelectSingleNode("body").InnerText;
        txtLinkWord1.Text = diaryNode.SelectSingleNode("linkWord1").InnerText;
        txtLinkWord2.Text = diaryNode.SelectSingleNode("linkWord2").InnerText;
        txtLinkWord3.Text = diaryNode.SelectSingleNode("linkWord3").InnerText;
        txtLinkWord4.Text = diaryNode.SelectSingleNode("linkWord4").InnerText;
        txtLinkWord5.Text = diaryNode.SelectSingleNode("linkWord5").InnerText;
        txtLinkURL1.Text = diaryNode.SelectSingleNode("linkWordURL1").InnerText;
        txtLinkURL2.Text = diaryNode.SelectSingleNode("linkWordURL2").InnerText;
        txtLinkURL3.Text = diaryNode.SelectSingleNode("linkWordURL3").InnerText;
        txtLinkURL4.Text = diaryNode.SelectSingleNode("linkWordURL4").InnerText;
        txtLinkURL5.Text = diaryNode.SelectSingleNode("linkWordURL5").InnerText;
        lblStatus.Text="記入あり";
      }
      catch {
        lblStatus.Text="未記入";
      }
    }
    
		
		private void btnClose_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		/// <summary>
		/// Title and body must be non-empty; genre and links may be blank. The date's existing
		/// entry chooses between updating in place and appending.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e) {
			if(txtTitle.Text.Length == 0){
				MessageBox.Show("題名を入力してください。");
				txtTitle.Focus();
				return;
			}
			if(txtBody.Text.Length == 0){
				MessageBox.Show("本文を入力してください。");
				txtBody.Focus();
				return;
			}
      if (xmlDiary.SelectSingleNode("/DIARIES/diary[date='" + dtmToday.Text + "']") != null) {
        updateDiary();
      } else {
        addDiary();
      }
      lblStatus.Text = "記入済み";

      //新ジャンルがあったら、リスト加入
      XmlElement authorNode = (XmlElement)xmlAuthors.SelectSingleNode("/AUTHORS/author[name=" + toXPathLiteral(strAuthorName) + "]");
      //ジャンルノードを準備
      XmlNode genresNode;
      if (authorNode.SelectSingleNode("genres") == null) {
        genresNode = xmlAuthors.CreateElement("genres");
        authorNode.AppendChild(genresNode);
      } else {
        genresNode = authorNode.SelectSingleNode("genres");
      }
      //ジャンルノードを調べる
      if (authorNode.SelectNodes("genres[genre=" + toXPathLiteral(cmbGenre.Text) + "]").Count == 0) {
        XmlNode genreNode = xmlAuthors.CreateElement("genre");
        XmlText genreText = xmlAuthors.CreateTextNode(cmbGenre.Text);
        genreNode.AppendChild(genreText);
        genresNode.AppendChild(genreNode);
        //保存
        xmlAuthors.Save(strDataPath+"authors.xml");
      }
      // Rebuilds the tree so a newly added date appears.
      updateTree();
		}
		
    /// <summary>
    /// Fills the tree with one node per diary date text, in document order, which is the order
    /// entries were appended rather than date order.
    /// </summary>
    private void updateTree(){
      //Years の年の日付ノードを TreeView にアップデート
      XmlNodeList nodeList = this.xmlDiary.SelectNodes("DIARIES/diary/date");
      if (nodeList != null) {
        // The selection is let go first: Mono selects each following node while it clears them.
        treeDates.SelectedNode = null;
        treeDates.Nodes.Clear();
        foreach (XmlNode node in nodeList) {
          TreeNode treeNode = new TreeNode();
          treeNode.Text = node.InnerText;
          treeDates.Nodes.Add(treeNode);
        }
      }
    }
    /// <summary>
    /// Rereads the current year's file from disk; throws if the file does not exist.
    /// </summary>
    private XmlDocument loadDiary() {
      XmlDocument doc=new XmlDocument();
      string filename =this.strDataPath+strAuthorName+"_diary"+this.currentYear+".xml";
      doc.Load(filename);
      return doc;
    }
    /// <summary>
    /// Called only when the date already has an entry; overwrites each child's text and saves. A
    /// missing child element throws NullReferenceException.
    /// </summary>
    private void updateDiary(){
      XmlElement diaryNode = (XmlElement)this.xmlDiary.SelectSingleNode("/DIARIES/diary[date='"+this.dtmToday.Text+"']");
      diaryNode.SelectSingleNode("genre").InnerText = cmbGenre.Text;
      diaryNode.SelectSingleNode("title").InnerText = txtTitle.Text;
      diaryNode.SelectSingleNode("body").InnerText = txtBody.Text;
      diaryNode.SelectSingleNode("linkWord1").InnerText = txtLinkWord1.Text;
      diaryNode.SelectSingleNode("linkWord2").InnerText = txtLinkWord2.Text;
      diaryNode.SelectSingleNode("linkWord3").InnerText = txtLinkWord3.Text;
      diaryNode.SelectSingleNode("linkWord4").InnerText = txtLinkWord4.Text;
      diaryNode.SelectSingleNode("linkWord5").InnerText = txtLinkWord5.Text;
      diaryNode.SelectSingleNode("linkWordURL1").InnerText = txtLinkURL1.Text;
      diaryNode.SelectSingleNode("linkWordURL2").InnerText = txtLinkURL2.Text;
      diaryNode.SelectSingleNode("linkWordURL3").InnerText = txtLinkURL3.Text;
      diaryNode.SelectSingleNode("linkWordURL4").InnerText = txtLinkURL4.Text;
      diaryNode.SelectSingleNode("linkWordURL5").InnerText = txtLinkURL5.Text;
      xmlDiary.Save(this.strDataPath+strAuthorName+"_diary"+this.currentYear+".xml");
    }
    /// <summary>
    /// Builds a new entry in a freshly loaded copy of the file, saves it, and makes that copy the
    /// new xmlDiary.
    /// </summary>
    private void addDiary(){
      XmlDocument xDoc = loadDiary();
      XmlElement root = xDoc.DocumentElement;
      XmlElement element1 = xDoc.CreateElement("diary");
      XmlAttribute yearAttr=xDoc.CreateAttribute("year");
      yearAttr.Value=this.currentYear;
      XmlAttribute monthAttr= xDoc.CreateAttribute("month");
      // Month and day are two-digit strings from parsing the picker text; 5 March gives month 03
      // and day 05.
      monthAttr.Value=DateTime.Parse(this.dtmToday.Text).ToString("MM");
      XmlAttribute dayAttr=xDoc.CreateAttribute("day");
      dayAttr.Value=DateTime.Parse(this.dtmToday.Text).ToString("dd");

      element1.Attributes.Append(yearAttr);
      element1.Attributes.Append(monthAttr);
      element1.Attributes.Append(dayAttr);
      
      // Children are added in a fixed order, but setFromXml reads them by name, so the order does
      // not affect loading.
      root.AppendChild( element1 );
      XmlElement element2 = xDoc.CreateElement("date");
      XmlElement element3 = xDoc.CreateElement("genre");							
      XmlElement element4 = xDoc.CreateElement("title");							
      XmlElement element5 = xDoc.CreateElement("body");							
      XmlElement element6 = xDoc.CreateElement("linkWord1");							
      XmlElement element7 = xDoc.CreateElement("linkWord2");							
      XmlElement element8 = xDoc.CreateElement("linkWord3");							
      XmlElement element9 = xDoc.CreateElement("linkWord4");							
      XmlElement element10 = xDoc.CreateElement("linkWord5");							
      XmlElement element11 = xDoc.CreateElement("linkWordURL1");							
      XmlElement element12 = xDoc.CreateElement("linkWordURL2");							
      XmlElement element13 = xDoc.CreateElement("linkWordURL3");							
      XmlElement element14 = xDoc.CreateElement("linkWordURL4");							
      XmlElement element15 = xDoc.CreateElement("linkWordURL5");							
			
      element1.AppendChild( element2 );
      element1.AppendChild( element3 );
      element1.AppendChild( element4 );
      element1.AppendChild( element5 );
      element1.AppendChild( element6 );
      element1.AppendChild( element7 );
      element1.AppendChild( element8 );
      element1.AppendChild( element9 );
      element1.AppendChild( element10 );
      element1.AppendChild( element11 );
      element1.AppendChild( element12 );
      element1.AppendChild( element13 );
      element1.AppendChild( element14 );
      element1.AppendChild( element15 );
      
      // Empty fields still get text nodes, so all fifteen child elements exist and setFromXml can
      // read the entry back without throwing.
      XmlText elemText2 = xDoc.CreateTextNode(dtmToday.Text);
      XmlText elemText3 = xDoc.CreateTextNode(cmbGenre.Text);
      XmlText elemText4 = xDoc.CreateTextNode(txtTitle.Text);
      XmlText elemText5 = xDoc.CreateTextNode(txtBody.Text);
      XmlText elemText6 = xDoc.CreateTextNode(txtLinkWord1.Text);
      XmlText elemText7 = xDoc.CreateTextNode(txtLinkWord2.Text);
      XmlText elemText8 = xDoc.CreateTextNode(txtLinkWord3.Text);
      XmlText elemText9 = xDoc.CreateTextNode(txtLinkWord4.Text);
      XmlText elemText10 = xDoc.CreateTextNode(txtLinkWord5.Text);
      XmlText elemText11 = xDoc.CreateTextNode(txtLinkURL1.Text);
      XmlText elemText12 = xDoc.CreateTextNode(txtLinkURL2.Text);
      XmlText elemText13 = xDoc.CreateTextNode(txtLinkURL3.Text);
      XmlText elemText14 = xDoc.CreateTextNode(txtLinkURL4.Text);
      XmlText elemText15 = xDoc.CreateTextNode(txtLinkURL5.Text);

      element2.AppendChild( elemText2 );
      element3.AppendChild( elemText3 );
      element4.AppendChild( elemText4 );
      element5.AppendChild( elemText5 );
      element6.AppendChild( elemText6 );
      element7.AppendChild( elemText7 );
      element8.AppendChild( elemText8 );
      element9.AppendChild( elemText9 );
      element10.AppendChild( elemText10 );
      element11.AppendChild( elemText11 );
      element12.AppendChild( elemText12 );
      element13.AppendChild( elemText13 );
      element14.AppendChild( elemText14 );
      element15.AppendChild( elemText15 );
      

      xDoc.Save(this.strDataPath+strAuthorName+"_diary"+this.currentYear+".xml");
      xmlDiary=xDoc;
    }

    /// <summary>
    /// Refills the fields for the new date from memory; unsaved edits to the previous date are
    /// dropped without a prompt.
    /// </summary>
    private void dtmToday_ValueChanged(object sender, System.EventArgs e) {
      setFromXml(xmlDiary);
    }

    /// <summary>
    /// Takes the combo's text as the new year and reloads the picker range, diary file, fields and
    /// tree.
    /// </summary>
    private void cmbYears_SelectedIndexChanged(object sender, System.EventArgs e) {
      currentYear=cmbYears.Text;
      loadDiaryData();
    }

    /// <summary>
    /// Acts only after OK and only if the date has an entry. It saves the file, then setFromXml
    /// finds nothing and shows 未記入, and the tree is rebuilt. Any exception is reported with its
    /// full text.
    /// </summary>
    private void btnDelete_Click(object sender, System.EventArgs e) {
      if (MessageBox.Show("この日の日記を削除しますか？", "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK) {
        try{
          XmlNode deleteNode = xmlDiary.SelectSingleNode("/DIARIES/diary[date='" + dtmToday.Text + "']");
          if (deleteNode!=null){
            deleteNode.ParentNode.RemoveChild(deleteNode);
            xmlDiary.Save(strDataPath + strAuthorName + "_diary" + this.currentYear + ".xml");
            setFromXml(this.xmlDiary);
            updateTree();
          }
        }catch(Exception exc){
          MessageBox.Show("削除できませんでした。"+exc.ToString());
        }
      }
    }

    private void btnAddImage_Click(object sender, System.EventArgs e) {
      AddImageForm frm = new AddImageForm();
      // Forms shown with ShowDialog are not disposed when closed, so it is disposed explicitly.
      frm.ShowDialog(this);
      frm.Dispose();
    }

    /// <summary>
    /// Tree node text is a stored picker date string; setting Value fires ValueChanged, which loads
    /// that entry into the fields.
    /// </summary>
    private void treeDates_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
      string strSelectedDate = treeDates.SelectedNode.Text;
      this.dtmToday.Value = DateTime.Parse(strSelectedDate);
    }
	}

}
