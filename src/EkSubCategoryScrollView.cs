/// <summary>
/// Shows EkSubCategoryDataSourceMgr's rows, handing showItems the showCategoryLessons of this
/// object's EkCategorySceneController.
/// </summary>
public class EkSubCategoryScrollView : EkItemScrollView
{
	public void initScrollView()
	{
		showItems(EkSubCategoryDataSourceMgr.Get.mItemDataList, GetComponent<EkCategorySceneController>().showCategoryLessons);
	}
}
