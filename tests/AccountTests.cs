/*
 * Drives the login scene's account flows end to end against a local stub server and checks their
 * effects on the server's store, the device's saved settings (Register), the local database and
 * the dialogs shown. The constructor boots the harness, starts the server, swaps in an empty store
 * and loads LoginScene as a pop-up, so every test starts from a fresh store with the login UI
 * open. Helpers use reflection to reach the private input fields and labels of the scene's
 * components, then the tests call those components' public methods. Harness.Wait polls until the
 * asynchronous result appears or its timeout runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElroLin;
using EvroRo;
using StubServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The login scene's jobs against the server stand-in: anonymous id, SMS code, register, log in,
/// forgotten password, terms.</summary>
public class AccountTests
{
    const string Phone = "13800138000";

    /// <summary>
    /// The store is replaced only after the server starts, and each test's Find calls rely on the
    /// wait for the login controller at the end.
    /// </summary>
    public AccountTests()
    {
        Harness.Boot();
        Harness.StartServer();
        Server.Store = new Store();
        LoadingJobData job = new LoadingJobData("LoginScene");
        job.nextScenePopUp = true;
        SceneManager.Instance.LoadingJob(job);
        Assert.True(Harness.Wait(() => Harness.Find<EkLoginAndRegisterController>() != null));
    }

    /// <summary>
    /// Only non-public instance fields declared on the owner's runtime type are searched, so a
    /// misspelt name or a field held by a base class makes GetField return null and the call throw
    /// before any cast.
    /// </summary>
    static T Get<T>(object owner, string field)
    {
        return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    /// <summary>
    /// Setting the text goes through InputField's setter, which cuts it to characterLimit and
    /// raises onValueChanged, as if the user had typed it.
    /// </summary>
    public static void Type(object owner, string field, string text) { Get<InputField>(owner, field).text = text; }

    static string Log(object owner) { return Get<Text>(owner, "logtext").text; }

    /// <summary>
    /// Matches the whole messageText of any open dialog exactly, so a message with extra words does
    /// not count.
    /// </summary>
    static bool Shows(string message) { return Harness.Dialogs().Any(d => Harness.Text(d, "messageText") == message); }

    static bool LoginClosed() { return Harness.Find<EkLoginAndRegisterController>() == null; }

    /// <summary>The device's anonymous id, as the app has it before an account is used.</summary>
    static void AnonymousId()
    {
        // The wait treats "0", the default read here, as no id yet.
        Harness.Find<EkLogin>().checkUserId();
        Assert.True(Harness.Wait(() => Register.GetString("userid", "0") != "0"));
    }

    static Dictionary<string, object> Account(string phone, string password)
    {
        // Taken under Store.Lock because the server thread reads the same store; the live row is
        // returned, so later edits to it (an email, a password check) are what the server sees.
        lock (Server.Store.Lock)
            return Server.Store.Add("ek_users", Store.New("ek_users", "phone", phone, "password", password,
                "randomid", "1012345678", "username", "Lin"));
    }

    /// <summary>
    /// The owner is typed as object so one helper serves both EkRegister and EkForgetPassword;
    /// SendCode is therefore found by reflection.
    /// </summary>
    static string SentCode(object box)
    {
        Type(box, "phone", Phone);
        box.GetType().GetMethod("SendCode").Invoke(box, null);
        // Waits until the device has stored a code for the phone, then reads the code the server
        // generated for it from Store.Codes.
        Assert.True(Harness.Wait(() => EkInitManager.Instance.codeCount(Phone) > 0));
        lock (Server.Store.Lock) return Server.Store.Codes[Phone];
    }

    [Fact]
    public void CheckUserIdGetsAnAnonymousIdAndItsActivityRow()
    {
        AnonymousId();
        var user = Server.Store.Find("ek_users", "id", Register.GetString("userid", "0"));
        Assert.Equal(Store.S(user, "randomid"), Register.GetString("randomid", ""));
        Assert.Equal(int.Parse(Register.GetString("userid", "0")), EkInitManager.Instance.UserActivity.Userid);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void CheckUserIdRefusedAsksAgainOnlyAfterAWait()
    {
        // Counts the requests that reach the refusing server; it is raised from the listener
        // thread, hence the Interlocked increment.
        int asked = 0;
        // A server that answers every request with success false.
        string url = Harness.FreeUrl();
        System.Net.HttpListener refusing = new System.Net.HttpListener();
        refusing.Prefixes.Add(url + "/");
        refusing.Start();
        new System.Threading.Thread(() =>
        {
            try
            {
                // Loops until refusing.Close() makes GetContext throw, which the empty catch
                // absorbs so the thread ends.
                while (true)
                {
                    var c = refusing.GetContext();
                    System.Threading.Interlocked.Increment(ref asked);
                    byte[] reply = System.Text.Encoding.UTF8.GetBytes("{\"success\":false}");
                    c.Response.OutputStream.Write(reply, 0, reply.Length);
                    c.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        Environment.SetEnvironmentVariable("EK_SERVER_URL", url);
        Harness.Find<EkRegister>().checkUserId();
        // After 2.5 seconds only the first request has arrived, and the second must come within
        // one more second, so the retry delay falls between 2.5 and 3.5 seconds.
        Harness.Wait(() => false, 2.5f);
        Assert.Equal(1, asked);
        Assert.True(Harness.Wait(() => asked == 2, 1));
        refusing.Close();
        // A refused request leaves the saved id at "0".
        Assert.Equal("0", Register.GetString("userid", "0"));
    }

    [Fact]
    public void SendCodeStoresTheServersCodeAndCountsDownOnTheButton()
    {
        EkRegister register = Harness.Find<EkRegister>();
        string code = SentCode(register);
        Assert.True(EkInitManager.Instance.containCode(Phone, code));
        // Right after sending, the label shows a 60-second countdown and the button is disabled;
        // just over a second later it reads "59S".
        Assert.Equal("60S", Get<Text>(register, "sendCodeBtnText").text);
        Assert.False(Get<Button>(register, "sendCodeBtn").enabled);
        Harness.Wait(() => false, 1.01f);
        Assert.Equal("59S", Get<Text>(register, "sendCodeBtnText").text);
        // The countdown ends within 61 seconds by re-enabling the button with the resend label.
        Assert.True(Harness.Wait(() => Get<Button>(register, "sendCodeBtn").enabled, 61));
        Assert.Equal("重新发送", Get<Text>(register, "sendCodeBtnText").text);
    }

    [Fact]
    public void SendCodeRefusesAnInvalidPhoneAndTooManyRecentCodes()
    {
        EkForgetPassword forget = Harness.Find<EkForgetPassword>();
        // Ten digits instead of eleven: the format error is written to the log text instead of a
        // dialog.
        Type(forget, "phone", "1380013800");
        forget.SendCode();
        Assert.Equal("手机号格式不对，请重新输入！", Log(forget));
        Type(forget, "phone", Phone);
        // Three codes already stored for the phone within the window are enough to trigger the
        // too-frequent dialog, and the count stays 3, so no fourth code is stored.
        for (int i = 0; i < 3; i++) EkInitManager.Instance.inseartData_ek_user_code(Phone, "11" + i);
        forget.SendCode();
        Assert.True(Harness.Wait(() => Shows("请求验证码过于频繁，请稍候再试！")));
        Assert.Equal(3, EkInitManager.Instance.codeCount(Phone));
    }

    [Fact]
    public void OldCodesNoLongerCountTowardsTheLimit()
    {
        EkRegister register = Harness.Find<EkRegister>();
        // Ticks one minute past the CodeMinutes window; five such codes do not block sending, and
        // the count afterwards is 1, so codeCount only counts codes inside the window.
        string old = DateTime.Now.AddMinutes(-EkInitManager.CodeMinutes - 1).Ticks.ToString();
        for (int i = 0; i < 5; i++)
            EkInitManager.Instance.UserQuery.INSERT(new ek_user_code { Phone = Phone, Code = "22" + i, Date = old });
        string code = SentCode(register);
        Assert.Equal(1, EkInitManager.Instance.codeCount(Phone));
        Assert.True(EkInitManager.Instance.containCode(Phone, code));
    }

    [Fact]
    public void SubmitRegisterRegistersThePhoneSyncsTheAccountAndCloses()
    {
        AnonymousId();
        EkRegister register = Harness.Find<EkRegister>();
        string code = SentCode(register);
        Type(register, "code", code);
        register.SubmitRegister();
        Assert.True(Harness.Wait(LoginClosed));
        var user = Server.Store.Find("ek_users", "phone", Phone);
        Assert.Equal(Store.S(user, "id"), Register.GetString("userid", "0"));
        Assert.Equal(Phone, Register.GetString("phone", ""));
        Assert.Equal(code, Register.GetString("usercode", ""));
        Assert.Equal(Phone, EkInitManager.Instance.User.Phone);
        // The submitted code is marked used in the local table, and assignment 1501 shows up
        // locally after the account sync.
        Assert.Equal(1, EkInitManager.Instance.UserQuery.SELECT<ek_user_code>("code", code)[0].Used);
        Assert.NotNull(EkInitManager.Instance.UserQuery.SELECT<ek_user_assignment>("assignmentid", 1501));
        Assert.True(EkInitManager.Instance.isLoginOrRegister);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void SubmitRegisterRefusesACodeNeverSentWrongOrExpired()
    {
        EkRegister register = Harness.Find<EkRegister>();
        Type(register, "phone", Phone);
        // The three checks run in this order: with no code stored, the "get a code first" message;
        // with only a different code, "incorrect"; with a matching code older than the window,
        // "expired".
        Type(register, "code", "1234");
        register.SubmitRegister();
        Assert.Equal("还没有获取验证码？请点击获取验证码！", Log(register));
        EkInitManager.Instance.inseartData_ek_user_code(Phone, "5678");
        register.SubmitRegister();
        Assert.Equal("验证码不正确，请重新输入！", Log(register));
        string old = DateTime.Now.AddMinutes(-EkInitManager.CodeMinutes - 1).Ticks.ToString();
        EkInitManager.Instance.UserQuery.INSERT(new ek_user_code { Phone = Phone, Code = "1234", Date = old });
        register.SubmitRegister();
        Assert.Equal("验证码已失效，请重新获取验证码！", Log(register));
        // Each refusal goes to the log text only; half a second later no dialog has opened.
        Harness.Wait(() => false, 0.5f);
        Assert.Empty(Harness.Dialogs());
    }

    [Fact]
    public void SubmitLoginWithPhoneOrEmailSyncsTheAccountAndCloses()
    {
        AnonymousId();
        var user = Account(Phone, "secret1");
        // The email is set on the live server row, and the login uses it in place of the phone.
        lock (Server.Store.Lock) user["email"] = "lin@example.com";
        EkLogin login = Harness.Find<EkLogin>();
        Type(login, "phone", "lin@example.com");
        Type(login, "password", "secret1");
        login.SubmitLogin();
        Assert.True(Harness.Wait(LoginClosed));
        Assert.Equal(Store.S(user, "id"), Register.GetString("userid", "0"));
        Assert.Equal(Phone, Register.GetString("phone", ""));
        Assert.Equal("Lin", Register.GetString("username", ""));
        Assert.Equal(Phone, EkInitManager.Instance.User.Phone);
        Assert.NotNull(EkInitManager.Instance.UserActivity);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void SubmitLoginKeepsTheNewerOfTheDevicesAndTheServersActivityRow()
    {
        AnonymousId();
        var user = Account(Phone, "secret1");
        int id = Convert.ToInt32(user["id"]);
        Dictionary<string, object> server;
        lock (Server.Store.Lock)
            server = Server.Store.Add("ek_user_activity", Store.New("ek_user_activity", "userid", id, "coin", 50,
                "clientdate", DateTime.Now.AddDays(-5).Ticks.ToString()));
        // The device row is dated now with 7 coins, while the server row is five days old with 50.
        EkInitManager.Instance.inseartData_ek_user_activity(new ek_user_activity { Userid = id, Coin = 7, Clientdate = DateTime.Now.Ticks.ToString() });
        // Single also checks that the sync leaves exactly one activity row for the user.
        Func<int> coin = () => EkInitManager.Instance.selectData_ek_user_activity("WHERE userid = " + id).Single().Coin;
        for (int i = 0; i < 2; i++)
        {
            if (i == 1)
            {
                // Now the server's row is the newer one.
                lock (Server.Store.Lock) server["clientdate"] = DateTime.Now.Ticks.ToString();
                // The first login closed the scene, so it is loaded again before the second login.
                LoadingJobData job = new LoadingJobData("LoginScene");
                job.nextScenePopUp = true;
                SceneManager.Instance.LoadingJob(job);
                Assert.True(Harness.Wait(() => Harness.Find<EkLogin>() != null));
            }
            EkLogin login = Harness.Find<EkLogin>();
            Type(login, "phone", Phone);
            Type(login, "password", "secret1");
            login.SubmitLogin();
            Assert.True(Harness.Wait(LoginClosed));
            // First pass: the device's newer row wins (7); second pass: the server row, now dated
            // later, wins (50).
            Assert.Equal(i == 0 ? 7 : 50, coin());
        }
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void SubmitLoginOffersToRegisterAnUnknownPhoneAndToastsAWrongPassword()
    {
        AnonymousId();
        Account(Phone, "secret1");
        EkLogin login = Harness.Find<EkLogin>();
        Type(login, "phone", "13900139000");
        Type(login, "password", "secret1");
        login.SubmitLogin();
        Assert.True(Harness.Wait(() => Shows("13900139000 尚未注册，去注册！")));
        // Closing the unknown-phone dialog through button1 before the next attempt.
        Harness.Click(Harness.Dialogs()[0], "button1");
        Type(login, "phone", Phone);
        Type(login, "password", "wrong");
        login.SubmitLogin();
        Assert.True(Harness.Wait(() => Shows("登录失败，手机号、邮箱或者密码不正确！")));
        // A wrong password leaves the phone setting unset, read back as the default "0", and the
        // login UI open.
        Assert.Equal("0", Register.GetString("phone", "0"));
        Assert.False(LoginClosed());
    }

    [Fact]
    public void SubmitLoginToAnUnreachableServerShowsTheToast()
    {
        Register.SetString("userid", "7");
        // Port 1 on loopback, where the connection is expected to fail.
        Environment.SetEnvironmentVariable("EK_SERVER_URL", "http://127.0.0.1:1");
        EkLogin login = Harness.Find<EkLogin>();
        Type(login, "phone", Phone);
        Type(login, "password", "secret1");
        login.SubmitLogin();
        Assert.True(Harness.Wait(() => Shows("连接服务器失败！")));
        Assert.False(LoginClosed());
    }

    [Fact]
    public void SubmitForgetPasswordSetsTheNewPassword()
    {
        AnonymousId();
        var user = Account(Phone, "secret1");
        EkForgetPassword forget = Harness.Find<EkForgetPassword>();
        Type(forget, "code", SentCode(forget));
        Type(forget, "password", "secret2");
        Type(forget, "password2", "secret2");
        forget.SubmitForgetPassword();
        Assert.True(Harness.Wait(() => Shows("重置密码成功，去登录！")));
        // A short wait then a single dialog: no further dialog follows the success message.
        Harness.Wait(() => false, 0.1f);
        Assert.Single(Harness.Dialogs());
        // The new password is written to the same server row that Account returned.
        lock (Server.Store.Lock) Assert.Equal("secret2", Store.S(user, "password"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ShowUserServiceBoxShowsTheTermsPage()
    {
        EkUserServiceBox box = Harness.Find<EkUserServiceBox>();
        box.showUserServiceBox();
        // The web view may appear asynchronously, so both its presence and its shown state are
        // polled for up to 2 seconds.
        Assert.True(Harness.Wait(() => Harness.Find<UniWebView>() != null && Harness.Find<UniWebView>().Shown, 2));
        Assert.Equal(box.url, Harness.Find<UniWebView>().Url);
        box.hiddenUserServiceBox();
        Assert.True(Harness.Wait(() => !Harness.Find<UniWebView>().Shown, 2));
    }
}
