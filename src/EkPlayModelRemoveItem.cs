using System.Collections;
using UnityEngine;

/// <summary>
/// A tile that a paid hint burns away: showFire sinks its box by height and hides it.
/// </summary>
public class EkPlayModelRemoveItem : MonoBehaviour
{
    public GameObject box;
    public float height;

    public void showFire()
    {
        StartCoroutine(fire());
    }

    private IEnumerator fire()
    {
        Vector3 start = box.transform.localPosition;
        for (float time = 0f; time < 0.5f; time += Time.deltaTime)
        {
            box.transform.localPosition = start - new Vector3(0, height * time / 0.5f, 0);
            yield return null;
        }
        box.SetActive(false);
        box.transform.localPosition = start;
    }
}
