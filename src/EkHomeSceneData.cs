/// <summary>
/// The home screen's "home" text asset: the names of the sprites its person tab loads.
/// </summary>
public class EkHomeSceneData
{
	public string[] _Sprite;
}
