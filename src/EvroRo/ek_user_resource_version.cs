/*
 * Holds one ek_user_resource_version row: four ints after id and ten strings, each behind a
 * pass-through property. The version-like strings start as "0", and the rest start empty.
 */
using System;
using ElroLin;


namespace EvroRo
{
	[Table("ek_user_resource_version", false)]
	public class ek_user_resource_version
	{
		[Column(DataConstraints.AI)]
		int id;
		int updateid;
		int type;
		int lessonid;
		int visible;
		string title = string.Empty;
		string info = string.Empty;
		/// <summary>
		/// The major, minor and combined version values are separate strings; nothing derives
		/// resourceversion from the other two. Because they are text, an ordinal comparison puts
		/// "10" before "9", so numeric ordering needs parsing first.
		/// </summary>
		string resourcemajor = "0";
		string resourceminor = "0";
		string resourceversion = "0";
		/// <summary>
		/// bundlename starts empty while bundleversion starts as "0".
		/// </summary>
		string bundlename = string.Empty;
		string bundleversion = "0";
		string appversion = "0";
		string image = string.Empty;
		string updatedate = string.Empty;

		public ek_user_resource_version ()
		{
		}

		public int Id { get { return id;} set { id = value; }}
		public int Updateid { get { return updateid;} set { updateid = value; }}
		public int Type { get { return type;} set { type = value; }}
		public int Lessonid { get { return lessonid;} set { lessonid = value; }}
		public string Title { get { return title;} set { title = value; }}
		public string Info { get { return info;} set { info = value; }}
		public string Resourcemajor { get { return resourcemajor;} set { resourcemajor = value; }}
		public string Resourceminor { get { return resourceminor;} set { resourceminor = value; }}
		public string Resourceversion { get { return resourceversion;} set { resourceversion = value; }}
		public string Bundleversion { get { return bundleversion;} set { bundleversion = value; }}
		public string Appversion { get { return appversion;} set { appversion = value; }}
		public string Bundlename { get { return bundlename;} set { bundlename = value; }}
        public string Image { get { return image; } set { image = value; } }
		public int Visible { get { return visible;} set { visible = value; }}
        public string Updatedate { get { return updatedate; } set { updatedate = value; } }
    }
}
