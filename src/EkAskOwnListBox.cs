/*
 * Slides a panel listing the user's own questions in and out with GEAnim, and runs FinishDone when
 * the slide-out ends. Awake first moves the content's bottom edge up by the height getAdHeight
 * returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ElroLin;
using UnityEngine.Networking;
using EvroRo;
using UnityEngine.UI; 

public class EkAskOwnListBox : MonoBehaviour
{
    [SerializeField]
    private GameObject askownlistBox;
    public GameObject contentbox;



    public delegate void FinishDelegate();
    private FinishDelegate mFinishDone;

    public FinishDelegate FinishDone
    {
        get { return mFinishDone; }
        set { mFinishDone = value; }
    }

 

    void Awake()
    {
        processScreen();
    }

    /// <summary>
    /// offsetMin.y is the bottom edge's offset from its anchors, so a height of 100 keeps the
    /// lowest 100 units clear.
    /// </summary>
    public void processScreen()
    {
        RectTransform rect = contentbox.GetComponent<RectTransform>();
        Vector2 offSite = rect.offsetMin;
        offSite.y = EkInitManager.Instance.getAdHeight();
        rect.offsetMin = offSite;
    }

    void Start()
    {
        Debug.Log("EkSetAboutBox Start");
        askownlistBox.SetActive(true);
    }

    public void showAskOwnListBox()
    {
        Debug.Log("showRootCategoryBox");
        StartCoroutine(MoveIn(askownlistBox, 0));
    }

    public void hiddenAskOwnListBox()
    {
        StartCoroutine(MoveOut(askownlistBox));
    }

    IEnumerator MoveIn(GameObject box, float time)
    {
        yield return new WaitForSeconds(time);
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.Reset();
        anim.MoveIn(eGUIMove.SelfAndChildren);
    }

    IEnumerator MoveOut(GameObject box)
    {
        // Waits one frame before starting the exit; FinishDone runs at its end only if it is set.
        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.AnimDone = delegate ()
        {
            if (FinishDone != null)
            {
                FinishDone();
            }
        };

        anim.MoveOut(eGUIMove.SelfAndChildren);
    }

}
