/*
 * Each test boots the app, starts the server, replaces its store with an empty one, and adds a
 * single user with phone, password and random id, mirrored into Register and the local user and
 * activity tables, then loads SetScene as a pop-up and waits for its controller. Item returns a
 * box together with the EkSetItemBox on one of its private panel fields, and SentCode has a box
 * request a code and reads the code the server stored for the phone. Tests fill panel fields,
 * submit, and check the server row, local rows, Register, error text, dialogs and cloud backup
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ElroLin;
using EvroRo;
using StubServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The set scene's jobs against the server stand-in: bind an e-mail, set and change the password,
/// rate the app, back up and restore the learning records.</summary>
public class SetTests
{
    /// <summary>
    /// The logged-in phone; server lookups and sent codes are keyed on it.
    /// </summary>
    const string Phone = "13800138000";

    readonly Dictionary<string, object> serverUser;

    public SetTests()
    {
        Harness.Boot();
        Harness.StartServer();
        // A fresh store leaves only this test's rows on the server, which the review test's
        // Single() depends on.
        Server.Store = new Store();
        serverUser = Server.Store.Add("ek_users", Store.New("ek_users", "phone", Phone, "password", "secret1", "randomid", "1012345678"));
        Register.SetString("userid", serverUser["id"].ToString());
        Register.SetString("randomid", "1012345678");
        Register.SetString("phone", Phone);
        EkInitManager.Instance.inseartData_ek_users(JsonUtil.FromJson<ek_users>(serverUser));
        // The tests expect this activity row's Clouddb to read empty until a backup or restore
        // sets it.
        EkInitManager.Instance.inseartData_ek_user_activity(new ek_user_activity { Userid = (int)serverUser["id"], Clientdate = "1" });
        LoadingJobData job = new LoadingJobData("SetScene");
        // The set scene is loaded as a pop-up; the constructor then waits for its controller and
        // runs one frame.
        job.nextScenePopUp = true;
        SceneManager.Instance.LoadingJob(job);
        Assert.True(Harness.Wait(() => Harness.Find<EkSetSceneController>() != null));
        Player.Frame();
    }

    /// <summary>The box of type T and the item box of its panel field.</summary>
    static EkSetItemBox Item<T>(out T box, string panel) where T : Component
    {
        box = Harness.Find<T>();
        // Only non-public instance fields are searched; EkSetPasswordBox and EkSetNewPasswordBox
        // both use "passwordBox", each giving its own panel.
        GameObject o = (GameObject)typeof(T).GetField(panel, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        return o.GetComponent<EkSetItemBox>();
    }

    /// <summary>
    /// Same check as in the person tests but with a limit of 10.
    /// </summary>
    static bool Shown(string message) { return Harness.Wait(() => Harness.Dialogs().Any(d => Harness.Text(d, "messageText") == message), 10); }

    static string SentCode(object box)
    {
        // SendCode is called by name so any box type works; the device's code count for Phone
        // rising above zero marks the request as done.
        box.GetType().GetMethod("SendCode").Invoke(box, null);
        Assert.True(Harness.Wait(() => EkInitManager.Instance.codeCount(Phone) > 0));
        // The code is read under the store's lock, as every read of the server store here is.
        lock (Server.Store.Lock) return Server.Store.Codes[Phone];
    }

    /// <summary>
    /// Looks up the user row by phone and returns one column as a string.
    /// </summary>
    static string ServerUser(string column) { lock (Server.Store.Lock) return Store.S(Server.Store.Find("ek_users", "phone", Phone), column); }

    /// <summary>
    /// True when a local ek_user_assignment row has the id; binding an e-mail expects 1527 and
    /// setting a password 1528.
    /// </summary>
    static bool Assigned(int id) { return EkInitManager.Instance.UserQuery.SELECT<ek_user_assignment>("assignmentid", id) != null; }

    [Fact]
    public void ClosingTheSettingsClosesTheScene()
    {
        Harness.Find<EkSetBox>().hiddenSetBox();
        // Closing the settings box must also remove the scene controller within a limit of 5.
        Assert.True(Harness.Wait(() => Harness.Find<EkSetSceneController>() == null, 5));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void BindEmailSavesItOnTheServerAndTheUserRow()
    {
        EkSetItemBox item = Item(out EkSetEmailBox box, "emailBox");
        // The phone field is prefilled with the logged-in phone.
        Assert.Equal(Phone, item.phoneInputField.text);
        item.emailInputField.text = "amy@mail.example";
        item.codeInputField.text = SentCode(box);
        item.submitButton.onClick.Invoke();
        Assert.True(Shown("绑定邮箱完成！"));
        Assert.Equal("amy@mail.example", ServerUser("email"));
        // The first local user row must carry the e-mail too, not only the server.
        Assert.Equal("amy@mail.example", EkInitManager.Instance.selectData_ek_users("")[0].Email);
        Assert.True(Assigned(1527));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void SetPasswordSavesItLocallyOnTheServerAndInRegister()
    {
        EkSetItemBox item = Item(out EkSetNewPasswordBox box, "passwordBox");
        item.newInputField1.text = item.newInputField2.text = "newpass";
        item.codeInputField.text = SentCode(box);
        item.submitButton.onClick.Invoke();
        Assert.True(Shown("设置账号密码完成！"));
        Assert.Equal("newpass", ServerUser("password"));
        // A set password is also kept in Register under "userpassword".
        Assert.Equal("newpass", Register.GetString("userpassword", ""));
        Assert.Equal("newpass", EkInitManager.Instance.selectData_ek_users("")[0].Password);
        Assert.True(Assigned(1528));
    }

    [Fact]
    public void ChangePasswordTakesTheOldOneAndSavesTheNew()
    {
        EkSetItemBox item = Item(out EkSetPasswordBox box, "passwordBox");
        item.oldInputField.text = "secret1";
        item.newInputField1.text = item.newInputField2.text = "newpass";
        item.codeInputField.text = SentCode(box);
        item.submitButton.onClick.Invoke();
        Assert.True(Shown("修改账号密码完成！"));
        Assert.Equal("newpass", ServerUser("password"));
        Assert.Equal("newpass", Register.GetString("userpassword", ""));
    }

    [Fact]
    public void PasswordsMustMatchAndTheOldOneBeRight()
    {
        EkSetItemBox item = Item(out EkSetPasswordBox change, "passwordBox");
        item.codeInputField.text = SentCode(change);
        item.oldInputField.text = "secret1";
        item.newInputField1.text = "newpass";
        item.newInputField2.text = "newpas2";
        change.submitButtonClick();
        // Mismatched new passwords are caught first, even with the correct old password.
        Assert.Equal("两次新密码不一致，请重新输入您的密码！", item.errorText.text);
        item.oldInputField.text = "secret2";
        item.newInputField2.text = "newpass";
        change.submitButtonClick();
        // With the new passwords matching, a wrong old password gives its own message.
        Assert.Equal("旧密码输入不正确！", item.errorText.text);
        EkSetItemBox set = Item(out EkSetNewPasswordBox box, "passwordBox");
        // The set-password panel reuses the code already sent, so only the mismatch can be the
        // cause of its message.
        set.codeInputField.text = item.codeInputField.text;
        set.newInputField1.text = "newpass";
        set.newInputField2.text = "newpas2";
        box.submitButtonClick();
        Assert.Equal("两次密码不一致，请重新输入您的密码！", set.errorText.text);
        Harness.Wait(() => false, 0.5f);
        Assert.Empty(Harness.Dialogs());
        // No dialog and an unchanged server password show that none of the three submits reached
        // the server.
        Assert.Equal("secret1", ServerUser("password"));
    }

    [Fact]
    public void EmailMustFitItsPatternAndThePhoneBeTheLoggedInOne()
    {
        EkSetItemBox item = Item(out EkSetEmailBox box, "emailBox");
        item.codeInputField.text = SentCode(box);
        item.emailInputField.text = "amy@mail";
        box.submitButtonClick();
        // "amy@mail" lacks a dot after the @ part and is refused before any request.
        Assert.Equal("邮箱格式不对，请重新输入！", item.errorText.text);
        item.emailInputField.text = "amy@mail.example";
        item.phoneInputField.text = "13900139000";
        box.submitButtonClick();
        // A phone that differs from the logged-in one is refused even with a valid e-mail, and the
        // server e-mail stays empty.
        Assert.Equal("手机号码与登录账号不一致！", item.errorText.text);
        Assert.Equal("", ServerUser("email"));
    }

    [Fact]
    public void CodeMustBeSentRightAndCurrent()
    {
        EkSetItemBox item = Item(out EkSetEmailBox box, "emailBox");
        item.emailInputField.text = "amy@mail.example";
        item.codeInputField.text = "1234";
        box.submitButtonClick();
        // Before any code has been requested, the box asks for one to be fetched.
        Assert.Equal("还没有获取验证码？请点击获取验证码！", item.errorText.text);
        string code = SentCode(box);
        // Appending "9" makes the code wrong while a current code exists.
        item.codeInputField.text = code + "9";
        box.submitButtonClick();
        Assert.Equal("验证码不正确，请重新输入！", item.errorText.text);
        // A local code row dated one minute past CodeMinutes, stored as DateTime ticks in text,
        // makes "5555" a known but expired code.
        EkInitManager.Instance.UserQuery.INSERT(new ek_user_code { Phone = Phone, Code = "5555",
            Date = DateTime.Now.AddMinutes(-EkInitManager.CodeMinutes - 1).Ticks.ToString() });
        item.codeInputField.text = "5555";
        box.submitButtonClick();
        Assert.Equal("验证码已失效，请重新获取验证码！", item.errorText.text);
        Assert.Equal("", ServerUser("email"));
    }

    [Fact]
    public void ReviewSendsTheStarsAndTheText()
    {
        EkSetItemBox item = Item(out EkSetReviewBox box, "reviewBox");
        box.showReviewBox();
        box.submitButtonClick();
        Assert.True(Shown("内容不能为空！"));
        // Clicking the star at index 3, the fourth, lights it red and leaves index 4 gray; the
        // server then records star "4".
        ClickEventListener.Get(item.starList[3].gameObject).OnPointerClick(null);
        Assert.Equal(EkLessonExtraConstant.REVIEW_RED_COLOR, item.starList[3].color);
        Assert.Equal(EkLessonExtraConstant.REVIEW_GRAY_COLOR, item.starList[4].color);
        item.contentInputField.text = "good app";
        item.submitButton.onClick.Invoke();
        Assert.True(Shown("提交成功！感谢您的反馈！"));
        lock (Server.Store.Lock)
        {
            // Exactly one review row may exist, and it must carry the stars, text and user id.
            var review = Server.Store.Table("ek_app_review").Single();
            Assert.Equal("4", Store.S(review, "star"));
            Assert.Equal("good app", Store.S(review, "review"));
            Assert.Equal(serverUser["id"].ToString(), Store.S(review, "userid"));
        }
    }

    [Fact]
    public void AReviewShownAgainLightsTheOneStarItHolds()
    {
        EkSetItemBox item = Item(out EkSetReviewBox box, "reviewBox");
        box.showReviewBox();
        ClickEventListener.Get(item.starList[3].gameObject).OnPointerClick(null);
        box.hiddenReviewBox();
        // One second of play lets the box finish hiding before it is shown again.
        Player.Run(1f);
        box.showReviewBox();
        // On showing again only the first star is red and mStarCount reads 1.
        Assert.Equal(new[] { EkLessonExtraConstant.REVIEW_RED_COLOR }.Concat(Enumerable.Repeat(EkLessonExtraConstant.REVIEW_GRAY_COLOR, 4)), item.starList.Select(s => s.color));
        Assert.Equal(1, box.mStarCount);
    }

    static EkSetItemBox Cloud(out EkSetCloudBox box) { return Item(out box, "cloudBox"); }

    /// <summary>
    /// The prompt title on the box's promptDownload object reports the cloud result.
    /// </summary>
    static EkPlayModelItem Prompt(EkSetCloudBox box) { return box.promptDownload.GetComponent<EkPlayModelItem>(); }

    [Fact]
    public void BackupPushesTheRowsUploadsTheDatabaseAndRecordsItsName()
    {
        // A lesson row with Push 1 is pending, so the cloud button backs up instead of reporting
        // up to date.
        EkInitManager.Instance.inseartData_ek_user_lesson(new ek_user_lesson { Userid = (int)serverUser["id"], Lessonid = 7, Push = 1 });
        Cloud(out EkSetCloudBox box).submitButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => EkInitManager.Instance.UserCloudLog.Dbname != ""));
        string name = EkInitManager.Instance.UserCloudLog.Dbname;
        // The uploaded database name begins with the random id and an underscore.
        Assert.StartsWith("1012345678_", name);
        Assert.Equal(0, EkInitManager.Instance.UserCloudLog.Updatedb);
        Assert.True(File.Exists(Path.Combine(Server.DataFolder, "cloud", name + ".sqlite")));
        // The database file exists on the server's cloud folder but is not left in persistent
        // data.
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, name + ".sqlite")));
        Assert.Equal(name, EkInitManager.Instance.UserActivity.Clouddb);
        // The pushed lesson's Push flag returns to 0 once the server holds the row.
        Assert.Equal(0, EkInitManager.Instance.selectData_ek_user_lesson("")[0].Push);
        lock (Server.Store.Lock)
        {
            Assert.Equal(name, Store.S(Server.Store.Find("ek_user_activity", "userid", serverUser["id"]), "clouddb"));
            Assert.NotNull(Server.Store.Find("ek_user_lesson", "userid", serverUser["id"], "lessonid", 7));
        }
        Assert.Equal("云同步学习记录完成！", Prompt(box).promptTitleText.text);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void RestoreDownloadsTheAccountsCopyWhenItDiffers()
    {
        ek_user_activity activity = EkInitManager.Instance.UserActivity;
        // The local activity names "remote" as the cloud copy, differing from the empty log name,
        // so pressing the button restores.
        activity.Clouddb = "remote";
        EkInitManager.Instance.updateData_ek_user_activity(activity);
        EkInitManager.Instance.inseartData_ek_user_lesson(new ek_user_lesson { Userid = activity.Userid, Lessonid = 9 });
        Directory.CreateDirectory(Path.Combine(Server.DataFolder, "cloud"));
        // The local database is copied after lesson 9 is inserted and before it is deleted, so
        // only the downloaded copy can bring it back.
        File.Copy(Path.Combine(Application.persistentDataPath, "clouddb.sqlite"), Path.Combine(Server.DataFolder, "cloud", "remote.sqlite"), true);
        EkInitManager.Instance.UserQuery.DELETE<ek_user_lesson>("lessonid", 9);
        Cloud(out EkSetCloudBox box).submitButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => EkInitManager.Instance.UserCloudLog.Dbname == "remote"));
        // Lesson 9 returning shows the server's copy replaced the local records.
        Assert.Equal(9, EkInitManager.Instance.selectData_ek_user_lesson("")[0].Lessonid);
        Assert.Equal(0, EkInitManager.Instance.UserCloudLog.Updatedb);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void NothingChangedIsAlreadyUpToDate()
    {
        Cloud(out EkSetCloudBox box).submitButton.onClick.Invoke();
        // With nothing to push and no cloud name set, only the up-to-date message appears and both
        // names stay empty.
        Assert.True(Shown("已经是最新的云学习记录了！"));
        Assert.Equal("", EkInitManager.Instance.UserActivity.Clouddb);
        Assert.Equal("", EkInitManager.Instance.UserCloudLog.Dbname);
    }

    [Fact]
    public void FailedPushShowsItAndKeepsTheRowsToPush()
    {
        EkInitManager.Instance.inseartData_ek_user_lesson(new ek_user_lesson { Userid = (int)serverUser["id"], Lessonid = 7, Push = 1 });
        // The server is stopped before submitting, so pushing the pending lesson fails.
        Server.Stop();
        Cloud(out EkSetCloudBox box);
        box.submitButtonClick();
        Assert.True(Shown("云同步学习课程失败！"));
        // The failed push leaves Push at 1 for a later try, and Updatedb stays 0.
        Assert.Equal(1, EkInitManager.Instance.selectData_ek_user_lesson("")[0].Push);
        Assert.Equal(0, EkInitManager.Instance.UserCloudLog.Updatedb);
    }
}
