/*
 * Shows the end-of-exam result panel of a lesson test and handles its buttons. processExamEnd
 * fills the current exam record from the answer lists held by EkLessonManager and saves it. It
 * writes score, rate and time into the EkLessonTestResultItem on contentDetail, plots the newest
 * 20 matching records through processStatisticData, and for testType 2 updates the user's lesson
 * pass state. Button handlers reopen the questions in review, go to feedback or study, or forward
 * the back tap. Slide-in and slide-out of resultBox run as GEAnim coroutines that fire the
 * one-shot StartDone and FinishDone callbacks, which the loading jobs use to close their loading
 * screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ElroLin;
using EvroRo;

public class EkLessonTestResultBox : MonoBehaviour {

    /// <summary>
    /// Callback with no arguments, used for the one-shot StartDone and FinishDone hooks.
    /// </summary>
    public delegate void FinishDelegate();

    [SerializeField]
    private GameObject resultBox;

    public GameObject contentDetail;
    public RectTransform contentRect;

    public WMG_Axis_Graph graph;

    [SerializeField]
    private GameObject back;

    /// <summary>
    /// Run and cleared by MoveOut once the slide-out ends; the review handlers set it to close
    /// their loading screen.
    /// </summary>
    FinishDelegate mFinishDone = null;
    public FinishDelegate FinishDone {
        get{ return mFinishDone; }
        set{ mFinishDone = value; }
    }

    /// <summary>
    /// Run and cleared by MoveIn once the slide-in ends; testBackButtonClick sets it to close its
    /// loading screen.
    /// </summary>
    FinishDelegate mStartDone = null;
    public FinishDelegate StartDone {
        get{ return mStartDone; }
        set{ mStartDone = value; }
    }
    
    /// <summary>
    /// Graph points built by processStatisticData: x is the run number, starting at 1 for the
    /// oldest loaded record, and y is that record's value.
    /// </summary>
    List<Vector2> scoreList = new List<Vector2>();
    List<Vector2> rateList = new List<Vector2>();
    List<Vector2> rightList = new List<Vector2>();
    List<Vector2> wrongList = new List<Vector2>();
    List<Vector2> timeList = new List<Vector2>();
    List<Vector2> doList = new List<Vector2>();
    List<Vector2> undoList = new List<Vector2>();
    /// <summary>
    /// X axis labels T1, T2 and so on, in the same order as the point lists.
    /// </summary>
    List<string> labelList = new List<string> ();

    List<Vector2> examList = new List<Vector2>();

    List<GameObject> seriesList = new List<GameObject>();

    /// <summary>
    /// Adds the back-button and result item button listeners each time the object is enabled.
    /// OnDisable removes them, so only one of each is attached at a time.
    /// </summary>
    private void OnEnable(){
        Button buttonBack = back.GetComponent<Button>();
        buttonBack.onClick.AddListener(delegate() {
            this.backButtonClick();
        });

        // contentDetail must carry an EkLessonTestResultItem, or GetComponent returns null and the
        // next line throws.
        EkLessonTestResultItem item = contentDetail.GetComponent<EkLessonTestResultItem>();
        item.examButton.onClick.AddListener(delegate() {
            this.examButtonClick();
        });
        item.wrongButton.onClick.AddListener(delegate() {
            this.wrongButtonClick();
        });
        item.reportButton.onClick.AddListener(delegate() {
            this.reportButtonClick();
        });
        item.restudyButton.onClick.AddListener(delegate() {
            this.restudyButtonClick();
        });
    }

    private void OnDisable () {
        Button buttonBack = back.GetComponent<Button>();
        // RemoveAllListeners clears every listener added from script, including any added outside
        // OnEnable.
        buttonBack.onClick.RemoveAllListeners();

        EkLessonTestResultItem item = contentDetail.GetComponent<EkLessonTestResultItem>();
        item.examButton.onClick.RemoveAllListeners();
        item.wrongButton.onClick.RemoveAllListeners();
        item.reportButton.onClick.RemoveAllListeners();
        item.restudyButton.onClick.RemoveAllListeners();
    }

    void Start () {
        Debug.Log("EkSetAboutBox Start");

        // Start runs only once per object, so resultBox is switched on a single time here.
        resultBox.SetActive(true);
    }

    /// <summary>
    /// Reads the answer lists, the exam clock and the current exam record, then fills and saves the
    /// record. The order matters: the record is saved before the panel reads Score, Rate and
    /// Usedtime back, and graph is assigned before processStatisticData adds series to it.
    /// </summary>
    public void processExamEnd(){
        ItemData itemData = EkLessonManager.Instance.bookItemData;

        ek_system_lesson systemLesson = itemData.mLesson as ek_system_lesson;
        ek_user_lesson userLesson = itemData.mUserLesson as ek_user_lesson;
        ek_book_category lessonCategory = itemData.mLessonCategory as ek_book_category;
        ek_lesson_skill lessonSkill = itemData.mLessonSkill as ek_lesson_skill;
        ek_user_lesson_skill userLessonSkill = itemData.mUserLessonSkill as ek_user_lesson_skill;

        ek_user_lesson_examlist_records examListRecord = EkLessonManager.Instance.currentExamListRecord as ek_user_lesson_examlist_records;
        // Undocount is the total minus answered, so 20 items with 18 answered gives 2.
        examListRecord.Docount = EkLessonManager.Instance.testDoList.Count;
        examListRecord.Rightcount =  EkLessonManager.Instance.testRightList.Count ;
        examListRecord.Wrongcount = EkLessonManager.Instance.testWrongList.Count ;
        examListRecord.Undocount = EkLessonTestDataSourceMgr.Get.TotalItemCount - EkLessonManager.Instance.testDoList.Count;
        examListRecord.Status = 3;

        // Rate is a 0 to 1 fraction stored as text: 15 right of 20 gives 0.75. This is float
        // division, so a TotalItemCount of 0 yields NaN or infinity instead of throwing.
        float ratef = (float)(EkLessonManager.Instance.testRightList.Count) / (float)(EkLessonTestDataSourceMgr.Get.TotalItemCount);
        examListRecord.Rate = ratef.ToString();

        // Score scales Examscore by the share answered right: Examscore 100, 20 items and 15 right
        // give 100 / 20 * 15 = 75.
        float scoref = (float)(lessonSkill.Examscore) / (float)(EkLessonTestDataSourceMgr.Get.TotalItemCount) * (float)(EkLessonManager.Instance.testRightList.Count) ;
        examListRecord.Score = scoref.ToString();
        examListRecord.Alltime = lessonSkill.Examtime;
        // Elapsed seconds of this sitting are added to the Usedtime already in the record, which
        // must hold text that float.Parse accepts.
        float timef = EkEnglishWordDataSourceMgr.Get.endTime - EkEnglishWordDataSourceMgr.Get.startTime;
        float timebase = float.Parse(examListRecord.Usedtime);
        timef += timebase;

        // With a time limit the sum is replaced by Examtime minutes times 60 minus the clock's
        // lastTime(), so Examtime "30" and lastTime() 400 give 1800 - 400 = 1400.
        if(EkLessonManager.Instance.limitTime){
            int lastTime = int.Parse(lessonSkill.Examtime) * 60 - EkEnglishWordDataSourceMgr.Get.timeclock.lastTime();
            timef = lastTime;
        }
        examListRecord.Usedtime = timef.ToString();
        examListRecord.Push = 0;

        // Saves the record before the panel below reads its fields back.
        EkInitManager.Instance.updateData_ek_user_lesson_examlist_records(examListRecord);

		EkLessonTestContentBox contentModelbox = EkEnglishWordDataSourceMgr.Get.currentModel.GetComponent<EkLessonTestContentBox>();

		EkLessonTestBottomBox bottomModelbox = contentModelbox.bottombox.GetComponent<EkLessonTestBottomBox>();
        // Hides the exam timer and the title submit control, and rebinds the title back button so
        // it calls testBackButtonClick instead of its earlier handlers.
        bottomModelbox.timebox.SetActive(false);

		EkWordTitleBox titleModelbox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox>();
		titleModelbox.submit.SetActive(false);

        Button tButton = titleModelbox.backButton.GetComponent<Button>();
        tButton.onClick.RemoveAllListeners();
        tButton.onClick.AddListener(delegate() {
            this.testBackButtonClick();
        });

        EkLessonTestResultItem detailItem = contentDetail.GetComponent<EkLessonTestResultItem>();

        // All boxes are hidden first, then the test boxes and exam box are shown, so examresultbox
        // stays hidden unless testType 2 turns it on below.
        detailItem.testbox1.SetActive(false);
        detailItem.testbox2.SetActive(false);
        detailItem.examresultbox.SetActive(false);
        detailItem.exambox.SetActive(false);
        detailItem.examinnerbox1.SetActive(true);
        detailItem.examinnerbox2.SetActive(false);

        detailItem.testbox1.SetActive(true);
        detailItem.testbox2.SetActive(true);
        detailItem.exambox.SetActive(true);

        detailItem.lessonTitleText.text = systemLesson.Title;

        // First '|' separated part of Examscope; a scope with no '|' is shown whole.
        detailItem.lessonScopeText.text = examListRecord.Examscope.Split('|')[0];
        
        // Format "F" without digits uses the culture's default decimal count, two in the invariant
        // culture, so a score of 75 shows as "75.00" and a rate of 0.75 shows as "75.00%".
        string scorestr = string.Format("{0:F}", double.Parse(examListRecord.Score));
        detailItem.scoreText.text = scorestr;

        string ratestr = string.Format("{0:F}", (double.Parse(examListRecord.Rate) * 100)) ;
        detailItem.rateText.text = "正确率：" + ratestr + "%";

        // Whole seconds split into minutes and seconds, each padded to two digits: 125 gives
        // "02:05", and 3725 gives "62:05" since minutes are not capped at 60.
        int  formartTimeSecond = Mathf.FloorToInt(float.Parse(examListRecord.Usedtime)) ;
        string formartTimestr = (string.Format("{00:00}", formartTimeSecond / 60)) + ":" + (string.Format("{00:00}", formartTimeSecond % 60));
        detailItem.timeText.text = formartTimestr;
        
        detailItem.wrongText.text = examListRecord.Wrongcount.ToString();
        detailItem.doText.text = examListRecord.Docount.ToString();

        // With no wrong answers the wrong-item review button is hidden.
        if(EkLessonManager.Instance.testWrongList.Count <= 0){
            detailItem.wrongButton.gameObject.SetActive(false);
        }

        Debug.Log("processExamEnd" + examListRecord.Examscope );
        // Base content height of the panel; testType 2 adds 220 below.
        float resultHeight = 1810;

        // A new copy of the linegraph template goes under statisticbox with its local position,
        // rotation and scale kept, since SetParent is given false.
        GameObject graphObj = GameObject.Instantiate(detailItem.linegraph);
        graph = graphObj.GetComponent<WMG_Axis_Graph>();            
        graphObj.transform.SetParent(detailItem.statisticbox.transform, false);

        RectTransform graphRectTransform = graphObj.GetComponent<RectTransform>();

        processStatisticData();

        graphRectTransform.localPosition = Vector3.zero;          

        // Set the graph to a linegraph and set the graph's properties
        graph.graphType = WMG_Axis_Graph.graphTypes.line;
        graph.graphBackground.GetComponent<Image> ().color = EkLessonExtraConstant.BLACK_COLOR;
        graph.xAxis.axisLabels.SetList(labelList);
        graph.xAxis.numDecimalsAxisLabels = 0;
        // One x tick per run label.
        graph.xAxis.AxisNumTicks = labelList.Count;
        graph.xAxis.AxisTitleFontSize = 25;
        graph.xAxis.AxisLabelSize = 12;
        graph.xAxis.LabelType = WMG_Axis.labelTypes.ticks;
        graph.xAxis.MaxAutoShrink = true;
        graph.yAxis.MaxAutoShrink = true;
        // Y maximum is 100 unless Examscore is above 100, so a full score always fits. For
        // example, score 150 gives 150, and score 80 gives 100.
        graph.yAxis.AxisMaxValue = (lessonSkill.Examscore < 100) ? 100 : lessonSkill.Examscore;
        // labelList.Count / 2 is integer division, so 20 runs give 10 ticks and a single run gives
        // 0.
        graph.yAxis.AxisNumTicks = Mathf.FloorToInt(labelList.Count / 2);
        graph.resizeEnabled = true;
        graph.resizeProperties = (WMG_Axis_Graph.ResizeProperties)(-1);
        Vector2 spriteSize = graph.getSpriteSize(graph.gameObject);            
        // Grows the graph to 1.8 times its sprite size over one second with linear easing.
        WMG_Anim.animSize(graph.gameObject, 1.0f, Ease.Linear, new Vector2(spriteSize.x * 1.8f, spriteSize.y * 1.8f));

        
        // Type 1 only sets the chart title and drops the clock's recovery-time listeners; no
        // lesson state changes.
        if(EkEnglishWordDataSourceMgr.Get.testType == 1){
            detailItem.statisticText.text = lessonSkill.Skilltitle + "统计图";

            EkEnglishWordDataSourceMgr.Get.timeclock.OnRecoveryTimeChanged.RemoveAllListeners();
            
        }else if(EkEnglishWordDataSourceMgr.Get.testType == 2){
            // The pass mark is 60 percent of Examscore, so Examscore 100 needs a score of 60 or
            // more. Examcount counts this attempt before the status is chosen.
            float passscoref = (float)(lessonSkill.Examscore) * 0.6f;
            userLesson.Examcount += 1;

            if(float.Parse(examListRecord.Score) >= passscoref){
                // Status 5 is what the checks below treat as passed; the lesson's Studyscore is
                // awarded and added to the user's activity total, which is then pushed and saved.
                userLesson.Examstatus = 5;
                userLesson.Studyscore = systemLesson.Studyscore;

                float learnScore = float.Parse(EkInitManager.Instance.UserActivity.Studyscore);
                learnScore += float.Parse(systemLesson.Studyscore);
                EkInitManager.Instance.UserActivity.Push = 1;
                EkInitManager.Instance.UserActivity.Studyscore = learnScore.ToString();
                EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
            }else{
                // On a fail the first attempt sets status 2 and the second sets status 3; a third
                // or later fail leaves the earlier status as it was.
                if(userLesson.Examcount == 1){
					userLesson.Examstatus = 2;
				}else if(userLesson.Examcount == 2){
					userLesson.Examstatus = 3;
				}
            }

            // Nine '|' joined fields: attempt count, total items, answered, right, wrong, score,
            // rate, used seconds and the lesson's Studyscore.
            string examInfo = userLesson.Examcount + "|" + EkLessonTestDataSourceMgr.Get.TotalItemCount + "|" + examListRecord.Docount + "|" + examListRecord.Rightcount + "|" + examListRecord.Wrongcount + "|" + examListRecord.Score + "|" + examListRecord.Rate + "|" + examListRecord.Usedtime + "|" + userLesson.Studyscore;

            // Examinfo keeps only a passing attempt, while Examextrainfo collects every attempt,
            // joined with '#'.
            if(userLesson.Examstatus == 5){
                userLesson.Examinfo = examInfo;
            }

            if(String.IsNullOrEmpty(userLesson.Examextrainfo)){
                userLesson.Examextrainfo = examInfo;
            }else{
                userLesson.Examextrainfo += "#" + examInfo;
            }

            // The attempt time is stored as DateTime ticks; on a fail it is read back from that
            // text and the clock gets a date 72 hours later.
            userLesson.Examseperatetime = DateTime.Now.Ticks.ToString();
            userLesson.Isexam = 0;
			userLesson.Push = 1;
            EkInitManager.Instance.updateData_ek_user_lesson(userLesson);

            // A pass shows the finish box and drops the clock listeners; a fail shows the restudy
            // box instead.
            if(userLesson.Examstatus == 5){
                detailItem.finishbox.SetActive(true);
                detailItem.restudybox.SetActive(false);

                EkEnglishWordDataSourceMgr.Get.timeclock.OnRecoveryTimeChanged.RemoveAllListeners();
            }else{
                detailItem.finishbox.SetActive(false);
                detailItem.restudybox.SetActive(true);
                DateTime seperateDateTime = new DateTime(long.Parse(userLesson.Examseperatetime));
                DateTime seperateDateTime2 = seperateDateTime.AddHours(72);
                EkEnglishWordDataSourceMgr.Get.timeclock.GiveInifiniteDate2(seperateDateTime2.Ticks.ToString());
                
            }

            // Extra room for examresultbox, which only this branch shows.
            resultHeight += 220;
            detailItem.examresultbox.SetActive(true);
            detailItem.statisticText.text = lessonSkill.Skilltitle + "统计图";
        }

        

        Vector2 contentSize = contentRect.sizeDelta;
        // The scroll content only grows: if it is shorter than resultHeight it becomes
        // resultHeight + 30, so 1810 becomes 1840, or 2060 for type 2.
        if(contentSize.y < resultHeight){
            contentSize.y = resultHeight + 30f;
            contentRect.sizeDelta = contentSize;
        }

        
    }

    /// <summary>
    /// Rebuilds the point and label lists from stored exam records of the same user, lesson, skill
    /// and exam type and plots them on graph, which must already hold the new instance.
    /// </summary>
    private void processStatisticData(){
        ItemData itemData = EkLessonManager.Instance.bookItemData;
        ek_system_lesson systemLesson = itemData.mLesson as ek_system_lesson;
        ek_user_lesson userLesson = itemData.mUserLesson as ek_user_lesson;
        ek_book_category lessonCategory = itemData.mLessonCategory as ek_book_category;
        ek_lesson_skill lessonSkill = itemData.mLessonSkill as ek_lesson_skill;
        ek_user_lesson_skill userLessonSkill = itemData.mUserLessonSkill as ek_user_lesson_skill;

        ek_user_lesson_examlist_records examListRecord = EkLessonManager.Instance.currentExamListRecord as ek_user_lesson_examlist_records;

        // Cleared first so a later exam end does not append to the earlier points.
        scoreList.Clear();
        rateList.Clear();
        rightList.Clear();
        wrongList.Clear();
        timeList.Clear();
        doList.Clear();
        undoList.Clear();
        labelList.Clear();
        seriesList.Clear();

        // examid DESC with limit 20 selects the 20 records with the highest examid.
        string selection = "where userid = " + userLesson.Userid +
                            " and lessonid = " + userLesson.Lessonid +
                            " and skillid = " + lessonSkill.Skillid +
                            " and examtype =" + examListRecord.Examtype + 
                            " order by examid DESC limit 20";

        ek_user_lesson_examlist_records[] examRecords = EkInitManager.Instance.selectData_ek_user_lesson_examlist_records(selection);

        // A null result leaves every list empty, and the series below are still added with no
        // points.
        if(examRecords != null){

            int index = 1;
            // Walks the newest-first array backwards so the oldest record becomes x 1 and T1:
            // examids 9, 8, 7 give 7 as T1 and 9 as T3.
            for(int i = examRecords.Length -1; i >= 0; i--){
                ek_user_lesson_examlist_records examRecord = examRecords[i];

                // Score and rate are rounded to two decimals and used seconds become minutes, so
                // 150 seconds plot as 2.5; rate stays a 0 to 1 fraction on the same y axis.
                double score =  Math.Round(double.Parse(examRecord.Score), 2);
                double time =  Math.Round(double.Parse(examRecord.Usedtime) / 60, 2);
                double rate =  Math.Round(double.Parse(examRecord.Rate), 2);

                Vector2 scoreV = new Vector2();
                scoreV.x = index;
                scoreV.y = (float)score;
                scoreList.Add(scoreV);

                Vector2 timeV = new Vector2();
                timeV.x = index;
                timeV.y = (float)time;
                timeList.Add(timeV);

                Vector2 rateV = new Vector2();
                rateV.x = index;
                rateV.y = (float)rate;
                rateList.Add(rateV);

                Vector2 rightV = new Vector2();
                rightV.x = index;
                rightV.y = examRecord.Rightcount;
                rightList.Add(rightV);

                Vector2 wrongV = new Vector2();
                wrongV.x = index;
                wrongV.y = examRecord.Wrongcount;
                wrongList.Add(wrongV);

                Vector2 doV = new Vector2();
                doV.x = index;
                doV.y = examRecord.Docount;
                doList.Add(doV);

                Vector2 undoV = new Vector2();
                undoV.x = index;
                undoV.y = examRecord.Undocount;
                undoList.Add(undoV);

                string labelV = "T" + index;
                labelList.Add(labelV);

                index ++;
            }


        }

        
        graph.deleteSeries();
        graph.deleteSeries();

        EkLessonTestResultItem detailItem = contentDetail.GetComponent<EkLessonTestResultItem>();
        
        // The five line series share point size and line scale and differ by color and data:
        // score, rate, used minutes, right count and wrong count.
        WMG_Series series1 = graph.addSeries();
        series1.UseXDistBetweenToSpace = true;
        series1.pointPrefab = 0;
        series1.comboType = WMG_Series.comboTypes.line;
        series1.pointColor = EkLessonExtraConstant.selectColor(10);
        series1.lineScale = 2;
        series1.pointWidthHeight = 25;
        series1.seriesName = "成绩";
        series1.pointValues.SetList(scoreList);

        WMG_Series series2 = graph.addSeries();
        series2.UseXDistBetweenToSpace = true;
        series2.pointPrefab = 0;
        series2.comboType = WMG_Series.comboTypes.line;
        series2.pointColor = EkLessonExtraConstant.selectColor(12);
        series2.lineScale = 2;
        series2.pointWidthHeight = 25;
        series2.seriesName = "准确率";
        series2.pointValues.SetList(rateList);

        WMG_Series series3 = graph.addSeries();
        series3.UseXDistBetweenToSpace = true;
        series3.pointPrefab = 0;
        series3.comboType = WMG_Series.comboTypes.line;
        series3.pointColor = EkLessonExtraConstant.BLUE_COLOR;
        series3.lineScale = 2;
        series3.seriesName = "用时";
        series3.pointWidthHeight = 25;
        series3.pointValues.SetList(timeList);

        WMG_Series series4 = graph.addSeries();
        series4.UseXDistBetweenToSpace = true;
        series4.pointPrefab = 0;
        series4.comboType = WMG_Series.comboTypes.line;
        series4.pointColor = EkLessonExtraConstant.RIGHT_COLOR;
        series4.lineScale = 2;
        series4.seriesName = "答对数";
        series4.pointWidthHeight = 25;
        series4.pointValues.SetList(rightList);

        WMG_Series series6 = graph.addSeries();
        series6.UseXDistBetweenToSpace = true;
        series6.pointPrefab = 0;
        series6.comboType = WMG_Series.comboTypes.line;
        series6.pointColor = EkLessonExtraConstant.WRONG_COLOR;
        series6.lineScale = 2;
        series6.seriesName = "答错数";
        series6.pointWidthHeight = 25;
        series6.pointValues.SetList(wrongList);

    }

    /// <summary>
    /// Runs a loading job whose finish callback sets StartDone to close the loading scene and then
    /// slides resultBox in; MoveIn calls StartDone when the slide ends, so the loading screen stays
    /// until the panel is shown.
    /// </summary>
    public void testBackButtonClick(){

        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);

        loadingJobData.PutExtra("message", "请稍等...");
        loadingJobData.finishedDelegate = delegate (List<System.Object> params1, LoadingJobController sender) {
            StartDone = delegate() {
                SceneManager.Instance.Close(null);
            };

            this.showTestResultBox();
            return;
        };

        ElroLin.SceneManager.Instance.LoadingJob(loadingJobData,null,null);  
    }

    public void backButtonClick(){
        // The tap goes to the EkWordSceneController on the same object as the word data source.
        EkWordSceneController sceneController =  EkEnglishWordDataSourceMgr.Get.GetComponent<EkWordSceneController>();
        sceneController.OnTap();
    }


    /// <summary>
    /// Opens every question with answers shown: the bottom right and wrong boxes are shown and the
    /// answer box hidden, the data source and list are refreshed, and the view jumps to examIndex -
    /// 1, where examIndex is the pageIndex that showTestResultBox saved.
    /// </summary>
    public void examButtonClick(){
        EkInitManager.Instance.showGoogleBanner();

        EkLessonTestCardBox cardModelbox = EkEnglishWordDataSourceMgr.Get.currentTestCard.GetComponent<EkLessonTestCardBox>();
        int pageIndex = cardModelbox.examIndex - 1;
        EkLessonManager.Instance.showAnswer = true;
        EkLessonManager.Instance.testOrExamOver = true;
        EkLessonTestContentBox contentModelbox = EkEnglishWordDataSourceMgr.Get.currentModel.GetComponent<EkLessonTestContentBox>();
        EkLessonTestBottomBox bottomModelbox = contentModelbox.bottombox.GetComponent<EkLessonTestBottomBox>();
        bottomModelbox.rightbox.SetActive(true);
        bottomModelbox.wrongbox.SetActive(true);
        bottomModelbox.dobox.SetActive(false);
        EkLessonTestDataSourceMgr.Get.DoRefreshDataSource();
        EkLessonTestScrollView scrollView = contentModelbox.scrollView.GetComponent<EkLessonTestScrollView>();
        scrollView.refreshListView();
        scrollView.OnJumpPage(pageIndex);
        cardModelbox.processCardContent();
        // Marks whole-exam review, so showTestResultBox later saves the page into examIndex.
        cardModelbox.examOrWrong = 1;

        // The loading job slides the result box out, and FinishDone, run by MoveOut when the slide
        // ends, closes the loading scene.
        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);

        loadingJobData.PutExtra("message", "请稍等...");
        loadingJobData.finishedDelegate = delegate (List<System.Object> params1, LoadingJobController sender) {
            FinishDone = delegate() {
                SceneManager.Instance.Close(null);
            };

            this.hiddenTestResultBox();
            return;
        };

        ElroLin.SceneManager.Instance.LoadingJob(loadingJobData,null,null);  

    }

    /// <summary>
    /// Same flow as examButtonClick, but loads only the wrong items, hides the right box, jumps to
    /// wrongIndex - 1 and sets examOrWrong to 2.
    /// </summary>
    public void wrongButtonClick(){
        EkInitManager.Instance.showGoogleBanner();
        EkLessonTestCardBox cardModelbox = EkEnglishWordDataSourceMgr.Get.currentTestCard.GetComponent<EkLessonTestCardBox>();
        int pageIndex = cardModelbox.wrongIndex - 1;
        EkLessonManager.Instance.showAnswer = true;
        EkLessonManager.Instance.testOrExamOver = true;
        EkLessonTestContentBox contentModelbox = EkEnglishWordDataSourceMgr.Get.currentModel.GetComponent<EkLessonTestContentBox>();
        EkLessonTestBottomBox bottomModelbox = contentModelbox.bottombox.GetComponent<EkLessonTestBottomBox>();
        bottomModelbox.rightbox.SetActive(false);
        bottomModelbox.wrongbox.SetActive(true);
        bottomModelbox.dobox.SetActive(false);
        EkLessonTestDataSourceMgr.Get.DoLoadWrongDataSource();
        EkLessonTestScrollView scrollView = contentModelbox.scrollView.GetComponent<EkLessonTestScrollView>();
        scrollView.refreshListView();
        scrollView.OnJumpPage(pageIndex);
        cardModelbox.processCardContent();
        cardModelbox.examOrWrong = 2;
        

        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);

        loadingJobData.PutExtra("message", "请稍等...");
        loadingJobData.finishedDelegate = delegate (List<System.Object> params1, LoadingJobController sender) {
            FinishDone = delegate() {
                SceneManager.Instance.Close(null);
            };

            this.hiddenTestResultBox();
            return;
        };

        ElroLin.SceneManager.Instance.LoadingJob(loadingJobData,null,null);  

    }

    /// <summary>
    /// Reports the question on show (the page last reviewed) in FeedbackScene's wrong-item form,
    /// with a screenshot of this page.
    /// </summary>
    public void reportButtonClick(){
        EkAndroidManager.Instance.reset();
        EkAndroidManager.Instance.takeScreenshot("Lesson_" + ((ek_system_lesson)EkLessonManager.Instance.bookItemData.mLesson).Lessonid);
        BookData subject = new BookData();
        // The data source's pageIndex must lie within mItemDataList, or the indexer throws.
        subject.mTestData = EkLessonTestDataSourceMgr.Get.mItemDataList[EkLessonTestDataSourceMgr.Get.pageIndex].mData;

        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
        loadingJobData.PutExtra("message", string.Empty);
        // The feedback scene gets type "wrong" and the subject through the job's extras, and opens
        // as a pop-up.
        loadingJobData.finishedDelegate = (List<System.Object> obj, LoadingJobController job) => {
            job.PutExtra("type", "wrong");
            job.PutExtra("subject", subject);
            job.nextSceneName = "FeedbackScene";
            job.LoadAssetBundle();
        };
        loadingJobData.nextScenePopUp = true;
        SceneManager.Instance.LoadingJob(loadingJobData);
    }

    public void restudyButtonClick(){
        // Replaces the lesson item data with study data built from the same user lesson before the
        // home scene shows the word screen.
        EkLessonManager.Instance.bookItemData = EkLessonManager.Instance.studyItemData(EkLessonManager.Instance.bookItemData.mUserLesson as ek_user_lesson);
        EkHomeSceneController.Instance.showWord();
	}

    /// <summary>
    /// Hides the banner and saves the data source's current page into examIndex or wrongIndex, per
    /// examOrWrong, so the next review jumps back near it; any other examOrWrong value saves
    /// nothing.
    /// </summary>
    public void showTestResultBox () {
        Debug.Log("showRootCategoryBox");
        EkInitManager.Instance.hiddenGoogleBanner();
        EkLessonTestCardBox cardModelbox = EkEnglishWordDataSourceMgr.Get.currentTestCard.GetComponent<EkLessonTestCardBox>();
        if(cardModelbox.examOrWrong == 1){
            cardModelbox.examIndex = EkLessonTestDataSourceMgr.Get.pageIndex;
        }else if(cardModelbox.examOrWrong == 2){
            cardModelbox.wrongIndex = EkLessonTestDataSourceMgr.Get.pageIndex;
        }
        StartCoroutine(MoveIn(resultBox, 0.0f));
    }

    public void hiddenTestResultBox () {
        StartCoroutine(MoveOut(resultBox));
    }

    /// <summary>
    /// Waits time seconds, resets the GEAnim and plays its move-in; AnimDone runs StartDone at most
    /// once and clears it, so a later move-in does not repeat it.
    /// </summary>
    IEnumerator MoveIn(GameObject box, float time) {
        yield return new WaitForSeconds(time);  

        GEAnim anim = box.GetComponent<GEAnim>();

        anim.Reset();
        anim.AnimDone = () => {
            if (StartDone != null) {
                StartDone();
                StartDone = null;
            }
        };
        anim.MoveIn(eGUIMove.SelfAndChildren);
    }

    /// <summary>
    /// Waits one frame, then plays the move-out without a reset; FinishDone is run once and cleared
    /// in the same way.
    /// </summary>
    IEnumerator MoveOut(GameObject box) {
        yield return null;

        GEAnim anim = box.GetComponent<GEAnim>();

        anim.AnimDone = () => {
            if (FinishDone != null) {
                FinishDone();
                FinishDone = null;
            }
        };
        anim.MoveOut(eGUIMove.SelfAndChildren);
    }

}
