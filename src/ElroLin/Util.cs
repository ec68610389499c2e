using System.Collections.Generic;

namespace ElroLin
{
    public class Util
    {
        /// <summary>
        /// The first object of type T in a scene's data list, or default(T).
        /// </summary>
        public static T GetListObject<T>(List<object> list)
        {
            if (list == null) return default(T);
            foreach (object obj in list)
            {
                if (obj is T) return (T)obj;
            }
            return default(T);
        }
    }
}
