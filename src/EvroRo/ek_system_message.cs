using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One mail message for a user, unread while isread is 0.
	/// </summary>
	[Table("ek_system_message", false)]
	public class ek_system_message
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int userid = 0;
		private int isread = 0;

		public int Id { get { return id; } set { id = value; } }
		public int Userid { get { return userid; } set { userid = value; } }
		public int Isread { get { return isread; } set { isread = value; } }
	}
}
