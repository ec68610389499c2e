/*
 * Animates a group photo panel in and out through the GEAnim component on groupPhoto. Start makes
 * the panel active. showFriendGroupPhotoBox plays the move-in, and hiddenFriendGroupPhotoBox plays
 * the move-out, after which the FinishDone callback runs if one is set.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;



public class EkFriendGroupPhotoBox : MonoBehaviour

{

    [SerializeField] private GameObject groupPhoto;



    public EvroRo.ek_system_channels systemchannel;



    public delegate void FinishDelegate();

    private FinishDelegate mFinishDone;

    /// <summary>
    /// FinishDone is read only when the move-out animation completes, so assigning it any time
    /// before then is enough.
    /// </summary>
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



    void Start()

    {

        Debug.Log("EkFriendGroupPhotoBox Start");

        groupPhoto.SetActive(true);

    }



    public void showFriendGroupPhotoBox()

    {

        Debug.Log("EkFriendGroupPhotoBox");

        StartCoroutine(MoveIn(groupPhoto, 0.0f));

    }



    public void hiddenFriendGroupPhotoBox()

    {

        StartCoroutine(MoveOut(groupPhoto));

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

        // The move-out waits one frame before it starts.
        yield return null;

        GEAnim anim = box.GetComponent<GEAnim>();

        // AnimDone is set before MoveOut starts, so the callback is in place when this animation
        // ends. It replaces any earlier AnimDone on the component.
        anim.AnimDone = () =>

        {

            if (FinishDone != null)

            {

                FinishDone();

            }

        };

        anim.MoveOut(eGUIMove.SelfAndChildren);

    }

}
