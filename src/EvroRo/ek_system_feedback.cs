/*
 * Holds one row of ek_system_feedback as a mutable object whose properties read and write private
 * fields with no checks. Its fields match ek_lesson_feedback, except that it has a single star
 * value and no star1 to star4.
 */
using System;
using ElroLin;

namespace EvroRo
{
    [Table("ek_system_feedback")]
    public class ek_system_feedback
    {
        [Column(DataConstraints.AI)]
        private int id;
        private int userid;
        private int lessonid;
        private int skillid;
        private int type;
        /// <summary>
        /// star accepts any int; no range is enforced, so the 0 of a fresh instance or a negative
        /// value passes through.
        /// </summary>
        private int star;
        /// <summary>
        /// push and visible are plain ints that start at 0; the class gives no meaning to
        /// particular values.
        /// </summary>
        private int push;
        private int visible;
        /// <summary>
        /// Strings start as string.Empty, but a setter stores null if given null.
        /// </summary>
        private string title = string.Empty;
        private string content = string.Empty;
        private string photo = string.Empty;
        /// <summary>
        /// builddate, clientdate and serverdate are three independent strings; none is derived from
        /// another.
        /// </summary>
        private string builddate = string.Empty;
        private string clientdate = string.Empty;
        private string serverdate = string.Empty;
        /// <summary>
        /// version defaults to the text "0".
        /// </summary>
        private string version = "0";

        public ek_system_feedback()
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
