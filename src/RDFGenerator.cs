/*
 * Writes an RSS 1.0 (RDF) feed, index.rdf, listing up to five diary entries from an XML document.
 * Generate builds a date key for each diary node, stores the node in a hashtable under that key,
 * and sorts the keys newest first with ListObject. The first five keys then drive two loops that
 * must match: one writes the rdf:li list of the channel, the other writes an item with the same
 * URL for each.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;

namespace EasyDiary00
{
	/// <summary>
	/// Summary description for RDFGenerator.
	/// </summary>
	// RDF created from XML document
	public class RDFGenerator
	{
		// Comperer for Arraylist sorting
		private class ListObject : IComparer
		{
			/// <summary>
			/// Each value multiplies the CompareTo result, so -1 reverses the sort into descending
			/// order.
			/// </summary>
			public enum Directions
			{
				ascending = 1,
				descending = -1
			};
			private int direction = (int)Directions.ascending;
 
			public ListObject(){}
			public ListObject(Directions direction)
			{
				this.direction = (int)direction;
			}
 
			public int Compare (Object x, Object y) 
			{
				// Casts both items to string, so the list must hold only strings.
				string val1 = (string)x;
				string val2 = (string)y;
				return val1.CompareTo(val2) * this.direction;
			}
		}


		public RDFGenerator() {
		}

		public void Generate(XmlDocument xml,string strTitle,string strURL,string strSaveFolder){
			Hashtable hDiary = new Hashtable();
			ArrayList lstDiary = new ArrayList();
			XmlNodeList nodeDiaries = xml.SelectNodes("/DIARIES/diary");
			// With no diary nodes it returns before creating the file, leaving any existing
			// index.rdf as it was.
			if(nodeDiaries.Count<=0)return;
			// that binds relavent each information in this hash by relation that works in date character string
			foreach(XmlNode node in nodeDiaries){
				// The key joins year, month and day as text, so it sorts by date only when month
				// and day have a fixed width.
				string strKey = node.Attributes["year"].Value+node.Attributes["month"].Value+node.Attributes["day"].Value;
				// Hashtable.Add throws on a duplicate key, so two diaries with the same date stop
				// the generation.
				hDiary.Add(strKey,node);
				lstDiary.Add(strKey);
			}

			// descending it sorts
			lstDiary.Sort(new ListObject(ListObject.Directions.descending));


			DateTime dtmNow = DateTime.Now;
			// index.rdf creation
			using(StreamWriter sw = new StreamWriter(strSaveFolder+"\\index.rdf")){
				sw.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
				sw.WriteLine("<rdf:RDF");
				sw.WriteLine("	xmlns=\"http://purl.org/rss/1.0/\"");
				sw.WriteLine("	xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\"");
				sw.WriteLine("	xmlns:dc=\"http://purl.org/dc/elements/1.1/\"");
				sw.WriteLine("	xmlns:sy=\"http://purl.org/rss/modules/syndication/\"");
				sw.WriteLine("	xml:lang=\"ja\">");
				// written


				// channel
				sw.WriteLine("	<channel rdf:about=\""+strURL+"/index.rdf\">");
				sw.WriteLine("		<title>"+System.Security.SecurityElement.Escape(strTitle)+"</title>");
				sw.WriteLine("		<link>"+strURL+"</link>");
				sw.WriteLine("		<description />");
				sw.WriteLine("		<dc:language>ja</dc:language>");
				// The date is written as local time with a fixed "+09:00" offset.
				sw.WriteLine("		<dc:date>"+dtmNow.ToString("yyyy-MM-dd")+"T"+dtmNow.ToString("HH:mm")+"+09:00</dc:date>");
				// written
				sw.WriteLine("		<items>");
				sw.WriteLine("			<rdf:Seq>");
				// top 5
				for(int i=0;i<5;i++){
					// Stops early when there are fewer entries, so three diaries produce three
					// list items.
					if(lstDiary.Count<i+1)break;
					XmlNode nodeDiary = (XmlNode)hDiary[lstDiary[i]];
					string strYM = nodeDiary.Attributes["year"].Value+nodeDiary.Attributes["month"].Value;
					string strD = nodeDiary.Attributes["day"].Value;
					// Each entry links to its month page, with the day attribute as the anchor.
					string strDiaryURL = strURL+"/diary_"+strYM+".html#"+strD;
					sw.WriteLine("				<rdf:li rdf:resource=\""+strDiaryURL+"\" />");
				}
				// top 5
				// written
				sw.WriteLine("			</rdf:Seq>");
				sw.WriteLine("		</items>");
				sw.WriteLine("	</channel>");
				// channel finished

				// item
				// first 5, loads only a part
				for(int i=0;i<5;i++){
					// Walks the same first five sorted keys, so each item matches an rdf:li above.
					if(lstDiary.Count<i+1)break;
					XmlNode nodeDiary = (XmlNode)hDiary[lstDiary[i]];
					string strYM = nodeDiary.Attributes["year"].Value+nodeDiary.Attributes["month"].Value;
					string strD = nodeDiary.Attributes["day"].Value;
					string strDiaryURL = strURL+"/diary_"+strYM+".html#"+strD;
					string strBody = nodeDiary.SelectSingleNode("body").InnerText;
					string strDot;
					if(strBody.Length>50)strDot="...";
					else strDot="";
					sw.WriteLine("	<item rdf:about=\""+strDiaryURL+"\">");
					sw.WriteLine("		<title>"+System.Security.SecurityElement.Escape(nodeDiary.SelectSingleNode("title").InnerText)+"</title>");
					sw.WriteLine("		<link>"+strDiaryURL+"</link>");
					// The description holds up to 50 characters with line breaks replaced by
					// spaces; an 80-character body gives 50 characters plus "...".
					sw.WriteLine("		<description>"+System.Security.SecurityElement.Escape(strBody.Substring(0,Math.Min(50,strBody.Length)).Replace("\n"," "))+strDot+"</description>");
					sw.WriteLine("		<dc:date>"+nodeDiary.Attributes["year"].Value+"-"+nodeDiary.Attributes["month"].Value+"-"+nodeDiary.Attributes["day"].Value+"T00:00:00+09:00</dc:date>");
					sw.WriteLine("	</item>");
				}
				//first 5, it finishes
				// item finishes

				sw.WriteLine("</rdf:RDF>");
				sw.Close();
			}
		}
	}
}
