/*
 * Holds one ek_user_day_record row: fifteen ints after id and eight strings, each behind a
 * property with no validation. Ints start at 0, and strings start at string.Empty, except rate.
 */
using System;
using ElroLin;


namespace EvroRo
{
	[Table("ek_user_day_record", false)]
	public class ek_user_day_record
	{
		[Column(DataConstraints.AI)]
		int id;
		int userid;
		int lessonid;
		int cateid;
		int subcateid;
		int subjectid;
		int type;
		int restudy;
		/// <summary>
		/// The count fields are independent ints. Nothing here keeps them consistent, such as
		/// rightcount plus wrongcount matching studycount, and each setter accepts negative values.
		/// </summary>
		int maincount;
		int learncount;
		int studycount;
		int wrongcount;
		int rightcount;
		int rightuseridcount;
		int wronguseridcount;
		int push;

		/// <summary>
		/// resourceid is a string while the other ids in this class are ints.
		/// </summary>
		string resourceid = string.Empty;
		string title = string.Empty;
		string rightanswer = string.Empty;
		string wronganswer = string.Empty;
		/// <summary>
		/// rate is text that starts as "0" and is never calculated from the counts. With rightcount
		/// 3 and wrongcount 1, rate stays "0" until a caller assigns it.
		/// </summary>
		string rate = "0";
		string builddate = string.Empty;
		string clientdate = string.Empty;
		string serverdate = string.Empty;

		public ek_user_day_record()
		{
		}

		public int Id { get { return id;} set { id = value; }}
		public string Title { get { return title;} set { title = value; }}
		public string Resourceid { get { return resourceid;} set { resourceid = value; }}
		public int Userid { get { return userid;} set { userid = value; }}
		public int Lessonid { get { return lessonid;} set { lessonid = value; }}
		public int Cateid { get { return cateid;} set { cateid = value; }}
		public int Subcateid { get { return subcateid;} set { subcateid = value; }}
		public int Restudy { get { return restudy;} set { restudy = value; }}
		public string Rate { get { return rate;} set { rate = value; }}
		public int Subjectid { get { return subjectid;} set { subjectid = value; }}
		public int Type { get { return type;} set { type = value; }}
		public int Maincount { get { return maincount;} set { maincount = value; }}
		public int Learncount { get { return learncount;} set { learncount = value; }}
		public int Studycount { get { return studycount;} set { studycount = value; }}
		public int Wrongcount { get { return wrongcount;} set { wrongcount = value; }}
		public int Rightcount { get { return rightcount;} set { rightcount = value; }}
		public string Rightanswer { get { return rightanswer;} set { rightanswer = value; }}
		public string Wronganswer { get { return wronganswer;} set { wronganswer = value; }}
		public int Rightuseridcount { get { return rightuseridcount;} set { rightuseridcount = value; }}
		public int Wronguseridcount { get { return wronguseridcount;} set { wronguseridcount = value; }}
		public string Clientdate { get { return clientdate;} set { clientdate = value; }}
		public string Builddate { get { return builddate;} set { builddate = value; }}
		public string Serverdate { get { return serverdate;} set { serverdate = value; }}
		public int Push { get { return push;} set { push = value; }}
	}
}
