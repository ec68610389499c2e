/*
 * Holds one row of the ek_system_product table in private fields, each exposed through a property
 * that reads and writes it directly with no check, so a negative diamond or a null string set by a
 * caller is kept as given; numbers start at zero and text empty.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One product of the catalogue (an item a user can own), copied into ek_user_product.
	/// </summary>
	[Table("ek_system_product", false)]
	public class ek_system_product
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int productid = 0;
		private int type = 0;
		private int diamond = 0;
		/// <summary>
		/// content1 is an int and content2 a string, the same pairing that ek_system_assignment
		/// uses.
		/// </summary>
		private int content1 = 0;
		private string title = string.Empty;
		private string photo = string.Empty;
		private string detail = string.Empty;
		private string content2 = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Productid { get { return productid; } set { productid = value; } }
		public int Type { get { return type; } set { type = value; } }
		public int Diamond { get { return diamond; } set { diamond = value; } }
		public int Content1 { get { return content1; } set { content1 = value; } }
		public string Title { get { return title; } set { title = value; } }
		public string Photo { get { return photo; } set { photo = value; } }
		public string Detail { get { return detail; } set { detail = value; } }
		public string Content2 { get { return content2; } set { content2 = value; } }
	}
}
