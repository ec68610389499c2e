/*
 * Slides a member list panel in and out with GEAnim, and keeps the content object contentbox
 * inactive while the list is hidden. Awake hides contentbox, and showFriendListBox makes it active
 * again before the move-in. When the move-out finishes, contentbox is made inactive again before
 * FinishDone runs.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class EkFriendGroupUserListBox : MonoBehaviour

{

    [SerializeField] private GameObject listBox;

    public GameObject contentbox;



    public delegate void FinishDelegate();

    private FinishDelegate mFinishDone;

    public FinishDelegate FinishDone

    {

        set

        {

            mFinishDone = value;

        }

        get

        {

            return mFinishDone;

        }

    }



    void Awake()

    {

        // Hidden at load, so the content appears only once showFriendListBox is called.
        contentbox.SetActive(false);

    }



    void Start()

    {

        Debug.Log("EkFriendListBox Start");

        listBox.SetActive(true);

    }



    public void showFriendListBox()

    {

        Debug.Log("EkFriendListBox");

        contentbox.SetActive(true);

        StartCoroutine(MoveIn(listBox, 0.0f));

    }



    public void hiddenFriendListBox()

    {

        StartCoroutine(MoveOut(listBox));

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
        // Waits one frame before the move-out. contentbox is turned off only in AnimDone, so the
        // content stays visible while the panel slides away.
        yield return null;

        GEAnim anim = box.GetComponent<GEAnim>();

        anim.AnimDone = () =>
        {

            contentbox.SetActive(false);

            if (FinishDone != null)

            {

                FinishDone();

            }

        };


        anim.MoveOut(eGUIMove.SelfAndChildren);
    }
}
