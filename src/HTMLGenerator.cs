/*
 * Turns one author's diary XML files into a static HTML site with month archive pages, category
 * pages, a feed and a front page for the current month. start() drives the whole run: readFiles()
 * loads the author list, config and links. Each listed year then produces its month pages through
 * handleYear() and WriteOnePage(). The merged years produce the category pages and the feed.
 * WriteThisMonth() writes index.html last, because it reads the month list and genre tables filled
 * by the earlier steps. The page writers share the htDays/alDays scratch fields, which each one
 * resets before use, and all day output goes through WriteOneDay().
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Xml;

namespace EasyDiary00
{
    /// <summary>
    /// HTMLGenerator の概要の説明。
    /// </summary>
    public class HTMLGenerator
    {
        /// <summary>
        /// Used as a plain string prefix, so it must already end with a path separator for the file
        /// names joined onto it to land inside the folder.
        /// </summary>
        string strDataPath;
        string strAuthorName;
        string strSaveFolder;
        /// <summary>
        /// Footer markup written verbatim into the right column of every generated page.
        /// </summary>
        string strCopyRight = "powered by <a href=\"http://www.diary-tool.example/say/365Boze/\">365Boze</a>";
        string strHTMLTitle;
        string strHTMLTopURL;
        string strHTMLStyleSource;
        XmlDocument xmlAuthors;
        XmlDocument xmlConfig;
        XmlDocument xmlLinks;
        XmlDocument xmlDiary;

        Hashtable htMonths;  //日記 サーチ用
        /// <summary>
        /// Scratch state shared by the page writers: day key to diary node, plus the same keys in a
        /// list for sorting. Each writer replaces both before filling them.
        /// </summary>
        Hashtable htDays;
        ArrayList alDays;
        /// <summary>
        /// Holds "yyyyMM" keys of every month that has entries, across all years. handleYear()
        /// fills it and the front page's ARCHIVE list reads it.
        /// </summary>
        ArrayList alMonths = new ArrayList();
        /// <summary>
        /// Genre name to a two-element array of zero-padded page number and entry count, filled by
        /// WriteGenredPages() and read by the front page's CATEGORY list.
        /// </summary>
        Hashtable htGenres = new Hashtable();
        ArrayList alGenres = new ArrayList();
        /// <summary>
        /// Each year's rows are merged in here during start().
        /// </summary>
        DataSet dsAllXml = new DataSet();

        /// <summary>
        /// The name serves both as the lookup key in authors.xml and as the prefix of the
        /// per-author data file names.
        /// </summary>
        public HTMLGenerator(string name, string path)
        {
            strAuthorName = name;
            strDataPath = path;
        }

        /// <summary>
        /// The order of steps matters: the config must be loaded before anything else, and the
        /// month and genre tables must be filled before index.html is written. Errors end in one of
        /// the two handlers at the bottom, which show a message instead of passing the exception
        /// on.
        /// </summary>
        public void start()
        {
            //必要なXMLを順番にロードしていく
            try
            {
                // Loads authors.xml, the config and the links file into the fields; any missing
                // file shows its own message and then propagates into the general handler below.
                readFiles();

                //保存先のチェック
                strSaveFolder = xmlConfig.SelectSingleNode("/CONFIG/saveFolder").InnerText;
                // An empty saveFolder element stops the run here. A missing element instead makes
                // InnerText throw on null, which also lands in the general handler.
                if (strSaveFolder.Length < 1)
                {
                    throw new System.Exception("ファイルの出力先が設定されていません。\n"
                        + "Web変換の設定で存在するフォルダを指定してください。\n\n");
                }
                // The listing result is not read. The call is there so that a configured but
                // missing folder throws DirectoryNotFoundException before any page is written.
                string[] strAAA = Directory.GetDirectories(strSaveFolder);

                // 設定ファイルから値取得
                strHTMLTitle = xmlConfig.SelectSingleNode("/CONFIG/title").InnerText;
                strHTMLTopURL = xmlConfig.SelectSingleNode("/CONFIG/topURL").InnerText;
                strHTMLStyleSource = xmlConfig.SelectSingleNode("/CONFIG/styleSource").InnerText;


                //Yearsに書かれた年の数だけ回る
                XmlNode xmlNode = xmlAuthors.SelectSingleNode("/AUTHORS/author[name='" + strAuthorName + "']");
                // If no author element has a matching name child, xmlNode is null and this call
                // throws into the general handler.
                XmlNodeList xmlNodeListOfYears = xmlNode.SelectNodes("years/year");

                // A single DataSet is used for every year, so each ReadXml adds that year's rows
                // to those already loaded and ds ends up holding all years.
                DataSet ds = new DataSet();
                XmlDocument xmlThisYear = new XmlDocument();
                foreach (XmlNode node in xmlNodeListOfYears)
                {
                    this.xmlDiary = new XmlDocument();
                    // Example: author "abc" and year text "2005" give the file abc_diary2005.xml
                    // under the data folder.
                    this.xmlDiary.Load(this.strDataPath + this.strAuthorName + "_diary" + node.InnerText + ".xml");
                    handleYear(xmlDiary, node.InnerText);  //その年のページを書き出す処理
                    // Only the year equal to the system clock's year is kept for the front page;
                    // other years are used only for their archive pages.
                    if (node.InnerText == System.DateTime.Now.Year.ToString()) xmlThisYear = this.xmlDiary;

                    // The same file is read a second time, now as tables, so that the combined
                    // text of every year can be queried with XPath below.
                    ds.ReadXml(this.strDataPath + this.strAuthorName + "_diary" + node.InnerText + ".xml");

                    this.dsAllXml.Merge(ds);
                }


            XmlDocument xmlAllYears = new XmlDocument();
            // This combined document is what the genre pages and the feed query with
            // /DIARIES/diary paths.
            xmlAllYears.LoadXml(ds.GetXml());

                XmlNodeList genreList;
                genreList = xmlNode.SelectNodes("genres/genre");

                // Must run before WriteThisMonth(), which builds its CATEGORY links from the
                // alGenres and htGenres entries filled here.
                WriteGenredPages(xmlAllYears, genreList);

                RDFGenerator permanent = new RDFGenerator();
                // The feed generator receives the combined years, title, top URL and output
                // folder; the front page links to index.rdf under the top URL.
                permanent.Generate(xmlAllYears, strHTMLTitle, strHTMLTopURL, strSaveFolder);
                permanent = null;

                // The front page looks for the current month only in the current year's file. With
                // the current year not listed it finds no entries and index.html is left as it was.
                WriteThisMonth(xmlThisYear);

                // With styleSource "XML", StyleGenerator is given the config and output folder.
                // Any other value copies the file named by CSSPath instead.
                if (strHTMLStyleSource == "XML")
                {
                    StyleGenerator stg = new StyleGenerator(xmlConfig, strSaveFolder);
                    stg.start();
                    stg = null;
                }
                else
                {
                    //CSSのパスチェック
                    try
                    {
                        string tempCSS = xmlConfig.SelectSingleNode("/CONFIG/CSSPath").InnerText;

                        // Overwrites any existing mystyle.css, the file name every generated page
                        // links to.
                        File.Copy(tempCSS, strSaveFolder + "\\mystyle.css", true);
                    }
                    catch (FileNotFoundException fnfe)
                    {
                        MessageBox.Show("スタイルシートが見つかりませんでした。\n"
                            + "Web変換の設定で存在するフォルダを指定してください。");
                        // After its own message the exception is rethrown, so the general handler
                        // below shows a second dialog and the success message is skipped.
                        throw fnfe;
                    }
                }
                    // Reached only when every step above completed without throwing.
                    MessageBox.Show("生成しました。");

                
            }
            catch (DirectoryNotFoundException errDir)
            {
                // Raised by the folder check above or by any file operation on a missing
                // directory. The run stops at that point, and pages already written stay on disk.
                MessageBox.Show("生成先のフォルダが見つかりません。\n"
                    + "Web変換の設定で存在するフォルダを指定してください。\n"
                    + "HTMLの生成ができませんでした。");
            }
            catch (Exception allerr)
            {
                // Catches everything else, including exceptions rethrown by the helpers after
                // their own dialogs, and shows the full exception text.
                MessageBox.Show("HTMLの生成ができませんでした。\n"
                    + "\n---------------------------------\n"
                    + "エラーの詳細\n---------------------------------\n"
                    + allerr.ToString());
            }
        }

        //xmlを全部読んでいく
        private void readFiles()
        {
            // The three loads run in a fixed order. The first FileNotFoundException shows a dialog
            // naming the missing file and is rethrown, so the later files are not attempted.
            try
            {
                xmlAuthors = new XmlDocument();
                xmlAuthors.Load(strDataPath + "authors.xml");
            }
            catch (FileNotFoundException fnfe)
            {
                MessageBox.Show("データファイルがありません。(authors.xml)");
                throw fnfe; 
            }

            //設定ファイルの読み込み
            try
            {
                xmlConfig = new XmlDocument();
                xmlConfig.Load(strDataPath + strAuthorName + "_config.xml");
            }
            catch (FileNotFoundException fnfe)
            {
                MessageBox.Show("データファイルがありません。(設定ファイル)\n"
                    + "Web変換の設定を行ってください。");
                throw fnfe;
            }

            //リンクファイルの読み込み
            try
            {
                // The links file is required even though the front page may list no links; its
                // absence ends the run like the other two files.
                xmlLinks = new XmlDocument();
                xmlLinks.Load(strDataPath + strAuthorName + "_links.xml");
            }

            catch (FileNotFoundException fnfe)
            {
                MessageBox.Show("データファイルがありません。(リンクファイル)\n"
                    + "Web変換の設定を行ってください。");
                throw fnfe;
            }
        }

        //年でループを開けた日記ファイルから、12ヵ月分のページに吐かせていく
        private void handleYear(XmlDocument xmlDiary, string strYear)
        {
            // Walks months 12 down to 1 and formats each as two digits, so diary month attributes
            // must be "01".."12" to match. Example: i = 3 selects month='03'.
            for (int i = 12; i > 0; i--)
            {
                XmlNodeList tempNode = xmlDiary.SelectNodes("/DIARIES/diary[@month='" + i.ToString("00") + "']");
                if (tempNode.Count > 0)
                {
                    // Months without entries add no key and get no page, so the ARCHIVE list only
                    // links to pages that exist.
                    alMonths.Add(strYear + i.ToString("00"));  //月表示用日記リンク
                    WriteOnePage(tempNode, strYear, i.ToString("00"));
                }
            }
        }

        //カテゴリー別に書く
        private void WriteGenredPages(XmlDocument xmlAllYears, XmlNodeList genres)
        {
            // Page numbers count only genres that have entries. If the first listed genre is empty
            // and the second has entries, the second gets "001" and the file diary_genre001.html.
            int count = 1;
            foreach (XmlNode node in genres)
            {
                // The genre text is turned into an XPath literal by DiaryForm.toXPathLiteral
                // before being placed in the predicate, so the match is exact text equality on the
                // genre child.
                XmlNodeList thisGenreDiaryList = xmlAllYears.SelectNodes("/DIARIES/diary[genre=" + DiaryForm.toXPathLiteral(node.InnerText) + "]");
                if (thisGenreDiaryList.Count > 0)
                {

                    // The page is written before the tables are updated, so an exception while
                    // writing leaves this genre out of both alGenres and htGenres.
                    writeOneGenrePage(count.ToString("000"), thisGenreDiaryList);  //各カテゴリーページ
                    alGenres.Add(node.InnerText);

                    string[] tempData = new string[2];
                    tempData[0] = count.ToString("000");
                    tempData[1] = thisGenreDiaryList.Count.ToString("000");

                    // Hashtable.Add throws on a key already present, so the same genre name listed
                    // twice with entries stops the run in start()'s general handler.
                    htGenres.Add(node.InnerText, tempData);
                    count++;
                }
            }
        }

        //今月のページ(トップページ)をweb吐き出す
        private void WriteThisMonth(XmlDocument xmlDiary)
        {
            // Year and zero-padded month match the "yyyyMM" keys in alMonths, which lets the
            // ARCHIVE loop skip the current month.
            string strYear = (System.DateTime.Now.Year.ToString());
            string strMonth = (System.DateTime.Now.Month.ToString("00"));

            XmlNodeList tempNode = xmlDiary.SelectNodes("/DIARIES/diary[@month='" + System.DateTime.Now.Month.ToString("00") + "']");
            
            if (tempNode.Count > 0)
            {
                // Keys here are the day attribute alone, since every node comes from a single
                // month.
                htDays = new Hashtable();
                alDays = new ArrayList();
                //こっちのループは一ノードずつ
                foreach (XmlNode node in tempNode)
                {
                    // Two entries with the same day attribute make Hashtable.Add throw, ending the
                    // run in start()'s general handler.
                    htDays.Add(node.Attributes["day"].Value, node);
                    alDays.Add(node.Attributes["day"].Value);
                }

                //以下、月用のhtml生成

                using (StreamWriter file = new StreamWriter(strSaveFolder + "\\index.html"))
                {
                    file.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"");
                    file.WriteLine("\"http://www.w3.org/TR/html4/strict.dtd\">");
                    file.WriteLine("<html>");

                    file.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\" />");
                    // Description and keywords come straight from the config text; a missing
                    // element throws on null.
                    file.WriteLine("<meta name=\"Description\" content=\"" + xmlConfig.SelectSingleNode("/CONFIG/metaDescription").InnerText + "\" />");
                    file.WriteLine("<meta name=\"Keywords\" content=\"" + xmlConfig.SelectSingleNode("/CONFIG/metaKeyWords").InnerText + "\" />");
                    file.WriteLine("<head>");
                    file.WriteLine("<title>" + strHTMLTitle + "</title>");
                    file.WriteLine("<link rel=\"stylesheet\" TYPE=\"text/css\" HREF=\"mystyle.css\" />");
                    file.WriteLine("</head>");
                    file.WriteLine("<body>");
                    file.WriteLine("<a name=\"pageTop\"></a>");
                    file.WriteLine("<div class=\"header\">");
                    file.Write("<div class=\"title\">");
                    file.Write(strHTMLTitle);
                    file.WriteLine("</div>");
                    file.WriteLine("</div>");
                    file.WriteLine("<div class=\"body\">");
                    file.WriteLine("<div class=\"leftPart\">");
                    file.WriteLine("<div class=\"leftPartTop\">");
                    file.WriteLine("</div>");

                    file.WriteLine("<div class=\"calendar\">");
                    // The calendar is built from the year, month and list of days that have
                    // entries, and its returned markup is written unchanged.
                    CalendarGenerator cal = new CalendarGenerator(strYear, strMonth);
                    file.Write(cal.genTable(alDays));
                    file.WriteLine("</div>");

                    //月内日記リンク
                    file.WriteLine("<div class=\"leftPartContent\">");
                    file.WriteLine("<div class=\"title\">");
                    file.WriteLine("ARCHIVE");
                    file.WriteLine("</div>");
                    file.WriteLine("<div class=\"body\">");
                    file.WriteLine("<UL>");
                    // Descending string order puts newer months first across years. Example:
                    // "200512", "200601", "200511" becomes "200601", "200512", "200511".
                    alMonths.Sort(new ListObject(ListObject.Directions.descending));
                    foreach (object month in alMonths)
                    {
                        // The current month is left out here because its entries are shown on this
                        // index page itself.
                        if ((string)month != strYear + strMonth)
                        {
                            file.Write("<li>");
                            file.Write("<a href=\"diary_" + (string)month + ".html\">");
                            file.Write((string)month);
                            file.Write("</a>");
                            file.WriteLine("</li>");
                        }
                    }

                    file.WriteLine("</UL>");
                    file.WriteLine("</div>");
                    file.WriteLine("</div>");
                    //カテゴリー別リンク
                    file.WriteLine("<div class=\"leftPartContent\">");
                    file.WriteLine("<div class=\"title\">");
                    file.WriteLine("CATEGORY");
                    file.WriteLine("</div>");
                    file.WriteLine("<div class=\"body\">");
                    file.WriteLine("<UL>");
                    // Genres are sorted by name in descending string order, not by page number or
                    // entry count.
                    alGenres.Sort(new ListObject(ListObject.Directions.descending));
                    foreach (object genre in alGenres)
                    {
                        file.Write("<li>");
                        // Example: a genre stored as {"002", "007"} links to diary_genre002.html
                        // and is shown with "(007)" after its name.
                        file.Write("<a href=\"diary_genre" + ((string[])htGenres[(string)genre])[0] + ".html\">");
                        file.Write((string)genre + "(" + ((string[])htGenres[(string)genre])[1] + ")");
                        file.Write("</a>");
                        file.WriteLine("</li>");
                    }

                    file.WriteLine("</UL>");
                    file.WriteLine("</div>");
                    file.WriteLine("</div>");
                    //リンク情報ファイルがあれば、そのリンク集作成
                    XmlNodeList linksNodesList = xmlLinks.SelectNodes("/NewDataSet/Links");
                    if (linksNodesList.Count > 0)
                    {
                        file.WriteLine("<div class=\"leftPartContent\">");
                        file.WriteLine("<div class=\"title\">");
                        file.WriteLine("LINKS");
                        file.WriteLine("</div>");
                        file.WriteLine("<div class=\"body\">");
                        file.WriteLine("<UL>");
                        foreach (XmlNode link in linksNodesList)
                        {
                            file.Write("<li>");
                            // Each Links element must have both the URL child and the display-text
                            // child, both with Japanese element names; a missing one throws on
                            // null.
                            file.Write("<a href=\"" + link.SelectSingleNode("リンク先のURL").InnerText + "\">");
                            file.Write(link.SelectSingleNode("表示する文字").InnerText);
                            file.Write("</a>");
                            file.WriteLine("</li>");
                        }
                        file.WriteLine("</UL>");
                        file.WriteLine("</div>");
                        file.WriteLine("</div>");
                    }
                    //RDF取れました リンク
                    file.WriteLine("<div class=\"leftPartContent\">");
                    file.WriteLine("<div class=\"title\">");
                    file.WriteLine("XML / RSS Feed");
                    file.WriteLine("</div>");
                    file.WriteLine("<div class=\"body\">");
                    // The feed link is built by appending /index.rdf to the configured top URL.
                    file.WriteLine("<a href='" + strHTMLTopURL + "/index.rdf'>Syndicate this site</a>");
                    file.WriteLine("</div>");
                    file.WriteLine("</div>");
                    //メールアドレスあれば
                    if ((xmlConfig.SelectSingleNode("/CONFIG/email").InnerText.Length > 0) && (xmlConfig.SelectSingleNode("/CONFIG/email").InnerText != "@"))
                    {
                        // This block is written only when the configured email is non-empty and is
                        // not just the single character "@".
                        file.WriteLine("<div class=\"leftPartContent\">");
                        file.WriteLine("<div class=\"title\">");
                        file.WriteLine("Email");
                        file.WriteLine("</div>");
                        file.WriteLine("<div class=\"body\">");
                        file.WriteLine("<a href=mailto:" + xmlConfig.SelectSingleNode("/CONFIG/email").InnerText + ">Contact the author</a>");
                        file.WriteLine("</div>");
                        file.WriteLine("</div>");
                    }
                    file.WriteLine("</div>");
                    file.WriteLine("<div class=\"centerPart\">");
                    file.WriteLine("<div class=\"centerPartTop\">");
                    file.WriteLine("<a href=\"./index.html\">INDEX</a>");
                    file.WriteLine("</div>"); //centerPartTop

                    // Days are sorted as strings in descending order. Example: "03", "28", "15"
                    // are written as "28", "15", "03".
                    alDays.Sort(new ListObject(ListObject.Directions.descending));

                    foreach (object day in alDays)
                    {
                        // Each key retrieves its node from htDays, which this method filled just
                        // above.
                        WriteOneDay((XmlNode)htDays[(string)day], file);
                    }

                    file.WriteLine("</div>");  //centerPart
                    file.WriteLine("<div class=\"rightPart\">");
                    file.WriteLine("<div class=\"rightPartTop\">");
                    file.WriteLine("</div>");

                    file.WriteLine(strCopyRight);
                    file.WriteLine("</div>");
                    file.WriteLine("</body>");
                    file.WriteLine("</html>");

                    file.WriteLine("<!--#exec cmd=\"./access.pl\"-->");

                    file.Close();
                }
            }
        }

        //カテゴリー別のページを書く
        private void writeOneGenrePage(string strHTMLName, XmlNodeList genreDiaries)
        {
            //カテゴリーの日記を取ってくる。
            string strDate;

            // Genre entries can span months and years, so the scratch tables are keyed by full
            // date instead of day alone.
            htDays = new Hashtable();
            alDays = new ArrayList();

            //すべてのノードをぐるぐるまわす
            foreach (XmlNode node in genreDiaries)
            {
                // Example: year "2005", month "03", day "07" give the key "20050307", so the
                // descending sort below lists newer entries first.
                strDate = node.Attributes["year"].Value + node.Attributes["month"].Value + node.Attributes["day"].Value;
                htDays.Add(strDate, node);
                alDays.Add(strDate);
            }

            using (StreamWriter file = new StreamWriter(strSaveFolder + "\\diary_genre" + strHTMLName + ".html"))
            {
                file.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"");
                file.WriteLine("\"http://www.w3.org/TR/html4/strict.dtd\">");
                file.WriteLine("<html>");

                file.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\" />");
                file.WriteLine("<meta name=\"Description\" content=\"" + xmlConfig.SelectSingleNode("/CONFIG/metaDescription").InnerText + "\" />");
                file.WriteLine("<meta name=\"Keywords\" content=\"" + xmlConfig.SelectSingleNode("/CONFIG/metaKeyWords").InnerText + "\" />");
                file.WriteLine("<head>");
                // WriteGenredPages() calls this only with a non-empty list, so Item(0) exists and
                // its genre text names the whole page.
                file.WriteLine("<title>" + strHTMLTitle + " > カテゴリー別 > " + genreDiaries.Item(0).SelectSingleNode("genre").InnerText + "</title>");
                file.WriteLine("<link rel=\"stylesheet\" TYPE=\"text/css\" HREF=\"mystyle.css\" />");
                file.WriteLine("</head>");
                file.WriteLine("<body>");
                file.WriteLine("<a name=\"pageTop\"></a>");
                file.WriteLine("<div class=\"header\">");
                file.WriteLine("<div class=\"title\">");
                file.WriteLine(strHTMLTitle);
                file.WriteLine("</div>");
                file.WriteLine("</div>");
                file.WriteLine("<div class=\"body\">");
                file.WriteLine("<div class=\"leftPart\">");
                file.WriteLine("<div class=\"leftPartTop\">");
                file.WriteLine("</div>");

                // The calendar and side panel are written as empty divs, which keeps the same
                // layout skeleton as the other pages.
                file.WriteLine("<div class=\"calendar\">");
                file.WriteLine("</div>");

                file.WriteLine("<div class=\"leftPartContent\">");
                file.WriteLine("<div class=\"title\">");
                file.WriteLine("</div>");
                file.WriteLine("<div class=\"body\">");

                file.WriteLine("</div>");
                file.WriteLine("</div>");
                file.WriteLine("</div>");
                file.WriteLine("<div class=\"centerPart\">");
                file.WriteLine("<div class=\"centerPartTop\">");
                file.WriteLine("<a href=\"./index.html\">" + strHTMLTitle + "</a> > カテゴリー別 > " + genreDiaries.Item(0).SelectSingleNode("genre").InnerText);
                file.WriteLine("</div>");

                // Whole-date keys sort newest first, the same order used on the month pages.
                alDays.Sort(new ListObject(ListObject.Directions.descending));

                foreach (object day in alDays)
                {
                    WriteOneDay((XmlNode)htDays[(string)day], file);
                }

                file.WriteLine("</div>");  //centerPart
                file.WriteLine("<div class=\"rightPart\">");
                file.WriteLine("<div class=\"rightPartTop\">");
                file.WriteLine("</div>");

                file.WriteLine(strCopyRight);
                file.WriteLine("</div>");
                file.WriteLine("</body>");
                file.WriteLine("</html>");

                file.Close();
            }
        }

        //月別の各ページ作成
        private void WriteOnePage(XmlNodeList list, string strYear, string strMonth)
        {
            // Keys here are day attributes within one month; a repeated day makes Add throw before
            // the page is opened.
            htDays = new Hashtable();
            alDays = new ArrayList();

            //idを使ってその月の日記をhash格納＆リンク作成用配列に日
            foreach (XmlNode node in list)
            {
                htDays.Add(node.Attributes["day"].Value, node);
                alDays.Add(node.Attributes["day"].Value);
            }

            //その月をstreamで作成し、
            StreamWriter file = null;
            try
            {
                // A missing or unwritable folder surfaces here. The message is shown, the page is
                // closed if it was opened, and the exception is passed on to start().
                file = new StreamWriter(strSaveFolder + "\\diary_" + strYear + strMonth + ".html");
                file.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"");
                file.WriteLine("\"http://www.w3.org/TR/html4/strict.dtd\">");
                file.WriteLine("<html>");

                file.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\" />");
                file.WriteLine("<meta name=\"Description\" content=\"" + xmlConfig.SelectSingleNode("/CONFIG/metaDescription").InnerText + "\" />");
                file.WriteLine("<meta name=\"Keywords\" content=\"" + xmlConfig.SelectSingleNode("/CONFIG/metaKeyWords").InnerText + "\" />");
                file.WriteLine("<head>");
                // Example: year "2005" and month "03" give the title suffix "2005年03月", matching
                // the diary_200503.html file name.
                file.WriteLine("<title>" + strHTMLTitle + " > アーカイブ > " + strYear + "年" + strMonth + "月</title>");
                file.WriteLine("<link rel=\"stylesheet\" TYPE=\"text/css\" HREF=\"mystyle.css\" />");
                file.WriteLine("</head>");
                file.WriteLine("<body>");
                file.WriteLine("<a name=\"pageTop\"></a>");
                file.WriteLine("<div class=\"header\">");
                file.WriteLine("<div class=\"title\">");
                file.WriteLine(strHTMLTitle);
                file.WriteLine("</div>");
                file.WriteLine("</div>");
                file.WriteLine("<div class=\"body\">");
                file.WriteLine("<div class=\"leftPart\">");
                file.WriteLine("<div class=\"leftPartTop\">");
                file.WriteLine("</div>");

                file.WriteLine("<div class=\"calendar\">");
                // The calendar for an archive month receives only the days that have entries, just
                // as on the front page.
                CalendarGenerator cal = new CalendarGenerator(strYear, strMonth);
                file.Write(cal.genTable(alDays));
                file.WriteLine("</div>");

                file.WriteLine("<div class=\"leftPartContent\">");
                file.WriteLine("<div class=\"title\">");
                file.WriteLine("</div>");
                file.WriteLine("<div class=\"body\">");

                file.WriteLine("</div>");
                file.WriteLine("</div>");
                file.WriteLine("</div>");
                file.WriteLine("<div class=\"centerPart\">");
                file.WriteLine("<div class=\"centerPartTop\">");
                file.WriteLine("<a href=\"./index.html\">" + strHTMLTitle + "</a>   > アーカイブ > " + strYear + "年" + strMonth + "月");
                file.WriteLine("</div>");

                // Entries within the month are written newest day first.
                alDays.Sort(new ListObject(ListObject.Directions.descending));

                foreach (object day in alDays)
                {
                    WriteOneDay((XmlNode)htDays[(string)day], file);
                }

                file.WriteLine("</div>");  //centerPart
                file.WriteLine("<div class=\"rightPart\">");
                file.WriteLine("<div class=\"rightPartTop\">");
                file.WriteLine("</div>");

                file.WriteLine(strCopyRight);
                file.WriteLine("</div>");
                file.WriteLine("</body>");
                file.WriteLine("</html>");

                file.Close();
            }
            catch (Exception exception666)
            {
                MessageBox.Show("フォルダがないかもしれません。");
                if (file != null) file.Close();
                throw exception666;
            }
        }

        //日記一日のページを作る
        private void WriteOneDay(XmlNode node, StreamWriter file)
        {
            // Writes one entry as a diary div with a day anchor, date, title, genre and body. It
            // reads only the node and writes to the caller's open writer; closing it is left to
            // the caller.
            file.Write("<div class=\"diary\">");

            // The anchor name is the day attribute alone, so on a genre page entries from
            // different months can share an anchor name.
            file.WriteLine("<a name=\"" + node.Attributes["day"].Value + "\"></a>");

            file.Write("<div class=\"date\">");
            file.WriteLine(node.SelectSingleNode("date").InnerText);
            file.WriteLine("<a href='#pageTop'>&Delta;</a>");
            file.WriteLine("</div>");

            file.WriteLine("<div class=\"title\">");
            file.WriteLine(node.SelectSingleNode("title").InnerText);
            file.WriteLine("</div>");

            file.WriteLine("<div class=\"genre\">");
            file.WriteLine(node.SelectSingleNode("genre").InnerText);
            file.WriteLine("</div>");

            file.WriteLine("<div class=\"body\">");
            // The body goes inside pre, so its line breaks and spacing show as stored.
            file.WriteLine("<pre>");

            string stringBody = node.SelectSingleNode("body").InnerText;  //ジャンル別みたいなページはこっちのWriteOneDay()を使うべし
            string strLinkWord;
            string strLinkWordURL;
            string tempString;

            // Processes five numbered link-word slots in order; an empty word skips its slot
            // without reading the URL.
            for (int counter = 1; counter <= 5; counter++)
            {
                // Every node needs linkWord1 to linkWord5 children; a missing one makes
                // SelectSingleNode return null and InnerText throw.
                strLinkWord = node.SelectSingleNode("linkWord" + counter.ToString()).InnerText;

                if (strLinkWord.Length > 0)
                {
                    strLinkWordURL = node.SelectSingleNode("linkWordURL" + counter.ToString()).InnerText;

                    tempString = "<a href='" + strLinkWordURL + "'>" + strLinkWord + "</a>";
                    // String.Replace changes every occurrence of the word in the body, not only
                    // the first.
                    stringBody = stringBody.Replace(strLinkWord, tempString);
                }
            }

            file.WriteLine(stringBody);
            file.WriteLine("</pre>");
            file.WriteLine("</div>");

            file.WriteLine("</div>");
        }

        /// <summary>
        /// IComparer for ArrayList.Sort over string keys; the direction sign flips the result of
        /// String.CompareTo to give descending order.
        /// </summary>
        private class ListObject : IComparer
        {
            public enum Directions { ascending = 1, descending = -1 };
            /// <summary>
            /// Without a direction argument the comparer sorts ascending, since the multiplier is
            /// +1.
            /// </summary>
            private int direction = ((int)Directions.ascending);

            public ListObject()
            {
            }
            public ListObject(Directions direction)
            {
                this.direction = ((int)direction);
            }

            public int Compare(Object x, Object y)
            {
                string strX;
                string strY;
                strX = (string)x;
                strY = (string)y;

                // Example: x = "28", y = "15" gives CompareTo = 1. Times -1 for descending, that
                // is -1, so "28" sorts first.
                return strX.CompareTo(strY) * direction;
            }
        }
    }
}
