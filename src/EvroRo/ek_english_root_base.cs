using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One root, prefix or suffix with its meaning.
	/// </summary>
	[Table("ek_english_root_base", false)]
	public class ek_english_root_base
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private string name = string.Empty;
		private string mean = string.Empty;

		public int Id { get { return id; } set { id = value; } }
		public string Name { get { return name; } set { name = value; } }
		public string Mean { get { return mean; } set { mean = value; } }
	}
}
