using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// The meaning of one example sentence.
	/// </summary>
	[Table("ek_english_sentence", false)]
	public class ek_english_sentence
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private string mean = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public string Mean { get { return mean; } set { mean = value; } }
	}
}
