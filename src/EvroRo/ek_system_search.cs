using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One tool search record: the word last searched in a dictionary (the tool's lesson) and when
	/// (ticks); uploaded while push is 1.
	/// </summary>
	[Table("ek_system_search", false)]
	public class ek_system_search
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int lessonid = 0;
		private int wordid = 0;
		private string word = string.Empty;
		private string builddate = string.Empty;
		private int push = 0;

		public int Id { get { return id; } set { id = value; } }
		public int Lessonid { get { return lessonid; } set { lessonid = value; } }
		public int Wordid { get { return wordid; } set { wordid = value; } }
		public string Word { get { return word; } set { word = value; } }
		public string Builddate { get { return builddate; } set { builddate = value; } }
		public int Push { get { return push; } set { push = value; } }
	}
}
