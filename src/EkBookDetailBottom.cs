using CydeLin;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lesson detail page's bottom bar: the price (in diamonds or coins on the left), the buy mark,
/// and the download progress. isPurchase is set while the lesson must be paid for.
/// </summary>
public class EkBookDetailBottom : MonoBehaviour
{
	public GameObject bottomleft;
	public GameObject bottomright;
	public GameObject leftdiamond;
	public GameObject leftcoin;
	public GameObject buy;
	public GameObject download;
	public TMP_Text rightTmpText;
	public Text downloadStatusText;
	public Text progressText;
	public Image progressImage;
	public AssetBundleData assetBundleData;
	public bool isPurchase;
}
