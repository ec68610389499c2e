/*
 * Row model of dictionary words; its fields start at 0 or an empty string, matching the DEFAULT 0
 * and DEFAULT '' that Query gives the columns of a table it creates.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One dictionary word with its meaning, phonetics and recordings.
	/// </summary>
	[Table("ek_english_word", false)]
	public class ek_english_word
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private string mean = string.Empty;
		/// <summary>
		/// Written by INSERT and UPDATE like any other column, so a new row stores 0 unless the
		/// caller sets it.
		/// </summary>
		private int wordid = 0;
		/// <summary>
		/// Query.SELECT&lt;ek_english_word&gt;("word", w) binds w as $p0, so a spelling with quotes
		/// needs no escaping.
		/// </summary>
		private string word = string.Empty;
		private string uksound = string.Empty;
		private string ussound = string.Empty;
		private string ukgirlmp3 = string.Empty;
		private string ukboymp3 = string.Empty;
		private string usgirlmp3 = string.Empty;
		private string usboymp3 = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public string Mean { get { return mean; } set { mean = value; } }
		public int Wordid { get { return wordid; } set { wordid = value; } }
		public string Word { get { return word; } set { word = value; } }
		public string Uksound { get { return uksound; } set { uksound = value; } }
		public string Ussound { get { return ussound; } set { ussound = value; } }
		public string Ukgirlmp3 { get { return ukgirlmp3; } set { ukgirlmp3 = value; } }
		public string Ukboymp3 { get { return ukboymp3; } set { ukboymp3 = value; } }
		public string Usgirlmp3 { get { return usgirlmp3; } set { usgirlmp3 = value; } }
		public string Usboymp3 { get { return usboymp3; } set { usboymp3 = value; } }
	}
}
