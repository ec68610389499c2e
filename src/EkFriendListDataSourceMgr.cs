using UnityEngine;

/// <summary>
/// The friends screen's data source. Its object carries the screen's boxes, the chat box and its
/// message list among them.
/// </summary>
public class EkFriendListDataSourceMgr : MonoBehaviour
{
    private static EkFriendListDataSourceMgr instance;

    public static EkFriendListDataSourceMgr Get
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<EkFriendListDataSourceMgr>();
            return instance;
        }
    }
}
