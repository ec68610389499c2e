namespace ElroLin
{
    /// <summary>
    /// One word of a lesson as the study and game views use it: the word, its meaning, art and
    /// sound, and its state in the study queue.
    /// </summary>
    public class BookData
    {
        public int mWordId;
        public string mWord = string.Empty;
        public string mMean = string.Empty;
        public string mSelectMean = string.Empty;
        public int mWordCount;
        public int mMeanCount;
        public string mPhotoName = string.Empty;
        public string mMP3Name = string.Empty;
        public object mSprite;
        public object mENSound;
        /// <summary>
        /// The ek_book_word row.
        /// </summary>
        public object mCurrentData;
        /// <summary>
        /// The WordData with the word's dictionary rows.
        /// </summary>
        public object mBaseData;
        public object mTestData;
        /// <summary>
        /// The other words offered with this one as choices (List&lt;BookData&gt;).
        /// </summary>
        public object mSelectData;
        public string mRemoveOrder = "0";
        public int mNewOrOld;
        public int mNextNew;
        public int mYincang;
    }
}
