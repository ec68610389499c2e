using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One example sentence of a word; "#==#" marks where the word goes. Its meaning is the
	/// ek_english_sentence of sentenceid.
	/// </summary>
	[Table("ek_english_word_sentence", false)]
	public class ek_english_word_sentence
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int wordid = 0;
		private int sentenceid = 0;
		private string sentence = string.Empty;
		private string sentenceword = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Wordid { get { return wordid; } set { wordid = value; } }
		public int Sentenceid { get { return sentenceid; } set { sentenceid = value; } }
		public string Sentence { get { return sentence; } set { sentence = value; } }
		public string Sentenceword { get { return sentenceword; } set { sentenceword = value; } }
	}
}
