/*
 * Builds the panel that launches a lesson's practice test (type 1) or its exam (type 2) and starts
 * the chosen one. resetDetailBox fills the detail box from the lesson, user lesson, skill and last
 * exam record held by EkLessonManager, then wires the start, resume and restudy buttons. A button
 * click passes through onTestButtonClick, or through onExamButtonClick and processExam, and each
 * path opens a loading screen. When that screen finishes, it calls processTest and processTest1,
 * which build the question set and load WordScene. For exams, a shared time clock counts down to
 * three days after a stored tick time and then unlocks the exam button through
 * OnRecoveryTimeChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using ElroLin;

public class EkLessonCategoryTestMenuBox : MonoBehaviour
{
	/// <summary>
	/// Called from MoveOut once the slide-out animation reports it is done.
	/// </summary>
	public delegate void FinishDelegate ();
	private FinishDelegate mFinishDone = null;

	public FinishDelegate FinishDone {
		get { return mFinishDone; }
		set { mFinishDone = value; }
	}

	[SerializeField]
	private GameObject categoryMenuBox;
	[SerializeField]
	private GameObject testDetailBox;

	[SerializeField]
	private EkTimeClock timeclock;

	[SerializeField]
	private Text testTitle;

	/// <summary>
	/// When true, OnRecoveryTimeChanged stops writing the countdown into examTimeText.
	/// </summary>
	public bool isTimeStop = false;

	public Button historyButton;

	private GameObject categoryBox;

	/// <summary>
	/// Set to true when the player resumes an unfinished record and false when a new one starts.
	/// processTest1 passes it to processEnglishExam.
	/// </summary>
	private bool isLast;

	/// <summary>
	/// Set only in the type 2 path, so in a type 1 panel the countdown text is never written.
	/// </summary>
	private Text examTimeText;
	
	/// <summary>
	/// Stays -1 until resetDetailBox stores 1 or 2. The value is passed to the history data source
	/// and to the next scene as "testtype".
	/// </summary>
	public int testType =-1;

	void Awake(){
		isLast = false;
	}

	void OnEnable ()
	{
		timeclock.OnRecoveryTimeChanged.AddListener (() => {
			OnRecoveryTimeChanged ();
		});

		historyButton.onClick.AddListener (() => {
			historyButtonClick ();
		});
	}

	void OnDisable ()
	{
		timeclock.OnRecoveryTimeChanged.RemoveAllListeners ();
		historyButton.onClick.RemoveAllListeners ();
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("EkLessonCategoryTestBox Start");

		categoryMenuBox.SetActive (true);

		EkLessonCategoryTestItemDetailBox testItemDetailBox = testDetailBox.GetComponent<EkLessonCategoryTestItemDetailBox> ();
	}

	/// <summary>
	/// The history scroll view and history box are looked up on this same GameObject, so both
	/// components must sit beside this one.
	/// </summary>
	public void historyButtonClick(){
		EkLessonHistoryDataSourceMgr.Get.DoRefreshDataSource (testType);


		EkLessonHistoryScrollView listView = gameObject.GetComponent<EkLessonHistoryScrollView> ();
		listView.refreshListView ();

		EkLessonHistoryBox box = gameObject.GetComponent<EkLessonHistoryBox> ();
		box.showLessonHistoryBox ();
	}

	/// <summary>
	/// resetDetailBox has to run before any start button is usable, because it binds every click
	/// handler and sets testType.
	/// </summary>
	public void resetDetailBox(int type){
		testType = type;

		EkLessonCategoryTestItemDetailBox testItemDetailBox = testDetailBox.GetComponent<EkLessonCategoryTestItemDetailBox> ();
		
		// These sub-boxes are hidden first, and each branch below turns back on the ones its type
		// needs. scorebox is not in this list.
		testItemDetailBox.topbox1.SetActive (false);
		testItemDetailBox.topbox2.SetActive (false);
		testItemDetailBox.border.SetActive(false);
		testItemDetailBox.scopebox.SetActive(false);
		testItemDetailBox.timebox.SetActive(false);
		testItemDetailBox.answerbox.SetActive(false);
		testItemDetailBox.prevbox1.SetActive(false);
		testItemDetailBox.prevbox2.SetActive(false);
		testItemDetailBox.exambox1.SetActive(false);
		testItemDetailBox.exambox2.SetActive(false);
		testItemDetailBox.promptbox.SetActive(false);

		EvroRo.ek_system_lesson lesson = EkLessonManager.Instance.bookItemData.mLesson as EvroRo.ek_system_lesson;
		EvroRo.ek_user_lesson userlesson = EkLessonManager.Instance.bookItemData.mUserLesson as EvroRo.ek_user_lesson;
		EvroRo.ek_lesson_skill lessonskill = EkLessonManager.Instance.bookItemData.mLessonSkill as EvroRo.ek_lesson_skill;
		
		
		testTitle.text = lessonskill.Skilltitle;
		// Practice test: the player picks a scope, a time limit and whether answers are shown.
		if (type == 1) {
			
			// Options are added in scopeList order, so dropdown index i stands for scopeList[i].
			// OnValueChangedDropdown depends on this.
			List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
			for(int i=0;i<EkLessonManager.Instance.scopeList.Count;i++){
				ElroLin.ItemData item = EkLessonManager.Instance.scopeList[i];
				Dropdown.OptionData op = new Dropdown.OptionData();
				op.text = item.mName;
				options.Add(op);
			}
			testItemDetailBox.scopeboxDropdown.options = options;

			EkLessonCategoryTestInnerBox innerbox = testItemDetailBox.topbox2.GetComponent<EkLessonCategoryTestInnerBox>();
			// These zero values stay on screen when there is no previous record.
			innerbox.topbox2ScoreText.text = "0";
			innerbox.topbox2RateText.text = "正确率：0%";
			innerbox.topbox2CostTimeText.text = "0";			
			innerbox.topbox2WrongText.text = "0";
			innerbox.topbox2AnswerText.text = "0";

			EkLessonCategoryTestInnerBox examInnerbox = testItemDetailBox.exambox1.GetComponent<EkLessonCategoryTestInnerBox>();


			bool flag = true;

			if (EkLessonManager.Instance.lastExamInfo != null) {
				EvroRo.ek_user_lesson_examlist_records examlist = EkLessonManager.Instance.lastExamInfo as EvroRo.ek_user_lesson_examlist_records;


				// "{0:F}" gives two decimals in the current culture. A Score of "85" shows as
				// 85.00, and a Rate of "0.756" becomes 75.60%.
				string sc = string.Format("{0:F}", double.Parse(examlist.Score));
				innerbox.topbox2ScoreText.text = sc;

				string rat = string.Format("{0:F}", double.Parse(examlist.Rate)*100);
				innerbox.topbox2RateText.text = "正确率："+rat+"%";

				// Used seconds are floored, then split into minutes and seconds. For example,
				// "125.7" becomes 125, which shows as 02:05.
				int tim = Mathf.FloorToInt(float.Parse(examlist.Usedtime));

				string time = string.Format("{00:00}", tim / 60) + ":" + string.Format("{00:00}", tim % 60);
				innerbox.topbox2CostTimeText.text = time;			
				innerbox.topbox2WrongText.text = examlist.Wrongcount.ToString ();
				innerbox.topbox2AnswerText.text = examlist.Docount.ToString ();
				
				Debug.Log("resetDetailBox:"+examlist.Status);
				// Status 1 marks an unfinished record. The saved scope, answer and time choices
				// are restored so the player can resume with the same settings.
				if (examlist.Status ==1) {
					innerbox.topbox2ScoreText.text = "<size=90>未完成</size>";
					flag = false;
					testItemDetailBox.scopeboxDropdown.value = examlist.Scopevalue;
					// Setting a control's value raises its change event only when the value
					// actually changes. The handler is called directly so that the scope and the
					// bar backgrounds are refreshed every time.
					testItemDetailBox.OnValueChangedDropdown();
					
					
					testItemDetailBox.showanswer = examlist.Showanswer==1?true:false;
					testItemDetailBox.limitTime = examlist.Timetype==1?true:false;
					
					testItemDetailBox.timebar.value = examlist.Timetype;
					testItemDetailBox.timeBarOnValueChanged();
					
					testItemDetailBox.showanswerbar.value = examlist.Showanswer;
					testItemDetailBox.showanswerBarOnValueChanged();
				}
			}

			// With no unfinished record there is a single start button, which begins a new test
			// (isLast false).
			if(flag){
				examInnerbox.examboxbox1.SetActive(true);
				examInnerbox.examboxbox2.SetActive(false);

				// Listeners are cleared before adding so that repeated resetDetailBox calls don't
				// stack handlers.
				examInnerbox.examboxbox1Button1.onClick.RemoveAllListeners ();
				examInnerbox.examboxbox1Button1.onClick.AddListener (() => {
					onTestButtonClick(false);
				});
			}else{
				// With an unfinished record, button 1 resumes it (isLast true) and button 2 starts
				// over.
				examInnerbox.examboxbox1.SetActive(false);
				examInnerbox.examboxbox2.SetActive(true);

				examInnerbox.examboxbox2Button1.onClick.RemoveAllListeners ();
				examInnerbox.examboxbox2Button1.onClick.AddListener (() => {
					onTestButtonClick(true);
				});
				examInnerbox.examboxbox2Button2.onClick.RemoveAllListeners ();
				examInnerbox.examboxbox2Button2.onClick.AddListener (() => {
					onTestButtonClick(false);
				});
			}

			testItemDetailBox.scoreText.text = lessonskill.Examscore+"分";
			testItemDetailBox.timebarText.text = "（<color=#FF0080>"+lessonskill.Examtime+"分钟</color>）";
			
			testItemDetailBox.topbox2.SetActive (true);
			testItemDetailBox.border.SetActive(true);
			testItemDetailBox.scopebox.SetActive(true);
			testItemDetailBox.scorebox.SetActive(true);
			testItemDetailBox.timebox.SetActive(true);
			testItemDetailBox.answerbox.SetActive(true);
			
			testItemDetailBox.exambox1.SetActive(true);

			
		} else if(type == 2){
			// Exam path. The exam unlocks three days after the tick time stored in
			// Examseperatetime.
			EkLessonCategoryTestInnerBox topbox1Inner  = testItemDetailBox.topbox1.GetComponent<EkLessonCategoryTestInnerBox>();
			EkLessonCategoryTestInnerBox examInnerbox = testItemDetailBox.exambox2.GetComponent<EkLessonCategoryTestInnerBox>();

			// If the stored time is 10:00 on a given day, the unlock time is 10:00 three days
			// later. When that moment has passed and the exam is still closed, a status of 2
			// reopens it in memory only.
			if (!string.IsNullOrEmpty (userlesson.Examseperatetime)) {
				DateTime newDate = new DateTime (long.Parse (userlesson.Examseperatetime));
				DateTime nextTime = newDate.AddDays (3d);
				TimeSpan span = nextTime - System.DateTime.Now;

				bool force =false;
				if(span.TotalSeconds <=0 && userlesson.Isexam==0){
					force =true;
					if(userlesson.Examstatus==2){
						userlesson.Isexam = 1;
					}
				}
			} else {
				// With no stored time, the current moment becomes the start of the three-day wait.
				userlesson.Examseperatetime = DateTime.Now.Ticks.ToString ();
			} 
			Debug.Log ("type2:" + userlesson.Examseperatetime);


			String topbox1Title = lesson.Title;

			// Categorypath is split on '|' into grey parts joined by a red dot. For example, "A|B"
			// becomes <size=40>, grey A, a red " ·", grey B, then </size>, on a second line under
			// the title.
			if (!string.IsNullOrEmpty (userlesson.Categorypath)) {
				String path = "<size=40>";
				string[] parts = userlesson.Categorypath.Split (new char[]{ '|' });
				for (int j = 0; j < parts.Length; j++) {
					string part = parts [j];
					part = "<color=#999999>"+part+"</color>";
					path = path + part;

					if (j < parts.Length - 1) {
						path = path + "<color=#d70930> ·</color>";
					}
				}
				path = path +"</size>";
				
				topbox1Title = topbox1Title + "\n" + path;
			}
			
			
			topbox1Inner.topbox1TitleText.text = topbox1Title;
			
			topbox1Inner.topbox1XuefenText.text = lesson.Studyscore;
			topbox1Inner.topbox1ScoreText.text = lessonskill.Examscore + "分";
			
			topbox1Inner.topbox1TimeText.text = lessonskill.Examtime + "分钟";
			
			// Activates the first Difficulty star images. Difficulty must not exceed the length of
			// topbox1StarArray.
			for (int i=0; i<lesson.Difficulty; i++) {
				Image star = topbox1Inner.topbox1StarArray [i];
				
				star.gameObject.SetActive (true);
			}

			bool flag = true;

			if (EkLessonManager.Instance.lastExamInfo != null) {
				EvroRo.ek_user_lesson_examlist_records examlist = EkLessonManager.Instance.lastExamInfo as EvroRo.ek_user_lesson_examlist_records;
				Debug.Log("type2:"+examlist.Status);
				
				testItemDetailBox.prevbox2.SetActive(true);
				
				// Shows the same floored seconds as the practice path, but with ' and '' marks.
				// For example, 125 seconds shows as 02'05''.
				int tim = Mathf.FloorToInt(float.Parse(examlist.Usedtime));

				string time = string.Format("{00:00}", tim / 60) + "'" + string.Format("{00:00}", tim % 60) + "''";
				// An unfinished record switches the exam box to its resume layout further down.
				if (examlist.Status ==1) {
					string content = "用时: "+time+"\n答题: "+examlist.Docount+"\n状态: 未完成";
					testItemDetailBox.prevbox2ContentText.text = content;
					flag = false;
				}else{
					string content = "用时: "+time+"\n答题: "+examlist.Docount+"\n状态: 已完成";
					testItemDetailBox.prevbox2ContentText.text = content;
				}
			}

			Debug.Log ("resetDetailBox:"+userlesson.Status+"="+userlesson.Isexam+"="+userlesson.Examstatus);
			if (flag) {
				examTimeText = examInnerbox.examboxtimeText;
				// A locked exam shown before detaches the clock; it is attached again for this one.
				isTimeStop = false;
				timeclock.OnRecoveryTimeChanged.RemoveAllListeners ();
				timeclock.OnRecoveryTimeChanged.AddListener (() => {
					OnRecoveryTimeChanged ();
				});

				// Examstatus 0 or 1 is a first attempt. While Isexam is 0, the button stays grey
				// and disabled, and the clock is detached so no countdown overwrites the prompt
				// text.
				if (userlesson.Examstatus <=1) {
					examInnerbox.examboxbox1Text.text = "开始考试";
					if (userlesson.Isexam == 0) {
						examInnerbox.examboxbox1Button1.interactable = false;
						Image examImage = examInnerbox.examboxbox1Button1.gameObject.GetComponent<Image>();
						examImage.color = EkLessonExtraConstant.GRAY_COLOR_204;
						
						timeclock.OnRecoveryTimeChanged.RemoveAllListeners ();
						isTimeStop = true;
						
						examInnerbox.examboxtimeText.text = "学完本课程开启考试";
						examInnerbox.examboxtime.SetActive (true);
					}
				} else if (userlesson.Examstatus ==2) {
					examInnerbox.examboxbox1Text.text = "免费补考";
					examInnerbox.examboxbox1Button2.transform.gameObject.SetActive (false);
					
					Image examImage = examInnerbox.examboxbox1Button1.gameObject.GetComponent<Image>();
					
					
					if (userlesson.Isexam == 0) {
						DateTime newDate = new DateTime (long.Parse (userlesson.Examseperatetime));
						DateTime nextTime = newDate.AddDays (3d);
						TimeSpan span = nextTime - System.DateTime.Now;

						
						bool force =false;
						// The wait is already over, so the exam opens and the change is saved
						// straight away.
						if(span.TotalSeconds <=0 ){
							userlesson.Isexam = 1;
							EkInitManager.Instance.updateData_ek_user_lesson (userlesson);
						}else{
							// The clock is given its target time only when it reports it has
							// started. When OnRecoveryTimeChanged sees 00:00, FinishDone opens the
							// exam, saves it and turns the button green.
							timeclock.StartDone = delegate() {
								timeclock.GiveInifiniteDate (nextTime.Ticks.ToString ());
								timeclock.FinishDone = delegate() {
									userlesson.Isexam = 1;
									userlesson.Push =1;
									EkInitManager.Instance.updateData_ek_user_lesson (userlesson);
									
									examInnerbox.examboxbox1Button1.interactable = true;
									examImage.color = EkLessonExtraConstant.GREEN_COLOR_49;
									examInnerbox.examboxtime.SetActive (false);
								};
								
							};
							examInnerbox.examboxbox1Button1.interactable = false;
							examImage.color = EkLessonExtraConstant.GRAY_COLOR_204;
							// Placeholder text until the clock's first change writes the real
							// remaining time.
							examInnerbox.examboxtimeText.text = "00:00:00开启考试";
							examInnerbox.examboxtime.SetActive (true);
						}
					}
				} else if (userlesson.Examstatus ==3) {
					examInnerbox.examboxbox1Text.text = "补考";
					examInnerbox.examboxbox1Button2.transform.gameObject.SetActive (false);
					
					Image examImage = examInnerbox.examboxbox1Button1.gameObject.GetComponent<Image>();
					
					
					examInnerbox.examboxbox1buyboxText.text = "50";

					if (userlesson.Isexam == 0) {
						DateTime newDate = new DateTime (long.Parse (userlesson.Examseperatetime));
						DateTime nextTime = newDate.AddDays (3d);
						TimeSpan span = nextTime - System.DateTime.Now;


						bool force =false;
						if(span.TotalSeconds <=0 ){
						}else{
							timeclock.StartDone = delegate() {
								timeclock.GiveInifiniteDate (nextTime.Ticks.ToString ());
								// Unlike status 2, reaching the end of the wait only re-enables
								// the button and leaves Isexam at 0. The gem purchase in
								// onExamButtonClick still has to open the exam.
								timeclock.FinishDone = delegate() {
									
									examInnerbox.examboxbox1Button1.interactable = true;
									examImage.color = EkLessonExtraConstant.GREEN_COLOR_49;
									examInnerbox.examboxtime.SetActive (false);
								};
								
							};
							examInnerbox.examboxbox1Button1.interactable = false;
							examImage.color = EkLessonExtraConstant.GRAY_COLOR_204;
							examInnerbox.examboxtimeText.text = "00:00:00开启考试";
							examInnerbox.examboxtime.SetActive (true);
						}
						// The buy box stays visible until the retake has been paid for, which is
						// when Isexam becomes 1.
						examInnerbox.examboxbox1buybox.SetActive(true);
					}else{
						examInnerbox.examboxbox1buybox.SetActive(false);
					}
				}

				// Button 1 is always routed to onExamButtonClick, which decides again from
				// Examstatus and Isexam whether to start, charge or do nothing.
				examInnerbox.examboxbox1Button1.onClick.RemoveAllListeners ();
				examInnerbox.examboxbox1Button1.onClick.AddListener (() => {
					onExamButtonClick (false);
				});

				examInnerbox.examboxbox1Button2.onClick.RemoveAllListeners ();
				examInnerbox.examboxbox1Button2.onClick.AddListener (() => {
					onExamRestudyButtonClick ();
				});
				
				examInnerbox.examboxbox1.SetActive(true);
				examInnerbox.examboxbox2.SetActive (false);
			} else {
				// The unfinished exam can be resumed with button 1 or abandoned for restudy with
				// button 2.
				examInnerbox.examboxbox1.SetActive (false);
				examInnerbox.examboxbox2.SetActive (true);
				examInnerbox.examboxbox2Button1.onClick.RemoveAllListeners ();
				examInnerbox.examboxbox2Button1.onClick.AddListener (() => {
					onExamButtonClick (true);
				});

				examInnerbox.examboxbox2Button2.onClick.RemoveAllListeners ();
				examInnerbox.examboxbox2Button2.onClick.AddListener (() => {
					onExamRestudyButtonClick ();
				});

			}

			
			testItemDetailBox.topbox1.SetActive (true);
			testItemDetailBox.exambox2.SetActive (true);

			testItemDetailBox.promptbox.SetActive (true);

		
		}
	}

	public void showLessonCategoryTestBox(){
		Debug.Log ("showLessonCategoryTestBox");

		// The delay is zero, so the box starts moving in on the coroutine's first frame.
		StartCoroutine (MoveIn (categoryMenuBox, 0f));
	}

	public void hiddenLessonCategoryTestBox(){
		StartCoroutine (MoveOut (categoryMenuBox));
	}
	
	/// <summary>
	/// Resets the animation before moving in so it starts from its initial state, even after an
	/// earlier MoveOut.
	/// </summary>
	IEnumerator MoveIn(GameObject box, float time)
	{
		yield return new WaitForSeconds(time);
		GEAnim anim = box.GetComponent<GEAnim>();
		anim.Reset();
		anim.MoveIn (eGUIMove.SelfAndChildren);
	}
	
	/// <summary>
	/// The AnimDone callback is set before MoveOut starts, so FinishDone fires when the slide-out
	/// completes.
	/// </summary>
	IEnumerator MoveOut(GameObject box)
	{
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();
		anim.AnimDone = delegate ()
		{
			if (FinishDone != null)
				FinishDone();
		};
		anim.MoveOut (eGUIMove.SelfAndChildren);
	}

	/// <summary>
	/// Examstatus 0 to 2 starts only once Isexam is 1. With Isexam at 0 nothing happens, because
	/// the button is disabled in that case anyway.
	/// </summary>
	private void onExamButtonClick (bool aisLast) {
		EkLessonManager.Instance.playAudio ("mainclick");

		ElroLin.ItemData itemData = EkLessonManager.Instance.bookItemData;
		EvroRo.ek_system_lesson lesson = itemData.mLesson as EvroRo.ek_system_lesson;
		EvroRo.ek_user_lesson userlesson = itemData.mUserLesson as EvroRo.ek_user_lesson;
		
		if (userlesson.Examstatus <=2 && userlesson.Isexam ==1) {
			processExam (aisLast);
		}

		// For a paid retake not yet opened, a player with fewer than 50 gems gets a notice.
		// Otherwise the player is asked to confirm the charge.
		if (userlesson.Examstatus ==3) {
			if (userlesson.Isexam == 0) {
				if (EkInitManager.Instance.UserActivity.Diamond <50) {
					LoadingJobData job1 = new LoadingJobData (string.Empty);
					job1.dialogType = DialogType.Yes;
					job1.PutExtra ("title", "温馨提示");
					job1.PutExtra ("message", "亲，宝石不够哟，不能参加补考!");
					SceneManager.Instance.LoadingJob (job1, null, null);
				}else{
					LoadingJobData job1 = new LoadingJobData(string.Empty);
					job1.shieldAlpha = 0.3f;
					job1.dialogType = DialogType.YesOrNo;
					job1.PutExtra("title", "温馨提示");
					job1.PutExtra("message", "本次补考需要50宝石！");
					job1.PutExtra("button1message", "<b>确定</b>");
					job1.PutExtra("button0message", "取消");
					
					
					List<System.Object> ds = new List<System.Object>();
					// Runs when the dialog's delegate fires. It opens and saves the exam,
					// subtracts 50 gems from the local balance and then starts the exam.
					EkDialogBox1.ButtonDelegate buydone = delegate(bool aa) {
						
						userlesson.Isexam = 1;
						userlesson.Push = 1;
						
						EkInitManager.Instance.updateData_ek_user_lesson (userlesson);							
						EkInitManager.Instance.UserActivity.Diamond  = EkInitManager.Instance.UserActivity.Diamond-50;
						
						processExam (aisLast);					
					};
					
					ds.Add (buydone);
					
					job1.PutExtra("delegate", ds);
					
					SceneManager.Instance.LoadingJob(job1, null, null);
				}
			} else {
			
				processExam (aisLast);
			}
		}
	}

	/// <summary>
	/// An exam ignores the player's scope and settings. It uses the first scope whose
	/// mTestScopeType is 2, hides answers and always limits time. If no scope has type 2, the
	/// previous currentScope is kept.
	/// </summary>
	private void processExam(bool aisLast){
		isLast = aisLast;
		EkLessonCategoryTestItemDetailBox testItemDetailBox = testDetailBox.GetComponent<EkLessonCategoryTestItemDetailBox> ();
		
		if (EkLessonManager.Instance.scopeList.Count > 0) {
			for(int i=0;i<EkLessonManager.Instance.scopeList.Count;i++){
				ElroLin.ItemData item = EkLessonManager.Instance.scopeList[i];
				if(item.mTestScopeType ==2){
					testItemDetailBox.currentScope = item;
					break;
				}
			}
		}
		
		
		EkLessonManager.Instance.showAnswer = false;
		EkLessonManager.Instance.testOrExamOver = false;
		EkLessonManager.Instance.limitTime = true;
		
		
		ElroLin.ItemData itemData = EkLessonManager.Instance.bookItemData;
		EvroRo.ek_system_lesson lesson = itemData.mLesson as EvroRo.ek_system_lesson;
		EvroRo.ek_user_lesson userlesson = itemData.mUserLesson as EvroRo.ek_user_lesson;
		
		LoadingJobData job = new LoadingJobData (string.Empty);
		job.dialogType = DialogType.LoadingScreen;
		job.loadingScreenasync = true;
		job.showLoadingMessage = true;
		job.ScreenSmoothLoad = 0.1f;
		job.PutExtra ("message", "请稍等...");
		// Question generation is deferred until the loading screen reports it is finished, and
		// then runs with that screen's controller.
		job.finishedDelegate = delegate(List<System.Object> obj, LoadingJobController controller) {			
			processTest(lesson ,controller);
		};
		
		SceneManager.Instance.LoadingJob (job, null, null);
	}

	private void onTestButtonClick (bool aisLast) {
		EkLessonManager.Instance.playAudio ("mainclick");
		isLast = aisLast;

		EkLessonCategoryTestItemDetailBox testItemDetailBox = testDetailBox.GetComponent<EkLessonCategoryTestItemDetailBox> ();
		
		// Only a new test checks the scope. A resumed one keeps its saved scope, even if that
		// scope has type 0.
		if (!aisLast && testItemDetailBox.currentScope.mTestScopeType==0){
			LoadingJobData tipJob = new LoadingJobData (string.Empty);
			tipJob.dialogType = DialogType.Yes;
			tipJob.PutExtra ("title", "温馨提示");
			tipJob.PutExtra ("message", "请选择考试范围！");
			SceneManager.Instance.LoadingJob (tipJob, null, null);
			return;
		}
		
		// Copies the slider choices into the manager, which is where the test scene reads them.
		EkLessonManager.Instance.showAnswer = testItemDetailBox.showanswer;
		EkLessonManager.Instance.testOrExamOver = false;
		EkLessonManager.Instance.limitTime = testItemDetailBox.limitTime;
		Debug.Log("example: "+ EkLessonManager.Instance.showAnswer+"="+EkLessonManager.Instance.limitTime);
		
		ElroLin.ItemData itemData = EkLessonManager.Instance.bookItemData;
		EvroRo.ek_system_lesson lesson = itemData.mLesson as EvroRo.ek_system_lesson;
		EvroRo.ek_user_lesson userlesson = itemData.mUserLesson as EvroRo.ek_user_lesson;
		// Stores the chosen dropdown index on the scope object that gets passed to
		// processEnglishExam.
		testItemDetailBox.currentScope.mTestScopeValue = testItemDetailBox.scopeboxDropdown.value;
		
		LoadingJobData job = new LoadingJobData (string.Empty);
		
		job.dialogType = DialogType.LoadingScreen;
		job.loadingScreenasync = true;
		job.showLoadingMessage = true;
		job.ScreenSmoothLoad = 0.1f;
		
		job.PutExtra ("message", "请稍等...");
		
		job.finishedDelegate  = delegate(List<System.Object> obj, LoadingJobController controller) {
			
			processTest(lesson ,controller);
		};
		
		SceneManager.Instance.LoadingJob (job, null, null);
	}

	public void onExamRestudyButtonClick () {
		EkLessonManager.Instance.bookItemData = EkLessonManager.Instance.studyItemData (EkLessonManager.Instance.bookItemData.mUserLesson as EvroRo.ek_user_lesson);
		EkHomeSceneController.Instance.showWord ();
	}

	public void processTest(EvroRo.ek_system_lesson lesson,LoadingJobController job){
		// The three listed lesson types get a range of 30 to 50 in minCount and maxCount. Every
		// other type gets 50 to 100.
		switch (lesson.Lessontype)
		{
			case 10001:
			case 10002:
			case 10003:
				
				EkLessonManager.Instance.minCount = 30;
				EkLessonManager.Instance.maxCount = 50;
				
				break;
			default:
				
				EkLessonManager.Instance.minCount = 50;
				EkLessonManager.Instance.maxCount = 100;
				
				break;
		}
		
		
		processTest1(job);
	}
	
	public void processTest1(LoadingJobController job){
		// The previous run's done, wrong, right, exam and learned-word collections are emptied so
		// they don't carry into this one.
		EkLessonManager.Instance.testDoList.Clear();		
		EkLessonManager.Instance.testWrongList.Clear();		
		EkLessonManager.Instance.testRightList.Clear();
		EkLessonManager.Instance.examDictionary.Clear();
		EkLessonManager.Instance.learnWordList.Clear();

		EkLessonCategoryTestItemDetailBox testItemDetailBox = testDetailBox.GetComponent<EkLessonCategoryTestItemDetailBox> ();


		Debug.Log ("processTest1:" + Time.realtimeSinceStartup + "=" + isLast);

		// The callback puts the game type and testType on the loading job, then loads WordScene.
		// The scene switch therefore waits until processEnglishExam signals it is done.
		EkLessonManager.Instance.processEnglishExam (testItemDetailBox.currentScope, isLast,false, delegate() {
			Debug.Log ("processTest12:" + Time.realtimeSinceStartup);
			
			
			Debug.Log ("show card word !!!");
			job.PutExtra ("gametype", "test");
			job.PutExtra ("testtype", testType.ToString());
			
			job.nextSceneName = "WordScene";
			job.LoadAssetBundle (null);
		});
	}

	public IEnumerator closeLate()
	{
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Runs on each change of the clock.
	/// </summary>
	public void OnRecoveryTimeChanged()
	{
		Debug.Log ("OnRecoveryTimeChanged:" + timeclock.RemainingTimeString2);

		// The first change that shows "00:00" while FinishDone is set runs the unlock once and
		// then clears it, so later ticks can't repeat it.
		if (timeclock.RemainingTimeString.CompareTo ("00:00") ==0 && timeclock.FinishDone !=null) {
			timeclock.FinishDone();
			
			timeclock.FinishDone = null;
		
		} else {
			// Every other change rewrites the countdown text, unless the exam is locked
			// (isTimeStop) or no type 2 text is bound.
			if (examTimeText != null && isTimeStop ==false) {
				examTimeText.text = timeclock.RemainingTimeString2+"开启考试";
			}
		}
	}
}
