/*
 * Opens popups straight through SceneManager.Instance.LoadingJob with an empty scene name and
 * checks their texts, buttons and callbacks. The cases are a toast that closes itself, a yes-or-no
 * box whose delegate runs on one button, and Close removing only the top popup.
 */
using System.Collections.Generic;
using ElroLin;
using Xunit;

public class DialogTests
{
    public DialogTests() { Harness.Boot(); }

    [Fact]
    public void ToastShowsItsMessageClosesItselfThenRunsTheCloseCallback()
    {
        bool closed = false;
        LoadingJobData job = new LoadingJobData(string.Empty);
        job.dialogType = DialogType.FadeInOrOut;
        job.PutExtra("message", "saved");
        // The third argument is the close callback; it has not run while the toast is still shown.
        SceneManager.Instance.LoadingJob(job, null, (SSceneController c) => closed = true);
        Assert.True(Harness.Wait(() => Harness.Dialogs().Length == 1));
        Assert.Equal("saved", Harness.Text(Harness.Dialogs()[0], "messageText"));
        Assert.False(closed);
        // The toast closes itself within 3, then a further 0.1 gives its popup time to leave the
        // list.
        Assert.True(Harness.Wait(() => closed, 3));
        Harness.Wait(() => false, 0.1f);
        Assert.Empty(Harness.Dialogs());
    }

    [Fact]
    public void YesOrNoRunsTheConfirmDelegateOnlyOnConfirm()
    {
        List<bool> answers = new List<bool>();
        // Clicks button0, then button1, each on a new box. answers ends as a single true, so one
        // button runs the delegate with true and the other does not run it.
        for (int button = 0; button < 2; button++)
        {
            LoadingJobData job = new LoadingJobData(string.Empty);
            job.dialogType = DialogType.YesOrNo;
            job.PutExtra("message", "buy?");
            job.PutExtra("delegate", new List<object> { (EkDialogBox1.ButtonDelegate)(b => answers.Add(b)) });
            SceneManager.Instance.LoadingJob(job);
            Assert.True(Harness.Wait(() => Harness.Dialogs().Length == 1));
            Harness.Click(Harness.Dialogs()[0], "button" + button);
            Harness.Wait(() => Harness.Dialogs().Length == 0, 1);
            Assert.Empty(Harness.Dialogs());
        }
        Assert.Equal(new List<bool> { true }, answers);
    }

    [Fact]
    public void CloseClosesTheTopPopupAndRunsTheCallback()
    {
        foreach (string message in new[] { "first", "second" })
        {
            LoadingJobData job = new LoadingJobData(string.Empty);
            job.PutExtra("message", message);
            job.finishedDelegate = (List<object> objs, LoadingJobController c) => { };
            SceneManager.Instance.LoadingJob(job);
            // A short wait after each popup lets the second one stack on top of the first.
            Harness.Wait(() => false, 0.1f);
        }
        Assert.Equal(2, Harness.Dialogs().Length);
        bool called = false;
        // Close removes the second, top popup and runs the callback; the first popup stays.
        SceneManager.Instance.Close(() => called = true);
        Harness.Wait(() => false, 0.1f);
        Assert.True(called);
        Assert.Equal("first", Harness.Text(Harness.Dialogs()[0], "messageText"));
        Assert.Single(Harness.Dialogs());
    }
}
