/*
 * Holds one row of ek_lesson_wrong_feedback as a mutable object whose properties read and write
 * private fields directly. Besides the user, lesson and skill ids, it has examid, cateid and
 * subjectid. Its text fields are title, extratitle, info, options, content, screenshot, analysis
 * and descript. No member derives or checks a value, so whoever fills the object must keep the ids
 * consistent.
 */
using System;
using ElroLin;

namespace EvroRo
{
    [Table("ek_lesson_wrong_feedback")]
    public class ek_lesson_wrong_feedback
    {
        /// <summary>
        /// id is the only field marked with DataConstraints.AI; it starts at 0 like every other int
        /// field.
        /// </summary>
        [Column(DataConstraints.AI)]
        private int id;
        private int userid;
        private int lessonid;
        private int skillid;
        /// <summary>
        /// examid, cateid and subjectid are independent ints; all three are 0 on a new instance,
        /// and no member checks them against each other.
        /// </summary>
        private int examid;
        private int cateid;
        private int subjectid;
        private int type;
        /// <summary>
        /// status and position accept any int, negatives included; the class gives no meaning to
        /// particular values.
        /// </summary>
        private int status;
        private int position;
        private int push;
        private int visible;
        /// <summary>
        /// Every string field starts as string.Empty; a setter that receives null stores null, so
        /// the non-null start holds only until then.
        /// </summary>
        private string title = string.Empty;
        private string extratitle = string.Empty;
        private string info = string.Empty;
        /// <summary>
        /// options is a single string; any list it holds must be split and joined outside this
        /// class.
        /// </summary>
        private string options = string.Empty;
        private string photo = string.Empty;
        private string content = string.Empty;
        private string screenshot = string.Empty;
        private string analysis = string.Empty;
        private string descript = string.Empty;
        /// <summary>
        /// The three date fields are unparsed strings, so their format is whatever the setter was
        /// given.
        /// </summary>
        private string builddate = string.Empty;
        private string clientdate = string.Empty;
        private string serverdate = string.Empty;
        /// <summary>
        /// version defaults to the text "0" rather than a number.
        /// </summary>
        private string version = "0";

        public ek_lesson_wrong_feedback()
        {
        }
        
        public int Id
        {
            get{return id;}
            set{id = value;}
        }
        
        public int Userid
        {
            get{return userid;}
            set{userid = value;}
        }
        
        public int Lessonid
        {
            get{return lessonid;}
            set{lessonid = value;}
        }
        
        public int Skillid
        {
            get{return skillid;}
            set{skillid = value;}
        }
        
        public int Examid
        {
            get{return examid;}
            set{examid = value;}
        }
        
        public int Cateid
        {
            get{return cateid;}
            set{cateid = value;}
        }
        
        public int Subjectid
        {
            get{return subjectid;}
            set{subjectid = value;}
        }
        
        public int Type
        {
            get{return type;}
            set{type = value;}
        }
        
        public int Status
        {
            get{return status;}
            set{status = value;}
        }

        public string Photo
        {
            get{return photo;}
            set{photo = value;}
        }

        public string Title
        {
            get{return title;}
            set{title = value;}
        }

        public string Extratitle
        {
            get{return extratitle;}
            set{extratitle = value;}
        }

        public string Info
        {
            get{return info;}
            set{info = value;}
        }
        
        public string Options
        {
            get{return options;}
            set{options = value;}
        }
        
        public string Builddate
        {
            get{return builddate;}
            set{builddate = value;}
        }

        public string Clientdate
        {
            get{return clientdate;}
            set{clientdate = value;}
        }
        
        public string Serverdate
        {
            get{return serverdate;}
            set{serverdate = value;}
        }
       
        public string Content
        {
            get{return content;}
            set{content = value;}
        }
        
        public string Analysis
        {
            get{return analysis;}
            set{analysis = value;}
        }
        
        public string Descript
        {
            get{return descript;}
            set{descript = value;}
        }
        
        public string Screenshot
        {
            get{return screenshot;}
            set{screenshot = value;}
        }
        
        public int Position
        {
            get{return position;}
            set{position = value;}
        }
        
        public int Push
        {
            get{return push;}
            set{push = value;}
        }
        
        public int Visible
        {
            get{return visible;}
            set{visible = value;}
        }

        public string Version
        {
            get{return version;}
            set{version = value;}
        }
    }
}
