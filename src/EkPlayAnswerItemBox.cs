/*
 * Keeps references to the answer panel's images, texts, word box and sentence objects. Awake
 * records the first box's starting world position, and Start shows the first top area and the word
 * box and stores the box and word box as the first and second objects.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class EkPlayAnswerItemBox : MonoBehaviour
{
    public GameObject top1;
    public GameObject top2;
    public GameObject top3;
    public GameObject top1box;
    public GameObject top2box;
    public Image top1Image;
    public Text top2Text;
    public GameObject wordbox;
    public Text wordText;
    public GameObject sentence1;
    public GameObject sentence2;
    public Text sentence1Text;
    public Text sentence2Text;
    private int count;
    private float timeLeft2 = 0.5f;
    private float timeLeft = 1.0f;
    private float currentScale = 1.0f;
    private float time;
    private float time2;
    private float time3;
    private GameObject firstObject;
    private GameObject secondObject;
    private Vector3 originPos;

    private void Awake()
    {
        // Recorded in Awake, which Unity runs before Start, so the position is captured before
        // Start changes anything.
        originPos = top1box.transform.position;
        Debug.Log("pos1:" + originPos.x + "=" + originPos.y);
    }

    private void Start()
    {
        top1.SetActive(true);
        wordbox.SetActive(true);
        firstObject = top1box;
        secondObject = wordbox;
    }

    private void Update()
    {
    }
}
