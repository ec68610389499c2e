/*
 * Holds one ek_user_lesson_examcontent_records row: eleven ints after id and thirteen strings, all
 * behind properties that store and return values unchanged. Ints start at 0 and every string
 * starts at string.Empty.
 */
using System;
using ElroLin;


namespace EvroRo
{
	[Table("ek_user_lesson_examcontent_records", false)]
	public class ek_user_lesson_examcontent_records
	{
		[Column(DataConstraints.AI)]
		int id;
		int userid;
		int lessonid;
		int skillid;
		int examid;
		int examtype;
		/// <summary>
		/// position is a plain int with no range check; zero or negative values are kept as set.
		/// </summary>
		int position;
		int cateid;
		int subjectid;
		int type;
		int status;
		int push;

        string title = string.Empty;
        string extratitle = string.Empty;
        string info = string.Empty;
		/// <summary>
		/// options, rightanswer and useranswer are separate strings. The class never compares the
		/// user's answer with the right one, so any outcome has to be worked out and stored by the
		/// caller.
		/// </summary>
		string options = string.Empty;
		string content = string.Empty;
		/// <summary>
		/// usedtime is a string, not a number, and starts empty rather than "0".
		/// </summary>
		string usedtime = string.Empty;
		string rightanswer = string.Empty;
		string useranswer = string.Empty;
		string analysis = string.Empty;
		string descript = string.Empty;
		string builddate = string.Empty;
		string clientdate = string.Empty;
		string serverdate = string.Empty;

		public ek_user_lesson_examcontent_records()
		{
		}

		public int Id { get { return id;} set { id = value; }}
		public int Userid { get { return userid;} set { userid = value; }}
		public int Lessonid { get { return lessonid;} set { lessonid = value; }}
		public int Skillid { get { return skillid;} set { skillid = value; }}
		public int Examid { get { return examid;} set { examid = value; }}
		public int Examtype { get { return examtype;} set { examtype = value; }}
		public int Position { get { return position;} set { position = value; }}
		public int Subjectid { get { return subjectid;} set { subjectid = value; }}
		public int Cateid { get { return cateid;} set { cateid = value; }}
		public string Title { get { return title;} set { title = value; }}
		public string Extratitle { get { return extratitle; } set { extratitle = value; } }
		public string Info { get { return info;} set { info = value; }}
		public int Type { get { return type;} set { type = value; }}
		public string Options { get { return options;} set { options = value; }}
		public string Content { get { return content;} set { content = value; }}
		public string Usedtime { get { return usedtime;} set { usedtime = value; }}
		public string Rightanswer { get { return rightanswer;} set { rightanswer = value; }}
		public string Useranswer { get { return useranswer;} set { useranswer = value; }}
		public int Status { get { return status;} set { status = value; }}
		public string Analysis { get { return analysis;} set { analysis = value; }}
		public string Descript { get { return descript;} set { descript = value; }}
		public string Builddate { get { return builddate;} set { builddate = value; }}
		public string Clientdate { get { return clientdate;} set { clientdate = value; }}
		public string Serverdate { get { return serverdate;} set { serverdate = value; }}
		public int Push { get { return push;} set { push = value; }}
	}
}
