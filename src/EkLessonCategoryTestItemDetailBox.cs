/*
 * Holds the settings for a practice test: a scope dropdown, a time-limit slider and a show-answers
 * slider. While the object is enabled, each control's change event runs its handler. The handler
 * stores the choice in currentScope, limitTime or showanswer and swaps the slider's two background
 * objects. EkLessonCategoryTestMenuBox fills the dropdown, restores saved choices and reads these
 * fields when a test starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class EkLessonCategoryTestItemDetailBox : MonoBehaviour
{
	public GameObject topbox1;
	public GameObject topbox2;
	public GameObject border;
	public GameObject scopebox;
	public GameObject scorebox;
	public GameObject timebox;
	public GameObject answerbox;
	public GameObject prevbox1;
	public GameObject prevbox2;
	public GameObject exambox1;
	public GameObject exambox2;
	public GameObject promptbox;

	public Dropdown scopeboxDropdown;
	public Text prevbox1ContentText;
	public Text prevbox2ContentText;
	public Text promptText;
	public Text scoreText;

	public Slider timebar;
	public Text timebarText;

	public Slider showanswerbar;

	private Sprite timeSprite1;
	private Sprite timeSprite2;

	private Sprite showanswerSprite1;
	private Sprite showanswerSprite2;


	
	
	public ElroLin.ItemData currentScope;

	public int istime =0;
	public int isshowanswer =0;

	public bool showanswer;
	public bool limitTime;

	void OnEnable ()
	{
		scopeboxDropdown.onValueChanged.AddListener (delegate(int a) {
			OnValueChangedDropdown();
		});

		timebar.onValueChanged.AddListener (delegate(float a) {
			timeBarOnValueChanged ();
		});
		showanswerbar.onValueChanged.AddListener (delegate(float a) {
			showanswerBarOnValueChanged ();
		});
	}
		
	/// <summary>
	/// Detaching here stops a disable/enable cycle from adding a second copy of each handler.
	/// </summary>
	void OnDisable ()
	{
		timebar.onValueChanged.RemoveAllListeners ();
		showanswerbar.onValueChanged.RemoveAllListeners ();

		scopeboxDropdown.onValueChanged.RemoveAllListeners ();
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("EkFriendGroupBox Start");

		// The guard keeps an empty scope list from throwing when it is indexed by the dropdown
		// value.
		if (EkLessonManager.Instance.scopeList.Count > 0) {
			currentScope = EkLessonManager.Instance.scopeList[scopeboxDropdown.value];
			Debug.Log("dropdownValueChange "+scopeboxDropdown.value+"=="+currentScope.mName);
		}
	}

	public void OnValueChangedDropdown(){
		// Options and scopeList are indexed with the same value, so the options must have been
		// built from scopeList in the same order, as resetDetailBox does.
		Dropdown.OptionData opt = scopeboxDropdown.options [scopeboxDropdown.value];
		currentScope = EkLessonManager.Instance.scopeList[scopeboxDropdown.value];

		Debug.Log("dropdownValueChange "+scopeboxDropdown.value+"="+opt.text+"=="+currentScope.mName);
	}
	
	/// <summary>
	/// Both backgrounds are hidden first so that only one is active afterwards. A value of 0 turns
	/// the limit off and shows bg1. Any other value turns it on and shows bg2.
	/// </summary>
	public void timeBarOnValueChanged(){
		EkFriendGroupBarBox bar = timebar.gameObject.GetComponent<EkFriendGroupBarBox>();
		bar.bg1.SetActive(false);
		bar.bg2.SetActive(false);

		if (timebar.value==0) {
			limitTime = false;
			bar.bg1.SetActive(true);
		}else{
			limitTime = true;
			bar.bg2.SetActive(true);
		}

		Debug.Log("blackOnValueChanged:"+EkLessonManager.Instance.limitTime);
	}
	
	/// <summary>
	/// Uses the same pattern for showing answers. The result reaches EkLessonManager.showAnswer
	/// only when onTestButtonClick copies it.
	/// </summary>
	public void showanswerBarOnValueChanged(){
		EkFriendGroupBarBox bar = showanswerbar.gameObject.GetComponent<EkFriendGroupBarBox>();

		bar.bg1.SetActive(false);
		bar.bg2.SetActive(false);
		
		if (showanswerbar.value==0) {
			showanswer = false;
			bar.bg1.SetActive(true);
		}else{
			showanswer = true;
			bar.bg2.SetActive(true);
		}

		Debug.Log("blackOnValueChanged:"+EkLessonManager.Instance.showAnswer);
	}
	

}
