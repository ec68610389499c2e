/*
 * Represents one ek_user_event row as private fields with pass-through properties and no behavior.
 * Integer fields start at zero and every string field, the three dates and the photo included,
 * starts empty, so an unset date reads as an empty string rather than null.
 */
using System;
using UnityEngine;
using ElroLin;
using EvroRo;


namespace EvroRo
{
	[Table( "ek_user_event", false )]
	public class ek_user_event
	{

		/// <summary>
		/// Only id has the Column attribute; eventid and userid below are ordinary fields.
		/// </summary>
		[Column( DataConstraints.AI, null, "" )]
		private int id = default(int);
		private int eventid = default(int);
		private int userid = default(int);
		private int type = default(int);
		private int diamond = default(int);
		private int count = default(int);
		private int status = default(int);
		private int ismax = default(int);
		private int content1 = default(int);
		private int visible = default(int);
		private string title = string.Empty;
		private string content2 = string.Empty;
		/// <summary>
		/// begindate and enddate are plain strings, and nothing here compares them or checks that
		/// one comes before the other.
		/// </summary>
		private string begindate = string.Empty;
		private string enddate = string.Empty;
		private string builddate = string.Empty;
		private string photo = string.Empty;

		public ek_user_event()
		{
		}

		/// <summary>
		/// Setters store whatever they are given, including null or negative values.
		/// </summary>
		public int Id { get { return id; } set { id = value; } }
		public int Eventid { get { return eventid; } set { eventid = value; } }
		public int Userid { get { return userid; } set { userid = value; } }
		public string Title { get { return title; } set { title = value; } }
		public int Type { get { return type; } set { type = value; } }
		public int Diamond { get { return diamond; } set { diamond = value; } }
		public int Count { get { return count; } set { count = value; } }
		public int Status { get { return status; } set { status = value; } }
		public int Ismax { get { return ismax; } set { ismax = value; } }
		public int Content1 { get { return content1; } set { content1 = value; } }
		public string Content2 { get { return content2; } set { content2 = value; } }
		public string Builddate { get { return builddate; } set { builddate = value; } }
		public string Begindate { get { return begindate; } set { begindate = value; } }
		public string Enddate { get { return enddate; } set { enddate = value; } }
		public string Photo { get { return photo; } set { photo = value; } }
		public int Visible { get { return visible; } set { visible = value; } }

	}

}
