using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The lesson being studied, its word queues and the study state, and the app's sounds.
/// </summary>
public class EkLessonManager : MonoBehaviour
{
    private static EkLessonManager instance;
    private AudioSource audioSource;

    public List<ek_users> usersLeaderboarList = new List<ek_users>();
    public List<ek_user_activity> userActivityLeaderboardList = new List<ek_user_activity>();

    /// <summary>
    /// The lesson studied: mLesson (ek_system_lesson), mUserLesson, mUserLessonSkill.
    /// </summary>
    public ItemData bookItemData;
    /// <summary>
    /// The word on show.
    /// </summary>
    public BookData currentBookData;
    /// <summary>
    /// The words still to come (study: not met yet) and the words met (study: to review).
    /// </summary>
    public List<BookData> bookDataNewList = new List<BookData>();
    public List<BookData> bookDataOldList = new List<BookData>();
    /// <summary>
    /// Every word of the lesson: the pool the games deal their rounds and choices from.
    /// </summary>
    public List<BookData> learnWordList = new List<BookData>();
    /// <summary>
    /// The word scene's mode ("study", "play", "card", "test"), the game (EkLessonExtraConstant.SUB_SKILL_1004)
    /// and its difficulty (1 to 3).
    /// </summary>
    public string skilltype = string.Empty;
    public int subskilltype = 1;
    public int subskilldifficultytype = 1;
    /// <summary>
    /// "word|mean" to "right|wrong" counts of this play.
    /// </summary>
    public Dictionary<string, string> playRightOrWrongDictionary = new Dictionary<string, string>();
    /// <summary>
    /// The falling tiles' rows in order, and each row's width.
    /// </summary>
    public Dictionary<int, List<BookData>> removeDictionary = new Dictionary<int, List<BookData>>();
    public Dictionary<int, float> widthDictionary = new Dictionary<int, float>();
    /// <summary>
    /// Words reviewed since the last new word; a new word comes when it reaches randomcount.
    /// </summary>
    public int newcount;
    public int randomcount = 2;
    public bool isStudyTimeOver;

    public static EkLessonManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("EkLessonManager").AddComponent<EkLessonManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Plays one of the app's sounds by name.
    /// </summary>
    public void playAudio(string name)
    {
        audioSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
    }

    /// <summary>
    /// Plays a word's sound loaded from the lesson's bundle.
    /// </summary>
    public void playMP3(object clip)
    {
        audioSource.PlayOneShot(clip as AudioClip);
    }

    /// <summary>
    /// Plays a word's sound from the server's folder.
    /// </summary>
    public void playMP3FromWeb(string name, string folder)
    {
        StartCoroutine(downloadMP3(EkInitManager.Instance.BaseServerDataUrl + "/" + folder + "/" + name));
    }

    private IEnumerator downloadMP3(string url)
    {
        UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip(url, AudioType.MPEG);
        yield return www.SendWebRequest();
        if (!www.isError) playMP3(DownloadHandlerAudioClip.GetContent(www));
    }

    /// <summary>
    /// A word's text from the dictionary as shown: its HTML entities decoded.
    /// </summary>
    public string filterEnglishWord(string word)
    {
        return WebUtility.HtmlDecode(word ?? string.Empty);
    }

    /// <summary>
    /// Loads the words of the lesson in bookItemData (none set: the lesson the user added last) from
    /// the lesson's database. A word the user has no record of is new; the others are old, to review
    /// first.
    /// </summary>
    public void processEnglishWord()
    {
        int userid = int.Parse(Register.GetString("userid", "0"));
        if (bookItemData == null)
        {
            ek_user_lesson[] lessons = EkInitManager.Instance.UserQuery.SELECT<ek_user_lesson>("userid", userid);
            bookItemData = studyItemData(lessons[lessons.Length - 1]);
        }
        ek_system_lesson lesson = bookItemData.mLesson as ek_system_lesson;
        Query query = new Query(lesson.Sqlite1, string.Empty);
        ek_book_word[] words = query.SELECT<ek_book_word>("ORDER BY id") ?? new ek_book_word[0];
        query.CloseDB();
        ek_user_words[] records = Array.FindAll(EkInitManager.Instance.UserQuery.SELECT<ek_user_words>("userid", userid) ?? new ek_user_words[0],
            r => r.Lessonid == lesson.Lessonid.ToString());
        learnWordList.Clear();
        bookDataNewList.Clear();
        bookDataOldList.Clear();
        foreach (ek_book_word word in words)
        {
            BookData book = new BookData();
            book.mCurrentData = word;
            book.mWordId = word.Wordid;
            book.mWord = filterEnglishWord(word.Word);
            book.mMean = filterEnglishWord(word.Mean);
            book.mSelectMean = book.mMean;
            book.mWordCount = EkLessonExtraConstant.getStringLength(book.mWord);
            book.mMeanCount = EkLessonExtraConstant.getStringLength(book.mMean);
            book.mPhotoName = word.Photo;
            book.mMP3Name = word.Mp3;
            book.mNewOrOld = Array.Exists(records, r => r.Subjectid == word.Wordid) ? 0 : 1;
            learnWordList.Add(book);
            (book.mNewOrOld == 1 ? bookDataNewList : bookDataOldList).Add(book);
        }
        currentBookData = bookDataOldList.Count > 0 ? bookDataOldList[0] : bookDataNewList.Count > 0 ? bookDataNewList[0] : null;
        newcount = 0;
    }

    /// <summary>
    /// A lesson of the user's as its study needs it: the lesson, the user's row and the user's first
    /// skill of it.
    /// </summary>
    public ItemData studyItemData(ek_user_lesson userLesson)
    {
        ek_user_lesson_skill[] skills = EkInitManager.Instance.UserQuery.SELECT<ek_user_lesson_skill>("userid", userid());
        ItemData item = new ItemData();
        item.mUserLesson = userLesson;
        item.mLesson = EkInitManager.Instance.SystemQuery.SELECT<ek_system_lesson>("lessonid", userLesson.Lessonid)[0];
        item.mUserLessonSkill = Array.Find(skills ?? new ek_user_lesson_skill[0], s => s.Lessonid == userLesson.Lessonid);
        return item;
    }

    /// <summary>
    /// The queue of a game, from the first word on: every word of the lesson in random order; for
    /// the falling tiles (5) and the bucket (7) each word and its meaning as two tiles (mRemoveOrder
    /// "0" and "1"), the falling ones in rows up to the screen's width; for the choice games each
    /// word's choices.
    /// </summary>
    public void processPlayData(BookData first)
    {
        List<BookData> words = JsonUtil.RandomSortList(learnWordList);
        words.Remove(first);
        words.Insert(0, first);
        bookDataOldList.Clear();
        currentBookData = first;
        if (subskilltype == 5 || subskilltype == 7)
        {
            List<BookData> tiles = new List<BookData>();
            foreach (BookData word in words)
            {
                word.mRemoveOrder = "0";
                BookData mean = copyBookData(word);
                mean.mRemoveOrder = "1";
                tiles.Add(word);
                tiles.Add(mean);
            }
            words = JsonUtil.RandomSortList(tiles);
        }
        removeDictionary.Clear();
        widthDictionary.Clear();
        if (subskilltype == 5)
        {
            int row = 0;
            foreach (BookData tile in words)
            {
                float width = (tile.mRemoveOrder == "0" ? tile.mWordCount : tile.mMeanCount) * 40f + 20f;
                if (removeDictionary.ContainsKey(row) && widthDictionary[row] + width > 1080) row++;
                if (!removeDictionary.ContainsKey(row))
                {
                    removeDictionary[row] = new List<BookData>();
                    widthDictionary[row] = 0;
                }
                removeDictionary[row].Add(tile);
                widthDictionary[row] += width;
            }
        }
        else if (subskilltype != 7)
        {
            foreach (BookData word in words) processSelectData(word);
        }
        bookDataNewList = words;
    }

    /// <summary>
    /// Deals new choices to the word that plays after the current one.
    /// </summary>
    public void processPlayNext()
    {
        int index = bookDataNewList.IndexOf(currentBookData) + 1;
        if (index > 0 && index < bookDataNewList.Count) processSelectData(bookDataNewList[index]);
    }

    /// <summary>
    /// A word's choices: the word and other words of the lesson, as many as the difficulty's choice
    /// boxes hold (4, 6 or 8).
    /// </summary>
    private void processSelectData(BookData book)
    {
        List<BookData> others = JsonUtil.RandomSortList(learnWordList.FindAll(b => b.mWordId != book.mWordId));
        List<BookData> select = others.GetRange(0, Math.Min(others.Count, (subskilldifficultytype + 1) * 2 - 1));
        select.Add(book);
        book.mSelectData = select;
    }

    public BookData copyBookData(BookData book)
    {
        BookData copy = new BookData();
        foreach (FieldInfo f in typeof(BookData).GetFields()) f.SetValue(copy, f.GetValue(book));
        return copy;
    }

    /// <summary>
    /// Records an answer on a word: its ek_user_words row (right and wrong counts, the last wrong
    /// answer) and the lesson skill's counts, both to be pushed.
    /// </summary>
    public void updateLessonRecords(BookData book, bool right, string answer)
    {
        int userid = int.Parse(Register.GetString("userid", "0"));
        string lessonid = (bookItemData.mLesson as ek_system_lesson).Lessonid.ToString();
        ek_user_words row = Array.Find(EkInitManager.Instance.UserQuery.SELECT<ek_user_words>("userid", userid) ?? new ek_user_words[0],
            r => r.Lessonid == lessonid && r.Subjectid == book.mWordId);
        if (row == null)
        {
            row = new ek_user_words();
            row.Userid = userid;
            row.Lessonid = lessonid;
            row.Subjectid = book.mWordId;
            row.Title = book.mWord;
            row.Rightanswer = book.mWord;
            EkInitManager.Instance.UserQuery.INSERT(row);
        }
        if (right) row.Right++;
        else
        {
            row.Wrong++;
            row.Wronganswer = answer;
        }
        row.Gametype = skilltype == "play" ? subskilltype : 0;
        row.Clientdate = DateTime.Now.Ticks.ToString();
        row.Push = 1;
        EkInitManager.Instance.UserQuery.UPDATE(row, "id", row.Id);
        ek_user_lesson_skill skill = bookItemData.mUserLessonSkill as ek_user_lesson_skill;
        if (skill == null) return;
        skill.Studycount++;
        if (right) skill.Rightcount++;
        else skill.Wrongcount++;
        skill.Lastdate = row.Clientdate;
        skill.Push = 1;
        EkInitManager.Instance.updateData_ek_user_lesson_skill(skill);
    }

    /// <summary>
    /// The test menu's choices of what to test: mTestScopeType 0 none chosen yet, 1 a practice on
    /// all the words or on a unit (mLessonCategory), 2 the exam on all the words.
    /// </summary>
    public List<ItemData> scopeList = new List<ItemData>();
    /// <summary>
    /// The newest attempt of the test on the menu, and the attempt under way (ek_user_lesson_examlist_records).
    /// </summary>
    public object lastExamInfo;
    public object currentExamListRecord;
    /// <summary>
    /// The attempt's questions by position, and those answered, answered right and answered wrong.
    /// </summary>
    public Dictionary<int, ek_user_lesson_examcontent_records> examDictionary = new Dictionary<int, ek_user_lesson_examcontent_records>();
    public List<ek_user_lesson_examcontent_records> testDoList = new List<ek_user_lesson_examcontent_records>();
    public List<ek_user_lesson_examcontent_records> testRightList = new List<ek_user_lesson_examcontent_records>();
    public List<ek_user_lesson_examcontent_records> testWrongList = new List<ek_user_lesson_examcontent_records>();
    /// <summary>
    /// The attempt's settings: answers shown as each is given, a time limit; testOrExamOver once it
    /// was handed in. A new attempt asks between minCount and maxCount questions (as the scope has).
    /// </summary>
    public bool showAnswer;
    public bool limitTime;
    public bool testOrExamOver;
    public int minCount = 50;
    public int maxCount = 100;

    /// <summary>
    /// Readies the test menu of the lesson in bookItemData (taken and unpacked) for a practice (1) or
    /// the exam (2): the lesson's skill with an exam (mLessonSkill) and the user's row of it, the
    /// scopes, and the newest attempt of that kind.
    /// </summary>
    public void processLessonTest(int testtype)
    {
        ek_system_lesson lesson = bookItemData.mLesson as ek_system_lesson;
        Query book = new Query(lesson.Sqlite1, string.Empty);
        ek_lesson_skill skill = book.SELECT<ek_lesson_skill>("WHERE examscore > 0 ORDER BY id")[0];
        ek_book_category[] units = book.SELECT<ek_book_category>("ORDER BY id") ?? new ek_book_category[0];
        book.CloseDB();
        bookItemData.mLessonSkill = skill;
        bookItemData.mUserLessonSkill = Array.Find(EkInitManager.Instance.UserQuery.SELECT<ek_user_lesson_skill>("userid", userid()) ?? new ek_user_lesson_skill[0],
            s => s.Lessonid == lesson.Lessonid && s.Skillid == skill.Skillid);
        scopeList.Clear();
        if (testtype == 1)
        {
            scopeList.Add(scope("请选择考试范围", 0, null));
            scopeList.Add(scope("全部单词", 1, null));
            foreach (ek_book_category unit in units) scopeList.Add(scope(unit.Title, 1, unit));
        }
        else
        {
            scopeList.Add(scope("全部单词", 2, null));
        }
        List<ek_user_lesson_examlist_records> records = examRecords(testtype);
        lastExamInfo = records.Count > 0 ? records[0] : null;
    }

    private static ItemData scope(string name, int type, ek_book_category unit)
    {
        ItemData item = new ItemData();
        item.mName = name;
        item.mTestScopeType = type;
        item.mLessonCategory = unit;
        return item;
    }

    private static int userid()
    {
        return int.Parse(Register.GetString("userid", "0"));
    }

    /// <summary>
    /// The stored user's attempts at the lesson skill of bookItemData of one kind (0: every kind),
    /// newest first.
    /// </summary>
    public List<ek_user_lesson_examlist_records> examRecords(int testtype)
    {
        ek_system_lesson lesson = bookItemData.mLesson as ek_system_lesson;
        ek_lesson_skill skill = bookItemData.mLessonSkill as ek_lesson_skill;
        List<ek_user_lesson_examlist_records> records = new List<ek_user_lesson_examlist_records>(
            EkInitManager.Instance.UserQuery.SELECT<ek_user_lesson_examlist_records>("userid", userid()) ?? new ek_user_lesson_examlist_records[0]);
        records = records.FindAll(r => r.Lessonid == lesson.Lessonid && r.Skillid == skill.Skillid && (testtype == 0 || r.Examtype == testtype));
        records.Sort((a, b) => b.Examid.CompareTo(a.Examid));
        return records;
    }

    /// <summary>
    /// Sets up an attempt at the test skill of bookItemData, then runs done. isLast takes up the
    /// newest attempt (lastExamInfo) with its questions and answers; else a new attempt on the scope's
    /// words (shuffled when asked, else in the lesson's order) is saved, a question a word: its meaning
    /// among up to three other meanings of the lesson, the right one's letter kept.
    /// </summary>
    public void processEnglishExam(ItemData testScope, bool isLast, bool shuffle, Action done)
    {
        testDoList.Clear();
        testRightList.Clear();
        testWrongList.Clear();
        examDictionary.Clear();
        ek_system_lesson lesson = bookItemData.mLesson as ek_system_lesson;
        ek_lesson_skill skill = bookItemData.mLessonSkill as ek_lesson_skill;
        ek_user_lesson_examlist_records record = lastExamInfo as ek_user_lesson_examlist_records;
        if (isLast && record != null)
        {
            currentExamListRecord = record;
            foreach (ek_user_lesson_examcontent_records exam in EkInitManager.Instance.UserQuery.SELECT<ek_user_lesson_examcontent_records>("userid", record.Userid) ?? new ek_user_lesson_examcontent_records[0])
            {
                if (exam.Lessonid != record.Lessonid || exam.Skillid != record.Skillid || exam.Examid != record.Examid) continue;
                examDictionary[exam.Position] = exam;
                if (exam.Useranswer == string.Empty) continue;
                testDoList.Add(exam);
                (exam.Useranswer == exam.Rightanswer ? testRightList : testWrongList).Add(exam);
            }
            done();
            return;
        }
        List<ek_user_lesson_examlist_records> all = examRecords(0);
        ek_book_category unit = testScope.mLessonCategory as ek_book_category;
        record = new ek_user_lesson_examlist_records();
        record.Userid = userid();
        record.Lessonid = lesson.Lessonid;
        record.Skillid = skill.Skillid;
        record.Examid = all.Count > 0 ? all[0].Examid + 1 : 1;
        record.Examtype = testScope.mTestScopeType == 2 ? 2 : 1;
        record.Scopevalue = testScope.mTestScopeValue;
        record.Examscope = testScope.mName + "|" + (unit == null ? 0 : unit.Categoryid);
        record.Title = skill.Skilltitle;
        record.Timetype = limitTime ? 1 : 0;
        record.Showanswer = showAnswer ? 1 : 0;
        record.Alltime = skill.Examtime;
        record.Usedtime = "0";
        record.Status = 1;
        record.Builddate = DateTime.Now.Ticks.ToString();
        record.Clientdate = record.Builddate;
        processEnglishWord();
        List<BookData> words = learnWordList.FindAll(b => unit == null || ((ek_book_word)b.mCurrentData).Categoryid == unit.Categoryid);
        if (shuffle) words = JsonUtil.RandomSortList(words);
        words = words.GetRange(0, Math.Min(words.Count, UnityEngine.Random.Range(minCount, maxCount + 1)));
        record.Subjectcount = words.Count;
        EkInitManager.Instance.UserQuery.INSERT(record);
        List<string> means = learnWordList.ConvertAll(b => b.mMean).Distinct().ToList();
        for (int i = 0; i < words.Count; i++)
        {
            BookData word = words[i];
            List<string> options = JsonUtil.RandomSortList(means.FindAll(m => m != word.mMean)).Take(3).ToList();
            options.Add(word.mMean);
            options = JsonUtil.RandomSortList(options);
            ek_user_lesson_examcontent_records exam = new ek_user_lesson_examcontent_records();
            exam.Userid = record.Userid;
            exam.Lessonid = record.Lessonid;
            exam.Skillid = record.Skillid;
            exam.Examid = record.Examid;
            exam.Examtype = record.Examtype;
            exam.Position = i + 1;
            exam.Cateid = ((ek_book_word)word.mCurrentData).Categoryid;
            exam.Subjectid = word.mWordId;
            exam.Type = 1;
            exam.Title = word.mWord;
            exam.Options = string.Join("|", options.ToArray());
            exam.Rightanswer = EkLessonExtraConstant.getOptionName(options.IndexOf(word.mMean));
            exam.Builddate = record.Builddate;
            EkInitManager.Instance.UserQuery.INSERT(exam);
            examDictionary[exam.Position] = exam;
        }
        currentExamListRecord = record;
        done();
    }
}
