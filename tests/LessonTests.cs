/*
 * Drives lesson 1001 end to end through the app's scenes and checks the results in the UI, the
 * local databases and the server's store. Each test's constructor boots the harness, starts the
 * server with an empty store and waits for the home scene. Dispose resets the store manager's paid
 * flag, which one purchase test sets. Most tests share one chain of static helpers: Detail opens
 * the detail page and waits for its resource check, Take enrols the lesson and waits for the
 * unpack, Open shows a practice or exam menu, Start begins it and Answer hands it in. Order
 * matters: Taken needs the lesson enrolled, and Open reuses a category scene that is already up.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The lesson pages against the server stand-in, from the home screen, on the shipped sample lesson 1001.</summary>
public class LessonTests : IDisposable
{
    /// <summary>
    /// Singleton holding the system and user databases, the store dictionary and the user activity,
    /// which the tests both read and change.
    /// </summary>
    static EkInitManager Init => EkInitManager.Instance;
    /// <summary>
    /// Reads "userid" from the Register as an int; with no entry the "0" default gives 0, and a
    /// non-numeric entry makes int.Parse throw.
    /// </summary>
    static int UserId => int.Parse(Register.GetString("userid", "0"));
    static ek_system_lesson Sample => Init.SystemQuery.SELECT<ek_system_lesson>("lessonid", 1001)[0];
    /// <summary>
    /// The tests expect SELECT to return null when no row matches, so indexing [0] throws here
    /// until the lesson has been taken.
    /// </summary>
    static ek_user_lesson Taken => Init.UserQuery.SELECT<ek_user_lesson>("lessonid", 1001)[0];
    static EkBookDetailScrollView View => Harness.Find<EkBookDetailScrollView>();
    /// <summary>
    /// On the detail list the tests use row 0 for the top and bottom bars, row 1 for the intro, row
    /// 2 for the category text and row 3 for the reviews.
    /// </summary>
    static EkBookDetailItemDetail Row(int i) => View.content.GetChild(i).GetComponent<EkBookDetailItemDetail>();
    static EkBookDetailBottom Bottom => Row(0).detailBottomBox.GetComponent<EkBookDetailBottom>();
    /// <summary>
    /// LastOrDefault gives null when no dialog shows a non-empty messageText, so every wait
    /// condition checks for null before calling StartsWith.
    /// </summary>
    static string Message() => Harness.Dialogs().Select(d => Harness.Text(d, "messageText")).LastOrDefault(m => m != "");
    /// <summary>
    /// Looks the box up again on each read, so after the menu reopens it returns the current menu.
    /// </summary>
    static EkLessonCategoryTestItemDetailBox Menu => Harness.Find<EkLessonCategoryTestMenuBox>().transform.Find("testDetailBox").GetComponent<EkLessonCategoryTestItemDetailBox>();
    static EkLessonCategoryTestInnerBox Inner(GameObject box) => box.GetComponent<EkLessonCategoryTestInnerBox>();

    public LessonTests()
    {
        // Each test gets a fresh server Store, so tables such as ek_user_billing_list and
        // ek_lesson_wrong_feedback start empty and the Single checks only count this test's rows.
        Harness.Boot();
        Harness.StartServer();
        StubServer.Server.Store = new StubServer.Store();
        ElroLin.SceneManager.Instance.ShowScene("LaunchScene", null, null);
        Assert.True(Harness.Wait(() => Harness.Find<EkHomeSceneController>() != null));
        // Gives the home scene 0.2 s to settle before the test starts pressing buttons.
        Player.Run(0.2f);
    }

    public void Dispose()
    {
        // The flag lives on a singleton that outlives each test.
        // ALessonBoughtWithMoneyIsTakenOnlyOnceAlipayPaid sets it true, so it is cleared here to
        // keep later purchases unpaid.
        EkStoreManager.Instance.paid = false;
    }

    /// <summary>The lesson's detail page as the home screen opens it, once its resources are checked.</summary>
    static void Detail(ItemData item, bool again = false)
    {
        // When the page is opened again, the call goes through the category scene controller that
        // the first detail page brought up; otherwise it goes through the home controller.
        if (again) Harness.Find<EkCategorySceneController>().showBookDetail(item);
        else EkHomeSceneController.Instance.showBookDetail(item);
        // The wait ends only when the manager holds this same item and its status has left NONE,
        // which marks the resource check as done. Callers that reuse an item reset its status to
        // NONE first, or the wait would pass on the old status.
        Assert.True(Harness.Wait(() => EkBookDetailDataSourceMgr.Get != null && EkBookDetailDataSourceMgr.Get.bookItemData == item && item.mDownloadStatus != BookDownloadStatus.NONE));
        Player.Run(0.1f);
    }

    static void Store(int type, string price, int promotion = 0, int days = 1)
    {
        // The promotion end date is days from now: the default 1 gives tomorrow, so the promotion
        // is running, and -1 gives yesterday, so it has ended.
        string day = DateTime.Now.AddDays(days).ToString("yyyy-MM-dd");
        Init.BookStoreDictionary["1001"] = new ek_system_store { Lessonid = 1001, Storeid = 9, Type = type, Price2 = price, Promotion = promotion, Probegindate = "2018-01-01", Proenddate = day };
        // The dictionary entry and the system table are kept matching. DELETE before INSERT leaves
        // a single store row for the lesson, however often Store is called.
        Init.SystemQuery.DELETE<ek_system_store>("lessonid", 1001);
        Init.SystemQuery.INSERT(Init.BookStoreDictionary["1001"]);
    }

    static void Buy(bool yes = true)
    {
        Row(0).detailBottomBox.GetComponent<Button>().onClick.Invoke();
        // Waits up to 5 s for the confirmation dialog whose message starts with "购买", then presses
        // its button1 unless yes is false.
        Assert.True(Harness.Wait(() => Message() != null && Message().StartsWith("购买"), 5));
        if (yes) Harness.Click(Harness.Dialogs().Last(), "button1");
    }

    static void Unpacked()
    {
        // Allows 10 s for the download and unpack. The wait needs both the "学习中" label and no
        // dialog left, so the loading dialog must have closed.
        Assert.True(Harness.Wait(() => Row(0).buyText.text == "学习中" && Harness.Dialogs().Length == 0, 10));
    }

    /// <summary>Lesson 1001 enrolled from its detail page, its bundle fetched and its database unpacked.</summary>
    static void Take()
    {
        Detail(new ItemData { mLesson = Sample });
        // No purchase dialog is answered here, so this only works while the lesson's store entry
        // asks for no payment. Tests that call Store first use Buy instead.
        Row(0).detailBottomBox.GetComponent<Button>().onClick.Invoke();
        Unpacked();
    }

    /// <summary>The lesson's test menu of a practice (1) or the exam (2), opened from its detail page.</summary>
    static void Open(int type)
    {
        // A detail page opens only when no category scene is up. A second Open in the same scene
        // reuses the page, which TheTestMenuOpenedTwice and TheExamMenuShownAgain rely on.
        if (Harness.Find<EkCategorySceneController>() == null) Detail(new ItemData { mLesson = Sample });
        Harness.Find<EkCategorySceneController>().showLessonTest(type);
        Player.Run(0.1f);
    }

    static void Start(Button start)
    {
        start.onClick.Invoke();
        // Waits up to 5 s for the question box, then runs 0.1 s so the first page is laid out
        // before Answer reads it.
        Assert.True(Harness.Wait(() => Harness.Find<EkLessonTestContentBox>() != null, 5));
        Player.Run(0.1f);
    }

    /// <summary>Answers each question in turn, the first `right` ones rightly, then hands the test in.</summary>
    static EkLessonTestResultBox Answer(int right)
    {
        EkEnglishWordDataSourceMgr mgr = EkEnglishWordDataSourceMgr.Get;
        EkLessonTestScrollView page = mgr.currentModel.GetComponent<EkLessonTestContentBox>().scrollView.GetComponent<EkLessonTestScrollView>();
        EkLessonTestDataSourceMgr data = EkLessonTestDataSourceMgr.Get;
        // TotalItemCount is read on every pass. The question on show is taken as the last child of
        // the scroll content, and its record is found at the data source's pageIndex.
        for (int i = 0; i < data.TotalItemCount; i++)
        {
            // The first letter of Rightanswer minus 'A' gives the index of the right choice: "C"
            // gives 2.
            int pick = ((ek_user_lesson_examcontent_records)data.mItemDataList[data.pageIndex].mData).Rightanswer[0] - 'A';
            Transform choices = page.content.GetChild(page.content.childCount - 1).GetComponent<EkLessonTestItemBox>().testbox1.transform;
            // A wrong pick is the next choice, wrapping round: a right answer of "D" (3) is
            // answered with (3 + 1) % 4 = 0. Only the first `right` questions get the right
            // choice.
            choices.GetChild(i < right ? pick : (pick + 1) % 4).GetComponent<Button>().onClick.Invoke();
            // One frame passes after each answer. The next pass reads pageIndex again, so the loop
            // relies on the page moving on after each press.
            Player.Frame();
        }
        mgr.titlebox.GetComponent<EkWordTitleBox>().submitButton.onClick.Invoke();
        Player.Run(0.1f);
        // Returns the result box on the current test card, which submitting puts on show.
        return mgr.currentTestCard.GetComponent<EkLessonTestResultBox>();
    }

    /// <summary>Lesson 1001 taken and its exam, opened to it, started.</summary>
    static void StartExam()
    {
        Take();
        ek_user_lesson lesson = Taken;
        // Setting Isexam to 1 opens the exam without studying the lesson. Without it the start
        // button stays disabled, as TheExamWaitsForTheLessonToBeFinished shows.
        lesson.Isexam = 1;
        Init.updateData_ek_user_lesson(lesson);
        Open(2);
        Start(Inner(Menu.exambox2).examboxbox1Button1);
    }

    /// <summary>The wrong-item report form on show, sent with a text till it thanks.</summary>
    static void SendReport()
    {
        Assert.True(Harness.Wait(() => Harness.Find<EkLessonWrongFeedbackBox>() != null, 2));
        EkLessonFeedbackItemBox form = Harness.Find<EkLessonWrongFeedbackBox>().content.GetComponent<EkLessonFeedbackItemBox>();
        form.contentInputField.text = "答案错了";
        form.submitButton.onClick.Invoke();
        // The thank-you dialog is left open; callers close it with button1 when they need to.
        Assert.True(Harness.Wait(() => Message() != null && Message().StartsWith("感谢"), 5));
    }

    /// <summary>
    /// The cast reads the lesson manager's current record each time, so it follows whichever
    /// attempt is current at that moment.
    /// </summary>
    static ek_user_lesson_examlist_records Attempt => (ek_user_lesson_examlist_records)EkLessonManager.Instance.currentExamListRecord;

    [Fact]
    public void TheHomeListOpensTheDetailPageWithTheLessonItsCountsPriceInfoAndReviews()
    {
        // The enrolment, a user and a five-star review are inserted first. The three calls that
        // follow reload the user's lessons and rebuild the home list, so its first entry opens
        // lesson 1001.
        Init.inseartData_ek_user_lesson(new ek_user_lesson { Userid = UserId, Lessonid = 1001 });
        Init.SystemQuery.INSERT(new ek_users { Username = "小明" });
        Init.SystemQuery.INSERT(new ek_lesson_feedback { Userid = 1, Lessonid = 1001, Star = 5, Content = "好课", Builddate = "2018-10-01" });
        Init.getUserStudyLesssons();
        EkHomeDataSourceMgr1.Get.DoRefreshDataSource();
        EkHomeScrollView1 home = Harness.Find<EkHomeScrollView1>();
        home.refreshListView();
        home.content.GetChild(0).GetComponent<Button>().onClick.Invoke();
        // Four rows: the top and bottom bars, the intro, the category text and the reviews.
        Assert.True(Harness.Wait(() => View != null && View.content.childCount == 4, 5));
        EkBookDetailTop top = Row(0).detailTopbox.GetComponent<EkBookDetailTop>();
        Assert.Equal(("小学英语单词", "水果和动物", "2"), (top.bookTitleText.text, top.bookExtraTitleText.text, top.rate1Text.text));
        Assert.Contains("(3)", top.studyCountText.text);
        // The lesson is enrolled but not yet downloaded, so the bottom bar offers to study it and
        // the buy text offers the resource download.
        Assert.Equal(("学习课程", "下载课程资源"), (Bottom.rightTmpText.text, Row(0).buyText.text));
        Assert.Equal(Sample.Info, Row(1).introText.text);
        Assert.Equal(Sample.Descript, Row(2).cateText.text);
        Transform review = Row(3).detailReviewbox.transform;
        Assert.Equal(("小明", "好课"), (review.GetChild(0).GetComponent<EkReviewInfoBox>().usernameText.text, review.GetChild(1).GetComponent<EkReviewContentBox>().reviewContentText.text));
        Assert.Empty(Player.Errors);
    }

    /// <summary>
    /// Single throws when no row or more than one row shows the name, so the NotNull checks after
    /// it are really checked by Single.
    /// </summary>
    static Transform Entry(EkItemScrollView view, string name) => view.content.Cast<Transform>().Single(r => r.Find("Text").GetComponent<Text>().text == name);

    [Fact]
    public void AddBookFindsTheSampleLessonAmongTheHotLessonsAndUnderItsCategoryThenEnrolsItForTheHomeList()
    {
        EkHomeSceneController.Instance.addBook();
        Assert.True(Harness.Wait(() => Harness.Find<EkCategorySceneController>() != null, 5));
        EkCategorySceneController page = Harness.Find<EkCategorySceneController>();
        Assert.Equal(1, page.hotLessonView.content.childCount);
        Assert.NotNull(Entry(page.hotLessonView, Sample.Title));
        // Goes through the second-level category, then the subcategory, then the lesson. The
        // recorded Categorypath below reflects this route.
        Entry(page.secondCategoryView, "小学").GetComponent<Button>().onClick.Invoke();
        Entry(Harness.Find<EkSubCategoryScrollView>(), "小学英语-专题").GetComponent<Button>().onClick.Invoke();
        Entry(page.categoryLessonView, Sample.Title).GetComponent<Button>().onClick.Invoke();
        Assert.True(Harness.Wait(() => EkBookDetailDataSourceMgr.Get.bookItemData != null && EkBookDetailDataSourceMgr.Get.bookItemData.mDownloadStatus != BookDownloadStatus.NONE, 5));
        Player.Run(0.1f);
        Row(0).detailBottomBox.GetComponent<Button>().onClick.Invoke();
        Unpacked();
        Assert.Equal("基础课程|小学|英语|专题", Taken.Categorypath);
        // Closing the category scene returns to home, where the rebuilt list now has an entry for
        // the lesson.
        page.closeButton.onClick.Invoke();
        Assert.NotNull(Entry(Harness.Find<EkHomeScrollView1>(), Sample.Title));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AFreeLessonIsEnrolledItsBundleFetchedItsDatabaseUnpackedAndTheTaskRecorded()
    {
        Take();
        // The local enrolment keeps the id that the server gave its ek_user_lesson row.
        Assert.Equal(StubServer.Store.I(StubServer.Server.Store.Find("ek_user_lesson", "lessonid", 1001), "id"), Taken.Systemid);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "lesson1001.sqlite")));
        Assert.Equal("1", Init.UserQuery.SELECT<ek_user_resource_version>("lessonid", 1001)[0].Bundleversion);
        ek_user_lesson_skill[] skills = Init.UserQuery.SELECT<ek_user_lesson_skill>("lessonid", 1001);
        // Enrolling creates two skill rows in this order: 1001 with "1800" and 1005 with an empty
        // Alldaytime.
        Assert.Equal(new[] { (1001, "1800"), (1005, "") }, skills.Select(s => (s.Skillid, s.Alldaytime)));
        Assert.Equal(1, Init.UserQuery.SELECT<ek_user_assignment>("assignmentid", 1509).Single().Status);
        Assert.Equal(BookDownloadStatus.Download, EkBookDetailDataSourceMgr.Get.bookItemData.mDownloadStatus);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AnUpdateOfATakenLessonUnpacksItsDatabaseOverTheOlderOne()
    {
        Take();
        string db = Path.Combine(Application.persistentDataPath, "lesson1001.sqlite");
        byte[] fresh = File.ReadAllBytes(db);
        // The database is overwritten with text and its recorded bundle version set to '0'. The
        // next resource check then reports Update, and the unpack must restore exactly the bytes
        // saved above.
        File.WriteAllText(db, "old");
        Init.UserQuery.ExecuteNonQuery("UPDATE ek_user_resource_version SET bundleversion = '0' WHERE lessonid = 1001");
        Detail(new ItemData { mLesson = Sample }, true);
        Assert.Equal(BookDownloadStatus.Update, EkBookDetailDataSourceMgr.Get.bookItemData.mDownloadStatus);
        Row(0).detailBottomBox.GetComponent<Button>().onClick.Invoke();
        Unpacked();
        Assert.Equal(fresh, File.ReadAllBytes(db));
    }

    [Fact]
    public void ALessonBoughtWithGemsSavesThePurchaseTheLessonAndItsBillOnceThenDownloads()
    {
        Init.UserActivity.Diamond = 50;
        Store(2, "30");
        Detail(new ItemData { mLesson = Sample });
        Buy();
        Unpacked();
        // 50 gems less the price of 30 leaves 20.
        Assert.Equal(20, Init.UserActivity.Diamond);
        Assert.Equal(1001, Init.UserQuery.SELECT<ek_user_purchase>("lessonid", 1001).Single().Lessonid);
        Assert.NotNull(Taken);
        ek_user_billing_list bill = Init.UserQuery.SELECT<ek_user_billing_list>(string.Empty).Single();
        // The bill's Type 2 matches the gem store type, and Content1 holds the lesson id. The
        // server's single row shows the bill was sent only once.
        Assert.Equal((0, 2, 1001), (bill.Push, bill.Type, bill.Content1));
        Assert.Single(StubServer.Server.Store.Table("ek_user_billing_list"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ALessonBoughtWithMoneyIsTakenOnlyOnceAlipayPaid()
    {
        Store(1, "6");
        Detail(new ItemData { mLesson = Sample });
        Buy();
        // The first purchase is confirmed while paid is false. After 1 s nothing has been bought;
        // only with paid set does the second Buy enrol the lesson.
        Player.Run(1f);
        Assert.Null(Init.UserQuery.SELECT<ek_user_purchase>("lessonid", 1001));
        EkStoreManager.Instance.paid = true;
        Buy();
        Unpacked();
        // The purchase's Type 1 follows the money store type set above.
        Assert.Equal(1, Init.UserQuery.SELECT<ek_user_purchase>("lessonid", 1001).Single().Type);
    }

    [Fact]
    public void TheBottomBarShowsFreeMoneyGemOrCoinPricesAndACurrentPromotionAsFree()
    {
        ItemData item = new ItemData { mLesson = Sample };
        Detail(item);
        // Each case gives the store type, promotion flag, days to the promotion's end, the bottom
        // label and isPurchase. Type 6 is free, type 1 shows the price with ￥, and type 3 shows
        // the bare price. Type 2 during a promotion shows the price struck out and does not
        // charge; after the promotion ends, it charges again.
        var cases = new (int type, int promotion, int days, string shown, bool pay)[]
        {
            (6, 0, 0, "免费学习课程", false), (1, 0, 0, "￥6 学习课程", true), (3, 0, 0, "6 学习课程", true),
            (2, 1, 1, "<s><i>6</i></s> (限免) 学习课程", false), (2, 1, -1, "6 学习课程", true),
        };
        foreach (var c in cases)
        {
            Store(c.type, "6", c.promotion, c.days);
            // Resetting the status makes Detail wait for a fresh resource check with the new store
            // row.
            item.mDownloadStatus = BookDownloadStatus.NONE;
            Detail(item, true);
            Assert.Equal((c.shown, c.pay), (Bottom.rightTmpText.text, Bottom.isPurchase));
        }
        // Checked only after the last case, a gem-type store row, which shows the gem icon.
        Assert.True(Bottom.leftdiamond.activeSelf);
    }

    [Fact]
    public void TooFewGemsOrCoinsStopThePurchase()
    {
        // 10 gems are under the price of 30, so the purchase is refused.
        Init.UserActivity.Diamond = 10;
        Store(2, "30");
        Detail(new ItemData { mLesson = Sample });
        Buy();
        Assert.True(Harness.Wait(() => Message() == "宝石不足，无法完成购买！", 2));
        Harness.Click(Harness.Dialogs().Last(), "button1");
        // The coin case sets no coin balance, so it relies on the user's starting coins being
        // below 200. The gem balance stays 10 and neither a purchase nor an enrolment is saved.
        Store(3, "200");
        Detail(new ItemData { mLesson = Sample }, true);
        Buy();
        Assert.True(Harness.Wait(() => Message() == "金币不足，无法完成购买！", 2));
        Assert.Equal(10, Init.UserActivity.Diamond);
        Assert.Null(Init.UserQuery.SELECT<ek_user_purchase>("lessonid", 1001));
        Assert.Null(Init.UserQuery.SELECT<ek_user_lesson>("lessonid", 1001));
    }

    [Fact]
    public void APracticeNeedsAScopeThenStartsTheWordSceneTestOnItsWordsWithItsSettings()
    {
        Take();
        Open(1);
        EkLessonCategoryTestItemDetailBox menu = Menu;
        // The first option is a prompt, followed by all words and then the lesson's two
        // categories.
        Assert.Equal(new[] { "请选择考试范围", "全部单词", "水果", "动物" }, menu.scopeboxDropdown.options.Select(o => o.text));
        Button start = Inner(menu.exambox1).examboxbox1Button1;
        // Going through 1 makes the return to 0 a change, since Unity's Dropdown ignores setting
        // the value it already holds. Starting with the prompt still chosen brings up the
        // choose-a-scope message.
        menu.scopeboxDropdown.value = 1;
        menu.scopeboxDropdown.value = 0;
        start.onClick.Invoke();
        Assert.True(Harness.Wait(() => Message() == "请选择考试范围！", 2));
        Harness.Click(Harness.Dialogs().Last(), "button1");
        // Scope 2 is the first category and is saved as "水果|1" with 4 questions. The time and
        // show-answer bars at 1 are saved as Timetype and Showanswer.
        menu.scopeboxDropdown.value = 2;
        menu.timebar.value = 1;
        menu.showanswerbar.value = 1;
        Start(start);
        Assert.Equal(("test", 1), (EkLessonManager.Instance.skilltype, EkEnglishWordDataSourceMgr.Get.testType));
        Assert.Equal((1, 1, "水果|1", 1, 1, 4), (Attempt.Status, Attempt.Examtype, Attempt.Examscope, Attempt.Timetype, Attempt.Showanswer, Attempt.Subjectcount));
        ek_user_lesson_examcontent_records[] exams = Init.UserQuery.SELECT<ek_user_lesson_examcontent_records>("examid", Attempt.Examid);
        Assert.Equal(new[] { "apple", "banana", "grape", "pear" }, exams.Select(e => e.Title));
        Assert.All(exams, e => Assert.Equal(4, e.Options.Split('|').Distinct().Count()));
        // The first question's right option, found from Rightanswer the same way as in Answer,
        // must be the expected meaning.
        Assert.Equal("苹果", exams[0].Options.Split('|')[exams[0].Rightanswer[0] - 'A']);
        // With timebar at 1, the clock box is shown in the test's bottom bar.
        Assert.True(EkEnglishWordDataSourceMgr.Get.currentModel.GetComponent<EkLessonTestContentBox>().bottombox.GetComponent<EkLessonTestBottomBox>().timebox.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AHandedInPracticeIsSavedChartedAndReviewedWhollyOrOnlyWhereWrong()
    {
        Take();
        Open(1);
        // Scope 1 (all words) gives 8 questions.
        Menu.scopeboxDropdown.value = 1;
        Start(Inner(Menu.exambox1).examboxbox1Button1);
        EkLessonTestResultBox result = Answer(6);
        // 6 right out of 8 gives a score of 6 / 8 × 100 = 75 and a rate of 0.75; status 3 marks
        // the attempt as handed in.
        Assert.Equal((3, 8, 6, 2, "75", "0.75"), (Attempt.Status, Attempt.Docount, Attempt.Rightcount, Attempt.Wrongcount, Attempt.Score, Attempt.Rate));
        Assert.Equal(3, Init.UserQuery.SELECT<ek_user_lesson_examlist_records>("examid", Attempt.Examid)[0].Status);
        Assert.Equal(5, result.graph.lineSeries.Count);
        // The chart has 5 line series. The first holds this single attempt as the point x 1, y 75.
        Assert.Equal(new[] { new Vector2(1, 75) }, result.graph.lineSeries[0].pointValues);
        EkLessonTestResultItem item = result.contentDetail.GetComponent<EkLessonTestResultItem>();
        Assert.Equal(("75.00", "正确率：75.00%"), (item.scoreText.text, item.rateText.text));
        // Reviewing only the wrong answers lists 2 questions; reviewing the whole exam lists all
        // 8.
        item.wrongButton.onClick.Invoke();
        Player.Run(1f);
        Assert.Equal(2, EkLessonTestDataSourceMgr.Get.mItemDataList.Count);
        item.examButton.onClick.Invoke();
        Player.Run(1f);
        Assert.Equal(8, EkLessonTestDataSourceMgr.Get.mItemDataList.Count);
        Assert.True(EkLessonManager.Instance.testOrExamOver);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheExamWaitsForTheLessonToBeFinishedAndAFailedOneForItsThreeDays()
    {
        Take();
        Open(2);
        Assert.Single(Inner(Menu.topbox1).topbox1StarArray, s => s.gameObject.activeSelf);
        EkLessonCategoryTestInnerBox exam = Inner(Menu.exambox2);
        Assert.False(exam.examboxbox1Button1.interactable);
        Assert.Equal("学完本课程开启考试", exam.examboxtimeText.text);
        ek_user_lesson lesson = Taken;
        // Examstatus 2 is a failed exam, and Examseperatetime holds DateTime ticks as a string.
        // Putting it one day back leaves two of the three waiting days.
        lesson.Examstatus = 2;
        lesson.Examseperatetime = DateTime.Now.AddDays(-1).Ticks.ToString();
        Init.updateData_ek_user_lesson(lesson);
        Reopen(2);
        exam = Inner(Menu.exambox2);
        Player.Run(1.5f);
        Assert.False(exam.examboxbox1Button1.interactable);
        // 1.5 s lets the countdown tick. 72 h less 24 h less the elapsed seconds reads 47:59:xx,
        // or 48:00:00 at the edge, so the pattern allows either hour.
        Assert.Matches("^4[78]:[0-9]{2}:[0-9]{2}开启考试$", exam.examboxtimeText.text);
        // Four days back is past the wait, so the start button opens and the manager's lesson gets
        // Isexam 1.
        lesson.Examseperatetime = DateTime.Now.AddDays(-4).Ticks.ToString();
        Init.updateData_ek_user_lesson(lesson);
        Reopen(2);
        Assert.True(Inner(Menu.exambox2).examboxbox1Button1.interactable);
        Assert.Equal(1, ((ek_user_lesson)EkLessonManager.Instance.bookItemData.mUserLesson).Isexam);
        Assert.Empty(Player.Errors);
    }

    /// <summary>The menu again from a new detail page, as after leaving the category scene.</summary>
    static void Reopen(int type)
    {
        // After the category scene closes and one frame passes, Open finds no category scene and
        // builds a fresh detail page.
        Harness.Find<EkCategorySceneController>().closeButtonClick();
        Player.Frame();
        Open(type);
    }

    [Fact]
    public void AFailedExamSetsItsRetryClockAndAPassAfterTheFreeRetakeAddsTheCredits()
    {
        StartExam();
        // 4 of 8 right gives 50 and fails: Examstatus 2, Isexam back to 0 and Examcount 1.
        Answer(4);
        Assert.Equal((2, 0, 1, "50"), (Taken.Examstatus, Taken.Isexam, Taken.Examcount, Attempt.Score));
        // The retry clock starts at three days: 72 × 3600 = 259200 s, allowing 5 s for the time
        // already run.
        Assert.InRange(EkEnglishWordDataSourceMgr.Get.timeclock.lastTime(), 72 * 3600 - 5, 72 * 3600);
        ek_user_lesson lesson = Taken;
        // Moving the failure four days back allows the retake in the same category scene.
        lesson.Examseperatetime = DateTime.Now.AddDays(-4).Ticks.ToString();
        Init.updateData_ek_user_lesson(lesson);
        Open(2);
        Harness.Find<EkLessonCategoryTestMenuBox>().historyButton.onClick.Invoke();
        // The history has one entry, showing the score 50 and 4 of 8 right.
        Assert.Contains("  50  4/8", EkLessonHistoryDataSourceMgr.Get.mItemDataList.Single().mName);
        Start(Inner(Menu.exambox2).examboxbox1Button1);
        // 5 of 8 right gives 62.5 and passes: Examstatus 5, and the credit "10" is added to both
        // the lesson and the user activity.
        Answer(5);
        Assert.Equal((5, "10", "10"), (Taken.Examstatus, Taken.Studyscore, Init.UserActivity.Studyscore));
        Assert.StartsWith("2|8|8|5|3|62.5|", Taken.Examinfo);
        Assert.Empty(Player.Errors);
    }

    /// <summary>Waits for a new word scene in the mode, the lesson's words in.</summary>
    static EkEnglishWordDataSourceMgr Word(EkEnglishWordDataSourceMgr before, string mode)
    {
        // A before of null accepts the first manager to appear. Otherwise the wait needs a new
        // manager, so tests can open one scene after another.
        Assert.True(Harness.Wait(() => EkEnglishWordDataSourceMgr.Get != before && EkEnglishWordDataSourceMgr.Get.currentModel != null, 5));
        // Half a second lets the words load before the mode and lesson are checked.
        Player.Run(0.5f);
        Assert.Equal((mode, 1001), (EkLessonManager.Instance.skilltype, ((ek_system_lesson)EkLessonManager.Instance.bookItemData.mLesson).Lessonid));
        return EkEnglishWordDataSourceMgr.Get;
    }

    [Fact]
    public void TheHomeOpenerOpensEachGameAndTheCardsWithoutTheClockOnTheLessonTaken()
    {
        Take();
        // Each entry pairs a mode and game number with the main box it should show; every one
        // opens at difficulty 2.
        var games = new (string mode, int game, Type box)[]
        {
            ("play", 2, typeof(EkPlayModel0MainBox)), ("play", 4, typeof(EkPlayModel2MainBox)), ("play", 5, typeof(EkPlayModel3MainBox)),
            ("play", 7, typeof(EkPlayModel4MainBox)), ("play", 12, typeof(EkPlayModel5MainBox)), ("card", 1, typeof(EkWordPopWordItem)),
        };
        foreach (var g in games)
        {
            EkHomeSceneController.Instance.showPlay(g.mode, g.game, 2);
            EkEnglishWordDataSourceMgr word = Word(EkEnglishWordDataSourceMgr.Get, g.mode);
            Assert.True(word.currentModel.GetComponentInChildren(g.box) != null, g.box.Name);
            Assert.Equal((g.game, 2), (EkLessonManager.Instance.subskilltype, EkLessonManager.Instance.subskilldifficultytype));
        }
        // Checked after the last opener, the card mode, whose title bar shows no clock.
        Assert.False(EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox>().timebox.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheWordButtonOfAUserWithNoLessonSaysSoAndStaysHome()
    {
        EkHomeSceneController.Instance.showWord();
        Assert.True(Harness.Shown("还没有课程，请先添加课程！"));
        Assert.Null(Harness.Find<EkWordSceneController>());
        Assert.True(Harness.Find<EkHomeSceneController>().isActiveAndEnabled);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheTestMenuOpenedTwiceStartsOneAttemptAPress()
    {
        Take();
        Open(1);
        // Opening twice in the same scene must not double the start handler: one press saves
        // exactly one attempt.
        Open(1);
        Menu.scopeboxDropdown.value = 1;
        Start(Inner(Menu.exambox1).examboxbox1Button1);
        Assert.Single(Init.UserQuery.SELECT<ek_user_lesson_examlist_records>("lessonid", 1001));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheExamMenusRestudyOpensTheStudyWhoseLastNewWordOpensTheExam()
    {
        Take();
        Open(2);
        // The second button of the exam box opens the study.
        Inner(Menu.exambox2).examboxbox1Button2.onClick.Invoke();
        EkEnglishWordDataSourceMgr word = Word(null, "study");
        // The lesson has 8 words. Isexam stays 0 before every press, and each press waits up to 10
        // s for the next word or for Isexam 1, so only the last word opens the exam.
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal(0, Taken.Isexam);
            BookData shown = EkLessonManager.Instance.currentBookData;
            word.currentModel.GetComponentInChildren<EkWordPopWordItem>().yincangbtn.GetComponent<Button>().onClick.Invoke();
            Assert.True(Harness.Wait(() => EkLessonManager.Instance.currentBookData != shown || Taken.Isexam == 1, 10));
            Player.Run(1f);
        }
        Assert.Equal(1, Taken.Isexam);
        // The home controller opens the detail again, so the wait needs both the category scene
        // and a finished resource check before Open.
        EkHomeSceneController.Instance.showBookDetail(new ItemData { mLesson = Sample });
        Assert.True(Harness.Wait(() => Harness.Find<EkCategorySceneController>() != null && EkBookDetailDataSourceMgr.Get.bookItemData.mDownloadStatus != BookDownloadStatus.NONE));
        Open(2);
        Assert.True(Inner(Menu.exambox2).examboxbox1Button1.interactable);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheResultPageReportsTheQuestionOnShowAndItsRestudyOpensTheStudy()
    {
        StartExam();
        EkLessonTestResultItem item = Answer(4).contentDetail.GetComponent<EkLessonTestResultItem>();
        // The question on show after handing in is the one at pageIndex. The report must carry its
        // title and its Examid as subjectid.
        var question = (ek_user_lesson_examcontent_records)EkLessonTestDataSourceMgr.Get.mItemDataList[EkLessonTestDataSourceMgr.Get.pageIndex].mData;
        item.reportButton.onClick.Invoke();
        SendReport();
        var row = StubServer.Server.Store.Table("ek_lesson_wrong_feedback").Single();
        Assert.Equal((question.Title, question.Examid, "Lesson_1001.png"), (StubServer.Store.S(row, "title"), StubServer.Store.I(row, "subjectid"), StubServer.Store.S(row, "screenshot")));
        Harness.Click(Harness.Dialogs().Last(), "button1");
        // The study that restudy opens uses skill 1001.
        item.restudyButton.onClick.Invoke();
        Word(EkEnglishWordDataSourceMgr.Get, "study");
        Assert.Equal(1001, ((ek_user_lesson_skill)EkLessonManager.Instance.bookItemData.mUserLessonSkill).Skillid);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ASecondRetakeCostsFiftyGemsOrIsRefused()
    {
        Take();
        ek_user_lesson lesson = Taken;
        // A third status and a failure four days back put the lesson at a second retake, which
        // costs 50 gems.
        lesson.Examstatus = 3;
        lesson.Examseperatetime = DateTime.Now.AddDays(-4).Ticks.ToString();
        Init.updateData_ek_user_lesson(lesson);
        Init.UserActivity.Diamond = 40;
        Open(2);
        Button start = Inner(Menu.exambox2).examboxbox1Button1;
        start.onClick.Invoke();
        // 40 gems are under the cost, so the retake is refused.
        Assert.True(Harness.Wait(() => Message() == "亲，宝石不够哟，不能参加补考!", 2));
        Harness.Click(Harness.Dialogs().Last(), "button1");
        Init.UserActivity.Diamond = 60;
        start.onClick.Invoke();
        Assert.True(Harness.Wait(() => Message() == "本次补考需要50宝石！", 2));
        Harness.Click(Harness.Dialogs().Last(), "button1");
        Assert.True(Harness.Wait(() => Harness.Find<EkLessonTestContentBox>() != null, 5));
        // 60 less 50 leaves 10 gems. The exam started has testType 2 and Isexam 1.
        Assert.Equal((1, 10, 2), (Taken.Isexam, Init.UserActivity.Diamond, EkEnglishWordDataSourceMgr.Get.testType));
    }

    [Fact]
    public void AWrongItemIsReportedWithItsScreenshotAndTheTaskRecorded()
    {
        // The lesson data is built by hand with skill 1005, so the report's task row below is
        // 1005.
        EkLessonManager.Instance.bookItemData = new ItemData
        {
            mLesson = Sample, mUserLesson = new ek_user_lesson { Userid = UserId, Lessonid = 1001 },
            mLessonSkill = new ek_lesson_skill { Skillid = 1005 }, mUserLessonSkill = new ek_user_lesson_skill { Skillid = 1005 },
        };
        BookData subject = new BookData { mTestData = new ek_user_lesson_examcontent_records { Examid = 2, Title = "apple", Type = 1, Position = 3, Useranswer = "A", Rightanswer = "B" } };
        // The screenshot is taken before the scene opens, so the report can upload "wrong1".
        EkAndroidManager.Instance.takeScreenshot("wrong1");
        LoadingJobData job = new LoadingJobData(string.Empty);
        // When loading finishes, the delegate passes the "wrong" type and the subject to
        // FeedbackScene, then loads it as a popup.
        job.finishedDelegate = (objs, controller) =>
        {
            controller.PutExtra("type", "wrong");
            controller.PutExtra("subject", subject);
            controller.nextSceneName = "FeedbackScene";
            controller.LoadAssetBundle();
        };
        job.nextScenePopUp = true;
        ElroLin.SceneManager.Instance.LoadingJob(job);
        Assert.True(Harness.Wait(() => Harness.Find<EkLessonWrongFeedbackBox>() != null, 2));
        EkLessonFeedbackItemBox form = Harness.Find<EkLessonWrongFeedbackBox>().content.GetComponent<EkLessonFeedbackItemBox>();
        // Submitting with an empty text is refused with a message, and nothing is sent.
        form.submitButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => Message() == "内容不能为空！", 2));
        Harness.Click(Harness.Dialogs().Last(), "button1");
        SendReport();
        Assert.True(File.Exists(Path.Combine(StubServer.Server.DataFolder, "feedback", "wrong1.png")));
        var row = StubServer.Server.Store.Table("ek_lesson_wrong_feedback").Single();
        // info joins the subject's Type, Position, Useranswer and Rightanswer in that order: 1, 3,
        // A and B give "1|3|A|B".
        Assert.Equal(("wrong1.png", "apple", "1|3|A|B", "答案错了"), (StubServer.Store.S(row, "screenshot"), StubServer.Store.S(row, "title"), StubServer.Store.S(row, "info"), StubServer.Store.S(row, "content")));
        Assert.Equal(1, Init.UserQuery.SELECT<ek_user_assignment>("assignmentid", 1005).Single().Status);
        // Closing the thank-you dialog also closes the feedback scene.
        Harness.Click(Harness.Dialogs().Last(), "button1");
        Assert.True(Harness.Wait(() => Harness.Find<EkFeedbackSceneController>() == null, 3));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheResultPageShownAgainOpensOneReportAPressAndAFailedScreenshotUploadSaysSo()
    {
        StartExam();
        EkLessonTestResultBox result = Answer(4);
        // Turning the result box off and on again shows it a second time. One press of report must
        // still leave exactly one feedback box after 0.5 s.
        result.gameObject.SetActive(false);
        result.gameObject.SetActive(true);
        result.contentDetail.GetComponent<EkLessonTestResultItem>().reportButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => Harness.Find<EkLessonWrongFeedbackBox>() != null, 2));
        Player.Run(0.5f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<EkLessonWrongFeedbackBox>());
        // The server is stopped before the submit, so the upload fails with the connection message
        // and the dialogs close within 10 s.
        StubServer.Server.Stop();
        EkLessonFeedbackItemBox form = Harness.Find<EkLessonWrongFeedbackBox>().content.GetComponent<EkLessonFeedbackItemBox>();
        form.contentInputField.text = "答案错了";
        form.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("连接服务器失败！"));
        Assert.True(Harness.Wait(() => Harness.Dialogs().Length == 0, 10));
        Program.StartServer();
        SendReport();
        // After the restart, exactly one row is stored, so the failed submit saved nothing.
        Assert.Single(StubServer.Server.Store.Table("ek_lesson_wrong_feedback"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ALessonBundleThatFailsToDownloadOrUnpackSaysSoAndClosesTheWait()
    {
        // The server's data is copied into a fresh temporary folder, so the changes below leave
        // the shared data folder as it was.
        string data = Path.Combine(Path.GetTempPath(), "ek-tests", Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(StubServer.Server.DataFolder, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(data, Path.GetRelativePath(StubServer.Server.DataFolder, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        string path = Directory.GetFiles(data, "lesson1001.unity3d", SearchOption.AllDirectories).Single();
        File.Move(path, path + ".away");
        StubServer.Server.Stop();
        // The server restarts on the port from EK_SERVER_URL, serving the copy that has no bundle,
        // so the download fails.
        StubServer.Server.Start(new Uri(Environment.GetEnvironmentVariable("EK_SERVER_URL")).Port, data);
        Detail(new ItemData { mLesson = Sample });
        Row(0).detailBottomBox.GetComponent<Button>().onClick.Invoke();
        Assert.True(Harness.Shown("下载资源失败！"));
        Assert.True(Harness.Wait(() => Harness.Dialogs().Length == 0, 10));
        File.Move(path + ".away", path);
        // The bundle is restored, but its lesson1001.bytes entry is replaced with plain text. The
        // download now works and the unpack fails.
        using (ZipArchive bundle = ZipFile.Open(path, ZipArchiveMode.Update))
        {
            bundle.GetEntry("lesson1001.bytes").Delete();
            using (StreamWriter w = new StreamWriter(bundle.CreateEntry("lesson1001.bytes").Open())) w.Write("not a zip");
        }
        Row(0).detailBottomBox.GetComponent<Button>().onClick.Invoke();
        Assert.True(Harness.Shown("解压缩资源失败！"));
        Assert.True(Harness.Wait(() => Harness.Dialogs().Length == 0, 10));
        // A failed unpack must leave no lesson database behind.
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "lesson1001.sqlite")));
    }

    [Fact]
    public void TheExamMenuShownAgainCountsDownAFailedExamsWaitAfterALockedExam()
    {
        Take();
        Open(2);
        Assert.Equal("学完本课程开启考试", Inner(Menu.exambox2).examboxtimeText.text);
        ek_user_lesson lesson = Taken;
        lesson.Examstatus = 2;
        lesson.Examseperatetime = DateTime.Now.AddDays(-1).Ticks.ToString();
        Init.updateData_ek_user_lesson(lesson);
        // The second Open reuses the category scene from the first. The menu must read the changed
        // lesson row again and replace the locked text with the countdown.
        Open(2);
        Player.Run(1.5f);
        Assert.Matches("^4[78]:[0-9]{2}:[0-9]{2}开启考试$", Inner(Menu.exambox2).examboxtimeText.text);
        Assert.Empty(Player.Errors);
    }

    /// <summary>The menu's start and resume panels on show for the attempt just started, then once it is handed in.</summary>
    static ((bool, bool) unfinished, (bool, bool) done) Panels(int type)
    {
        // The current attempt is captured before the menu opens. Saving it with status 3 takes the
        // place of handing it in.
        ek_user_lesson_examlist_records attempt = Attempt;
        Open(type);
        EkLessonCategoryTestInnerBox box = Inner(type == 1 ? Menu.exambox1 : Menu.exambox2);
        (bool, bool) unfinished = (box.examboxbox1.activeSelf, box.examboxbox2.activeSelf);
        attempt.Status = 3;
        Init.updateData_ek_user_lesson_examlist_records(attempt);
        Open(type);
        // The box found after the first opening is read again after the second, so the check
        // expects the menu to keep its panel objects.
        return (unfinished, (box.examboxbox1.activeSelf, box.examboxbox2.activeSelf));
    }

    [Fact]
    public void TheTestMenuShowsResumeOnlyWhileTheLastAttemptIsUnfinishedAndStartOnlyOnceItIsDone()
    {
        StartExam();
        // While unfinished, start is hidden and resume is shown; once handed in, it is the other
        // way round. The practice is then checked the same way.
        Assert.Equal(((false, true), (true, false)), Panels(2));
        Open(1);
        Menu.scopeboxDropdown.value = 1;
        Start(Inner(Menu.exambox1).examboxbox1Button1);
        Assert.Equal(((false, true), (true, false)), Panels(1));
        Assert.Empty(Player.Errors);
    }
}
