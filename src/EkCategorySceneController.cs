using ElroLin;

/// <summary>
/// The category scene's controller. Whoever opens the scene may hand it a FinishDelegate to run when
/// it is done.
/// </summary>
public class EkCategorySceneController : EkSceneController
{
	public delegate void FinishDelegate();
}
