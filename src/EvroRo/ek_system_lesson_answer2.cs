/*
 * Holds one row of ek_system_lesson_answer2 as a mutable object with pass-through properties. Each
 * row stores both askid and answerid, along with userid and lessonid. It also keeps likeit and
 * unlikeit, content, one image string and a date string.
 */
using ElroLin;

namespace EvroRo
{
    [Table("ek_system_lesson_answer2")]
    public class ek_system_lesson_answer2
    {
        [Column(DataConstraints.AI)]
        private int id;
        private int askid;
        /// <summary>
        /// askid and answerid are set independently; nothing here checks that they agree with each
        /// other.
        /// </summary>
        private int answerid;
        private int userid;
        private int lessonid;
        /// <summary>
        /// likeit and unlikeit are separate stored ints, not computed, and nothing stops either
        /// from going negative.
        /// </summary>
        private int likeit;
        private int unlikeit;
        private int visible;
        private string date = string.Empty;
        private string content = string.Empty;
        /// <summary>
        /// image is a single string starting empty, unlike the images field of
        /// ek_system_lesson_answer.
        /// </summary>
        private string image = string.Empty;

        public ek_system_lesson_answer2()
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
        
        public int Answerid
        {
            get{return answerid;}
            set{answerid = value;}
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

        public string Image
        {
            get{return image;}
            set{image = value;}
        }
        
        public int Likeit
        {
            get{return likeit;}
            set{likeit = value;}
        }

        public int Unlikeit
        {
            get{return unlikeit;}
            set{unlikeit = value;}
        }
        
        public int Visible
        {
            get{return visible;}
            set{visible = value;}
        }
    }
}
