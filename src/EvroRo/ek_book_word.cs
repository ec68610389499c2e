using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One word row of a lesson database: the word, its meaning, and the names of its picture and
	/// sound in the lesson's asset bundle.
	/// </summary>
	[Table("ek_book_word", false)]
	public class ek_book_word
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int wordid = 0;
		private int categoryid = 0;
		private string word = string.Empty;
		private string mean = string.Empty;
		private string photo = string.Empty;
		private string mp3 = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Wordid { get { return wordid; } set { wordid = value; } }
		public int Categoryid { get { return categoryid; } set { categoryid = value; } }
		public string Word { get { return word; } set { word = value; } }
		public string Mean { get { return mean; } set { mean = value; } }
		public string Photo { get { return photo; } set { photo = value; } }
		public string Mp3 { get { return mp3; } set { mp3 = value; } }
	}
}
