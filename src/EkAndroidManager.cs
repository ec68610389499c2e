using System.Collections.Generic;
using System.IO;
using ElroLin;
using UnityEngine;

/// <summary>
/// The app's side of the phone: picks a photo from the gallery (type 1 the user's face, type 2 a
/// question's photos) and takes screenshots. A picked photo is loaded behind a wait popup and then
/// FinishDone runs; whoever set FinishDone closes that popup when its own work is over.
/// </summary>
public class EkAndroidManager : MonoBehaviour
{
    public delegate void FinishDelegate();

    /// <summary>
    /// Longest side of a question photo's small copy.
    /// </summary>
    private const int MinPhotoSize = 300;

    private static EkAndroidManager instance;

    /// <summary>
    /// 1: the pick is the face (newPhotoImg); 2: it joins the question photos.
    /// </summary>
    public int type;

    /// <summary>
    /// With type 2, the pick replaces the photo at index instead of being added.
    /// </summary>
    public bool changePhoto;
    public int index;

    /// <summary>
    /// The last picked photo, and the file of the last picked photo or screenshot.
    /// </summary>
    public Texture2D newPhotoImg;
    public string filepath = string.Empty;

    /// <summary>
    /// The question photos: small copies, full size, their files, and the names they were uploaded
    /// under.
    /// </summary>
    public List<Texture2D> minPhotoList = new List<Texture2D>();
    public List<Texture2D> maxPhotoList = new List<Texture2D>();
    public List<string> pathPhotoList = new List<string>();
    public List<string> filePhotoList = new List<string>();

    private FinishDelegate mFinishDone;

    public FinishDelegate FinishDone
    {
        get { return mFinishDone; }
        set { mFinishDone = value; }
    }

    public static EkAndroidManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("EkAndroidManager").AddComponent<EkAndroidManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    /// <summary>
    /// Forgets the picks, the file and the finish handler. The lists are new ones, as a caller may
    /// have made two of them the same list.
    /// </summary>
    public void reset()
    {
        type = 0;
        changePhoto = false;
        index = 0;
        newPhotoImg = null;
        filepath = string.Empty;
        minPhotoList = new List<Texture2D>();
        maxPhotoList = new List<Texture2D>();
        pathPhotoList = new List<string>();
        filePhotoList = new List<string>();
        mFinishDone = null;
    }

    /// <summary>
    /// Opens the phone's gallery; the chosen photo comes back to photoPicked.
    /// </summary>
    public void processPhoto()
    {
        Device.Gallery.PickImage(photoPicked);
    }

    private void photoPicked(string path)
    {
        // The gallery was closed without a pick: nothing changes.
        if (string.IsNullOrEmpty(path)) return;
        LoadingJobData job = new LoadingJobData(string.Empty);
        job.PutExtra("message", "请稍等...");
        job.finishedDelegate = delegate (List<object> a, LoadingJobController b)
        {
            Texture2D photo = new Texture2D(2, 2);
            if (!photo.LoadImage(File.ReadAllBytes(path)))
            {
                SceneManager.Instance.Close();
                return;
            }
            filepath = path;
            if (type == 1)
            {
                newPhotoImg = photo;
            }
            else if (changePhoto)
            {
                minPhotoList[index] = small(photo);
                maxPhotoList[index] = photo;
                pathPhotoList[index] = path;
            }
            else
            {
                minPhotoList.Add(small(photo));
                maxPhotoList.Add(photo);
                pathPhotoList.Add(path);
            }
            if (mFinishDone != null) mFinishDone();
        };
        SceneManager.Instance.LoadingJob(job);
    }

    /// <summary>
    /// A copy at most MinPhotoSize on its longer side.
    /// </summary>
    private static Texture2D small(Texture2D photo)
    {
        float scale = Mathf.Min(1f, (float)MinPhotoSize / Mathf.Max(photo.width, photo.height));
        Texture2D copy = new Texture2D(Mathf.Max(1, (int)(photo.width * scale)), Mathf.Max(1, (int)(photo.height * scale)));
        for (int y = 0; y < copy.height; y++)
            for (int x = 0; x < copy.width; x++)
                copy.SetPixel(x, y, photo.GetPixel((int)(x / scale), (int)(y / scale)));
        copy.Apply();
        return copy;
    }

    /// <summary>
    /// Saves what the screen shows as name.png in the data folder, which filepath then names.
    /// </summary>
    public void takeScreenshot(string name)
    {
        Texture2D shot = new Texture2D(Screen.width, Screen.height);
        shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        shot.Apply();
        filepath = Application.persistentDataPath + "/" + name + ".png";
        File.WriteAllBytes(filepath, shot.EncodeToPNG());
    }
}
