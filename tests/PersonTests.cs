/*
 * Drives the person scene's profile editors against a locally started server and checks that each
 * save reaches both the server's user row and the device's user row. The constructor boots the
 * app, starts the server, adds a server user built from the shared profile, and inserts the same
 * row locally, so device and server start equal. Helpers open the PersonScene pop-up, read editor
 * fields by reflection, read a local user column by its property name, and wait for dialogs.
 * PickPhoto passes a picked image path through the EK_PICK_PHOTO environment variable, which
 * Dispose clears after each test.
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

public class PersonTests : IDisposable
{
    // The user's profile, alike on the server and on the device.
    static readonly object[] Profile = { "username", "amy", "job", "teacher", "info", "hello", "region", "north",
        "birthday", "2000-01-01", "startlearndate", "2010", "school", "first" };

    /// <summary>
    /// The server's row for this test's user as returned by Store.Add; its "id" becomes the
    /// device's userid, and tests read saved columns back from it.
    /// </summary>
    readonly Dictionary<string, object> serverUser;

    public PersonTests()
    {
        // The server must be running before Store.Add, and Register must hold userid and randomid
        // before the local row is inserted.
        Harness.Boot();
        Harness.StartServer();
        // Format "N" gives 32 hex digits with no dashes; keeping eight after "p" makes a
        // 9-character id that differs for each test.
        string randomid = "p" + Guid.NewGuid().ToString("N").Substring(0, 8);
        serverUser = Server.Store.Add("ek_users", Store.New("ek_users", new object[] { "randomid", randomid }.Concat(Profile).ToArray()));
        ElroLin.Register.SetString("userid", serverUser["id"].ToString());
        ElroLin.Register.SetString("randomid", randomid);
        // The server's row, converted to ek_users, becomes the local user row, so both sides begin
        // with the same profile.
        EkInitManager.Instance.inseartData_ek_users(JsonUtil.FromJson<ek_users>(serverUser));
    }

    /// <summary>
    /// Clearing the path keeps a later test from picking up this test's image.
    /// </summary>
    public void Dispose() { Environment.SetEnvironmentVariable("EK_PICK_PHOTO", null); }

    static T Open<T>() where T : Component
    {
        // The scene is popped up, waited for until it exists, and advanced one frame before its
        // component is read; the assert fails if it never appears.
        ElroLin.SceneManager.Instance.PopUp("PersonScene");
        Assert.True(Harness.Wait(() => GameObject.Find("PersonScene") != null));
        Player.Frame();
        return GameObject.Find("PersonScene").GetComponent<T>();
    }

    static T Field<T>(object owner, string name)
    {
        // Public and non-public instance fields are both searched; an unknown name leaves GetField
        // returning null and GetValue throwing.
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }

    static string Column(string column)
    {
        // The column's first letter is upper-cased to find the property, so "startlearndate" reads
        // Startlearndate from the current local user; only string properties fit the cast.
        return (string)typeof(ek_users).GetProperty(char.ToUpper(column[0]) + column.Substring(1)).GetValue(EkInitManager.Instance.User);
    }

    static bool Shown(string message)
    {
        // True once any open dialog's messageText equals the message, with a limit of 5 passed to
        // Harness.Wait.
        return Harness.Wait(() => Harness.Dialogs().Any(d => Harness.Text(d, "messageText") == message), 5);
    }

    static void PickPhoto()
    {
        string photo = Path.Combine(Application.persistentDataPath, "picked.png");
        // A 3 by 2 texture is written as PNG; the photo tests later check for width 3 to know this
        // image was used.
        File.WriteAllBytes(photo, new Texture2D(3, 2).EncodeToPNG());
        Environment.SetEnvironmentVariable("EK_PICK_PHOTO", photo);
    }

    /// <summary>Opens the editor, types "new" (which enables Done) and presses Done.</summary>
    static void SaveNew(Type type, string show)
    {
        // Open<Transform> only locates the scene object; the editor is then taken from it by its
        // runtime type.
        Component editor = Open<Transform>().GetComponent(type);
        // The opener is called by name, for example showJobBox on EkPersonJob, before the text
        // field is filled.
        type.GetMethod(show).Invoke(editor, null);
        Field<InputField>(editor, "textField").text = "new";
        Button done = Field<Button>(editor, "doneButton");
        Assert.True(done.enabled);
        done.onClick.Invoke();
    }

    /// <summary>The text editors: type, opener, column.</summary>
    public static readonly object[][] Editors = {
        new object[] { typeof(EkPersonInfo), "showInfoBox", "info" }, new object[] { typeof(EkPersonJob), "showJobBox", "job" },
        new object[] { typeof(EkPersonRegion), "showRegionBox", "region" }, new object[] { typeof(EkPersonBirthday), "showBirthdayBox", "birthday" },
        new object[] { typeof(EkPersonSchool), "showSchoolBox", "school" }, new object[] { typeof(EkPersonStudyDate), "showStudyDateBox", "startlearndate" } };

    [Theory]
    [MemberData(nameof(Editors))]
    public void EachEditorSavesItsOwnColumnAndTakesTheRowFromTheReply(Type type, string show, string column)
    {
        SaveNew(type, show);
        // The local column changes only once the reply arrives, hence the wait of up to 10.
        Assert.True(Harness.Wait(() => Column(column) == "new", 10));
        // Every other profile column must keep its seeded value, so an editor that writes more
        // than its own column fails here.
        for (int i = 0; i < Profile.Length; i += 2)
            if ((string)Profile[i] != column) Assert.Equal(Profile[i + 1], Column((string)Profile[i]));
        Assert.Equal("new", Store.S(serverUser, column));
        // Only the job editor also stores the value under the "userjob" key; for every other
        // editor that key stays empty.
        Assert.Equal(column == "job" ? "new" : "", ElroLin.Register.GetString("userjob", ""));
        Assert.Empty(Player.Errors);
    }

    [Theory]
    [MemberData(nameof(Editors))]
    [InlineData(typeof(EkPersonUserName), "showUserNameBox", "username")]
    public void WithNoLocalRowAnEditorSavesAndTakesTheRowFromTheReply(Type type, string show, string column)
    {
        // Both the stored row and the cached User are cleared, so the only source for the rebuilt
        // row is the server's reply.
        EkInitManager.Instance.deleteData_ek_users(EkInitManager.Instance.User);
        EkInitManager.Instance.User = null;
        SaveNew(type, show);
        // User must come back non-null with the new value; the same loop covers the user-name
        // editor, which Editors lacks.
        Assert.True(Harness.Wait(() => EkInitManager.Instance.User != null && Column(column) == "new", 10));
        Assert.Equal("new", Store.S(serverUser, column));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void GenderIsSelectedThenSaved()
    {
        EkPersonGender editor = Open<EkPersonGender>();
        editor.showGenderBox();
        Button done = Field<Button>(editor, "doneButton");
        // Done stays disabled until a gender is chosen; choosing the girl button enables it and
        // the save stores gender 1.
        Assert.False(done.enabled);
        editor.OnSelectButton(Field<Button>(editor, "girlButton").gameObject);
        Assert.True(done.enabled);
        done.onClick.Invoke();
        Assert.True(Harness.Wait(() => EkInitManager.Instance.User.Gender == 1));
        Assert.Equal(1, Store.I(serverUser, "gender"));
    }

    [Fact]
    public void PickedPhotoIsUploadedSavedCachedAndServed()
    {
        PickPhoto();
        EkPersonFace editor = Open<EkPersonFace>();
        editor.showFaceBox();
        editor.OnButtonPick();
        // The success dialog marks the end of the upload and save.
        Assert.True(Shown("修改头像成功！"));
        // The name written to the local row must match the server's photo column and a file under
        // the server's faces folder.
        string face = EkInitManager.Instance.User.Photo;
        Assert.Equal(face, Store.S(serverUser, "photo"));
        Assert.True(File.Exists(Path.Combine(Server.DataFolder, "faces", face)));
        // Width 3 shows the editor displays the picked image itself.
        Assert.Equal(3, Field<Image>(editor, "faceIco").sprite.texture.width);
        // The editor's cache is the one the face loader reads; without it the face comes from the server.
        Image cached = new GameObject("cached").AddComponent<Image>();
        EkInitManager.Instance.processUserFace(face, cached.gameObject);
        Assert.NotNull(cached.sprite);
        // The cache file is named by the hash of the full face URL under persistent data; deleting
        // it forces processUserFace to fetch from the server.
        File.Delete(Application.persistentDataPath + "/" + (EkInitManager.Instance.BaseServerDataUrl + "/faces/" + face).GetHashCode());
        Image served = new GameObject("served").AddComponent<Image>();
        EkInitManager.Instance.processUserFace(face, served.gameObject);
        // Without a cache the sprite is still null right after the call and appears only when the
        // download finishes.
        Assert.Null(served.sprite);
        Assert.True(Harness.Wait(() => served.sprite != null));
        Assert.Equal(3, served.sprite.texture.width);
    }

    [Fact]
    public void FailedPhotoUploadShowsItAndKeepsThePhoto()
    {
        PickPhoto();
        EkPersonFace editor = Open<EkPersonFace>();
        editor.showFaceBox();
        // The server is stopped after the editor opens, so the pick reaches a dead server and
        // shows the connection failure dialog.
        Server.Stop();
        editor.OnButtonPick();
        Assert.True(Shown("连接用户服务器失败！"));
        // The local Photo stays empty, as seeded, after the failed upload.
        Assert.Equal("", EkInitManager.Instance.User.Photo);
    }

    [Fact]
    public void EmptyRegionShowsItsMessageAndAnUnchangedOneSendsNothing()
    {
        EkPersonRegion editor = Open<EkPersonRegion>();
        editor.showRegionBox();
        InputField field = Field<InputField>(editor, "textField");
        // The field is prefilled from the local row's region, and Done starts disabled while the
        // text is unchanged.
        Assert.Equal("north", field.text);
        Assert.False(Field<Button>(editor, "doneButton").enabled);
        editor.OnDoneButton();
        // Waiting on a condition that is never true acts as a fixed pause of 0.5, giving any
        // dialog time to appear.
        Harness.Wait(() => false, 0.5f);
        Assert.Empty(Harness.Dialogs());
        field.text = string.Empty;
        editor.OnDoneButton();
        // Empty text is refused with a dialog, and the server keeps "north".
        Assert.True(Shown("区域不能为空！"));
        Assert.Equal("north", Store.S(serverUser, "region"));
    }

    [Fact]
    public void ARegionJustSavedIsUnchangedAndSendsNothing()
    {
        EkPersonRegion editor = Open<EkPersonRegion>();
        editor.showRegionBox();
        Field<InputField>(editor, "textField").text = "Chengdu";
        editor.OnDoneButton();
        Assert.True(Harness.Wait(() => Column("region") == "Chengdu", 10));
        // With the server stopped any request would fail and show a dialog, so an empty dialog
        // list proves the repeated save sent nothing.
        Server.Stop();
        editor.OnDoneButton();
        Harness.Wait(() => false, 0.5f);
        Assert.Empty(Harness.Dialogs());
    }

    [Fact]
    public void RefusedSaveShowsItAndKeepsTheRow()
    {
        // A userid of "0" makes the server refuse the save; the dialog shows and the local School
        // stays "first".
        ElroLin.Register.SetString("userid", "0");
        EkPersonSchool editor = Open<EkPersonSchool>();
        editor.showSchoolBox();
        Field<InputField>(editor, "textField").text = "second";
        editor.OnDoneButton();
        Assert.True(Shown("无法完成修改！"));
        Assert.Equal("first", EkInitManager.Instance.User.School);
    }

    [Fact]
    public void UserNameChangesOnceAMonth()
    {
        EkPersonUserName editor = Open<EkPersonUserName>();
        editor.showUserNameBox();
        InputField field = Field<InputField>(editor, "textField");
        field.text = "bea";
        editor.OnDoneButton();
        Assert.True(Harness.Wait(() => EkInitManager.Instance.User.Username == "bea"));
        // A successful user-name change also writes the name to Register under "username".
        Assert.Equal("bea", ElroLin.Register.GetString("username", ""));
        field.text = "cat";
        editor.OnDoneButton();
        // A second change right after the first is refused, and the server keeps "bea".
        Assert.True(Shown("用户名/昵称每个月只能修改一次!"));
        Assert.Equal("bea", Store.S(serverUser, "username"));
    }
}
