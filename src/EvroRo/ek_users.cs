/*
 * Holds one ek_users row: id, four ints and twenty-three strings, each stored in a private field
 * and reached only through a property that returns or assigns it unchanged. Every string starts as
 * string.Empty and every int as 0, so a fresh instance has no nulls until a caller assigns one.
 */
using ElroLin;


namespace EvroRo
{
	[Table("ek_users", false)]
	public class ek_users
	{
		[Column(DataConstraints.AI)]
		int id;
		/// <summary>
		/// These explicit = 0 initializers give the same value an int field gets by default, so
		/// they do not change the starting state.
		/// </summary>
		int gender = 0;
		int age = 0;
		/// <summary>
		/// isguest and isemailconfirmed are ints, not bools; nothing restricts them to 0 and 1.
		/// </summary>
		int isguest = 0;
        int isemailconfirmed = 0;

		string randomid = string.Empty;
		string username = string.Empty;
		/// <summary>
		/// password and token are stored and returned exactly as assigned; this class applies no
		/// transformation or check, so readers get back whatever form the caller set.
		/// </summary>
		string password = string.Empty;
		string phone = string.Empty;
		string email = string.Empty;
		string token = string.Empty;
		string province = string.Empty;
		string city = string.Empty;
		string country = string.Empty;
		string region = string.Empty;
		string regip = string.Empty;
		/// <summary>
		/// Registration time is kept as separate client and server strings, neither of them parsed
		/// or checked.
		/// </summary>
		string regclientdate = string.Empty;
		string regserverdate = string.Empty;
		string randomdate = string.Empty;

		string startlearndate = string.Empty;
		string job = string.Empty;
		string school = string.Empty;
		string schoolpath = string.Empty;
		string jobpath = string.Empty;
		string countypath = string.Empty;
		/// <summary>
		/// birthday is a string and age a separate int; neither is derived from the other, so the
		/// two can disagree.
		/// </summary>
		string birthday = string.Empty;
		string photo = string.Empty;
		string info = string.Empty;

		public ek_users ()
		{
		}

		public int Id { get { return id;} set { id = value; }}
		public string Randomid { get { return randomid;} set { randomid = value; }}
		public string Username { get { return username;} set { username = value; }}
		public string Password { get { return password;} set { password = value; }}
		public string Phone { get { return phone;} set { phone = value; }}
		public string Email { get { return email;} set { email = value; }}
		public string Token { get { return token;} set { token = value; }}
		public string Province { get { return province;} set { province = value; }}
		public string City { get { return city;} set { city = value; }}
		public string Country { get { return country;} set { country = value; }}
		public string Region { get { return region;} set { region = value; }}
		public string Regip { get { return regip;} set { regip = value; }}
		public string Regclientdate { get { return regclientdate;} set { regclientdate = value; }}
		public string Regserverdate { get { return regserverdate;} set { regserverdate = value; }}
		public string Randomdate { get { return randomdate;} set { randomdate = value; }}

		public int Gender { get { return gender;} set { gender = value; }}
		public int Age { get { return age;} set { age = value; }}
		public string Startlearndate { get { return startlearndate;} set { startlearndate = value; }}
		public string Job { get { return job;} set { job = value; }}
		public string School { get { return school;} set { school = value; }}
		public string Schoolpath { get { return schoolpath;} set { schoolpath = value; }}
		public string Jobpath { get { return jobpath;} set { jobpath = value; }}
		public string Countypath { get { return countypath;} set { countypath = value; }}
		public string Birthday { get { return birthday;} set { birthday = value; }}
		public string Photo { get { return photo;} set { photo = value; }}
		public string Info { get { return info;} set { info = value; }}

		/// <summary>
		/// Isguest and Isemailconfirmed come last among the properties although their fields are
		/// declared first; property order does not change which field each one uses.
		/// </summary>
		public int Isguest { get { return isguest;} set { isguest = value; }}
        public int Isemailconfirmed { get { return isemailconfirmed; } set { isemailconfirmed = value; } }
	}
}
