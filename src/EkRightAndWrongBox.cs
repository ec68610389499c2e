using ElroLin;
using UnityEngine;

/// <summary>
/// The mark a word card gets once dropped on a target or tapped: right or wrong shown, the word
/// recorded (known when hidden), an unknown word queued for review, then the word's answer card.
/// </summary>
public class EkRightAndWrongBox : MonoBehaviour
{
    public bool isRight;
    public GameObject right;
    public GameObject wrong;
    public GameObject answerbox;

    void Start()
    {
        right.SetActive(isRight);
        wrong.SetActive(!isRight);
        BookData book = EkLessonManager.Instance.currentBookData;
        EkLessonManager.Instance.updateLessonRecords(book, book.mYincang == 1, book.mWord);
        if (book.mYincang != 1 && !EkLessonManager.Instance.bookDataOldList.Contains(book))
        {
            EkLessonManager.Instance.bookDataOldList.Add(book);
        }
        answerbox.SetActive(true);
    }
}
