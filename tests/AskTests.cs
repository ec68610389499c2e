/*
 * Drives the ask screen end to end. The constructor seeds the server's store and the local user's
 * gems, then opens AskScene the way the home screen does. It waits until both seeded questions are
 * listed. Each test taps buttons and fills fields through the screen's own components, then checks
 * three places: the server rows copied out by ServerRow, the local balance in
 * EkInitManager.Instance.UserActivity, and the texts shown. The helpers use the list and newBox
 * fields that the constructor sets. NewWithPhoto, EditMine and Reward leave the question box open
 * and filled for the test's next step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElroLin;
using EvroRo;
using StubServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Row = System.Collections.Generic.Dictionary<string, object>;

/// <summary>The ask screen against the server stand-in: user 1 asks ("mine", answered by user 2) and
/// user 2 asks ("theirs"); user 1 has 20 gems.</summary>
public class AskTests : IDisposable
{
    /// <summary>
    /// The ask list's data source. The boxes and scroll views the tests use are fetched as
    /// components on its object.
    /// </summary>
    readonly EkAskListDataSourceMgr list;
    /// <summary>
    /// The box for new and edited questions. Its gifButton, diamondText and submitButton serve both
    /// paths, so the same asserts work after NewWithPhoto or EditMine.
    /// </summary>
    readonly EkAskNewBox newBox;

    public AskTests()
    {
        Harness.Boot();
        Harness.StartServer();
        // A fresh store for each test, so a new question is always id 3 after the two seeded ones
        // and the seeded answer is id 1.
        Server.Store = new Store();
        Register.SetString("userid", "1");
        Register.SetString("phone", "13800000000");
        Register.SetString("userpassword", "secret");
        // User 1 holds 20 gems locally; the reward tests read what is left (20 - 8 = 12, 20 - 3 =
        // 17).
        EkInitManager.Instance.inseartData_ek_user_activity(new ek_user_activity { Userid = 1, Diamond = 20 });
        // User 2's server balance starts at 0, so paying out question 1's seeded 5 gems leaves
        // exactly 5.
        Server.Store.Add("ek_user_activity", Store.New("ek_user_activity", "userid", 2, "diamond", 0));
        // Question 1 already carries a 5-gem reward and a small-photo name; EditMine writes that
        // file so the edit box can load it.
        Server.Store.Add("ek_system_lesson_ask", new Dictionary<string, object> { ["userid"] = 1, ["content"] = "mine", ["gif1"] = 5, ["images"] = "p_300.png" });
        Server.Store.Add("ek_system_lesson_ask", new Dictionary<string, object> { ["userid"] = 2, ["content"] = "theirs", ["gif1"] = 5 });
        // The only answer: id 1 on question 1, written by user 2. The reward test picks it.
        Server.Store.Add("ek_system_lesson_answer", new Dictionary<string, object> { ["askid"] = 1, ["userid"] = 2, ["content"] = "try this" });
        // As the home screen opens it (EkHomeSceneController.processAppAsk).
        ItemData lesson = new ItemData { mUserLesson = new ek_user_lesson { Lessonid = 1000 }, mLessonAsk = new List<ek_system_lesson_ask>(),
            mBookLessonList = new List<ek_system_lesson> { new ek_system_lesson { Lessonid = 1000 } } };
        LoadingJobData job = new LoadingJobData("AskScene");
        job.PutExtra("lessondata", lesson);
        job.PutExtra("asktype", "1");
        job.nextScenePopUp = true;
        SceneManager.Instance.LoadingJob(job);
        Assert.True(Harness.Wait(() => Harness.Find<EkAskListDataSourceMgr>() != null));
        list = Harness.Find<EkAskListDataSourceMgr>();
        newBox = list.GetComponent<EkAskNewBox>();
        // The wait below needs both seeded asks listed and no popup left, so taps never land on a
        // loading screen.
        list.refreshList();
        Assert.True(Harness.Wait(() => list.mItemDataList.Count == 2 && Harness.Dialogs().Length == 0));
    }

    /// <summary>
    /// Clears the picked-photo path so a later test's add-image tap does not take this test's file.
    /// </summary>
    public void Dispose() { Environment.SetEnvironmentVariable("EK_PICK_PHOTO", null); }

    /// <summary>
    /// Copies the row while holding the store's lock, so the asserts read a snapshot rather than
    /// the live dictionary the server also uses.
    /// </summary>
    static Row ServerRow(string table, int id) { lock (Server.Store.Lock) return new Row(Server.Store.Find(table, "id", id)); }

    /// <summary>
    /// Reads a saved upload from the server's ask folder. LoadImage resizes the 2x2 texture to the
    /// file's size, so a 600-wide photo's small copy gives 300.
    /// </summary>
    static int Width(string file)
    {
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(Path.Combine(Server.DataFolder, "ask", file)));
        return texture.width;
    }

    /// <summary>
    /// The text of each row, top to bottom, taken from the row's child named Text.
    /// </summary>
    static string[] Rows(EkItemScrollView view) => view.content.Cast<Transform>().Select(r => r.Find("Text").GetComponent<Text>().text).ToArray();

    /// <summary>Taps the list's row of the ask; waits until its detail is open.</summary>
    EkAskDetailBox Detail(EkItemScrollView view, string ask)
    {
        // Taps the first row whose text equals the question; First throws if no row matches, so
        // the test fails right here.
        view.content.Cast<Transform>().First(r => r.Find("Text").GetComponent<Text>().text == ask).GetComponent<Button>().onClick.Invoke();
        // Waits until the detail source holds the tapped question and its loading popup has
        // closed.
        Assert.True(Harness.Wait(() => EkAskDetailDataSourceMgr.Get.currentData != null && Harness.Dialogs().Length == 0));
        Assert.Equal(ask, EkAskDetailDataSourceMgr.Get.mItemDataList[0].mName);
        return list.GetComponent<EkAskDetailBox>();
    }

    /// <summary>A new question with a picked photo of 600x400.</summary>
    void NewWithPhoto()
    {
        string photo = Path.Combine(Application.persistentDataPath, "picked.png");
        // 600x400, so the uploads can be told apart: the small copy is 300 wide and the full copy
        // 600.
        File.WriteAllBytes(photo, new Texture2D(600, 400).EncodeToPNG());
        // The add-image tap below is expected to take the file that this variable names.
        Environment.SetEnvironmentVariable("EK_PICK_PHOTO", photo);
        list.newButton.onClick.Invoke();
        newBox.addImageButton.onClick.Invoke();
        // The first photo slot shows once the pick has finished and no popup is left.
        Assert.True(Harness.Wait(() => newBox.photoList[0].activeSelf && Harness.Dialogs().Length == 0));
    }

    /// <summary>The own question "mine" (its photo on the server) opened for editing.</summary>
    void EditMine()
    {
        // Writes the 4x3 file named in question 1's images into the server's ask folder; the
        // folder is created if missing.
        File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(Server.DataFolder, "ask")).FullName, "p_300.png"), new Texture2D(4, 3).EncodeToPNG());
        list.ownButton.onClick.Invoke();
        EkAskOwnListScrollView own = list.GetComponent<EkAskOwnListScrollView>();
        // Only user 1's own question is in the own list.
        Assert.Equal(new[] { "mine" }, Rows(own));
        EkAskDetailBox detail = Detail(own, "mine");
        // On one's own question the detail offers editing. On another user's question the same
        // editButton opens the answer box instead.
        Assert.Equal("编辑问答", detail.editText.text);
        detail.editButton.onClick.Invoke();
        // The edit box is ready once the server photo has loaded into the first slot.
        Assert.True(Harness.Wait(() => newBox.photoList[0].GetComponent<Image>().sprite != null));
    }

    void Reward(int gems)
    {
        // Opens the gem prompt from the question box. The slider sets the amount and the buy
        // button confirms it; diamondText then shows the reward in total.
        newBox.gifButton.onClick.Invoke();
        EkPlayModelItem prompt = list.promptCoin.GetComponent<EkPlayModelItem>();
        prompt.coinSlider.value = gems;
        prompt.coinBuyButton.onClick.Invoke();
    }

    [Fact]
    public void AskWithPhotosAndRewardUploadsThemSmallThenFullAndTakesTheGems()
    {
        NewWithPhoto();
        Reward(8);
        // A reward chosen for a new question shows with an x prefix.
        Assert.Equal("x8", newBox.diamondText.text);
        newBox.newInputField.text = "how?";
        newBox.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("发布问答成功！"));
        Row ask = ServerRow("ek_system_lesson_ask", 3);
        // The new row, id 3, holds the text, the 8-gem reward and the asker, user 1.
        Assert.Equal(("how?", 8, 1), (Store.S(ask, "content"), Store.I(ask, "gif1"), Store.I(ask, "userid")));
        string small = Store.S(ask, "images");
        Assert.EndsWith("_300.png", small);
        // images names the small copy; removing _300 gives the full copy. From the 600x400 pick
        // they are 300 and 600 wide.
        Assert.Equal((300, 600), (Width(small), Width(small.Replace("_300", ""))));
        // The 8 gems come off the local balance (20 - 8 = 12), and Push is expected to be 1.
        Assert.Equal((12, 1), (EkInitManager.Instance.UserActivity.Diamond, EkInitManager.Instance.UserActivity.Push));
        Assert.True(Harness.Wait(() => list.mItemDataList.Count == 3));
        // The list reloads to three rows with the new question first.
        Assert.Equal("how?", Rows(list.GetComponent<EkAskListScrollView>())[0]);
        Assert.Empty(Player.Errors);
    }

    /// <summary>Timers that take a while each frame, as on a busy phone: a reply is back before the frame ends.</summary>
    class BusyFrames : MonoBehaviour { void Busy() { System.Threading.Thread.Sleep(100); } }

    [Fact]
    public void OnBusyFramesEachUploadReplyClosesItsOwnWaitPopupNotTheScene()
    {
        // Every frame step now sleeps 100 ms, so a server reply can come back within one frame.
        // The test checks that each reply closes only its own wait popup.
        new GameObject("busy").AddComponent<BusyFrames>().InvokeRepeating("Busy", 0f, Player.Step);
        NewWithPhoto();
        newBox.newInputField.text = "how?";
        newBox.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("发布问答成功！", 2));
        // Any popup still open must be a toast, not a wait popup left behind.
        Assert.All(Harness.Dialogs(), d => Assert.Equal(DialogType.FadeInOrOut, d.dialogType));
        // The question box still exists, so no reply closed the scene itself.
        Assert.NotNull(Harness.Find<EkAskNewBox>());
        Assert.Equal("how?", Store.S(ServerRow("ek_system_lesson_ask", 3), "content"));
    }

    [Fact]
    public void ARewardAboveABalanceUnderFiveIsNotKept()
    {
        // Only 2 gems; the box starts at 0 before any reward is chosen.
        EkInitManager.Instance.UserActivity.Diamond = 2;
        list.newButton.onClick.Invoke();
        Assert.Equal("0", newBox.diamondText.text);
        newBox.gifButton.onClick.Invoke();
        EkPlayModelItem prompt = list.promptCoin.GetComponent<EkPlayModelItem>();
        // The amount is typed rather than slid. 10 is more than the 2 held, so the prompt keeps no
        // reward and the box shows x0.
        prompt.coinInputField.text = "10";
        prompt.coinBuyButton.onClick.Invoke();
        Assert.Equal("x0", newBox.diamondText.text);
        newBox.newInputField.text = "how?";
        newBox.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("发布问答成功！"));
        // The question is sent with no reward, and the 2 gems stay.
        Assert.Equal(0, Store.I(ServerRow("ek_system_lesson_ask", 3), "gif1"));
        Assert.Equal(2, EkInitManager.Instance.UserActivity.Diamond);
    }

    [Fact]
    public void AnEmptyQuestionIsRefusedAndAnUnsavedOneTakesNoGems()
    {
        list.newButton.onClick.Invoke();
        // Submitting with no text is refused with a toast.
        newBox.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("问题不能为空！"));
        newBox.newInputField.text = "why?";
        // With the server down the send fails. The balance check below shows no gems were taken,
        // still 20.
        Server.Stop();
        newBox.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("连接服务器失败！"));
        Assert.Equal(20, EkInitManager.Instance.UserActivity.Diamond);
    }

    [Fact]
    public void EditingOwnQuestionFromTheOwnListAddsToItsReward()
    {
        EditMine();
        Reward(3);
        // x8 is the seeded 5 plus the 3 just added.
        Assert.Equal("x8", newBox.diamondText.text);
        newBox.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("更新问答成功！"));
        Row ask = ServerRow("ek_system_lesson_ask", 1);
        // The server adds the reward: gif1 becomes 8, isadd is 1 and the text is unchanged.
        Assert.Equal((8, 1, "mine"), (Store.I(ask, "gif1"), Store.I(ask, "isadd"), Store.S(ask, "content")));
        // Only the added 3 come off locally: 20 - 3 = 17.
        Assert.Equal(17, EkInitManager.Instance.UserActivity.Diamond);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AnsweringAnothersQuestionAddsTheAnswerToItsDetail()
    {
        EkAskDetailBox detail = Detail(list.GetComponent<EkAskListScrollView>(), "theirs");
        // The reward button is hidden on another user's question.
        Assert.False(detail.gifButton.gameObject.activeSelf);
        detail.editButton.onClick.Invoke();
        EkAskAnswerBox answer = list.GetComponent<EkAskAnswerBox>();
        answer.contentInputField.text = "because";
        answer.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("回答成功！"));
        Row row = ServerRow("ek_system_lesson_answer", 2);
        // The new answer is id 2, on question 2, from user 1.
        Assert.Equal((2, 1, "because"), (Store.I(row, "askid"), Store.I(row, "userid"), Store.S(row, "content")));
        // The detail lists the question first, then the new answer.
        Assert.Equal(new[] { "theirs", "because" }, Rows(list.GetComponent<EkAskDetailScrollView>()));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void RewardingThePickedAnswerSettlesTheQuestionAndPaysItsWriter()
    {
        EkAskDetailBox detail = Detail(list.GetComponent<EkAskListScrollView>(), "mine");
        EkAskDetailScrollView answers = list.GetComponent<EkAskDetailScrollView>();
        // Two taps enter reward mode and leave it again, so the button reads its starting text.
        detail.gifButton.onClick.Invoke();
        detail.gifButton.onClick.Invoke();
        Assert.Equal("打赏", detail.gifText.text);
        // A third tap enters reward mode, where tapping an answer row picks that answer.
        detail.gifButton.onClick.Invoke();
        // Row 0 is the question and row 1 the seeded answer; the picked row gains a check mark.
        answers.content.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { "mine", "✔ try this" }, Rows(answers));
        // In reward mode the same button sends the reward.
        detail.gifButton.onClick.Invoke();
        Assert.True(Harness.Shown("打赏成功！"));
        // The question is settled (status 1), the answer is marked correct, and its writer's
        // server gems go from 0 to the seeded 5.
        Assert.Equal(1, Store.I(ServerRow("ek_system_lesson_ask", 1), "status"));
        Assert.Equal(1, Store.I(ServerRow("ek_system_lesson_answer", 1), "iscorrect"));
        lock (Server.Store.Lock) Assert.Equal(5, Store.I(Server.Store.Find("ek_user_activity", "userid", 2), "diamond"));
        // Both buttons hide on a settled question.
        Assert.False(detail.gifButton.gameObject.activeSelf || detail.editButton.gameObject.activeSelf);
        // The next question opens out of reward mode.
        Detail(list.GetComponent<EkAskListScrollView>(), "theirs");
        Assert.Equal("打赏", detail.gifText.text);
        Assert.False(EkAskDetailDataSourceMgr.Get.isDashang);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AFailedUploadOrSendKeepsThePhotosAndTheNextSubmitSendsEachOnce()
    {
        NewWithPhoto();
        // A second photo goes into slot 1.
        newBox.addImageButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => newBox.photoList[1].activeSelf && Harness.Dialogs().Length == 0));
        newBox.newInputField.text = "how?";
        Server.Stop();
        newBox.submitButton.onClick.Invoke();
        // With the server down the upload fails and both photos stay in the box.
        Assert.True(Harness.Shown("提交失败！"));
        // Waits up to 5 for the toast to close before the next submit.
        Assert.True(Harness.Wait(() => Harness.Dialogs().Length == 0, 5));
        Program.StartServer();
        // The photos are taken, the question is not.
        Store store = Server.Store;
        Server.Store = null;
        newBox.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("连接服务器失败！"));
        Server.Store = store;
        // Removes the second photo with the button on its slot, so only one photo is left to send.
        newBox.photoList[1].transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal((true, false), (newBox.photoList[0].activeSelf, newBox.photoList[1].activeSelf));
        newBox.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("发布问答成功！"));
        string small = Store.S(ServerRow("ek_system_lesson_ask", 3), "images");
        // images holds a single name with no | in it, so the removed photo was not sent and the
        // kept one was sent once.
        Assert.DoesNotContain("|", small);
        Assert.Equal((300, 600), (Width(small), Width(small.Replace("_300", ""))));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AnEditsRewardAboveTheBalanceIsNotKeptAndAResentEditAddsItOnce()
    {
        EditMine();
        newBox.gifButton.onClick.Invoke();
        EkPlayModelItem prompt = list.promptCoin.GetComponent<EkPlayModelItem>();
        // 30 is more than the 20 held, so the reward stays at the seeded 5.
        prompt.coinInputField.text = "30";
        prompt.coinBuyButton.onClick.Invoke();
        Assert.Equal("x5", newBox.diamondText.text);
        // Adding 3 raises the reward to 8 before the failing send.
        Reward(3);
        Server.Stop();
        newBox.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("连接服务器失败！"));
        Program.StartServer();
        newBox.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("更新问答成功！"));
        // gif1 is 8, not 11: the resent edit adds the 3 only once.
        Assert.Equal(8, Store.I(ServerRow("ek_system_lesson_ask", 1), "gif1"));
        // Locally 20 - 3 = 17, also charged once.
        Assert.Equal(17, EkInitManager.Instance.UserActivity.Diamond);
        Assert.True(Harness.Wait(() => Harness.Dialogs().Length == 0));
        list.GetComponent<EkAskDetailBox>().editButton.onClick.Invoke();
        // Reopened, the edit box shows the saved 8 without the x that a reward chosen in the
        // prompt carries.
        Assert.Equal("8", newBox.diamondText.text);
    }

    [Fact]
    public void ARewardTheServerDidNotTakeIsOfferedAgain()
    {
        EkAskDetailBox detail = Detail(list.GetComponent<EkAskListScrollView>(), "mine");
        // Enters reward mode and picks the seeded answer in row 1.
        detail.gifButton.onClick.Invoke();
        list.GetComponent<EkAskDetailScrollView>().content.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Server.Stop();
        // With the server down the reward send fails.
        detail.gifButton.onClick.Invoke();
        Assert.True(Harness.Shown("连接服务器失败！"));
        Program.StartServer();
        Detail(list.GetComponent<EkAskListScrollView>(), "mine");
        // Reopening the question shows both buttons again, so the reward can be offered again.
        Assert.True(detail.gifButton.gameObject.activeSelf && detail.editButton.gameObject.activeSelf);
    }

    [Fact]
    public void AfterTheScreenIsDisabledAndEnabledAClickActsOnce()
    {
        EkAskDetailBox detail = list.GetComponent<EkAskDetailBox>();
        // Disabling and enabling both boxes must not register their button listeners a second
        // time.
        newBox.enabled = detail.enabled = false;
        newBox.enabled = detail.enabled = true;
        Detail(list.GetComponent<EkAskListScrollView>(), "mine");
        detail.gifButton.onClick.Invoke();
        // One tap shows the reward-mode text. If the listener were registered twice, the second
        // call would switch the mode back.
        Assert.Equal("提交", detail.gifText.text);
        list.newButton.onClick.Invoke();
        newBox.newInputField.text = "how?";
        newBox.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("发布问答成功！"));
        Player.Run(1f);
        // After one more second there is exactly one new row: 2 seeded + 1 = 3.
        lock (Server.Store.Lock) Assert.Equal(3, Server.Store.Table("ek_system_lesson_ask").Count);
    }
}
