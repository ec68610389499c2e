/*
 * Holds one row of the ek_lesson_feedback table as a mutable object. Each public property reads or
 * writes its private field unchanged, with no validation and no derived values. The Table
 * attribute gives the table name, and id is the only field marked with a Column attribute
 * (DataConstraints.AI). Its fields match ek_system_feedback, plus star1 to star4.
 */
using System;
using ElroLin;

namespace EvroRo
{
    [Table("ek_lesson_feedback")]
    public class ek_lesson_feedback
    {
        /// <summary>
        /// id is the one field marked with DataConstraints.AI; like every int field here, it is 0
        /// on a new instance until a setter assigns it.
        /// </summary>
        [Column(DataConstraints.AI)]
        private int id;
        private int userid;
        private int lessonid;
        private int skillid;
        private int type;
        private int star;
        /// <summary>
        /// star1 to star4 are separate ints beside star; nothing here computes star from them or
        /// limits any of the five to a range.
        /// </summary>
        private int star1;
        private int star2;
        private int star3;
        private int star4;
        private int push;
        private int visible;
        /// <summary>
        /// String fields start as string.Empty, so a fresh instance returns empty text rather than
        /// null; the setters accept null and store it as given.
        /// </summary>
        private string title = string.Empty;
        private string content = string.Empty;
        private string photo = string.Empty;
        /// <summary>
        /// builddate, clientdate and serverdate are plain strings; no parsing or format check
        /// happens on get or set.
        /// </summary>
        private string builddate = string.Empty;
        private string clientdate = string.Empty;
        private string serverdate = string.Empty;
        /// <summary>
        /// version defaults to the text "0", not an int, so comparing versions as numbers needs
        /// parsing outside this class.
        /// </summary>
        private string version = "0";

        public ek_lesson_feedback()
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
        
        public int Type
        {
            get{return type;}
            set{type = value;}
        }

        public int Star
        {
            get{return star;}
            set{star = value;}
        }
        
        public int Star1
        {
            get{return star1;}
            set{star1 = value;}
        }
        
        public int Star2
        {
            get{return star2;}
            set{star2 = value;}
        }
        
        public int Star3
        {
            get{return star3;}
            set{star3 = value;}
        }
        
        public int Star4
        {
            get{return star4;}
            set{star4 = value;}
        }
        
        public string Title
        {
            get{return title;}
            set{title = value;}
        }
        
        public string Content
        {
            get{return content;}
            set{content = value;}
        }
        
        public string Photo
        {
            get{return photo;}
            set{photo = value;}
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
