/*
 * Holds one row of ek_system_lesson_answer as a mutable object with pass-through properties.
 * Besides the user, lesson and skill ids, it stores askid and systemid. It also keeps likes,
 * iscorrect, content, images and three date strings.
 */
using ElroLin;

namespace EvroRo
{
    [Table("ek_system_lesson_answer")]
    public class ek_system_lesson_answer
    {
        [Column(DataConstraints.AI)]
        private int id;
        private int askid;
        private int userid;
        private int lessonid;
        private int skillid;
        /// <summary>
        /// likes is exposed through the property Like, not Likes, so code using the property name
        /// and code using the field name refer to it differently.
        /// </summary>
        private int likes;
        /// <summary>
        /// iscorrect accepts any int; no member restricts it to two values.
        /// </summary>
        private int iscorrect;
        private int systemid;
        private int visible;
        private string date = string.Empty;
        private string content = string.Empty;
        /// <summary>
        /// images is one string; any list inside it is handled outside this class.
        /// </summary>
        private string images = string.Empty;
        /// <summary>
        /// date, clientdate and serverdate are separate strings with no parsing.
        /// </summary>
        private string clientdate = string.Empty;
        private string serverdate = string.Empty;

        public ek_system_lesson_answer()
        {
        }
        
        public int Id
        {
            get{return id;}
            set{id = value;}
        }

        public int Askid
        {
            get{return askid;}
            set{askid = value;}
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

        public string Images
        {
            get{return images;}
            set{images = value;}
        }
        
        public int Systemid
        {
            get{return systemid;}
            set{systemid = value;}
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

        public int Like
        {
            get{return likes;}
            set{likes = value;}
        }

        public int Iscorrect
        {
            get{return iscorrect;}
            set{iscorrect = value;}
        }

        public int Visible
        {
            get{return visible;}
            set{visible = value;}
        }
    }
}
