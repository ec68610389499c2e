using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// Category placement of a lesson, sent with its id and path when the lesson is taken.
	/// </summary>
	[Table("ek_system_category_lesson", false)]
	public class ek_system_category_lesson
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int lessonid = 0;
		private string path = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Lessonid { get { return lessonid; } set { lessonid = value; } }
		public string Path { get { return path; } set { path = value; } }
	}
}
