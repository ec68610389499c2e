/*
 * Runs a slide-in editor for a group's introduction. showGroupInfoBox loads systemchannel.Info
 * into the input field and slides the panel in. The value-changed listener keeps the character
 * counter, the clear control and the Done button in step with the text. Done copies non-empty text
 * into groupInfoText and slides out, after which FinishDone runs if set. The edited text is not
 * posted to the server here.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EvroRo;
using ElroLin;

public class EkFriendGroupInfoBox : MonoBehaviour {
    [SerializeField]
    private GameObject groupInfoBox;
    [SerializeField]
    private InputField groupInfoInputField;
    [SerializeField]
    private Text groupInfoText;
    [SerializeField]
    private Button doneButton;
    [SerializeField]
    private Text doneText;
    [SerializeField]
    private GameObject clear;
    [SerializeField]
    private Button clearButton;
    [SerializeField]
    private Text promptText;

    private string oldText;

    /// <summary>
    /// Set by the opener before showGroupInfoBox; when it is null, reset keeps whatever the field
    /// already holds.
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
        groupInfoInputField.onValueChanged.AddListener(groupInfoOnValueChanged);
        
    }

    private void OnDisable()
    {
        groupInfoInputField.onValueChanged.RemoveAllListeners();
    }

    // Use this for initialization
    void Start () {

        Debug.Log("EkFriendGroupInfoBox Start");
        groupInfoBox.SetActive(true);

        // The counter shows the field length over 200; for example, 57 characters give 57/200
        // followed by the suffix.
        promptText.text = groupInfoInputField.text.Length.ToString() + "/200字";
        // Done starts disabled and dimmed to half-alpha green. It becomes usable only when the
        // field has text, which reset may have put there already.
        doneButton.enabled = false;
        doneText.color = EkInitManager.Instance.GreenColor(0.5f);
        groupInfoOnValueChanged(groupInfoInputField.text);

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
            groupInfoInputField.text = systemchannel.Info;
        }
        oldText = groupInfoInputField.text;
    }

    public void showGroupInfoBox()
    {
        Debug.Log("EkFriendGroupInfoBox");
        reset();
        StartCoroutine(MoveIn(groupInfoBox,0.0f));
    }

    public void hiddenGroupInfoBox()
    {
        StartCoroutine(MoveOut(groupInfoBox));
    }

    public void OnClearButton()
    {
        // The clear control is hidden here directly as well.
        groupInfoInputField.text = string.Empty;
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

        // The text goes into groupInfoText only; saving it to the server is left to the caller.
        groupInfoText.text = groupInfoInputField.text;
        StartCoroutine(MoveOut(groupInfoBox));
    }


    bool validateInputField()
    {
        if (string.IsNullOrEmpty(groupInfoInputField.text))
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
        anim.AnimDone = delegate {
            if (FinishDone != null)
            {
                FinishDone();
            }
        };
        anim.MoveOut(eGUIMove.SelfAndChildren);
    }

    /// <summary>
    /// str is ignored and the field is read instead. The button and color change only when the text
    /// flips between empty and non-empty: empty hides clear and dims Done to 0.5 alpha, while any
    /// text shows clear and sets full alpha.
    /// </summary>
    private void groupInfoOnValueChanged(string str)
    {
        promptText.text = groupInfoInputField.text.Length.ToString() + "/200字";
        if (string.IsNullOrEmpty(groupInfoInputField.text))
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
