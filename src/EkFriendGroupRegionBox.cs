/*
 * Edits the group's region text in a sliding panel with a clear button and a Done button. reset
 * loads the field from systemchannel.Region and saves that text in oldText. Typing goes through
 * groupRegionOnValueChanged, which shows or hides clear and enables or dims Done. Done copies a
 * non-empty field into groupRegionText and slides the panel out. Hiding without Done puts oldText
 * back first, discarding the edit. Either way, the move-out ends by calling FinishDone if it is
 * set.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;



public class EkFriendGroupRegionBox : MonoBehaviour

{

    [SerializeField] private GameObject groupRegionBox;

    [SerializeField] private InputField groupRegionInputField;

    [SerializeField] private Text groupRegionText;

    [SerializeField] private Button doneButton;

    [SerializeField] private Text doneText;



    [SerializeField] private GameObject clear;

    [SerializeField] private Button clearButton;



    public EvroRo.ek_system_channels systemchannel;



    /// <summary>
    /// Field text captured by reset. hiddenFriendGroupRegionBox writes it back, so closing without
    /// Done discards edits.
    /// </summary>
    private string oldText;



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



    void OnEnable()

    {

        // The listener is added on each enable. OnDisable removes every onValueChanged listener,
        // so enable and disable cycles do not stack duplicate calls.
        groupRegionInputField.onValueChanged.AddListener(groupRegionOnValueChanged);



    }



    void OnDisable()

    {

        groupRegionInputField.onValueChanged.RemoveAllListeners();

    }



    void Start()

    {

        Debug.Log("EkFriendGroupRegionBox Start");

        groupRegionBox.SetActive(true);

        // Done starts disabled and dim. The handler is then run once by hand so that clear and
        // Done match any text already in the field.
        doneButton.enabled = false;

        doneText.color = EkInitManager.Instance.GreenColor(0.5f);

        groupRegionOnValueChanged(groupRegionInputField.text);



        doneButton.onClick.AddListener(() => {

            OnDoneButton();

        });



        clearButton.onClick.AddListener(() => {

            OnClearButton();

        });



    }



    public void reset()
    {
        // With no systemchannel the field keeps its current text, and that text still becomes
        // oldText.
        if (systemchannel != null)
        {
            groupRegionInputField.text = systemchannel.Region;
        }

        oldText = groupRegionInputField.text;
    }

    public void showFriendGroupRegionBox()

    {

        Debug.Log("EkFriendGroupRegionBox");
        // reset runs before every show, so each opening starts from the channel's region and
        // records a fresh oldText.
        reset();
        StartCoroutine(MoveIn(groupRegionBox, 0.0f));

    }



    public void hiddenFriendGroupRegionBox()

    {

        // Restores the text saved by reset before sliding out.
        groupRegionInputField.text = oldText;

        StartCoroutine(MoveOut(groupRegionBox));

    }



    public void OnClearButton()

    {

        // Setting the text to empty also reaches groupRegionOnValueChanged while the listener is
        // attached, which disables Done. Clear is hidden here directly.
        groupRegionInputField.text = string.Empty;

        clear.SetActive(false);

    }



    public void OnDoneButton()

    {



        // An empty field shows a fading message and leaves the box open. Nothing is copied in that
        // case.
        if (!validateInputField())
        {
            LoadingJobData job1 = new LoadingJobData(string.Empty);

            job1.dialogType = DialogType.FadeInOrOut;

            job1.PutExtra("message", "内容不能为空！");

            ElroLin.SceneManager.Instance.LoadingJob(job1);

            return;

        }



        // Only the Done path copies the field into groupRegionText. oldText is left unchanged
        // here.
        groupRegionText.text = groupRegionInputField.text;



        StartCoroutine(MoveOut(groupRegionBox));

    }



    bool validateInputField()
    {
        if (string.IsNullOrEmpty(groupRegionInputField.text))
        {
            return false;
        }



        return true;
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

        yield return null;

        GEAnim anim = box.GetComponent<GEAnim>();

        anim.AnimDone = () =>

        {

            if (FinishDone != null)

            {

                FinishDone();

            }

        };

        anim.MoveOut(eGUIMove.SelfAndChildren);

    }



    /// <summary>
    /// Reads the field's current text rather than str. State changes only when it flips: typing a
    /// first character shows clear and enables Done in full colour (GreenColor(1f)), and emptying
    /// the field hides clear and disables Done with GreenColor(0.5f).
    /// </summary>
    void groupRegionOnValueChanged(string str)

    {

        if (string.IsNullOrEmpty(groupRegionInputField.text))

        {

            if (clear.activeSelf)

            {

                clear.SetActive(false);

            }

            if (doneButton.enabled)

            {

                doneButton.enabled = false;

                doneText.color = EkInitManager.Instance.GreenColor(0.5f);

            }

        }

        else

        {

            if (!clear.activeSelf)

            {

                clear.SetActive(true);

            }

            if (!doneButton.enabled)

            {

                doneButton.enabled = true;

                doneText.color = EkInitManager.Instance.GreenColor(1f);

            }



        }



    }

}
