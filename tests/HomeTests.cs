using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Stands for the scenes the home screen opens: keeps the data each was opened with.</summary>
public class SceneProbe : EkSceneController
{
    public static readonly Dictionary<string, object> Opened = new Dictionary<string, object>();
    public override void OnSet(object data) { Opened[gameObject.name] = data; }
}

public class HomeTests : IDisposable
{
    static readonly string[] Targets = { "LoginScene", "PersonScene", "SetScene", "AskScene", "LeaderBoardScene", "CategoryScene", "StoreScene", "ExtraScene", "WordScene", "FriendScene" };

    public HomeTests()
    {
        Harness.Boot();
        Harness.StartServer();
        StubServer.Server.Store = new StubServer.Store();
        SceneProbe.Opened.Clear();
        foreach (string name in Targets) UnityEngine.SceneManagement.SceneManager.Register(name, typeof(SceneProbe));
    }

    public void Dispose()
    {
        EkStoreManager.Instance.paid = false;
        foreach (string name in Targets) UnityEngine.SceneManagement.SceneManager.Register(name);
    }

    /// <summary>The program's start, from LaunchScene to MainScene; the home screen's pages set as its scene would.</summary>
    static EkHomeSceneController Home()
    {
        ElroLin.SceneManager.Instance.ShowScene("LaunchScene", null, null);
        Assert.True(Harness.Wait(() => Harness.Find<EkHomeSceneController>() != null));
        EkHomeSceneController home = Harness.Find<EkHomeSceneController>();
        GameObject[] pages = new GameObject[5], menus = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            pages[i] = new GameObject("page" + i);
            menus[i] = new GameObject("menu" + i, typeof(EkMenuItem));
        }
        pages[1].AddComponent<EkHomeStore>();
        foreach (var f in new (string, object)[] { ("pageArray", pages), ("menuArray", menus), ("currentPage", pages[0]), ("currentMenu", menus[0]) })
            typeof(EkHomeSceneController).GetField(f.Item1, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(home, f.Item2);
        Player.Run(0.2f);
        return home;
    }

    static int UserId => int.Parse(Register.GetString("userid", "0"));
    static Dictionary<string, object> Extras(string scene) => Util.GetListObject<Dictionary<string, object>>(SceneProbe.Opened[scene] as List<object>);
    static string[] Rows(EkItemScrollView view) => view.content.Cast<Transform>().Select(r => r.Find("Text").GetComponent<Text>().text).ToArray();
    static EkDialogBox1 Dialog() => Harness.Dialogs().FirstOrDefault(d => Harness.Text(d, "messageText") != "");

    [Fact]
    public void StartReachesMainSceneWithANewUserWelcomedOnTheTickerAndTheAdLoaded()
    {
        Home();
        Assert.Null(Harness.Find<EkLaunchController>());
        Assert.NotNull(EkInitManager.Instance.UserActivity);
        Assert.NotNull(EkInitManager.Instance.loadingadsprite);
        Assert.False(EkInitManager.Instance.isNewUser);
        Assert.True(Harness.Wait(() => Harness.Find<EkHomeScrollText>().scrollList.Count == 1, 2));
        Assert.Contains(Register.GetString("randomid", "0"), Harness.Find<EkHomeScrollText>().scrollList[0].GetComponentInChildren<Text>().text);
        Assert.Equal("1", Register.GetString("oldversion", "0"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ACloudCopyNamedOnTheAccountReplacesTheLocalDatabase()
    {
        EkHomeSceneController home = Home();
        string name = Guid.NewGuid().ToString("N");
        ek_user_activity activity = EkInitManager.Instance.UserActivity;
        activity.Clouddb = name;
        activity.Coin = 5;
        EkInitManager.Instance.updateData_ek_user_activity(activity);
        Directory.CreateDirectory(Path.Combine(StubServer.Server.DataFolder, "cloud"));
        File.Copy(Path.Combine(Application.persistentDataPath, "clouddb.sqlite"), Path.Combine(StubServer.Server.DataFolder, "cloud", name + ".sqlite"));
        activity.Coin = 0;
        EkInitManager.Instance.updateData_ek_user_activity(activity);
        home.processCloudDB();
        Assert.True(Harness.Wait(() => Harness.Dialogs().Any(d => Harness.Text(d, "messageText") == "云同步完成！"), 5));
        Assert.Equal((5, name), (EkInitManager.Instance.UserActivity.Coin, EkInitManager.Instance.UserCloudLog.Dbname));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void FirstRunUnpackSavesAndUnzipsBothDatabasesThenOpensLaunchScene()
    {
        new GameObject("unpack").AddComponent<bsavefilezip>().ontest();
        Assert.True(Harness.Wait(() => Harness.Find<EkLaunchController>() != null));
        foreach (string name in new[] { "bookcategory", "systemdb" })
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, name + ".sqlite")));
        Assert.Equal("好奇包月", EkInitManager.Instance.selectData_ek_system_store("where type = 41")[0].Title);
        Assert.NotNull(EkInitManager.Instance.BookQuery.SELECT<ek_category_root>("title", "基础课程"));
    }

    [Fact]
    public void PersonTabOpensLoginUntilSignedInThenPersonAndSet()
    {
        EkHomeSceneController home = Home();
        home.menuPersonButton();
        Assert.True(Harness.Wait(() => EkHomeDataSourceMgr1.Get.homeBundleObject != null, 2));
        EkHomePersonScrollView view = Harness.Find<EkHomePersonScrollView>();
        Assert.Equal(new[] { "登录/注册", "设置" }, Rows(view));
        Assert.Equal("home_person", view.content.GetChild(0).Find("Icon").GetComponent<Image>().sprite.name);
        view.content.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.True(Harness.Wait(() => SceneProbe.Opened.ContainsKey("LoginScene"), 1));
        Register.SetString("phone", "13800000000");
        Register.SetString("userpassword", "secret");
        ((LoadingJobData)SceneProbe.Opened["LoginScene"]).finishedDelegate(null, null);
        Assert.Equal("个人资料", Rows(view)[0]);
        view.content.GetChild(0).GetComponent<Button>().onClick.Invoke();
        view.content.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.True(Harness.Wait(() => SceneProbe.Opened.ContainsKey("PersonScene") && SceneProbe.Opened.ContainsKey("SetScene"), 1));
        Assert.IsType<LoadingJobData>(SceneProbe.Opened["PersonScene"]);
        Assert.NotNull(Extras("SetScene"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void WordAndFriendButtonsOpenTheirScenes()
    {
        EkHomeSceneController home = Home();
        EkInitManager.Instance.inseartData_ek_user_lesson(new ek_user_lesson { Userid = UserId, Lessonid = 1001 });
        home.showWord();
        home.showFriendList();
        Assert.True(Harness.Wait(() => SceneProbe.Opened.ContainsKey("WordScene") && SceneProbe.Opened.ContainsKey("FriendScene"), 2));
        Assert.Equal("study", Extras("WordScene")["gametype"]);
    }

    [Fact]
    public void AskTabFetchesTheAsksAndOpensAskScene()
    {
        EkHomeSceneController home = Home();
        StubServer.Server.Store.Add("ek_system_lesson_ask", new Dictionary<string, object> { ["content"] = "why?", ["lessonid"] = 1000 });
        home.menuFriendButton();
        Assert.True(Harness.Wait(() => SceneProbe.Opened.ContainsKey("AskScene"), 5));
        ItemData data = (ItemData)Extras("AskScene")["lessondata"];
        ek_system_lesson_ask ask = ((List<ek_system_lesson_ask>)data.mLessonAsk).Single();
        Assert.Equal(("why?", 1), (ask.Content, ask.Systemid));
        Assert.Equal(1000, ((List<ek_system_lesson>)data.mBookLessonList)[0].Lessonid);
        Assert.Equal("1", Extras("AskScene")["asktype"]);
    }

    [Fact]
    public void LeaderboardTabPushesTheUsersRowsThenOpensLeaderBoardScene()
    {
        EkHomeSceneController home = Home();
        ek_user_activity activity = EkInitManager.Instance.UserActivity;
        activity.Coin = 77;
        activity.Push = 1;
        EkInitManager.Instance.updateData_ek_user_activity(activity);
        home.menuSnsButton();
        Assert.True(Harness.Wait(() => SceneProbe.Opened.ContainsKey("LeaderBoardScene"), 5));
        Assert.Equal(77, EkLessonManager.Instance.userActivityLeaderboardList.Single(a => a.Userid == UserId).Coin);
        Assert.Equal(0, EkInitManager.Instance.selectData_ek_user_activity("")[0].Push);
        Assert.Equal(("leaderboard", "31"), (Extras("LeaderBoardScene")["type"], Extras("LeaderBoardScene")["leaderboardtype"]));
    }

    [Fact]
    public void AddBookUnpacksAMissingCategoryDatabaseThenOpensCategorySceneWhoseFinishRefreshesTheHomeList()
    {
        EkHomeSceneController home = Home();
        File.Delete(Path.Combine(Application.persistentDataPath, "bookcategory.sqlite"));
        home.addBook();
        Assert.True(Harness.Wait(() => SceneProbe.Opened.ContainsKey("CategoryScene"), 5));
        Dictionary<string, object> extras = Extras("CategoryScene");
        Assert.Equal("基础课程", ((ek_category_root[])extras["category_root"])[0].Title);
        Assert.Equal(4, ((ek_category_second[])((Dictionary<string, object>)extras["category_second"])["基础课程"]).Length);
        Assert.Equal("category", extras["type"]);
        EkInitManager.Instance.inseartData_ek_user_lesson(new ek_user_lesson { Userid = UserId, Lessonid = 1000 });
        ((EkCategorySceneController.FinishDelegate)((List<object>)extras["bookdelegate"])[0])();
        Assert.Equal(new[] { "七彩课" }, Rows(Harness.Find<EkHomeScrollView1>()));
        Assert.Empty(Player.Errors);
    }

    /// <summary>The store tab, the 好奇 plan by the month, confirmed for payment.</summary>
    static void Subscribe(EkHomeSceneController home)
    {
        home.menuStoreButton();
        EkHomeStore store = Harness.Find<EkHomeStore>();
        store.bar.value = 1f;
        store.boxButtonClick(new GameObject("plan_1"));
        Assert.True(Harness.Wait(() => Dialog() != null, 1));
        Harness.Click(Dialog(), "button1");
        Player.Run(1f);
    }

    [Fact]
    public void APaidSubscriptionSavesThePurchaseTheBillAndTheTask()
    {
        EkHomeSceneController home = Home();
        EkStoreManager.Instance.paid = true;
        Subscribe(home);
        Assert.True(Harness.Wait(() => Dialog() != null && Harness.Text(Dialog(), "messageText").Contains("成功"), 5));
        ek_user_purchase purchase = EkInitManager.Instance.selectData_ek_user_purchase("")?.Single();
        Assert.Equal((41, UserId), (purchase.Type, purchase.Userid));
        Assert.True(purchase.Systemid > 0);
        ek_user_billing_list bill = EkInitManager.Instance.UserQuery.SELECT<ek_user_billing_list>("").Single();
        Assert.Equal(("好奇包月|7", 0), (bill.Info, bill.Push));
        Assert.Equal(1505, EkInitManager.Instance.selectData_ek_user_assignment("")[0].Assignmentid);
        Assert.False(EkInitManager.Instance.checkUserPurchase());
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AnUnpaidSubscriptionSavesNothing()
    {
        Subscribe(Home());
        Assert.Null(EkInitManager.Instance.selectData_ek_user_purchase(""));
        Assert.Null(EkInitManager.Instance.UserQuery.SELECT<ek_user_billing_list>(""));
        Assert.Null(Dialog());
    }

    [Fact]
    public void StoreDiscountIsTheRunningSaleElseThreeForAUserWithoutPlans()
    {
        EkHomeSceneController home = Home();
        EkHomeStore store = Harness.Find<EkHomeStore>();
        Assert.Equal("30%", store.discountText.text);
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        EkInitManager.Instance.SystemQuery.INSERT(new ek_system_store_discount { Type = 1, Discount = "5", Begindate = today, Enddate = today });
        store.resetDiscount();
        Assert.Equal("50%", store.discountText.text);
        store.bar.value = 0f;
        store.boxButtonClick(new GameObject("plan_2"));
        Assert.True(Harness.Wait(() => Dialog() != null, 1));
        Assert.Contains("需要支付￥180元！(5折优惠)", Harness.Text(Dialog(), "messageText"));
    }

    [Fact]
    public void HeaderOpensStoreSceneAndMailSceneWhoseCallbackRecountsTheUnreadBadge()
    {
        EkHomeSceneController home = Home();
        EkHomeTopBox top = home.GetComponent<EkHomeTopBox>();
        Assert.False(top.mailIcon.activeSelf);
        top.diamondButton.onClick.Invoke();
        top.mailButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => SceneProbe.Opened.ContainsKey("StoreScene") && SceneProbe.Opened.ContainsKey("ExtraScene"), 2));
        Assert.Equal(("diamond", "mail"), (Extras("StoreScene")["type"], Extras("ExtraScene")["type"]));
        foreach (var (user, read) in new[] { (UserId, 0), (UserId, 0), (UserId, 1), (UserId + 1, 0) })
            EkInitManager.Instance.SystemQuery.INSERT(new ek_system_message { Userid = user, Isread = read });
        ((EkDialogBox1.ButtonDelegate)((List<object>)Extras("ExtraScene")["delegate"])[0])(true);
        Assert.True(top.mailIcon.activeSelf);
        Assert.Equal("2", top.mailText.text);
    }

    [Fact]
    public void HeaderShowsTheMissionsTheFetchedBagAndTheCoinPrompt()
    {
        EkHomeSceneController home = Home();
        EkHomeTopBox top = home.GetComponent<EkHomeTopBox>();
        EkMask mask = home.GetComponent<EkMask>();
        EkInitManager.Instance.inseartData_ek_user_assignment(new ek_user_assignment { Userid = UserId, Title = "学习10分钟" });
        top.missionButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => Rows(home.GetComponent<EkAssignmentScrollView>()).Length == 1, 2));
        Assert.Equal("学习10分钟", Rows(home.GetComponent<EkAssignmentScrollView>())[0]);
        Assert.True(mask.promptMission.GetComponent<GAui>().IsAnimating);
        StubServer.Server.Store.Add("ek_user_product", new Dictionary<string, object> { ["userid"] = UserId, ["productid"] = 1002, ["title"] = "蛋糕", ["count"] = 3 });
        Register.SetString("userproduct", "1");
        top.bagButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => Register.GetString("userproduct", "1") == "0", 5));
        Assert.Equal(new[] { "蛋糕 x3" }, Rows(home.GetComponent<EkBagScrollView>()));
        Assert.True(mask.promptBag.GetComponent<GAui>().IsAnimating);
        top.coinButton.onClick.Invoke();
        Assert.True(mask.promptCoin.GetComponent<GAui>().IsAnimating && mask.mask.GetComponent<Image>().enabled);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AFreeSpinSavesItsPrizeAndStartsTheSixHourWait()
    {
        EkHomeSceneController home = Home();
        EkHomeWheel wheel = home.GetComponent<EkMask>().promptWheel;
        home.GetComponent<EkHomeTopBox>().wheelButton.onClick.Invoke();
        Assert.True(wheel.free.activeSelf);
        wheel.award = 293;
        wheel.wheelButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => EkInitManager.Instance.selectData_ek_user_product("") != null, 6));
        Assert.Equal((1002, 1), (EkInitManager.Instance.selectData_ek_user_product("")[0].Productid, EkInitManager.Instance.selectData_ek_user_product("")[0].Count));
        string[] award = Register.GetString("dayaward", "0").Split('|');
        Assert.Equal("1", award[0]);
        Assert.InRange(new DateTime(long.Parse(award[1])) - DateTime.Now, TimeSpan.FromHours(5.9), TimeSpan.FromHours(6));
        Assert.True(wheel.buy.activeSelf && !wheel.wheelButton.interactable);
    }

    [Fact]
    public void ASpinBeforeTheFreeTimeCostsTenGemsAndNeedsMoreThanTen()
    {
        EkHomeSceneController home = Home();
        EkHomeWheel wheel = home.GetComponent<EkMask>().promptWheel;
        string due = DateTime.Now.AddHours(3).Ticks.ToString();
        Register.SetString("dayaward", "1|" + due);
        EkInitManager.Instance.UserActivity.Diamond = 10;
        wheel.resetShow();
        Assert.True(wheel.buy.activeSelf && !wheel.wheelButton.interactable);
        EkInitManager.Instance.UserActivity.Diamond = 20;
        wheel.resetShow();
        Assert.True(wheel.wheelButton.interactable);
        wheel.award = 158;
        wheel.wheelButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => Register.GetString("dayaward", "0") == "2|" + due, 6));
        ek_user_activity saved = EkInitManager.Instance.selectData_ek_user_activity("")[0];
        Assert.Equal((10, 599), (saved.Diamond, saved.Coin));
        Register.SetString("dayaward", "2|" + DateTime.Now.AddMinutes(-1).Ticks);
        wheel.resetShow();
        Assert.True(wheel.free.activeSelf);
    }

    [Fact]
    public void TheTickerScrollsAQueuedMessageAcrossAndRemovesIt()
    {
        Home();
        EkHomeScrollText ticker = Harness.Find<EkHomeScrollText>();
        Assert.True(Harness.Wait(() => ticker.isScroll, 2));
        EkInitManager.Instance.processGlobalMessage("hello");
        Assert.True(Harness.Wait(() => ticker.isScroll && ticker.scrollObject.GetComponentInChildren<Text>().text == "hello", 60));
        GameObject item = ticker.scrollObject;
        float x = item.GetComponent<RectTransform>().anchoredPosition.x;
        Player.Run(1f);
        Assert.True(item.GetComponent<RectTransform>().anchoredPosition.x < x);
        Assert.True(Harness.Wait(() => !item, 60));
        Assert.Empty(ticker.scrollList);
        Assert.Empty(EkInitManager.Instance.mScrollList);
    }
}
