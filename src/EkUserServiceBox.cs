/*
 * Shows a user-service panel and, when its move-in animation finishes, opens a UniWebView on url
 * below a top margin. Moving out runs FinishDone, hides the web view and drops the reference, so
 * the next show creates a fresh view.
 */
using UnityEngine;
using ElroLin;
using System.Collections;

public class EkUserServiceBox : MonoBehaviour {
	
	public delegate void FinishDelegate();
	
	[SerializeField]
	private GameObject userserviceBox;
	
	private UniWebView _webView;
	
	public string url = "http://www.userterms.example/userservices.html";
	
	private FinishDelegate mFinishDone;
	
	public FinishDelegate FinishDone{
		get {
			return mFinishDone;
		}
		set {
			mFinishDone = value;
		}
	}
	
	// Use this for initialization
	void Start () {
		Debug.Log("EkSetAboutBox Start");
		userserviceBox.SetActive(true);
	}
	//显示
	public void showUserServiceBox(){
		Debug.Log("showRootCategoryBox");
		StartCoroutine(MoveIn(userserviceBox,0f));
	}
	//隐藏
	public void hiddenUserServiceBox(){
		StartCoroutine(MoveOut(userserviceBox));
	}
	private IEnumerator MoveIn(GameObject box,float time) {
		yield return new WaitForSeconds(time);
		GEAnim anim = box.GetComponent<GEAnim>();
		anim.Reset();			
		// AnimDone is assigned with =, so this replaces the handler MoveOut set, and the reverse.
		anim.AnimDone=()=>{		
			showUserService();		
		};
		anim.MoveIn(eGUIMove.SelfAndChildren);
	}

	private IEnumerator MoveOut(GameObject box) {
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();		
		anim.AnimDone=()=>{	
			if(FinishDone != null){
				FinishDone();
			}		
			if(_webView != null){
				_webView.Hide(false, UniWebViewTransitionEdge.None);
			}
			_webView = null;
		};
		anim.MoveOut(eGUIMove.SelfAndChildren);
	}
	
	public void showUserService(){
		// Only one view exists at a time; OnShouldClose clears the reference so a later call can
		// create another.
		if (_webView != null) {
            return;
        }        
        _webView = CreateWebView();
        _webView.OnShouldClose += (webView) => {
            _webView = null;
            return true;
        };
        _webView.Load(url);
        _webView.Show();
	}
	
	UniWebView CreateWebView() {
        GameObject webViewGameObject = GameObject.Find("WebView");
        if (webViewGameObject == null) {
            webViewGameObject = new GameObject("WebView");
        }
        
        // Adds a new UniWebView component on each call, reusing an existing WebView GameObject
        // when one is found.
        var webView = webViewGameObject.AddComponent<UniWebView>();
        
        // The top gap is 160 px scaled to a 1080-wide screen, so a 720-wide screen gives about
        // 106.7 px; the view fills the remaining height.
        float topDis = 160f*Screen.width/1080f;
        webView.Frame = new Rect(0f, topDis, Screen.width, Screen.height-topDis);
        return webView;
    }
}
