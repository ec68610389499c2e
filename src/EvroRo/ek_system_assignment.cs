/*
 * Holds one row of the ek_system_assignment table in private fields, each read and written
 * directly through its property with no check, so a null or negative value set by a caller is kept
 * as given; a new instance holds zero in every number and empty text elsewhere.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One assignment (mission) template, copied into ek_user_assignment.
	/// </summary>
	[Table("ek_system_assignment", false)]
	public class ek_system_assignment
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int assignmentid = 0;
		private int missiontype = 0;
		private int rewardtype = 0;
		/// <summary>
		/// content1 is an int while content2 is a string, so the two contents are read through
		/// different types.
		/// </summary>
		private int content1 = 0;
		private string title = string.Empty;
		private string detail = string.Empty;
		private string content2 = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Assignmentid { get { return assignmentid; } set { assignmentid = value; } }
		public int Missiontype { get { return missiontype; } set { missiontype = value; } }
		public int Rewardtype { get { return rewardtype; } set { rewardtype = value; } }
		public int Content1 { get { return content1; } set { content1 = value; } }
		public string Title { get { return title; } set { title = value; } }
		public string Detail { get { return detail; } set { detail = value; } }
		public string Content2 { get { return content2; } set { content2 = value; } }
	}
}
