/*
 * Holds one row of ek_system_channels as a mutable object of private fields with pass-through
 * properties. ek_user_channels and ek_user_add_message carry many of these fields under a c
 * prefix, such as cname, cshowname, cinfo, cphoto, cstatus, crate, cadminid, ctype, cvisible and
 * the two admin-id strings. count, isverify, systemid and builddate appear only here. Nothing in
 * this class links its fields to those.
 */
using System;
using ElroLin;

namespace EvroRo
{
    [Table("ek_system_channels")]
    public class ek_system_channels
    {
        /// <summary>
        /// id is the only field with a Column attribute; all int fields, id included, are 0 on a
        /// new instance.
        /// </summary>
        [Column(DataConstraints.AI)]
        private int id;
        /// <summary>
        /// adminid holds one int, while extraadminids and assistadminids are strings; any list
        /// inside them is parsed outside this class, and each starts empty.
        /// </summary>
        private int adminid;
        private int searchid;
        /// <summary>
        /// count is a stored int, not computed from any collection; it stays 0 until set.
        /// </summary>
        private int count;
        private int type;
        private int status;
        /// <summary>
        /// isverify, rate and status accept any int; no member restricts them to flags or ranges.
        /// </summary>
        private int isverify;
        private int rate;
        private int systemid;
        private int visible;
        private string extraadminids = string.Empty;
        private string assistadminids = string.Empty;
        /// <summary>
        /// name and showname are separate strings; setting one leaves the other unchanged.
        /// </summary>
        private string name = string.Empty;
        private string region = string.Empty;
        private string showname = string.Empty;
        /// <summary>
        /// builddate is text with no parsing or format check.
        /// </summary>
        private string builddate = string.Empty;
        private string info = string.Empty;
        private string photo = string.Empty;

        public ek_system_channels()
        {
        }
        
        public int Id
        {
            get{return id;}
            set{id = value;}
        }
        
        public int Adminid
        {
            get{return adminid;}
            set{adminid = value;}
        }
        
        public int Searchid
        {
            get{return searchid;}
            set{searchid = value;}
        }
        
        public string Extraadminids
        {
            get{return extraadminids;}
            set{extraadminids = value;}
        }
        
        public string Assistadminids
        {
            get{return assistadminids;}
            set{assistadminids = value;}
        }
        
        public string Name
        {
            get{return name;}
            set{name = value;}
        }
        
        public string Showname
        {
            get{return showname;}
            set{showname = value;}
        }
        
        public string Region
        {
            get{return region;}
            set{region = value;}
        }
        
        public string Builddate
        {
            get{return builddate;}
            set{builddate = value;}
        }
        
        public string Info
        {
            get{return info;}
            set{info = value;}
        }
        
        public string Photo
        {
            get{return photo;}
            set{photo = value;}
        }

        public int Status
        {
            get{return status;}
            set{status = value;}
        }

        public int Rate
        {
            get{return rate;}
            set{rate = value;}
        }

        public int Count
        {
            get{return count;}
            set{count = value;}
        }
        
        public int Type
        {
            get{return type;}
            set{type = value;}
        }
        
        public int Isverify
        {
            get{return isverify;}
            set{isverify = value;}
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
