/*
 * Replaces the user's avatar. showFaceBox calls reset, which installs an EkAndroidManager
 * callback. That callback PNG-encodes the picked newPhotoImg and uploads it under the filename
 * built in Start. Upload status returns through CallbackUploadAndDownloader. UploadOver calls
 * processFinish, which posts the filename to register/updateface. On success it caches the PNG
 * locally, shows it in faceIco, stores the filename on the cached User and updates that row.
 * OnButtonPick starts the pick, and the upload hook exists only once reset has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElroLin;
public class EkPersonFace : MonoBehaviour {

	[SerializeField]
	GameObject faceBox;
	[SerializeField]
	Image faceIco;
	string imagePath = string.Empty;
	/// <summary>
	/// The filename is built once per Start and used both for the uploaded file and for the
	/// updateface request, so the two refer to the same name.
	/// </summary>
	string filename = string.Empty;
    public Text console;

	public delegate void FaceDelegate();

	/// <summary>
	/// Backing field for FinishDone, which MoveOut invokes on every hide.
	/// </summary>
	FaceDelegate mFinishDone = null;

	public FaceDelegate FinishDone
	{
		get { return mFinishDone; }
		set { mFinishDone = value; }
	}

	void Start () {
        // With no user row there is no face to show.
        if (EkInitManager.Instance.User != null && !string.IsNullOrEmpty(EkInitManager.Instance.User.Photo))
        {
            Debug.Log("face here 10");

            EkInitManager.Instance.processUserFace(EkInitManager.Instance.User.Photo, faceIco.transform.gameObject);
        }
        // The name is the hash of the current time followed by randomid and ".png". For example, a
        // hash of 123 and a randomid of ab give 123ab.png.
        filename = System.DateTime.Now.GetHashCode().ToString() + ElroLin.Register.GetString("randomid", "0") + ".png";
        Debug.Log("EkPersonFace Start");
        faceBox.SetActive(true);

	}

	/// <summary>
	/// Both managers are reset before FinishDone is reassigned, so each showFaceBox leaves exactly
	/// one upload hook from this panel.
	/// </summary>
	public void reset(){
		EkDownloaderManager.Instance.reset();
		EkAndroidManager.Instance.reset();

        EkAndroidManager.Instance.FinishDone = ()=> {
            //头像转换成png格式
			byte[] bytes1 = EkAndroidManager.Instance.newPhotoImg.EncodeToPNG();
			// aEvent is set before uploadFile1 so status callbacks for this upload reach this
			// panel.
			EkDownloaderManager.Instance.aEvent = CallbackUploadAndDownloader;
			EkDownloaderManager.Instance.uploadFile1(EkInitManager.Instance.BaseServerFaceUploadUrl, EkAndroidManager.Instance.filepath, filename, bytes1);
        };
	}

	public void showFaceBox(){
        Debug.Log("showFaceBox");
        reset();
        StartCoroutine(MoveIn(faceBox,0f));
    }

    public void hiddenFaceBox(){
        StartCoroutine(MoveOut(faceBox));
    }

    IEnumerator MoveIn(GameObject box,float time){
        yield return new WaitForSeconds(time);
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.Reset();
        anim.MoveIn(eGUIMove.SelfAndChildren);
    }

    /// <summary>
    /// Unlike the other panels, every hide runs FinishDone, whether or not a photo was saved.
    /// </summary>
    IEnumerator MoveOut(GameObject box){
        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();

        anim.MoveOut(eGUIMove.SelfAndChildren);
		if (FinishDone != null)
		{
			FinishDone();
		}
    }

    public void OnButtonPick()
    {
        EkAndroidManager.Instance.type = 1;
        EkAndroidManager.Instance.processPhoto();
    }

	/// <summary>
	/// Only the error states and UploadOver act. Errors close the loading job and show a fade
	/// message. The other states are ignored.
	/// </summary>
	void CallbackUploadAndDownloader(UploadAndDownloadStatus initStatus)
	{
		if (initStatus == UploadAndDownloadStatus.DownloadStart)
		{

		}
		else if (initStatus == UploadAndDownloadStatus.UploadStart)
		{

		}
		else if (initStatus == UploadAndDownloadStatus.DownloadError || initStatus == UploadAndDownloadStatus.UploadError)
		{
			ElroLin.SceneManager.Instance.Close();
			LoadingJobData msgdata = new LoadingJobData(string.Empty);
            msgdata.dialogType = DialogType.FadeInOrOut;
            msgdata.PutExtra("message", "连接用户服务器失败！");
            ElroLin.SceneManager.Instance.LoadingJob(msgdata);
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
            //可以进行新的Http操作
            processFinish();
		}
		else if (initStatus == UploadAndDownloadStatus.DownloadSaved)
		{

		}
	}

	/// <summary>
	/// Runs only after a finished upload. It tells the server which uploaded file is the user's
	/// face and then updates local state to match.
	/// </summary>
	public void processFinish()
	{
		List<string> TempStrUrls = new List<string>();
        TempStrUrls.Add(EkInitManager.Instance.BaseServerUrl);
        TempStrUrls.Add("register");
        TempStrUrls.Add("updateface");
        Dictionary<string, string> TempDatas = new Dictionary<string, string>();
        TempDatas.Add("userid", ElroLin.Register.GetString("userid", "0"));
        TempDatas.Add("face", filename);
        Dictionary<string, string> TempHeaders = new Dictionary<string, string>();
        TempHeaders.Add("Content-Type", "application/json");
        string TempStrLoadRequestUrl = ElroLin.Http.CreateURL(TempStrUrls);
        ElroLin.HttpData TempHttpData = new ElroLin.HttpData(TempStrLoadRequestUrl);
        TempHttpData.headers = TempHeaders;
        TempHttpData.datas = TempDatas;
        TempHttpData.popUp = false;
        TempHttpData.finishedDelegate = (UnityEngine.Networking.UnityWebRequest www) =>
        {
            // The loading job is closed first on every outcome, as in the other update requests.
            ElroLin.SceneManager.Instance.Close();
            if (www == null)
            {
                LoadingJobData TempLoadingJobData = new LoadingJobData(string.Empty);
                TempLoadingJobData.dialogType = DialogType.FadeInOrOut;
                TempLoadingJobData.PutExtra("message", "连接用户服务器失败！");
                ElroLin.SceneManager.Instance.LoadingJob(TempLoadingJobData);
            }
            else if (www.isError)
            {
                LoadingJobData TempLoadingJobData = new LoadingJobData(string.Empty);
                TempLoadingJobData.dialogType = DialogType.FadeInOrOut;
                TempLoadingJobData.PutExtra("message", "连接用户服务器超时！");
                ElroLin.SceneManager.Instance.LoadingJob(TempLoadingJobData);
            }
            else
            {
                Debug.Log(www.downloadHandler.text);
                System.Collections.IDictionary TempIDic = JsonUtil.FromJson(www.downloadHandler.text);
                if (bool.Parse(TempIDic["success"].ToString()))
                {
					// With no datavalue the success message still appears, but faceIco, the cache
					// file and the User row are left unchanged.
					if (TempIDic["datavalue"] != null)
					{
						string aPath = EkInitManager.Instance.BaseServerDataUrl + "/faces/" + filename;
						// The local cache file is named by the hash of the full server URL of the
						// face, under persistentDataPath.
						string ImgFilePath = Application.persistentDataPath + "/" + aPath.GetHashCode();
						byte[] bytes = EkAndroidManager.Instance.newPhotoImg.EncodeToPNG();
						System.IO.File.WriteAllBytes(ImgFilePath, bytes);
						RectTransform rectTransform = faceIco.transform.GetComponent<RectTransform>();
						// The sprite covers the whole texture with a centred pivot, so the new
						// photo shows without a second download.
						Sprite newSP = Sprite.Create(EkAndroidManager.Instance.newPhotoImg, new Rect(0, 0, EkAndroidManager.Instance.newPhotoImg.width, EkAndroidManager.Instance.newPhotoImg.height), new Vector2(0.5f, 0.5f));
						faceIco.sprite = newSP;
						faceIco.enabled = true;
                        // The filename is stored on the cached User and then written back through
                        // updateData_ek_users, so the local row matches the server.
                        EkInitManager.Instance.User.Photo = filename;
                        EkInitManager.Instance.updateData_ek_users(EkInitManager.Instance.User);
                        //生成作业
                        EkInitManager.Instance.processAssignment((int)Assignment.user,ElroLin.EkLessonExtraConstant.formatDate2(),"1524");
					}
                    LoadingJobData TempLoadingJobData = new LoadingJobData(string.Empty);
                    TempLoadingJobData.dialogType = DialogType.FadeInOrOut;
                    TempLoadingJobData.PutExtra("message", "修改头像成功！");
                    ElroLin.SceneManager.Instance.LoadingJob(TempLoadingJobData);
                }
                else
                {
                    LoadingJobData TempLoadingJobData = new LoadingJobData(string.Empty);
                    TempLoadingJobData.dialogType = DialogType.FadeInOrOut;
                    TempLoadingJobData.PutExtra("message", "修改头像失败！");
                    ElroLin.SceneManager.Instance.LoadingJob(TempLoadingJobData);
                }
            }
        };

        ElroLin.HttpManager.Instance.Post(TempHttpData);
	}
}
