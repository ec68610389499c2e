using System.Collections;
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace ElroLin
{
    /// <summary>
    /// Saves bytes as a file under persistentDataPath and, when asked, unpacks it there as a zip. The
    /// stages are reported from the next frame on: to aEvent of the returned saver, and to the static
    /// events for anyone listening.
    /// </summary>
    public class EkFileSaveAndZip : MonoBehaviour
    {
        public delegate void StatusDelegate(FileSaveZipStatus status);
        public delegate void FileDelegate(string path, string filename);
        public delegate void ProgressDelegate(float progress, string filename);

        public static event FileDelegate OnFileSaved;
        public static event ProgressDelegate OnFileDecopressContinue;
        public static event FileDelegate OnFileDecopressComplete;

        public StatusDelegate aEvent;
        public float SaveProgress;
        public float Progress;
        public string SProgress = "0%";

        /// <summary>
        /// Writes the bytes to persistentDataPath/folder/filename, then unpacks that file into the same
        /// folder when decompress is set.
        /// </summary>
        public static EkFileSaveAndZip SaveFile(byte[] bytes, string filename, string folder, bool decompress)
        {
            EkFileSaveAndZip saver = new GameObject("EkFileSaveAndZip").AddComponent<EkFileSaveAndZip>();
            DontDestroyOnLoad(saver.gameObject);
            saver.StartCoroutine(saver.save(bytes, filename, folder, decompress));
            return saver;
        }

        private IEnumerator save(byte[] bytes, string filename, string folder, bool decompress)
        {
            // Callers set aEvent after SaveFile returns, so the work starts on the next frame.
            yield return null;
            string dir = Path.Combine(Application.persistentDataPath, folder);
            string path = Path.Combine(dir, filename);
            report(FileSaveZipStatus.SaveStart);
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(path, bytes);
            SaveProgress = 1f;
            report(FileSaveZipStatus.Save);
            report(FileSaveZipStatus.SaveOver);
            if (OnFileSaved != null) OnFileSaved(path, filename);
            if (decompress)
            {
                report(FileSaveZipStatus.DecompressStart);
                bool unpacked = Unzip(path, dir, (float progress, string name) =>
                {
                    Progress = progress;
                    SProgress = Mathf.RoundToInt(progress * 100) + "%";
                    report(FileSaveZipStatus.Decompress);
                    if (OnFileDecopressContinue != null) OnFileDecopressContinue(progress, name);
                });
                if (unpacked && OnFileDecopressComplete != null) OnFileDecopressComplete(dir, filename);
                report(unpacked ? FileSaveZipStatus.DecompressOver : FileSaveZipStatus.DecompressError);
            }
            Destroy(gameObject);
        }

        private void report(FileSaveZipStatus status)
        {
            if (aEvent != null) aEvent(status);
        }

        /// <summary>
        /// Unpacks the zip file into the folder, replacing files of the same names; false when the file
        /// is not a zip.
        /// </summary>
        public static bool Unzip(string zip, string folder, ProgressDelegate progress)
        {
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(zip))
                {
                    int count = archive.Entries.Count;
                    for (int i = 0; i < count; i++)
                    {
                        ZipArchiveEntry entry = archive.Entries[i];
                        string target = Path.Combine(folder, entry.FullName);
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        if (entry.Name.Length > 0) entry.ExtractToFile(target, true);
                        if (progress != null) progress((i + 1f) / count, Path.GetFileName(zip));
                    }
                }
                return true;
            }
            catch (InvalidDataException)
            {
                return false;
            }
        }
    }
}
