using System.Collections.Generic;
using ElroLin;
using UnityEngine.UI;

/// <summary>
/// The person tab's list. While nobody is signed in each entry opens LoginScene; once signed in the first
/// entry opens PersonScene and the other SetScene. The list is read again when the login or person scene
/// reports it is done.
/// </summary>
public class EkHomePersonScrollView : EkItemScrollView
{
	public void refreshListView()
	{
		List<ItemData> items = EkHomePersonDataSourceMgr.Get.mItemDataList;
		showItems(items);
		for (int i = 0; i < rows.Count; i++)
		{
			ItemData item = items[i];
			rows[i].GetComponent<Button>().onClick.AddListener(() => itemButtonClick(item));
		}
	}

	public void itemButtonClick(ItemData item)
	{
		EkLessonManager.Instance.playAudio("mainclick");
		LoadingJobData jobData = new LoadingJobData(string.Empty);
		jobData.finishedDelegate = (List<object> obj, LoadingJobController job) =>
		{
			EkHomePersonDataSourceMgr.Get.DoRefreshDataSource();
			refreshListView();
		};
		if (!EkHomePersonDataSourceMgr.Get.isLogin())
		{
			SceneManager.Instance.ShowPopUp("LoginScene", jobData, null, null);
		}
		else if (item.mIndex == 0)
		{
			SceneManager.Instance.ShowPopUp("PersonScene", jobData, null, null);
		}
		else
		{
			LoadingJobData setData = new LoadingJobData("SetScene");
			setData.PutExtra("message", string.Empty);
			setData.nextScenePopUp = true;
			SceneManager.Instance.LoadingJob(setData);
		}
	}
}
