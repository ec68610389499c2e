/*
 * Holds one ek_user_clouddb row: three ints and five strings behind pass-through properties, with
 * no version field. All strings, appversion included, start as string.Empty, not "0".
 */
using ElroLin;


namespace EvroRo
{
	[Table("ek_user_clouddb", false)]
	public class ek_user_clouddb
	{
		/// <summary>
		/// Only id has a Column attribute.
		/// </summary>
		[Column(DataConstraints.AI)]
		int id;
		int userid;
		int visible;
		string dbname = string.Empty;
		string appversion = string.Empty;
		string info = string.Empty;
		string clientdate = string.Empty;
		string serverdate = string.Empty;

		public ek_user_clouddb ()
		{
		}

		public int Id { get { return id;} set { id = value; }}
		public int Userid { get { return userid;} set { userid = value; }}
		public string Dbname { get { return dbname;} set { dbname = value; }}
		public string Appversion { get { return appversion;} set { appversion = value; }}
		public string Info { get { return info;} set { info = value; }}
		public string Clientdate { get { return clientdate;} set { clientdate = value; }}
		public string Serverdate { get { return serverdate;} set { serverdate = value; }}
        public int Visible { get { return visible; } set { visible = value; } }
    }
}
