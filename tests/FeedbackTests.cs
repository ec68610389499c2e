/*
 * Opens FeedbackScene as a popup, the way the word scene does when the day's time is over. The
 * lesson has id 7 and title Fruits, and the time delegate sets finished. The like button stores
 * feedback and a rating on the server. The dislike opens the app review, whose form sends the
 * chosen stars. Each test starts with an empty server store, and the like box the constructor
 * finds is the way into both paths.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElroLin;
using EvroRo;
using StubServer;
using UnityEngine;
using Xunit;

/// <summary>FeedbackScene as the word scene opens it when the day's study time is over: like the lesson, or
/// review the app through the dislike.</summary>
public class FeedbackTests
{
    readonly EkLikeFeedbackBox like;
    /// <summary>
    /// Set only by the time delegate, which runs when the scene is closed.
    /// </summary>
    bool finished;

    public FeedbackTests()
    {
        Harness.Boot();
        Harness.StartServer();
        Server.Store = new Store();
        Register.SetString("userid", "1");
        ItemData lesson = new ItemData { mLesson = new ek_system_lesson { Lessonid = 7, Title = "Fruits" }, mUserLesson = new ek_user_lesson { Userid = 1, Lessonid = 7 } };
        LoadingJobData job = new LoadingJobData("FeedbackScene");
        job.PutExtra("type", "time");
        job.PutExtra("lessondata", lesson);
        job.PutExtra("timedelegate", new List<object> { (EkFeedbackSceneController.FinishDelegate)(() => finished = true) });
        job.nextScenePopUp = true;
        SceneManager.Instance.LoadingJob(job);
        Assert.True(Harness.Wait(() => Harness.Find<EkLikeFeedbackBox>() != null));
        like = Harness.Find<EkLikeFeedbackBox>();
    }

    [Fact]
    public void LikingTheLessonCountsItAndClosingRunsTheTimeDelegates()
    {
        like.likeButton.onClick.Invoke();
        Assert.True(Harness.Shown("感谢您的评价"));
        lock (Server.Store.Lock)
        {
            // Exactly one feedback row, with the lesson title in brackets, lesson 7, user 1 and 4
            // or 5 stars. The lesson's statistic row counts 1 in rate5.
            var feedback = Server.Store.Table("ek_lesson_feedback").Single();
            Assert.Equal(("很喜欢七彩课APP！[Fruits]", 7, 1), (Store.S(feedback, "content"), Store.I(feedback, "lessonid"), Store.I(feedback, "userid")));
            Assert.InRange(Store.I(feedback, "star"), 4, 5);
            Assert.Equal(1, Store.I(Server.Store.Find("ek_system_lesson_statistic", "lessonid", 7), "rate5"));
        }
        // The close button runs the time delegate passed in when the scene opened.
        like.GetComponent<EkFeedbackSceneController>().closeButton.onClick.Invoke();
        Assert.True(finished);
        Assert.Empty(Player.Errors);
    }

    /// <summary>The review the dislike opens, and the item box of its panel.</summary>
    EkSetItemBox Dislike(out EkSystemReviewFeedbackBox review)
    {
        like.unlikeButton.onClick.Invoke();
        review = like.GetComponent<EkSystemReviewFeedbackBox>();
        // reviewBox is private, so it is read by reflection; its EkSetItemBox holds the stars, the
        // text field and the submit button.
        GameObject panel = (GameObject)typeof(EkSystemReviewFeedbackBox).GetField("reviewBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(review);
        return panel.GetComponent<EkSetItemBox>();
    }

    [Fact]
    public void DislikingOpensTheReviewWhichRefusesAnEmptyTextAndSendsTheStars()
    {
        EkSetItemBox item = Dislike(out EkSystemReviewFeedbackBox review);
        // An empty review is refused.
        review.submitButtonClick();
        Assert.True(Harness.Shown("内容不能为空！"));
        // Taps the third star (index 2), so the row stores star 3.
        ClickEventListener.Get(item.starList[2].gameObject).OnPointerClick(null);
        item.contentInputField.text = "too hard";
        item.submitButton.onClick.Invoke();
        Assert.True(Harness.Shown("提交成功！感谢您的反馈！"));
        lock (Server.Store.Lock)
        {
            var row = Server.Store.Table("ek_app_review").Single();
            // The server keeps star and userid as strings, so all three values are compared as
            // text.
            Assert.Equal(("3", "too hard", "1"), (Store.S(row, "star"), Store.S(row, "review"), Store.S(row, "userid")));
        }
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheReviewShownAgainLightsNoStarAsItHoldsNone()
    {
        EkSetItemBox item = Dislike(out EkSystemReviewFeedbackBox review);
        // Lights star index 3, hides the box and shows it again a second later; every star must be
        // gray again.
        ClickEventListener.Get(item.starList[3].gameObject).OnPointerClick(null);
        review.hiddenReviewBox();
        Player.Run(1f);
        review.showReviewBox();
        Assert.All(item.starList, star => Assert.Equal(EkLessonExtraConstant.REVIEW_GRAY_COLOR, star.color));
    }
}
