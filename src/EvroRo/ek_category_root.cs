/*
 * Row model of the top-level tree table; a row read by Query.SELECT keeps these initial values for
 * any column the result lacks.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// One top-level category of the book tree.
	/// </summary>
	[Table("ek_category_root", false)]
	public class ek_category_root
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int parentid = 0;
		private int position = 0;
		private int treelevel = 0;
		private string title = string.Empty;
		private string path = string.Empty;
		/// <summary>
		/// Held as text; a new row starts at "0", though a table Query creates would default the
		/// column to ''.
		/// </summary>
		private string version = "0";

		public int Id { get { return id; } set { id = value; } }
		public int Parentid { get { return parentid; } set { parentid = value; } }
		public int Position { get { return position; } set { position = value; } }
		public int Treelevel { get { return treelevel; } set { treelevel = value; } }
		public string Title { get { return title; } set { title = value; } }
		public string Path { get { return path; } set { path = value; } }
		public string Version { get { return version; } set { version = value; } }
	}
}
