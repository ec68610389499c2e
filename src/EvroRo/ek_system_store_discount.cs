/*
 * Holds one row of the ek_system_store_discount table; type and visible are ints starting at zero,
 * while the discount and both dates are text, empty until set.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One store discount with its type, rate and date range.
	/// </summary>
	[Table("ek_system_store_discount", false)]
	public class ek_system_store_discount
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int type = 0;
		private int visible = 0;
		/// <summary>
		/// The rate is text, so it has to be parsed before it can scale a price.
		/// </summary>
		private string discount = string.Empty;
		private string begindate = string.Empty;
		private string enddate = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Type { get { return type; } set { type = value; } }
		public int Visible { get { return visible; } set { visible = value; } }
		public string Discount { get { return discount; } set { discount = value; } }
		public string Begindate { get { return begindate; } set { begindate = value; } }
		public string Enddate { get { return enddate; } set { enddate = value; } }
	}
}
