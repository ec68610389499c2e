// Stand-in for the phone's photo gallery, the native part of the app's Android plug-in. No phone runs
// here: the photo "picked" is the image file that the setting EK_PICK_PHOTO names (a path); when it is
// unset or names no file, the gallery closes without a pick.
using System;
using System.IO;

namespace Device
{
    public static class Gallery
    {
        /// <summary>Opens the gallery; picked gets the chosen file's path, or null when none was chosen.</summary>
        public static void PickImage(Action<string> picked)
        {
            string path = Environment.GetEnvironmentVariable("EK_PICK_PHOTO");
            picked(!string.IsNullOrEmpty(path) && File.Exists(path) ? path : null);
        }
    }
}
