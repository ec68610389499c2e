// Stand-in for the UniWebView asset: a web view over the app. Nothing is drawn or fetched; it records the
// page it was asked to load, its frame, and whether it is shown.
using UnityEngine;

public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }

public class UniWebView : MonoBehaviour
{
    public delegate bool ShouldCloseDelegate(UniWebView webView);
    /// <summary>Asked when the user closes the view; true lets it close.</summary>
    public event ShouldCloseDelegate OnShouldClose;

    public Rect Frame { get; set; }
    /// <summary>Stand-in only: the page last loaded.</summary>
    public string Url { get; private set; }
    /// <summary>Stand-in only: true between Show and Hide.</summary>
    public bool Shown { get; private set; }

    public void Load(string url) { Url = url; }
    public bool Show(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f) { Shown = true; return true; }
    public bool Hide(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f) { Shown = false; return true; }
}
