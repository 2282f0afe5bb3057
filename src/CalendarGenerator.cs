using System;
using System.Collections;

namespace EasyDiary00
{
	/// <summary>
	/// Summary description for CalendarGenerator.
	/// </summary>
	// calendar function
	public class CalendarGenerator
	{
		private string strDayType;			// Japanese or English
		private DateTime dtmThisMonth;		// diary month
		private ArrayList arrDates;			// diary day list

		// calendar of the month, e.g. "2026" and "03"
		public CalendarGenerator(string strYear, string strMonth)
		{
			dtmThisMonth = new DateTime(int.Parse(strYear), int.Parse(strMonth), 1);
		}
		
		// Table that indicates calendar HTML is created
		public string genTable(ArrayList aryDates)
		{
			// I substitute calendar display in the HTML character string it returns

			// * * * * * * the loop! * * * * * * *

			arrDates = aryDates;
			// Sorts the caller's list in place. BinarySearch below needs this order.
			arrDates.Sort();
			// decision day of the first day
			int inFdDay = getDayInt(dtmThisMonth);

			string strTable = "";
			strTable += dtmThisMonth.Year + "/" + dtmThisMonth.Month + "<br>";
			strTable += "<table id='tblCalender'>\n";

			// title line
			strTable += "<tr>";
			strTable += "<td>";
			strTable += getDay(0);
			strTable += "</td>";
			strTable += "<td>";
			strTable += getDay(1);
			strTable += "</td>";
			strTable += "<td>";
			strTable += getDay(2);
			strTable += "</td>";
			strTable += "<td>";
			strTable += getDay(3);
			strTable += "</td>";
			strTable += "<td>";
			strTable += getDay(4);
			strTable += "</td>";
			strTable += "<td>";
			strTable += getDay(5);
			strTable += "</td>";
			strTable += "<td>";
			strTable += getDay(6);
			strTable += "</td>";
			strTable += "</tr>";
			// end of the title, I begin the list the next time

			strTable += "\n<tr>";

			// blank and padding in the first week
			for(int i = 0; i < inFdDay ; i ++){
				strTable += "<td></td>";
			}

			// real list
			for(int i = 0 ; i <  DateTime.DaysInMonth(dtmThisMonth.Year,dtmThisMonth.Month) ; i ++){
				strTable += "<td>";

				// Entries must be two-digit day strings such as "05", or no lookup matches and the
				// day shows without a link.
				int index = arrDates.BinarySearch((i + 1).ToString("00"));
				if(index < 0){
					// no message of the day
					strTable += (i + 1).ToString();
				}else {
					// there is message of the day
					strTable += "<a href=\"#" + arrDates[index] + "\">";
					strTable += (i + 1).ToString();
					strTable += "</a>";
				}
				strTable += "</td>";

				// if it is next week, with some accomplishment
				if( (i + inFdDay + 1 ) % 7 == 0 ){
					strTable += "</tr>\n<tr>";
				}
			}
			// real list is finished

			strTable += "</table>\n";

			// table production of the diary is finished
			return strTable;
		}
		

		// day is decided by the decision day int value
		public string getDay(int i)
		{
			// 0 is Sunday through 6 Saturday. "EN" gives English names, any other value gives
			// Japanese, and values outside 0–6 give an empty string.
			switch (i)
			{
				case (0):
					if(strDayType == "EN"){
						return "Sun";
					}else{
						return "日";
					}
				case (1):
					if(strDayType == "EN"){
						return "Mon";
					}else{
						return "月";
					}
				case (2):
					if(strDayType == "EN"){
						return "Tue";
					}else{
						return "火";
					}
				case (3):
					if(strDayType == "EN"){
						return "Wed";
					}else{
						return "水";
					}
				case (4):
					if(strDayType == "EN"){
						return "Thu";
					}else{
						return "木";
					}
				case (5):
					if(strDayType == "EN"){
						return "Fri";
					}else{
						return "金";
					}
				case (6):
					if(strDayType == "EN"){
						return "Sat";
					}else{
						return "土";
					}
				default:
					return "";
			}
		}
		// day is decided by DateTime
		public int getDayInt(DateTime dtm)
		{
			// Uses the same 0=Sunday numbering as getDay, so the header and the padding line up.
			if(dtm.DayOfWeek == DayOfWeek.Sunday)return 0;
			if(dtm.DayOfWeek == DayOfWeek.Monday)return 1;
			if(dtm.DayOfWeek == DayOfWeek.Tuesday)return 2;
			if(dtm.DayOfWeek == DayOfWeek.Wednesday)return 3;
			if(dtm.DayOfWeek == DayOfWeek.Thursday)return 4;
			if(dtm.DayOfWeek == DayOfWeek.Friday)return 5;
			else return 6;
		}

	}
}
