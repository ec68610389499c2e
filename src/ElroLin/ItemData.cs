namespace ElroLin
{
    /// <summary>
    /// One entry of a list view: the rows and art it shows, each kept as an object and cast by the
    /// view that reads it.
    /// </summary>
    public class ItemData
    {
        public int mIndex;
        public string mName = string.Empty;
        public string mCateName = string.Empty;
        public string mSpriteName = string.Empty;
        public object mSprite;
        public object mStudyStatusSprite;
        public object mStudyStatusSprite2;
        public object mData;
        public object mUser;
        public object mFriend;
        public object mRole;
        public object mLesson;
        public object mUserLesson;
        public object mLessonSkill;
        public object mUserLessonSkill;
        public object mLessonCategory;
        public object mCategory;
        public object mLessonAnswer;
        public object mLessonFeedback;
        public object mSystemStore;
        public object mSystemLessonStatistic;
        public object mSystemResourceVersion;
        public object mUserResourceVersion;
        public object mBookLessonList;
        public object mLessonAsk;
        public int mPage;
        public BookDownloadStatus mDownloadStatus = BookDownloadStatus.NONE;
        public int mAssetBuntleCount;
        public int mTestScopeType;
        public int mTestScopeValue;
        public bool isTool;
        public bool isUpdate;
    }
}
