/*
 * Opens a persondb query at start and calls Encrypt on its Sqlite object. It also offers private
 * methods that each rebuild one user table by dropping it and creating it again with a fixed
 * column list. Every method runs its commands through the shared query field, so it relies on
 * Start having set that field first. Because each rebuild begins with DROP TABLE IF EXISTS,
 * running it discards any rows already in that table; on a fresh database it simply creates the
 * table.
 */
using UnityEngine;
using ElroLin;
using EvroRo;

public class buildperson : MonoBehaviour {
	public Query query;

    // Use this for initialization
    void Start () {
		// The Query built here is the only one this class uses, and every table method below runs
		// its commands through it.
		query = new Query ("persondb", string.Empty);
		// Encrypt is applied right after construction, before any table method runs a command.
		query.Sqlite.Encrypt ("YOUR_DATABASE_PASSWORD");
    }
	
	// Update is called once per frame
	void Update () {
	
	}

	private void createTable_ek_user_assignment()
	{
		// Dropping first lets the following CREATE TABLE succeed even when the table already
		// exists, at the cost of its rows.
		string cmd = "DROP TABLE IF EXISTS \"ek_user_assignment\"";
		query.ExecuteQuery (cmd);

		// Every column except id is NOT NULL with a default, so an insert may leave any of them
		// out; under SQLite type affinity, the quoted '0' defaults are stored as the integer 0 in
		// INTEGER columns.
		cmd = "CREATE TABLE \"ek_user_assignment\" (" +
			"\"id\" INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL ," +
			"\"userid\" INTEGER NOT NULL DEFAULT '0'," +
			"\"assignmentid\" INTEGER NOT NULL DEFAULT '0'," +
			"\"finishdate\" TEXT NOT NULL DEFAULT ''," +
			"\"status\" INTEGER NOT NULL DEFAULT '0'," +
			"\"isseven\" INTEGER NOT NULL DEFAULT '0'," +
			"\"setdate\" TEXT NOT NULL DEFAULT ''," +
			"\"visible\" INTEGER NOT NULL DEFAULT '0'," +
			"\"version\" INTEGER NOT NULL DEFAULT '0')";
		query.ExecuteQuery (cmd);
	}

	private void createTable_ek_user_words()
	{
		string cmd = "DROP TABLE IF EXISTS \"ek_user_words\"";
		query.ExecuteQuery (cmd);

		// Column names are double-quoted, so words such as right, which is an SQLite keyword, can
		// be used as names.
		cmd = "CREATE TABLE \"ek_user_words\" (" +
			"\"id\" INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL ," +
			"\"userid\" INTEGER NOT NULL DEFAULT '0'," +
			"\"lessonid\" TEXT NOT NULL DEFAULT ''," +
			"\"subjectid\" INTEGER NOT NULL DEFAULT '0'," +
			"\"type\" INTEGER NOT NULL DEFAULT '0'," +
			"\"title\" TEXT NOT NULL DEFAULT ''," +
			"\"wrong\" INTEGER NOT NULL DEFAULT '0'," +
			"\"right\" INTEGER NOT NULL DEFAULT '0'," +
			"\"rightanswer\" TEXT NOT NULL DEFAULT ''," +
			"\"wronganswer\" TEXT NOT NULL DEFAULT ''," +
			"\"clientdate\" TEXT NOT NULL DEFAULT ''," +
			"\"serverdate\" TEXT NOT NULL DEFAULT ''," +
			"\"push\" INTEGER NOT NULL DEFAULT '0'," +
            "\"gametype\" INTEGER NOT NULL DEFAULT '0'," +
            "\"version\" INTEGER NOT NULL DEFAULT '0')";
		query.ExecuteQuery (cmd);
	}

	private void createTable_ek_user_lesson()
	{
		string cmd = "DROP TABLE IF EXISTS \"ek_user_lesson\"";
		query.ExecuteQuery (cmd);

		cmd = "CREATE TABLE \"ek_user_lesson\" (" +
			"\"id\" INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL ," +
			"\"userid\" TEXT NOT NULL DEFAULT ''," +
			"\"lessonid\" INTEGER NOT NULL DEFAULT '0'," +
			"\"categoryid\" INTEGER NOT NULL DEFAULT '0'," +
			"\"categorypath\" TEXT NOT NULL DEFAULT ''," +
			"\"studycateid\" INTEGER NOT NULL DEFAULT '0'," +
			"\"begindate\" TEXT NOT NULL DEFAULT ''," +
			"\"enddate\" INTEGER NOT NULL DEFAULT '0'," +
			"\"finishdate\" TEXT NOT NULL DEFAULT ''," +
			"\"finishstatus\" INTEGER NOT NULL DEFAULT '0'," +
			"\"status\" INTEGER NOT NULL DEFAULT '0'," +
			"\"ratestatus\" INTEGER NOT NULL DEFAULT '0'," +
			"\"rate\" INTEGER NOT NULL DEFAULT '0'," +
			"\"clientdate\" TEXT NOT NULL DEFAULT ''," +
			"\"serverdate\" TEXT NOT NULL DEFAULT ''," +
			"\"push\" INTEGER NOT NULL DEFAULT '0'," +
			"\"version\" INTEGER NOT NULL DEFAULT '0')";
		query.ExecuteQuery (cmd);
	}

	private void createTable_ek_user_purchase()
	{
		string cmd = "DROP TABLE IF EXISTS \"ek_user_purchase\"";
		query.ExecuteQuery (cmd);

		cmd = "CREATE TABLE \"ek_user_purchase\" (" +
			"\"id\" INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL ," +
			"\"serverid\" TEXT NOT NULL DEFAULT ''," +
			"\"userid\" TEXT NOT NULL DEFAULT ''," +
			"\"storeid\" INTEGER NOT NULL DEFAULT '0'," +
			"\"type\" INTEGER NOT NULL DEFAULT '0'," +
			"\"status\" INTEGER NOT NULL DEFAULT '0'," +
			"\"content1\" INTEGER NOT NULL DEFAULT '0'," +
			"\"content2\" TEXT NOT NULL DEFAULT ''," +
			"\"begindate\" TEXT NOT NULL DEFAULT ''," +
			"\"enddate\" TEXT NOT NULL DEFAULT ''," +
			"\"lessonid\" INTEGER NOT NULL DEFAULT '0'," +
			"\"clientdate\" TEXT NOT NULL DEFAULT ''," +
			"\"serverdate\" TEXT NOT NULL DEFAULT ''," +
			"\"push\" INTEGER NOT NULL DEFAULT '0'," +
			"\"version\" INTEGER NOT NULL DEFAULT '0')";
		query.ExecuteQuery (cmd);
	}

    private void CreateTable_ek_user_code ()
    {
        string cmd = "DROP TABLE IF EXISTS \"ek_user_code\"";
        query.ExecuteQuery(cmd);

        // The same drop-then-create order applies here, with the drop and the create sent as two
        // separate ExecuteQuery calls.
        cmd = "CREATE TABLE \"ek_user_code\" (" +
            "\"id\" INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL ," +
            "\"userid\" INTEGER NOT NULL DEFAULT '0'," +
            "\"phone\" TEXT NOT NULL DEFAULT ''," +
			"\"code\" TEXT NOT NULL DEFAULT ''," +
			"\"date\" TEXT NOT NULL DEFAULT ''," +
            "\"simpledate\" TEXT NOT NULL DEFAULT ''," +
            "\"used\" INTEGER NOT NULL DEFAULT '0'," +
            "\"push\" INTEGER NOT NULL DEFAULT '0'," +
            "\"version\" INTEGER NOT NULL DEFAULT '0')";
        query.ExecuteQuery(cmd);
    }
}
