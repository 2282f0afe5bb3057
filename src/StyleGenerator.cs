using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace EasyDiary00
{
	/// <summary>
	/// Builds mystyle.css from the four colours in the CONFIG document.
	/// </summary>
	public class StyleGenerator
	{
		private XmlDocument xmlDoc;
		private string strSaveFolder;	// I save it, I am a file in this folder

		/// <summary>
		/// Only references are kept. The colours are read when start runs, not here.
		/// </summary>
		public StyleGenerator(XmlDocument xmlDoc,string strSaveFolder)
		{
			this.xmlDoc = xmlDoc;
			this.strSaveFolder = strSaveFolder;
		}

		// production of style sheet file
		public void start(){
			// I am received from XmlDocument color composition for use each color
			string strBackColor = xmlDoc.SelectSingleNode("/CONFIG/backColor").InnerText;
			string strForeColor = xmlDoc.SelectSingleNode("/CONFIG/foreColor").InnerText;
			string strLinkColor = xmlDoc.SelectSingleNode("/CONFIG/linkColor").InnerText;
			string strVisitedLinkColor = xmlDoc.SelectSingleNode("/CONFIG/visitedLinkColor").InnerText;
			StreamWriter sr = null;
			try {
				// Creates or overwrites mystyle.css in the save folder.
				sr = new StreamWriter(strSaveFolder + @"\mystyle.css");

				sr.WriteLine("BODY");
				sr.WriteLine("{");
				sr.WriteLine("FONT-SIZE: 80%;");
				sr.WriteLine("MARGIN: 0px;");
				// Colour text is inserted verbatim and must already be valid CSS, such as a name
				// or #rrggbb.
				sr.WriteLine("COLOR: " + strForeColor + ";");
				sr.WriteLine("BACKGROUND-COLOR: " + strBackColor + ";");
				sr.WriteLine("}");

				sr.WriteLine("A");
				sr.WriteLine("{");
				// The last declaration in a block may omit its semicolon. Adding a declaration
				// after such a line needs a semicolon on that line first.
				sr.WriteLine("COLOR: " + strLinkColor + "");
				sr.WriteLine("}");

				sr.WriteLine("A:link");
				sr.WriteLine("{");
				sr.WriteLine("COLOR: " + strLinkColor + "");
				sr.WriteLine("}");

				sr.WriteLine("A:visited");
				sr.WriteLine("{");
				sr.WriteLine("COLOR: " + strVisitedLinkColor + "");
				sr.WriteLine("}");

				// description of hover (done when the mouse stoops)
				sr.WriteLine("A:hover");
				sr.WriteLine("{");
				// Hover and active swap the colours: link colour becomes the background and the
				// page background colour becomes the text.
				sr.WriteLine("COLOR: " + strBackColor + ";");
				sr.WriteLine("BACKGROUND-COLOR: " + strLinkColor + "");
				sr.WriteLine("}");

				// description of active (at the time of the mouse depression)
				sr.WriteLine("A:active");
				sr.WriteLine("{");
				sr.WriteLine("COLOR: " + strBackColor + ";");
				sr.WriteLine("BACKGROUND-COLOR: " + strLinkColor + "");
				sr.WriteLine("}");

				// description of header part
				sr.WriteLine("DIV.header");
				sr.WriteLine("{");
				sr.WriteLine("}");


				// description of title part
				sr.WriteLine("DIV.header DIV.title");
				sr.WriteLine("{");
				sr.WriteLine("PADDING-RIGHT: 10px;");
				sr.WriteLine("PADDING-LEFT: 25px;");
				sr.WriteLine("FONT-SIZE: 300%;");
				sr.WriteLine("FONT-WEIGHT:bold;");
				sr.WriteLine("PADDING-BOTTOM: 10px;");
				// The title reverses the body colours. The later PADDING-BOTTOM: 3px overrides the
				// 10px above.
				sr.WriteLine("COLOR: " + strBackColor + ";");
				sr.WriteLine("PADDING-TOP: 0px;");
				sr.WriteLine("PADDING-BOTTOM: 3px;");
				sr.WriteLine("BACKGROUND-COLOR: " + strForeColor + ";");
				sr.WriteLine("}");

				// description of body part
				sr.WriteLine("DIV.body");
				sr.WriteLine("{");
				sr.WriteLine("}");

				// description of xxxx (left part div) from body part
				sr.WriteLine("DIV.body DIV.leftPart");
				sr.WriteLine("{");
				sr.WriteLine("RIGHT: auto;");
				// The left column spans 20px plus 180px, ending at 200px. The centre column's
				// MARGIN-LEFT: 200px keeps clear of it, so change these together.
				sr.WriteLine("LEFT: 20px;");
				sr.WriteLine("WIDTH: 180px;");
				sr.WriteLine("BOTTOM: auto;");
				// Absolute positioning takes the left column out of the flow, which is why the
				// centre column needs its margin.
				sr.WriteLine("POSITION: absolute;");
				sr.WriteLine("TOP: auto");
				sr.WriteLine("}");

				// description of xxxx (left part div) from body part
				sr.WriteLine("DIV.body DIV.leftPartTop");
				sr.WriteLine("{");
				sr.WriteLine("}");

				// description of calendar portion (total table part)
				sr.WriteLine("DIV.body DIV.leftPart DIV.calendar");
				sr.WriteLine("{");
				sr.WriteLine("}");

				// description of each below one
				sr.WriteLine("DIV.body DIV.leftPart DIV.leftPartContent");
				sr.WriteLine("{");
				sr.WriteLine("BORDER-RIGHT: " + strForeColor + " 1px dotted;");
				sr.WriteLine("BORDER-TOP: " + strForeColor + " 1px dotted;");
				sr.WriteLine("BORDER-LEFT: " + strForeColor + " 1px dotted;");
				sr.WriteLine("BORDER-BOTTOM: " + strForeColor + " 1px dotted");
				sr.WriteLine("}");
				sr.WriteLine("DIV.body DIV.leftPart DIV.leftPartContent DIV.title");
				sr.WriteLine("{");
				sr.WriteLine("BORDER-BOTTOM: " + strForeColor + " 1px dotted");
				sr.WriteLine("}");
				sr.WriteLine("DIV.body DIV.leftPart DIV.leftPartContent DIV.body");
				sr.WriteLine("{");
				sr.WriteLine("}");
				sr.WriteLine("DIV.body DIV.leftPart DIV.leftPartContent DIV.body UL");
				sr.WriteLine("{");
				sr.WriteLine("}");
				sr.WriteLine("DIV.body DIV.leftPart DIV.leftPartContent DIV.body LI");
				sr.WriteLine("{");
				sr.WriteLine("LIST-STYLE-TYPE: none");
				sr.WriteLine("}");

				// description of body part xxxx (center portion div) (float consideration)
				sr.WriteLine("DIV.body DIV.centerPart");
				sr.WriteLine("{");
				sr.WriteLine("PADDING-LEFT: 7px;");
				sr.WriteLine("MARGIN-LEFT: 200px;");
				sr.WriteLine("BORDER-LEFT: " + strForeColor + " 1px dashed;");
				sr.WriteLine("PADDING-TOP: 7px");
				sr.WriteLine("}");

				// description of body part xxxx (center portion div) (float consideration)
				sr.WriteLine("DIV.body DIV.centerPartTop");
				sr.WriteLine("{");
				sr.WriteLine("}");

				// description of diary text full
				sr.WriteLine("DIV.body DIV.centerPart DIV.diary");
				sr.WriteLine("{");
				sr.WriteLine("BORDER-STYLE:solid;");
				sr.WriteLine("BORDER-WIDTH:1px;");
				sr.WriteLine("BORDER-COLOR:" + strForeColor + ";");
				sr.WriteLine("MARGIN:1px 5px 5px 1px;");
				sr.WriteLine("}");

				// description of diary text (date)
				sr.WriteLine("DIV.body DIV.centerPart DIV.diary DIV.date");
				sr.WriteLine("{");
				sr.WriteLine("BORDER-RIGHT: 1px solid;");
				sr.WriteLine("PADDING-RIGHT: 4px;");
				sr.WriteLine("BORDER-TOP: 1px solid;");
				sr.WriteLine("PADDING-LEFT: 4px;");
				sr.WriteLine("FONT-WEIGHT: bold;");
				sr.WriteLine("PADDING-BOTTOM: 4px;");
				sr.WriteLine("BORDER-LEFT: 1px solid;");
				sr.WriteLine("PADDING-TOP: 4px;");
				sr.WriteLine("BORDER-BOTTOM: 1px solid");
				sr.WriteLine("}");

				// description of diary text (at title)
				sr.WriteLine("DIV.body DIV.centerPart DIV.diary DIV.title");
				sr.WriteLine("{");
				sr.WriteLine("PADDING-LEFT: 30px;");
				sr.WriteLine("BORDER-BOTTOM: " + strForeColor + " 1px dashed;");
				sr.WriteLine("font-size:large;");
				sr.WriteLine("}");

				// description of diary text (genre)
				sr.WriteLine("DIV.body DIV.centerPart DIV.diary DIV.genre");
				sr.WriteLine("{");
				sr.WriteLine("PADDING-RIGHT: 10px;");
				sr.WriteLine("TEXT-ALIGN: right");
				sr.WriteLine("}");

				// description of diary text (at the time of the body)
				sr.WriteLine("DIV.body DIV.centerPart DIV.diary DIV.body");
				sr.WriteLine("{");
				sr.WriteLine("PADDING-LEFT: 50px");
				sr.WriteLine("}");

				// description of body part _right_ part div (float consideration) (A link, list)
				sr.WriteLine("DIV.rightPart");
				sr.WriteLine("{");
				sr.WriteLine("float:right;");
				sr.WriteLine("}");

				// description of right part top div
				sr.WriteLine("DIV.rightPartTop");
				sr.WriteLine("{");
				sr.WriteLine("}");
				sr.Close();
				sr = null;
			}catch(Exception e){
				// The message box only informs the user. The file is closed if it was opened, and
				// the exception still propagates to the caller.
				MessageBox.Show("スタイルシートの作成ができませんでした。");
				if (sr != null) sr.Close();
				throw e;
			}
		}

	}
}
