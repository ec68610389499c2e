/*
 * Row model of a word's root parts; Query.SELECT returns null rather than an empty array when no
 * row matches, so callers must check for null.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// The root, prefix and suffix of one dictionary word.
	/// </summary>
	[Table("ek_english_word_root", false)]
	public class ek_english_word_root
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		/// <summary>
		/// A plain INTEGER in a table Query creates; nothing there enforces a matching word row.
		/// </summary>
		private int wordid = 0;
		private string baseroot = string.Empty;
		private string baseprefix = string.Empty;
		private string basesuffix = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Wordid { get { return wordid; } set { wordid = value; } }
		public string Baseroot { get { return baseroot; } set { baseroot = value; } }
		public string Baseprefix { get { return baseprefix; } set { baseprefix = value; } }
		public string Basesuffix { get { return basesuffix; } set { basesuffix = value; } }
	}
}
