/*
 * Holds one row of ek_system_favorite as a mutable object with pass-through properties. Besides
 * the user, lesson and skill ids, it stores a tablename string and a tableid int side by side,
 * plus a date and content text.
 */
using System;
using ElroLin;

namespace EvroRo
{
    [Table("ek_system_favorite")]
    public class ek_system_favorite
    {
        [Column(DataConstraints.AI)]
        private int id;
        private int userid;
        private int lessonid;
        private int skillid;
        private int type;
        /// <summary>
        /// tableid and tablename are set independently; nothing here checks the name against real
        /// tables or the id against rows.
        /// </summary>
        private int tableid;
        private int visible;
        private string tablename = string.Empty;
        /// <summary>
        /// date is an unparsed string that starts empty.
        /// </summary>
        private string date = string.Empty;
        private string content = string.Empty;

        public ek_system_favorite()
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
        
        public string Tablename
        {
            get{return tablename;}
            set{tablename = value;}
        }
        
        public int Tableid
        {
            get{return tableid;}
            set{tableid = value;}
        }
        
        public string Date
        {
            get{return date;}
            set{date = value;}
        }
        
        public string Content
        {
            get{return content;}
            set{content = value;}
        }

        public int Visible
        {
            get{return visible;}
            set{visible = value;}
        }
    }
}
