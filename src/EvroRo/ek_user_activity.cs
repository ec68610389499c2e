/*
 * Holds one ek_user_activity row of per-user counters and settings as private fields behind
 * get/set properties, with no logic of its own. Every integer starts at zero, and each string
 * starts either as the text "0" or empty; nothing converts between the two forms. Callers build it
 * with the empty constructor and then read or assign properties in any order, since there is no
 * validation, shared state or required call sequence.
 */
using System;
using UnityEngine;
using ElroLin;
using EvroRo;


namespace EvroRo
{
	/// <summary>
	/// The table name here matches the class name, and the second argument is false in all nine
	/// entity classes of this document.
	/// </summary>
	[Table( "ek_user_activity", false )]
	public class ek_user_activity
	{

		/// <summary>
		/// Only this field carries a Column attribute; it applies to id alone, not to the fields
		/// declared after it.
		/// </summary>
		[Column( DataConstraints.AI, null, "" )]
		private int id = default(int);
		private int userid = default(int);
		private int rolelevelid = default(int);
		private int coin = default(int);
		private int diamond = default(int);
		private int lessonkey = default(int);
		private int vip = default(int);
		private int purchasediamond = default(int);
		private int likecount = default(int);
		private int rolescore = default(int);
		private int loginday = default(int);
		private int timegift = default(int);
		private int unlockgif = default(int);
		private int promptgif = default(int);
		private int removegif = default(int);
		private int jumpgif = default(int);
		private int freegif = default(int);
		private int systemid = default(int);
		private int push = default(int);
		private int device = default(int);
		/// <summary>
		/// These four values are held as strings that start as the text "0", so they are never
		/// empty before a first assignment; the setters accept any text, null included.
		/// </summary>
		private string studyscore = "0";
		private string studytime = "0";
		private string datemoney = "0";
		private string money = "0";
		/// <summary>
		/// These text fields, the dates among them, start empty rather than "0", and no date format
		/// is enforced anywhere in this class.
		/// </summary>
		private string clouddb = string.Empty;
		private string lastloginip = string.Empty;
		private string lastlogindate = string.Empty;
		private string clientdate = string.Empty;
		private string serverdate = string.Empty;
		private string version = "0";

		/// <summary>
		/// Leaves every field at its initializer above, so a new object has zero counters and the
		/// string defaults shown.
		/// </summary>
		public ek_user_activity()
		{
		}

		/// <summary>
		/// Properties pass values straight through with no checks, and their order differs from the
		/// field order, so find members by name rather than by position.
		/// </summary>
		public int Id { get { return id; } set { id = value; } }
		public int Userid { get { return userid; } set { userid = value; } }
		public int Loginday { get { return loginday; } set { loginday = value; } }
		public string Datemoney { get { return datemoney; } set { datemoney = value; } }
		public string Money { get { return money; } set { money = value; } }
		public int Rolelevelid { get { return rolelevelid; } set { rolelevelid = value; } }
		public int Coin { get { return coin; } set { coin = value; } }
		public int Diamond { get { return diamond; } set { diamond = value; } }
		public int Lessonkey { get { return lessonkey; } set { lessonkey = value; } }
		public int Vip { get { return vip; } set { vip = value; } }
		public int Purchasediamond { get { return purchasediamond; } set { purchasediamond = value; } }
		public string Studyscore { get { return studyscore; } set { studyscore = value; } }
		public string Studytime { get { return studytime; } set { studytime = value; } }
		public int Likecount { get { return likecount; } set { likecount = value; } }
		public int Rolescore { get { return rolescore; } set { rolescore = value; } }
		public int Timegift { get { return timegift; } set { timegift = value; } }
		public int Unlockgif { get { return unlockgif; } set { unlockgif = value; } }
		public int Promptgif { get { return promptgif; } set { promptgif = value; } }
		public int Removegif { get { return removegif; } set { removegif = value; } }
		public int Jumpgif { get { return jumpgif; } set { jumpgif = value; } }
		public int Freegif { get { return freegif; } set { freegif = value; } }
		public string Clouddb { get { return clouddb; } set { clouddb = value; } }
		public string Lastloginip { get { return lastloginip; } set { lastloginip = value; } }
		public string Lastlogindate { get { return lastlogindate; } set { lastlogindate = value; } }
		public string Serverdate { get { return serverdate; } set { serverdate = value; } }
		public string Clientdate { get { return clientdate; } set { clientdate = value; } }
		public int Systemid { get { return systemid; } set { systemid = value; } }
		public int Push { get { return push; } set { push = value; } }
		public string Version { get { return version; } set { version = value; } }
		public int Device { get { return device; } set { device = value; } }

	}

}
