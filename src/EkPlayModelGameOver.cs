using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The view that ends a game's round: won or lost, and the coins, right and wrong answers of the
/// visit.
/// </summary>
public class EkPlayModelGameOver : MonoBehaviour
{
    public Text resultText;

    void Start()
    {
        EkEnglishWordDataSourceMgr mgr = EkEnglishWordDataSourceMgr.Get;
        resultText.text = (mgr.issucess ? "挑战成功" : "挑战失败") + "\n金币 +" + mgr.studyCoin + "  正确 " + mgr.studyRight + "  错误 " + mgr.studyWrong;
    }
}
