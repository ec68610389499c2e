using UnityEngine;

/// <summary>
/// The two backgrounds of an on/off slider bar: bg1 shows the off state, bg2 the on state.
/// </summary>
public class EkFriendGroupBarBox : MonoBehaviour
{
    public GameObject bg1;
    public GameObject bg2;
}
