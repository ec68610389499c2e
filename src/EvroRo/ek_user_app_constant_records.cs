/*
 * Holds one ek_user_app_constant_records row: an id, four int keys including type, five generic
 * int slots, five generic string slots, three date strings and a version string. Each property
 * passes its field straight through, so any value a caller sets, including null for a string, is
 * kept exactly as given.
 */
using System;
using ElroLin;


namespace EvroRo
{
	[Table("ek_user_app_constant_records", false)]
	public class ek_user_app_constant_records
	{
		/// <summary>
		/// id is the only field marked with a Column attribute.
		/// </summary>
		[Column(DataConstraints.AI)]
		int id;
		int userid;
		int lessonid;
		int skillid;
		int type;
		int extra1;
		int extra2;
		int extra3;
		int extra4;
		int extra5;

		string content1 = string.Empty;
		string content2 = string.Empty;
		string content3 = string.Empty;
		string content4 = string.Empty;
		string content5 = string.Empty;
		/// <summary>
		/// The three dates are plain strings; this class imposes no format, so any format that
		/// readers expect has to be kept by the code that assigns them.
		/// </summary>
		string builddate = string.Empty;
		string clientdate = string.Empty;
		string serverdate = string.Empty;
		/// <summary>
		/// Starts as the text "0" rather than empty, so an untouched instance reports version "0".
		/// </summary>
		string version = "0";

		public ek_user_app_constant_records ()
		{
		}

		public int Id { get { return id;} set { id = value; }}
		public int Userid { get { return userid;} set { userid = value; }}
		public int Lessonid { get { return lessonid;} set { lessonid = value; }}
		public int Skillid { get { return skillid;} set { skillid = value; }}
		public int Type { get { return type;} set { type = value; }}
		public int Extra1 { get { return extra1;} set { extra1 = value; }}
		public int Extra2 { get { return extra2;} set { extra2 = value; }}
		public int Extra3 { get { return extra3;} set { extra3 = value; }}
		public int Extra4 { get { return extra4;} set { extra4 = value; }}
		public int Extra5 { get { return extra5;} set { extra5 = value; }}
		public string Content1 { get { return content1;} set { content1 = value; }}
		public string Content2 { get { return content2;} set { content2 = value; }}
		public string Content3 { get { return content3;} set { content3 = value; }}
		public string Content4 { get { return content4;} set { content4 = value; }}
		public string Content5 { get { return content5;} set { content5 = value; }}
		public string Builddate { get { return builddate;} set { builddate = value; }}
		public string Clientdate { get { return clientdate;} set { clientdate = value; }}
		public string Serverdate { get { return serverdate;} set { serverdate = value; }}
		public string Version { get { return version;} set { version = value; }}
	}
}
