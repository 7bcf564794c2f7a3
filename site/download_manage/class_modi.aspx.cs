/*
 * Renames a download category. On first load, the page reads the category name from the query
 * string and looks it up in download_class. It keeps the row's bh in Label1 and the old name in
 * Label2, and both labels carry across the postback. On submit, modi checks that both names stay
 * inside the downloads folder. It then renames the category on matching downloads rows, renames
 * the download_class row by bh, moves the folder on disk and returns to the manage page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class download_manage_class_modi : System.Web.UI.Page
{
    protected TextBox TextBox1;
    protected Label Label1;
    protected Label Label2;
    protected Button Button1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        
        // Visitors with no uname session value are sent to the site's front page.
        if (Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }
        if (!IsPostBack)
        {
            TextBox1.Text = Request.QueryString["classname"];
            SqlConnection conn;
            conn = db.CreateConnection();
            conn.Open();
            string sql;
            sql = "select * from download_class where classname=@classname";
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            da.SelectCommand.Parameters.AddWithValue("@classname", TextBox1.Text);
            DataSet ds = new DataSet();
            da.Fill(ds, "aa");
            conn.Close();
            // A name with no matching row sends the user to the error page, so reading row 0 below
            // relies on at least one match.
            if (ds.Tables["aa"].Rows.Count == 0)
            {
                Response.Redirect("../error/news_error.htm");
            }

            Label1.Text = ds.Tables["aa"].Rows[0]["bh"].ToString();
            // Label2 keeps the old name, because TextBox1 holds the new name by the time modi
            // runs.
            Label2.Text = TextBox1.Text;
            

        }
    }
    protected void modi(object sender, EventArgs e)
    {
        // The old and the new folder must both lie inside the downloads folder.
        if (TextBox1.Text == "" || DownloadFolder(TextBox1.Text) == null || DownloadFolder(Label2.Text) == null)
        {

            Response.Redirect("../error/news_error.htm");
        }
        else
        {
            SqlConnection conn;
            conn = db.CreateConnection();
            conn.Open();
            string sql;
            // Download rows point to their category by name, so they are renamed while Label2
            // still holds the old name they match.
            sql = "update downloads set bigclassname=@newname where bigclassname=@oldname";
            SqlCommand sqlcommand = new SqlCommand(sql, conn);
            sqlcommand.Parameters.AddWithValue("@newname", TextBox1.Text);
            sqlcommand.Parameters.AddWithValue("@oldname", Label2.Text);
            sqlcommand.ExecuteNonQuery();
            conn.Close();
            SqlConnection conn11;
            conn11 = db.CreateConnection();
            conn11.Open();
            string sqls11;
            // The category row is matched by bh, so this update does not depend on the name that
            // just changed.
            sqls11 = "update download_class set classname=@newname where bh=@bh";
            SqlCommand sqlcommands11 = new SqlCommand(sqls11, conn11);
            sqlcommands11.Parameters.AddWithValue("@newname", TextBox1.Text);
            sqlcommands11.Parameters.AddWithValue("@bh", Label1.Text);
            sqlcommands11.ExecuteNonQuery();
            conn11.Close();
            try
            {
                // If the old folder is missing, only the database is renamed and the user goes
                // back to the manage page.
                if (System.IO.Directory.Exists(Server.MapPath("../downloads/") + Label2.Text))
                {
                    System.IO.Directory.Move(Server.MapPath("../downloads/") + Label2.Text, Server.MapPath("../downloads/") + TextBox1.Text);
                }
                else
                {
                    Response.Redirect("admin_downloads_manage.aspx");
                }
                
                Response.Redirect("admin_downloads_manage.aspx");
            }
            catch (Exception ex)
            {
                Response.Write("Class file database error!" + ex.ToString());
            }
        }
    }

    /// <summary>
    /// Returns the category's folder under ../downloads/, or null when the name resolves outside it
    /// or to the downloads folder itself.
    /// </summary>
    private string DownloadFolder(string className)
    {
        // The trailing separator makes the prefix test reject sibling folders. For example, with
        // root C:\site\downloads\, the name ..\downloads2 resolves to C:\site\downloads2, which
        // does not start with the root.
        string root = System.IO.Path.GetFullPath(Server.MapPath("../downloads/")).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
        string folder = System.IO.Path.GetFullPath(root + className);
        // The length test rejects names such as an empty string or "." that resolve to the
        // downloads folder itself.
        if (!folder.StartsWith(root, StringComparison.OrdinalIgnoreCase) || folder.Length <= root.Length)
        {
            return null;
        }
        return folder;
    }
}
