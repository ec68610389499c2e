/*
 * Row model whose seven form fields are all strings; in a table Query creates, each becomes TEXT
 * NOT NULL DEFAULT '', and INSERT writes every one, so an unset form is stored as an empty string.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// The inflected forms of one dictionary word.
	/// </summary>
	[Table("ek_english_variant", false)]
	public class ek_english_variant
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		/// <summary>
		/// Query.SELECT&lt;ek_english_variant&gt;("wordid", 12) looks rows up by this column,
		/// building WHERE wordid = $p0 with $p0 bound to 12.
		/// </summary>
		private int wordid = 0;
		private string complex = string.Empty;
		private string thirdsingle = string.Empty;
		private string presentpart = string.Empty;
		private string pasttense = string.Empty;
		private string passpart = string.Empty;
		private string comparative = string.Empty;
		private string superlative = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Wordid { get { return wordid; } set { wordid = value; } }
		public string Complex { get { return complex; } set { complex = value; } }
		public string Thirdsingle { get { return thirdsingle; } set { thirdsingle = value; } }
		public string Presentpart { get { return presentpart; } set { presentpart = value; } }
		public string Pasttense { get { return pasttense; } set { pasttense = value; } }
		public string Passpart { get { return passpart; } set { passpart = value; } }
		public string Comparative { get { return comparative; } set { comparative = value; } }
		public string Superlative { get { return superlative; } set { superlative = value; } }
	}
}
