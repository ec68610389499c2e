/*
 * Holds one row of the ek_user_words table in private fields, each read and written directly
 * through its property with no check, so a counter may be set to any int and a string to null. A
 * new instance has every counter and flag at zero and every text field empty.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// A user's record of one word (subjectid) of a lesson, in ek_user_words (the table buildperson
	/// makes): the right and wrong answers given, the last wrong one, and the game it came from.
	/// </summary>
	[Table("ek_user_words", false)]
	public class ek_user_words
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int userid = 0;
		/// <summary>
		/// lessonid is a string here, while every ek_system_ class in this namespace that has a
		/// lessonid holds it as int, so matching rows across them needs a conversion.
		/// </summary>
		private string lessonid = string.Empty;
		private int subjectid = 0;
		private int type = 0;
		private string title = string.Empty;
		/// <summary>
		/// wrong and right are separate counters with no total kept; right 3 and wrong 1 make 4
		/// answers in all.
		/// </summary>
		private int wrong = 0;
		private int right = 0;
		private string rightanswer = string.Empty;
		private string wronganswer = string.Empty;
		private string clientdate = string.Empty;
		private string serverdate = string.Empty;
		private int push = 0;
		private int gametype = 0;
		/// <summary>
		/// version is an int here, unlike the text version of ek_system_lesson.
		/// </summary>
		private int version = 0;

		public int Id { get { return id; } set { id = value; } }
		public int Userid { get { return userid; } set { userid = value; } }
		public string Lessonid { get { return lessonid; } set { lessonid = value; } }
		public int Subjectid { get { return subjectid; } set { subjectid = value; } }
		public int Type { get { return type; } set { type = value; } }
		public string Title { get { return title; } set { title = value; } }
		public int Wrong { get { return wrong; } set { wrong = value; } }
		public int Right { get { return right; } set { right = value; } }
		public string Rightanswer { get { return rightanswer; } set { rightanswer = value; } }
		public string Wronganswer { get { return wronganswer; } set { wronganswer = value; } }
		public string Clientdate { get { return clientdate; } set { clientdate = value; } }
		public string Serverdate { get { return serverdate; } set { serverdate = value; } }
		public int Push { get { return push; } set { push = value; } }
		public int Gametype { get { return gametype; } set { gametype = value; } }
		public int Version { get { return version; } set { version = value; } }
	}
}
