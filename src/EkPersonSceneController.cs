/*
 * In OnSet, hooks EkPersonMain's FinishDone to close the scene and notify the caller, then slides
 * the person panel in.
 */
using ElroLin;
using UnityEngine;

public class EkPersonSceneController : EkSceneController
{
    public override void OnSet(object data)
    {
        // 传入的参数
        base.OnSet(data);

        LoadingJobData jobData = null;
        var main = gameObject.GetComponent<EkPersonMain>();
        main.FinishDone = delegate
        {
            Debug.Log("Person FinishDone");
            SceneManager.Instance.Close();
            // When the incoming data is a LoadingJobData with a finishedDelegate, that delegate is
            // invoked with two nulls after SceneManager.Close.
            if((jobData = data as LoadingJobData) != null)
            {
                if(jobData.finishedDelegate != null)
                {
                    Debug.Log("Person finishedDelegate");
                    jobData.finishedDelegate(null, null);
                }
            } else
            {
                Debug.Log("Person finishedDelegate333");
            }
        };
        main.showPersonBox();
    }
}
