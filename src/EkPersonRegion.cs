/*
 * Edits the region field of the local user row and sends it to register/updateuser. Awake reads
 * that row and wires the buttons, and Start copies its Region into the field.
 * usernameOnValueChanged compares later edits against it to enable Done and show the clear
 * control. OnDoneButton queues a wait job whose callback posts the text. On success the row is
 * replaced from the response, user is switched to the new row, EkInitManager's User is cleared,
 * and the panel slides out before FinishDone runs. showRegionBox does not reload the field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// This editor caches its own user row from the database instead of reading the loaded User. It
/// posts the text under rowname "region".
/// </summary>
public class EkPersonRegion : MonoBehaviour
{
    public delegate void FinishDelegate();

    [SerializeField] private GameObject regionBox;

    [SerializeField] private Button backButton;

    [SerializeField] private Button doneButton;

    [SerializeField] private Text doneText;

    [SerializeField] private InputField textField;

    [SerializeField] private GameObject clear;

    [SerializeField] private Button clearButton;

    /// <summary>
    /// Row read in Awake and replaced after a save. It is used only to fill the field in Start and
    /// to compare against edits.
    /// </summary>
    private ek_users user;

    private FinishDelegate mFinishDone;

    public FinishDelegate FinishDone
    {
        get { return mFinishDone; }
        set { mFinishDone = value; }
    }

    private void OnEnable()
    {
        // Re-added on each enable; OnDisable clears runtime listeners, so it does not stack.
        textField.onValueChanged.AddListener(usernameOnValueChanged);
    }

    private void OnDisable()
    {
        textField.onValueChanged.RemoveAllListeners();
    }

    private void Awake()
    {
        // Single quotes in the stored randomid are doubled so the value stays inside the literal:
        // o'k gives WHERE randomid = 'o''k'. A missing randomid becomes "0".
        var selection = "WHERE randomid = '" + (Register.GetString("randomid", "0") ?? string.Empty).Replace("'", "''") + "'";
        var users = EkInitManager.Instance.selectData_ek_users(selection);
        // user stays null when no row matches. Start then leaves the field empty, and the
        // text-change and Done handlers take any text as changed.
        if (users != null) user = users[0];

        // If Start's field assignment fires the text handler, that text equals user.Region, so
        // Done stays off while clear becomes visible.
        doneButton.enabled = false;
        doneText.color = EkInitManager.Instance.GreenColor(.5f);
        doneButton.onClick.AddListener(delegate { OnDoneButton(); });
        clearButton.onClick.AddListener(delegate { OnClearButton(); });
        // hiddenJobBox() fills finish with null, so backing out runs no FinishDone.
        backButton.onClick.AddListener(delegate { hiddenJobBox(); });
    }

    private void Start()
    {
        // The row is read once in Awake; a successful save from this panel refreshes user.
        if (user != null) textField.text = user.Region;
        regionBox.SetActive(true);
    }

    /// <summary>
    ///     修改个人区域
    /// </summary>
    public void OnDoneButton()
    {
        if (!string.IsNullOrEmpty(textField.text))
        {
            // Empty input shows a fading message. Text equal to user.Region sends nothing.
            if (user == null || textField.text.CompareTo(user.Region) != 0)
            {
                var job = new LoadingJobData(string.Empty);
                job.PutExtra("message", "请稍等...");
                // The post is built when the wait job finishes, reading textField.text at that
                // moment.
                job.finishedDelegate = delegate (List<object> a, LoadingJobController b)
                {
                    var url = new List<string>();
                    url.Add(EkInitManager.Instance.BaseServerUrl);
                    url.Add("register");
                    url.Add("updateuser");
                    var data = new Dictionary<string, string>();
                    data.Add("userid", Register.GetString("userid", "0"));
                    data.Add("rowname", "region");
                    data.Add("value", textField.text);

                    var headers = new Dictionary<string, string>();
                    headers.Add("Content-Type", "application/json");
                    var assembleUrl = Http.CreateURL(url);
                    var request = new HttpData(assembleUrl);
                    request.headers = headers;
                    request.datas = data;
                    request.popUp = false;
                    request.finishedDelegate = delegate (UnityWebRequest www)
                    {
                        // Close runs before every branch below.
                        SceneManager.Instance.Close();
                        // Null and error responses queue different fading messages. The panel, the
                        // text and user stay as they were.
                        if (www == null)
                        {
                            var jobData = new LoadingJobData(string.Empty);
                            jobData.dialogType = DialogType.FadeInOrOut;
                            jobData.PutExtra("message", "连接用户服务器失败！");
                            SceneManager.Instance.LoadingJob(jobData);
                        }
                        else if (www.isError)
                        {
                            var jobData = new LoadingJobData(string.Empty);
                            jobData.dialogType = DialogType.FadeInOrOut;
                            jobData.PutExtra("message", "连接用户服务器超时！");
                            SceneManager.Instance.LoadingJob(jobData);
                        }
                        else
                        {
                            Debug.Log(www.downloadHandler.text);
                            var jsonNode = JsonUtil.FromJson(www.downloadHandler.text);
                            // bool.Parse accepts only True or False, in any letter case, and
                            // throws FormatException otherwise.
                            if (bool.Parse(jsonNode["success"].ToString()))
                            {
                                // Without udata nothing local changes and user keeps its old
                                // Region, yet the panel still slides out.
                                if (jsonNode["udata"] != null)
                                {
                                    // 标记删除
                                    var selection = "WHERE randomid = '" + (Register.GetString("randomid", "0") ?? string.Empty).Replace("'", "''") + "'";
                                    var users = EkInitManager.Instance.selectData_ek_users(selection);
                                    // Only the first row returned is deleted. A null result means
                                    // the new row is simply inserted.
                                    if (users != null)
                                    {
                                        var oldUser = users[0];
                                        EkInitManager.Instance.deleteData_ek_users(oldUser);
                                    }

                                    var node = jsonNode["udata"] as IDictionary;
                                    var userOut = JsonUtil.FromJson<ek_users>(node);
                                    EkInitManager.Instance.inseartData_ek_users(userOut);
                                    // Pointing user at the inserted row makes later edits compare
                                    // against the Region from udata rather than the value read in
                                    // Awake.
                                    user = userOut;

                                    // This panel keeps its own user, so clearing EkInitManager's
                                    // User does not change its comparisons.
                                    EkInitManager.Instance.User = null;
                                    // end

                                    EkInitManager.Instance.processAssignment((int)Assignment.user, EkLessonExtraConstant.formatDate2(), "1525");
                                }
                                // FinishDone runs one frame later, right after the slide-out
                                // begins.
                                hiddenJobBox(FinishDone);
                            }
                            else
                            {
                                var jobData = new LoadingJobData(string.Empty);
                                jobData.dialogType = DialogType.FadeInOrOut;
                                jobData.PutExtra("message", "无法完成修改！");
                                SceneManager.Instance.LoadingJob(jobData);
                            }
                        }
                    };
                    HttpManager.Instance.Post(request);
                };
                SceneManager.Instance.LoadingJob(job);
            }
        }
        else
        {
            var jobData = new LoadingJobData(string.Empty);
            jobData.dialogType = DialogType.FadeInOrOut;
            jobData.PutExtra("message", "区域不能为空！");
            SceneManager.Instance.LoadingJob(jobData);
        }
    }

    public void OnClearButton()
    {
        textField.text = string.Empty;
        // Emptying a nonempty field also runs the text handler, which disables and dims Done.
        clear.SetActive(false);
    }

    public void showRegionBox()
    {
        Debug.Log("showRegionBox");
        // The field is not reloaded here; it keeps whatever was last typed or saved, unlike the
        // job and introduction editors.
        StartCoroutine(MoveIn(regionBox));
    }

    public void hiddenRegionBox()
    {
        // This one-argument MoveOut call binds to the overload without finish, which C# prefers
        // over the one needing a default argument.
        StartCoroutine(MoveOut(regionBox));
    }

    public void hiddenJobBox(FinishDelegate finish = null)
    {
        StartCoroutine(MoveOut(regionBox, finish));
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
        anim.MoveOut(eGUIMove.SelfAndChildren);
    }

    private IEnumerator MoveOut(GameObject box, FinishDelegate finish = null)
    {
        yield return null;
        var anim = box.GetComponent<GEAnim>();
        anim.MoveOut(eGUIMove.SelfAndChildren);
        // finish fires in the same frame MoveOut begins, without waiting on the animation.
        if (finish != null) finish();
    }

    /// <summary>
    /// Ignores str. Empty text hides clear and disables Done. Other text shows clear and enables
    /// Done when it differs from user.Region. Text equal to Region leaves Done as it was: with
    /// Region "East", typing "Eas" enables Done, and retyping "East" keeps it enabled.
    /// </summary>
    private void usernameOnValueChanged(string str)
    {
        if (string.IsNullOrEmpty(textField.text))
        {
            if (clear.activeSelf) clear.SetActive(false);
            if (doneButton.enabled)
            {
                doneButton.enabled = false;
                doneText.color = EkInitManager.Instance.GreenColor(.5f);
            }
        }
        else
        {
            if (!clear.activeSelf) clear.SetActive(true);
            if (user == null || textField.text.CompareTo(user.Region) != 0)
            {
                if (doneButton.enabled) return;
                doneButton.enabled = true;
                doneText.color = EkInitManager.Instance.GreenColor( 1f);
            }
        }
    }
}
