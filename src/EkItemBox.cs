using UnityEngine;

/// <summary>
/// A list entry's button, holding the row it stands for.
/// </summary>
public class EkItemBox : MonoBehaviour
{
	public object dataObject;
}
