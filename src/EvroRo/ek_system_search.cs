using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One tool search record, uploaded while push is 1.
	/// </summary>
	[Table("ek_system_search", false)]
	public class ek_system_search
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int push = 0;

		public int Id { get { return id; } set { id = value; } }
		public int Push { get { return push; } set { push = value; } }
	}
}
