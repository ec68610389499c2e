/*
 * Holds one row of ek_system_lesson_ask as a mutable object whose properties read and write
 * private fields unchanged. Next to the user, lesson and skill ids, it keeps a category as both
 * categoryid and categorypath. It also holds content and images text, the favorite, status, type
 * and isadd ints, the gif1 and gif2 pair, and three date strings.
 */
using System;
using ElroLin;

namespace EvroRo
{
    [Table("ek_system_lesson_ask")]
    public class ek_system_lesson_ask
    {
        [Column(DataConstraints.AI)]
        private int id;
        private int userid;
        private int lessonid;
        private int skillid;
        /// <summary>
        /// categoryid and categorypath are set separately; changing one does not update the other.
        /// </summary>
        private int categoryid;
        /// <summary>
        /// favorite is a stored int, not derived from ek_system_favorite rows or from anything else
        /// in this class.
        /// </summary>
        private int favorite;
        private int status;
        private int type;
        /// <summary>
        /// gif1 is an int and gif2 a string; only their names link them.
        /// </summary>
        private int gif1;
        /// <summary>
        /// isadd, status and type accept any int, and each is 0 on a fresh instance.
        /// </summary>
        private int isadd;
        private int systemid;
        private int visible;
        private string categorypath = string.Empty;
        /// <summary>
        /// builddate, clientdate and serverdate are unparsed text.
        /// </summary>
        private string builddate = string.Empty;
        private string content = string.Empty;
        /// <summary>
        /// images is one string that starts empty; a setter may store null.
        /// </summary>
        private string images = string.Empty;
        private string gif2 = string.Empty;
        private string clientdate = string.Empty;
        private string serverdate = string.Empty;

        public ek_system_lesson_ask()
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
        
        public int Categoryid
        {
            get{return categoryid;}
            set{categoryid = value;}
        }
        
        public string Categorypath
        {
            get{return categorypath;}
            set{categorypath = value;}
        }
        
        public string Builddate
        {
            get{return builddate;}
            set{builddate = value;}
        }
        
        public string Content
        {
            get{return content;}
            set{content = value;}
        }

        public string Images
        {
            get{return images;}
            set{images = value;}
        }

        public int Favorite
        {
            get{return favorite;}
            set{favorite = value;}
        }
        
        public int Status
        {
            get{return status;}
            set{status = value;}
        }
        
        public int Type
        {
            get{return type;}
            set{type = value;}
        }
        
        public int Gif1
        {
            get{return gif1;}
            set{gif1 = value;}
        }

        public string Gif2
        {
            get{return gif2;}
            set{gif2 = value;}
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
        
        public int Isadd
        {
            get{return isadd;}
            set{isadd = value;}
        }
        
        public int Systemid
        {
            get{return systemid;}
            set{systemid = value;}
        }
        
        public int Visible
        {
            get{return visible;}
            set{visible = value;}
        }
    }
}
