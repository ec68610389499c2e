/*
 * Holds one row of ek_user_channels as a mutable object with pass-through properties. Besides
 * userid and channelid, it carries c-prefixed fields whose names match ek_system_channels, for
 * example csearchid to searchid and cregion to region. It also has joindate, enable and its own
 * visible. The class neither refreshes the c fields from a channel nor checks them against
 * channelid.
 */
using ElroLin;

namespace EvroRo
{
    [Table("ek_user_channels")]
    public class ek_user_channels
    {
        [Column(DataConstraints.AI)]
        private int id;
        private int userid;
        private int channelid;
        private int cstatus;
        private int crate;
        private int cposition;
        private int cadminid;
        /// <summary>
        /// csearchid is a plain int beside cadminid; neither is checked.
        /// </summary>
        private int csearchid;
        private int ctype;
        /// <summary>
        /// cvisible and visible are distinct fields; setting one does not change the other.
        /// </summary>
        private int cvisible;
        /// <summary>
        /// enable accepts any int and starts at 0.
        /// </summary>
        private int enable;
        private int visible;
        /// <summary>
        /// The c string fields start as string.Empty and keep whatever a setter stores, null
        /// included.
        /// </summary>
        private string cname = string.Empty;
        private string cshowname = string.Empty;
        private string cinfo = string.Empty;
        private string cphoto = string.Empty;
        private string cregion = string.Empty;
        /// <summary>
        /// joindate is unparsed text.
        /// </summary>
        private string joindate = string.Empty;
        /// <summary>
        /// cextraadminids and cassistadminids are single strings; any list in them is parsed
        /// outside this class.
        /// </summary>
        private string cextraadminids = string.Empty;
        private string cassistadminids = string.Empty;

        public ek_user_channels()
        {
        }
        
        public int Id
        {
            get{return id;}
            set{id = value;}
        }
        
        public int Cadminid
        {
            get{return cadminid;}
            set{cadminid = value;}
        }
        
        public int Csearchid
        {
            get{return csearchid;}
            set{csearchid = value;}
        }
        
        public string Cextraadminids
        {
            get{return cextraadminids;}
            set{cextraadminids = value;}
        }
        
        public string Cassistadminids
        {
            get{return cassistadminids;}
            set{cassistadminids = value;}
        }
        
        public int Userid
        {
            get{return userid;}
            set{userid = value;}
        }
        
        public int Channelid
        {
            get{return channelid;}
            set{channelid = value;}
        }
        
        public string Cname
        {
            get{return cname;}
            set{cname = value;}
        }
        
        public string Cshowname
        {
            get{return cshowname;}
            set{cshowname = value;}
        }
        
        public string Cinfo
        {
            get{return cinfo;}
            set{cinfo = value;}
        }
        
        public string Cregion
        {
            get{return cregion;}
            set{cregion = value;}
        }
        
        public string Cphoto
        {
            get{return cphoto;}
            set{cphoto = value;}
        }
        
        public string Joindate
        {
            get{return joindate;}
            set{joindate = value;}
        }
        
        public int Cstatus
        {
            get{return cstatus;}
            set{cstatus = value;}
        }
        
        public int Crate
        {
            get{return crate;}
            set{crate = value;}
        }
        
        public int Cposition
        {
            get{return cposition;}
            set{cposition = value;}
        }
        
        public int Ctype
        {
            get{return ctype;}
            set{ctype = value;}
        }
        
        public int Cvisible
        {
            get{return cvisible;}
            set{cvisible = value;}
        }
        
        public int Enable
        {
            get{return enable;}
            set{enable = value;}
        }

        public int Visible
        {
            get{return visible;}
            set{visible = value;}
        }
    }
}
