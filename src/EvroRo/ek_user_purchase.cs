/*
 * Stores one ek_user_purchase row as private fields with plain get/set properties. The integer
 * ids, type, status and locktype start at zero. Every string starts empty, including content1 and
 * content2, which are both strings here, unlike the int content1 of the sibling tables.
 */
using System;
using UnityEngine;
using ElroLin;
using EvroRo;


namespace EvroRo
{
	[Table( "ek_user_purchase", false )]
	public class ek_user_purchase
	{

		/// <summary>
		/// Only id has the Column attribute.
		/// </summary>
		[Column( DataConstraints.AI, null, "" )]
		private int id = default(int);
		private int userid = default(int);
		private int storeid = default(int);
		private int type = default(int);
		private int status = default(int);
		private int lessonid = default(int);
		private int systemid = default(int);
		/// <summary>
		/// locktype is an integer kept beside the lockbegindate and lockenddate strings, and no
		/// code here relates the three.
		/// </summary>
		private int locktype = default(int);
		private int push = default(int);
		private string storetitle = string.Empty;
		private string content1 = string.Empty;
		private string content2 = string.Empty;
		/// <summary>
		/// The two date ranges, begindate to enddate and lockbegindate to lockenddate, are held as
		/// unchecked strings.
		/// </summary>
		private string begindate = string.Empty;
		private string enddate = string.Empty;
		private string lockbegindate = string.Empty;
		private string lockenddate = string.Empty;
		/// <summary>
		/// clientdate and serverdate are separate strings, and this class never compares them or
		/// copies one into the other.
		/// </summary>
		private string clientdate = string.Empty;
		private string serverdate = string.Empty;

		public ek_user_purchase()
		{
		}

		/// <summary>
		/// Setters store any value, null strings included.
		/// </summary>
		public int Id { get { return id; } set { id = value; } }
		public int Userid { get { return userid; } set { userid = value; } }
		public int Storeid { get { return storeid; } set { storeid = value; } }
		public string Storetitle { get { return storetitle; } set { storetitle = value; } }
		public int Type { get { return type; } set { type = value; } }
		public int Status { get { return status; } set { status = value; } }
		public string Content1 { get { return content1; } set { content1 = value; } }
		public string Content2 { get { return content2; } set { content2 = value; } }
		public string Begindate { get { return begindate; } set { begindate = value; } }
		public string Enddate { get { return enddate; } set { enddate = value; } }
		public int Lessonid { get { return lessonid; } set { lessonid = value; } }
		public int Systemid { get { return systemid; } set { systemid = value; } }
		public int Locktype { get { return locktype; } set { locktype = value; } }
		public string Lockbegindate { get { return lockbegindate; } set { lockbegindate = value; } }
		public string Lockenddate { get { return lockenddate; } set { lockenddate = value; } }
		public string Clientdate { get { return clientdate; } set { clientdate = value; } }
		public string Serverdate { get { return serverdate; } set { serverdate = value; } }
		public int Push { get { return push; } set { push = value; } }

	}

}
