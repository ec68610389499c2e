using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking;

namespace ElroLin
{
    public class Http
    {
        /// <summary>
        /// Gets the finished request, or null when it timed out.
        /// </summary>
        public delegate void FinishedDelegate(UnityWebRequest www);

        /// <summary>
        /// The parts joined with "/", then "." + the extension and "?" + the query when given.
        /// </summary>
        public static string CreateURL(List<string> parts, string ext = null, Dictionary<string, string> query = null)
        {
            string url = string.Join("/", parts.Select(p => p.Trim('/')));
            if (!string.IsNullOrEmpty(ext)) url += "." + ext;
            if (query != null && query.Count > 0)
            {
                url += "?" + string.Join("&", query.Select(q => UnityWebRequest.EscapeURL(q.Key) + "=" + UnityWebRequest.EscapeURL(q.Value)));
            }
            return url;
        }
    }
}
