/*
 * Holds one ek_user_product row as private fields behind pass-through get/set properties. Integers
 * start at zero, and every string, including begindate, enddate, buydate and validdate, starts
 * empty. No value is computed or checked.
 */
using System;
using UnityEngine;
using ElroLin;
using EvroRo;


namespace EvroRo
{
	[Table( "ek_user_product", false )]
	public class ek_user_product
	{

		/// <summary>
		/// The Column attribute covers id alone.
		/// </summary>
		[Column( DataConstraints.AI, null, "" )]
		private int id = default(int);
		private int userid = default(int);
		private int productid = default(int);
		private int type = default(int);
		private int diamond = default(int);
		private int count = default(int);
		private int content1 = default(int);
		/// <summary>
		/// This is written as 0 rather than default(int), but both give the same starting value, so
		/// salestatus starts at zero like the other integers.
		/// </summary>
		private int salestatus = 0;
		private int visible = default(int);
		private int push = default(int);
		private string title = string.Empty;
		private string photo = string.Empty;
		private string detail = string.Empty;
		/// <summary>
		/// The date strings are stored as given, and nothing here orders begindate, enddate,
		/// buydate or validdate.
		/// </summary>
		private string begindate = string.Empty;
		private string enddate = string.Empty;
		private string content2 = string.Empty;
		private string buydate = string.Empty;
		private string validdate = string.Empty;

		public ek_user_product()
		{
		}

		/// <summary>
		/// Properties read and write fields directly, so a negative count or diamond value is
		/// stored unchanged.
		/// </summary>
		public int Id { get { return id; } set { id = value; } }
		public int Userid { get { return userid; } set { userid = value; } }
		public int Productid { get { return productid; } set { productid = value; } }
		public string Title { get { return title; } set { title = value; } }
		public string Photo { get { return photo; } set { photo = value; } }
		public string Detail { get { return detail; } set { detail = value; } }
		public int Type { get { return type; } set { type = value; } }
		public int Diamond { get { return diamond; } set { diamond = value; } }
		public int Count { get { return count; } set { count = value; } }
		public string Begindate { get { return begindate; } set { begindate = value; } }
		public string Enddate { get { return enddate; } set { enddate = value; } }
		public int Content1 { get { return content1; } set { content1 = value; } }
		public string Content2 { get { return content2; } set { content2 = value; } }
		public string Buydate { get { return buydate; } set { buydate = value; } }
		public string Validdate { get { return validdate; } set { validdate = value; } }
		public int Salestatus { get { return salestatus; } set { salestatus = value; } }
		public int Visible { get { return visible; } set { visible = value; } }
		public int Push { get { return push; } set { push = value; } }

	}

}
