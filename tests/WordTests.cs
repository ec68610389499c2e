/*
 * Exercises the word scene's study, card and play modes on a six-word lesson 7 for user 1. The
 * constructor seeds the user's coins and gems and writes the lesson's word database plus a zip
 * bundle with a one-byte picture and sound entry per word. Open sets the lesson manager's subskill
 * type and difficulty, which pick the game, then loads WordScene with a gametype extra and waits
 * for a new data source manager with a current model. Tests then drive the model's buttons and
 * drag callbacks directly and use Next to wait for the shown word to change. Finally they check
 * the user's activity, skill and per-word rows read back from the user database, along with the
 * manager's counters and game-over state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WordTests
{
    /// <summary>
    /// Each entry is word|meaning, and its index plus one is its word id, so apple is 1 and fish 6;
    /// the full-game tests expect one round or pair per entry.
    /// </summary>
    static readonly string[] Words = { "apple|苹果", "bike|自行车", "cat|猫", "desk|桌子", "egg|鸡蛋", "fish|鱼" };

    EkLessonManager Lesson { get { return EkLessonManager.Instance; } }
    EkEnglishWordDataSourceMgr Mgr { get { return EkEnglishWordDataSourceMgr.Get; } }
    /// <summary>
    /// Activity and Skill re-read user 1's first row from the database on every access, so they
    /// show what the scene last wrote.
    /// </summary>
    ek_user_activity Activity { get { return EkInitManager.Instance.UserQuery.SELECT<ek_user_activity>("userid", 1)[0]; } }
    ek_user_lesson_skill Skill { get { return EkInitManager.Instance.UserQuery.SELECT<ek_user_lesson_skill>("userid", 1)[0]; } }

    /// <summary>
    /// User 1 with 100 coins and 10 gems studies lesson 7, the first two words met before when asked.
    /// </summary>
    public WordTests()
    {
        Harness.Boot();
        Harness.StartServer();
        // Makes user 1 the current user, whose rows these tests seed and read.
        Register.SetString("userid", "1");
        EkInitManager.Instance.inseartData_ek_user_activity(new ek_user_activity { Userid = 1, Coin = 100, Diamond = 10 });
        TakeLesson7(1);
    }

    /// <summary>The user's lesson 7: its word database and its bundle of blank pictures and sounds, 60 s left of the day's study time.</summary>
    public static void TakeLesson7(int userid)
    {
        EkInitManager init = EkInitManager.Instance;
        // Lesson 7's system row names both the database file and the bundle the scene loads words
        // from.
        init.SystemQuery.INSERT(new ek_system_lesson { Lessonid = 7, Sqlite1 = "lesson7.sqlite", Assetbundle = "lesson7" });
        init.inseartData_ek_user_lesson(new ek_user_lesson { Userid = userid, Lessonid = 7 });
        // Studydaytime is the study time left today, 60, and Studydaydate is stamped with the
        // current ticks.
        init.inseartData_ek_user_lesson_skill(new ek_user_lesson_skill { Userid = userid, Lessonid = 7, Skillid = 1, Studydaytime = "60", Studydaydate = DateTime.Now.Ticks.ToString() });
        Query words = new Query("lesson7.sqlite", string.Empty);
        using (ZipArchive bundle = ZipFile.Open(Path.Combine(Application.persistentDataPath, "lesson7.unity3d"), ZipArchiveMode.Create))
        {
            for (int i = 0; i < Words.Length; i++)
            {
                string[] w = Words[i].Split('|');
                // Each word's Photo and Mp3 name the bundle entries written just after it, e.g.
                // apple.png and apple.mp3, each holding one byte.
                words.INSERT(new ek_book_word { Wordid = i + 1, Word = w[0], Mean = w[1], Photo = w[0] + ".png", Mp3 = w[0] + ".mp3" });
                using (Stream s = bundle.CreateEntry(w[0] + ".png").Open()) s.WriteByte(1);
                using (Stream s = bundle.CreateEntry(w[0] + ".mp3").Open()) s.WriteByte(1);
            }
        }
        words.CloseDB();
    }

    /// <summary>
    /// Records each id as a word of lesson 7 answered right once, which makes study treat it as an
    /// old word to review before new ones.
    /// </summary>
    void Met(params int[] wordids)
    {
        foreach (int id in wordids) EkInitManager.Instance.UserQuery.INSERT(new ek_user_words { Userid = 1, Lessonid = "7", Subjectid = id, Right = 1 });
    }

    /// <summary>
    /// Subskill type picks the game within play mode: 1 and 2 give the choice game, 4 matching, 5
    /// falling tiles, 7 buckets, 11 spelling and 12 listening spelling; the spelling tests use
    /// difficulty 3.
    /// </summary>
    void Open(string gametype, int subskilltype = 1, int difficulty = 1)
    {
        EkEnglishWordDataSourceMgr before = Mgr;
        Lesson.subskilltype = subskilltype;
        Lesson.subskilldifficultytype = difficulty;
        LoadingJobData job = new LoadingJobData("WordScene");
        job.PutExtra("gametype", gametype);
        ElroLin.SceneManager.Instance.LoadingJob(job);
        // Comparing with the manager held before tells a reopened scene's manager from the
        // previous one, so a second Open in the same test does not return at once.
        Assert.True(Harness.Wait(() => Mgr != null && Mgr != before && Mgr.currentModel != null));
        // A condition that never holds simply lets a second of play pass so the model can finish
        // setting up.
        Harness.Wait(() => false, 1);
    }

    ek_user_words Record(string word)
    {
        // Returns the user's first record titled with the word, and fails when the word has not
        // been recorded.
        return EkInitManager.Instance.UserQuery.SELECT<ek_user_words>("title", word)[0];
    }

    static void Tap(GameObject tile)
    {
        tile.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>Waits for the word on show to change, then for its card or round to come in.</summary>
    BookData Next(BookData shown, float seconds = 10)
    {
        // Waits until the lesson manager shows a different word, then lets a second pass so the
        // next card or round is in place.
        Assert.True(Harness.Wait(() => Lesson.currentBookData != shown, seconds));
        Harness.Wait(() => false, 1);
        return Lesson.currentBookData;
    }

    [Fact]
    public void StudyShowsNewWordCardsAndMarksThemKnownByTapOrUnknownByDrag()
    {
        Open("study");
        Assert.Equal("apple", Lesson.currentBookData.mWord);
        Assert.NotNull(Lesson.currentBookData.mSprite);
        EkWordPopWordItem card = Mgr.currentModel.GetComponentInChildren<EkWordPopWordItem>();
        Assert.Equal("苹果", card.wordMeanText.text);
        // Tapping the card's hide button marks the word known: Right becomes 1 and nothing is
        // queued for review.
        Tap(card.yincangbtn);
        Assert.Equal("bike", Next(Lesson.currentBookData).mWord);
        Assert.Equal(1, Record("apple").Right);
        Assert.Empty(Lesson.bookDataOldList);

        EkWordMainBox main = Mgr.currentModel.GetComponentInChildren<EkWordMainBox>();
        // The drag is driven by hand: the gesture sits on the brain target, and sending the card's
        // collider into its trigger makes the drop land there, which marks the word unknown and
        // queues it as old.
        EKTouch.EasyTouch.current = new EKTouch.Gesture { position = main.brain.transform.position };
        main.OnDragStart();
        main.OnDrag();
        main.brain.SendMessage("OnTriggerEnter2D", main.GetComponent<Collider2D>());
        main.OnDragEnd();
        Assert.Equal("cat", Next(Lesson.currentBookData).mWord);
        Assert.Equal(1, Record("bike").Wrong);
        Assert.Equal(new[] { "bike" }, Lesson.bookDataOldList.Select(b => b.mWord));
        // Answered cards spend study time, so the 60 left goes down, and both answers count in
        // Studycount.
        Assert.True(int.Parse(Skill.Studydaytime) < 60);
        Assert.Equal(2, Skill.Studycount);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void StudyReviewsOldWordsFirstThenTakesANewWordOnceEnoughAreReviewed()
    {
        // With words 1 and 2 met, study shows them first as old words, and the third card is new
        // word cat, shown on a pop card.
        Met(1, 2);
        Open("study");
        List<string> shown = new List<string> { Lesson.currentBookData.mWord };
        for (int i = 0; i < 2; i++) shown.Add(Next(Lesson.currentBookData).mWord);
        Assert.Equal(new[] { "apple", "bike", "cat" }, shown);
        Assert.NotNull(Mgr.currentModel.GetComponentInChildren<EkWordPopWordItem>());
        Assert.Equal(new[] { "apple", "bike" }, Lesson.bookDataOldList.Select(b => b.mWord));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ACardGrabbedAgainWhileSpringingBackShrinksUnderTheTouchAndEnlargesTheTargets()
    {
        Open("study");
        EkWordMainBox main = Mgr.currentModel.GetComponentInChildren<EkWordMainBox>();
        EKTouch.EasyTouch.current = new EKTouch.Gesture { position = main.transform.position };
        // Grabs twice: each pass checks that dragging enlarges the target and shrinks the card
        // relative to their size at grab time, and the second grab starts one frame after the
        // first release, while the card is still springing back.
        for (int grab = 0; grab < 2; grab++)
        {
            float target = main.brain.transform.localScale.x, card = main.transform.localScale.x;
            main.OnDragStart();
            for (int i = 0; i < 5; i++)
            {
                main.OnDrag();
                Player.Frame();
            }
            Assert.True(main.brain.transform.localScale.x > target);
            Assert.True(main.transform.localScale.x < card);
            main.OnDragEnd();
            Player.Frame();
        }
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheWordsSoundIsPlayedFromTheLessonBundle()
    {
        // The new word's card, the old word's answer card, the spelling game's sound button, the listening spelling round.
        AudioSource.Played.Clear();
        Open("study");
        Assert.Contains("apple", AudioSource.Played);
        // The sound is loaded from the bundle's mp3 entry as an AudioClip.
        Assert.IsType<AudioClip>(Lesson.currentBookData.mENSound);
        // Met(1) makes apple an old word, so the second study opens on its answer card.
        Met(1);
        AudioSource.Played.Clear();
        Open("study");
        Assert.NotNull(Mgr.currentModel.GetComponentInChildren<EkWordAnswerBox>());
        Assert.Contains("apple", AudioSource.Played);
        Open("play", 11, 3);
        // The list is cleared after opening, so the tap alone must play the current word.
        AudioSource.Played.Clear();
        Tap(Mgr.currentModel.GetComponent<EkPlayModel5MainBox>().mainMP3.gameObject);
        Assert.Contains(Lesson.currentBookData.mWord, AudioSource.Played);
        AudioSource.Played.Clear();
        Open("play", 12, 3);
        // The listening round plays the word by itself, so the check waits for it.
        Assert.True(Harness.Wait(() => AudioSource.Played.Contains(Lesson.currentBookData.mWord), 5));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void StudyTimeOverOpensFeedbackAndLeavingPushesTheRecordAndReturnsToMain()
    {
        ek_user_lesson_skill skill = Skill;
        // With only 1 left, the first answered card uses up the day's study time and the feedback
        // scene opens.
        skill.Studydaytime = "1";
        EkInitManager.Instance.updateData_ek_user_lesson_skill(skill);
        Open("study");
        Tap(Mgr.currentModel.GetComponentInChildren<EkWordPopWordItem>().yincangbtn);
        Assert.True(Harness.Wait(() => Harness.Find<EkFeedbackSceneController>() != null, 10));
        Assert.True(Lesson.isStudyTimeOver);
        Harness.Find<EkFeedbackSceneController>().closeButton.onClick.Invoke();
        Assert.True(Harness.Wait(() => GameObject.Find("MainScene") != null, 10));
        // Leaving sets today's remaining time to 0, adds the time spent to Studytime and pushes
        // the skill row, so Push reads 0 locally and the server's row also holds 0.
        Assert.Equal("0", Skill.Studydaytime);
        Assert.Equal(0, Skill.Push);
        Assert.True(int.Parse(Skill.Studytime) > 0);
        lock (StubServer.Server.Store.Lock) Assert.Equal("0", StubServer.Store.S(StubServer.Server.Store.Find("ek_user_lesson_skill", "userid", 1, "lessonid", 7), "studydaytime"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void CardShowsTheWordCardsWithoutTheClock()
    {
        Open("card");
        // Card mode hides the time box and never starts the clock, so StartDone stays null.
        Assert.False(Mgr.titlebox.GetComponent<EkWordTitleBox>().timebox.activeSelf);
        Assert.Null(Mgr.timeclock.StartDone);
        Tap(Mgr.currentModel.GetComponentInChildren<EkWordPopWordItem>().yincangbtn);
        Assert.Equal("bike", Next(Lesson.currentBookData).mWord);
        Assert.Empty(Player.Errors);
    }

    GameObject Choice(EkPlayModel0MainBox model, bool right)
    {
        // Picks the first option whose word id matches the shown word when right is true, or the
        // first that does not when it is false.
        return model.currentSelectBox.GetComponent<EkPlayModelSelectBox>().itemList
            .First(t => (t.GetComponent<EkPlayModelItem>().bookdata.mWordId == Lesson.currentBookData.mWordId) == right);
    }

    [Fact]
    public void ChoiceGameEarnsCoinsForARightAnswerAndTakesALifeForAWrongOne()
    {
        Open("play");
        EkPlayModel0MainBox model = Mgr.currentModel.GetComponent<EkPlayModel0MainBox>();
        BookData first = Lesson.currentBookData;
        // The shown word is among the options offered.
        Assert.Contains(first, model.currentSelectBox.GetComponent<EkPlayModelSelectBox>().itemList.Select(t => t.GetComponent<EkPlayModelItem>().bookdata));
        Tap(Choice(model, true));
        BookData second = Next(first);
        // A right answer adds 5 coins to the starting 100.
        Assert.Equal(105, Activity.Coin);
        Assert.Equal(1, Record(first.mWord).Right);
        // Answers are tallied per word|meaning as right|wrong counts, here 1 right and 0 wrong.
        Assert.Equal("1|0", Lesson.playRightOrWrongDictionary[first.mWord + "|" + first.mMean]);
        GameObject wrong = Choice(model, false);
        Tap(wrong);
        // A wrong answer hides the first life icon and stores the chosen option's word as the
        // shown word's Wronganswer.
        Assert.False(Mgr.titlebox.GetComponent<EkWordTitleBox>().lifeList[0].activeSelf);
        Assert.Equal(wrong.GetComponent<EkPlayModelItem>().bookdata.mWord, Record(second.mWord).Wronganswer);
        Assert.Equal(1, Mgr.studyRight);
        Assert.Equal(1, Mgr.studyWrong);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ChoiceRoundEndsWonOnTheLastWordAndLostOnTheLastLife()
    {
        // Runs twice: the winning pass answers right except on the second word and must end after
        // all six words; the losing pass answers wrong three times and must end lost.
        foreach (bool right in new[] { true, false })
        {
            Open("play");
            EkPlayModel0MainBox model = Mgr.currentModel.GetComponent<EkPlayModel0MainBox>();
            for (int i = 0; i < (right ? Words.Length : 3); i++)
            {
                Assert.False(Mgr.gameover.activeSelf);
                BookData shown = Lesson.currentBookData;
                Tap(Choice(model, right && i != 1));
                // Each answer shows either the next word or the game over; after the last answer,
                // only the game over appears.
                Assert.True(Harness.Wait(() => Lesson.currentBookData != shown || Mgr.gameover.activeSelf, 5));
                Harness.Wait(() => false, 1);
            }
            Assert.True(Mgr.gameover.activeSelf);
            Assert.Equal(right, Mgr.issucess);
            Assert.StartsWith(right ? "挑战成功" : "挑战失败", Mgr.gameover.GetComponent<EkPlayModelGameOver>().resultText.text);
            // The text reports the coins gained since the start: a balance of 125 must show +25.
            if (right) Assert.Contains("金币 +" + (Activity.Coin - 100), Mgr.gameover.GetComponent<EkPlayModelGameOver>().resultText.text);
        }
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void HintsCostTheirCoinsAndAreRefusedWhenCoinsAreShort()
    {
        Open("play", 2, 2);
        EkPlayModel0MainBox model = Mgr.currentModel.GetComponent<EkPlayModel0MainBox>();
        EkPlayModelItem notice = Mgr.promptNotice.GetComponent<EkPlayModelItem>();
        EkPlayModelItem menu = model.menu.GetComponent<EkPlayModelItem>();
        // The remove hint costs 50; buying it takes the coins from 100 to 50 and marks exactly one
        // option removed, after which the prompt hint's buy button is disabled.
        Tap(menu.removeButton.gameObject);
        Assert.Equal("50", notice.promptBuyText.text);
        Tap(notice.promptBuyButton.gameObject);
        Harness.Wait(() => false, 1);
        Assert.Equal(50, Activity.Coin);
        Assert.Single(model.currentSelectBox.GetComponent<EkPlayModelSelectBox>().itemList, t => t.GetComponent<EkPlayModelItem>().isremove);
        Tap(menu.promptButton.gameObject);
        Assert.False(notice.promptBuyButton.interactable);

        // Skipping costs 80, more than the 50 held, so buying it leaves the coins and the word
        // unchanged and brings up the exchange, which offers up to the 10 gems held.
        Tap(menu.nextButton.gameObject);
        Assert.Equal("80", notice.promptBuyText.text);
        BookData shown = Lesson.currentBookData;
        Tap(notice.promptBuyButton.gameObject);
        Harness.Wait(() => false, 1);
        Assert.Equal(50, Activity.Coin);
        Assert.Same(shown, Lesson.currentBookData);
        EkPlayModelItem exchange = Mgr.promptCoin.GetComponent<EkPlayModelItem>();
        Assert.Equal("10", exchange.maxText.text);
        // Exchanging 3 gems gives 30 coins: 50 becomes 80 and the gems drop from 10 to 7.
        exchange.coinSlider.value = 3;
        Tap(exchange.coinBuyButton.gameObject);
        Assert.Equal(80, Activity.Coin);
        Assert.Equal(7, Activity.Diamond);
        // The 80 coins now cover the skip, which moves to the next word and leaves 0.
        Tap(notice.promptBuyButton.gameObject);
        Next(shown);
        Assert.Equal(0, Activity.Coin);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void MatchingGamePairsAWordWithItsMeaning()
    {
        Open("play", 4);
        EkPlayModel2MainBox model = Mgr.currentModel.GetComponent<EkPlayModel2MainBox>();
        List<EkPlayModelItem> tiles = model.currentSelectBox.GetComponent<EkPlayModelSelectBox>().itemList.Select(t => t.GetComponent<EkPlayModelItem>()).ToList();
        // The board holds one tile per word and one per meaning, 2 × rowCount in all.
        Assert.Equal(2 * model.rowCount, tiles.Count(t => t.bookdata != null));
        // mRemoveOrder "0" marks a word tile and "1" a meaning tile.
        EkPlayModelItem word = tiles.First(t => t.bookdata.mRemoveOrder == "0");
        Tap(word.gameObject);
        // A mismatched pair counts a wrong on the first word's record.
        Tap(tiles.First(t => t.bookdata.mRemoveOrder == "1" && t.bookdata.mWordId != word.bookdata.mWordId).gameObject);
        Assert.Equal(1, Record(word.bookdata.mWord).Wrong);
        Tap(word.gameObject);
        Tap(tiles.First(t => t.bookdata.mRemoveOrder == "1" && t.bookdata.mWordId == word.bookdata.mWordId).gameObject);
        // The right pair raises rightcount and, shortly after, adds 5 coins.
        Assert.Equal(1, model.rightcount);
        Assert.True(Harness.Wait(() => Activity.Coin == 105, 2));
        Assert.Empty(Player.Errors);
    }

    EkPlayModelItem Tile(EkPlayModel2MainBox model, Func<EkPlayModelItem, bool> which)
    {
        // Searches every item of the board, including pairs already cleared, so callers filter on
        // the remove item's box.
        return model.currentSelectBox.GetComponent<EkPlayModelSelectBox>().itemList.Select(t => t.GetComponent<EkPlayModelItem>()).First(which);
    }

    /// <summary>Pairs the matching round's words with their meanings until `left` pairs are left.</summary>
    void MatchPairs(EkPlayModel2MainBox model, int left)
    {
        // pairs starts at the pairs left in the round; for example, rowCount 3 with 1 already
        // right gives 2, so left 0 matches two pairs.
        for (int pairs = model.rowCount - model.rightcount; pairs > left; pairs--)
        {
            // Only tiles whose box is still active are picked, which skips pairs already cleared.
            EkPlayModelItem word = Tile(model, t => t.bookdata.mRemoveOrder == "0" && t.GetComponent<EkPlayModelRemoveItem>().box.activeSelf);
            Tap(word.gameObject);
            Tap(Tile(model, t => t.bookdata.mRemoveOrder == "1" && t.bookdata.mWordId == word.bookdata.mWordId && t.GetComponent<EkPlayModelRemoveItem>().box.activeSelf).gameObject);
        }
    }

    [Fact]
    public void MatchingGameEndsWonWhenItsLastPairIsBoughtAwayAndLostWhenTheClockRunsOutInItsLastRound()
    {
        foreach (bool bought in new[] { true, false })
        {
            Open("play", 4);
            EkPlayModel2MainBox model = Mgr.currentModel.GetComponent<EkPlayModel2MainBox>();
            // Clears a first round while new words remain, so the rest of the pass plays the last
            // round.
            if (Lesson.bookDataNewList.Count > 0)
            {
                MatchPairs(model, 0);
                Assert.True(Harness.Wait(() => Lesson.bookDataNewList.Count == 0, 10));
                Harness.Wait(() => false, 1);
            }
            if (bought)
            {
                // Leaves one pair, selects a tile and buys the remove hint for 50, which clears
                // the last pair and wins.
                MatchPairs(model, 1);
                Harness.Wait(() => false, 1);
                int coins = Activity.Coin;
                Tap(Tile(model, t => t.GetComponent<EkPlayModelRemoveItem>().box.activeSelf).gameObject);
                Tap(model.menu.GetComponent<EkPlayModelItem>().removeButton.gameObject);
                Tap(Mgr.promptNotice.GetComponent<EkPlayModelItem>().promptBuyButton.gameObject);
                Assert.True(Harness.Wait(() => Mgr.gameover.activeSelf, 10));
                Assert.Equal(coins - 50, Activity.Coin);
            }
            // In the pass with no purchase nothing is tapped, and the 100 s wait lets the round's
            // clock run out, which loses.
            Assert.True(Harness.Wait(() => Mgr.gameover.activeSelf, 100));
            Assert.Equal(bought, Mgr.issucess);
        }
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void MatchingRoundSkippedWithATileSelectedStartsWithNoneSelected()
    {
        // Reopens, up to ten times, until the board has new words still to come, since the skip
        // below must lead to another round.
        for (int i = 0; i < 10 && (i == 0 || Lesson.bookDataNewList.Count == 0); i++) Open("play", 4);
        EkPlayModel2MainBox model = Mgr.currentModel.GetComponent<EkPlayModel2MainBox>();
        EkPlayModelItem selected = Tile(model, t => true);
        Tap(selected.gameObject);
        // Buys the skip with a tile still selected.
        Tap(model.menu.GetComponent<EkPlayModelItem>().nextButton.gameObject);
        Tap(Mgr.promptNotice.GetComponent<EkPlayModelItem>().promptBuyButton.gameObject);
        Assert.True(Harness.Wait(() => Lesson.bookDataNewList.Count == 0, 10));
        Harness.Wait(() => false, 1);
        // On the new board, pairing a word other than the one selected before gives one right and
        // no wrong, showing the round began with no tile selected.
        EkPlayModelItem word = Tile(model, t => t != selected && t.bookdata.mRemoveOrder == "0" && t.bookdata.mWordId != selected.bookdata.mWordId);
        Tap(word.gameObject);
        Tap(Tile(model, t => t.bookdata.mRemoveOrder == "1" && t.bookdata.mWordId == word.bookdata.mWordId).gameObject);
        Assert.Equal(0, Mgr.studyWrong);
        Assert.Equal(1, model.rightcount);
        Assert.Empty(Player.Errors);
    }

    /// <summary>Taps each word tile, then its meaning; once one wrong pair first.</summary>
    void ClearTiles(List<GameObject> tiles)
    {
        // One deliberate mismatch first, tiles[0] with a tile of another word, gives exactly one
        // wrong.
        EkPlayModelItem first = tiles[0].GetComponent<EkPlayModelItem>();
        Tap(tiles[0]);
        Tap(tiles.First(t => t.GetComponent<EkPlayModelItem>().bookdata.mWordId != first.bookdata.mWordId));
        // Iterates a copy of the list; cleared tiles are destroyed and fail Unity's null check, so
        // each pair is tapped once, from whichever of its tiles comes first.
        foreach (GameObject tile in tiles.ToList())
        {
            if (!tile) continue;
            EkPlayModelItem item = tile.GetComponent<EkPlayModelItem>();
            Tap(tile);
            Tap(tiles.First(t => t && t != tile && t.GetComponent<EkPlayModelItem>().bookdata.mWordId == item.bookdata.mWordId));
            Harness.Wait(() => false, 0.1f);
        }
    }

    [Fact]
    public void FallingTilesGameEndsWonWhenEveryPairIsCleared()
    {
        Open("play", 5);
        EkPlayModel3MainBox model = Mgr.currentModel.GetComponent<EkPlayModel3MainBox>();
        // Both tiles of every word are laid out across the remove dictionary's rows: 2 × 6 = 12.
        Assert.Equal(2 * Words.Length, Lesson.removeDictionary.Values.Sum(row => row.Count));
        ClearTiles(model.wordList.ToList());
        Assert.Equal(1, Mgr.studyWrong);
        Assert.Equal(Words.Length, Mgr.studyRight);
        // Each right pair earns 5 coins: 100 + 5 × 6 = 130.
        Assert.Equal(100 + 5 * Words.Length, Activity.Coin);
        Assert.True(Mgr.gameover.activeSelf);
        Assert.True(Mgr.issucess);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void BucketGameEndsWonWhenEveryPairIsCleared()
    {
        Open("play", 7);
        EkPlayModel4MainBox model = Mgr.currentModel.GetComponent<EkPlayModel4MainBox>();
        // The buckets fill over time, so the test waits until all 12 tiles are there.
        Assert.True(Harness.Wait(() => model.wordList.Count == 2 * Words.Length, 3));
        ClearTiles(model.wordList.ToList());
        Assert.Equal(Words.Length, Mgr.studyRight);
        Assert.True(Mgr.gameover.activeSelf);
        Assert.True(Mgr.issucess);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void SpellingGameTakesTheLettersInOrderAndRecordsAWrongSpelling()
    {
        Open("play", 11, 3);
        EkPlayModel5MainBox model = Mgr.currentModel.GetComponent<EkPlayModel5MainBox>();
        List<EkPlayModelItem> letters = model.bottomSelectBox.GetComponent<EkPlayModelSelectBox>().itemList.Select(t => t.GetComponent<EkPlayModelItem>()).ToList();
        BookData first = Lesson.currentBookData;
        Assert.Equal(first.mMean, model.mainMean.text);
        // Entering the letters in reverse spells a wrong word, which is counted and stored as
        // Wronganswer; apple, for example, gives elppa.
        foreach (char c in first.mWord.Reverse())
        {
            Tap(letters.First(l => l.selectObject == null && l.text.text == c.ToString()).gameObject);
            Harness.Wait(() => false, 0.5f);
        }
        Assert.Equal(1, Mgr.studyWrong);
        Assert.Equal(new string(first.mWord.Reverse().ToArray()), Record(first.mWord).Wronganswer);
        // Tapping each filled slot returns its letter to the pool, so the word can be spelled
        // again.
        foreach (EkPlayModelItem slot in model.currentSelectBox.GetComponent<EkPlayModelSelectBox>().itemList.Select(t => t.GetComponent<EkPlayModelItem>()).Where(s => s.selectObject != null).ToList())
        {
            Tap(slot.gameObject);
        }
        Harness.Wait(() => false, 0.5f);
        // Spelled in order, the word counts right, the game moves to the next word and 5 coins are
        // added.
        foreach (char c in first.mWord)
        {
            Tap(letters.First(l => l.selectObject == null && l.text.text == c.ToString()).gameObject);
            Harness.Wait(() => false, 0.5f);
        }
        Assert.Equal(1, Mgr.studyRight);
        Next(first);
        Assert.Equal(105, Activity.Coin);
        Assert.Empty(Player.Errors);
    }
}
