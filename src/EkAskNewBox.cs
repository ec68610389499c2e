/*
 * Runs a dialog that either posts a new lesson question with photos and a gem reward, or shows an
 * existing question read-only so only extra reward can be added. showAskNewBox calls reset, which
 * fills the fields for the current type and sets the photo picker's finish callback that redraws
 * thumbnails from EkAndroidManager's parallel photo lists. Submitting a new question uploads every
 * photo twice, small then full size. Each upload's UploadOver status calls back into processNext,
 * and after the last one processFinish posts the question as JSON. A shared gem dialog, wired in
 * Awake, sets gifcount; after a successful post the balance is reduced and the box slides out,
 * running FinishDone to refresh the lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ElroLin;
using UnityEngine.Networking;
using System;
using EvroRo;
using System.Text;
using System.IO;
using UnityEngine.UI;

public class EkAskNewBox : MonoBehaviour
{
    /// <summary>
    /// Panel that MoveIn and MoveOut animate with its GEAnim; Start activates it.
    /// </summary>
    [SerializeField]
    private GameObject asknewBox;

    public InputField newInputField;

    public Button submitButton;

    /// <summary>
    /// For a new question it supplies mLesson, mLessonSkill and mUserLesson; in edit mode mData
    /// must be the ek_system_lesson_ask being edited.
    /// </summary>
    public ItemData itemData;

    /// <summary>
    /// Thumbnail slots. Each slot's first child is its remove button. A redraw names slot i
    /// "photo_i" and shows minPhotoList[i], so click handlers read the index back from the name.
    /// </summary>
    public List<GameObject> photoList;

    public Button gifButton;


    public Button addImageButton;

    public Text diamondText;//增加显示宝石数量

    /// <summary>
    /// Upload pass: 1 while sending small photos, 2 while sending full-size ones.
    /// </summary>
    int uploadcount = 0;
    /// <summary>
    /// When true, a successful edit also refreshes the own-question scroll view.
    /// </summary>
    public bool isOwn = false;

    /// <summary>
    /// 1 posts a new question; any other value edits the question in itemData.mData.
    /// </summary>
    public int type = 1;

    /// <summary>
    /// For a new question this is the whole reward; in edit mode it is the extra amount added.
    /// Either way it is taken from the balance after a successful post.
    /// </summary>
    public int gifcount = 5;

    public Text TitleText;

    private Texture2D newPhotoImg;
    /// <summary>
    /// Name of the file currently being uploaded, rebuilt on every processNext.
    /// </summary>
    private string filename = string.Empty;

    /// <summary>
    /// Index into the photo lists for the current upload; processNext increments it before use, so
    /// it starts at -1.
    /// </summary>
    private int uploadIndex = -1;

    public delegate void FinishDelegate();
    private FinishDelegate mFinishDone;

    /// <summary>
    /// Run by MoveOut when the slide-out animation ends. processFinish sets it after a successful
    /// post.
    /// </summary>
    public FinishDelegate FinishDone
    {
        get { return mFinishDone; }
        set { mFinishDone = value; }
    }

    static GAui.AnimDoneDelegate awb;

    private void OnEnable()
    {
        // obj is declared inside the loop, so each closure captures its own slot rather than the
        // last one.
        for (int i = 0; i < photoList.Count; i++)
        {
            GameObject obj = photoList[i];
            GameObject button = obj.GetComponent<RectTransform>().GetChild(0).gameObject;
            Button objbutton = obj.GetComponent<Button>();
            objbutton.onClick.AddListener(delegate () {
                this.photoButtonClick(obj);
            });
            Button removebutton = button.GetComponent<Button>();
            removebutton.onClick.AddListener(delegate () {
                this.removeButtonClick(obj);
            });
        }


        submitButton.onClick.AddListener(delegate () {
            this.submitButtonClick();
        });

        gifButton.onClick.AddListener(delegate () {
            this.gifButtonClick();
        });


        addImageButton.onClick.AddListener(delegate () {
            this.addImageButtonClick();
        });

        // Its handler has an empty body.
        newInputField.onValueChanged.AddListener(newOnValueChanged);

    }

    void OnDisable()
    {
        // Every listener OnEnable adds goes, so enabling again adds each once.
        for (int i = 0; i < photoList.Count; i++)
        {
            photoList[i].GetComponent<Button>().onClick.RemoveAllListeners();
            photoList[i].GetComponent<RectTransform>().GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
        }
        submitButton.onClick.RemoveAllListeners();
        gifButton.onClick.RemoveAllListeners();
        addImageButton.onClick.RemoveAllListeners();
        newInputField.onValueChanged.RemoveAllListeners();
    }

    private void reset()
    {
        this.filename = string.Empty;
        this.newPhotoImg = null;

        this.newInputField.text = string.Empty;
        this.newInputField.interactable = true;
        this.addImageButton.gameObject.SetActive(true);
        // Runs on every show, before any photo is picked.
        EkAndroidManager.Instance.reset();

        // type 1 creates a new question with a default reward of 5 gems, or none when the balance
        // is below 5. Any other type opens an existing question read-only, where only extra reward
        // can be added, so gifcount starts at 0.
        if (this.type == 1)
        {
            TitleText.text = "新建问题";
            gifcount = EkInitManager.Instance.UserActivity.Diamond < 5 ? 0 : 5;

            // In new mode slots start hidden, but their buttons are enabled and their remove
            // buttons visible, so photos picked later can be replaced or removed.
            for (int i = 0; i < photoList.Count; i++)
            {
                GameObject obj = photoList[i];
                Button objbutton = obj.GetComponent<Button>();
                GameObject button = obj.GetComponent<RectTransform>().GetChild(0).gameObject;
                Button removebutton = button.GetComponent<Button>();
                obj.SetActive(false);
                button.SetActive(true);
                objbutton.enabled = true;
                removebutton.enabled = true;
            }
            this.diamondText.text = gifcount.ToString();
        }
        else
        {
            TitleText.text = "编辑问答";
            gifcount = 0;
            // In edit mode slots and remove buttons are disabled and hidden; processPhoto then
            // shows only the slots for the stored images.
            for (int i = 0; i < photoList.Count; i++)
            {
                GameObject obj = photoList[i];
                Button objbutton = obj.GetComponent<Button>();
                GameObject button = obj.GetComponent<RectTransform>().GetChild(0).gameObject;
                button.SetActive(false);
                Button removebutton = button.GetComponent<Button>();
                obj.SetActive(false);
                objbutton.enabled = false;
                removebutton.enabled = false;
            }
            this.addImageButton.gameObject.SetActive(false);
            ek_system_lesson_ask ask = itemData.mData as ek_system_lesson_ask;
            newInputField.text = ask.Content;
            newInputField.interactable = false;
            this.diamondText.text = ask.Gif1.ToString();
            Debug.Log("ek_system_lesson_ask:"+ask.Id);
            processPhoto(ask);
        }

        // Replaced on every reset and run after each pick. It redraws every thumbnail from
        // minPhotoList and then closes the picker's dialog. With two photos, slots 0 and 1 are
        // shown as photo_0 and photo_1, and the add button stays visible.
        EkAndroidManager.Instance.FinishDone = delegate ()
        {

            // More than two means the third photo is in, so no more can be added.
            if (EkAndroidManager.Instance.minPhotoList.Count >2)
            {
                this.addImageButton.gameObject.SetActive(false);
            }

            // Hides every slot first, so a slot beyond the new photo count does not stay visible.
            for (int i = 0; i < photoList.Count; i++)
            {
                GameObject removeobj = photoList [i];
                removeobj.SetActive(false);
            }

            for (int i = 0; i < EkAndroidManager.Instance.minPhotoList.Count; i++)
            {
                Texture2D tex = EkAndroidManager.Instance.minPhotoList[i];
                GameObject obj = photoList[i];
                obj.name = "photo_" + i;
                Image img = obj.GetComponent<Image>();
                img.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                obj.SetActive(true);
            }

            SceneManager.Instance.Close(null);
        };

        Debug.Log("reset :" +gifcount);

    }

    /// <summary>
    /// Images holds file names separated by '|'. Name i goes to slot i, so "a|b" fills slots 0 and
    /// 1. A null or empty value shows no slot. There must be no more names than slots.
    /// </summary>
    public void processPhoto(ek_system_lesson_ask ask)
    {
        if (!string.IsNullOrEmpty(ask.Images))
        {
            string[] images = ask.Images.Split('|');
            for (int i = 0; i < images.Length; i++)
            {
                string image = images[i];
                GameObject obj = photoList[i];
                EkInitManager.Instance.processLessonAskImage(image, obj);
                obj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Opens the picker with changePhoto false. photoButtonClick instead sets it true together with
    /// a slot index.
    /// </summary>
    private void addImageButtonClick()
    {
        EkAndroidManager.Instance.type = 2;
        EkAndroidManager.Instance.changePhoto = false;
        EkAndroidManager.Instance.processPhoto();
    }

    //===button click
    private void photoButtonClick(GameObject sender)
    {
        EkAndroidManager.Instance.type = 2;
        EkAndroidManager.Instance.changePhoto = true;
        // The part after '_' in a redrawn slot's name is its index in the photo lists.
        string[] objects = sender.name.Split('_');
        EkAndroidManager.Instance.index = int.Parse(objects[1]);
        EkAndroidManager.Instance.processPhoto();
    }
    /// <summary>
    /// Removes entry i from all three parallel lists (min, max, path) so they stay aligned. Then
    /// every slot is redrawn, which shifts later photos down: removing index 0 of three makes the
    /// old photo_1 the new photo_0.
    /// </summary>
    private void removeButtonClick(GameObject sender)
    {
        string[] objects = sender.name.Split('_');
        int indext = int.Parse(objects[1]);
        EkAndroidManager.Instance.minPhotoList.RemoveAt(indext);
        EkAndroidManager.Instance.maxPhotoList.RemoveAt(indext);
        EkAndroidManager.Instance.pathPhotoList.RemoveAt(indext);
        Image img = sender.GetComponent<Image>();
        img.sprite = null;
        sender.SetActive(false);

        for (int i = 0; i < photoList.Count; i++)
        {
            GameObject removeobj = photoList[i];
            removeobj.SetActive(false);
        }


        for (int i = 0; i < EkAndroidManager.Instance.minPhotoList.Count; i++)
        {
            Texture2D tex = EkAndroidManager.Instance.minPhotoList[i];
            GameObject obj = photoList[i];
            obj.name = "photo_" + i;
            Image img2 = obj.GetComponent<Image>();
            img2.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            obj.SetActive(true);
        }

        // Under three photos, adding is allowed again.
        if (EkAndroidManager.Instance.minPhotoList.Count <3)
        {
            this.addImageButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A new question with empty text shows a fading message and stops. An edit skips uploads and
    /// posts at once.
    /// </summary>
    private void submitButtonClick()
    {
        if (type == 1)
        {
            if (string.IsNullOrEmpty(newInputField.text))
            {
                LoadingJobData job = new LoadingJobData(string.Empty);
                job.dialogType = DialogType.FadeInOrOut;
                job.PutExtra("message", "问题不能为空！");
                SceneManager.Instance.LoadingJob(job, null);
                return;
            }
            // The status callback must be in place before the first upload, because its UploadOver
            // case is what advances to the next one.
            EkDownloaderManager.Instance.reset();
            EkDownloaderManager.Instance.aEvent = CallbackUploadAndDownloader;
            this.processUploadPhoto();
        }
        else {
            processFinish();
        }

    }

    /// <summary>
    /// With no photos the question is posted straight away, with an empty Images value.
    /// </summary>
    private void processUploadPhoto()
    {
        uploadIndex = -1;
        uploadcount = 1;
        // A submit sent again after a failure names its uploads afresh.
        EkAndroidManager.Instance.filePhotoList.Clear();
        if (EkAndroidManager.Instance.minPhotoList.Count > 0)
        {
            uploadIndex = -1;
            uploadcount = 1;
            this.processNext();
        }
        else
        {
            processFinish();
        }
    }

    private void processNext()
    {
        // Each call sends one upload and is re-entered from CallbackUploadAndDownloader on
        // UploadOver. With two photos the calls send small 0, small 1, full 0 and full 1, and the
        // fifth call finishes.
        uploadIndex++;
        // Uploads run in two passes over the same indexes. uploadcount 1 sends the small photos
        // from minPhotoList and uploadcount 2 the full-size ones from maxPhotoList. When the small
        // pass runs out, the index restarts at 0. Only the end of the second pass calls
        // processFinish.
        if (uploadIndex >= EkAndroidManager.Instance.minPhotoList.Count)
        {
            if (uploadcount == 1)
            {
                uploadIndex = 0;
                uploadcount = 2;
            }
            else
            {
                processFinish();
                return;
            }
        }
       
        // A wait dialog opens for each upload; UploadOver closes it before the next upload starts.
        LoadingJobData job = new LoadingJobData(string.Empty);
        job.PutExtra("message", "请稍等...");
        SceneManager.Instance.LoadingJob(job, null);
        Texture2D photo = (uploadcount == 1 ? EkAndroidManager.Instance.minPhotoList : EkAndroidManager.Instance.maxPhotoList)[uploadIndex];
        // The same path is used in both passes; only the bytes differ.
        string path = EkAndroidManager.Instance.pathPhotoList[uploadIndex];
        byte[] bytes = photo.EncodeToPNG();

        // The callback takes no action for UploadStart.
        CallbackUploadAndDownloader(UploadAndDownloadStatus.UploadStart);
        ek_system_lesson lesson = itemData.mLesson as ek_system_lesson;

        if (uploadcount == 1)
        {
            // The name is built from the current time's hash, the lesson id, the stored randomid
            // and "_300.png". '-' is stripped because the hash can be negative: hash -123, lesson
            // 7 and randomid "9" give "12379_300.png".
            filename = System.DateTime.Now.GetHashCode().ToString() + lesson.Lessonid + Register.GetString("randomid", "0") + "_300.png";
            filename = filename.Replace("-", string.Empty);
            EkAndroidManager.Instance.filePhotoList.Add(filename);
        }
        else
        {
            // The full-size file reuses the small name without "_300", so "12379_300.png" pairs
            // with "12379.png". filePhotoList keeps only the small names.
            filename = EkAndroidManager.Instance.filePhotoList[uploadIndex].Replace("_300", string.Empty);
        }

        EkDownloaderManager.Instance.uploadFile1(EkInitManager.Instance.BaseServerAskUploadUrl, path, filename, bytes);
    }

    /// <summary>
    /// Builds a new question, or takes the edited one, serialises it as a one-element list, and
    /// posts it once the wait dialog's loading job finishes. The server reply decides between a
    /// failure message and the success path that charges gems and closes the box.
    /// </summary>
    private void processFinish()
    {
        ek_system_lesson_ask ask = null;
         string messagestr = "发布问答成功！";
        if (this.type == 1)
        {
            string images = string.Empty;

            // Joins names with '|': ["a","b"] gives "a|b", and an empty list leaves the string
            // empty.
            for (int i = 0; i < EkAndroidManager.Instance.filePhotoList.Count; i++)
            {
                string file = EkAndroidManager.Instance.filePhotoList[i];
                if (i == 0)
                {
                    images = file;
                }
                else
                {
                    images = images +"|" +file;
                }
            }

            ek_system_lesson lesson = this.itemData.mLesson as ek_system_lesson;
            ek_lesson_skill lessonskill = this.itemData.mLessonSkill as ek_lesson_skill;
            ek_user_lesson userlesson = this.itemData.mUserLesson as ek_user_lesson;

            ask = new ek_system_lesson_ask();
            ask.Content = newInputField.text;
            ask.Images = images;
            // Uses the stored user id, or 0 when none is stored; a non-numeric value makes
            // int.Parse throw.
            ask.Userid = int.Parse(Register.GetString("userid", "0"));
            ask.Type = 2;
            ask.Lessonid = lesson.Lessonid;
            ask.Skillid = lessonskill.Skillid;
            ask.Gif1 = this.gifcount;
            ask.Categoryid = userlesson.Categoryid;
            ask.Categorypath = userlesson.Categorypath;
        }
        else
        {
            messagestr = "更新问答成功！";
            ask = itemData.mData as ek_system_lesson_ask;
            // When editing, the extra reward is sent added to the stored amount and Isadd is set.
            // With no extra reward, the question is sent unchanged.
            if (this.gifcount > 0)
            {
                ask.Gif1 += this.gifcount;
                ask.Isadd = 1;
            }    
        }

        List<ek_system_lesson_ask> asks = new List<ek_system_lesson_ask>();
        asks.Add(ask);
        string pushok = JsonUtil.ToJson(asks);
        // The stored amount keeps an edit's extra reward only once the server has taken it, so a
        // submit sent again after a failure adds it once.
        int sentGif1 = ask.Gif1;
        // Example: stored 10 and extra 3. The JSON sends 13, the object goes back to 10, and only
        // on success is it set to 13.
        if (this.type != 1 && this.gifcount > 0)
        {
            ask.Gif1 -= this.gifcount;
        }
        Debug.Log("processFinish:"+ pushok);
        LoadingJobData job1 = new LoadingJobData(string.Empty);
        job1.PutExtra("message", "请稍等...");
        // The post starts only after this wait dialog's loading job has run.
        job1.finishedDelegate = delegate (List<object> obj, LoadingJobController job)
        {
            string version = DateTime.Now.Ticks.ToString();
            List<string> paths = new List<string> ();
            paths.Add(EkInitManager.Instance.BaseServerUrl);
            paths.Add ("ask");
			paths.Add ("putlessonask");

            Dictionary<string, string> datas = new Dictionary<string, string>();
            datas.Add ("userid", Register.GetString ("userid", "0"));
			datas.Add ("lessonask", pushok);
            datas.Add("type", type.ToString());
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            string url = Http.CreateURL(paths, null, null);
            HttpData httpData = new HttpData(url);
            httpData.headers = headers;
            httpData.datas = datas;
            httpData.popUp = false;
            // The wait dialog is closed first in every case. A null request counts as a timeout,
            // isError as a connection failure, and otherwise the JSON "success" flag decides.
            httpData.finishedDelegate = delegate (UnityWebRequest www)
            {
                   SceneManager.Instance.Close(null);

                   if (www == null)
                   {
                       LoadingJobData job2 = new LoadingJobData(string.Empty);
                       job2.dialogType = DialogType.FadeInOrOut;
                       job2.PutExtra("message", "连接服务器超时！");
                       SceneManager.Instance.LoadingJob(job2, null);
                   }
                   else if (www.isError)
                   {
                       LoadingJobData job3 = new LoadingJobData(string.Empty);
                       job3.dialogType = DialogType.FadeInOrOut;
                       job3.PutExtra("message", "连接服务器失败！");
                       SceneManager.Instance.LoadingJob(job3, null);
                   }
                   else
                   {
                       Debug.Log(www.downloadHandler.text);
                       IDictionary jsonObject = JsonUtil.FromJson(www.downloadHandler.text);
                       bool success = bool.Parse(jsonObject["success"].ToString());
                       if (success)
                       {

                        EkInitManager.Instance.processAssignment(0, EkLessonExtraConstant.formatDate2(), "1006");
                        //扣除宝石   
                        EkInitManager.Instance.UserActivity.Diamond -= this.gifcount;
                        // For a new question sentGif1 equals the value already stored, so only an
                        // edit changes it here.
                        ask.Gif1 = sentGif1;
                        //更新
                        EkInitManager.Instance.UserActivity.Push = 1;

                        EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
                        LoadingJobData job4 = new LoadingJobData(string.Empty);
                        job4.dialogType = DialogType.FadeInOrOut;
                        job4.PutExtra("message", messagestr);
                        // After the success message, FinishDone is chosen by type and the box
                        // slides out. MoveOut runs FinishDone when the animation ends.
                        SceneManager.Instance.LoadingJob(job4, null, delegate (SSceneController a)
                        {
                            if (type == 1)
                            {
                                this.FinishDone = delegate ()
                                {
                                    EkAskListDataSourceMgr.Get.refreshList();
                                };
                            }
                            else
                            {
                                this.FinishDone = delegate ()
                                {
                                    if (this.isOwn == true)
                                    {
                                        EkAskOwnListScrollView ownScrollView = EkAskOwnListDataSourceMgr.Get.gameObject.GetComponent<EkAskOwnListScrollView>();
                                        ownScrollView.refreshListView();
                                    }

                                    EkAskListDataSourceMgr.Get.refreshList();
                                    EkAskDetailDataSourceMgr.Get.DoRefreshDataSource();
                                    EkAskDetailScrollView scrollView = EkAskListDataSourceMgr.Get.gameObject.GetComponent<EkAskDetailScrollView>();
                                    scrollView.refreshListView();
                                };
                            }
                            hiddenAskNewBox();
                        });
                    }
                    else
                    {
                        LoadingJobData job5 = new LoadingJobData(string.Empty);
                        job5.dialogType = DialogType.FadeInOrOut;
                        job5.PutExtra("message", "提交失败！");
                        SceneManager.Instance.LoadingJob(job5, null);
                    }

                    }
                };
                HttpManager.Instance.Post(httpData);
        };
        SceneManager.Instance.LoadingJob(job1, null);

    }

    /// <summary>
    /// Opens the shared gem dialog over a mask, showing the current gifcount and the balance as the
    /// slider maximum. The confirm button is disabled when the balance is zero or less.
    /// </summary>
    public void gifButtonClick()
    {
        Image mask = EkAskListDataSourceMgr.Get.mask.GetComponent<Image>();
        mask.enabled = true;
        GameObject obj = EkAskListDataSourceMgr.Get.promptCoin;
        EkPlayModelItem modelItem = obj.GetComponent<EkPlayModelItem>();
        // maxValue is set before value because a Unity Slider clamps its value to its range.
        modelItem.coinSlider.maxValue = EkInitManager.Instance.UserActivity.Diamond;
        if (type == 1)
        {
            modelItem.coinInputField.text = gifcount.ToString();
            modelItem.coinSlider.value = gifcount;

        }
        else
        {
            modelItem.coinInputField.text = gifcount.ToString();
            modelItem.coinSlider.value = gifcount;
        }

        modelItem.maxText.text = EkInitManager.Instance.UserActivity.Diamond.ToString();
        if (EkInitManager.Instance.UserActivity.Diamond <=0)
        {
            modelItem.coinBuyButton.interactable = false;
        }
        else
        {
            modelItem.coinBuyButton.interactable = true;
        }
        // Reset before MoveIn so the dialog replays its entrance each time.
        GAui gAui = obj.GetComponent<GAui>();
        gAui.Reset();
        gAui.MoveIn();
    }


    /// <summary>
    /// processPrompt adds listeners to the shared dialog on every Awake; OnDisable does not remove
    /// them.
    /// </summary>
    void Awake()
    {
        gifcount = 5;
        processPrompt();
    }

    void Start()
    {
        Debug.Log("EkSetAboutBox Start");
        asknewBox.SetActive(true);
    }


    /// <summary>
    /// Callers set type, itemData and isOwn before calling, because reset reads them to fill the
    /// fields.
    /// </summary>
    public void showAskNewBox()
    {
        Debug.Log("showRootCategoryBox");
        reset();
        StartCoroutine(MoveIn(asknewBox, 0));

    }

    public void hiddenAskNewBox()
    {
        StartCoroutine(MoveOut(asknewBox));
    }


    /// <summary>
    /// Waits the given seconds (0 from showAskNewBox) before playing the entrance.
    /// </summary>
    IEnumerator MoveIn(GameObject box, float time)
    {
        yield return new WaitForSeconds(time);
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.Reset();
        anim.MoveIn(eGUIMove.SelfAndChildren);
    }

    /// <summary>
    /// Waits one frame, then plays the exit and runs FinishDone at its end if it is set.
    /// </summary>
    IEnumerator MoveOut(GameObject box)
    {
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

    private void newOnValueChanged(string str)
    {

    }

    /// <summary>
    /// The slider copies its value into the input field, the confirm button applies the amount, and
    /// close only hides the dialog.
    /// </summary>
    public void processPrompt()
    {
        GameObject promptCoin = EkAskListDataSourceMgr.Get.promptCoin;
         EkPlayModelItem modelItem = promptCoin.GetComponent<EkPlayModelItem>();
        modelItem.coinSlider.maxValue = EkInitManager.Instance.UserActivity.Diamond; 
        modelItem.coinCloseButton.onClick.AddListener(delegate ()
        {
            this.promtCloseButtonClick(promptCoin);
        });
        modelItem.coinSlider.onValueChanged.AddListener(delegate (float f) {
            this.coinValueChanged(promptCoin);
        });
        modelItem.coinBuyButton.onClick.AddListener(delegate ()
        {
            this.coinBuyButtonClick(promptCoin);
        });
    }

    /// <summary>
    /// Reads the amount from the input field, so text that is not an integer makes int.Parse throw.
    /// The amount is checked per mode, shown on the label, and the dialog is closed.
    /// </summary>
    public void coinBuyButtonClick(GameObject sender)
    {
        GameObject promptCoin = EkAskListDataSourceMgr.Get.promptCoin;
        EkPlayModelItem modelItem = promptCoin.GetComponent<EkPlayModelItem>();
        gifcount = int.Parse(modelItem.coinInputField.text);
        if (type == 1)
        {
            // New questions need at least 5 gems. A reward (at least 5) above the balance is put
            // back to 5, or to none when the balance is below 5; an amount below 5 that can be
            // paid is put back to 5 with a message.
            if ((EkInitManager.Instance.UserActivity.Diamond - Mathf.Max(gifcount, 5)) < 0)
            {
                gifcount = EkInitManager.Instance.UserActivity.Diamond < 5 ? 0 : 5;
                modelItem.coinInputField.text = gifcount.ToString();
                modelItem.coinSlider.value = gifcount;
            }
            else if (gifcount < 5)
            {
                LoadingJobData job1 = new LoadingJobData(string.Empty);
                job1.dialogType = DialogType.FadeInOrOut;
                job1.PutExtra("message", "赏金不能小于5宝石！");
                SceneManager.Instance.LoadingJob(job1, null);
                modelItem.coinInputField.text = "5";
                modelItem.coinSlider.value = 5;
                gifcount = 5;
            }
            this.diamondText.text = "x" + gifcount.ToString();
        }
        else
        {
            // In edit mode no minimum applies, and an extra amount above the balance is put back to
            // none. The label shows the stored reward plus the extra amount, for example 10 + 3
            // shows "x13".
            ek_system_lesson_ask ask = itemData.mData as ek_system_lesson_ask;
            // Example: balance 2 with 3 entered puts the extra amount back to 0.
            if ((EkInitManager.Instance.UserActivity.Diamond - gifcount) < 0)
            {
                gifcount = 0;
                modelItem.coinInputField.text = gifcount.ToString();
                modelItem.coinSlider.value = gifcount;
            }
            this.diamondText.text = "x"+(gifcount +ask.Gif1);
        }
        promtCloseButtonClick(sender);
    }

    /// <summary>
    /// Mirrors the slider into the field that coinBuyButtonClick parses.
    /// </summary>
    public void coinValueChanged(GameObject sender)
    {
        EkPlayModelItem modelItem = sender.GetComponent<EkPlayModelItem>();
        modelItem.coinInputField.text = modelItem.coinSlider.value.ToString();
    }

    public void promtCloseButtonClick(GameObject sender)
    {
        GAui gAui = sender.GetComponent<GAui>();
        // The mask is hidden only when the close animation ends.
        gAui.AnimDone = delegate ()
        {
            Image mask = EkAskListDataSourceMgr.Get.mask.GetComponent<Image>();
            mask.enabled = false;
        };
        gAui.MoveOut();
    }
    /// <summary>
    /// Only the error statuses and UploadOver take action; every other status is ignored.
    /// </summary>
    private void CallbackUploadAndDownloader(UploadAndDownloadStatus initStatus)
    {

        if (initStatus == UploadAndDownloadStatus.DownloadStart)
        {

        }
        else if (initStatus == UploadAndDownloadStatus.UploadStart)
        {

        }
        else if (initStatus == UploadAndDownloadStatus.DownloadError || initStatus == UploadAndDownloadStatus.UploadError)
        {
            // The upload's loading dialog closes and the question is not sent; it can be submitted
            // again.
            SceneManager.Instance.Close(null);
            EkDialogManager.Instance.showDialogPromptBox("提交失败！");
        }

        else if (initStatus == UploadAndDownloadStatus.Downloading)
        {

        }
        else if (initStatus == UploadAndDownloadStatus.Uploading)
        {

        }
        else if (initStatus == UploadAndDownloadStatus.DownloadOver)
        {

        }
        else if (initStatus == UploadAndDownloadStatus.UploadOver)
        {
            // The next upload starts in the close callback, so its wait dialog opens only after
            // the previous one has closed.
            SceneManager.Instance.Close(delegate ()
            {
                this.processNext();
            });
        }
        else if (initStatus == UploadAndDownloadStatus.DownloadSaved)
        {
        }
    }

}
