/// <summary>
/// Each call returns a new, unopened SqlConnection to the local appdata database, which the caller
/// must open and dispose.
/// </summary>
public class db
{
    public db()
    {
    }
    public static System.Data.SqlClient.SqlConnection CreateConnection()
    {
        return new System.Data.SqlClient.SqlConnection("server=(local);database=appdata;uid=sa;pwd=YOUR_PASSWORD;");
    }
}
