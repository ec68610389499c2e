/*
 * Holds one row of ek_user_channel_message as a mutable object with pass-through properties and no
 * logic. It stores userid, roleid, vip, job and photo next to channelid and channelname. It also
 * keeps sender and receiver strings and the payload fields content, bigcontent, image, voice and
 * file.
 */
using System;
using ElroLin;

namespace EvroRo
{
    [Table("ek_user_channel_message")]
    public class ek_user_channel_message
    {
        [Column(DataConstraints.AI)]
        private int id;
        private int userid;
        private int roleid;
        private int vip;
        private int channelid;
        private int type;
        /// <summary>
        /// type and messagetype are separate ints; nothing here ties either one to the payload
        /// field in use.
        /// </summary>
        private int messagetype;
        private int visible;
        private int systemid;
        /// <summary>
        /// neworold is a plain int that starts at 0, with no values defined here.
        /// </summary>
        private int neworold;
        private string job = string.Empty;
        private string photo = string.Empty;
        /// <summary>
        /// channelname is stored beside channelid rather than looked up from it, so the two can
        /// disagree.
        /// </summary>
        private string channelname = string.Empty;
        /// <summary>
        /// sender and receiver are strings, not int ids like userid.
        /// </summary>
        private string sender = string.Empty;
        private string receiver = string.Empty;
        /// <summary>
        /// date is unparsed text.
        /// </summary>
        private string date = string.Empty;
        /// <summary>
        /// content and bigcontent are independent strings; setting one leaves the other as it was.
        /// </summary>
        private string content = string.Empty;
        private string bigcontent = string.Empty;
        /// <summary>
        /// image, voice and file each start as string.Empty; the setters store any value, null
        /// included.
        /// </summary>
        private string image = string.Empty;
        private string voice = string.Empty;
        private string file = string.Empty;

        public ek_user_channel_message()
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
        
        public int Roleid
        {
            get{return roleid;}
            set{roleid = value;}
        }
        
        public int Vip
        {
            get{return vip;}
            set{vip = value;}
        }
        
        public string Photo
        {
            get{return photo;}
            set{photo = value;}
        }
        
        public string Job
        {
            get{return job;}
            set{job = value;}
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
        
        public int Messagetype
        {
            get{return messagetype;}
            set{messagetype = value;}
        }
        
        public string Channelname
        {
            get{return channelname;}
            set{channelname = value;}
        }
        
        public string Sender
        {
            get{return sender;}
            set{sender = value;}
        }
        
        public string Receiver
        {
            get{return receiver;}
            set{receiver = value;}
        }
        
        public string Content
        {
            get{return content;}
            set{content = value;}
        }
        
        public string Bigcontent
        {
            get{return bigcontent;}
            set{bigcontent = value;}
        }
        
        public string Image
        {
            get{return image;}
            set{image = value;}
        }
        
        public string Voice
        {
            get{return voice;}
            set{voice = value;}
        }
        
        public string File
        {
            get{return file;}
            set{file = value;}
        }
        
        public string Date
        {
            get{return date;}
            set{date = value;}
        }

        public int Visible
        {
            get{return visible;}
            set{visible = value;}
        }
        
        public int Systemid
        {
            get{return systemid;}
            set{systemid = value;}
        }
        
        public int Neworold
        {
            get{return neworold;}
            set{neworold = value;}
        }
    }
}
