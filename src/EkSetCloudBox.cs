/*
 * Runs a cloud sync of the user's learning data from a settings box. A click on the box's submit
 * button shows a masked progress prompt and pushes several user tables through EkInitManager. If
 * that succeeds, it compares the cloud log's database name with the one recorded on the user
 * activity. Depending on the result, it reports nothing to do, uploads a renamed copy of the local
 * cloud database, or downloads the remote one. Transfer events from EkDownloaderManager arrive in
 * CallbackUploadAndDownloader, which updates the prompt and ends the run, while Update polls
 * progress during transfers.
 */
using System;
using System.IO;
using ElroLin;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EkSetCloudBox : MonoBehaviour {
	/// <summary>
	/// The object must carry an EkSetItemBox, used in Awake, and a GEAnim, used by the show and
	/// hide coroutines.
	/// </summary>
	[SerializeField]
	GameObject cloudBox;//引导设置框

	/// <summary>
	/// Its Image is enabled while a sync runs and is disabled once the prompt has slid out.
	/// </summary>
	public GameObject mask;
	/// <summary>
	/// The object must carry EkPlayModelItem for texts and the progress bar, and GAui for the slide
	/// animations.
	/// </summary>
	public GameObject promptDownload;//下载

	/// <summary>
	/// Holds the last transfer status; Update refreshes the progress bar only while it is
	/// Downloading or Uploading.
	/// </summary>
	private UploadAndDownloadStatus aStatus=UploadAndDownloadStatus.NONE;
	/// <summary>
	/// Name of the current upload; the UploadOver branch reuses it to find the temporary copy and
	/// to record the new cloud database name.
	/// </summary>
	private string cloudname=string.Empty;

	public EkSetCloudBox() {
	}

	/// <summary>
	/// Raised by the MoveOut coroutine when the box finishes sliding out; it may be null.
	/// </summary>
	private FinishDelegate mFinishDone;

	public FinishDelegate FinishDone {
		get {
			return this.mFinishDone;
		}
		set {
			this.mFinishDone = value;
		}
	}

	public delegate void FinishDelegate();

	//-----------------------------------------

	void Awake() {
		EkSetItemBox itemBox = cloudBox.GetComponent<EkSetItemBox>();
		itemBox.submitButton.onClick.AddListener(() => submitButtonClick());

	}

	public void submitButtonClick() {
		EkPlayModelItem playItem=promptDownload.GetComponent<EkPlayModelItem>();

		Image maskImage=mask.GetComponent<Image>();
		maskImage.enabled=true;

		playItem.promptTitleText.text="正在云同步学习课程...";

		GAui gAui=promptDownload.GetComponent<GAui>();
		// The table push starts only after the slide-in animation completes.
		gAui.AnimDone = new GAui.AnimDoneDelegate(delegate() {
			processUserPush();
		});
		gAui.MoveIn();
	}

	private void processUserPush() {
		EkPlayModelItem modelItem = promptDownload.GetComponent<EkPlayModelItem>();
		// This is a pipe-separated list of user tables, handed to processUpdateData in a single
		// call.
		String tableName = "ek_user_activity|ek_user_purchase|ek_user_lesson|ek_user_lesson_skill|ek_user_assignment|ek_user_product|ek_user_day_record|ek_user_billing_list";

		// The reset stops Update from driving the progress bar with a status left over from an
		// earlier run.
		aStatus=UploadAndDownloadStatus.NONE;
		EkInitManager.Instance.processUpdateData(tableName, delegate (bool issuccess) {
			if (issuccess) {
				modelItem.promptTitleText.text="正在云同步学习记录...";
				processUserCloud();
			} else {
				// On failure a fading message is shown, and when its job callback runs, the prompt
				// slides out and the mask is hidden.
				LoadingJobData postdata = new LoadingJobData(String.Empty);
				postdata.dialogType = DialogType.FadeInOrOut;
				postdata.PutExtra("message", "云同步学习课程失败！");
				ElroLin.SceneManager.Instance.LoadingJob(postdata, null, delegate(ElroLin.SSceneController controller) {
					GAui gAui=promptDownload.GetComponent<GAui>();
					gAui.AnimDone = new GAui.AnimDoneDelegate(delegate() {
						Image maskImage=mask.GetComponent<Image>();
						maskImage.enabled=false;
					});
					gAui.MoveOut();
				});
			}
		});
	}

	private void processUserCloud() {
		EkPlayModelItem modelItem = promptDownload.GetComponent<EkPlayModelItem>();

		// aPath is the remote file name of the recorded cloud database, and cPath is the local
		// database that is uploaded or replaced.
		String aPath = EkInitManager.Instance.UserActivity.Clouddb+".sqlite";
		String cPath=Application.persistentDataPath + "/clouddb.sqlite";

		string versionString = System.DateTime.Now.ToString("hhmmss");
		// For example, randomid 42 at 03:15:07 gives 42_031507, so the upload file becomes
		// 42_031507.sqlite.
		cloudname = ElroLin.Register.GetString("randomid", "0") + "_" + versionString;

		modelItem.promptProgressImage.fillAmount=0;

		Debug.Log("processUserCloud upload:" + aPath + "=" + EkInitManager.Instance.UserCloudLog.Dbname);

		// The downloader is reset and its event is rebound before any transfer, so status changes
		// reach CallbackUploadAndDownloader.
		EkDownloaderManager.Instance.reset();
		EkDownloaderManager.Instance.aEvent=delegate (UploadAndDownloadStatus initStatus) {
			CallbackUploadAndDownloader(initStatus);
		};

		// Equal names mean the local database matches the recorded cloud one, and Updatedb then
		// chooses between no action (0) and uploading local changes. Different names lead to a
		// download.
		if (EkInitManager.Instance.UserCloudLog.Dbname.CompareTo(EkInitManager.Instance.UserActivity.Clouddb)==0) {
			if (EkInitManager.Instance.UserCloudLog.Updatedb == 0) {
				LoadingJobData data = new LoadingJobData(String.Empty);
				data.dialogType = DialogType.FadeInOrOut;
				data.PutExtra("message", "已经是最新的云学习记录了！");
				ElroLin.SceneManager.Instance.LoadingJob(data, null, delegate(ElroLin.SSceneController controller) {
					GAui gAui=promptDownload.GetComponent<GAui>();
					gAui.AnimDone = new GAui.AnimDoneDelegate(delegate() {
						Image maskImage=mask.GetComponent<Image>();
						maskImage.enabled=false;
					});
					gAui.MoveOut();
				});
			} else {
				string sfilename = cloudname + ".sqlite";

				String savePath=Path.Combine(Application.persistentDataPath, sfilename);

				// The local database is copied under the new name, overwriting any existing file,
				// so the upload carries that name.
				File.Copy(cPath, savePath, true);

				// Called directly so the status text is set before the transfer begins.
				CallbackUploadAndDownloader(UploadAndDownloadStatus.UploadStart);
				modelItem.promptDownload.SetActive(true);

				String url = EkInitManager.Instance.BaseServerUploadCloudUrl;
				EkDownloaderManager.Instance.uploadFile2(url, "cloud", savePath);

			}
		} else {
			Debug.Log("processUserCloud download:" + aPath);
			CallbackUploadAndDownloader(UploadAndDownloadStatus.DownloadStart);
			modelItem.promptDownload.SetActive(true);

			String url = EkInitManager.Instance.BaseServerDownloadCloudUrl + "/" + aPath;
			EkDownloaderManager.Instance.downloadFile(url);
		}
	}

	/// <summary>
	/// 回调更新器数据
	/// </summary>
	/// <param name="initStatus">更新状态</param>
	private void CallbackUploadAndDownloader(UploadAndDownloadStatus initStatus) {
		EkPlayModelItem modelItem = promptDownload.GetComponent<EkPlayModelItem>();

		// The stored status drives the progress polling in Update.
		aStatus = initStatus;
		
		if (initStatus == UploadAndDownloadStatus.DownloadStart) {
			modelItem.promptStatusText.text="准备下载学习记录...";
		}
		
		if (initStatus == UploadAndDownloadStatus.UploadStart) {
			modelItem.promptStatusText.text="准备上传学习记录...";
		}
		
		if (initStatus == UploadAndDownloadStatus.DownloadError) {
			modelItem.promptStatusText.text="云同步学习记录失败";

			GAui gAui=promptDownload.GetComponent<GAui>();
			gAui.AnimDone = new GAui.AnimDoneDelegate(delegate() {
				Image maskImage=mask.GetComponent<Image>();
				maskImage.enabled=false;
			});
			gAui.MoveOut();
		}
		
		if (initStatus == UploadAndDownloadStatus.UploadError) {
			modelItem.promptStatusText.text="云同步学习记录失败";

			GAui gAui=promptDownload.GetComponent<GAui>();
			gAui.AnimDone = new GAui.AnimDoneDelegate(delegate() {
				Image maskImage=mask.GetComponent<Image>();
				maskImage.enabled=false;
			});
			gAui.MoveOut();
		}
		
		if (initStatus == UploadAndDownloadStatus.Downloading) {
			modelItem.promptStatusText.text="正在下载学习记录...";
		}
		
		if (initStatus == UploadAndDownloadStatus.Uploading) {
			modelItem.promptStatusText.text="正在上传学习记录...";
		}
		
		if (initStatus == UploadAndDownloadStatus.DownloadOver) {
			// DownloadOver only hides the progress area; the run finishes at DownloadSaved.
			modelItem.promptDownload.SetActive(false);
			modelItem.promptTitleText.text="正在处理数据...";
		}
		
		if (initStatus == UploadAndDownloadStatus.UploadOver) {
			modelItem.promptDownload.SetActive(false);
			modelItem.promptTitleText.text="云同步学习记录完成！";
			
			GAui gAui=promptDownload.GetComponent<GAui>();
			gAui.AnimDone = new GAui.AnimDoneDelegate(delegate() {
				Image maskImage=mask.GetComponent<Image>();
				maskImage.enabled=false;
			});
			gAui.MoveOut();

			// The temporary copy is deleted and cloudname is stored as the user's cloud database
			// with Push set to 1. ek_user_activity is then pushed, and only if that succeeds does
			// the cloud log take the same name with Updatedb 0, so the next sync finds the names
			// equal.
			String sfilename = cloudname + ".sqlite";
			String savePath=Path.Combine(Application.persistentDataPath, sfilename);
			if (File.Exists(savePath)) {
				File.Delete(savePath);
			}

			EkInitManager.Instance.UserActivity.Clouddb=cloudname;
			EkInitManager.Instance.UserActivity.Push=1;
			EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
			EkInitManager.Instance.resetUser();

			String sview = "ek_user_activity";
			EkInitManager.Instance.processUpdateData(sview, delegate (bool issuccess) {
				if (issuccess) {
					EkInitManager.Instance.UserCloudLog.Dbname=cloudname;
					EkInitManager.Instance.UserCloudLog.Updatedb=0;
					EkInitManager.Instance.updateData_ek_cloud_log(EkInitManager.Instance.UserCloudLog);
				}
			});
		}
		
		if (initStatus == UploadAndDownloadStatus.DownloadSaved) {
			modelItem.promptTitleText.text="云同步学习记录完成！";
			
			String downloadpath = EkDownloaderManager.Instance.downloadpath;

			
			String savePath=Application.persistentDataPath + "/clouddb.sqlite";
			// The old database is deleted first because File.Move fails when the target already
			// exists. resetCloudDB then reloads the replaced file.
			File.Delete(savePath);
			File.Move(downloadpath, savePath);

				EkInitManager.Instance.resetCloudDB();
				
				// The log takes the user's cloud name with Updatedb 0, so the next run treats the
				// databases as in step.
				EkInitManager.Instance.UserCloudLog.Dbname = EkInitManager.Instance.UserActivity.Clouddb;
				EkInitManager.Instance.UserCloudLog.Updatedb = 0;
				EkInitManager.Instance.updateData_ek_cloud_log(EkInitManager.Instance.UserCloudLog);
				
				GAui gAui=promptDownload.GetComponent<GAui>();
				gAui.AnimDone = new GAui.AnimDoneDelegate(delegate() {
					Image maskImage=mask.GetComponent<Image>();
					maskImage.enabled=false;
				});
				gAui.MoveOut();
		}

	}

	// Use this for initialization
	void Start () {
		Debug.Log("EkSetAboutBox Start");

		cloudBox.SetActive(true);
	}

	public void showCloudBox() {
		Debug.Log("showRootCategoryBox");
		StartCoroutine(MoveIn(cloudBox, 0f));
	}
	
	public void hiddenCloudBox() {
		StartCoroutine(MoveOut(cloudBox));
	}
	
	IEnumerator MoveIn(GameObject box, float time) {
		yield return new WaitForSeconds(time);
		GEAnim gEAnim = box.GetComponent<GEAnim>();
		// Reset restores the box's animation state so it can slide in again after being hidden.
		gEAnim.Reset();
		gEAnim.MoveIn(eGUIMove.SelfAndChildren);
	}

	IEnumerator MoveOut(GameObject box) {
		// Waits one frame before the slide-out starts.
		yield return null;
		GEAnim gEAnim = box.GetComponent<GEAnim>();
		gEAnim.AnimDone = new GEAnim.AnimDoneDelegate(delegate() {
				if (FinishDone != null) {
					FinishDone();
				}
			});
		gEAnim.MoveOut (eGUIMove.SelfAndChildren);
	}

	//当数据上传或下载中，时刻刷新进度条
	void Update() {
		if (aStatus == UploadAndDownloadStatus.Downloading || aStatus == UploadAndDownloadStatus.Uploading) {
			EkPlayModelItem modelItem = promptDownload.GetComponent<EkPlayModelItem>();
			// fillAmount takes values from 0 to 1, and SProgress supplies the displayed percentage
			// text.
			modelItem.promptProgressImage.fillAmount = EkDownloaderManager.Instance.Progress;
			String content = "0%";
			content = EkDownloaderManager.Instance.SProgress;
			modelItem.promptProgressText.text=content;
		}
	}
}
