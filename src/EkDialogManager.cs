/*
 * Shows and hides a wait popup, and shows a prompt toast, through SceneManager loading jobs. One
 * lazily made instance keeps the popup's controller and whether it should still be up, so a hide
 * that comes before the popup arrives still closes it.
 */
using ElroLin;

/// <summary>
/// Shows the wait popup and the prompt toast outside a loading job.
/// </summary>
public class EkDialogManager
{
    private static EkDialogManager instance;
    private SSceneController loadingBox;
    private bool showing;

    public static EkDialogManager Instance
    {
        get
        {
            if (instance == null) instance = new EkDialogManager();
            return instance;
        }
    }

    public void showLoadingBox(string message)
    {
        LoadingJobData job = new LoadingJobData(string.Empty);
        job.PutExtra("message", message);
        // Set before the job starts, so a hide called before the callback runs makes the callback
        // close the popup.
        showing = true;
        SceneManager.Instance.LoadingJob(job, (SSceneController ctrl) =>
        {
            // Hidden before it came up: close it at once.
            if (showing) loadingBox = ctrl;
            else ctrl.OnClickClose();
        });
    }

    public void hiddenLoadingBox()
    {
        showing = false;
        // When the popup is not up yet, loadingBox is null, and clearing showing above covers that
        // case.
        if (loadingBox != null) loadingBox.OnClickClose();
        loadingBox = null;
    }

    public void showDialogPromptBox(string message)
    {
        LoadingJobData job = new LoadingJobData(string.Empty);
        job.dialogType = DialogType.FadeInOrOut;
        job.PutExtra("message", message);
        SceneManager.Instance.LoadingJob(job);
    }
}
