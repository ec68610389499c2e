/*
 * Declares four plain record classes whose instances mirror rows of the tables named in their
 * Table attributes. Each class holds only private fields with declared defaults and public
 * properties that read and write those fields directly. No member does any work beyond storing a
 * value: there is no validation, no computed field and no link between the classes, so keeping
 * counts, rates or dates consistent is up to the code that fills them. A new instance starts with
 * every int at 0 and every string at string.Empty or "0". Some names recur with different types:
 * rate is a string in ek_user_records and ek_user_lesson_examlist_records but an int in
 * ek_user_skill_cate_records.
 */
using UnityEngine;
using ElroLin;

namespace EvroRo
{
    /// <summary>
    /// 用户课程考核练习表
    /// </summary>
    [Table ("ek_user_lesson_examlist_records", false)]
    public class ek_user_lesson_examlist_records
    {
        /// <summary>
        /// id is the only field in this class with a Column attribute; it starts at 0 and, like
        /// every field here, changes only through its property.
        /// </summary>
        [Column (DataConstraints.AI)]
        private int id            = 0;
        /// <summary>
        /// The int keys userid through scopevalue all default to 0, and nothing here checks that
        /// they point at existing rows or are positive.
        /// </summary>
        private int userid        = 0;
        private int lessonid      = 0;
        private int skillid       = 0;
        private int examid        = 0;
        private int examtype      = 0;
        private int scopevalue    = 0;
        
        /// <summary>
        /// title, info and examscope start as string.Empty rather than null, so an untouched
        /// instance returns empty text from their properties.
        /// </summary>
        private string title      = string.Empty;
        private string info       = string.Empty;
        private string examscope  = string.Empty;
        
        /// <summary>
        /// timetype and showanswer are plain ints that default to 0; the class defines no named
        /// values for them, so any int is accepted.
        /// </summary>
        private int timetype      = 0;
        private int showanswer    = 0;
        
        /// <summary>
        /// score and rate are strings that start as "0" instead of empty, so an unset result reads
        /// as "0"; the class never parses them into numbers.
        /// </summary>
        private string score      = "0";
        private string rate       = "0";
        
        /// <summary>
        /// alltime and usedtime are kept as text with no format enforced, and both are empty on an
        /// unset instance.
        /// </summary>
        private string alltime    = string.Empty;
        private string usedtime   = string.Empty;
        
        /// <summary>
        /// These counts are independent: nothing keeps docount plus undocount equal to
        /// subjectcount, so with subjectcount 10 and docount 7, undocount stays 0 until it is set
        /// to 3.
        /// </summary>
        private int subjectcount  = 0;
        private int docount       = 0;
        private int undocount     = 0;
        private int status        = 0;
        
        /// <summary>
        /// wrongcount and rightcount are likewise set separately and are not derived from docount
        /// or from each other.
        /// </summary>
        private int wrongcount    = 0;
        private int rightcount    = 0;
        
        /// <summary>
        /// The three date fields hold text; the class neither parses nor compares them, so any
        /// ordering depends on the format callers write.
        /// </summary>
        private string builddate  = string.Empty;
        private string clientdate = string.Empty;
        private string serverdate = string.Empty;
        /// <summary>
        /// push defaults to 0 like the other ints, and the class attaches no meaning to its values.
        /// </summary>
        private int push          = 0;

        /// <summary>
        /// The explicit public parameterless constructor has an empty body, so a new instance holds
        /// exactly the declared field defaults.
        /// </summary>
        public ek_user_lesson_examlist_records () { }

        /// <summary>
        /// Each property below reads or writes its field directly with no checks, so a setter can
        /// store null into a string field and replace its empty default.
        /// </summary>
        public int Id {
            get { return id; }
            set { id = value; }
        }

        public int Userid {
            get { return userid; }
            set { userid = value; }
        }

        public int Lessonid {
            get { return lessonid; }
            set { lessonid = value; }
        }

        public int Skillid {
            get { return skillid; }
            set { skillid = value; }
        }

        public int Examid {
            get { return examid; }
            set { examid = value; }
        }

        public int Examtype {
            get { return examtype; }
            set { examtype = value; }
        }

        public int Scopevalue {
            get { return scopevalue; }
            set { scopevalue = value; }
        }

        public string Title {
            get { return title; }
            set { title = value; }
        }

        public string Info {
            get { return info; }
            set { info = value; }
        }
        
        public string Examscope {
            get { return examscope; }
            set { examscope = value; }
        }

        public int Timetype {
            get { return timetype; }
            set { timetype = value; }
        }

        public int Showanswer {
            get { return showanswer; }
            set { showanswer = value; }
        }

        /// <summary>
        /// Score accepts any string, so a numeric score must be turned into text first; for
        /// example, 85 is stored as "85".
        /// </summary>
        public string Score {
            get { return score; }
            set { score = value; }
        }

        public string Rate {
            get { return rate; }
            set { rate = value; }
        }

        public string Alltime {
            get { return alltime; }
            set { alltime = value; }
        }

        public string Usedtime {
            get { return usedtime; }
            set { usedtime = value; }
        }

        public int Subjectcount {
            get { return subjectcount; }
            set { subjectcount = value; }
        }

        public int Docount {
            get { return docount; }
            set { docount = value; }
        }

        public int Undocount {
            get { return undocount; }
            set { undocount = value; }
        }

        /// <summary>
        /// Status accepts any int; the class defines no set of valid states.
        /// </summary>
        public int Status {
            get { return status; }
            set { status = value; }
        }

        public int Wrongcount {
            get { return wrongcount; }
            set { wrongcount = value; }
        }

        public int Rightcount {
            get { return rightcount; }
            set { rightcount = value; }
        }

        public string Builddate {
            get { return builddate; }
            set { builddate = value; }
        }

        public string Clientdate {
            get { return clientdate; }
            set { clientdate = value; }
        }

        public string Serverdate {
            get { return serverdate; }
            set { serverdate = value; }
        }
        
        public int Push {
            get { return push; }
            set { push = value; }
        }
    }

    /// <summary>
    /// 用户课程笔记本表
    /// </summary>
    [Table ("ek_user_lesson_notebook", false)]
    public class ek_user_lesson_notebook
    {
        /// <summary>
        /// As in the other classes, only id is marked with Column, and all ints below start at 0.
        /// </summary>
        [Column (DataConstraints.AI)]
        private int id            = 0;
        private int userid        = 0;
        private int lessonid      = 0;
        private int skillid       = 0;
        private int examid        = 0;
        private int cateid        = 0;
        private int subjectid     = 0;
        private int type          = 0;
        
        /// <summary>
        /// push and visible are ints that default to 0, with no range enforced.
        /// </summary>
        private int push          = 0;
        private int visible       = 0;
        
        /// <summary>
        /// The text fields start as string.Empty; photo and content are plain strings that hold
        /// whatever text the caller assigns.
        /// </summary>
        private string title      = string.Empty;
        private string extratitle = string.Empty;
        private string content    = string.Empty;
        private string photo      = string.Empty;
        
        private string info       = string.Empty;
        private string descript   = string.Empty;
        private string clientdate = string.Empty;
        private string serverdate = string.Empty;
        /// <summary>
        /// version is a string that starts as "0", not an int, so comparing versions numerically
        /// needs parsing: as ordinal strings, "10" sorts before "9".
        /// </summary>
        private string version    = "0";

        /// <summary>
        /// A new notebook entry holds only the defaults above until its properties are set.
        /// </summary>
        public ek_user_lesson_notebook () { }

        public int Id {
            get { return id; }
            set { id = value; }
        }

        public int Userid {
            get { return userid; }
            set { userid = value; }
        }

        public int Lessonid {
            get { return lessonid; }
            set { lessonid = value; }
        }
        
        public int Cateid {
            get { return cateid; }
            set { cateid = value; }
        }
        
        public int Subjectid {
            get { return subjectid; }
            set { subjectid = value; }
        }

        public int Examid {
            get { return examid; }
            set { examid = value; }
        }

        public int Skillid {
            get { return skillid; }
            set { skillid = value; }
        }
        
        public int Type {
            get { return type; }
            set { type = value; }
        }
        
        public string Title {
            get { return title; }
            set { title = value; }
        }
        
        public string Info {
            get { return info; }
            set { info = value; }
        }

        public string Extratitle {
            get { return extratitle; }
            set { extratitle = value; }
        }
        
        public string Content {
            get { return content; }
            set { content = value; }
        }
        
        public string Photo {
            get { return photo; }
            set { photo = value; }
        }
        
        public string Descript {
            get { return descript; }
            set { descript = value; }
        }

        public string Clientdate {
            get { return clientdate; }
            set { clientdate = value; }
        }

        public string Serverdate {
            get { return serverdate; }
            set { serverdate = value; }
        }
        
        public int Push {
            get { return push; }
            set { push = value; }
        }
        
        public int Visible {
            get { return visible; }
            set { visible = value; }
        }
        
        /// <summary>
        /// Version stores the given text unchanged; nothing increments it when other properties
        /// change.
        /// </summary>
        public string Version {
            get { return version; }
            set { version = value; }
        }
    }

    /// <summary>
    /// 用户练习记录表
    /// </summary>
    [Table ("ek_user_records", false)]
    public class ek_user_records
    {
        /// <summary>
        /// id again carries the only Column attribute; an unset instance keeps the defaults of
        /// every plain field below.
        /// </summary>
        [Column (DataConstraints.AI)]
        private int id               = 0;
        private int userid           = 0;
        private int lessonid         = 0;
        private int cateid           = 0;
        private int subcateid        = 0;
        private int subjectid        = 0;
        private int type             = 0;
        /// <summary>
        /// restudy and the counts that follow are independent ints that default to 0, and none is
        /// computed from another.
        /// </summary>
        private int restudy          = 0;
        private int maincount        = 0;
        private int learncount       = 0;
        private int studycount       = 0;
        private int wrongcount       = 0;
        private int rightcount       = 0;
        /// <summary>
        /// rightuseridcount and wronguseridcount are separate from rightcount and wrongcount, so
        /// setting one pair leaves the other unchanged.
        /// </summary>
        private int rightuseridcount = 0;
        private int wronguseridcount = 0;
        private int visible          = 0;
        private int push             = 0;
        
        /// <summary>
        /// resourceid is a string, unlike the int ids above, so it can hold non-numeric text; it
        /// defaults to empty.
        /// </summary>
        private string resourceid    = string.Empty;
        private string title         = string.Empty;
        private string rightanswer   = string.Empty;
        private string wronganswer   = string.Empty;
        /// <summary>
        /// rate starts as "0" and is not recalculated when rightcount or wrongcount change: with 3
        /// right and 1 wrong it stays "0" until a caller sets it.
        /// </summary>
        private string rate          = "0";

        private string builddate     = string.Empty;
        private string clientdate    = string.Empty;
        private string serverdate    = string.Empty;

        /// <summary>
        /// The constructor adds no work, so every field keeps the default declared above.
        /// </summary>
        public ek_user_records () { }

        public int Id {
            get { return id; }
            set { id = value; }
        }
        
        public string Title {
            get { return title; }
            set { title = value; }
        }
        
        public string Resourceid {
            get { return resourceid; }
            set { resourceid = value; }
        }

        public int Userid {
            get { return userid; }
            set { userid = value; }
        }

        public int Lessonid {
            get { return lessonid; }
            set { lessonid = value; }
        }
        
        public int Cateid {
            get { return cateid; }
            set { cateid = value; }
        }
        
        public int Subcateid {
            get { return subcateid; }
            set { subcateid = value; }
        }
        
        public int Subjectid {
            get { return subjectid; }
            set { subjectid = value; }
        }
        
        public int Restudy {
            get { return restudy; }
            set { restudy = value; }
        }
        
        public int Type {
            get { return type; }
            set { type = value; }
        }
        
        public int Maincount {
            get { return maincount; }
            set { maincount = value; }
        }
        
        public int Learncount {
            get { return learncount; }
            set { learncount = value; }
        }
        
        public int Studycount {
            get { return studycount; }
            set { studycount = value; }
        }

        public int Wrongcount {
            get { return wrongcount; }
            set { wrongcount = value; }
        }

        public int Rightcount {
            get { return rightcount; }
            set { rightcount = value; }
        }
        
        public int Rightuseridcount {
            get { return rightuseridcount; }
            set { rightuseridcount = value; }
        }

        public int Wronguseridcount {
            get { return wronguseridcount; }
            set { wronguseridcount = value; }
        }
        
        public string Rightanswer {
            get { return rightanswer; }
            set { rightanswer = value; }
        }

        /// <summary>
        /// Rate stores whatever text it is given; no percentage or ratio format is enforced.
        /// </summary>
        public string Rate {
            get { return rate; }
            set { rate = value; }
        }
        
        public string Wronganswer {
            get { return wronganswer; }
            set { wronganswer = value; }
        }
        
        public string Builddate {
            get { return builddate; }
            set { builddate = value; }
        }

        public string Clientdate {
            get { return clientdate; }
            set { clientdate = value; }
        }

        public string Serverdate {
            get { return serverdate; }
            set { serverdate = value; }
        }
        
        public int Visible {
            get { return visible; }
            set { visible = value; }
        }
        
        public int Push {
            get { return push; }
            set { push = value; }
        }
    }

    /// <summary>
    /// 用户技能章节记录表
    /// </summary>
    [Table ("ek_user_skill_cate_records", false)]
    public class ek_user_skill_cate_records
    {
        /// <summary>
        /// Only id has the Column attribute here too, and every int field below starts at 0.
        /// </summary>
        [Column (DataConstraints.AI)]
        private int id               = 0;
        private int userid           = 0;
        private int lessonid         = 0;
        private int skillid          = 0;
        /// <summary>
        /// skilltype, skilllocktype, skilldaytype and skilldaytime are plain ints; this class
        /// defines no named values or ranges for them.
        /// </summary>
        private int skilltype        = 0;
        private int skilllocktype    = 0;
        private int skilldaytype     = 0;
        private int skilldaytime     = 0;
        private int cateid           = 0;
        private int subcateid        = 0;
        private int type             = 0;
        private int restudy          = 0;
        private int showcount        = 0;
        /// <summary>
        /// showcount and allcount are independent, and nothing stops showcount from exceeding
        /// allcount.
        /// </summary>
        private int allcount         = 0;
        /// <summary>
        /// rate is an int in this class, while ek_user_records and ek_user_lesson_examlist_records
        /// keep rate as a string, so copying between them needs a conversion such as int.Parse or
        /// ToString.
        /// </summary>
        private int rate             = 0;
        private int studycount       = 0;
        private int wrongcount       = 0;
        private int rightcount       = 0;
        private int rightuseridcount = 0;
        private int wronguseridcount = 0;
        private int push             = 0;
        
        /// <summary>
        /// content and extra start empty and accept any text.
        /// </summary>
        private string content       = string.Empty;
        private string extra         = string.Empty;
        private string clientdate    = string.Empty;
        private string serverdate    = string.Empty;
        /// <summary>
        /// progress is a string starting at "0" and is separate from the int rate; neither one is
        /// derived from the counts.
        /// </summary>
        private string progress      = "0";

        /// <summary>
        /// A fresh record keeps every default until its properties are set; the constructor body is
        /// empty.
        /// </summary>
        public ek_user_skill_cate_records () { }

        public int Id {
            get { return id; }
            set { id = value; }
        }

        public int Userid {
            get { return userid; }
            set { userid = value; }
        }
        
        public int Lessonid {
            get { return lessonid; }
            set { lessonid = value; }
        }

        public int Skillid {
            get { return skillid; }
            set { skillid = value; }
        }

        public int Skilltype {
            get { return skilltype; }
            set { skilltype = value; }
        }

        public int Skilllocktype {
            get { return skilllocktype; }
            set { skilllocktype = value; }
        }

        public int Skilldaytype {
            get { return skilldaytype; }
            set { skilldaytype = value; }
        }

        public int Skilldaytime {
            get { return skilldaytime; }
            set { skilldaytime = value; }
        }

        public int Cateid {
            get { return cateid; }
            set { cateid = value; }
        }

        public int Subcateid {
            get { return subcateid; }
            set { subcateid = value; }
        }
        
        public int Restudy {
            get { return restudy; }
            set { restudy = value; }
        }
        
        public int Showcount {
            get { return showcount; }
            set { showcount = value; }
        }
        
        public int Allcount {
            get { return allcount; }
            set { allcount = value; }
        }
        
        /// <summary>
        /// Rate returns the int field directly, so reading it needs no parsing, unlike Progress.
        /// </summary>
        public int Rate {
            get { return rate; }
            set { rate = value; }
        }
        
        public string Progress {
            get { return progress; }
            set { progress = value; }
        }
        
        public string Content {
            get { return content; }
            set { content = value; }
        }

        public string Extra {
            get { return extra; }
            set { extra = value; }
        }

        public int Type {
            get { return type; }
            set { type = value; }
        }
        
        public int Studycount {
            get { return studycount; }
            set { studycount = value; }
        }
        
        public int Wrongcount {
            get { return wrongcount; }
            set { wrongcount = value; }
        }

        public int Rightcount {
            get { return rightcount; }
            set { rightcount = value; }
        }

        public int Rightuseridcount {
            get { return rightuseridcount; }
            set { rightuseridcount = value; }
        }

        public int Wronguseridcount {
            get { return wronguseridcount; }
            set { wronguseridcount = value; }
        }

        public string Clientdate {
            get { return clientdate; }
            set { clientdate = value; }
        }

        public string Serverdate {
            get { return serverdate; }
            set { serverdate = value; }
        }

        /// <summary>
        /// Push, like every int property here, accepts any int, negatives included.
        /// </summary>
        public int Push {
            get { return push; }
            set { push = value; }
        }
    }
}
