/*
 * Holds one ek_user_lesson row of per-user progress, study and exam figures for a lesson, kept as
 * private fields behind get/set properties with no logic. Counts and status values are integers
 * that start at zero. Times, rates, scores and progress are mostly strings that start at "0",
 * while the dates, the category path and the exam info strings start empty. Scores come in both
 * forms: lessonstudyscore is an int, but studyscore and lessonexamscore are strings, so callers
 * must do their own conversion. Nothing keeps the counts consistent with one another.
 */
using System;
using UnityEngine;
using ElroLin;
using EvroRo;


namespace EvroRo
{
	[Table( "ek_user_lesson", false )]
	public class ek_user_lesson
	{

		/// <summary>
		/// Column marks only id; lessonid, userid and the other fields have no attribute.
		/// </summary>
		[Column( DataConstraints.AI, null, "" )]
		private int id = default(int);
		private int userid = default(int);
		private int lessonid = default(int);
		private int categoryid = default(int);
		private int studycateid = default(int);
		private int finishstatus = default(int);
		private int status = default(int);
		private int restudy = default(int);
		private int ratestatus = default(int);
		private int rate = default(int);
		private int isorder = default(int);
		private int examstatus = default(int);
		private int examcount = default(int);
		private int isexam = default(int);
		/// <summary>
		/// lessonstudyhighscore and lessonstudyscore are separate fields, and no code here keeps
		/// the high score at or above the latest score.
		/// </summary>
		private int lessonstudyhighscore = default(int);
		private int lessonstudyscore = default(int);
		private int lessonstudycount = default(int);
		/// <summary>
		/// Right and wrong counts are independent integers whose sum is not tied to
		/// lessonstudycount. For example, setting Lessonrightcount to 3 and Lessonwrongcount to 2
		/// leaves Lessonstudycount at whatever value was last assigned.
		/// </summary>
		private int lessonrightcount = default(int);
		private int lessonwrongcount = default(int);
		private int rightuseridcount = default(int);
		private int wronguseridcount = default(int);
		/// <summary>
		/// The exam counters mirror the study counters and likewise are not tied to lessonexamcount
		/// by any code here.
		/// </summary>
		private int lessonexamcount = default(int);
		private int lessonexamdocount = default(int);
		private int lessonexamwrongcount = default(int);
		private int lessonexamrightcount = default(int);
		private int systemid = default(int);
		private int push = default(int);
		private int visible = default(int);
		/// <summary>
		/// categorypath is free text; this class neither parses nor checks any separator or format
		/// in it.
		/// </summary>
		private string categorypath = string.Empty;
		private string studycate = string.Empty;
		private string begindate = string.Empty;
		private string enddate = string.Empty;
		private string finishdate = string.Empty;
		private string studydaydate = string.Empty;
		/// <summary>
		/// These values are strings that default to "0". Any string, null included, can be
		/// assigned, so a caller that parses them must handle text that is not a number.
		/// </summary>
		private string studytime = "0";
		private string studyday = "0";
		private string studyscore = "0";
		private string studyprogress = "0";
		/// <summary>
		/// examinfo, examextrainfo and examseperatetime start empty rather than "0", so an unset
		/// value here reads differently from the study time strings above.
		/// </summary>
		private string examinfo = string.Empty;
		private string examextrainfo = string.Empty;
		private string examseperatetime = string.Empty;
		private string lessonstudytime = "0";
		private string lessonstudyrate = "0";
		private string lessonexamtime = "0";
		private string lessonexamscore = "0";
		private string lessonexamrate = "0";
		private string clientdate = string.Empty;
		private string serverdate = string.Empty;
		private string version = "0";

		/// <summary>
		/// A new instance has every field at its initializer, and no default depends on the user or
		/// the lesson.
		/// </summary>
		public ek_user_lesson()
		{
		}

		/// <summary>
		/// Properties are direct field accessors listed in a different order from the fields.
		/// Lessonstudyscore is an int property, while Lessonstudytime and Lessonstudyrate are
		/// strings.
		/// </summary>
		public int Id { get { return id; } set { id = value; } }
		public int Userid { get { return userid; } set { userid = value; } }
		public int Lessonid { get { return lessonid; } set { lessonid = value; } }
		public int Categoryid { get { return categoryid; } set { categoryid = value; } }
		public string Categorypath { get { return categorypath; } set { categorypath = value; } }
		public string Studycate { get { return studycate; } set { studycate = value; } }
		public int Studycateid { get { return studycateid; } set { studycateid = value; } }
		public string Begindate { get { return begindate; } set { begindate = value; } }
		public string Enddate { get { return enddate; } set { enddate = value; } }
		public string Finishdate { get { return finishdate; } set { finishdate = value; } }
		public int Finishstatus { get { return finishstatus; } set { finishstatus = value; } }
		public int Status { get { return status; } set { status = value; } }
		public int Restudy { get { return restudy; } set { restudy = value; } }
		public int Ratestatus { get { return ratestatus; } set { ratestatus = value; } }
		public int Rate { get { return rate; } set { rate = value; } }
		public int Isorder { get { return isorder; } set { isorder = value; } }
		public int Examstatus { get { return examstatus; } set { examstatus = value; } }
		public int Examcount { get { return examcount; } set { examcount = value; } }
		public int Isexam { get { return isexam; } set { isexam = value; } }
		public string Examinfo { get { return examinfo; } set { examinfo = value; } }
		public string Examextrainfo { get { return examextrainfo; } set { examextrainfo = value; } }
		public string Examseperatetime { get { return examseperatetime; } set { examseperatetime = value; } }
		public string Studydaydate { get { return studydaydate; } set { studydaydate = value; } }
		public string Studytime { get { return studytime; } set { studytime = value; } }
		public string Studyday { get { return studyday; } set { studyday = value; } }
		public string Studyscore { get { return studyscore; } set { studyscore = value; } }
		public string Studyprogress { get { return studyprogress; } set { studyprogress = value; } }
		public string Lessonstudytime { get { return lessonstudytime; } set { lessonstudytime = value; } }
		public string Lessonstudyrate { get { return lessonstudyrate; } set { lessonstudyrate = value; } }
		public int Lessonstudyscore { get { return lessonstudyscore; } set { lessonstudyscore = value; } }
		public int Lessonstudycount { get { return lessonstudycount; } set { lessonstudycount = value; } }
		public int Lessonrightcount { get { return lessonrightcount; } set { lessonrightcount = value; } }
		public int Lessonwrongcount { get { return lessonwrongcount; } set { lessonwrongcount = value; } }
		public int Rightuseridcount { get { return rightuseridcount; } set { rightuseridcount = value; } }
		public int Wronguseridcount { get { return wronguseridcount; } set { wronguseridcount = value; } }
		public string Lessonexamtime { get { return lessonexamtime; } set { lessonexamtime = value; } }
		public string Lessonexamscore { get { return lessonexamscore; } set { lessonexamscore = value; } }
		public string Lessonexamrate { get { return lessonexamrate; } set { lessonexamrate = value; } }
		public int Lessonexamcount { get { return lessonexamcount; } set { lessonexamcount = value; } }
		public int Lessonexamdocount { get { return lessonexamdocount; } set { lessonexamdocount = value; } }
		public int Lessonexamwrongcount { get { return lessonexamwrongcount; } set { lessonexamwrongcount = value; } }
		public int Lessonexamrightcount { get { return lessonexamrightcount; } set { lessonexamrightcount = value; } }
		public string Clientdate { get { return clientdate; } set { clientdate = value; } }
		public string Serverdate { get { return serverdate; } set { serverdate = value; } }
		public int Push { get { return push; } set { push = value; } }
		public int Visible { get { return visible; } set { visible = value; } }
		public int Systemid { get { return systemid; } set { systemid = value; } }
		public string Version { get { return version; } set { version = value; } }

	}

}
