/*
 * Holds one ek_user_billing_list row; every property is a direct get/set over its private field.
 * Ints default to 0, strings to string.Empty, and version to the text "0".
 */
using System;
using ElroLin;


namespace EvroRo
{
	[Table("ek_user_billing_list", false)]
	public class ek_user_billing_list
	{
		[Column(DataConstraints.AI)]
		int id;
		int userid;
		int type;
		int usetype;
		/// <summary>
		/// content1 is an int while content2 is a string, so the pair holds different kinds of
		/// value.
		/// </summary>
		int content1;
		int push;

		string content2 = string.Empty;
		string info = string.Empty;
		string title = string.Empty;
		/// <summary>
		/// clientdate and serverdate are separate strings; nothing here relates them or checks
		/// their format.
		/// </summary>
		string clientdate = string.Empty;
		string serverdate = string.Empty;
		string version = "0";

		public ek_user_billing_list ()
		{
		}

		public int Id { get { return id;} set { id = value; }}
		public int Userid { get { return userid;} set { userid = value; }}
		public int Type { get { return type;} set { type = value; }}
		public int Usetype { get { return usetype;} set { usetype = value; }}
		public int Content1 { get { return content1;} set { content1 = value; }}
		public string Content2 { get { return content2;} set { content2 = value; }}
		public string Title { get { return title;} set { title = value; }}
		public string Info { get { return info;} set { info = value; }}
		public int Push { get { return push;} set { push = value; }}
		public string Clientdate { get { return clientdate;} set { clientdate = value; }}
		public string Serverdate { get { return serverdate;} set { serverdate = value; }}
		public string Version { get { return version;} set { version = value; }}
	}
}
