/*
 * Holds one row of the ek_system_store table in private fields, each read and written directly by
 * its property with no check. Ids, type and the promotion, sale and visibility values are int and
 * start at zero; the title, both prices, both contents and the promotion dates are text that start
 * empty, so an unset price or date reads as an empty string rather than null.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One store offer: a lesson or a subscription with its type, prices and promotion dates.
	/// </summary>
	[Table("ek_system_store", false)]
	public class ek_system_store
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		/// <summary>
		/// storeid, lessonid and systemid are plain ints kept apart from the row's own id.
		/// </summary>
		private int storeid = 0;
		private int lessonid = 0;
		private int type = 0;
		private int promotion = 0;
		private int salestatus = 0;
		private int visible = 0;
		private int systemid = 0;
		private string title = string.Empty;
		/// <summary>
		/// Both prices are text, so any sum or comparison of prices needs parsing first; compared
		/// as text, "10" would order before "9".
		/// </summary>
		private string price1 = string.Empty;
		private string price2 = string.Empty;
		private string content1 = string.Empty;
		private string content2 = string.Empty;
		private string probegindate = string.Empty;
		private string proenddate = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Storeid { get { return storeid; } set { storeid = value; } }
		public int Lessonid { get { return lessonid; } set { lessonid = value; } }
		public int Type { get { return type; } set { type = value; } }
		public int Promotion { get { return promotion; } set { promotion = value; } }
		public int Salestatus { get { return salestatus; } set { salestatus = value; } }
		public int Visible { get { return visible; } set { visible = value; } }
		public int Systemid { get { return systemid; } set { systemid = value; } }
		public string Title { get { return title; } set { title = value; } }
		public string Price1 { get { return price1; } set { price1 = value; } }
		public string Price2 { get { return price2; } set { price2 = value; } }
		public string Content1 { get { return content1; } set { content1 = value; } }
		public string Content2 { get { return content2; } set { content2 = value; } }
		public string Probegindate { get { return probegindate; } set { probegindate = value; } }
		public string Proenddate { get { return proenddate; } set { proenddate = value; } }
	}
}
