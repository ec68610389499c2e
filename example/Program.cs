// The start: does the host's (the Unity player's) part and no more. It starts the server stand-in,
// registers each scene's root components, creates the root object with EkRootSceneManager, opens the
// logo scene and runs frames until the app quits or --seconds N have passed.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>The scenes: one line a scene, its content component (example/*SceneContent.cs) first, the only scene content.</summary>
    public static void RegisterScenes()
    {
        // Each line maps a scene name to the component types its root object gets; where a scene
        // has a content component (Main, Friend, Word, Feedback, Ask, Category, Set), that
        // component is listed first, and the other scenes list only their controllers and boxes.
        SceneManager.Register("LogoScene", typeof(EkLogoController));
        SceneManager.Register("LaunchScene", typeof(EkLaunchController), typeof(bsavefilezip));
        SceneManager.Register("MainScene", typeof(MainSceneContent), typeof(EkHomeSceneController), typeof(EkMask), typeof(EkHomeTopBox), typeof(EkHomeScrollText), typeof(EkHomeToolBox), typeof(EkHomeDataSourceMgr1), typeof(EkHomeScrollView1), typeof(EkHomePersonDataSourceMgr), typeof(EkHomePersonScrollView), typeof(EkAssignmentDataSourceMgr), typeof(EkAssignmentScrollView), typeof(EkBagDataSourceMgr), typeof(EkBagScrollView));
        SceneManager.Register(ElroLin.SceneManager.DialogScene, typeof(EkDialogBox1));
        SceneManager.Register("FriendScene", typeof(FriendSceneContent), typeof(EkFriendListDataSourceMgr), typeof(EkFriendMessageDataSourceMgr), typeof(EkFriendGroupUserListDataSourceMgr), typeof(EkFriendMessageScrollView), typeof(EkFriendMessageBox), typeof(EkFriendDetailBox), typeof(EkFriendGroupUserDetailBox), typeof(EkFriendMarkBox), typeof(EkFriendGroupBox), typeof(EkFriendGroupNameBox), typeof(EkFriendGroupRegionBox), typeof(EkFriendGroupInfoBox), typeof(EkFriendGroupPhotoBox), typeof(EkFriendGroupUserListBox), typeof(EkFriendListScrollView), typeof(EkFriendGroupUserListScrollView));
        SceneManager.Register("PersonScene", typeof(EkPersonSceneController), typeof(EkPersonMain), typeof(EkPersonUserName), typeof(EkPersonGender), typeof(EkPersonFace), typeof(EkPersonInfo), typeof(EkPersonJob), typeof(EkPersonRegion), typeof(EkPersonBirthday), typeof(EkPersonSchool), typeof(EkPersonStudyDate));
        SceneManager.Register("LoginScene", typeof(EkLoginAndRegisterController), typeof(EkRegister), typeof(EkLogin), typeof(EkForgetPassword), typeof(EkUserServiceBox));
        SceneManager.Register("WordScene", typeof(WordSceneContent), typeof(EkWordSceneController), typeof(EkEnglishWordDataSourceMgr));
        SceneManager.Register("FeedbackScene", typeof(FeedbackSceneContent), typeof(EkFeedbackSceneController), typeof(EkLikeFeedbackBox), typeof(EkSystemReviewFeedbackBox), typeof(EkLessonWrongFeedbackBox));
        SceneManager.Register("AskScene", typeof(AskSceneContent), typeof(EkAskListDataSourceMgr), typeof(EkAskListScrollView), typeof(EkAskDetailDataSourceMgr), typeof(EkAskDetailScrollView), typeof(EkAskOwnListDataSourceMgr), typeof(EkAskOwnListScrollView), typeof(EkAskNewBox), typeof(EkAskAnswerBox), typeof(EkAskDetailBox), typeof(EkAskOwnListBox));
        SceneManager.Register("CategoryScene", typeof(CategorySceneContent), typeof(EkCategorySceneController), typeof(EkBookDetailDataSourceMgr), typeof(EkBookDetailScrollView), typeof(EkSubCategoryDataSourceMgr), typeof(EkSubCategoryScrollView), typeof(EkSubCategory), typeof(EkLessonCategoryTestMenuBox), typeof(EkLessonHistoryDataSourceMgr), typeof(EkLessonHistoryScrollView), typeof(EkLessonHistoryBox));
        SceneManager.Register("ToolScene", typeof(EkToolSceneController), typeof(EkToolMenuBox), typeof(EkToolSearchBox), typeof(EkToolSearchResultBox), typeof(EkToolSearchDataSourceMgr), typeof(EkToolHistoryDataSourceMgr), typeof(EkToolSearchScrollView));
        SceneManager.Register("SetScene", typeof(SetSceneContent), typeof(EkSetSceneController), typeof(EkSetBox), typeof(EkSetEmailBox), typeof(EkSetPasswordBox), typeof(EkSetNewPasswordBox), typeof(EkSetReviewBox), typeof(EkSetCloudBox));
    }

    /// <summary>The server stand-in, on the port of the EK_SERVER_URL setting, its data folder the ServerData the build made.</summary>
    public static void StartServer()
    {
        // Only the port of EK_SERVER_URL is used: an unset or empty value gives 5080, and a URL
        // with port 6000 gives 6000 with its host and path ignored; a value that is not a valid
        // absolute URI makes new Uri throw before the server starts.
        string url = Environment.GetEnvironmentVariable("EK_SERVER_URL");
        // The data folder is resolved against the executable's base directory, not the working
        // directory, so launching from another folder still finds it.
        StubServer.Server.Start(string.IsNullOrEmpty(url) ? 5080 : new Uri(url).Port, System.IO.Path.Combine(AppContext.BaseDirectory, "ServerData"));
    }

    /// <summary>The root object, then the first scene.</summary>
    public static void Boot()
    {
        // Registration comes first so that every scene name, LogoScene included, is known before
        // the root manager is created and the first scene is shown.
        RegisterScenes();
        new GameObject("root").AddComponent<EkRootSceneManager>();
        ElroLin.SceneManager.Instance.ShowScene("LogoScene", null, null);
    }

    public static int Main(string[] args)
    {
        // Infinity means no time limit, so without --seconds only the app quitting ends the run.
        float seconds = float.PositiveInfinity;
        int i = Array.IndexOf(args, "--seconds");
        // For --seconds 2.5 the value after the flag is parsed with the invariant culture, so a
        // dot is the decimal separator in every locale; a trailing --seconds with no value is
        // ignored, and a value that is not a number makes float.Parse throw FormatException.
        if (i >= 0 && i + 1 < args.Length) seconds = float.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
        // The server is started before Boot, so it is already listening when the first scenes can
        // send requests, and it is stopped only after the frame loop returns.
        StartServer();
        Player.RealTime = true;
        Boot();
        Player.RunUntil(() => Application.Quitting, seconds);
        StubServer.Server.Stop();
        // The exit code is 0 whether the run ended because the app quit or because the time limit
        // passed.
        return 0;
    }
}
