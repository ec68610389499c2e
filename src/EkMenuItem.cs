using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tab of the home screen's menu: its icon and its name, tinted when the tab is selected.
/// </summary>
public class EkMenuItem : MonoBehaviour
{
	public Image menuIcon;
	public Text menuText;
}
