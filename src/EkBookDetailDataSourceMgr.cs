using System;
using System.Collections.Generic;
using CydeLin;
using ElroLin;
using EvroRo;

/// <summary>
/// The lesson detail page: bookItemData, the lesson shown, with its store row, category, related
/// lessons, reviews and whether its resources are current; and the page's four rows (mIndex 0 the top,
/// 1 the information, 2 the description, 3 the reviews).
/// </summary>
public class EkBookDetailDataSourceMgr : EkItemDataSourceMgr<EkBookDetailDataSourceMgr>
{
	public ItemData bookItemData;

	/// <summary>
	/// Fills bookData for its lesson (mLesson, or the one of mUserLesson), then reads the lesson's
	/// resource index: when the stored copy is missing or older, the lesson is queued on
	/// EkInitManager.bookUpdateList. done runs once that is known (or the index could not be read).
	/// </summary>
	public void DoRefreshDataSource(ItemData bookData, Action done)
	{
		EkInitManager init = EkInitManager.Instance;
		bookItemData = bookData;
		ek_system_lesson lesson = bookData.mLesson as ek_system_lesson;
		if (lesson == null)
		{
			lesson = init.SystemQuery.SELECT<ek_system_lesson>("lessonid", ((ek_user_lesson)bookData.mUserLesson).Lessonid)[0];
			bookData.mLesson = lesson;
		}
		bookData.mUserLesson = userLesson(lesson.Lessonid);
		ek_system_category_lesson[] categories = init.SystemQuery.SELECT<ek_system_category_lesson>("lessonid", lesson.Lessonid);
		if (categories != null)
		{
			bookData.mCategory = categories[0];
			bookData.mCateName = categories[0].Path;
		}
		ek_system_store store;
		init.BookStoreDictionary.TryGetValue(lesson.Lessonid.ToString(), out store);
		bookData.mSystemStore = store;
		bookData.mSpriteName = lesson.Image.Replace(".png", string.Empty);
		List<ek_system_lesson> lessons = new List<ek_system_lesson>();
		foreach (int id in new int[] { lesson.Lessonid, lesson.Baselessonid, lesson.Relativelessonid })
		{
			if (id != 0) lessons.AddRange(init.SystemQuery.SELECT<ek_system_lesson>("lessonid", id) ?? new ek_system_lesson[0]);
		}
		bookData.mBookLessonList = lessons;
		List<ek_lesson_feedback> reviews = new List<ek_lesson_feedback>(init.SystemQuery.SELECT<ek_lesson_feedback>("lessonid", lesson.Lessonid) ?? new ek_lesson_feedback[0]);
		bookData.mLessonFeedback = reviews;
		bookData.mUser = new List<ek_users>(init.SystemQuery.SELECT<ek_users>(string.Empty) ?? new ek_users[0]);
		mItemDataList.Clear();
		for (int i = 0; i < 4; i++)
		{
			ItemData row = new ItemData();
			row.mIndex = i;
			mItemDataList.Add(row);
		}
		checkResource(lesson, done);
	}

	/// <summary>
	/// The stored user's row of the lesson, or null while it is not taken.
	/// </summary>
	public ek_user_lesson userLesson(int lessonid)
	{
		return Array.Find(EkInitManager.Instance.UserQuery.SELECT<ek_user_lesson>("lessonid", lessonid) ?? new ek_user_lesson[0], l => l.Userid == userid());
	}

	private void checkResource(ek_system_lesson lesson, Action done)
	{
		EkInitManager init = EkInitManager.Instance;
		init.downloadAssetBundleIndex = 0;
		init.downloadAssetBundleCount = 0;
		init.bookUpdateList.Clear();
		List<string> urlParts = new List<string>();
		urlParts.Add(init.BaseDataUrl);
		urlParts.Add(Encrypt.SHA1Key(init.InnerBuildingVersion + "SALT_PLACEHOLDER"));
		urlParts.Add("book");
		urlParts.Add(lesson.Assetbundle);
		urlParts.Add("resource");
		AssetBundleInitialMultipleDownloader index = new AssetBundleInitialMultipleDownloader(Http.CreateURL(urlParts, "json", null), string.Empty, "unity3d", lesson);
		index.aEvent = (AssetBundleInitalStatus status) =>
		{
			if (status == AssetBundleInitalStatus.Over)
			{
				bookItemData.mDownloadStatus = BookDownloadStatus.Download;
				if (index.bookDownloadItemData != null)
				{
					bookItemData.mDownloadStatus = index.bookDownloadItemData.mDownloadStatus;
					init.bookUpdateList.Add(index.bookDownloadItemData);
					init.downloadAssetBundleCount += index.bookDownloadItemData.mAssetBuntleCount;
				}
			}
			if (status == AssetBundleInitalStatus.Over || status == AssetBundleInitalStatus.HttpError || status == AssetBundleInitalStatus.HttpTimeover)
			{
				done();
			}
		};
		index.Download();
	}
}
