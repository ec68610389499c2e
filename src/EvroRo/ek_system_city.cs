/*
 * Holds one row of ek_system_city as a mutable object with pass-through properties. It stores
 * cityid, parentid, position and treelevel as ints. Its text fields are several name forms (title,
 * shorttitle, longtitle, extratitle, entitle), plus code and number.
 */
using ElroLin;

namespace EvroRo
{
    [Table("ek_system_city")]
    public class ek_system_city
    {
        [Column(DataConstraints.AI)]
        private int id;
        /// <summary>
        /// cityid is separate from id, which carries DataConstraints.AI; both start at 0, and
        /// nothing here ties one to the other.
        /// </summary>
        private int cityid;
        /// <summary>
        /// parentid and treelevel are plain ints; no member checks that a parentid matches another
        /// row or that treelevel agrees with it.
        /// </summary>
        private int parentid;
        private int position;
        private int treelevel;
        private string title = string.Empty;
        private string shorttitle = string.Empty;
        private string longtitle = string.Empty;
        private string extratitle = string.Empty;
        private string entitle = string.Empty;
        /// <summary>
        /// code and number are strings, so leading zeros or non-digit characters are kept exactly
        /// as set.
        /// </summary>
        private string code = string.Empty;
        private string number = string.Empty;

        public ek_system_city()
        {
        }
        
        public int Id
        {
            get{return id;}
            set{id = value;}
        }
        
        public int Parentid
        {
            get{return parentid;}
            set{parentid = value;}
        }
        
        public int Cityid
        {
            get{return cityid;}
            set{cityid = value;}
        }
        
        public int Position
        {
            get{return position;}
            set{position = value;}
        }
        
        public int Treelevel
        {
            get{return treelevel;}
            set{treelevel = value;}
        }
        
        public string Title
        {
            get{return title;}
            set{title = value;}
        }
        
        public string Shorttitle
        {
            get{return shorttitle;}
            set{shorttitle = value;}
        }
        
        public string Longtitle
        {
            get{return longtitle;}
            set{longtitle = value;}
        }
        
        public string Extratitle
        {
            get{return extratitle;}
            set{extratitle = value;}
        }
        
        public string Entitle
        {
            get{return entitle;}
            set{entitle = value;}
        }

        public string Code
        {
            get{return code;}
            set{code = value;}
        }
        
        public string Number
        {
            get{return number;}
            set{number = value;}
        }
    }
}
