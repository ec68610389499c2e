/*
 * Sets up the registration panel on this GameObject. When registration finishes, it closes the
 * scene and calls the LoadingJobData's finishedDelegate with null arguments, then shows the
 * register box. showDialog pops up DialogScene over a fully transparent shield.
 */
using UnityEngine;
using ElroLin;
using EvroRo;

public class EkLoginAndRegisterController : EkSceneController {
    
    public override void OnSet(object data)
    {
        base.OnSet(data);
        LoadingJobData jobData = null;
        EkRegister register = this.gameObject.GetComponent<EkRegister>();
        register.RegisterDone = () => {
            Debug.Log("RegisterDone");
            SceneManager.Instance.Close();
            if ((jobData = data as LoadingJobData) != null)
            {
                if (jobData.finishedDelegate != null) jobData.finishedDelegate(null, null);
            }
            
        };
        register.showRegisterBox();
    }

    public void showDialog() {
        SceneManager.Instance.ShieldAlpha = 0.0f;
        SceneManager.Instance.PopUp("DialogScene");
    }
}
