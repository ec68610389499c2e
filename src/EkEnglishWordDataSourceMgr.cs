using System;
using ElroLin;
using EvroRo;
using UnityEngine;

/// <summary>
/// The word scene's hub, on the scene's root beside EkWordSceneController: the scene's parts (title
/// bar, study clock, mask, prompt windows, background, game-over view), the model on show in the
/// word panel (a word card, a game or a test) and the counts of this visit.
/// </summary>
public class EkEnglishWordDataSourceMgr : MonoBehaviour
{
    public static EkEnglishWordDataSourceMgr Get;

    public GameObject wordPanel;
    public GameObject titlebox;
    public EkTimeClock timeclock;
    public GameObject mask;
    public GameObject promptWindow;
    public GameObject promptNotice;
    public GameObject promptCoin;
    public GameObject background;
    /// <summary>
    /// The game-over view; playgameover is its prefab, a fresh copy of which replaces it for a new
    /// round.
    /// </summary>
    public GameObject gameover;
    public GameObject playgameover;
    /// <summary>
    /// The prefabs: a word's card to mark known or not, a word's answer card, the games
    /// (EkPlayModel0/2/3/4/5MainBox), a test and its answer card.
    /// </summary>
    public GameObject wordmodel;
    public GameObject answermodel;
    public GameObject playmodel0;
    public GameObject playmodel2;
    public GameObject playmodel3;
    public GameObject playmodel4;
    public GameObject playmodel5;
    public GameObject testmodel;
    public GameObject testcard;

    [NonSerialized] public GameObject currentModel;
    [NonSerialized] public GameObject currentTestCard;

    public int studyCoin;
    public int studyRight;
    public int studyWrong;
    public float startTime;
    public float endTime;
    public bool isgameover;
    public bool issucess;
    public int testType;

    void Awake()
    {
        Get = this;
    }

    /// <summary>
    /// The visit starts: the lesson's words loaded, the day's study time renewed on a new day, the
    /// counts cleared.
    /// </summary>
    public void initUserStudyInfo()
    {
        EkLessonManager.Instance.processEnglishWord();
        ek_user_lesson_skill skill = EkLessonManager.Instance.bookItemData.mUserLessonSkill as ek_user_lesson_skill;
        long date;
        if (skill != null && !(long.TryParse(skill.Studydaydate, out date) && new DateTime(date).Date == DateTime.Now.Date))
        {
            skill.Studydaytime = skill.Alldaytime;
        }
        EkLessonManager.Instance.isStudyTimeOver = false;
        studyCoin = 0;
        studyRight = 0;
        studyWrong = 0;
        isgameover = false;
        issucess = false;
        startTime = Time.realtimeSinceStartup;
        endTime = startTime;
    }

    /// <summary>
    /// Shows a word: a new word, or one to learn again, on a card to mark known or not; an old one on
    /// its answer card, as one more review since the last new word.
    /// </summary>
    public void showModel(BookData bookdata)
    {
        EkLessonManager lesson = EkLessonManager.Instance;
        lesson.currentBookData = bookdata;
        if (bookdata.mNewOrOld == 1)
        {
            lesson.bookDataNewList.Remove(bookdata);
            lesson.bookDataOldList.Remove(bookdata);
            show(wordmodel);
        }
        else
        {
            lesson.bookDataOldList.Remove(bookdata);
            lesson.bookDataOldList.Add(bookdata);
            lesson.newcount++;
            show(answermodel);
        }
    }

    /// <summary>
    /// The word cards without the study clock.
    /// </summary>
    public void showCardModel()
    {
        titlebox.GetComponent<EkWordTitleBox>().timebox.SetActive(false);
        showModel(EkLessonManager.Instance.currentBookData);
    }

    /// <summary>
    /// Starts the game of subskilltype on the lesson's words, from the given word on.
    /// </summary>
    public void showPlayModel(BookData bookdata)
    {
        EkLessonManager.Instance.processPlayData(bookdata);
        gameover.SetActive(false);
        switch (EkLessonManager.Instance.subskilltype)
        {
            case 4: show(playmodel2); break;
            case 5: show(playmodel3); break;
            case 7: show(playmodel4); break;
            case 10:
            case 11:
            case 12: show(playmodel5); break;
            default: show(playmodel0); break;
        }
    }

    public void showTestModel()
    {
        show(testmodel);
        currentTestCard = Instantiate(testcard);
        currentTestCard.transform.SetParent(wordPanel.transform, false);
        currentTestCard.SetActive(true);
    }

    /// <summary>
    /// Takes away the game whose round is over.
    /// </summary>
    public void hiddenModel()
    {
        Destroy(currentModel);
        currentModel = null;
    }

    public void processStudyFinish()
    {
        processFinish();
    }

    public void processPlayFinish()
    {
        processFinish();
    }

    public void processCardFinish()
    {
        processFinish();
    }

    public void processTestFinish()
    {
        processFinish();
    }

    /// <summary>
    /// Leaving the scene ends the visit: its time is added to the skill's study time, to be pushed.
    /// </summary>
    private void processFinish()
    {
        GetComponent<EkWordSceneController>().RefreshFinishDone = delegate ()
        {
            endTime = Time.realtimeSinceStartup;
            ek_user_lesson_skill skill = EkLessonManager.Instance.bookItemData.mUserLessonSkill as ek_user_lesson_skill;
            if (skill == null) return;
            float studytime;
            float.TryParse(skill.Studytime, out studytime);
            skill.Studytime = ((int)(studytime + endTime - startTime)).ToString();
            skill.Push = 1;
            EkInitManager.Instance.updateData_ek_user_lesson_skill(skill);
        };
    }

    /// <summary>
    /// A copy of the prefab in the word panel, in place of the model on show.
    /// </summary>
    private void show(GameObject prefab)
    {
        if (currentModel != null) Destroy(currentModel);
        currentModel = Instantiate(prefab);
        currentModel.transform.SetParent(wordPanel.transform, false);
        currentModel.SetActive(true);
    }
}
