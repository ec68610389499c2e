/*
 * Keeps one ek_user_lesson_skill row of a user's counters, dates and rates for one skill within a
 * lesson, stored as private fields behind get/set properties with no logic. Integer fields start
 * at zero. Most strings start empty, but examtime, examscore, examrate and version start at "0".
 * Unlike ek_user_lesson, studyscore here is an int, and studytime and studyrate start empty, so
 * values with the same names differ in type and default between the two classes. Nothing derives
 * one field from another or checks ranges, and properties can be set in any order.
 */
using System;
using UnityEngine;
using ElroLin;
using EvroRo;


namespace EvroRo
{
	[Table( "ek_user_lesson_skill", false )]
	public class ek_user_lesson_skill
	{

		/// <summary>
		/// Column is applied to id only.
		/// </summary>
		[Column( DataConstraints.AI, null, "" )]
		private int id = default(int);
		private int userid = default(int);
		private int lessonid = default(int);
		private int skillid = default(int);
		private int skilltype = default(int);
		private int skilllocktype = default(int);
		private int skilldaytype = default(int);
		/// <summary>
		/// skilldaytime is an integer, while skilltime, alldaytime and studydaytime below are
		/// strings.
		/// </summary>
		private int skilldaytime = default(int);
		private int studycateid = default(int);
		private int status = default(int);
		private int restudy = default(int);
		private int skillcount = default(int);
		private int skilldays = default(int);
		/// <summary>
		/// skillsuccess and skillfail are counted separately, and no code here ties their sum to
		/// skillcount.
		/// </summary>
		private int skillsuccess = default(int);
		private int skillfail = default(int);
		/// <summary>
		/// This class does not update studyhighscore from studyscore; each is set on its own.
		/// </summary>
		private int studyhighscore = default(int);
		private int studyscore = default(int);
		private int studycount = default(int);
		/// <summary>
		/// As in the lesson table, the wrong and right counts are separate integers with no
		/// enforced total.
		/// </summary>
		private int wrongcount = default(int);
		private int rightcount = default(int);
		private int rightuseridcount = default(int);
		private int wronguseridcount = default(int);
		private int examcount = default(int);
		private int examdocount = default(int);
		private int examwrongcount = default(int);
		private int examrightcount = default(int);
		private int systemid = default(int);
		private int push = default(int);
		private int visible = default(int);
		private string studycate = string.Empty;
		private string studysubcate = string.Empty;
		private string begindate = string.Empty;
		private string lastdate = string.Empty;
		/// <summary>
		/// These time and date strings start empty and accept any text, and no format is parsed
		/// here.
		/// </summary>
		private string skilltime = string.Empty;
		private string skilldate = string.Empty;
		private string alldaytime = string.Empty;
		private string studydaydate = string.Empty;
		private string studydaytime = string.Empty;
		/// <summary>
		/// studytime and studyrate start empty, while the exam strings that follow start at "0", so
		/// an unset study value and an unset exam value read differently.
		/// </summary>
		private string studytime = string.Empty;
		private string studyrate = string.Empty;
		private string examtime = "0";
		private string examscore = "0";
		private string examrate = "0";
		private string clientdate = string.Empty;
		private string serverdate = string.Empty;
		/// <summary>
		/// version starts as "0", like the version fields of ek_user_activity, ek_user_code and
		/// ek_user_lesson.
		/// </summary>
		private string version = "0";

		/// <summary>
		/// A new object has every counter at zero and each string field at its initializer.
		/// </summary>
		public ek_user_lesson_skill()
		{
		}

		/// <summary>
		/// Each property is a plain accessor, and the property order does not follow the field
		/// order.
		/// </summary>
		public int Id { get { return id; } set { id = value; } }
		public int Userid { get { return userid; } set { userid = value; } }
		public int Lessonid { get { return lessonid; } set { lessonid = value; } }
		public int Studyhighscore { get { return studyhighscore; } set { studyhighscore = value; } }
		public int Studyscore { get { return studyscore; } set { studyscore = value; } }
		public int Skillid { get { return skillid; } set { skillid = value; } }
		public int Skilltype { get { return skilltype; } set { skilltype = value; } }
		public int Skilllocktype { get { return skilllocktype; } set { skilllocktype = value; } }
		public int Skilldaytype { get { return skilldaytype; } set { skilldaytype = value; } }
		public int Skilldaytime { get { return skilldaytime; } set { skilldaytime = value; } }
		public int Studycateid { get { return studycateid; } set { studycateid = value; } }
		public string Studycate { get { return studycate; } set { studycate = value; } }
		public string Studysubcate { get { return studysubcate; } set { studysubcate = value; } }
		public string Studyrate { get { return studyrate; } set { studyrate = value; } }
		public string Examrate { get { return examrate; } set { examrate = value; } }
		public int Status { get { return status; } set { status = value; } }
		public int Restudy { get { return restudy; } set { restudy = value; } }
		public int Skillcount { get { return skillcount; } set { skillcount = value; } }
		public int Skilldays { get { return skilldays; } set { skilldays = value; } }
		public string Skilldate { get { return skilldate; } set { skilldate = value; } }
		public string Skilltime { get { return skilltime; } set { skilltime = value; } }
		public int Skillsuccess { get { return skillsuccess; } set { skillsuccess = value; } }
		public int Skillfail { get { return skillfail; } set { skillfail = value; } }
		public string Studytime { get { return studytime; } set { studytime = value; } }
		public int Studycount { get { return studycount; } set { studycount = value; } }
		public int Wrongcount { get { return wrongcount; } set { wrongcount = value; } }
		public int Rightcount { get { return rightcount; } set { rightcount = value; } }
		public int Rightuseridcount { get { return rightuseridcount; } set { rightuseridcount = value; } }
		public int Wronguseridcount { get { return wronguseridcount; } set { wronguseridcount = value; } }
		public string Examtime { get { return examtime; } set { examtime = value; } }
		public string Examscore { get { return examscore; } set { examscore = value; } }
		public int Examcount { get { return examcount; } set { examcount = value; } }
		public int Examdocount { get { return examdocount; } set { examdocount = value; } }
		public int Examwrongcount { get { return examwrongcount; } set { examwrongcount = value; } }
		public int Examrightcount { get { return examrightcount; } set { examrightcount = value; } }
		public string Begindate { get { return begindate; } set { begindate = value; } }
		public string Lastdate { get { return lastdate; } set { lastdate = value; } }
		public string Clientdate { get { return clientdate; } set { clientdate = value; } }
		public string Serverdate { get { return serverdate; } set { serverdate = value; } }
		public string Alldaytime { get { return alldaytime; } set { alldaytime = value; } }
		public string Studydaytime { get { return studydaytime; } set { studydaytime = value; } }
		public string Studydaydate { get { return studydaydate; } set { studydaydate = value; } }
		public int Systemid { get { return systemid; } set { systemid = value; } }
		public int Push { get { return push; } set { push = value; } }
		public int Visible { get { return visible; } set { visible = value; } }
		public string Version { get { return version; } set { version = value; } }

	}

}
