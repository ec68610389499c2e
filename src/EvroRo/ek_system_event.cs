/*
 * Holds one row of ek_system_event as a mutable object with pass-through properties and no logic.
 * Its int fields include type, diamond, count, status, ismax, content1, systemid, productid,
 * position and visible. Its text fields are title, content2, photo and the begindate and enddate
 * pair.
 */
using System;
using ElroLin;

namespace EvroRo
{
    [Table("ek_system_event")]
    public class ek_system_event
    {
        [Column(DataConstraints.AI)]
        private int id;
        private int type;
        /// <summary>
        /// diamond and count are stored as given, with no lower bound; a negative value is kept.
        /// </summary>
        private int diamond;
        private int count;
        private int status;
        /// <summary>
        /// ismax, status and type accept any int; nothing here limits them to a fixed set.
        /// </summary>
        private int ismax;
        /// <summary>
        /// content1 is an int while content2 is a string; they share a name stem, but no member
        /// connects them.
        /// </summary>
        private int content1;
        private int systemid;
        private int productid;
        private int position;
        private int visible;
        private string title = string.Empty;
        private string content2 = string.Empty;
        /// <summary>
        /// begindate and enddate are unparsed strings, so nothing checks their format or that begin
        /// comes before end; comparing them as text follows date order only if both use one
        /// fixed-width format.
        /// </summary>
        private string begindate = string.Empty;
        private string enddate = string.Empty;
        private string photo = string.Empty;

        public ek_system_event()
        {
        }
        
        public int Id
        {
            get{return id;}
            set{id = value;}
        }
        
        public string Title
        {
            get{return title;}
            set{title = value;}
        }
        
        public int Type
        {
            get{return type;}
            set{type = value;}
        }
        
        public int Diamond
        {
            get{return diamond;}
            set{diamond = value;}
        }
        
        public int Count
        {
            get{return count;}
            set{count = value;}
        }
        
        public int Status
        {
            get{return status;}
            set{status = value;}
        }
        
        public int Ismax
        {
            get{return ismax;}
            set{ismax = value;}
        }
        
        public int Content1
        {
            get{return content1;}
            set{content1 = value;}
        }
        
        public string Content2
        {
            get{return content2;}
            set{content2 = value;}
        }
        
        public string Begindate
        {
            get{return begindate;}
            set{begindate = value;}
        }
        
        public string Enddate
        {
            get{return enddate;}
            set{enddate = value;}
        }
        
        public string Photo
        {
            get{return photo;}
            set{photo = value;}
        }

        public int Systemid
        {
            get{return systemid;}
            set{systemid = value;}
        }
        
        public int Position
        {
            get{return position;}
            set{position = value;}
        }
        
        public int Productid
        {
            get{return productid;}
            set{productid = value;}
        }

        public int Visible
        {
            get{return visible;}
            set{visible = value;}
        }
    }
}
