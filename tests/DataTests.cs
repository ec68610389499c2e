/*
 * Checks the local data layer without the server: the EkInitManager row helpers, the category tree
 * that buildsqlite writes, Query's select, insert and password, JsonUtil, the cached user, the
 * string-length rule and Register's saved values. Each test boots the harness and works on its own
 * rows, files or keys.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using ElroLin;
using EvroRo;
using UnityEngine;
using Xunit;

public class DataTests
{
    public DataTests() { Harness.Boot(); }

    [Fact]
    public void InitManagerStoresReadsUpdatesAndDeletesARow()
    {
        ek_user_product product = new ek_user_product();
        product.Userid = 7;
        product.Productid = 3;
        EkInitManager.Instance.inseartData_ek_user_product(product);
        // The WHERE clause is passed as a raw SQL fragment.
        ek_user_product[] rows = EkInitManager.Instance.selectData_ek_user_product("WHERE userid = 7");
        Assert.Single(rows);
        Assert.Equal(3, rows[0].Productid);
        rows[0].Productid = 4;
        EkInitManager.Instance.updateData_ek_user_product(rows[0]);
        Assert.Equal(4, EkInitManager.Instance.selectData_ek_user_product("WHERE userid = 7")[0].Productid);
        EkInitManager.Instance.deleteData_ek_user_product(rows[0]);
        // Once the row is deleted the select gives null, not an empty array.
        Assert.Null(EkInitManager.Instance.selectData_ek_user_product("WHERE userid = 7"));
    }

    [Fact]
    public void BuildSqliteBuildsTheFourCategoryLevels()
    {
        buildsqlite builder = new GameObject("build").AddComponent<buildsqlite>();
        // The builder's tables are read after one frame.
        Player.Frame();
        Assert.Equal("1/3", builder.query.SELECT<ek_category_root>("title", "基础课程")[0].Path);
        ek_category_second child = builder.query.SELECT<ek_category_second>("title", "少儿")[0];
        // Each level's Path extends its parent's: 1/3, then 1/3/1, then 1/3/1/1.
        Assert.Equal("1/3/1", child.Path);
        Assert.Equal("1/3/1/1", builder.query.SELECT<ek_category_third>("title", "认知")[0].Path);
        Assert.NotNull(builder.query.SELECT<ek_category_four>("title", "人教版PEP(三起点)"));
    }

    [Fact]
    public void SelectGivesNullForNoRowsAndTakesQuotesInItsValue()
    {
        Query query = new Query("q.sqlite", string.Empty);
        // A table with no rows also gives null.
        Assert.Null(query.SELECT<ek_users>(string.Empty));
        query.INSERT("ek_users", new[] { "username" }, new[] { "O'Neil" });
        // The quote in O'Neil is stored and matched without breaking the statement.
        Assert.Equal("O'Neil", query.SELECT<ek_users>("username", "O'Neil")[0].Username);
        // This value is compared as one literal string, so the OR inside it matches nothing.
        Assert.Null(query.SELECT<ek_users>("username", "x' OR '1'='1"));
    }

    [Fact]
    public void APasswordEncryptsTheFile()
    {
        Query query = new Query("secret.sqlite", "key");
        ek_users row = new ek_users();
        row.Username = "hidden";
        query.INSERT(row);
        query.CloseDB();
        byte[] head = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "secret.sqlite"));
        // The first 15 bytes are not the plain SQLite header text, so the password has changed the
        // file's bytes.
        Assert.NotEqual("SQLite format 3", Encoding.ASCII.GetString(head, 0, 15));
        // Opening the file again with the same key reads the row back.
        Assert.Equal("hidden", new Query("secret.sqlite", "key").SELECT<ek_users>(string.Empty)[0].Username);
    }

    [Fact]
    public void JsonFillsPrivateFieldsAndLeavesTheIdOut()
    {
        // id is read in, the string gender becomes 1, and the unknown key other does not stop the
        // parse.
        ek_users user = JsonUtil.FromJson<ek_users>("{\"id\":5,\"phone\":\"13800000000\",\"gender\":\"1\",\"other\":true}");
        Assert.Equal(5, user.Id);
        Assert.Equal("13800000000", user.Phone);
        Assert.Equal(1, user.Gender);
        // A missing key reads as null.
        Assert.Null(JsonUtil.FromJson("{\"a\":1}")["missing"]);
        string json = JsonUtil.ToJson(new List<ek_users> { user });
        Assert.Contains("\"phone\":\"13800000000\"", json);
        // Writing leaves id out.
        Assert.DoesNotContain("\"id\"", json);
    }

    [Fact]
    public void UserIsReadAgainAfterBeingSetToNull()
    {
        Register.SetString("randomid", "10abc");
        ek_users row = new ek_users();
        row.Randomid = "10abc";
        row.Username = "first";
        EkInitManager.Instance.inseartData_ek_users(row);
        Assert.Equal("first", EkInitManager.Instance.User.Username);
        row.Username = "second";
        EkInitManager.Instance.updateData_ek_users(row);
        // An update does not refresh the cached User. Setting it to null makes the next read load
        // the row again for the stored randomid.
        Assert.Equal("first", EkInitManager.Instance.User.Username);
        EkInitManager.Instance.User = null;
        Assert.Equal("second", EkInitManager.Instance.User.Username);
    }

    [Fact]
    public void AStringsLengthCountsEachLetterOnceAndEachChineseCharacterTwice()
    {
        // Letters count 1 each and Chinese characters 2, so cat is 3, 苹果 is 2 x 2 = 4 and a苹果 is 1
        // + 4 = 5.
        Assert.Equal(3, EkLessonExtraConstant.getStringLength("cat"));
        Assert.Equal(4, EkLessonExtraConstant.getStringLength("苹果"));
        Assert.Equal(5, EkLessonExtraConstant.getStringLength("a苹果"));
        Assert.Equal(9, EkLessonExtraConstant.getStringLength("3 apples"));
    }

    [Fact]
    public void RegisterValuesSurviveAReload()
    {
        Register.SetString("userid", "42");
        // Reload reads the saved prefs again, so the value set before it has to come back.
        PlayerPrefs.Reload();
        Assert.Equal("42", Register.GetString("userid", "0"));
        Assert.Equal("none", Register.GetString("absent", "none"));
    }
}
