/*
 * Holds one catalogue row of the ek_system_lesson table: counts, ids and flags in int fields,
 * everything else as text, including builddate, studyscore and version. Every property reads or
 * writes its field directly with no check, so whatever a caller sets, null included, is stored as
 * given. A new instance starts with every number at zero and every text field empty except
 * version.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One lesson of the server catalogue: titles, bundle and database names, ratings and study counts.
	/// </summary>
	[Table("ek_system_lesson", false)]
	public class ek_system_lesson
	{
		/// <summary>
		/// The Column attribute with DataConstraints.AI binds only to id, the one declaration right
		/// after it; lessonid, baselessonid and relativelessonid are plain fields with no
		/// attribute.
		/// </summary>
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int lessonid = 0;
		private int baselessonid = 0;
		private int relativelessonid = 0;
		private int lessontype = 0;
		private int difficulty = 0;
		private int ordernum = 0;
		private int nowstudynum = 0;
		private int finishstudynum = 0;
		private int finishrestudynum = 0;
		/// <summary>
		/// rate1 to rate5 are five separate counters and no field keeps their sum, so a reader adds
		/// them itself; for example 2, 0, 1, 3 and 4 give 10.
		/// </summary>
		private int rate1 = 0;
		private int rate2 = 0;
		private int rate3 = 0;
		private int rate4 = 0;
		private int rate5 = 0;
		private string title = string.Empty;
		private string extratitle = string.Empty;
		private string info = string.Empty;
		private string descript = string.Empty;
		private string image = string.Empty;
		/// <summary>
		/// studyscore and builddate are text, so any arithmetic or date comparison needs parsing
		/// first, and until set they are empty strings.
		/// </summary>
		private string studyscore = string.Empty;
		private string builddate = string.Empty;
		private string assetbundle = string.Empty;
		private string sqlite1 = string.Empty;
		/// <summary>
		/// version alone among the text fields starts as "0" rather than empty, so a row never
		/// filled in still carries a version value.
		/// </summary>
		private string version = "0";

		public int Id { get { return id; } set { id = value; } }
		public int Lessonid { get { return lessonid; } set { lessonid = value; } }
		public int Baselessonid { get { return baselessonid; } set { baselessonid = value; } }
		public int Relativelessonid { get { return relativelessonid; } set { relativelessonid = value; } }
		public int Lessontype { get { return lessontype; } set { lessontype = value; } }
		public int Difficulty { get { return difficulty; } set { difficulty = value; } }
		public int Ordernum { get { return ordernum; } set { ordernum = value; } }
		public int Nowstudynum { get { return nowstudynum; } set { nowstudynum = value; } }
		public int Finishstudynum { get { return finishstudynum; } set { finishstudynum = value; } }
		public int Finishrestudynum { get { return finishrestudynum; } set { finishrestudynum = value; } }
		public int Rate1 { get { return rate1; } set { rate1 = value; } }
		public int Rate2 { get { return rate2; } set { rate2 = value; } }
		public int Rate3 { get { return rate3; } set { rate3 = value; } }
		public int Rate4 { get { return rate4; } set { rate4 = value; } }
		public int Rate5 { get { return rate5; } set { rate5 = value; } }
		public string Title { get { return title; } set { title = value; } }
		public string Extratitle { get { return extratitle; } set { extratitle = value; } }
		public string Info { get { return info; } set { info = value; } }
		public string Descript { get { return descript; } set { descript = value; } }
		public string Image { get { return image; } set { image = value; } }
		public string Studyscore { get { return studyscore; } set { studyscore = value; } }
		public string Builddate { get { return builddate; } set { builddate = value; } }
		public string Assetbundle { get { return assetbundle; } set { assetbundle = value; } }
		public string Sqlite1 { get { return sqlite1; } set { sqlite1 = value; } }
		public string Version { get { return version; } set { version = value; } }
	}
}
