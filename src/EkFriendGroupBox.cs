/*
 * Drives the group panel in three modes on a single EkFriendGroupItemDetail layout: creating a
 * group (NEW), viewing one (DETAIL) and editing it (EDIT). resetGroup sets which boxes are shown
 * and how tall the panel is for the current grouptype. The caller fills userchannel, may set
 * FinishDone, and calls showFriendGroupBox, which reloads systemchannel from the local table
 * before drawing and sliding the panel in. Create, save, leave and slider changes each post to a
 * chat endpoint under EkInitManager's BaseServerUrl behind a loading dialog. The local channel
 * rows are updated through EkInitManager only when the server reports success. The name, region,
 * introduction and photo buttons hand systemchannel to sibling box components on the same
 * GameObject.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EvroRo;
using System;
using System.Collections.Generic;
using ElroLin;
using UnityEngine.Networking;


/// <summary>
/// Needs groupDetailBox to carry an EkFriendGroupItemDetail, and needs the photo, introduction,
/// name and region box components on this same GameObject, since the handlers fetch each of them
/// with GetComponent when they run.
/// </summary>
public class EkFriendGroupBox : MonoBehaviour {
    [SerializeField]
    private GameObject groupBox;
    [SerializeField]
    private Text groupTitle;
    [SerializeField]
    private Button modifyButton;
    [SerializeField]
    private Text modifyText;
    [SerializeField]
    private GameObject groupDetailBox;

    /// <summary>
    /// isverify and status mirror the two sliders as 0 or 1. Only the slider handlers set them, and
    /// they are what the create request sends; both start at 0.
    /// </summary>
    private int isverify = 0;
    private int status = 0;

    /// <summary>
    /// Starts as NEW, so the resetGroup in Awake, which runs before any caller has set fields,
    /// draws the create layout, and that layout reads neither channel.
    /// </summary>
    public GroupType grouptype = GroupType.NEW;

    /// <summary>
    /// The user's own row for the group, set by the caller. DETAIL reads its names and ids, and
    /// EDIT and the remove button need it set.
    /// </summary>
    public ek_user_channels userchannel;
    /// <summary>
    /// The group's shared row. showFriendGroupBox replaces it from the local table, and the sliders
    /// and saves write through it.
    /// </summary>
    public ek_system_channels systemchannel;

    private FinishDelegate mFinishDone;

    /// <summary>
    /// Called once the slide-out animation ends, if set; nothing in this class assigns it.
    /// </summary>
    public FinishDelegate FinishDone
    {
        get { return mFinishDone; }
        set { mFinishDone = value; }
    }

    //开关选择徽标 UI响应
    private void OnEnable()
    {
        // The slider lambdas ignore the new value, and the handlers read the slider again
        // themselves.
        EkFriendGroupItemDetail groupDetailBoxItem = groupDetailBox.GetComponent<EkFriendGroupItemDetail>();
        groupDetailBoxItem.ismodifySlider.onValueChanged.AddListener(delegate (float a) {
            OnValueChangedVerify();
        });

        groupDetailBoxItem.statusSlider.onValueChanged.AddListener(delegate (float a) {
            OnValueChangedStatus();
        });

        // This modifyButton is the panel's own edit/cancel toggle, not the detail item's
        // modifyButton, which saves the edits.
        modifyButton.onClick.AddListener(() =>
        {
            onModifyButtonClick();
        });

        groupDetailBoxItem.infoButton.onClick.AddListener(() =>
        {
            onInfoButtonClick();
        });

        groupDetailBoxItem.nameButton.onClick.AddListener(() =>
        {
            onNameButtonClick();
        });

        groupDetailBoxItem.regionButton.onClick.AddListener(() =>
        {
            onRegionButtonClick();
        });

        groupDetailBoxItem.faceButton.onClick.AddListener(() =>
        {
            onFaceButtonClick();
        });

    }

    /// <summary>
    /// Removes the slider and button listeners added in OnEnable, so each enable leaves exactly one
    /// listener per slider and button.
    /// </summary>
    private void OnDisable()
    {
        EkFriendGroupItemDetail groupDetailBoxItem = groupDetailBox.GetComponent<EkFriendGroupItemDetail>();
        groupDetailBoxItem.ismodifySlider.onValueChanged.RemoveAllListeners();
        groupDetailBoxItem.statusSlider.onValueChanged.RemoveAllListeners();
        modifyButton.onClick.RemoveAllListeners();
        groupDetailBoxItem.infoButton.onClick.RemoveAllListeners();
        groupDetailBoxItem.nameButton.onClick.RemoveAllListeners();
        groupDetailBoxItem.regionButton.onClick.RemoveAllListeners();
        groupDetailBoxItem.faceButton.onClick.RemoveAllListeners();
    }

    void Awake()
    {
        // Draws the NEW layout before the first frame. showFriendGroupBox draws again once the
        // caller has set the mode and the channels.
        resetGroup();
    }

    // Use this for initialization
    void Start () {
        Debug.Log("EkFriendGroupBox Start");
        groupBox.SetActive(true);

        // The add, save and remove listeners are added once here, and OnDisable leaves them in
        // place, so they persist across disable and enable without being added twice.
        EkFriendGroupItemDetail groupDetailBoxItem = groupDetailBox.GetComponent<EkFriendGroupItemDetail>();
        groupDetailBoxItem.addButton.onClick.AddListener(() =>
        {
            onGroupAddButtonClick();
        });

        groupDetailBoxItem.modifyButton.onClick.AddListener(() =>
        {
            onGroupModifyButtonClick();
        });

        groupDetailBoxItem.removeButton.onClick.AddListener(() =>
        {
            onGroupRemoveButtonClick();
        });

    }

    /// <summary>
    /// Hides every optional box first, then shows only the boxes for the current mode, so switching
    /// modes keeps nothing from the previous one. Panel height by case: NEW and EDIT 1235 + 150 =
    /// 1385, owner DETAIL 1165 + 150 = 1315, member DETAIL 1165 - 290 + 150 = 1025.
    /// </summary>
    void resetGroup()
    {
        // Stays 0 if grouptype matches none of the three branches, which leaves the panel at zero
        // height.
        float groupH = 0.0f;

        EkFriendGroupItemDetail groupDetailBoxItem = groupDetailBox.GetComponent<EkFriendGroupItemDetail>();
        RectTransform groupDetailBoxrect = groupDetailBox.GetComponent<RectTransform>();

        groupDetailBoxItem.detailTopBox.SetActive(false);
        groupDetailBoxItem.detailListBox.SetActive(false);

        groupDetailBoxItem.topbox.SetActive(false);
        groupDetailBoxItem.namebox.SetActive(false);
        groupDetailBoxItem.bannerbox.SetActive(false);
        groupDetailBoxItem.addbox.SetActive(false);

        // The introduction is editable only in NEW and EDIT. Those branches turn the button back
        // on.
        groupDetailBoxItem.infoButton.enabled = false;

        if (grouptype == GroupType.NEW)//添加
        {
            groupTitle.text = "新建";

            groupDetailBoxItem.topbox.SetActive(true);
            groupDetailBoxItem.namebox.SetActive(true);
            groupDetailBoxItem.bannerbox.SetActive(true);
            groupDetailBoxItem.addbox.SetActive(true);

            groupDetailBoxItem.infoButton.enabled = true;

            //计算高度
            groupH = 1235;
            groupH += 150;
        }

        if (grouptype == GroupType.DETAIL)//详情
        {
            groupTitle.text = "群详细信息";

            groupH = 1165;

            // The stored user id, "0" when absent, decides ownership by comparison with the
            // group's Cadminid.
            int userid = Int32.Parse(Register.GetString("userid", "0"));
            // With no userchannel the texts keep their old content, and the height stays 1165 +
            // 150 = 1315, the same as for an owner.
            if (userchannel != null)
            {
                //判断是不是群主
                if (userid == userchannel.Cadminid)
                {
                    // Owners get the edit/cancel toggle and the two sliders, which are loaded from
                    // systemchannel when it is present.
                    modifyButton.gameObject.SetActive(true);
                    groupDetailBoxItem.bannerbox.SetActive(true);//可修改
                    if (systemchannel != null)
                    {
                        // Setting a slider's value can raise its onValueChanged. The handler then
                        // compares against the value just copied from systemchannel, so a stored 0
                        // or 1 sends no request.
                        groupDetailBoxItem.ismodifySlider.value = systemchannel.Isverify;
                        groupDetailBoxItem.statusSlider.value = systemchannel.Status;
                    }


                }
                else
                {
                    // Non-owners get no edit button and no toggle box, so the panel is 290 shorter,
                    // and they see the remove button instead.
                    groupH -= 290;
                    modifyButton.gameObject.SetActive(false);
                    groupDetailBoxItem.addbox.SetActive(true);
                    groupDetailBoxItem.removeButton.gameObject.SetActive(true);
                }

                groupDetailBoxItem.detailNameText.text = userchannel.Cshowname;
                groupDetailBoxItem.detailSearchText.text = userchannel.Csearchid.ToString();
                groupDetailBoxItem.detailRegionText.text = userchannel.Cregion;
                groupDetailBoxItem.infoText.text = userchannel.Cinfo;

            }


            // The detail boxes are shown to owner and member alike. addButton is hidden because
            // creating does not apply to an existing group.
            groupDetailBoxItem.detailTopBox.SetActive(true);
            groupDetailBoxItem.detailListBox.SetActive(true);
            groupDetailBoxItem.addButton.gameObject.SetActive(false);

            //计算高度
            groupH += 150;
        }

        if (grouptype == GroupType.EDIT)
        {
            groupTitle.text = "编辑群";

            // EDIT needs userchannel set, because it copies the user's row into the editable
            // texts.
            groupDetailBoxItem.nameText.text = userchannel.Cshowname;
            groupDetailBoxItem.regionText.text = userchannel.Cregion;
            groupDetailBoxItem.infoText.text = userchannel.Cinfo;

            if (systemchannel != null)
            {
                groupDetailBoxItem.ismodifySlider.value = systemchannel.Isverify;
                groupDetailBoxItem.statusSlider.value = systemchannel.Status;
            }

            groupDetailBoxItem.topbox.SetActive(true);
            groupDetailBoxItem.namebox.SetActive(true);
            groupDetailBoxItem.bannerbox.SetActive(true);
            groupDetailBoxItem.addbox.SetActive(true);

            groupDetailBoxItem.addButton.gameObject.SetActive(false);
            // In EDIT the detail item's save button takes the place of the add button.
            groupDetailBoxItem.modifyButton.gameObject.SetActive(true);

            groupDetailBoxItem.infoButton.enabled = true;

            //计算高度
            groupH = 1235;
            groupH += 150;
        }

        // Only the height of sizeDelta changes and the width is kept; for example, a member in
        // DETAIL gets y = 1025.
        Vector2 pos = groupDetailBoxrect.sizeDelta;
        pos.y = groupH;
        groupDetailBoxrect.sizeDelta = pos;
    }

    void onGroupAddButtonClick()
    {
        if (!validateField())
        {
            return;
        }

        EkFriendGroupItemDetail groupDetailBoxItem = groupDetailBox.GetComponent<EkFriendGroupItemDetail>();

        // The request is built inside the loading job's finishedDelegate, so it is sent from the
        // loading dialog's callback. The reply handler closes that dialog with
        // SceneManager.Instance.Close before showing any result.
        LoadingJobData loadingjob = new LoadingJobData(string.Empty);
        loadingjob.PutExtra("message", "请稍等...");

        //显示加载动画
        loadingjob.finishedDelegate = delegate(List<object> data, LoadingJobController controller)
        {
            #region
            List<string> httpUrl = new List<string>();//必须要写，这样底下程序好重构
            httpUrl.Add(EkInitManager.Instance.BaseServerUrl);
            httpUrl.Add("chat");
            httpUrl.Add("buildgroupchannel");

            Dictionary<string, string> fieldspos = new Dictionary<string, string>();
            fieldspos.Add("userid", Register.GetString("userid", "0"));
            // The name, region and introduction are read when the delegate runs, not at the moment
            // of the click.
            fieldspos.Add("groupname", groupDetailBoxItem.nameText.text);
            fieldspos.Add("groupregion", groupDetailBoxItem.regionText.text);
            fieldspos.Add("groupinfo", groupDetailBoxItem.infoText.text);
            // These carry the slider positions chosen while in NEW, and are both 0 if the sliders
            // were never touched.
            fieldspos.Add("groupisverify", isverify.ToString());
            fieldspos.Add("groupstatus", status.ToString());
            // The build time is the local clock in .NET ticks, sent as a decimal string.
            fieldspos.Add("groupbuilddate", DateTime.Now.Ticks.ToString());
            // Every new group gets this fixed photo file and grouptype 3.
            fieldspos.Add("groupphoto", "face_boy_0.png");
            fieldspos.Add("grouptype", "3");

            Dictionary<string, string> headerspos = new Dictionary<string, string>();
            headerspos.Add("Content-Type", "application/json");


            //根据服务器组装出完整的URL
            string url = Http.CreateURL(httpUrl);
            //创建一个HttpData，用于描述怎样将数据提交到服务器
            HttpData data1 = new HttpData(url);
            //为HttpData添加Http消息头
            data1.headers = headerspos;
            //为HttpData添加提交的数据
            data1.datas = fieldspos;
            data1.popUp = false;
            //指定当前请求的回调方法
            data1.finishedDelegate = delegate(UnityWebRequest www)
            {
                //关闭风火轮
                SceneManager.Instance.Close();

                // A null request means there was no connection and isError covers transport
                // errors, so only a completed request reaches the JSON check.
                if (www == null)//连接服务器失败
                {
                    LoadingJobData loadingjob0 = new LoadingJobData(string.Empty);
                    loadingjob0.dialogType = DialogType.FadeInOrOut;
                    loadingjob0.PutExtra("message", "连接用户服务器失败！");

                    SceneManager.Instance.LoadingJob(loadingjob0);
                }
                else if (www.isError)
                {
                    LoadingJobData loadingjob1 = new LoadingJobData(string.Empty);
                    loadingjob1.dialogType = DialogType.FadeInOrOut;
                    loadingjob1.PutExtra("message", "连接用户服务器超时！");

                    SceneManager.Instance.LoadingJob(loadingjob1);
                }
                else//成功连接服务器
                {
                    Debug.Log(www.downloadHandler.text);
                    IDictionary jsonObject = JsonUtil.FromJson(www.downloadHandler.text);

                    // The reply's success field is read as text and parsed with bool.Parse. When
                    // data is present, the created row is stored locally and its channel is joined
                    // before the success dialog appears.
                    if (bool.Parse(jsonObject["success"].ToString()))
                    {
                        if (jsonObject["data"] != null)
                        {
                            IDictionary insertdata0 = jsonObject["data"] as IDictionary;

                            ek_user_channels channel = JsonUtil.FromJson<ek_user_channels>(insertdata0);

                            EkInitManager.Instance.inseartData_ek_user_channels(channel);
                            EkInitManager.Instance.joinNewChannel(channel);
                        }

                        LoadingJobData _job = new LoadingJobData(string.Empty);
                        _job.dialogType = DialogType.Yes;
                        _job.PutExtra("message", "创建群成功！");
                        // The panel slides out only after the user answers the Yes dialog, through
                        // that dialog's callback.
                        SceneManager.Instance.LoadingJob(_job, null, delegate (SSceneController ctrl)
                        {
                            hiddenFriendGroupBox();
                        });

                    }
                    else
                    {
                        LoadingJobData loadingjob1 = new LoadingJobData(string.Empty);
                        loadingjob1.dialogType = DialogType.FadeInOrOut;
                        loadingjob1.PutExtra("message", "新建群失败!");

                        SceneManager.Instance.LoadingJob(loadingjob1);
                    }

                }
            };
            //提交
            HttpManager.Instance.Post(data1);
            #endregion
        };
        SceneManager.Instance.LoadingJob(loadingjob);
    }

    /// <summary>
    /// Saves the edited name, region and introduction on the server, one column after the other, then
    /// in the local rows, and shows the details again.
    /// </summary>
    void onGroupModifyButtonClick()
    {
        if (!validateField())
        {
            return;
        }

        EkFriendGroupItemDetail groupDetailBoxItem = groupDetailBox.GetComponent<EkFriendGroupItemDetail>();
        string name = groupDetailBoxItem.nameText.text;
        string region = groupDetailBoxItem.regionText.text;
        string info = groupDetailBoxItem.infoText.text;
        // save posts one column of the group's system row; saved is the next step and runs only on
        // success.
        Action<string, string, Action> save = (rowname, value, saved) =>
            postChannel("updatesystemchannel", systemchannel.Systemid, rowname, value, "编辑群信息失败！", saved);
        // Each save starts from the previous one's success callback, so the three posts run in
        // order. On a failure the later columns are not sent and the local rows stay unchanged.
        // The values were read before the first post, so typing during the chain does not change
        // them.
        save("showname", name, () => save("region", region, () => save("info", info, () =>
        {
            systemchannel.Showname = name;
            systemchannel.Region = region;
            systemchannel.Info = info;
            EkInitManager.Instance.updateData_ek_system_channels(systemchannel);
            userchannel.Cshowname = name;
            userchannel.Cregion = region;
            userchannel.Cinfo = info;
            EkInitManager.Instance.updateData_ek_user_channels(userchannel);
            // Since grouptype is EDIT here, this switches back to DETAIL and redraws from the
            // updated userchannel.
            onModifyButtonClick();
        })));
    }

    /// <summary>
    /// Takes the group off the user's list (visible 1 on the user's channel row) and leaves its channel.
    /// </summary>
    void onGroupRemoveButtonClick()
    {
        // Posts to the user's own row by Channelid, not to the group's system row.
        postChannel("updateuserchannel", userchannel.Channelid, "visible", "1", "退出群失败！", () =>
        {
            // Visible is set locally only after the server accepts the change, and leaveChannel
            // then drops the channel before the panel slides out.
            userchannel.Visible = 1;
            EkInitManager.Instance.updateData_ek_user_channels(userchannel);
            EkInitManager.Instance.leaveChannel(userchannel);
            hiddenFriendGroupBox();
        });
    }

    /// <summary>
    /// Toggles between DETAIL and EDIT; from any other mode, such as NEW, it goes to DETAIL. The
    /// label always names what the next press will do: cancel while editing, edit while viewing.
    /// </summary>
    void onModifyButtonClick()
    {
        if (grouptype == GroupType.DETAIL)
        {
            grouptype = GroupType.EDIT;
            modifyText.text = "取消";
            resetGroup();
        }
        else
        {
            grouptype = GroupType.DETAIL;
            modifyText.text = "编辑";
            resetGroup();
        }
    }

    void onFaceButtonClick()
    {
        // Each of the four handlers below hands the current systemchannel to a sibling box before
        // opening it. The name and introduction boxes load their starting text from that row.
        EkFriendGroupPhotoBox groupPhoto = this.gameObject.GetComponent<EkFriendGroupPhotoBox>();

        groupPhoto.systemchannel = systemchannel;
        groupPhoto.showFriendGroupPhotoBox();
    }


    void onInfoButtonClick()
    {
        EkFriendGroupInfoBox groupInfo = this.gameObject.GetComponent<EkFriendGroupInfoBox>();

        groupInfo.systemchannel = systemchannel;
        groupInfo.showGroupInfoBox();
    }

    void onNameButtonClick()
    {
        EkFriendGroupNameBox groupName = this.gameObject.GetComponent<EkFriendGroupNameBox>();

        groupName.systemchannel = systemchannel;
        groupName.showFriendGroupNameBox();
    }

    void onRegionButtonClick()
    {
        EkFriendGroupRegionBox groupRegion = this.gameObject.GetComponent<EkFriendGroupRegionBox>();

        groupRegion.systemchannel = systemchannel;
        groupRegion.showFriendGroupRegionBox();
    }


    /// <summary>
    /// Checks name, region and introduction in that order, and message keeps only the last empty
    /// one. For example, with name and introduction both empty, the introduction message is shown.
    /// Any failure shows one fade dialog.
    /// </summary>
    bool validateField()
    {
        EkFriendGroupItemDetail groupDetailBoxItem = groupDetailBox.GetComponent<EkFriendGroupItemDetail>();


        string message = string.Empty;
        bool ret = true;

        if (string.IsNullOrEmpty(groupDetailBoxItem.nameText.text))
        {
            message = "群名称不能为空!";
            ret = false;
        }

        if (string.IsNullOrEmpty(groupDetailBoxItem.regionText.text))
        {
            message = "群地区不能为空!";
            ret = false;
        }

        if (string.IsNullOrEmpty(groupDetailBoxItem.infoText.text))
        {
            message = "群介绍不能为空!";
            ret = false;
        }

        if (!ret)
        {
            LoadingJobData loadingjob = new LoadingJobData(string.Empty);
            loadingjob.dialogType = DialogType.FadeInOrOut;
            loadingjob.PutExtra("message", message);

            SceneManager.Instance.LoadingJob(loadingjob);
        }

        return ret;
    }


    public void showFriendGroupBox()
    {
        Debug.Log("EkFriendGroupBox");

        //更新systemchannel数据
        if (userchannel != null)
        {
            // Looks up the group's shared row whose systemid equals the user's Channelid and takes
            // the first match; a null result keeps the previous systemchannel.
            string sql = "where systemid = " + userchannel.Channelid;
            ek_system_channels[] data = EkInitManager.Instance.selectData_ek_system_channels(sql);
            if (data != null)
            {
                systemchannel = data[0];
            }
        }

        // Redraws after the reload, so the sliders and texts use the refreshed row and the mode
        // the caller set.
        resetGroup();

        // MoveIn resets the animation before moving in, so a panel that has moved out can slide in
        // again.
        StartCoroutine(MoveIn(groupBox, 0.0f));
    }

    public void hiddenFriendGroupBox()
    {
        StartCoroutine(MoveOut(groupBox));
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
        // Waits one frame, then hooks AnimDone before starting, so FinishDone runs when the
        // slide-out ends; each call replaces any earlier AnimDone.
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



    //处理slider回调函数
    void OnValueChangedVerify()
    {
        EkFriendGroupItemDetail groupDetailBoxItem = groupDetailBox.GetComponent<EkFriendGroupItemDetail>();
        EkFriendGroupBarBox bar = groupDetailBoxItem.ismodifySlider.gameObject.GetComponent<EkFriendGroupBarBox>();

        bar.bg1.SetActive(false);
        bar.bg2.SetActive(false);
        // Only an exact 0 maps to 0; any other slider value, such as 1 or 0.5, maps to 1. The
        // matching background is the only one left active.
        if (groupDetailBoxItem.ismodifySlider.value == 0)
        {
            isverify = 0;
            bar.bg1.SetActive(true);
        }
        else
        {
            isverify = 1;
            bar.bg2.SetActive(true);
        }
        Debug.Log("OnValueChangedVerify:" + isverify);

        // Sends a request only when the value differs from the stored one. With no stored channel,
        // as in NEW, the value is only kept for the create request.
        if (systemchannel != null)
        {
            if (systemchannel.Isverify != isverify)
            {
                // Passes false so the success path writes Isverify.
                modifyChannel(isverify, "isverify", false);
            }
        }
    }

    void OnValueChangedStatus()
    {
        EkFriendGroupItemDetail groupDetailBoxItem = groupDetailBox.GetComponent<EkFriendGroupItemDetail>();
        EkFriendGroupBarBox bar = groupDetailBoxItem.statusSlider.gameObject.GetComponent<EkFriendGroupBarBox>();

        bar.bg1.SetActive(false);
        bar.bg2.SetActive(false);
        // Same mapping as the verify slider: 0 gives status 0 and anything else gives 1.
        if (groupDetailBoxItem.statusSlider.value == 0)
        {
            status = 0;
            bar.bg1.SetActive(true);
        }
        else
        {
            status = 1;
            bar.bg2.SetActive(true);
        }
        Debug.Log("OnValueChangedVerify:" + status);

        if (systemchannel != null)
        {
            if (systemchannel.Status != status)
            {
                // Passes true so the success path writes Status instead of Isverify.
                modifyChannel(status, "status", true);
            }
        }
    }


    void modifyChannel(int value, string rowname, bool isstatus)
    {
        // The local row changes only after the server reports success; on failure systemchannel
        // keeps its old value.
        postChannel("updatesystemchannel", systemchannel.Systemid, rowname, value.ToString(), "编辑群信息失败！", () =>
        {
            if (isstatus == false)
            {
                systemchannel.Isverify = value;
            }
            else
            {
                systemchannel.Status = value;
            }
            // Writes the changed row back to the local table, which showFriendGroupBox reads the
            // next time the panel opens.
            EkInitManager.Instance.updateData_ek_system_channels(systemchannel);
        });
    }

    /// <summary>
    /// Posts chat/action (updatesystemchannel, or updateuserchannel for the user's own row, which also
    /// sends the userid) setting the channel's column rowname to value; saved runs once the server has
    /// it, else failure is shown.
    /// </summary>
    void postChannel(string action, int channelid, string rowname, string value, string failure, Action saved)
    {
        // mAction is built and invoked at once, so the post starts from the loading dialog's
        // callback, as in onGroupAddButtonClick.
        System.Action mAction = () =>
        {
            LoadingJobData loadingjob = new LoadingJobData(string.Empty);
            loadingjob.PutExtra("message", "请稍等...");

            //显示加载动画
            loadingjob.finishedDelegate = delegate (List<object> data, LoadingJobController controller)
            {
                List<string> httpUrl = new List<string>();//必须要写，这样底下程序好重构
                httpUrl.Add(EkInitManager.Instance.BaseServerUrl);
                httpUrl.Add("chat");
                httpUrl.Add(action);

                Dictionary<string, string> fieldspos = new Dictionary<string, string>();
                if (action == "updateuserchannel")
                {
                    fieldspos.Add("userid", Register.GetString("userid", "0"));
                }
                // The channel's server id: Systemid of the system channel, the key the local lookup
                // in showFriendGroupBox matches on, and Channelid of the user's row.
                fieldspos.Add("channelid", channelid.ToString());
                fieldspos.Add("rowname", rowname);
                fieldspos.Add("value", value);
         

                Dictionary<string, string> headerspos = new Dictionary<string, string>();
                headerspos.Add("Content-Type", "application/json");

                //根据服务器组装出完整的URL
                string url = Http.CreateURL(httpUrl);
                //创建一个HttpData，用于描述怎样将数据提交到服务器
                HttpData data1 = new HttpData(url);
                //为HttpData添加Http消息头
                data1.headers = headerspos;
                //为HttpData添加提交的数据
                data1.datas = fieldspos;
                data1.popUp = false;

                //指定当前请求的回调方法
                data1.finishedDelegate = delegate (UnityWebRequest www)
                {
                    //关闭风火轮
                    SceneManager.Instance.Close();

                    if (www == null)//连接服务器失败
                    {
                        LoadingJobData loadingjob0 = new LoadingJobData(string.Empty);
                        loadingjob0.dialogType = DialogType.FadeInOrOut;
                        loadingjob0.PutExtra("message", "连接服务器超时！");

                        SceneManager.Instance.LoadingJob(loadingjob0);
                    }
                    else if (www.isError)
                    {
                        LoadingJobData loadingjob1 = new LoadingJobData(string.Empty);
                        loadingjob1.dialogType = DialogType.FadeInOrOut;
                        loadingjob1.PutExtra("message", "连接服务器失败！");

                        SceneManager.Instance.LoadingJob(loadingjob1);
                    }
                    else//成功连接用户服务器
                    {
                        Debug.Log(www.downloadHandler.text);
                        IDictionary jsonObject = JsonUtil.FromJson(www.downloadHandler.text);

                        // saved runs inside this response callback after Close, so a chained save
                        // in onGroupModifyButtonClick opens its own loading dialog.
                        if (bool.Parse(jsonObject["success"].ToString()))
                        {
                            //更新数据
                            saved();
                        }
                        else
                        {
                            LoadingJobData loadingjob1 = new LoadingJobData(string.Empty);
                            loadingjob1.dialogType = DialogType.FadeInOrOut;
                            loadingjob1.PutExtra("message", failure);

                            SceneManager.Instance.LoadingJob(loadingjob1);
                        }



                    }
                };

                //提交
                HttpManager.Instance.Post(data1);
            };

            SceneManager.Instance.LoadingJob(loadingjob);
        };
        mAction.Invoke();
    }


    /// <summary>
    /// Parameterless callback type used for FinishDone.
    /// </summary>
    public delegate void FinishDelegate();

}
