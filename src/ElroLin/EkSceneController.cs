namespace ElroLin
{
    /// <summary>
    /// Base of the app's scene controllers.
    /// </summary>
    public class EkSceneController : SSceneController
    {
    }
}
