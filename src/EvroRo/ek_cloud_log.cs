/*
 * Holds the values of one ek_cloud_log row through properties that read and write private fields
 * directly, with no validation. Ints start at 0 and strings at string.Empty, except appversion and
 * version, which start as the text "0".
 */
using System;
using ElroLin;


namespace EvroRo
{
	[Table("ek_cloud_log", false)]
	public class ek_cloud_log
	{
		[Column(DataConstraints.AI)]
		int id;
		int userid;
		int type;
		int updatedb;
		int updateuser;
		int uploadcount;
		int visible;

		string dbname = string.Empty;
		/// <summary>
		/// The "0" is a string, not a number, so a caller comparing versions numerically must parse
		/// it first; this class does no parsing.
		/// </summary>
		string appversion = "0";
		string info = string.Empty;
		string updatedate = string.Empty;
		string version = "0";

		public ek_cloud_log ()
		{
		}

		public int Id { get { return id;} set { id = value; }}
		public int Type { get { return type;} set { type = value; }}
		public int Userid { get { return userid;} set { userid = value; }}
		public int Updatedb { get { return updatedb;} set { updatedb = value; }}
		public int Updateuser { get { return updateuser;} set { updateuser = value; }}
		public string Dbname { get { return dbname;} set { dbname = value; }}
		public string Appversion { get { return appversion;} set { appversion = value; }}
		public string Info { get { return info;} set { info = value; }}
		public string Updatedate { get { return updatedate;} set { updatedate = value; }}
		public int Uploadcount { get { return uploadcount;} set { uploadcount = value; }}
		public string Version { get { return version;} set { version = value; }}
		public int Visible { get { return visible;} set { visible = value; }}
	}
}
