/*
 * Holds one ek_user_day_purchase row: eight ints after id and eight strings. All of them start at
 * 0 or string.Empty, and there is no version field.
 */
using System;
using ElroLin;


namespace EvroRo
{
	[Table("ek_user_day_purchase", false)]
	public class ek_user_day_purchase
	{
		[Column(DataConstraints.AI)]
		int id;
		int userid;
		/// <summary>
		/// storeid and storetitle are independent fields; setting one leaves the other unchanged.
		/// </summary>
		int storeid;
		int type;
		int status;
		int usestatus;
		int lessonid;
		int systemid;
		int push;

		string storetitle = string.Empty;
		string content1 = string.Empty;
		string content2 = string.Empty;
		/// <summary>
		/// begindate, enddate and usedate are strings; the class neither parses them nor checks
		/// that enddate falls after begindate.
		/// </summary>
		string begindate = string.Empty;
		string enddate = string.Empty;
		string usedate = string.Empty;
		string clientdate = string.Empty;
		string serverdate = string.Empty;

		public ek_user_day_purchase ()
		{
		}

		public int Id { get { return id;} set { id = value; }}
		public int Userid { get { return userid;} set { userid = value; }}
		public int Storeid { get { return storeid;} set { storeid = value; }}
		public string Storetitle { get { return storetitle;} set { storetitle = value; }}
		public int Type { get { return type;} set { type = value; }}
		public int Status { get { return status;} set { status = value; }}
		/// <summary>
		/// Both content fields here are strings, unlike the int and string content pair in some
		/// other row classes.
		/// </summary>
		public string Content1 { get { return content1;} set { content1 = value; }}
		public string Content2 { get { return content2;} set { content2 = value; }}
		public string Begindate { get { return begindate;} set { begindate = value; }}
		public string Enddate { get { return enddate;} set { enddate = value; }}
		public int Lessonid { get { return lessonid;} set { lessonid = value; }}
		public int Usestatus { get { return usestatus;} set { usestatus = value; }}
		public string Usedate { get { return usedate;} set { usedate = value; }}
		public int Systemid { get { return systemid;} set { systemid = value; }}
		public string Clientdate { get { return clientdate;} set { clientdate = value; }}
		public string Serverdate { get { return serverdate;} set { serverdate = value; }}
		public int Push { get { return push;} set { push = value; }}
	}
}
