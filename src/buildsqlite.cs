/*
 * Builds a local SQLite category tree of four levels when the component starts, storing one level
 * per table. Start opens the database through a Query object, drops and recreates the four tables,
 * then fills them from the root level downward. Each lower level finds its parent rows by reading
 * the level above, so the insert order must stay root, second, third, four. Each row stores its
 * parent id, its index among its siblings, its depth and a slash-separated path of ids. The path
 * ends in the id the row is expected to get, worked out before the insert as the previous row's id
 * plus one.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using EvroRo;
using UnityEngine.Networking;

/// <summary>
/// Unity component whose whole job runs once in Start; the other methods share the query field and
/// the static title tables.
/// </summary>
public class buildsqlite : MonoBehaviour
{
    /// <summary>
    /// Database helper assigned in Start; every insert, select, update and table method below uses
    /// it, so none of them may run before Start.
    /// </summary>
    public Query query;

    //一级
    public static readonly string[] CATE_TYPE_ROOT = new string[]{"我的学习课程","基础课程","高等课程","专业课程","公共培训课程","热门课程"};
    //二级
    public static readonly string[] CATE_TYPE_ROOT_1 = new string[]{"少儿","小学","中学","高中"};
    /// <summary>
    /// CATE_TYPE_ROOT_1 to _4 are the children of CATE_TYPE_ROOT entries 1 to 4, matched by title
    /// in getSecondArray; root entries 0 and 5 have no children.
    /// </summary>
    public static readonly string[] CATE_TYPE_ROOT_2 = new string[]{"大学","专科","硕士","博士"};
    public static readonly string[] CATE_TYPE_ROOT_3 = new string[]{"会计","建筑","翻译","法律","经济","计算机"};
    public static readonly string[] CATE_TYPE_ROOT_4 = new string[]{"英语","驾考","设计","舞蹈","美术"};

    //三级
    public static readonly string[] CATE_TYPE_SECOND_1 = new string[]{"认知","动物","英语","国学","艺术"};
    /// <summary>
    /// CATE_TYPE_SECOND_1 to _8 are the children of the eight titles in CATE_TYPE_ROOT_1 and
    /// CATE_TYPE_ROOT_2, matched by title in getThirdArray.
    /// </summary>
    public static readonly string[] CATE_TYPE_SECOND_2 = new string[]{"英语","语文","数学","常识","人文","艺术","爱好"};
    public static readonly string[] CATE_TYPE_SECOND_3 = new string[]{"英语","语文","数学","物理","化学","地理","历史","生物","思想品德","艺术","爱好"};
    public static readonly string[] CATE_TYPE_SECOND_4 = new string[]{"英语","语文","数学","物理","化学","地理","历史","生物","奥数","艺术","爱好"};

    public static readonly string[] CATE_TYPE_SECOND_5 = new string[]{"语言翻译","人工智能","生物医学","人文教育","金融贸易","艺术设计","基础科学","环境科学","前沿科学","城市规划","法律哲学","影视传媒","商务旅游"};
    public static readonly string[] CATE_TYPE_SECOND_6 = new string[]{"教育","生物医学","司法安全","机械制造","财经商贸","艺术设计","体育运动","影视传媒","职业技术"};

    public static readonly string[] CATE_TYPE_SECOND_7 = new string[]{"经济","教育","管理","理学","法学","医学","工学","农学","军事","文学"};
    public static readonly string[] CATE_TYPE_SECOND_8 = new string[]{"经济","教育","管理","理学","法学","医学","工学","农学","军事","文学"};

    //四级
    //小学
    public static readonly string[] CATE_TYPE_FOUR_1 = new string[]{"人教版PEP(三起点)","人教版新起点(一起点)","人教精通版(三起点)","外研版新标准(一起点)","外研版(三起点)","外研版Join in剑桥(三起点)","北师大版(一起点)","北师大版(三起点)","苏教版/译林版(三起点)","上海版试用本(一起点)","沪教版全国(三起点)","北京版(一起点)","上外版新世纪版试用本","上海版牛津英语","仁爱版/科普版(三起点)","冀教版(一起点)","冀教版(三起点)","教科版EEC(三起点)","鲁教版/鲁科版(三起点)","川教版(三起点)","广州版(三起点)","闽教版(三起点)","陕旅版(三起点)","辽师大版(一起点)","湘鲁版(三起点)","湘少版(三起点)","粤人版(三起点)","深港朗文版","上外版小学综合英语","历年真题","专题"};
    /// <summary>
    /// Fourth-level lists are chosen in getFourArray by a "second title|third title" key, because
    /// third-level titles such as 英语 repeat under several parents.
    /// </summary>
    public static readonly string[] CATE_TYPE_FOUR_2 = new string[]{"人教版","苏教版","北师大版","冀教版","历年真题","专题"};

    //中学
    public static readonly string[] CATE_TYPE_FOUR_3 = new string[]{"人教版","冀教版","历年真题","专题"};
    public static readonly string[] CATE_TYPE_FOUR_4 = new string[]{"人教版","仁爱版","北师大版","沪教版","外研版","鲁教版","冀教版","译林版","历年真题","专题"};
    public static readonly string[] CATE_TYPE_FOUR_5 = new string[]{"教材","作文","阅读","历年真题","专题"};
    public static readonly string[] CATE_TYPE_FOUR_6 = new string[]{"教材","历年真题","专题"};

    //高中
    public static readonly string[] CATE_TYPE_FOUR_7 = new string[]{"人教版","沪教版","历年真题","专题","知识点"};
    public static readonly string[] CATE_TYPE_FOUR_8 = new string[]{"教材","知识点","作文","阅读","历年真题","专题"};


    public static readonly string[] CATE_TYPE_FOUR_9 = new string[]{"教材","知识点","历年真题","专题"};
    // Start is called before the first frame update
    void Start()
    {
        // Opens or creates the database file with the given password.
        query = new Query("tempDatabase.db", "password");
        // All four tables are dropped and recreated before any insert, so every run starts from
        // empty tables and ids restart from 1.
        CreateTable_ek_category_root();
        CreateTable_ek_category_second();
        buildCateTable();
        // Inserts run top-down because each level looks up its parent rows by title or id in the
        // table above.
        inseartCateData_ek_category_root();
        inseartCateData_ek_category_second();
        inseartCateData_ek_category_third();
        inseartCateData_ek_category_four();
        Debug.Log("end");
    }
    /// <summary>
    /// Recreates the third and fourth level tables.
    /// </summary>
    void buildCateTable()
    {
        CreateTable_ek_category_third();
        CreateTable_ek_category_four();
    }
   
    /// <summary>
    /// Fills ek_category_root with a placeholder row and then one row per CATE_TYPE_ROOT title.
    /// </summary>
    void inseartCateData_ek_category_root(bool isFirst=true)
    {
        string[] ROOT = CATE_TYPE_ROOT;
        string[] columnArray = new string[] {"title","parentid","position","treelevel","path"};
        // Placeholder row titled "root". On a fresh table it gets id 1, and the hard-coded
        // parentid "1" in the loop below points at it.
        string[] valuesArray = new string[] {"root","0","0","0","0"};
        query.INSERT("ek_category_root",columnArray,valuesArray);
        EvroRo.ek_category_root[] dataArray = query.SELECT<ek_category_root>("ORDER BY id DESC LIMIT 1");
        var cateData = dataArray[0];
        // With isFirst false the placeholder is removed again, but cateData keeps its id so the
        // next predicted id still follows it.
        if (!isFirst)
        {
            query.DELETE<ek_category_root>("WHERE id =" + cateData.Id);
        }
        // cateData is re-read after each insert so it always holds the newest row, whose id plus
        // one predicts the id of the next row.
        for (int i = 0; i < ROOT.Length; i++)
        {
            var title = ROOT[i];
            // Example on a fresh table: the placeholder is id 1, so the first title gets path
            // "1/2", the second "1/3", and 基础课程 at index 1 becomes id 3.
            string[] valuesArray2 = new string[] {title,"1",i.ToString(),"1","1/"+(cateData.Id+1)};
            query.INSERT("ek_category_root",columnArray,valuesArray2);
            dataArray = query.SELECT<ek_category_root>("ORDER BY id DESC LIMIT 1");
            cateData = dataArray[0];
        }
    }
    /// <summary>
    /// Fills ek_category_second with the children of each root title that has a list in
    /// getSecondArray.
    /// </summary>
    void inseartCateData_ek_category_second(bool isFirst = true)
    {
        string[] ROOT = CATE_TYPE_ROOT;
        string[] columnArray = new string[] {"title","parentid","position","treelevel","path"};
        string[] valuesArray = new string[] {"root","0","0","0","0"};
        EvroRo.ek_category_second prevCateData = null;
        // With isFirst true no placeholder is inserted, and prediction starts at id 1, so the
        // table is assumed empty as it is right after CreateTable. Otherwise a placeholder is
        // inserted and deleted only to learn the next id.
        if(isFirst){
            
        }else{
            query.INSERT("ek_category_second",columnArray,valuesArray);
            EvroRo.ek_category_second[] dataArray = query.SELECT<ek_category_second>("ORDER BY id DESC LIMIT 1");
            prevCateData = dataArray[0]; 
            query.DELETE<ek_category_second>("WHERE id =" + prevCateData.Id);
        }
        
        // Starts at 1, skipping root entry 0, which has no child list in getSecondArray.
        for (int i = 1; i < ROOT.Length; i++)
        {
            var title = ROOT[i];
            // Looks up the root row by title and takes the first match. Root titles are distinct,
            // so there is one match.
            EvroRo.ek_category_root[] dataArray = query.SELECT<ek_category_root>("ek_category_root.title",title);
            EvroRo.ek_category_root rootData = dataArray[0];
            var cateArray = getSecondArray(rootData.Title);
            // Root titles without a child list, such as 热门课程, add no rows.
            if(cateArray != null){
                for (int j = 0; j < cateArray.Length; j++)
                {
                    var levelTitle = cateArray[j];
                    // Predicted id of the row about to be inserted: 1 for the first row of an
                    // empty table, otherwise the last inserted id plus one.
                    var lastId = 1;
                    if(prevCateData != null){
                        lastId =  prevCateData.Id+1;
                    }
                    // Example: 少儿, the first child of 基础课程 (root id 3) in an empty table, gets
                    // parentid 3, position 0 and path "1/3/1".
                    string[] valuesArray2 = new string[] {levelTitle,rootData.Id.ToString(),j.ToString(),"2","1/"+rootData.Id+"/"+lastId};
                    query.INSERT("ek_category_second",columnArray,valuesArray2);
                    // Re-reads the newest row so the next prediction follows the actual id.
                    EvroRo.ek_category_second[] dataArray2 = query.SELECT<ek_category_second>("ORDER BY id DESC LIMIT 1");
                    prevCateData = dataArray2[0];
                }
            }
        }
    }
    /// <summary>
    /// Maps a root title to its second-level titles; unknown titles return null.
    /// </summary>
    string[] getSecondArray(string cateStr){
        string[] array = null;
        switch(cateStr){
            case "基础课程":
                array = CATE_TYPE_ROOT_1;
            break;
            case "高等课程":
                array = CATE_TYPE_ROOT_2;
            break;
            case "专业课程":
                array = CATE_TYPE_ROOT_3;
            break;
            case "公共培训课程":
                array = CATE_TYPE_ROOT_4;
            break;
        }
        return array;
    }
    /// <summary>
    /// Maps a second-level title to its third-level titles. Only the eight titles from
    /// CATE_TYPE_ROOT_1 and _2 have lists, the rest return null.
    /// </summary>
    string[] getThirdArray(string cateStr){
        string[] array = null;
        switch(cateStr){
            case "少儿":
                array = CATE_TYPE_SECOND_1;
            break;
            case "小学":
                array = CATE_TYPE_SECOND_2;
            break;
            case "中学":
                array = CATE_TYPE_SECOND_3;
            break;
            case "高中":
                array = CATE_TYPE_SECOND_4;
            break;
            case "大学":
                array = CATE_TYPE_SECOND_5;
            break;
            case "专科":
                array = CATE_TYPE_SECOND_6;
            break;
            case "硕士":
                array = CATE_TYPE_SECOND_7;
            break;
            case "博士":
                array = CATE_TYPE_SECOND_8;
            break;
        }
        return array;
    }
    /// <summary>
    /// Fills ek_category_third using the same id prediction as the second level, but extends the
    /// parent's stored path instead of building it from the root.
    /// </summary>
    void inseartCateData_ek_category_third(bool isFirst = true)
    {
        var ROOT = CATE_TYPE_ROOT;
        // Every second-level title in the order they were inserted: 19 titles from
        // CATE_TYPE_ROOT_1 to _4.
        List<string> allRootList = new List<string>(CATE_TYPE_ROOT_1);
        allRootList.AddRange(CATE_TYPE_ROOT_2);
        allRootList.AddRange(CATE_TYPE_ROOT_3);
        allRootList.AddRange(CATE_TYPE_ROOT_4);
        string[] columnArray = new string[] {"title","parentid","position","treelevel","path"};
        string[] valuesArray = new string[] {"root","0","0","0","0"};
        EvroRo.ek_category_third prevCateData = null;
        if(isFirst){
            
        }else{
            query.INSERT("ek_category_third",columnArray,valuesArray);
            EvroRo.ek_category_third[] dataArray = query.SELECT<ek_category_third>("ORDER BY id DESC LIMIT 1");
            prevCateData = dataArray[0];
            query.DELETE<ek_category_third>("WHERE id =" + prevCateData.Id);
        }
        
        for (int i = 0; i < allRootList.Count; i++)
        {
            var title = allRootList[i];
            // Takes the first second-level row with this title. The titles in CATE_TYPE_ROOT_1 to
            // _4 do not repeat, so there is one match.
            EvroRo.ek_category_second[] dataArray = query.SELECT<ek_category_second>("ek_category_second.title",title);
            EvroRo.ek_category_second categoryData = dataArray[0];
            var cateArray = getThirdArray(categoryData.Title);
            // Titles such as 会计 have no third-level list and add nothing.
            if(cateArray != null){
                for (int j = 0; j < cateArray.Length; j++)
                {
                    var levelTitle = cateArray[j];
                    var lastId =1;
                    if(prevCateData != null){
                        lastId =  prevCateData.Id+1;
                    }
                    // Example: the first third-level row, 认知 under 少儿 (id 1, path "1/3/1"), gets
                    // path "1/3/1/1".
                    string[] valuesArray2 = new string[] {levelTitle,categoryData.Id.ToString(),j.ToString(),"3",categoryData.Path+"/"+lastId};
                    query.INSERT("ek_category_third",columnArray,valuesArray2);
                    EvroRo.ek_category_third[] dataArray2 = query.SELECT<ek_category_third>("ORDER BY id DESC LIMIT 1");
                    prevCateData = dataArray2[0];
                }
            }
        }
    }
    /// <summary>
    /// Keys join a second-level title and a third-level title with "|"; only nine keys return a
    /// list, all others return null.
    /// </summary>
    string[] getFourArray(string cateStr){
        string[] array = null;
        switch(cateStr){
            case "小学|英语":
                array = CATE_TYPE_FOUR_1;
            break;
            case "小学|语文":
                array = CATE_TYPE_FOUR_2;
            break;
            case "小学|数学":
                array = CATE_TYPE_FOUR_3;
            break;
            case "中学|英语":
                array = CATE_TYPE_FOUR_4;
            break;
            case "中学|语文":
                array = CATE_TYPE_FOUR_5;
            break;
            case "中学|数学":
                array = CATE_TYPE_FOUR_6;
            break;
            case "高中|英语":
                array = CATE_TYPE_FOUR_7;
            break;
            case "高中|语文":
                array = CATE_TYPE_FOUR_8;
            break;
            case "高中|数学":
                array = CATE_TYPE_FOUR_9;
            break;
        }
        return array;
    }
    /// <summary>
    /// Fills ek_category_four for every third-level row whose parent and own titles form a known
    /// key.
    /// </summary>
    void inseartCateData_ek_category_four(bool isFirst = true)
    {
        var ROOT = CATE_TYPE_ROOT;
         // Reads every third-level row, so this must run after inseartCateData_ek_category_third.
         EvroRo.ek_category_third[] thirdCategory = query.SELECT<ek_category_third>(string.Empty);
        string[] columnArray = new string[] {"title","parentid","position","treelevel","path"};
        string[] valuesArray = new string[] {"root","0","0","0","0"};
        EvroRo.ek_category_four prevCateData = null;
        if(isFirst){
            
        }else{
            query.INSERT("ek_category_four",columnArray,valuesArray);
            EvroRo.ek_category_four[] dataArray = query.SELECT<ek_category_four>("ORDER BY id DESC LIMIT 1");
            prevCateData = dataArray[0];
            query.DELETE<ek_category_four>("WHERE id =" +prevCateData.Id);
        }
        
        for (int i = 0; i < thirdCategory.Length; i++)
        {
            EvroRo.ek_category_third thirdLevel = thirdCategory[i];
            // Finds the second-level parent by the stored parentid, because the third-level title
            // alone cannot tell 小学 英语 from 中学 英语.
            EvroRo.ek_category_second[] dataArray = query.SELECT<ek_category_second>("ek_category_second.id",thirdLevel.Parentid);
            EvroRo.ek_category_second secondLevel = dataArray[0];
            // Example: 英语 under 小学 gives key "小学|英语", which selects CATE_TYPE_FOUR_1.
            string key = secondLevel.Title+"|"+thirdLevel.Title;
            var fourArray = getFourArray(key);
            if(fourArray != null){
                for (int j = 0; j < fourArray.Length; j++)
                {
                    var fourTitle = fourArray[j];
                    var lastId = 1;
                    if(prevCateData != null){
                        lastId =  prevCateData.Id+1;
                    }
                    // Extends the third-level path with the predicted id of the new row, as the
                    // other levels do.
                    string[] valuesArray2 = new string[] {fourTitle,thirdLevel.Id.ToString(),j.ToString(),"4",thirdLevel.Path+"/"+lastId};
                    query.INSERT("ek_category_four",columnArray,valuesArray2);
                    
                    EvroRo.ek_category_four[] dataArray2 = query.SELECT<ek_category_four>("ORDER BY id DESC LIMIT 1");
                    prevCateData = dataArray2[0];
                }
            }
        }
    }
   

    /// <summary>
    /// Sets version to "2" on every root row and writes each row back by its id.
    /// </summary>
    void updateData_ek_category_root(){
         var ROOT = CATE_TYPE_ROOT;
         EvroRo.ek_category_root[] dataArray = query.SELECT<ek_category_root>(string.Empty);
         foreach (var item in dataArray)
         {
             item.Version = "2";
            query.UPDATE<ek_category_root>(item,"id",item.Id);
         }
    }
    /// <summary>
    /// Adds a parentname text column defaulting to empty to all four tables. SQLite rejects adding
    /// a column that already exists, so this can succeed only once per table.
    /// </summary>
    void addTableRow(){
        query.ExecuteNonQuery("ALTER TABLE ek_category_root ADD parentname TEXT NOT NULL DEFAULT ''");
        query.ExecuteNonQuery("ALTER TABLE ek_category_second ADD parentname TEXT NOT NULL DEFAULT ''");
        query.ExecuteNonQuery("ALTER TABLE ek_category_third ADD parentname TEXT NOT NULL DEFAULT ''");
        query.ExecuteNonQuery("ALTER TABLE ek_category_four ADD parentname TEXT NOT NULL DEFAULT ''");
    }
    /// <summary>
    /// Drops any existing table, which discards its rows, and then recreates it.
    /// </summary>
    void CreateTable_ek_category_root()
    {
        string query2 = "DROP TABLE IF EXISTS \"ek_category_root\"";
        query.ExecuteQuery(query2);
        // All four level tables share this schema; AUTOINCREMENT keeps new ids above every id used
        // before, which the id prediction relies on after a placeholder is deleted.
        query2 = "CREATE TABLE \"ek_category_root\" ( \"id\" INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, \"title\" TEXT NOT NULL DEFAULT '', \"parentid\" INTEGER NOT NULL DEFAULT '0', \"position\" INTEGER NOT NULL DEFAULT '0', \"treelevel\" INTEGER NOT NULL DEFAULT '0', \"path\" TEXT NOT NULL DEFAULT '', \"visible\" INTEGER NOT NULL DEFAULT '1', \"version\" INTEGER NOT NULL DEFAULT '0')";
        query.ExecuteQuery(query2);
    }
    void CreateTable_ek_category_second()
    {
        string query2 = "DROP TABLE IF EXISTS \"ek_category_second\"";
        query.ExecuteQuery(query2);
        query2 = "CREATE TABLE \"ek_category_second\" ( \"id\" INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, \"title\" TEXT NOT NULL DEFAULT '', \"parentid\" INTEGER NOT NULL DEFAULT '0', \"position\" INTEGER NOT NULL DEFAULT '0', \"treelevel\" INTEGER NOT NULL DEFAULT '0', \"path\" TEXT NOT NULL DEFAULT '', \"visible\" INTEGER NOT NULL DEFAULT '1', \"version\" INTEGER NOT NULL DEFAULT '0')";
        query.ExecuteQuery(query2);
    }
    void CreateTable_ek_category_third()
    {
        string query2 = "DROP TABLE IF EXISTS \"ek_category_third\"";
        query.ExecuteQuery(query2);
        query2 = "CREATE TABLE \"ek_category_third\" ( \"id\" INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, \"title\" TEXT NOT NULL DEFAULT '', \"parentid\" INTEGER NOT NULL DEFAULT '0', \"position\" INTEGER NOT NULL DEFAULT '0', \"treelevel\" INTEGER NOT NULL DEFAULT '0', \"path\" TEXT NOT NULL DEFAULT '', \"visible\" INTEGER NOT NULL DEFAULT '1', \"version\" INTEGER NOT NULL DEFAULT '0')";
        query.ExecuteQuery(query2);
    }
    void CreateTable_ek_category_four()
    {
        string query2 = "DROP TABLE IF EXISTS \"ek_category_four\"";
        query.ExecuteQuery(query2);
        query2 = "CREATE TABLE \"ek_category_four\" ( \"id\" INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, \"title\" TEXT NOT NULL DEFAULT '', \"parentid\" INTEGER NOT NULL DEFAULT '0', \"position\" INTEGER NOT NULL DEFAULT '0', \"treelevel\" INTEGER NOT NULL DEFAULT '0', \"path\" TEXT NOT NULL DEFAULT '', \"visible\" INTEGER NOT NULL DEFAULT '1', \"version\" INTEGER NOT NULL DEFAULT '0')";
        query.ExecuteQuery(query2);
    }
}
