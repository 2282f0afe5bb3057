/*
 * Builds the fixed website data for author taro from the current clock: StartWith opens the main
 * window, and the constructor then overwrites authors.xml with years and genres. It writes both
 * diary years, the config and the links, then selects taro so a generate click works straight
 * away. Entry produces one diary element in the saved shape, and Diary writes a year's file from
 * such elements. Tests may call Diary again to replace a year's entries.
 */
using System;
using System.IO;

public partial class Ui
{
	/// <summary>
	/// Author taro's data for the website: this month's entries on days 05 and 20 this year, and
	/// entries in November and February of last year, in the categories walk and Mom's food.
	/// </summary>
	protected class Site
	{
		public readonly string ThisYear = DateTime.Now.ToString("yyyy");
		public readonly string LastYear = (DateTime.Now.Year - 1).ToString();
		public readonly string ThisMonth = DateTime.Now.ToString("yyyyMM");
		public readonly string Day = "20";
		public readonly string Out;
		/// <summary>
		/// The number of files that generating this data set is expected to produce.
		/// </summary>
		public readonly int Pages = 8;
		readonly string data;

		/// <summary>
		/// styleSource XML builds the stylesheet from the colours; with CSS, cssPath names the file
		/// to copy.
		/// </summary>
		public Site(Ui ui, string styleSource = "XML", string cssPath = "")
		{
			data = ui.Data;
			Out = ui.Folder + "/site";
			// StartWith's plain authors.xml is overwritten just below with years and genres.
			ui.StartWith("taro");
			Directory.CreateDirectory(Out);
			string month = DateTime.Now.ToString("MM");
			// The genre empty has no entries in either year.
			File.WriteAllText(data + "authors.xml", "<AUTHORS><author><name>taro</name><years><year>" + LastYear + "</year><year>" + ThisYear
				+ "</year></years><genres><genre>walk</genre><genre>empty</genre><genre>Mom's food</genre></genres></author></AUTHORS>");
			// Bodies are written raw into XML, so the first one is entity-escaped; day 20's body
			// is 60 characters long.
			Diary(ThisYear, Entry(ThisYear, month, "05", "walk", "fish &amp; chips &lt;3"), Entry(ThisYear, month, Day, "walk", new string('x', 60)));
			Diary(LastYear, Entry(LastYear, "11", "03", "Mom's food", "See the lake.", "lake", "http://lake.example/"), Entry(LastYear, "11", "15", "Mom's food", "b"),
				Entry(LastYear, "02", "01", "walk", "c"), Entry(LastYear, "02", "10", "walk", "d"));
			File.WriteAllText(data + "taro_config.xml", "<CONFIG><saveFolder>" + Out + "</saveFolder><title>My Diary</title><topURL>http://diary.example</topURL>"
				+ "<email>taro@diary.example</email><styleSource>" + styleSource + "</styleSource><CSSPath>" + cssPath + "</CSSPath><backColor>navy</backColor>"
				+ "<foreColor>white</foreColor><linkColor>yellow</linkColor><visitedLinkColor>silver</visitedLinkColor>"
				+ "<metaDescription>about</metaDescription><metaKeyWords>taro</metaKeyWords></CONFIG>");
			File.WriteAllText(data + "taro_links.xml", "<NewDataSet><Links><表示する文字>Friend</表示する文字><リンク先のURL>http://friend.example/</リンク先のURL></Links></NewDataSet>");
			// taro was listed by StartWith, so Select finds the item.
			ui.Select("taro");
		}

		/// <summary>A diary entry as DiaryForm saves it; links are pairs of link word and URL.</summary>
		public static string Entry(string year, string month, string day, string genre, string body, params string[] links)
		{
			string xml = "<diary year='" + year + "' month='" + month + "' day='" + day + "'><date>" + year + "/" + month + "/" + day
				+ "</date><genre>" + genre + "</genre><title>t" + month + day + "</title><body>" + body + "</body>";
			// Pair i takes links[2i-2] and links[2i-1]; with one pair, only linkWord1 and its URL
			// are filled, and words 2 to 5 are empty elements.
			for (int i = 1; i <= 5; i++) xml += "<linkWord" + i + ">" + (2 * i <= links.Length ? links[2 * i - 2] : "") + "</linkWord" + i + ">";
			for (int i = 1; i <= 5; i++) xml += "<linkWordURL" + i + ">" + (2 * i <= links.Length ? links[2 * i - 1] : "") + "</linkWordURL" + i + ">";
			return xml + "</diary>";
		}

		public void Diary(string year, params string[] entries)
		{
			// This overwrites any earlier file for that year.
			File.WriteAllText(data + "taro_diary" + year + ".xml", "<DIARIES>" + string.Concat(entries) + "</DIARIES>");
		}
	}
}
