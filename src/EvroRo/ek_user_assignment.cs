/*
 * Carries one ek_user_assignment row as private fields exposed through plain get/set properties.
 * Ids, status and reward numbers are integers, while title, photo, detail and dates are strings.
 * Integers start at zero and every string starts empty. Nothing is validated or derived, and
 * members can be set in any order after the empty constructor.
 */
using System;
using UnityEngine;
using ElroLin;
using EvroRo;


namespace EvroRo
{
	[Table( "ek_user_assignment", false )]
	public class ek_user_assignment
	{

		/// <summary>
		/// Column applies only to this id field; none of the other fields has the attribute.
		/// </summary>
		[Column( DataConstraints.AI, null, "" )]
		private int id = default(int);
		private int userid = default(int);
		private int assignmentid = default(int);
		private int missiontype = default(int);
		private int status = default(int);
		private int type = default(int);
		private int rewardtype = default(int);
		private int diamond = default(int);
		private int awardstatus = default(int);
		/// <summary>
		/// content1 is an integer here, while content2 below is a string, so the two paired slots
		/// hold different kinds of value.
		/// </summary>
		private int content1 = default(int);
		private int position = default(int);
		private int push = default(int);
		private int visible = default(int);
		/// <summary>
		/// Every string field in this class starts as string.Empty, unlike the "0" defaults used
		/// for text-held numbers in some sibling tables.
		/// </summary>
		private string finishdate = string.Empty;
		private string title = string.Empty;
		private string photo = string.Empty;
		private string detail = string.Empty;
		private string content2 = string.Empty;
		private string setdate = string.Empty;
		private string clientdate = string.Empty;
		private string serverdate = string.Empty;

		public ek_user_assignment()
		{
		}

		/// <summary>
		/// Each property reads or writes its field directly, so a null string can be stored because
		/// the setters do no checking.
		/// </summary>
		public int Id { get { return id; } set { id = value; } }
		public int Userid { get { return userid; } set { userid = value; } }
		public int Assignmentid { get { return assignmentid; } set { assignmentid = value; } }
		public int Missiontype { get { return missiontype; } set { missiontype = value; } }
		public string Finishdate { get { return finishdate; } set { finishdate = value; } }
		public int Status { get { return status; } set { status = value; } }
		public int Type { get { return type; } set { type = value; } }
		public string Detail { get { return detail; } set { detail = value; } }
		public string Title { get { return title; } set { title = value; } }
		public string Photo { get { return photo; } set { photo = value; } }
		public int Rewardtype { get { return rewardtype; } set { rewardtype = value; } }
		public int Diamond { get { return diamond; } set { diamond = value; } }
		public int Awardstatus { get { return awardstatus; } set { awardstatus = value; } }
		public int Content1 { get { return content1; } set { content1 = value; } }
		public string Content2 { get { return content2; } set { content2 = value; } }
		public string Setdate { get { return setdate; } set { setdate = value; } }
		public string Clientdate { get { return clientdate; } set { clientdate = value; } }
		public string Serverdate { get { return serverdate; } set { serverdate = value; } }
		public int Push { get { return push; } set { push = value; } }
		public int Position { get { return position; } set { position = value; } }
		public int Visible { get { return visible; } set { visible = value; } }

	}

}
