using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One hot lesson entry shown under a top-level category: the lesson it names.
	/// </summary>
	[Table("ek_system_hot_lesson", false)]
	public class ek_system_hot_lesson
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int lessonid = 0;
		private int categoryfirstid = 0;
		private int position = 0;

		public int Id { get { return id; } set { id = value; } }
		public int Lessonid { get { return lessonid; } set { lessonid = value; } }
		public int Categoryfirstid { get { return categoryfirstid; } set { categoryfirstid = value; } }
		public int Position { get { return position; } set { position = value; } }
	}
}
