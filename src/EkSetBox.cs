/*
 * Slides the settings panel in and out through its GEAnim, each move run as a coroutine. Only
 * hiding reports its end, through FinishDone.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Root settings panel. Its FinishDone fires after the slide-out animation has finished.
/// </summary>
public class EkSetBox : MonoBehaviour
{
    public delegate void FinishDelegate();

    [SerializeField] private GameObject setBox;

    private FinishDelegate mFinishDone;

    public FinishDelegate FinishDone
    {
        get { return mFinishDone; }
        set { mFinishDone = value; }
    }

    private void Start()
    {
        Debug.Log("EkSetBox Start");
        // The panel is made active first so its animation has a live object to move.
        setBox.SetActive(true);
    }

    public void showSetBox()
    {
        StartCoroutine(MoveIn(setBox));
    }

    public void hiddenSetBox()
    {
        StartCoroutine(MoveOut(setBox));
    }

    private IEnumerator MoveIn(GameObject box, float time = 0.0f)
    {
        yield return new WaitForSeconds(time);
        var anim = box.GetComponent<GEAnim>();
        anim.Reset();
        anim.MoveIn(eGUIMove.SelfAndChildren);
    }

    private IEnumerator MoveOut(GameObject box)
    {
        // Waiting one frame means the slide-out starts on the frame after hiddenSetBox is called.
        yield return null;
        var anim = box.GetComponent<GEAnim>();
        // FinishDone is read only when the animation ends, so a handler assigned after hiding
        // starts still runs.
        anim.AnimDone = delegate ()
        {
            if (FinishDone != null)
                FinishDone();
        };
        anim.MoveOut(eGUIMove.SelfAndChildren);
    }
}
