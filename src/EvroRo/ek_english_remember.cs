/*
 * Row model of memory hints; a table Query creates for it holds wordid as a plain INTEGER with no
 * foreign-key constraint.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// A memory hint for one dictionary word.
	/// </summary>
	[Table("ek_english_remember", false)]
	public class ek_english_remember
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int wordid = 0;
		private string content = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Wordid { get { return wordid; } set { wordid = value; } }
		public string Content { get { return content; } set { content = value; } }
	}
}
