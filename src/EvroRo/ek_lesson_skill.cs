using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One skill (study or exam part) of a lesson, with its exam score and time and the seconds a day
	/// of study it allows.
	/// </summary>
	[Table("ek_lesson_skill", false)]
	public class ek_lesson_skill
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int skillid = 0;
		private int examscore = 0;
		private string skilltitle = string.Empty;
		private string examtime = "0";
		private string alldaytime = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Skillid { get { return skillid; } set { skillid = value; } }
		public int Examscore { get { return examscore; } set { examscore = value; } }
		public string Skilltitle { get { return skilltitle; } set { skilltitle = value; } }
		public string Examtime { get { return examtime; } set { examtime = value; } }
		public string Alldaytime { get { return alldaytime; } set { alldaytime = value; } }
	}
}
