using ElroLin;
using UnityEngine;

/// <summary>
/// The mark a word card gets once dropped on a target or tapped: right or wrong shown, the word
/// recorded (known when hidden), an unknown word queued for review, then the word's answer card;
/// the last new word of the lesson opens its first exam.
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
        // No new word left: the lesson is studied, and its first exam opens.
        EvroRo.ek_user_lesson userLesson = EkLessonManager.Instance.bookItemData.mUserLesson as EvroRo.ek_user_lesson;
        if (EkLessonManager.Instance.bookDataNewList.Count == 0 && userLesson.Examstatus <= 1 && userLesson.Isexam == 0)
        {
            userLesson.Isexam = 1;
            userLesson.Push = 1;
            EkInitManager.Instance.updateData_ek_user_lesson(userLesson);
        }
        answerbox.SetActive(true);
    }
}
