/*
 * Holds one ek_user_day_lesson_skill row: twelve ints after id and nine strings, each reachable
 * only through a property that assigns or returns its field unchanged. Ints start at 0 and strings
 * at string.Empty, except version.
 */
using System;
using ElroLin;


namespace EvroRo
{
	[Table("ek_user_day_lesson_skill", false)]
	public class ek_user_day_lesson_skill
	{
		[Column(DataConstraints.AI)]
		int id;
		int userid;
		int lessonid;
		int skillid;
		int skilltype;
		int skilllocktype;
		int skilldaytype;
		/// <summary>
		/// skilldaytime is an int while alldaytime and studydaytime are strings, so time-like
		/// values here come in both types and nothing converts between them.
		/// </summary>
		int skilldaytime;
		/// <summary>
		/// studycateid and studycate hold an id and a text side by side; setting one leaves the
		/// other as it was.
		/// </summary>
		int studycateid;
		int status;
		int restudy;
		int push;
		int visible;

		string studycate = string.Empty;
		string begindate = string.Empty;
		string lastdate = string.Empty;
		string alldaytime = string.Empty;
		string studydaydate = string.Empty;
		string studydaytime = string.Empty;
		string clientdate = string.Empty;
		string serverdate = string.Empty;
		/// <summary>
		/// The only string here that starts as the text "0"; every other string starts empty.
		/// </summary>
		string version = "0";

		public ek_user_day_lesson_skill()
		{
		}

		/// <summary>
		/// Properties are listed in a different order from the fields; each still reads and writes
		/// only the field it names.
		/// </summary>
		public int Id { get { return id;} set { id = value; }}
		public int Userid { get { return userid;} set { userid = value; }}
		public int Lessonid { get { return lessonid;} set { lessonid = value; }}
		public int Skillid { get { return skillid;} set { skillid = value; }}
		public int Skilltype { get { return skilltype;} set { skilltype = value; }}
		public int Skilllocktype { get { return skilllocktype;} set { skilllocktype = value; }}
		public int Skilldaytype { get { return skilldaytype;} set { skilldaytype = value; }}
		public int Skilldaytime { get { return skilldaytime;} set { skilldaytime = value; }}
		public int Studycateid { get { return studycateid;} set { studycateid = value; }}
		public string Studycate { get { return studycate;} set { studycate = value; }}
		public int Status { get { return status;} set { status = value; }}
		public int Restudy { get { return restudy;} set { restudy = value; }}
		public string Begindate { get { return begindate;} set { begindate = value; }}
		public string Lastdate { get { return lastdate;} set { lastdate = value; }}
		public string Clientdate { get { return clientdate;} set { clientdate = value; }}
		public string Serverdate { get { return serverdate;} set { serverdate = value; }}
		public string Alldaytime { get { return alldaytime;} set { alldaytime = value; }}
		public string Studydaytime { get { return studydaytime;} set { studydaytime = value; }}
		public string Studydaydate { get { return studydaydate;} set { studydaydate = value; }}
		public int Push { get { return push;} set { push = value; }}
        public int Visible { get { return visible; } set { visible = value; } }
        public string Version { get { return version; } set { version = value; } }
    }
}
