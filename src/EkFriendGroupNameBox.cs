/*
 * Runs a slide-in editor for a group's name. showFriendGroupNameBox loads systemchannel.Showname,
 * remembers it as oldText and slides the panel in. The listener enables Done and the clear control
 * only while the field has text. Done copies the name into groupNameText and slides out, while
 * hiddenFriendGroupNameBox puts oldText back before sliding out. FinishDone runs after either
 * slide-out if set, and nothing is sent to the server here.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EvroRo;
using ElroLin;

public class EkFriendGroupNameBox : MonoBehaviour {
    [SerializeField]
    private GameObject groupNameBox;
    [SerializeField]
    private InputField groupNameInputField;
    [SerializeField]
    private Text groupNameText;
    [SerializeField]
    private Button doneButton;
    [SerializeField]
    private Text doneText;
    [SerializeField]
    private GameObject clear;
    [SerializeField]
    private Button clearButton;

    /// <summary>
    /// The text as loaded by reset, restored when the box is hidden without Done.
    /// </summary>
    private string oldText;

    /// <summary>
    /// Set by the opener before showFriendGroupNameBox; when it is null, reset keeps the field's
    /// current text.
    /// </summary>
    public ek_system_channels systemchannel;

    private FinishDelegate mFinishDone;

    public FinishDelegate FinishDone
    {
        get { return mFinishDone; }
        set { mFinishDone = value; }
    }

    //开关选择徽标 UI响应
    private void OnEnable()
    {
        // Added on each enable and cleared in OnDisable, so only one listener is attached at a
        // time.
        groupNameInputField.onValueChanged.AddListener(groupNameOnValueChanged);
        
    }

    private void OnDisable()
    {
        groupNameInputField.onValueChanged.RemoveAllListeners();
    }

    // Use this for initialization
    void Start () {

        Debug.Log("EkFriendGroupNameBox Start");
        groupNameBox.SetActive(true);

        // Done starts disabled and dimmed to half-alpha green. It becomes usable only when the
        // field has text, which reset may have put there already.
        doneButton.enabled = false;
        doneText.color = EkInitManager.Instance.GreenColor(0.5f);
        groupNameOnValueChanged(groupNameInputField.text);

        doneButton.onClick.AddListener(() =>
        {
            OnDoneButton();
        });

        clearButton.onClick.AddListener(() =>
        {
            OnClearButton();
        });
    }

    public void reset()
    {
        if (systemchannel != null)
        {
            groupNameInputField.text = systemchannel.Showname;
        }
        oldText = groupNameInputField.text;
    }

    public void showFriendGroupNameBox()
    {
        Debug.Log("EkFriendGroupNameBox");
        reset();
        StartCoroutine(MoveIn(groupNameBox,0.0f));
    }

    public void hiddenFriendGroupNameBox()
    {
        // Discards any typing by restoring the loaded text before the slide-out.
        groupNameInputField.text = oldText;
        StartCoroutine(MoveOut(groupNameBox));
    }

    public void OnClearButton()
    {
        groupNameInputField.text = string.Empty;
        clear.SetActive(false);
    }

    public void OnDoneButton()
    {
        if (validateInputField() == false)
        {
            LoadingJobData loadingjob = new LoadingJobData(string.Empty);
            loadingjob.dialogType = DialogType.FadeInOrOut;
            loadingjob.PutExtra("message", "内容不能为空！");

            SceneManager.Instance.LoadingJob(loadingjob);

            return;
        }

        // The name goes to groupNameText only; systemchannel.Showname is not changed here.
        groupNameText.text = groupNameInputField.text;
        StartCoroutine(MoveOut(groupNameBox));
    }

    bool validateInputField()
    {
        if (string.IsNullOrEmpty(groupNameInputField.text))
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
        // Waits a frame, then sets AnimDone, replacing any earlier handler, before moving out.
        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.AnimDone = delegate {
            if (FinishDone != null)
            {
                FinishDone();
            }
        };
        anim.MoveOut(eGUIMove.SelfAndChildren);
    }

    /// <summary>
    /// Works like the introduction box but without a counter. Only a flip between empty and
    /// non-empty changes the clear control and the Done alpha, which is 0.5 when empty and 1.0
    /// otherwise.
    /// </summary>
    private void groupNameOnValueChanged(string str)
    {
        if (string.IsNullOrEmpty(groupNameInputField.text))
        {
            if (clear.activeSelf)
            {
                clear.SetActive(false);
            }

            if (doneButton.enabled == true)
            {
                doneButton.enabled = false;
                doneText.color = EkInitManager.Instance.GreenColor(0.5f);
            }
        }
        else
        {
            if (clear.activeSelf == false)
            {
                clear.SetActive(true);
            }

            if (doneButton.enabled == false)
            {
                doneButton.enabled = true;
                doneText.color = EkInitManager.Instance.GreenColor(1.0f);
            }
        }
    }

    public delegate void FinishDelegate();
}
