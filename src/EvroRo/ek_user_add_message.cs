/*
 * Holds one row of ek_user_add_message as a mutable object with pass-through properties. Its
 * f-prefixed fields (fname, fjob, fface, froleid, fvip, fdate) mostly share names with
 * ek_user_friends. Its c-prefixed fields share names with ek_user_channels, so one object holds
 * both groups next to userid, friendid and channelid. Nothing in the class fills one group from
 * the other or checks the ids against the values beside them.
 */
using System;
using ElroLin;

namespace EvroRo
{
    [Table("ek_user_add_message")]
    public class ek_user_add_message
    {
        [Column(DataConstraints.AI)]
        private int id;
        /// <summary>
        /// type, status and neworold accept any int and start at 0; no member reads them.
        /// </summary>
        private int type;
        private int userid;
        /// <summary>
        /// friendid and channelid are both present in every instance; a fresh instance has both at
        /// 0.
        /// </summary>
        private int friendid;
        private int froleid;
        private int fvip;
        private int channelid;
        /// <summary>
        /// systemid is a plain int with no link to the other ids.
        /// </summary>
        private int systemid;
        /// <summary>
        /// The c fields for status, rate, position, adminid, type and visible are plain ints with
        /// no range check.
        /// </summary>
        private int cstatus;
        private int crate;
        private int cposition;
        private int cadminid;
        private int ctype;
        private int cvisible;
        private int status;
        private int neworold;
        private string fname = string.Empty;
        private string fjob = string.Empty;
        private string fface = string.Empty;
        /// <summary>
        /// fdate is a string with no parsing; like every string field here, it starts empty.
        /// </summary>
        private string fdate = string.Empty;
        private string cname = string.Empty;
        private string cshowname = string.Empty;
        private string cinfo = string.Empty;
        private string cphoto = string.Empty;
        /// <summary>
        /// cextraadminids and cassistadminids are single strings, like their counterparts in
        /// ek_system_channels; any list in them is split outside this class.
        /// </summary>
        private string cextraadminids = string.Empty;
        private string cassistadminids = string.Empty;

        public ek_user_add_message()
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
        
        public string Fdate
        {
            get{return fdate;}
            set{fdate = value;}
        }
        
        public int Channelid
        {
            get{return channelid;}
            set{channelid = value;}
        }
        
        public int Type
        {
            get{return type;}
            set{type = value;}
        }
        
        public int Systemid
        {
            get{return systemid;}
            set{systemid = value;}
        }
        
        public int Status
        {
            get{return status;}
            set{status = value;}
        }
        
        public int Neworold
        {
            get{return neworold;}
            set{neworold = value;}
        }
        
        public int Cadminid
        {
            get{return cadminid;}
            set{cadminid = value;}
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
        
        public string Cphoto
        {
            get{return cphoto;}
            set{cphoto = value;}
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
    }
}
