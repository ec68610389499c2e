/*
 * Holds one row of the ek_system_resource_version table; its three version parts are text that
 * start as "0", and each property stores whatever it is given with no check.
 */
using ElroLin;

namespace EvroRo
{
	/// <summary>
	/// Server resource version of one lesson, compared with ek_user_resource_version.
	/// </summary>
	[Table("ek_system_resource_version", false)]
	public class ek_system_resource_version
	{
		[Column(DataConstraints.AI)]
		private int id = 0;
		private int lessonid = 0;
		/// <summary>
		/// Compared as text, "10" orders before "9", so ordering versions needs a numeric parse.
		/// </summary>
		private string resourcemajor = "0";
		private string resourceminor = "0";
		private string bundleversion = "0";

		public int Id { get { return id; } set { id = value; } }
		public int Lessonid { get { return lessonid; } set { lessonid = value; } }
		public string Resourcemajor { get { return resourcemajor; } set { resourcemajor = value; } }
		public string Resourceminor { get { return resourceminor; } set { resourceminor = value; } }
		public string Bundleversion { get { return bundleversion; } set { bundleversion = value; } }
	}
}
