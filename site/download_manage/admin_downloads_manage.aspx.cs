/*
 * Adds a download class from an admin page. A session check runs on load. A submitted name is then
 * turned into a folder under the downloads root and checked against existing folders and the
 * download_class table. Only after both checks pass is the name inserted as a row and the folder
 * created. A refusal redirects to the shared error page.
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


public class download_manage_admin_download_manage : System.Web.UI.Page
{
    protected TextBox TextBox1;
    protected Button Button1;
    protected GridView GridView1;
    protected GridView GridView2;
    protected SqlDataSource SqlDataSource1;
    protected SqlDataSource SqlDataSource2;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A request without a uname session value is redirected to the site's default page before
        // the page does anything else.
        if (Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }

    }
    /// <summary>
    /// Button handler that uses the TextBox1 text both as the classname column value and as the
    /// folder name, so the name must be free in both places.
    /// </summary>
    protected void Add_downloads_class(object sender, EventArgs e)
    {
        try
        {
            // The folder path is worked out only for non-empty input, and null means the name
            // would leave the downloads root; a folder that already exists is refused before the insert.
            string classFolder = TextBox1.Text == "" ? null : GetDownloadClassFolder(TextBox1.Text);
            if (TextBox1.Text == "" || classFolder == null || System.IO.Directory.Exists(classFolder))
            {
                Response.Redirect("../error/news_error.htm");
            }
            else
            {
                SqlConnection Con = db.CreateConnection();
                Con.Open();
                string check = "select * from download_class where classname= @classname";
                SqlCommand cmd;
                cmd = new SqlCommand(check, Con);
                cmd.Parameters.AddWithValue("@classname", TextBox1.Text);
                DataSet ds = new DataSet();
                SqlDataAdapter da = new SqlDataAdapter(cmd); da.Fill(ds);
                Con.Close();
                // The row count from filling the dataset decides the duplicate check: any row
                // already holding this classname sends the user to the error page.
                if (da.Fill(ds) > 0)
                {
                    Response.Redirect("../error/news_error.htm");
                }
                else
                {
                    SqlConnection Con1 = db.CreateConnection();
                    Con1.Open();
                    string Str = "insert into download_class (classname) values (@classname)";
                    SqlCommand Com = new SqlCommand(Str, Con1);
                    Com.Parameters.AddWithValue("@classname", TextBox1.Text);
                    Com.ExecuteNonQuery();
                    Con1.Close();
                    try
                    {
                        if (System.IO.Directory.Exists(classFolder))
                        {
                            Response.Redirect("../error/news_error.htm");
                        }
                        else
                        {
                            // CreateDirectory also makes any missing parent folders, but
                            // GetDownloadClassFolder has already kept the path inside the
                            // downloads root.
                            System.IO.Directory.CreateDirectory(classFolder);
                        }
                        Response.Redirect("admin_downloads_manage.aspx");
                    }
                    catch
                    {
                        Response.Write("Class file database error!");
                        return;
                    }
                    Response.Redirect("admin_downloads_manage.aspx");
                }
            }
        }
        catch
        {
            // Any other failure, such as a database error, ends with a plain text message instead
            // of a redirect.
            Response.Write("Something made mistake!");
        }
    }

    /// <summary>
    /// Resolves className against the downloads root. For example, root C:\site\downloads\ and name
    /// Docs give C:\site\downloads\Docs, while ..\x resolves outside the root and returns null.
    /// </summary>
    private string GetDownloadClassFolder(string className)
    {
        // Trailing separators are trimmed and exactly one is added back, so the prefix test below
        // cannot match a sibling folder such as downloads2.
        string root = System.IO.Path.GetFullPath(Server.MapPath("../downloads/")).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
        string folder = System.IO.Path.GetFullPath(System.IO.Path.Combine(root, className));
        // A length equal to the root's means the name resolved to the root itself, as "." does,
        // and that is refused too.
        if (!folder.StartsWith(root, StringComparison.OrdinalIgnoreCase) || folder.Length == root.Length)
        {
            return null;
        }
        return folder;
    }
}
