using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One tool of the tool menu (such as the word search).
	/// </summary>
	[Table("ek_system_tool", false)]
	public class ek_system_tool
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int toolid = 0;
		private string title = string.Empty;
		private string image = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public int Toolid { get { return toolid; } set { toolid = value; } }
		public string Title { get { return title; } set { title = value; } }
		public string Image { get { return image; } set { image = value; } }
	}
}
