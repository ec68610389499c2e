/*
 * Shows queued text messages one at a time as a ticker that slides right to left. When idle,
 * Update starts resetScroll, which moves one string from EkInitManager's mScrollList into a new
 * itembox copy through addScrollContent. Half a second later it makes the head of scrollList the
 * scrolling item. Update then slides that item each frame and destroys it once it is past the left
 * side, and the cycle repeats while either list holds anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 滚动字幕显示组件.
/// </summary>
public class EkHomeScrollText : MonoBehaviour
{

    /// <summary>
    /// Template cloned for each message; its first child must carry a Text component.
    /// </summary>
    public GameObject itembox;

    // 是否正在滚动
    public bool isScroll = false;

    // 是否正在等待滚动
    public bool isWait = false;

    // 当前正在滚动的消息
    public GameObject scrollObject;

    // 滚动消息列表
    public List<GameObject> scrollList = new List<GameObject>();


    //滚动速度
    public float m_MoveSpeed = 60;

    private void Start()
    {

    }

    private void OnDisable()
    {
        // A deactivated object's coroutines stop, so a resetScroll cut short starts again on enable.
        isWait = false;
    }

    private void Update()
    {
        if (isScroll)
        {
            // Speed is in units per second, so the distance covered does not depend on frame rate.
            scrollObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(scrollObject.GetComponent<RectTransform>().anchoredPosition.x - m_MoveSpeed * Time.deltaTime, scrollObject.GetComponent<RectTransform>().anchoredPosition.y);
            // Removal point sits 680 units beyond the item's own width, e.g. a 200-wide item
            // starting at x = 120 is removed below -880, about 16.7 s at speed 60.
            if (scrollObject.GetComponent<RectTransform>().anchoredPosition.x < -(scrollObject.GetComponent<RectTransform>().rect.width + 600 + 80))
            {
                // scrollObject was taken from scrollList[0], so index 0 is the item just finished.
                scrollList.RemoveAt(0);
                Destroy(scrollObject);
                // Destroy only takes effect at the end of the frame, so the object can still be
                // detached here.
                scrollObject.transform.parent = null;
                isScroll = false;
            }
        }
        else
        {
            // One resetScroll at a time; it also starts a built message still waiting in scrollList.
            if (!isWait && (EkInitManager.Instance.mScrollList.Count > 0 || scrollList.Count > 0))
            {
                StartCoroutine(resetScroll());
            }
        }
    }

    // 新增滚动消息
    public void addScrollContent(string content)
    {
        GameObject scroll = Instantiate(itembox);
        // 设置父类
        scroll.transform.SetParent(this.gameObject.transform, false);
        RectTransform rect = scroll.GetComponent<RectTransform>();
        Vector2 deltaV = rect.sizeDelta;
        Vector2 anchoredV = rect.anchoredPosition;

        Text text = scroll.transform.GetChild(0).gameObject.GetComponent<Text>();
        text.text = content;

        // Width follows the rendered text plus 10, e.g. preferred width 190 gives 200.
        deltaV.x = text.preferredWidth + 10;
        rect.sizeDelta = deltaV;

        // Starts the item to the right of its anchor by half its width plus 20, e.g. 200 wide
        // gives x = 120.
        anchoredV.x = deltaV.x / 2 + 20;
        rect.anchoredPosition = anchoredV;

        scrollList.Add(scroll);
    }

    IEnumerator resetScroll()
    {
        // isWait blocks Update from starting another resetScroll during the half-second wait.
        isWait = true;
        scrollObject = null;

        if (EkInitManager.Instance.mScrollList.Count > 0)
        {
            string content = EkInitManager.Instance.mScrollList[0];

            addScrollContent(content);

            EkInitManager.Instance.mScrollList.RemoveAt(0);
        }

        yield return new WaitForSeconds(0.5f);
        isWait = false;

        if (scrollList.Count > 0)
        {
            scrollObject = scrollList[0];
            isScroll = true;
        }
    }

    

}
