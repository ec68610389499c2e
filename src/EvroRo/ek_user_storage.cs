/*
 * Holds one ek_user_storage row: eight ints after id and five strings, all exposed through
 * properties with no checks. Ints start at 0 and strings at string.Empty.
 */
using System;
using ElroLin;


namespace EvroRo
{
	[Table("ek_user_storage", false)]
	public class ek_user_storage
	{
		[Column(DataConstraints.AI)]
		int id;
		int userid;
		int type;
		/// <summary>
		/// diamond and count are ints with no bounds; each setter accepts any int, including
		/// negatives.
		/// </summary>
		int diamond;
		int count;
		int status;
		int content1;
		int salestatus;
		int visible;

		string title = string.Empty;
		string begindate = string.Empty;
		string enddate = string.Empty;

		string content2 = string.Empty;
		/// <summary>
		/// validdate is a third date string alongside begindate and enddate; none of them is parsed
		/// or compared here.
		/// </summary>
		string validdate = string.Empty;

		public ek_user_storage()
		{
		}

		public int Id { get { return id;} set { id = value; }}
		public int Userid { get { return userid;} set { userid = value; }}
		public string Title { get { return title;} set { title = value; }}
		public int Type { get { return type;} set { type = value; }}
		public int Diamond { get { return diamond;} set { diamond = value; }}
		public int Count { get { return count;} set { count = value; }}
		public int Status { get { return status;} set { status = value; }}
		public string Begindate { get { return begindate;} set { begindate = value; }}
		public string Enddate { get { return enddate;} set { enddate = value; }}

		public int Content1 { get { return content1;} set { content1 = value; }}
		public string Content2 { get { return content2;} set { content2 = value; }}
		public string Validdate { get { return validdate;} set { validdate = value; }}
		public int Salestatus { get { return salestatus;} set { salestatus = value; }}
		public int Visible { get { return visible;} set { visible = value; }}
	}
}
