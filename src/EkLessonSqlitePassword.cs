/// <summary>
/// The passwords of the lesson databases. The lessons ship their databases in the plain form, so a
/// lesson's database opens without one.
/// </summary>
public class EkLessonSqlitePassword
{
	public static string getLessonSqlitePassword(string sqlite)
	{
		return string.Empty;
	}
}
