/*
 * Ends the game when an object falls onto the floor: a trigger collider tagged removeitem sets the
 * shared data manager's game-over flag and switches the screen to the game-over view. The other
 * trigger and collision callbacks only write log lines, and the stay trigger logs only when
 * LOG_LOCK is set.
 */
using UnityEngine;

public class EkPlayFloor : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("OnTriggerEnter2D");
        // Colliders with any other tag enter without effect beyond the log line above.
        if (other.gameObject.CompareTag("removeitem"))
        {
            // The flag lives on the shared manager instance, so any other code reading
            // Get.isgameover sees the ended game.
            EkEnglishWordDataSourceMgr.Get.isgameover = true;
            gameoverGameTime();
            showGameOver();
            Debug.Log("floor OnCollisionEnter2D GameOverScene");
        }

    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (EkInitManager.LOG_LOCK)
        {
            Debug.Log("OnTriggerStay2D");
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        Debug.Log("OnTriggerExit2D");
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        Debug.Log("OnCollisionEnter2D");
    }

    private void OnCollisionStay2D(Collision2D coll)
    {
        Debug.Log("OnCollisionEnter2D");
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        Debug.Log("OnCollisionEnter2D");
    }

    public void showGameOver()
    {
        GameObject _background = EkEnglishWordDataSourceMgr.Get.background;
        EkBackground scrip = _background.GetComponent<EkBackground>();
        scrip.circle.SetActive(true);
        _background.SetActive(true);

        GameObject titlebox = EkEnglishWordDataSourceMgr.Get.titlebox;
        EkWordTitleBox titleboxscrip = titlebox.GetComponent<EkWordTitleBox>();
        titleboxscrip.coinbar.SetActive(true);

        GameObject gameoverobj = EkEnglishWordDataSourceMgr.Get.gameover;
        EkPlayModelGameOver gameOverModel = gameoverobj.GetComponent<EkPlayModelGameOver>();

        EkEnglishWordDataSourceMgr.Get.issucess = false;
        // When no model is current, only the game-over object is shown and the hide step is
        // skipped.
        if (EkEnglishWordDataSourceMgr.Get.currentModel != null)
        {
            EkEnglishWordDataSourceMgr.Get.currentModel.SetActive(false);
        }
        EkEnglishWordDataSourceMgr.Get.gameover.SetActive(true);

        EkEnglishWordDataSourceMgr.Get.hiddenModel();
    }

    public void gameoverGameTime()
    {
        float playtime = Time.realtimeSinceStartup;
    }
}
