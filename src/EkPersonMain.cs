/*
 * Slides the person panel in and out with GEAnim and, after a slide-out, reports completion
 * through FinishDone.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ElroLin;
using EvroRo;
using UnityEngine;

public class EkPersonMain : MonoBehaviour
{
    public delegate void FinishDelegate();

    [SerializeField] private GameObject personBox;

    private FinishDelegate mFinishDone;

    public FinishDelegate FinishDone
    {
        get { return mFinishDone; }
        set { mFinishDone = value; }
    }

    private void Start()
    {
        Debug.Log("EkPersonMain Start");
        // Activates the panel once; showPersonBox and hiddenPersonBox then drive it.
        personBox.SetActive(true);
    }

    public void showPersonBox()
    {
        Debug.Log("showRootCategoryBox");
        StartCoroutine(MoveIn(personBox));
    }

    public void hiddenPersonBox()
    {
        StartCoroutine(MoveOut(personBox));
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
        yield return null;
        var anim = box.GetComponent<GEAnim>();
        // AnimDone is assigned before MoveOut starts, so FinishDone runs when GEAnim reports the
        // animation done rather than right away. A null FinishDone is skipped.
        anim.AnimDone = delegate ()
        {
            if (FinishDone != null)
                FinishDone();
        };
        anim.MoveOut(eGUIMove.SelfAndChildren);
    }
}
