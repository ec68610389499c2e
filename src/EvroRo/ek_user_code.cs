/*
 * Stores one ek_user_code row as unchecked get/set properties: integer ids and flags that start at
 * zero, string phone, code and date fields that start empty, and a version string that starts at
 * "0".
 */
using System;
using UnityEngine;
using ElroLin;
using EvroRo;


namespace EvroRo
{
	[Table( "ek_user_code", false )]
	public class ek_user_code
	{

		[Column( DataConstraints.AI, null, "" )]
		private int id = default(int);
		private int userid = default(int);
		private int used = default(int);
		private int push = default(int);
		private string phone = string.Empty;
		private string code = string.Empty;
		private string date = string.Empty;
		private string simpledate = string.Empty;
		/// <summary>
		/// version starts as the text "0" rather than empty, the same as the version fields of the
		/// activity, lesson and skill tables.
		/// </summary>
		private string version = "0";

		public ek_user_code()
		{
		}

		public int Id { get { return id; } set { id = value; } }
		public int Userid { get { return userid; } set { userid = value; } }
		public string Phone { get { return phone; } set { phone = value; } }
		public string Code { get { return code; } set { code = value; } }
		public string Date { get { return date; } set { date = value; } }
		public string Simpledate { get { return simpledate; } set { simpledate = value; } }
		public int Used { get { return used; } set { used = value; } }
		public int Push { get { return push; } set { push = value; } }
		public string Version { get { return version; } set { version = value; } }

	}

}
