/*
 * Holds the values of one ek_app_update row: seven int fields and seven string fields, each
 * exposed through a property that returns or assigns its field with no check or conversion. A new
 * instance has every int at 0 and every string at string.Empty, so a read never yields null unless
 * a caller has assigned null.
 */
using System;
using ElroLin;


namespace EvroRo
{
	[Table("ek_app_update", false)]
	public class ek_app_update
	{
		/// <summary>
		/// Only id carries a Column attribute; the other fields are left unmarked.
		/// </summary>
		[Column(DataConstraints.AI)]
		int id;
		int type;
		int lessonid;
		int isforce;
		int content1;
		int forcetype;
		int visible;

		string title = string.Empty;
		string appversion = string.Empty;
		string info = string.Empty;
		string image = string.Empty;
		string updatedate = string.Empty;
		string promptdate = string.Empty;
		string content2 = string.Empty;

		public ek_app_update()
		{
		}

		public int Id { get { return id;} set { id = value; }}
		public int Type { get { return type;} set { type = value; }}
		public int Lessonid { get { return lessonid;} set { lessonid = value; }}
		public int Isforce { get { return isforce;} set { isforce = value; }}
		public string Title { get { return title;} set { title = value; }}
		public string Appversion { get { return appversion;} set { appversion = value; }}
		public string Info { get { return info;} set { info = value; }}
		public string Image { get { return image;} set { image = value; }}
		public string Updatedate { get { return updatedate;} set { updatedate = value; }}
		public string Promptdate { get { return promptdate;} set { promptdate = value; }}

		/// <summary>
		/// Content1 is an int while Content2 is a string, so the two content slots take different
		/// kinds of value and cannot be swapped.
		/// </summary>
		public int Content1 { get { return content1;} set { content1 = value; }}
		public int Forcetype { get { return forcetype;} set { forcetype = value; }}
		public string Content2 { get { return content2;} set { content2 = value; }}
		public int Visible { get { return visible;} set { visible = value; }}
	}
}
