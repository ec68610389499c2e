// Makes the asset bundles the app ships in StreamingAssets, the editor build's part: each bundle is a zip
// whose entries are its assets (the form the engine stand-in loads). "qicaishibook" holds the book
// category database that the project's buildsqlite builds; "qicaishisystem" the system database made
// from the models (the store's subscription plans, the lucky wheel's prize products, the app-wide lesson
// 1000, the sample lesson 1001's rows, the missions, the dictionary tool 2000 with its lesson 2000001, the role
// levels) and the home screen's assets. A database travels zipped inside its TextAsset, as the app unpacks it.
// Art carries no pixels: the engine stand-in loads it as blank sprites.
// Into the server's data folder go the sample lesson's and the dictionary's resource indexes and bundles
// (their databases), at the path the app reads them from.
// Usage: dotnet Bundles.dll <output folder> [<server data folder>]
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using EvroRo;
using UnityEngine;

public static class Program
{
    static readonly string[] ART = { "qicaishiad", "store_ico_0", "store_ico_1", "store_ico_2", "home_person", "home_set", "tool_dictionary" };
    static readonly string[] ASSIGNMENTS = { "1004|0|查一个单词", "1005|0|报告一处错题", "1006|0|提一个问题", "1501|2|注册账号", "1505|2|订阅好奇学习计划",
        "1506|2|订阅天才学习计划", "1507|2|订阅卓越学习计划", "1509|2|下载一门课程", "1523|2|设置昵称", "1524|2|上传头像", "1525|2|填写地区",
        "1526|2|填写个人简介", "1527|2|绑定邮箱", "1528|2|修改密码", "1529|2|填写性别", "1530|2|填写职业" };
    static readonly string[] WORDS = { "apple|苹果|1", "banana|香蕉|1", "grape|葡萄|1", "pear|梨|1", "cat|猫|2", "dog|狗|2", "duck|鸭子|2", "fish|鱼|2" };

    public static int Main(string[] args)
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ek-bundles", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(args[0]);
        try
        {
            Dictionary<string, byte[]> book = new Dictionary<string, byte[]>();
            book["bookcategory.bytes"] = zip("bookcategory.sqlite", bookCategory());
            book["lesson1001.png"] = new byte[0];
            write(Path.Combine(args[0], "qicaishibook.unity3d"), book);

            Dictionary<string, byte[]> system = new Dictionary<string, byte[]>();
            system["systemdb.bytes"] = zip("systemdb.sqlite", systemDb());
            system["home.json"] = Encoding.UTF8.GetBytes("{\"_Sprite\":[\"home_person\",\"home_set\"]}");
            foreach (string art in ART) system[art + ".png"] = new byte[0];
            write(Path.Combine(args[0], "qicaishisystem.unity3d"), system);
            if (args.Length > 1) lessonResources(args[1]);
        }
        finally
        {
            Directory.Delete(Application.persistentDataPath, true);
        }
        return 0;
    }

    /// <summary>The category tree as buildsqlite builds it, published (visible = 0) and without a password.</summary>
    static byte[] bookCategory()
    {
        buildsqlite builder = new GameObject("buildsqlite").AddComponent<buildsqlite>();
        Player.Frame();
        foreach (string level in new[] { "root", "second", "third", "four" })
        {
            builder.query.ExecuteNonQuery("UPDATE ek_category_" + level + " SET visible = 0");
        }
        builder.query.Sqlite.Encrypt(string.Empty);
        builder.query.CloseDB();
        return File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "tempDatabase.db"));
    }

    /// <summary>
    /// The three plans (store types 4x, 5x, 6x) by a month (x1), a quarter (x2) and a year (x3), at 10, 20
    /// and 30 a month; products 1002 and 1005, the wheel's item prizes; lesson 1000, which asks and the
    /// leaderboard are kept under; lesson 1001 under its category path and among the hot lessons; the
    /// missions that the app records (daily: Missiontype 0, once: 2); the dictionary tool (its lessons are
    /// those of its Toolid as Lessontype); the role levels a card's role line reads.
    /// </summary>
    static byte[] systemDb()
    {
        Query query = new Query("systemdb.sqlite", string.Empty);
        string[] plans = { "好奇", "天才", "卓越" };
        string[] terms = { "包月", "包季", "包年" };
        int[] months = { 1, 3, 12 };
        for (int plan = 0; plan < plans.Length; plan++)
        {
            for (int term = 0; term < terms.Length; term++)
            {
                int type = 41 + plan * 10 + term;
                string price = ((plan + 1) * 10 * months[term]).ToString();
                query.INSERT(new ek_system_store { Storeid = type, Type = type, Title = plans[plan] + terms[term], Price1 = price, Price2 = price, Content1 = price });
            }
        }
        query.INSERT(new ek_system_product { Productid = 1002, Title = "蛋糕" });
        query.INSERT(new ek_system_product { Productid = 1005, Title = "煎蛋" });
        query.INSERT(new ek_system_lesson { Lessonid = 1000, Title = "七彩课" });
        query.INSERT(new ek_system_lesson { Lessonid = 1001, Title = "小学英语单词", Extratitle = "水果和动物", Info = "八个常用单词，两个单元。",
            Descript = "看图识词，听音记词，学完参加考试。", Image = "lesson1001.png", Studyscore = "10", Builddate = "2018-09-01 08:00:00",
            Assetbundle = "lesson1001", Sqlite1 = "lesson1001.sqlite", Lessontype = 10001, Difficulty = 1, Version = "1" });
        query.INSERT(new ek_system_category_lesson { Lessonid = 1001, Path = "基础课程|小学|英语|专题" });
        query.INSERT(new ek_system_hot_lesson { Lessonid = 1001 });
        query.INSERT(new ek_system_lesson_statistic { Lessonid = 1001, Ordernum = 3, Nowstudynum = 2, Finishstudynum = 1, Rate5 = 2, Rate4 = 1 });
        foreach (string task in ASSIGNMENTS)
        {
            string[] t = task.Split('|');
            query.INSERT(new ek_system_assignment { Assignmentid = int.Parse(t[0]), Missiontype = int.Parse(t[1]), Title = t[2] });
        }
        query.INSERT(new ek_system_tool { Toolid = 2000, Title = "查字典", Image = "tool_dictionary.png" });
        query.INSERT(new ek_system_lesson { Lessonid = 2000001, Title = "英汉词典", Lessontype = 2000, Assetbundle = "tool2000001", Sqlite1 = "tool2000001.sqlite", Version = "1" });
        // Role level 0, every user's (rolelevelid, Froleid) as the server makes them, under its own id rather than the
        // table's next one (the SELECT makes the table).
        query.SELECT<ek_role_level>(string.Empty);
        query.INSERT("ek_role_level", new[] { "id", "title" }, new[] { "0", "新手" });
        query.CloseDB();
        return File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "systemdb.sqlite"));
    }

    /// <summary>
    /// Lesson 1001's word database (its two units, its study skill and its tested skill) in the bundle
    /// "lesson1001" and the dictionary's (two words with their variants, roots, sentences and a memory hint)
    /// in "tool2000001", each with the index that lists it, under the server's folder of this build's resources.
    /// </summary>
    static void lessonResources(string serverData)
    {
        resources(serverData, 1001, "lesson1001", query =>
        {
            query.INSERT(new ek_book_category { Categoryid = 1, Title = "水果" });
            query.INSERT(new ek_book_category { Categoryid = 2, Title = "动物" });
            query.INSERT(new ek_lesson_skill { Skillid = 1001, Skilltitle = "单词学习", Alldaytime = "1800" });
            query.INSERT(new ek_lesson_skill { Skillid = 1005, Skilltitle = "单词测试", Examscore = 100, Examtime = "10" });
            for (int i = 0; i < WORDS.Length; i++)
            {
                string[] w = WORDS[i].Split('|');
                query.INSERT(new ek_book_word { Wordid = i + 1, Word = w[0], Mean = w[1], Categoryid = int.Parse(w[2]), Photo = w[0] + ".png", Mp3 = w[0] + ".mp3" });
            }
        });
        resources(serverData, 2000001, "tool2000001", query =>
        {
            query.INSERT(new ek_english_word { Wordid = 1, Word = "apple", Mean = "n. 苹果", Uksound = "[ˈæpl]", Ussound = "[ˈæpəl]" });
            query.INSERT(new ek_english_word { Wordid = 2, Word = "apply", Mean = "v. 申请；应用", Uksound = "[əˈplaɪ]", Ussound = "[əˈplaɪ]" });
            query.INSERT(new ek_english_variant { Wordid = 1, Complex = "apples" });
            query.INSERT(new ek_english_variant { Wordid = 2, Thirdsingle = "applies", Presentpart = "applying", Pasttense = "applied", Passpart = "applied" });
            query.INSERT(new ek_english_remember { Wordid = 1, Content = "a + pple：一个苹果" });
            query.INSERT(new ek_english_word_root { Wordid = 2, Baseprefix = "ap", Baseroot = "ply" });
            query.INSERT(new ek_english_root_base { Name = "ap", Mean = "加强" });
            query.INSERT(new ek_english_root_base { Name = "ply", Mean = "折叠" });
            query.INSERT(new ek_english_sentence { Mean = "我每天吃一个苹果。" });
            query.INSERT(new ek_english_sentence { Mean = "她要申请这份工作。" });
            query.INSERT(new ek_english_word_sentence { Wordid = 1, Sentenceid = 1, Sentence = "I eat an #==# every day.", Sentenceword = "apple" });
            query.INSERT(new ek_english_word_sentence { Wordid = 2, Sentenceid = 2, Sentence = "She will #==# for the job.", Sentenceword = "apply" });
        });
        UnityEngine.Object.DestroyImmediate(EkInitManager.Instance.gameObject);
    }

    /// <summary>The database the rows fill, as the bundle of its name, and its resource index (version 1.0, bundle 1).</summary>
    static void resources(string serverData, int lessonid, string name, Action<Query> fill)
    {
        Query query = new Query(name + ".sqlite", string.Empty);
        fill(query);
        query.CloseDB();
        byte[] bundle = zip(new Dictionary<string, byte[]> { { name + ".bytes", zip(name + ".sqlite", File.ReadAllBytes(Path.Combine(Application.persistentDataPath, name + ".sqlite"))) } });
        string folder = Path.Combine(serverData, Encrypt.SHA1Key(EkInitManager.Instance.InnerBuildingVersion + "SALT_PLACEHOLDER"), "book", name);
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, name + ".unity3d"), bundle);
        File.WriteAllText(Path.Combine(folder, "resource.json"), "{\"lessonid\":" + lessonid + ",\"resourcemajor\":\"1\",\"resourceminor\":\"0\",\"bundleversion\":\"1\","
            + "\"bundles\":[{\"name\":\"" + name + "\",\"size\":" + bundle.Length + "}]}");
    }

    static byte[] zip(string name, byte[] data)
    {
        return zip(new Dictionary<string, byte[]> { { name, data } });
    }

    static byte[] zip(Dictionary<string, byte[]> entries)
    {
        MemoryStream ms = new MemoryStream();
        using (ZipArchive archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
        {
            foreach (KeyValuePair<string, byte[]> entry in entries)
            {
                using (Stream s = archive.CreateEntry(entry.Key).Open()) s.Write(entry.Value, 0, entry.Value.Length);
            }
        }
        return ms.ToArray();
    }

    static void write(string path, Dictionary<string, byte[]> assets)
    {
        File.WriteAllBytes(path, zip(assets));
    }
}
