/*
 * Holds one row of ek_user_friends as a mutable object with pass-through properties. It stores
 * userid and friendid along with the f-prefixed fields fname, fjob, fface, fmark, froleid and
 * fvip. It also holds a frienddate string and channelid. ek_user_add_message reuses most of these
 * f names but has no fmark.
 */
using ElroLin;

namespace EvroRo
{
    [Table("ek_user_friends")]
    public class ek_user_friends
    {
        [Column(DataConstraints.AI)]
        private int id;
        private int userid;
        /// <summary>
        /// friendid is a separate int from userid; nothing here stops both from holding the same
        /// value.
        /// </summary>
        private int friendid;
        private int froleid;
        private int fvip;
        /// <summary>
        /// channelid is a plain int that starts at 0.
        /// </summary>
        private int channelid;
        private string fname = string.Empty;
        private string fjob = string.Empty;
        private string fface = string.Empty;
        /// <summary>
        /// fmark appears only in this class among the f fields; it starts empty.
        /// </summary>
        private string fmark = string.Empty;
        /// <summary>
        /// frienddate is unparsed text with no format check.
        /// </summary>
        private string frienddate = string.Empty;

        public ek_user_friends()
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
        
        public int Friendid
        {
            get{return friendid;}
            set{friendid = value;}
        }
        
        public string Fname
        {
            get{return fname;}
            set{fname = value;}
        }
        
        public string Fjob
        {
            get{return fjob;}
            set{fjob = value;}
        }
        
        public string Fface
        {
            get{return fface;}
            set{fface = value;}
        }
        
        public string Fmark
        {
            get{return fmark;}
            set{fmark = value;}
        }
        
        public int Froleid
        {
            get{return froleid;}
            set{froleid = value;}
        }
        
        public int Fvip
        {
            get{return fvip;}
            set{fvip = value;}
        }
        
        public string Frienddate
        {
            get{return frienddate;}
            set{frienddate = value;}
        }

        public int Channelid
        {
            get{return channelid;}
            set{channelid = value;}
        }
    }
}
