using UnityEngine;

/// <summary>
/// A falling tile: once placed in its box and after delaytime seconds, it moves speed units a frame
/// (at 60 frames a second; negative is down).
/// </summary>
public class EkPlayModelDropItem : MonoBehaviour
{
    public float speed;
    public float delaytime;

    void Update()
    {
        if (transform.parent == null) return;
        if (delaytime > 0f)
        {
            delaytime -= Time.deltaTime;
            return;
        }
        transform.localPosition += new Vector3(0, speed * 60f * Time.deltaTime, 0);
    }
}
