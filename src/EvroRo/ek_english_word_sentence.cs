using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One example sentence of a word; "#==#" marks where the word goes.
	/// </summary>
	[Table("ek_english_word_sentence", false)]
	public class ek_english_word_sentence
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private string sentence = string.Empty;
		private string sentenceword = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public string Sentence { get { return sentence; } set { sentence = value; } }
		public string Sentenceword { get { return sentenceword; } set { sentenceword = value; } }
	}
}
