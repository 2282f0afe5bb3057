/*
 * Covers the refusals, confirmations and branches behind the jobs, driven the same way as JobTests
 * through Run and the reflection helpers. Where a test passes no answer for a message box, Run
 * closes that box, and the texts seen are still recorded in order. Entry dates are written as the
 * date picker shows them, because the diary tree matches entries by that text. The calendar test
 * calls CalendarGenerator directly, without any window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using EasyDiary00;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Ui
{
	/// <summary>
	/// An int year, unlike JobTests' string, so that dates can be built from it.
	/// </summary>
	static readonly int ThisYear = DateTime.Today.Year;

	/// <summary>The date as DiaryForm's date picker shows it, which is how entries are found.</summary>
	static string DateText(DateTime date)
	{
		using (var picker = new DateTimePicker { Value = date })
		{
			// The control is created before Text is read, so the result is the culture-formatted
			// text the picker itself shows.
			picker.CreateControl();
			return picker.Text;
		}
	}

	[Fact]
	public void ToolSettingsKeepWhatTheUserCancels()
	{
		StartWith("taro");
		Directory.CreateDirectory(Folder + "/Other");
		// Changing the data folder raises a confirmation, and Cancel answers it.
		var seen = Run(() => Click(Main, "btnConfigMyself_Click"), f => {
			Type(f, "txtDataFolder", Folder + "/Other/");
			Type(f, "txtBackColor", "red");
			Click(f, "btnApply_Click");
		}, Cancel);
		Assert.Equal(new[] { "ConfigMyselfForm", "データフォルダを変更すると今までのデータは参照できません。\n変更しますか？" }, seen);
		// Cancelling keeps all of init.xml, including the back colour typed in the same form.
		Assert.Equal(Data, Xml("init.xml").SelectSingleNode("/ROOT/dataFolder").InnerText);
		Assert.Equal("gray", Xml("init.xml").SelectSingleNode("/ROOT/backColor").InnerText);

		Color colour = Color.Empty;
		string text = null;
		seen = Run(() => Click(Main, "btnConfigMyself_Click"), f => {
			// This opens DialogForm; no answer is left, so Run closes it without a choice being
			// made.
			Click(f, "btnBackColor_Click");
			colour = f.BackColor;
			text = Get<TextBox>(f, "txtBackColor").Text;
		});
		Assert.Equal(new[] { "ConfigMyselfForm", "DialogForm" }, seen);
		Assert.Equal(Color.Gray, colour);
		// The text is compared in lower case, so the test does not depend on letter case.
		Assert.Equal("gray", text.ToLowerInvariant());
	}

	[Fact]
	public void AddAuthorRefusesOtherThanLettersAndDigitsAndATakenName()
	{
		StartWith("taro");
		var seen = Run(() => Click(Main, "btnAddAuthor_Click"), f => {
			// The space makes the first name invalid; the second name already exists.
			Type(f, "txtName", "ta ro");
			Click(f, "btnAdd_Click");
			Type(f, "txtName", "taro");
			Click(f, "btnAdd_Click");
		});
		Assert.Equal(new[] { "AuthorForm", "名前はローマ字のみです。", "その名前はすでに使われています。" }, seen);
		// Neither attempt added an author.
		Assert.Equal(1, Xml(Data + "authors.xml").SelectNodes("/AUTHORS/author").Count);
	}

	[Fact]
	public void DeleteAuthorTakesOnlyThatAuthorsOwnFiles()
	{
		// The three names are prefixes of one another, to test file matching by name.
		StartWith("Ann", "Anna", "a");
		foreach (string file in new[] { "Ann_diary2026.xml", "Anna_diary2026.xml", "Anna_config.xml", "Ann_notes.txt" })
			File.WriteAllText(Data + file, "<X/>");
		// With no author selected, a message box is shown and nothing is deleted.
		Assert.Equal(new[] { "作者を選んでください。" }, Run(() => Click(Main, "btnDeleteAuthor_Click")));

		Select("Ann");
		Run(() => Click(Main, "btnDeleteAuthor_Click"), Ok);
		Select("a");
		Run(() => Click(Main, "btnDeleteAuthor_Click"), Ok);

		// Only Ann_diary2026.xml went with Ann; Anna's files survive although they begin with Ann
		// and a, and so do authors.xml and Ann_notes.txt.
		Assert.Equal(new[] { "Ann_notes.txt", "Anna_config.xml", "Anna_diary2026.xml", "authors.xml" }, Files());
		Assert.Equal(new object[] { "Anna" }, Items());
	}

	[Fact]
	public void DiaryKeepsOneEntryADateRefusesEmptyFieldsAndDeletes()
	{
		StartWith("taro");
		Select("taro");
		var counts = new List<int>();
		string file = Data + "taro_diary" + ThisYear + ".xml";
		// The trailing three Ok answers handle the empty-title message, the empty-body message and
		// the delete confirmation raised inside the form answer.
		var seen = Run(() => Click(Main, "btnWriteDiary_Click1"), Ok, f => {
			Get<DateTimePicker>(f, "dtmToday").Value = new DateTime(ThisYear, 3, 5);
			Type(f, "txtTitle", "");
			Click(f, "btnSave_Click");
			Type(f, "txtTitle", "first");
			Type(f, "txtBody", "");
			Click(f, "btnSave_Click");
			// Both refused saves wrote nothing, so the count is 0.
			counts.Add(Xml(file).SelectNodes("//diary").Count);
			Type(f, "txtBody", "body");
			Click(f, "btnSave_Click");
			Type(f, "txtTitle", "second");
			// Saving again on the same date replaces the entry, so the count stays 1 with title
			// second.
			Click(f, "btnSave_Click");
			counts.Add(Xml(file).SelectNodes("//diary").Count);
			counts.Add(Xml(file).SelectNodes("//diary[title='second']").Count);
			Click(f, "btnDelete_Click");
			counts.Add(Xml(file).SelectNodes("//diary").Count);
			counts.Add(Get<TreeView>(f, "treeDates").Nodes.Count);
		}, Ok, Ok, Ok);
		Assert.Equal(new[] { "この年の日記データが見つかりません。\n新たに作成します。", "DiaryForm", "題名を入力してください。",
			"本文を入力してください。", "この日の日記を削除しますか？" }, seen);
		// Trace of counts: 0 after the refusals, 1 after the first save, 1 with title second, then
		// 0 entries and 0 tree nodes after deletion.
		Assert.Equal(new[] { 0, 1, 1, 0, 0 }, counts);
	}

	[Fact]
	public void DiaryTreeLoadsEntriesAndStaysOnTheNewDayAndYear()
	{
		var site = new Site(this);
		string last = site.LastYear;
		string thisDate = DateText(new DateTime(ThisYear, 1, 2)), lastDate = DateText(new DateTime(ThisYear - 1, 7, 14));
		// Site's dates are replaced with picker text: two entries this year on January 2 and 3,
		// and one last year on July 14.
		site.Diary(ThisYear.ToString(), Site.Entry(ThisYear.ToString(), "01", "02", "walk", "a").Replace(ThisYear + "/01/02", thisDate),
			Site.Entry(ThisYear.ToString(), "01", "03", "walk", "b").Replace(ThisYear + "/01/03", DateText(new DateTime(ThisYear, 1, 3))));
		site.Diary(last, Site.Entry(last, "07", "14", "walk", "c").Replace(last + "/07/14", lastDate));
		var loaded = new List<string>();
		var seen = Run(() => Click(Main, "btnWriteDiary_Click1"), f => {
			TreeView tree = Get<TreeView>(f, "treeDates");
			DateTimePicker picker = Get<DateTimePicker>(f, "dtmToday");
			// Selecting the first node loads January 2, whose title Site.Entry builds as t0102.
			tree.SelectedNode = tree.Nodes[0];
			loaded.Add(tree.Nodes[0].Text + "|" + Get<TextBox>(f, "txtTitle").Text);
			// A new day saved after a tree pick: the window stays on it.
			picker.Value = new DateTime(ThisYear, 3, 5);
			Type(f, "txtTitle", "new");
			Type(f, "txtBody", "text");
			Click(f, "btnSave_Click");
			// The tree gains March 5, giving three nodes, and the picker and title stay on the new
			// entry.
			loaded.Add(tree.Nodes.Count + "|" + picker.Value.ToString("MMdd") + "|" + Get<TextBox>(f, "txtTitle").Text);
			// Another year after a tree pick: its dates, with no date of the old year left behind.
			tree.SelectedNode = tree.Nodes[0];
			// Switching to last year rebuilds the tree with that year's single date only.
			Get<ComboBox>(f, "cmbYears").SelectedItem = last;
			tree.SelectedNode = tree.Nodes[0];
			loaded.Add(tree.Nodes.Count + "|" + tree.Nodes[0].Text + "|" + Get<TextBox>(f, "txtTitle").Text);
		});
		Assert.Equal(new[] { "DiaryForm" }, seen);
		Assert.Equal(new[] { thisDate + "|t0102", "3|0305|new", "1|" + lastDate + "|t0714" }, loaded);
	}

	[Fact]
	public void ImageButtonOpensTheImageDialogOverTheDiary()
	{
		StartWith("taro");
		Select("taro");
		string owner = null;
		var seen = Run(() => Click(Main, "btnWriteDiary_Click1"), Ok,
			f => Get<Button>(f, "btnAddImage").PerformClick(),
			g => owner = g.Owner.GetType().Name);
		Assert.Equal(new[] { "この年の日記データが見つかりません。\n新たに作成します。", "DiaryForm", "AddImageForm" }, seen);
		Assert.Equal("DiaryForm", owner);
	}

	[Fact]
	public void WebSettingsRefuseNoOutputFolderAndNoTopURL()
	{
		StartWith("taro");
		Select("taro");
		bool open = false;
		var seen = Run(() => Click(Main, "btnConfigHTML_Click"), Ok, Ok, f => {
			// The first save has no output folder; the second has a folder but no top URL.
			Click(f, "btnSave_Click");
			Type(f, "txtHTMLFolder", Folder);
			Click(f, "btnSave_Click");
			open = f.Visible;
		});
		Assert.Equal(new[] { "設定ファイルがありません。\n新たに作成します。", "リンクの設定ファイルがありません。\n新たに作成します。", "WebConfigForm",
			"ファイルの出力先を入力してください。", "トップページのURLを入力してください。" }, seen);
		Assert.True(open);
		// Opening the form created the config with an empty saveFolder and a links file with no
		// NewDataSet element, and the refused saves changed neither.
		Assert.Equal("", Xml(Data + "taro_config.xml").SelectSingleNode("/CONFIG/saveFolder").InnerText);
		Assert.Null(Xml(Data + "taro_links.xml").SelectSingleNode("/NewDataSet"));
	}

	[Fact]
	public void EachLinkWordLinksToItsOwnURL()
	{
		var site = new Site(this);
		var links = new List<string>();
		for (int i = 1; i <= 5; i++) links.AddRange(new[] { "w" + i, "http://u" + i + ".example/" });
		// This replaces this year's file with one day-20 entry whose body holds all five link
		// words.
		site.Diary(site.ThisYear, Site.Entry(site.ThisYear, site.ThisMonth.Substring(4), "20", "walk", "w1 w2 w3 w4 w5", links.ToArray()));
		Run(() => Click(Main, "btnGenerateHTML_Click"), Ok);

		string page = File.ReadAllText(site.Out + "/diary_" + site.ThisMonth + ".html");
		for (int i = 1; i <= 5; i++)
			Assert.Contains("<a href='http://u" + i + ".example/'>w" + i + "</a>", page);
	}

	[Fact]
	public void WebsiteCopiesTheChosenStylesheetAndNeedsTheOutputFolder()
	{
		File.WriteAllText(Folder + "/theme.css", "BODY { COLOR: red }");
		var site = new Site(this, "CSS", Folder + "/theme.css");
		Run(() => Click(Main, "btnGenerateHTML_Click"), Ok);
		// With styleSource CSS, the chosen file is copied as mystyle.css, byte for byte.
		Assert.Equal("BODY { COLOR: red }", File.ReadAllText(site.Out + "/mystyle.css"));

		Directory.Delete(site.Out, true);
		// Without an Ok answer, the error box is closed by Run, and the folder is not recreated.
		var seen = Run(() => Click(Main, "btnGenerateHTML_Click"));
		Assert.Equal(new[] { "生成先のフォルダが見つかりません。\nWeb変換の設定で存在するフォルダを指定してください。\nHTMLの生成ができませんでした。" }, seen);
		Assert.False(Directory.Exists(site.Out));
	}

	[Fact]
	public void CalendarStartsOnTheMonthsFirstWeekdayAndLinksDaysWithEntries()
	{
		// February 1, 2024 is a Thursday, so four empty cells fill Sunday to Wednesday. Days 29
		// and 05 are passed out of order, and 29, the last day of that leap-year February, ends
		// the table.
		string table = new CalendarGenerator("2024", "02").genTable(new System.Collections.ArrayList { "29", "05" });
		Assert.StartsWith("2024/2<br>", table);
		Assert.Contains("<tr><td></td><td></td><td></td><td></td><td>1</td>", table);
		Assert.Contains("<td><a href=\"#05\">5</a></td>", table);
		Assert.Contains("<td><a href=\"#29\">29</a></td></table>", table);
	}
}
