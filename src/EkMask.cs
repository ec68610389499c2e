using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The home screen's shield and the prompt windows that slide in above it: the update prompt, the
/// missions and bag lists, the coin prompt and the lucky wheel. A prompt is shown with the shield's
/// Image enabled.
/// </summary>
public class EkMask : MonoBehaviour
{
	public GameObject mask;
	public GameObject promptWindow;
	public GameObject promptMission;
	public GameObject promptBag;
	public GameObject promptCoin;
	public EkHomeWheel promptWheel;

	public void coinButtonClick()
	{
		EkLessonManager.Instance.playAudio("mainclick");
		showPrompt(promptCoin);
	}

	/// <summary>
	/// The wheel is set up again on each opening, so a free spin that came due since shows as free.
	/// </summary>
	public void wheelButtonClick()
	{
		EkLessonManager.Instance.playAudio("mainclick");
		promptWheel.resetShow(true);
		showPrompt(promptWheel.gameObject);
	}

	/// <summary>
	/// Shows the update prompt again.
	/// </summary>
	public void windowButtonClick()
	{
		showPrompt(promptWindow);
	}

	void showPrompt(GameObject prompt)
	{
		Image maskImage = mask.GetComponent<Image>();
		maskImage.enabled = true;
		GAui gaui = prompt.GetComponent<GAui>();
		gaui.Reset();
		gaui.MoveIn();
	}
}
