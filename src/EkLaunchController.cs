/*
 * Picks the startup path: OnSet either hands off to bsavefilezip and stops, or starts launch.
 * Launch waits for every database file, readies EkInitManager, then either opens MainScene or
 * first posts to the server for a user. The server's reply either stores the new user or shows a
 * failure message and leaves this scene open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ElroLin;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// LaunchScene's controller. On the first run bsavefilezip unpacks the shipped databases and opens this
/// scene again with their bundle objects. Once both databases are in place EkInitManager is set up and
/// the user's chat channels joined: a device without a user gets one from the server (register/checkuser),
/// who is then new. Then MainScene opens.
/// </summary>
public class EkLaunchController : EkSceneController
{
    public override void OnSet(object data)
    {
        base.OnSet(data);
        Debug.Log("LaunchScene");
        // When data carries a TextAsset, launch runs even with files missing, because its wait
        // covers them.
        if (!databasesReady() && Util.GetListObject<TextAsset>(data as List<object>) == null)
        {
            GetComponent<bsavefilezip>().ontest();
            return;
        }
        StartCoroutine(launch());
    }

    /// <summary>
    /// True only when each name in APP_SQLITE has a .sqlite file under persistentDataPath. An empty
    /// list counts as ready.
    /// </summary>
    private static bool databasesReady()
    {
        foreach (string name in EkHomeSceneController.APP_SQLITE)
        {
            if (!File.Exists(Application.persistentDataPath + "/" + name + ".sqlite")) return false;
        }
        return true;
    }

    private IEnumerator launch()
    {
        // WaitUntil checks again each frame, so the init steps never run before every file exists.
        yield return new WaitUntil(databasesReady);
        EkInitManager.Instance.initCloudDB();
        EkInitManager.Instance.joinUserChannels();
        // "0" is the default for an absent userid, so a device with no user takes the server path.
        if (Register.GetString("userid", "0") == "0") checkUser();
        else openMain();
    }

    private void checkUser()
    {
        HttpData httpData = new HttpData(Http.CreateURL(new List<string> { EkInitManager.Instance.BaseServerUrl, "register", "checkuser" }));
        httpData.headers.Add("Content-Type", "application/json");
        httpData.datas.Add("regclientdate", DateTime.Now.Ticks.ToString());
        httpData.finishedDelegate = (UnityWebRequest www) =>
        {
            // A null or errored response, or a null parse result, goes down the failure branch.
            IDictionary dict = www == null || www.isError ? null : JsonUtil.FromJson(www.downloadHandler.text);
            if (dict == null || !bool.Parse(dict["success"].ToString()))
            {
                LoadingJobData jobData = new LoadingJobData(string.Empty);
                jobData.dialogType = DialogType.FadeInOrOut;
                jobData.PutExtra("message", "连接用户服务器失败！");
                SceneManager.Instance.LoadingJob(jobData);
                return;
            }
            Register.SetString("randomid", dict["datavalue"].ToString());
            Register.SetString("userid", dict["userid"].ToString());
            EvroRo.ek_user_activity activity = JsonUtil.FromJson<EvroRo.ek_user_activity>(dict["udata"] as IDictionary);
            // Systemid takes the server row's Id before the row is stored locally.
            activity.Systemid = activity.Id;
            EkInitManager.Instance.inseartData_ek_user_activity(activity);
            EkInitManager.Instance.resetUser();
            // isNewUser is set only here, after resetUser.
            EkInitManager.Instance.isNewUser = true;
            openMain();
        };
        HttpManager.Instance.Post(httpData);
    }

    private void openMain()
    {
        LoadingJobData jobData = new LoadingJobData("MainScene");
        jobData.PutExtra("message", string.Empty);
        SceneManager.Instance.LoadingJob(jobData);
    }
}
