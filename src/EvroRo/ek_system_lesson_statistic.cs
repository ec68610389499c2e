/*
 * Holds one row of the ek_system_lesson_statistic table; ordernum, the three study counters and
 * rate1 to rate5 have the same names and int type as in ek_system_lesson. Each property passes its
 * field through with no check, and a new instance has every counter at zero.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// Study and rating totals of one lesson as reported by the server.
	/// </summary>
	[Table("ek_system_lesson_statistic", false)]
	public class ek_system_lesson_statistic
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		/// <summary>
		/// lessonid is a plain field with no attribute; only id carries Column(DataConstraints.AI),
		/// and nothing in this class ties lessonid to a lesson row.
		/// </summary>
		private int lessonid = 0;
		private int ordernum = 0;
		private int nowstudynum = 0;
		private int finishstudynum = 0;
		private int finishrestudynum = 0;
		private int rate1 = 0;
		private int rate2 = 0;
		private int rate3 = 0;
		private int rate4 = 0;
		private int rate5 = 0;

		public int Id { get { return id; } set { id = value; } }
		public int Lessonid { get { return lessonid; } set { lessonid = value; } }
		public int Ordernum { get { return ordernum; } set { ordernum = value; } }
		public int Nowstudynum { get { return nowstudynum; } set { nowstudynum = value; } }
		public int Finishstudynum { get { return finishstudynum; } set { finishstudynum = value; } }
		public int Finishrestudynum { get { return finishrestudynum; } set { finishrestudynum = value; } }
		public int Rate1 { get { return rate1; } set { rate1 = value; } }
		public int Rate2 { get { return rate2; } set { rate2 = value; } }
		public int Rate3 { get { return rate3; } set { rate3 = value; } }
		public int Rate4 { get { return rate4; } set { rate4 = value; } }
		public int Rate5 { get { return rate5; } set { rate5 = value; } }
	}
}
