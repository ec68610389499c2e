/// <summary>
/// The dictionary rows of one word: the word, its variants, roots, sentences and memory aid.
/// </summary>
public class WordData
{
    public object mWord;
    public object mVariant;
    public object mWordRoot;
    public object mBaseRoot;
    public object mBasePrev;
    public object mBaseSuffix;
    public object mWordSentence;
    public object mSentence;
    public object mRemember;
}
