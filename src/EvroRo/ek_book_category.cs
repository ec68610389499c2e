using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One category row of a lesson database.
	/// </summary>
	[Table("ek_book_category", false)]
	public class ek_book_category
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int categoryid = 0;

		public int Id { get { return id; } set { id = value; } }
		public int Categoryid { get { return categoryid; } set { categoryid = value; } }
	}
}
