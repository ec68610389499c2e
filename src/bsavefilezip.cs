/*
 * Checks whether two SQLite files already exist in the persistent data folder. For each missing
 * file, it queues an asset bundle load whose callback saves the loaded text asset's bytes as a
 * .zip file. ontest gathers these loads into a LoadingJobData for LaunchScene and hands it to the
 * scene manager, so each save happens only when that job delivers its asset. The three handlers,
 * attached in OnEnable and removed in OnDisable, only log the save and decompress notifications.
 */
using ElroLin;
using CydeLin;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class bsavefilezip : ElroLin.EkSceneController
{

    /// <summary>
    /// OnDisable removes exactly the three handlers added here, so a disabled component does not
    /// stay subscribed through EkFileSaveAndZip.
    /// </summary>
    void OnEnable ()
    {
        EkFileSaveAndZip.OnFileSaved += FileSaved;
        EkFileSaveAndZip.OnFileDecopressContinue += FileDecopressContinue;
        EkFileSaveAndZip.OnFileDecopressComplete += FileDecopressComplete;
    }

    void OnDisable ()
    {
        EkFileSaveAndZip.OnFileSaved -= FileSaved;
        EkFileSaveAndZip.OnFileDecopressContinue -= FileDecopressContinue;
        EkFileSaveAndZip.OnFileDecopressComplete -= FileDecopressComplete;
    }

    public void ontest ()
    {
        List<AssetBundleData> abd = new List<AssetBundleData>();

        if(!checkBookSqlite()) {
            AssetBundleData bookAD = new AssetBundleData("qicaishibook");
            bookAD.objName = "bookcategory";
            bookAD.type = typeof(TextAsset);
            // The delegate reads bookAD.objName when it runs, so the file it saves is named
            // bookcategory.zip.
            bookAD.finishedDelegate = (object obj) => {
                TextAsset t = (obj as TextAsset);
                string f = bookAD.objName + ".zip";
                
                EkFileSaveAndZip.SaveFile(t.bytes,f,string.Empty,true);
            };

            abd.Add(bookAD);
        }

        if(!checkSystemSqlite()) {
            AssetBundleData systemAD = new AssetBundleData("qicaishisystem");
            systemAD.objName = "systemdb";
            systemAD.type = typeof(TextAsset);
            systemAD.finishedDelegate = (object obj) => {
                TextAsset t = (obj as TextAsset);
                string f = systemAD.objName + ".zip";

                EkFileSaveAndZip.SaveFile(t.bytes,f,string.Empty,true);
            };

            abd.Add(systemAD);
        }

        LoadingJobData ljd = new LoadingJobData("LaunchScene");
        // When both files exist, abd stays empty and assetBundles is left unset, but the
        // LaunchScene job still starts.
        if(abd.Count > 0) {
            ljd.assetBundles = abd;
        }

        ljd.PutExtra("message","请稍等...");
        ElroLin.SceneManager.Instance.LoadingJob(ljd);
    }

    bool checkBookSqlite ()
    {
        string filename = "bookcategory";
        // The check looks for the .sqlite name, not the .zip that the callback saves, so a saved
        // archive alone still counts as missing.
        string BookSqlitePath = Application.persistentDataPath + "/" + filename + ".sqlite";

        if(File.Exists(BookSqlitePath)) {
            return true;
        } else {
            return false;
        }
    }

    bool checkSystemSqlite ()
    {
        string filename = "systemdb";
        string SystemSqlitePath = Application.persistentDataPath + "/" + filename + ".sqlite";

        if(File.Exists(SystemSqlitePath)) {
            return true;
        } else {
            return false;
        }
    }

    void FileSaved (string path,string filename)
    {
        Debug.Log("FileSaved:" + path + "==" + filename);
    }

    void FileDecopressContinue (float progress,string filename)
    {
        Debug.Log("FileDecopressContinue:" + filename + "==" + progress);
    }

    void FileDecopressComplete (string path,string filename)
    {
        Debug.Log("FileDecopressComplete:" + path + "==" + filename);
    }
}
