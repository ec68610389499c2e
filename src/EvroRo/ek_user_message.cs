/*
 * Represents one ek_user_message row as private fields with get/set properties and no behavior.
 * Integer fields, among them type, messagetype, status and diamond, start at zero. Every string,
 * including builddate, validdate and savedate, starts empty.
 */
using System;
using UnityEngine;
using ElroLin;
using EvroRo;


namespace EvroRo
{
	[Table( "ek_user_message", false )]
	public class ek_user_message
	{

		/// <summary>
		/// Column marks only id; messageid is a plain field with no attribute.
		/// </summary>
		[Column( DataConstraints.AI, null, "" )]
		private int id = default(int);
		private int userid = default(int);
		private int messageid = default(int);
		private int type = default(int);
		private int diamond = default(int);
		private int count = default(int);
		private int status = default(int);
		/// <summary>
		/// type and messagetype are two separate integer fields, and nothing here links one to the
		/// other.
		/// </summary>
		private int systemid = default(int);
		private int messagetype = default(int);
		/// <summary>
		/// content1 is an int and content2 a string, the same split used in the assignment, event
		/// and product tables.
		/// </summary>
		private int content1 = default(int);
		private int visible = default(int);
		private string title = string.Empty;
		private string photo = string.Empty;
		private string detail = string.Empty;
		private string content2 = string.Empty;
		private string builddate = string.Empty;
		/// <summary>
		/// validdate is unparsed text, so this class never compares it with the current date.
		/// </summary>
		private string validdate = string.Empty;
		private string savedate = string.Empty;

		public ek_user_message()
		{
		}

		/// <summary>
		/// Setters assign without checks, so a null title or detail can be stored.
		/// </summary>
		public int Id { get { return id; } set { id = value; } }
		public int Userid { get { return userid; } set { userid = value; } }
		public int Messageid { get { return messageid; } set { messageid = value; } }
		public string Title { get { return title; } set { title = value; } }
		public int Type { get { return type; } set { type = value; } }
		public int Diamond { get { return diamond; } set { diamond = value; } }
		public int Count { get { return count; } set { count = value; } }
		public int Status { get { return status; } set { status = value; } }
		public int Systemid { get { return systemid; } set { systemid = value; } }
		public string Photo { get { return photo; } set { photo = value; } }
		public string Detail { get { return detail; } set { detail = value; } }
		public int Content1 { get { return content1; } set { content1 = value; } }
		public string Content2 { get { return content2; } set { content2 = value; } }
		public string Builddate { get { return builddate; } set { builddate = value; } }
		public string Validdate { get { return validdate; } set { validdate = value; } }
		public string Savedate { get { return savedate; } set { savedate = value; } }
		public int Messagetype { get { return messagetype; } set { messagetype = value; } }
		public int Visible { get { return visible; } set { visible = value; } }

	}

}
