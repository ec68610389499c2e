using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A box of a game's tiles (choices, answer slots or letters), in order.
/// </summary>
public class EkPlayModelSelectBox : MonoBehaviour
{
    public List<GameObject> itemList = new List<GameObject>();
}
