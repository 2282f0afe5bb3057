/*
 * Drives each main-window job the way a user would, using the Ui helpers. A test first prepares a
 * data folder with StartWith or Site. It then calls a private click handler inside Run, and Run's
 * answers handle each modal window in the order it opens. Run returns what each window showed, and
 * the test compares that sequence before checking the XML files written and the state of the
 * controls. Each test gets a fresh temporary folder from Ui's constructor, so only the static year
 * string is shared between tests.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using EasyDiary00;
using Xunit;

/// <summary>One test a job, run from the main window as a user runs it.</summary>
public class JobTests : Ui
{
	/// <summary>
	/// Four-digit year text, used in diary file names and in expected year values.
	/// </summary>
	static readonly string ThisYear = DateTime.Today.ToString("yyyy");

	/// <summary>
	/// SelectSingleNode returns null when nothing matches, so a missing element fails the test here
	/// with a NullReferenceException.
	/// </summary>
	static string Text(XmlDocument doc, string xpath)
	{
		return doc.SelectSingleNode(xpath).InnerText;
	}

	[Fact]
	public void FirstStartSetsUpTheProgram()
	{
		// No StartWith here, so no init.xml exists in the current folder, and showing the window
		// takes the first-start path.
		Main = new MainForm();
		string defaultFolder = null;
		// The answers are, in order: Ok for the load message, the ConfigMyselfForm answer, and Ok
		// for the message that Apply raises. The default folder is read before anything is typed.
		var seen = Run(() => Main.Show(), Ok, f => {
			defaultFolder = Get<TextBox>(f, "txtDataFolder").Text;
			Type(f, "txtDataFolder", Data);
			Click(f, "btnApply_Click");
		}, Ok);

		// Ui's constructor creates Folder but not Data, which is why Apply reports a missing
		// folder and creates it.
		Assert.Equal(new[] { "初めてのご利用ですね。初期設定をします。", "ConfigMyselfForm", "データフォルダがありません。\n作成します。" }, seen);
		Assert.Equal("Data\\", defaultFolder);
		XmlDocument init = Xml("init.xml");
		Assert.Equal(Data, Text(init, "/ROOT/dataFolder"));
		Assert.Equal("gray", Text(init, "/ROOT/backColor"));
		Assert.Equal("white", Text(init, "/ROOT/foreColor"));
		// authors.xml is created with an empty AUTHORS root.
		Assert.Equal(0, Xml(Data + "authors.xml").SelectSingleNode("/AUTHORS").ChildNodes.Count);
		// The colour names written to init.xml are applied to the main window at once.
		Assert.Equal(Color.Gray, Main.BackColor);
		Assert.Equal(Color.White, Main.ForeColor);
	}

	[Fact]
	public void ToolSettingsChangeTheColours()
	{
		// There is one answer only, because keeping the data folder unchanged raises no
		// confirmation message.
		StartWith("taro");
		string loaded = null;
		Run(() => Click(Main, "btnConfigMyself_Click"), f => {
			// The two values are read before editing, to prove the form was filled from init.xml.
			loaded = Get<TextBox>(f, "txtDataFolder").Text + "|" + Get<TextBox>(f, "txtBackColor").Text;
			Type(f, "txtBackColor", "navy");
			Type(f, "txtForeColor", "yellow");
			Click(f, "btnApply_Click");
		});

		Assert.Equal(Data + "|gray", loaded);
		XmlDocument init = Xml("init.xml");
		Assert.Equal("navy", Text(init, "/ROOT/backColor"));
		Assert.Equal("yellow", Text(init, "/ROOT/foreColor"));
		// dataFolder was not retyped, so it is written back unchanged.
		Assert.Equal(Data, Text(init, "/ROOT/dataFolder"));
		Assert.Equal(Color.Navy, Main.BackColor);
		Assert.Equal(Color.Yellow, Main.ForeColor);
	}

	[Fact]
	public void AddAuthor()
	{
		StartWith("hanako");
		Run(() => Click(Main, "btnAddAuthor_Click"), f => {
			Type(f, "txtName", "taro2");
			Click(f, "btnAdd_Click");
		});

		Assert.NotNull(Xml(Data + "authors.xml").SelectSingleNode("/AUTHORS/author[name='taro2']"));
		// The new name is appended after the existing one.
		Assert.Equal(new object[] { "hanako", "taro2" }, Items());
	}

	[Fact]
	public void DeleteAuthor()
	{
		StartWith("taro", "hanako");
		// hanako_config.xml is the control file: it must survive the deletion of taro.
		foreach (string file in new[] { "taro_diary2025.xml", "taro_config.xml", "taro_links.xml", "hanako_config.xml" })
			File.WriteAllText(Data + file, "<X/>");
		Select("taro");
		// Ok confirms the deletion prompt.
		var seen = Run(() => Click(Main, "btnDeleteAuthor_Click"), Ok);

		Assert.Equal(new[] { "削除されたデータは復旧できません。\n本当に削除しますか？" }, seen);
		// Files() is sorted ordinally; only authors.xml and hanako's file remain, so all three
		// taro_ files were removed.
		Assert.Equal(new[] { "authors.xml", "hanako_config.xml" }, Files());
		Assert.Null(Xml(Data + "authors.xml").SelectSingleNode("/AUTHORS/author[name='taro']"));
		Assert.Equal(new object[] { "hanako" }, Items());
	}

	[Fact]
	public void WriteTheDiary()
	{
		StartWith("taro");
		Select("taro");
		string status = null, tree = null;
		// Ok answers the message that this year's diary file is missing, then the DiaryForm answer
		// runs.
		var seen = Run(() => Click(Main, "btnWriteDiary_Click1"), Ok, f => {
			// A date in this year, so the entry goes into taro_diary plus this year's file.
			Get<DateTimePicker>(f, "dtmToday").Value = new DateTime(int.Parse(ThisYear), 3, 5);
			Type(f, "txtTitle", "Spring");
			Type(f, "cmbGenre", "walk");
			Type(f, "txtBody", "A walk in the park.");
			for (int i = 1; i <= 5; i++)
			{
				Type(f, "txtLinkWord" + i, "w" + i);
				Type(f, "txtLinkURL" + i, "http://u" + i + ".example/");
			}
			// All five link pairs are filled; the assertions check the fifth pair.
			Click(f, "btnSave_Click");
			status = Get<Label>(f, "lblStatus").Text;
			tree = Get<TreeView>(f, "treeDates").Nodes[0].Text;
			// Closing ends the modal DiaryForm, so the click handler returns and Run can finish.
			f.Close();
		});

		Assert.Equal(new[] { "この年の日記データが見つかりません。\n新たに作成します。", "DiaryForm" }, seen);
		Assert.Equal("記入済み", status);
		XmlDocument diary = Xml(Data + "taro_diary" + ThisYear + ".xml");
		XmlNode entry = diary.SelectSingleNode("/DIARIES/diary");
		// The month and day attributes are zero-padded, for example 3 and 5 become 03 and 05.
		Assert.Equal(ThisYear + "|03|05", entry.Attributes["year"].Value + "|" + entry.Attributes["month"].Value + "|" + entry.Attributes["day"].Value);
		// The date element holds the same text as the tree node, and that text parses back to
		// March 5.
		Assert.Equal(tree, Text(diary, "/DIARIES/diary/date"));
		Assert.Equal(new DateTime(int.Parse(ThisYear), 3, 5), DateTime.Parse(tree));
		Assert.Equal("walk|Spring|A walk in the park.|w5|http://u5.example/", string.Join("|",
			Text(diary, "//genre"), Text(diary, "//title"), Text(diary, "//body"), Text(diary, "//linkWord5"), Text(diary, "//linkWordURL5")));
		XmlDocument authors = Xml(Data + "authors.xml");
		// Saving also records the year and the genre under the author in authors.xml.
		Assert.Equal(ThisYear, Text(authors, "/AUTHORS/author[name='taro']/years/year"));
		Assert.Equal("walk", Text(authors, "/AUTHORS/author[name='taro']/genres/genre"));
	}

	[Fact]
	public void WebSettings()
	{
		StartWith("taro");
		Select("taro");
		// Two Ok answers handle the two missing-file messages (config, then links) before the
		// WebConfigForm answer runs.
		var seen = Run(() => Click(Main, "btnConfigHTML_Click"), Ok, Ok, f => {
			Type(f, "txtHTMLFolder", Folder + "/site");
			Type(f, "txtTitle", "My Diary");
			Type(f, "txtTopURL", "http://diary.example");
			Type(f, "txtEMail", "taro@diary.example");
			// The outer-style radio button is saved as styleSource CSS.
			Get<RadioButton>(f, "rdbOuterStyle").Checked = true;
			Type(f, "txtCSSPath", "/themes/blue.css");
			Type(f, "txtBackColor", "#000080");
			Type(f, "txtForeColor", "white");
			Type(f, "txtLinkColor", "yellow");
			Type(f, "txtVisitedLinkColor", "silver");
			Type(f, "txtMetaDescription", "about taro");
			Type(f, "txtMetaKeyWords", "taro,diary");
			// The link row goes straight into the bound DataSet, first the text and then the URL.
			Get<DataSet>(f, "dataSet1").Tables["Links"].Rows.Add("Friend", "http://friend.example/");
			Click(f, "btnSave_Click");
		});

		Assert.Equal(new[] { "設定ファイルがありません。\n新たに作成します。", "リンクの設定ファイルがありません。\n新たに作成します。", "WebConfigForm" }, seen);
		XmlDocument config = Xml(Data + "taro_config.xml");
		string values = "";
		foreach (string key in new[] { "saveFolder", "title", "topURL", "email", "styleSource", "CSSPath", "backColor", "foreColor", "linkColor", "visitedLinkColor", "metaDescription", "metaKeyWords" })
			values += Text(config, "/CONFIG/" + key) + "|";
		Assert.Equal(Folder + "/site|My Diary|http://diary.example|taro@diary.example|CSS|/themes/blue.css|#000080|white|yellow|silver|about taro|taro,diary|", values);
		XmlDocument links = Xml(Data + "taro_links.xml");
		// The links file is a DataSet dump, so its root is NewDataSet.
		Assert.Equal("http://friend.example/", Text(links, "/NewDataSet/Links[表示する文字='Friend']/リンク先のURL"));
	}

	[Fact]
	public void GenerateTheWebsite()
	{
		// Site writes taro's diaries, config and links, opens the main window and selects taro.
		Site site = new Site(this);
		var seen = Run(() => Click(Main, "btnGenerateHTML_Click"), Ok);

		Assert.Equal(new[] { "生成しました。" }, seen);
		// Every file in the output folder is counted, and the total must equal Site.Pages.
		Assert.Equal(site.Pages, Directory.GetFiles(site.Out).Length);
		string month = File.ReadAllText(site.Out + "/diary_" + site.LastYear + "11.html");
		// November holds entries on days 03 and 15; day 15's anchor comes first.
		Assert.True(month.IndexOf("<a name=\"15\">") < month.IndexOf("<a name=\"03\">"), "newest day first");
		// The word lake in the body is wrapped in a link to its URL.
		Assert.Contains("See the <a href='http://lake.example/'>lake</a>.", month);
		Assert.Contains("<td><a href=\"#03\">3</a></td>", month);
		string genre = File.ReadAllText(site.Out + "/diary_genre002.html");
		// authors.xml lists empty between walk and Mom's food, yet Mom's food is genre page 002.
		Assert.Contains("> カテゴリー別 > Mom's food", genre);
		Assert.Equal(2, Count(genre, "<div class=\"diary\">"));

		string index = File.ReadAllText(site.Out + "/index.html");
		Assert.Contains("<a href=\"#" + site.Day + "\">" + int.Parse(site.Day) + "</a>", index);
		// The archive list runs newest first, with last November directly before last February.
		Assert.Contains("<li><a href=\"diary_" + site.LastYear + "11.html\">" + site.LastYear + "11</a></li>\n<li><a href=\"diary_" + site.LastYear + "02.html\">", index);
		Assert.DoesNotContain("diary_" + site.ThisMonth + ".html", index);
		// Counts are three-digit: walk has 4 entries (this month's 05 and 20, last February's 01
		// and 10), and Mom's food has 2.
		Assert.Contains("<a href=\"diary_genre001.html\">walk(004)</a>", index);
		Assert.Contains("<a href=\"diary_genre002.html\">Mom's food(002)</a>", index);
		Assert.Contains("<li><a href=\"http://friend.example/\">Friend</a></li>", index);
		Assert.Contains("<a href='http://diary.example/index.rdf'>", index);
		Assert.Contains("<a href=mailto:taro@diary.example>", index);

		XmlDocument rdf = Xml(site.Out + "/index.rdf");
		var ns = new XmlNamespaceManager(rdf.NameTable);
		ns.AddNamespace("r", "http://purl.org/rss/1.0/");
		XmlNodeList items = rdf.SelectNodes("//r:item/r:link", ns);
		// Six entries exist, but the feed holds five items.
		Assert.Equal(5, items.Count);
		// The first item is the newest entry, this month's day 20.
		Assert.Equal("http://diary.example/diary_" + site.ThisMonth + ".html#" + site.Day, items[0].InnerText);
		// Day 20's 60-character body is cut to 50 characters plus an ellipsis.
		Assert.Equal(new string('x', 50) + "...", rdf.SelectSingleNode("//r:item/r:description", ns).InnerText);
		// Site stores this body already entity-escaped; InnerText decodes the feed text back to
		// plain characters.
		Assert.Equal("fish & chips <3", rdf.SelectNodes("//r:item/r:description", ns)[1].InnerText);
		// With styleSource XML, mystyle.css is built from the config's backColor.
		Assert.Contains("BACKGROUND-COLOR: navy;", File.ReadAllText(site.Out + "/mystyle.css"));
	}

	[Fact]
	public void AddAnImage()
	{
		string photo = Folder + "/photo.png";
		// The source image is 200 by 100 pixels.
		using (var bmp = new Bitmap(200, 100)) bmp.Save(photo, ImageFormat.Png);

		AddImageForm.SaveImage(photo, 100);

		using (var copy = Image.FromFile(Folder + "/photo.jpg_bk"))
		{
			Assert.Equal(ImageFormat.Jpeg.Guid, copy.RawFormat.Guid);
			// The copy is a JPEG written beside the photo with _bk appended to a .jpg name, scaled
			// to a tenth of each side with the aspect ratio kept.
			Assert.Equal(new Size(20, 10), copy.Size);
		}
	}
}
