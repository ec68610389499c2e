using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One category (unit) of a lesson database, its words the ek_book_word rows of its categoryid.
	/// </summary>
	[Table("ek_book_category", false)]
	public class ek_book_category
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int categoryid = 0;
		private string title = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Categoryid { get { return categoryid; } set { categoryid = value; } }
		public string Title { get { return title; } set { title = value; } }
	}
}
