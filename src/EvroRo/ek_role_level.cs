using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One role level with its title.
	/// </summary>
	[Table("ek_role_level", false)]
	public class ek_role_level
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private string title = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public string Title { get { return title; } set { title = value; } }
	}
}
