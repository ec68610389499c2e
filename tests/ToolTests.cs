/*
 * Drives the home screen's dictionary tool end to end against a local server and the app's shipped
 * resources. Each test boots the app with an empty server store and waits for the home scene. It
 * then shows the tool menu for tool 2000 and works its first entry, lesson 2000001, by invoking
 * button callbacks directly. The static helpers look up live UI objects again on every access, so
 * they reflect the scene after each wait. Tests chain ShowMenu, Open and Search in that order,
 * then check UI text, the local user and system databases, files under persistentDataPath and
 * server rows read under the store's lock.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using ElroLin;
using EvroRo;
using StubServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The dictionary tool (2000, its dictionary lesson 2000001) the home screen's tool box opens,
/// against the server stand-in and its shipped resources.</summary>
public class ToolTests
{
    static EkInitManager Init => EkInitManager.Instance;
    /// <summary>
    /// Looked up anew on each use, so it reads null once the menu has closed, which the closing
    /// test waits for.
    /// </summary>
    static EkToolMenuBox Menu => Harness.Find<EkToolMenuBox>();
    /// <summary>
    /// The first child of the menu's detail list, the entry for lesson 2000001.
    /// </summary>
    static EkSetItemBox Entry => Menu.contentDetail.transform.GetChild(0).GetComponent<EkSetItemBox>();
    /// <summary>
    /// Returns the last non-empty message among open dialogs, or null when none has text; tests
    /// poll it to tell which prompt is up.
    /// </summary>
    static string Message() => Harness.Dialogs().Select(d => Harness.Text(d, "messageText")).LastOrDefault(m => m != "");
    /// <summary>
    /// Returns the i-th card of the chosen word's detail, in the order the assertions use: word and
    /// sounds (0), variants (1), roots (2), sentence (3), feedback (4).
    /// </summary>
    static EkLessonCardItemDetailWordItemBox Card(int i) =>
        Harness.Find<EkToolSearchResultBox>().contentDetail.GetComponent<EkToolWordResultDetail>().contentbox.transform.GetChild(i).GetComponent<EkLessonCardItemDetailWordItemBox>();

    public ToolTests()
    {
        Harness.Boot();
        Harness.StartServer();
        // A fresh store per test means the Single() checks on server tables see only rows this
        // test caused.
        Server.Store = new Store();
        ElroLin.SceneManager.Instance.ShowScene("LaunchScene", null, null);
        Assert.True(Harness.Wait(() => Harness.Find<EkHomeSceneController>() != null));
        Player.Run(0.2f);
    }

    static void ShowMenu()
    {
        Harness.Find<EkHomeToolBox>().showToolMenu(2000);
        // Waiting for no open dialog as well means a later Message() read only sees prompts the
        // test itself triggers.
        Assert.True(Harness.Wait(() => Menu != null && Harness.Dialogs().Length == 0, 5));
    }

    /// <summary>The dictionary, downloaded through its entry's lock and opened.</summary>
    static void Open()
    {
        ShowMenu();
        // Tapping the lock of an entry not yet downloaded asks first whether to download it;
        // button1 confirms.
        Entry.lockButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => Message() == "亲，要下载<color=#FF6666>英汉词典</color>吗？", 2));
        Harness.Click(Harness.Dialogs().Last(), "button1");
        // The open is finished once the search data source holds a query on the unpacked database
        // and the wait dialog has gone; download and unpack get up to 10 s.
        Assert.True(Harness.Wait(() => EkToolSearchDataSourceMgr.Get.currentQuery != null && Harness.Dialogs().Length == 0, 10));
    }

    /// <summary>Types the text and taps the listed word.</summary>
    static void Search(string text, int row)
    {
        EkToolSearchScrollView list = Harness.Find<EkToolSearchScrollView>();
        // Setting the text lists the words that begin with it, and the row indexes that list; for
        // example, "app" lists apple then apply, so row 1 is apply.
        Harness.Find<EkToolSearchBox>().searchInputField.text = text;
        list.content.GetChild(row).GetComponent<Button>().onClick.Invoke();
        Player.Run(0.1f);
    }

    [Fact]
    public void ALockedDictionaryIsDownloadedUnpackedAndOpened()
    {
        ShowMenu();
        Assert.Equal(("查字典", "英汉词典", "tool_dictionary"), (Menu.titleText.text, Entry.itemText.text, Entry.itemIco.sprite.name));
        // Before any download the entry shows its lock.
        Assert.True(Entry.lockbox.activeSelf);
        Open();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "tool2000001.sqlite")));
        Assert.Equal("1", Init.UserQuery.SELECT<ek_user_resource_version>("lessonid", 2000001)[0].Bundleversion);
        Assert.False(Entry.lockbox.activeSelf);
        Assert.Equal(2000001, ((ek_system_lesson)Harness.Find<EkToolSearchBox>().itemData.mLesson).Lessonid);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ADictionaryNewerThanTheAppsLessonVersionIsNotOpenedButOffersTheUpdate()
    {
        // Lifting the system lesson's version to 2 makes the dictionary newer than the app
        // supports, so confirming the dialog leads to the update prompt, not a download.
        Init.SystemQuery.ExecuteNonQuery("UPDATE ek_system_lesson SET version = '2' WHERE lessonid = 2000001");
        ShowMenu();
        Entry.GetComponent<Button>().onClick.Invoke();
        Assert.True(Harness.Wait(() => Message() != null && Message().Contains("需要更高版本的APP"), 2));
        Harness.Click(Harness.Dialogs().Last(), "button1");
        // The update offer counts as shown once the prompt window's move-in animation is done.
        Assert.True(Harness.Wait(() => Harness.Find<EkMask>().promptWindow.GetComponent<GAui>().m_MoveIn.Done, 2));
        Assert.Null(EkToolSearchDataSourceMgr.Get.currentQuery);
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "tool2000001.sqlite")));
    }

    [Fact]
    public void ASearchListsTheWordsItBeginsAndShowsTheChosenWordsCards()
    {
        Open();
        Search("app", 1);
        Assert.Equal(new[] { "apple  n. 苹果", "apply  v. 申请；应用" }, Harness.Find<EkToolSearchScrollView>().content.Cast<Transform>().Select(r => r.Find("Text").GetComponent<Text>().text));
        Assert.Equal(("apply", "[əˈplaɪ]<color=#2ad2f6>[英]</color>", "v. 申请；应用"), (Card(0).wordTextMesh.text, Card(0).ensoundText.text, Card(0).meanText.text));
        Assert.Equal("第三人称单数: <color=#53b8ff>applies</color>\n现在分词: <color=#53b8ff>applying</color>\n过去式: <color=#53b8ff>applied</color>\n过去分词: <color=#53b8ff>applied</color>", Card(1).itemText.text);
        // The root card pairs the root's meaning with the root and the prefix's meaning with the
        // prefix; apply has no suffix, so that part stays hidden.
        Assert.Equal(("折叠(ply)", "ap", "加强(ap)", false), (Card(2).rootRightText.text, Card(2).prevLeftText.text, Card(2).prevRightText.text, Card(2).suffixcontent.activeSelf));
        Assert.Equal("She will <color=#53b8ff>apply</color> for the job.\n她要申请这份工作。", Card(3).itemText.text);
        Assert.NotNull(Card(4).feedbackButton);
        // Looking up a word completes daily assignment 1004.
        Assert.Equal(1, Init.UserQuery.SELECT<ek_user_assignment>("assignmentid", 1004).Single().Status);
        // After the field is cleared, the history data source holds only the word that was opened.
        Harness.Find<EkToolSearchBox>().searchInputField.text = "";
        Assert.Equal("apply", EkToolHistoryDataSourceMgr.Get.mItemDataList.Single().mName);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AWrongDictionaryEntryIsReportedWithTheToolTheWordAndAScreenshot()
    {
        Open();
        Search("apple", 0);
        // Card 4 of the chosen word is its feedback card.
        Card(4).feedbackButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => Harness.Find<EkLessonWrongFeedbackBox>() != null, 2));
        EkLessonFeedbackItemBox form = Harness.Find<EkLessonWrongFeedbackBox>().content.GetComponent<EkLessonFeedbackItemBox>();
        form.contentInputField.text = "意思不全";
        form.submitButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => Message() != null && Message().StartsWith("感谢"), 5));
        // The screenshot lands under the server's feedback folder, named after the tool id.
        Assert.True(File.Exists(Path.Combine(Server.DataFolder, "feedback", "Tool_2000.png")));
        lock (Server.Store.Lock)
        {
            var row = Server.Store.Table("ek_lesson_wrong_feedback").Single();
            // The report takes the lesson, uses the tool id as skill and apple's word id 1 as
            // subject, and copies the word and meaning as title and extra title.
            Assert.Equal((2000001, 2000, 1, "apple", "n. 苹果", "意思不全"), (Store.I(row, "lessonid"), Store.I(row, "skillid"), Store.I(row, "subjectid"),
                Store.S(row, "title"), Store.S(row, "extratitle"), Store.S(row, "content")));
        }
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ClosingTheMenuPushesTheSearchHistory()
    {
        Open();
        Search("apple", 0);
        // Hiding the menu is what sends the search history to the server.
        Menu.hiddenToolMenuBox();
        Assert.True(Harness.Wait(() => Menu == null, 5));
        lock (Server.Store.Lock)
        {
            var row = Server.Store.Table("ek_system_search").Single();
            Assert.Equal(("apple", 2000001, int.Parse(Register.GetString("userid", "0"))), (Store.S(row, "word"), Store.I(row, "lessonid"), Store.I(row, "userid")));
        }
        // After the upload, the local row's Push flag reads 0.
        Assert.Equal(0, Init.SystemQuery.SELECT<ek_system_search>("word", "apple").Single().Push);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AnUpdateOverAnOlderDictionaryIsUnpackedAndTheEntryIsCurrent()
    {
        // This sets up an older installed copy: the system lists bundle 1 while the user holds
        // bundle 0, and a text file sits where the database goes, so the search below works only
        // if the update replaced that file.
        Init.SystemQuery.INSERT(new ek_system_resource_version { Lessonid = 2000001, Resourcemajor = "1", Resourceminor = "0", Bundleversion = "1" });
        Init.UserQuery.INSERT(new ek_user_resource_version { Lessonid = 2000001, Resourcemajor = "1", Resourceminor = "0", Bundleversion = "0" });
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "tool2000001.sqlite"), "old");
        ShowMenu();
        Entry.GetComponent<Button>().onClick.Invoke();
        Assert.True(Harness.Wait(() => Message() != null && Message().Contains("工具资源已更新"), 2));
        Harness.Click(Harness.Dialogs().Last(), "button1");
        Assert.True(Harness.Wait(() => EkToolSearchDataSourceMgr.Get.currentQuery != null && Harness.Dialogs().Length == 0, 10));
        // Once the new bundle is in, the entry no longer flags an update.
        Assert.False(Entry.isUpdate);
        Search("apple", 0);
        Assert.Equal("apple", Card(0).wordTextMesh.text);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ADatabaseArchiveThatFailsToUnpackClosesTheWaitAndLeavesTheToolShut()
    {
        // The lesson is pointed at a local bundle whose database entry holds plain text rather
        // than a zip archive, so unpacking it fails.
        Init.SystemQuery.ExecuteNonQuery("UPDATE ek_system_lesson SET assetbundle = 'brokentool', sqlite1 = 'brokentool.sqlite' WHERE lessonid = 2000001");
        Init.UserQuery.INSERT(new ek_user_resource_version { Lessonid = 2000001, Resourcemajor = "1", Resourceminor = "0", Bundleversion = "1" });
        using (ZipArchive bundle = ZipFile.Open(Path.Combine(Application.persistentDataPath, "brokentool.unity3d"), ZipArchiveMode.Create))
        using (StreamWriter entry = new StreamWriter(bundle.CreateEntry("brokentool.bytes").Open())) entry.Write("not an archive");
        ShowMenu();
        Entry.GetComponent<Button>().onClick.Invoke();
        // After the failure no dialog stays open and the menu's mask image is disabled again, so
        // the menu is not left blocked.
        Assert.True(Harness.Wait(() => Harness.Dialogs().Length == 0 && !Menu.mask.GetComponent<Image>().enabled, 5));
        Assert.Null(EkToolSearchDataSourceMgr.Get.currentQuery);
    }
}
