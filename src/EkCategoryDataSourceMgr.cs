using UnityEngine;

/// <summary>
/// Data source of the category lists; the set scene only holds a reference to it.
/// </summary>
public class EkCategoryDataSourceMgr : MonoBehaviour
{
}
