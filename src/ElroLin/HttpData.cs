using System.Collections.Generic;

namespace ElroLin
{
    /// <summary>
    /// One request to the server: its URL, headers and fields, whether a wait popup shows while it
    /// runs, and the delegate that gets the finished request.
    /// </summary>
    public class HttpData
    {
        public string url;
        public Dictionary<string, string> headers = new Dictionary<string, string>();
        public Dictionary<string, string> datas = new Dictionary<string, string>();
        public bool popUp;
        public Http.FinishedDelegate finishedDelegate;

        public HttpData(string url)
        {
            this.url = url;
        }
    }
}
