using ElroLin;
using EvroRo;

/// <summary>
/// The open dictionary's words that begin with the typed text. currentQuery is the dictionary's
/// database, currentData the tool menu's item of it (the tool in mData, the dictionary's lesson in
/// mLesson).
/// </summary>
public class EkToolSearchDataSourceMgr : EkItemDataSourceMgr<EkToolSearchDataSourceMgr>
{
	public Query currentQuery;
	public ItemData currentData;

	public void DoRefreshDataSource(string text)
	{
		mItemDataList.Clear();
		ek_english_word[] words = currentQuery.SELECT<ek_english_word>("WHERE word LIKE $p0 ORDER BY word LIMIT 20", new object[] { text + "%" });
		foreach (ek_english_word word in words ?? new ek_english_word[0])
		{
			ItemData item = new ItemData();
			item.mIndex = mItemDataList.Count;
			item.mName = EkLessonManager.Instance.filterEnglishWord(word.Word) + "  " + EkLessonManager.Instance.filterEnglishWord(word.Mean);
			item.mData = word;
			mItemDataList.Add(item);
		}
	}

	/// <summary>
	/// The word as its result cards show it: its meaning and its rows of the dictionary (the variants,
	/// the roots with the meanings of its root, prefix and suffix, the example sentence with its meaning,
	/// the memory hint).
	/// </summary>
	public BookData getBookData(ek_english_word word)
	{
		WordData data = new WordData();
		data.mWord = word;
		data.mVariant = first(currentQuery.SELECT<ek_english_variant>("wordid", word.Wordid));
		ek_english_word_root root = first(currentQuery.SELECT<ek_english_word_root>("wordid", word.Wordid));
		data.mWordRoot = root;
		if (root != null)
		{
			data.mBaseRoot = rootBase(root.Baseroot);
			data.mBasePrev = rootBase(root.Baseprefix);
			data.mBaseSuffix = rootBase(root.Basesuffix);
		}
		ek_english_word_sentence sentence = first(currentQuery.SELECT<ek_english_word_sentence>("wordid", word.Wordid));
		data.mWordSentence = sentence;
		if (sentence != null)
		{
			data.mSentence = first(currentQuery.SELECT<ek_english_sentence>("id", sentence.Sentenceid));
		}
		data.mRemember = first(currentQuery.SELECT<ek_english_remember>("wordid", word.Wordid));
		BookData book = new BookData();
		book.mWordId = word.Wordid;
		book.mWord = EkLessonManager.Instance.filterEnglishWord(word.Word);
		book.mMean = EkLessonManager.Instance.filterEnglishWord(word.Mean);
		book.mBaseData = data;
		return book;
	}

	private ek_english_root_base rootBase(string name)
	{
		return string.IsNullOrEmpty(name) ? null : first(currentQuery.SELECT<ek_english_root_base>("name", name));
	}

	private static T first<T>(T[] rows) where T : class
	{
		return rows == null ? null : rows[0];
	}
}
