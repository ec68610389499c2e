using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so the constructor and Dispose bracket every test.
/// The harness's assembly attribute keeps tests from running in parallel, since they share static
/// singletons such as EkInitManager.Instance and StubServer.Server.
/// </summary>
public class HomeTests : IDisposable
{
    public HomeTests()
    {
        // Boot must come first: it gives the test its own data folder and root scene manager
        // before anything reads Application.persistentDataPath.
        Harness.Boot();
        Harness.StartServer();
        StubServer.Server.Store = new StubServer.Store();
    }

    public void Dispose()
    {
        // The paid flag sits on a singleton that outlives the test. Clearing it keeps the paid
        // subscription test from making a later subscription succeed, which the unpaid test relies
        // on.
        EkStoreManager.Instance.paid = false;
    }

    /// <summary>The program's start, from LaunchScene to MainScene.</summary>
    static EkHomeSceneController Home()
    {
        // Starts from LaunchScene with no arguments and lets the launch flow carry on to MainScene
        // by itself.
        ElroLin.SceneManager.Instance.ShowScene("LaunchScene", null, null);
        // The home controller appearing marks MainScene as up; this wait uses the default
        // 30-second limit.
        Assert.True(Harness.Wait(() => Harness.Find<EkHomeSceneController>() != null));
        // A further 0.2 seconds of frames before the controller is handed to the test.
        Player.Run(0.2f);
        return Harness.Find<EkHomeSceneController>();
    }

    /// <summary>
    /// The signed-in user's id as saved in Register; with nothing stored, "0" parses to 0.
    /// </summary>
    static int UserId => int.Parse(Register.GetString("userid", "0"));
    /// <summary>
    /// True while a GameObject named after the scene exists.
    /// </summary>
    static bool Opened(string scene) => GameObject.Find(scene) != null;
    /// <summary>
    /// Reads each row under a scroll view's content in sibling order, through the row's child named
    /// Text. A row without that child throws, so every row of the views read here must have one.
    /// </summary>
    static string[] Rows(EkItemScrollView view) => view.content.Cast<Transform>().Select(r => r.Find("Text").GetComponent<Text>().text).ToArray();
    /// <summary>
    /// The first dialog whose message text is not empty, or null when none is showing.
    /// </summary>
    static EkDialogBox1 Dialog() => Harness.Dialogs().FirstOrDefault(d => Harness.Text(d, "messageText") != "");

    [Fact]
    public void StartReachesMainSceneWithANewUserWelcomedOnTheTickerAndTheAdLoaded()
    {
        Home();
        Assert.Null(Harness.Find<EkLaunchController>());
        Assert.NotNull(EkInitManager.Instance.UserActivity);
        Assert.NotNull(EkInitManager.Instance.loadingadsprite);
        // The new-user flag is expected to be cleared by the time MainScene is reached.
        Assert.False(EkInitManager.Instance.isNewUser);
        // Exactly one ticker item, the welcome, within 2 seconds; the next line checks that it
        // names the user's randomid from Register.
        Assert.True(Harness.Wait(() => Harness.Find<EkHomeScrollText>().scrollList.Count == 1, 2));
        Assert.Contains(Register.GetString("randomid", "0"), Harness.Find<EkHomeScrollText>().scrollList[0].GetComponentInChildren<Text>().text);
        // Start-up records "1" under oldversion.
        Assert.Equal("1", Register.GetString("oldversion", "0"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ACloudCopyNamedOnTheAccountReplacesTheLocalDatabaseAndTheHomeListShowsItsLessons()
    {
        EkHomeSceneController home = Home();
        // A random name keeps the cloud file unique across tests.
        string name = Guid.NewGuid().ToString("N");
        ek_user_activity activity = EkInitManager.Instance.UserActivity;
        // The name is written to the account before the snapshot, so the copied database also
        // names itself as the cloud copy.
        activity.Clouddb = name;
        activity.Coin = 5;
        EkInitManager.Instance.updateData_ek_user_activity(activity);
        EkInitManager.Instance.inseartData_ek_user_lesson(new ek_user_lesson { Userid = UserId, Lessonid = 1000 });
        Directory.CreateDirectory(Path.Combine(StubServer.Server.DataFolder, "cloud"));
        File.Copy(Path.Combine(Application.persistentDataPath, "clouddb.sqlite"), Path.Combine(StubServer.Server.DataFolder, "cloud", name + ".sqlite"));
        // Local data is then rolled back to coin 0 with no lesson 1000, so only a real replacement
        // from the copy can bring them back.
        activity.Coin = 0;
        EkInitManager.Instance.updateData_ek_user_activity(activity);
        EkInitManager.Instance.UserQuery.DELETE<ek_user_lesson>("lessonid", 1000);
        home.processCloudDB();
        // Right after the call the home list is still empty; the swap completes later, and the
        // completion dialog within 5 seconds marks it.
        Assert.Empty(Rows(Harness.Find<EkHomeScrollView1>()));
        Assert.True(Harness.Wait(() => Harness.Dialogs().Any(d => Harness.Text(d, "messageText") == "云同步完成！"), 5));
        // Coin 5 comes from the copy, and the cloud log records the copy's name.
        Assert.Equal((5, name), (EkInitManager.Instance.UserActivity.Coin, EkInitManager.Instance.UserCloudLog.Dbname));
        Assert.Equal(new[] { "七彩课" }, Rows(Harness.Find<EkHomeScrollView1>()));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void FirstRunUnpackSavesAndUnzipsBothDatabasesThenOpensLaunchScene()
    {
        // Runs the unpack component's test entry without Home; it is expected to finish by opening
        // LaunchScene.
        new GameObject("unpack").AddComponent<bsavefilezip>().ontest();
        Assert.True(Harness.Wait(() => Harness.Find<EkLaunchController>() != null));
        foreach (string name in new[] { "bookcategory", "systemdb" })
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, name + ".sqlite")));
        // Spot checks one row from each unpacked database, proving the files are readable and hold
        // their shipped content.
        Assert.Equal("好奇包月", EkInitManager.Instance.selectData_ek_system_store("where type = 41")[0].Title);
        Assert.NotNull(EkInitManager.Instance.BookQuery.SELECT<ek_category_root>("title", "基础课程"));
    }

    [Fact]
    public void AfterALoginTheHomeTabListsTheAccountsLessons()
    {
        EkHomeSceneController home = Home();
        var user = StubServer.Server.Store.Add("ek_users", StubServer.Store.New("ek_users", "phone", "13800138000", "password", "secret1", "randomid", "1012345678"));
        foreach (int lesson in new[] { 1000, 1001 })
            StubServer.Server.Store.Add("ek_user_lesson", StubServer.Store.New("ek_user_lesson", "userid", StubServer.Store.I(user, "id"), "lessonid", lesson));
        home.menuPersonButton();
        // The person tab's rows are read only after its data source has a bundle object.
        Assert.True(Harness.Wait(() => EkHomeDataSourceMgr1.Get.homeBundleObject != null, 2));
        // While signed out, the first row is the login entry.
        Harness.Find<EkHomePersonScrollView>().content.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.True(Harness.Wait(() => Harness.Find<EkLogin>() != null, 1));
        EkLogin login = Harness.Find<EkLogin>();
        AccountTests.Type(login, "phone", "13800138000");
        AccountTests.Type(login, "password", "secret1");
        login.SubmitLogin();
        // A successful login closes the login and register controller.
        Assert.True(Harness.Wait(() => Harness.Find<EkLoginAndRegisterController>() == null));
        home.menuHomeButton();
        // Back on the home tab, the list shows the titles of both lessons fetched for the account,
        // in the asserted order.
        Assert.Equal(new[] { "七彩课", "小学英语单词" }, Rows(Harness.Find<EkHomeScrollView1>()));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void PersonTabOpensLoginUntilSignedInThenPersonAndSet()
    {
        EkHomeSceneController home = Home();
        home.menuPersonButton();
        Assert.True(Harness.Wait(() => EkHomeDataSourceMgr1.Get.homeBundleObject != null, 2));
        EkHomePersonScrollView view = Harness.Find<EkHomePersonScrollView>();
        // The signed-out rows are login/register and then settings, with the home_person icon on
        // the first.
        Assert.Equal(new[] { "登录/注册", "设置" }, Rows(view));
        Assert.Equal("home_person", view.content.GetChild(0).Find("Icon").GetComponent<Image>().sprite.name);
        // With no user signed in, the settings row also leads to the register screen, as the wait
        // below requires.
        view.content.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.True(Harness.Wait(() => Harness.Find<EkRegister>() != null, 1));
        // A finished registration is staged by hand: phone and password in Register and a user row
        // matching the device randomid, then RegisterDone.
        Register.SetString("phone", "13800000000");
        Register.SetString("userpassword", "secret");
        EkInitManager.Instance.inseartData_ek_users(new ek_users { Randomid = Register.GetString("randomid", "0"), Phone = "13800000000" });
        Harness.Find<EkRegister>().RegisterDone();
        // Once signed in, the first row becomes the profile entry.
        Assert.Equal("个人资料", Rows(view)[0]);
        view.content.GetChild(0).GetComponent<Button>().onClick.Invoke();
        view.content.GetChild(1).GetComponent<Button>().onClick.Invoke();
        // Both rows now open their own scenes, and no login controller is left.
        Assert.True(Harness.Wait(() => Harness.Find<EkPersonSceneController>() != null && Harness.Find<EkSetSceneController>() != null, 1));
        Assert.Null(Harness.Find<EkLoginAndRegisterController>());
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void WordAndFriendButtonsOpenTheirScenes()
    {
        EkHomeSceneController home = Home();
        // WordTests' helper prepares the user's lesson data before showWord runs.
        WordTests.TakeLesson7(UserId);
        home.showWord();
        // The null-conditional is needed because the word data source does not exist until its
        // scene loads.
        Assert.True(Harness.Wait(() => EkEnglishWordDataSourceMgr.Get?.currentModel != null, 5));
        Assert.Equal("study", EkLessonManager.Instance.skilltype);
        Assert.NotNull(EkEnglishWordDataSourceMgr.Get.currentModel.GetComponentInChildren<EkWordPopWordItem>());
        home.showFriendList();
        Assert.True(Harness.Wait(() => Harness.Find<EkFriendMessageBox>() != null, 2));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AskTabFetchesTheAsksAndOpensAskScene()
    {
        EkHomeSceneController home = Home();
        StubServer.Server.Store.Add("ek_system_lesson_ask", new Dictionary<string, object> { ["content"] = "why?", ["lessonid"] = 1000 });
        home.menuFriendButton();
        // Waits for the ask data source and for no dialog to remain showing.
        Assert.True(Harness.Wait(() => EkAskListDataSourceMgr.Get != null && Harness.Dialogs().Length == 0, 5));
        ek_system_lesson_ask ask = (ek_system_lesson_ask)EkAskListDataSourceMgr.Get.mItemDataList.Single().mData;
        // The fetched row maps to content "why?" and Systemid 1.
        Assert.Equal(("why?", 1), (ask.Content, ask.Systemid));
        Assert.Equal(new[] { "why?" }, Rows(Harness.Find<EkAskListScrollView>()));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void LeaderboardTabPushesTheUsersRowsThenOpensLeaderBoardScene()
    {
        EkHomeSceneController home = Home();
        ek_user_activity activity = EkInitManager.Instance.UserActivity;
        // Coin 77 with Push 1 marks the local activity row for sending.
        activity.Coin = 77;
        activity.Push = 1;
        EkInitManager.Instance.updateData_ek_user_activity(activity);
        home.menuSnsButton();
        Assert.True(Harness.Wait(() => Opened("LeaderBoardScene"), 5));
        // The leaderboard list holds the user's row with the pushed coin.
        Assert.Equal(77, EkLessonManager.Instance.userActivityLeaderboardList.Single(a => a.Userid == UserId).Coin);
        // Push is expected back at 0 once the row was sent.
        Assert.Equal(0, EkInitManager.Instance.selectData_ek_user_activity("")[0].Push);
    }

    [Fact]
    public void AddBookUnpacksAMissingCategoryDatabaseThenOpensCategorySceneWhoseFinishRefreshesTheHomeList()
    {
        EkHomeSceneController home = Home();
        // Deleting the category database forces addBook to unpack it again before the scene opens.
        File.Delete(Path.Combine(Application.persistentDataPath, "bookcategory.sqlite"));
        home.addBook();
        Assert.True(Harness.Wait(() => Harness.Find<EkCategorySceneController>() != null, 5));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "bookcategory.sqlite")));
        // The lesson is added while the category scene is open, so closing it must refresh the
        // home list to show it.
        EkInitManager.Instance.inseartData_ek_user_lesson(new ek_user_lesson { Userid = UserId, Lessonid = 1000 });
        Harness.Find<EkCategorySceneController>().closeButton.onClick.Invoke();
        Assert.Equal(new[] { "七彩课" }, Rows(Harness.Find<EkHomeScrollView1>()));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheTabsSwitchTheirPages()
    {
        EkHomeSceneController home = Home();
        home.menuStoreButton();
        // FindObjectOfType only returns active objects, so the store page is found while its tab
        // is showing and kept for the checks after switching.
        GameObject store = Harness.Find<EkHomeStore>().gameObject;
        home.menuHomeButton();
        Assert.False(store.activeSelf);
        home.menuStoreButton();
        Assert.True(store.activeSelf);
        Assert.Empty(Player.Errors);
    }

    /// <summary>The store tab, the 好奇 plan by the month, confirmed for payment.</summary>
    static void Subscribe(EkHomeSceneController home)
    {
        home.menuStoreButton();
        EkHomeStore store = Harness.Find<EkHomeStore>();
        // Sets the scroll bar to 1 before clicking plan_1; the discount test uses 0 for plan_2.
        store.bar.value = 1f;
        Harness.Click(store.content2.transform, "plan_1");
        Assert.True(Harness.Wait(() => Dialog() != null, 1));
        // Confirms the payment dialog through its button1.
        Harness.Click(Dialog(), "button1");
        // A second of frames lets the payment flow settle, so the unpaid test can assert that
        // nothing was saved.
        Player.Run(1f);
    }

    [Fact]
    public void APaidSubscriptionSavesThePurchaseTheBillAndTheTask()
    {
        EkHomeSceneController home = Home();
        // With the flag set the payment succeeds; Dispose clears it afterwards.
        EkStoreManager.Instance.paid = true;
        Subscribe(home);
        Assert.True(Harness.Wait(() => Dialog() != null && Harness.Text(Dialog(), "messageText").Contains("成功"), 5));
        // The select gives null when no rows exist, as the unpaid test shows; here exactly one
        // purchase row must exist.
        ek_user_purchase purchase = EkInitManager.Instance.selectData_ek_user_purchase("")?.Single();
        Assert.Equal((41, UserId), (purchase.Type, purchase.Userid));
        Assert.True(purchase.Systemid > 0);
        ek_user_billing_list bill = EkInitManager.Instance.UserQuery.SELECT<ek_user_billing_list>("").Single();
        // The bill holds the expected info string and is not yet pushed.
        Assert.Equal(("好奇包月|7", 0), (bill.Info, bill.Push));
        // The purchase also records assignment 1505 with status 1.
        ek_user_assignment task = EkInitManager.Instance.UserQuery.SELECT<ek_user_assignment>("assignmentid", 1505).Single();
        Assert.Equal(("订阅好奇学习计划", 1), (task.Title, task.Status));
        // checkUserPurchase is still expected to return false right after this purchase.
        Assert.False(EkInitManager.Instance.checkUserPurchase());
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AnUnpaidSubscriptionSavesNothing()
    {
        Subscribe(Home());
        // With no rows, these selects return null, not empty arrays.
        Assert.Null(EkInitManager.Instance.selectData_ek_user_purchase(""));
        Assert.Null(EkInitManager.Instance.UserQuery.SELECT<ek_user_billing_list>(""));
        // No message dialog is left once the unpaid flow ends.
        Assert.Null(Dialog());
    }

    [Fact]
    public void AnUnboundPlanPromptsToBindOnAButtonSoLabelled()
    {
        EkHomeSceneController home = Home();
        // A type 41 plan stored only locally, with Enddate as DateTime ticks 30 days ahead.
        EkInitManager.Instance.inseartData_ek_user_purchase(new ek_user_purchase { Userid = UserId, Type = 41, Enddate = DateTime.Now.AddDays(30).Ticks.ToString() });
        home.processCloudDB();
        Assert.True(Harness.Wait(() => Dialog() != null, 1));
        // The cloud check prompts with a dialog whose button reads 去绑定.
        Assert.Equal("去绑定", Harness.Text(Dialog(), "button1Text"));
    }

    [Fact]
    public void StoreDiscountIsTheRunningSaleElseThreeForAUserWithoutPlans()
    {
        EkHomeSceneController home = Home();
        home.menuStoreButton();
        EkHomeStore store = Harness.Find<EkHomeStore>();
        // With no sale row, a user without plans sees 30%.
        Assert.Equal("30%", store.discountText.text);
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        // A type 1 sale of "5" whose begin and end dates are today, written as yyyy-MM-dd, counts
        // as running.
        EkInitManager.Instance.SystemQuery.INSERT(new ek_system_store_discount { Type = 1, Discount = "5", Begindate = today, Enddate = today });
        store.resetDiscount();
        // resetDiscount rereads the sale: the stored "5" shows as 50%, as the default shows as
        // 30%.
        Assert.Equal("50%", store.discountText.text);
        store.bar.value = 0f;
        Harness.Click(store.content2.transform, "plan_2");
        Assert.True(Harness.Wait(() => Dialog() != null, 1));
        // The plan_2 dialog quotes 180 and the 5折 discount.
        Assert.Contains("需要支付￥180元！(5折优惠)", Harness.Text(Dialog(), "messageText"));
    }

    [Fact]
    public void HeaderOpensStoreSceneAndMailSceneAndTheUnreadBadgeCountsTheUsersUnreadMail()
    {
        EkHomeSceneController home = Home();
        EkHomeTopBox top = home.GetComponent<EkHomeTopBox>();
        // The unread badge is hidden before any mail exists.
        Assert.False(top.mailIcon.activeSelf);
        top.diamondButton.onClick.Invoke();
        top.mailButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => Opened("StoreScene") && Opened("ExtraScene"), 2));
        // Four rows: two unread for this user, one read for this user and one unread for another
        // user. Only the first two count, so the badge must read "2".
        foreach (var (user, read) in new[] { (UserId, 0), (UserId, 0), (UserId, 1), (UserId + 1, 0) })
            EkInitManager.Instance.SystemQuery.INSERT(new ek_system_message { Userid = user, Isread = read });
        // The inserts go straight to the database, so the badge is recounted by hand.
        top.refreshMail();
        Assert.True(top.mailIcon.activeSelf);
        Assert.Equal("2", top.mailText.text);
    }

    [Fact]
    public void HeaderShowsTheShippedMissionsTheFetchedBagAndTheCoinPrompt()
    {
        EkHomeSceneController home = Home();
        EkHomeTopBox top = home.GetComponent<EkHomeTopBox>();
        EkMask mask = home.GetComponent<EkMask>();
        // The expected titles are the system assignments ordered by id, and they must include
        // 查一个单词.
        string[] titles = EkInitManager.Instance.selectData_ek_system_assignment("ORDER BY assignmentid").Select(a => a.Title).ToArray();
        Assert.Contains("查一个单词", titles);
        top.missionButton.onClick.Invoke();
        // The mission list must show exactly those titles in that order.
        Assert.True(Harness.Wait(() => Rows(home.GetComponent<EkAssignmentScrollView>()).SequenceEqual(titles), 2));
        Assert.True(mask.promptMission.GetComponent<GAui>().IsAnimating);
        StubServer.Server.Store.Add("ek_user_product", new Dictionary<string, object> { ["userid"] = UserId, ["productid"] = 1002, ["title"] = "蛋糕", ["count"] = 3 });
        Register.SetString("userproduct", "1");
        top.bagButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => Register.GetString("userproduct", "1") == "0", 5));
        // A bag row reads as title, " x", then count.
        Assert.Equal(new[] { "蛋糕 x3" }, Rows(home.GetComponent<EkBagScrollView>()));
        Assert.True(mask.promptBag.GetComponent<GAui>().IsAnimating);
        top.coinButton.onClick.Invoke();
        // The coin prompt animates and the mask image is turned on.
        Assert.True(mask.promptCoin.GetComponent<GAui>().IsAnimating && mask.mask.GetComponent<Image>().enabled);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AFreeSpinSavesItsPrizeAndStartsTheSixHourWait()
    {
        EkHomeSceneController home = Home();
        EkHomeWheel wheel = home.GetComponent<EkMask>().promptWheel;
        home.GetComponent<EkHomeTopBox>().wheelButton.onClick.Invoke();
        // With no dayaward stored, the free spin shows.
        Assert.True(wheel.free.activeSelf);
        // Fixing award to 293 pins the outcome, so the prize is known: product 1002, count 1.
        wheel.award = 293;
        wheel.wheelButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => EkInitManager.Instance.selectData_ek_user_product("") != null, 6));
        Assert.Equal((1002, 1), (EkInitManager.Instance.selectData_ek_user_product("")[0].Productid, EkInitManager.Instance.selectData_ek_user_product("")[0].Count));
        // dayaward is stored as spin count, "|", and DateTime ticks of the next free time.
        string[] award = Register.GetString("dayaward", "0").Split('|');
        Assert.Equal("1", award[0]);
        // The next free spin falls between 5.9 and 6 hours from now.
        Assert.InRange(new DateTime(long.Parse(award[1])) - DateTime.Now, TimeSpan.FromHours(5.9), TimeSpan.FromHours(6));
        // After the free spin the buy view shows and the wheel button is disabled.
        Assert.True(wheel.buy.activeSelf && !wheel.wheelButton.interactable);
    }

    [Fact]
    public void ASpinBeforeTheFreeTimeCostsTenGemsAndNeedsTen()
    {
        EkHomeSceneController home = Home();
        EkHomeWheel wheel = home.GetComponent<EkMask>().promptWheel;
        string due = DateTime.Now.AddHours(3).Ticks.ToString();
        // A due time three hours ahead means the free spin is not yet available.
        Register.SetString("dayaward", "1|" + due);
        // 9 gems leave the paid spin disabled; 20 enable it.
        EkInitManager.Instance.UserActivity.Diamond = 9;
        wheel.resetShow();
        Assert.True(wheel.buy.activeSelf && !wheel.wheelButton.interactable);
        EkInitManager.Instance.UserActivity.Diamond = 20;
        wheel.resetShow();
        Assert.True(wheel.wheelButton.interactable);
        wheel.award = 158;
        wheel.wheelButton.onClick.Invoke();
        // A paid spin raises the count to 2 and keeps the due time.
        Assert.True(Harness.Wait(() => Register.GetString("dayaward", "0") == "2|" + due, 6));
        ek_user_activity saved = EkInitManager.Instance.selectData_ek_user_activity("")[0];
        // 20 gems less 10 leaves 10; the coin total after award 158 must be 599.
        Assert.Equal((10, 599), (saved.Diamond, saved.Coin));
        // A due time a minute in the past brings the free spin back.
        Register.SetString("dayaward", "2|" + DateTime.Now.AddMinutes(-1).Ticks);
        wheel.resetShow();
        Assert.True(wheel.free.activeSelf);
    }

    [Fact]
    public void TheTickerScrollsAQueuedMessageAcrossAndRemovesIt()
    {
        Home();
        EkHomeScrollText ticker = Harness.Find<EkHomeScrollText>();
        // The welcome item scrolls first, before anything else is queued.
        Assert.True(Harness.Wait(() => ticker.isScroll, 2));
        EkInitManager.Instance.processGlobalMessage("hello");
        // Up to 60 seconds, since the welcome must finish before "hello" starts.
        Assert.True(Harness.Wait(() => ticker.isScroll && ticker.scrollObject.GetComponentInChildren<Text>().text == "hello", 60));
        GameObject item = ticker.scrollObject;
        float x = item.GetComponent<RectTransform>().anchoredPosition.x;
        Player.Run(1f);
        // The anchored x falls over one second of frames, so the item moves left.
        Assert.True(item.GetComponent<RectTransform>().anchoredPosition.x < x);
        // A destroyed Unity object compares as false, so this waits for the item's destruction.
        Assert.True(Harness.Wait(() => !item, 60));
        Assert.Empty(ticker.scrollList);
        // Both the ticker's list and the init manager's queue end empty.
        Assert.Empty(EkInitManager.Instance.mScrollList);
    }

    [Fact]
    public void TickerMessagesQueuedTogetherScrollOneAfterAnother()
    {
        Home();
        EkHomeScrollText ticker = Harness.Find<EkHomeScrollText>();
        Assert.True(Harness.Wait(() => ticker.isScroll, 2));
        string[] messages = { "one", "two", "three" };
        foreach (string message in messages) EkInitManager.Instance.processGlobalMessage(message);
        foreach (string message in messages)
        {
            Assert.True(Harness.Wait(() => ticker.isScroll && ticker.scrollObject.GetComponentInChildren<Text>().text == message, 60));
            // Only one item is on the ticker at a time, and the messages come in queue order.
            Assert.Single(ticker.scrollList);
        }
        Assert.True(Harness.Wait(() => ticker.scrollList.Count == 0, 60));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AnArchiveThatFailsToUnpackClosesTheWaitAndSaysSoThenAddBookWorksAgain()
    {
        EkHomeSceneController home = Home();
        File.Delete(Path.Combine(Application.persistentDataPath, "bookcategory.sqlite"));
        // A zip named as the bundle file, holding a bookcategory entry of plain text, is expected
        // to fail at unpacking.
        string bundle = Path.Combine(Application.persistentDataPath, "qicaishibook.unity3d");
        using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.Open(bundle, System.IO.Compression.ZipArchiveMode.Create))
        using (StreamWriter entry = new StreamWriter(zip.CreateEntry("bookcategory").Open()))
            entry.Write("not an archive");
        try
        {
            // Reloads bundles so the loader reads the new file rather than one it already has
            // open.
            ReloadBundles();
            home.addBook();
            Assert.True(Harness.Shown("数据解压失败！"));
            // Within a second every remaining dialog shows only the failure message, so the wait
            // box has closed.
            Assert.True(Harness.Wait(() => Harness.Dialogs().All(d => Harness.Text(d, "messageText") == "数据解压失败！"), 1));
            Assert.Null(Harness.Find<EkCategorySceneController>());
        }
        finally
        {
            // Runs even when an assert failed: removes the broken bundle and reloads, so later
            // bundle reads use their usual source.
            File.Delete(bundle);
            ReloadBundles();
        }
        // addBook works again once the broken bundle is gone.
        home.addBook();
        Assert.True(Harness.Wait(() => Harness.Find<EkCategorySceneController>() != null, 5));
        Assert.Empty(Player.Errors);
    }

    /// <summary>Bundles are read again from their files (the loader keeps each open once read).</summary>
    static void ReloadBundles()
    {
        // Passing true also unloads the assets already loaded from those bundles.
        AssetBundle.UnloadAllAssetBundles(true);
    }
}
