using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One word row of a lesson database.
	/// </summary>
	[Table("ek_book_word", false)]
	public class ek_book_word
	{
		[Column(DataConstraints.AI)]
		private int id = 0;

		public int Id { get { return id; } set { id = value; } }
	}
}
