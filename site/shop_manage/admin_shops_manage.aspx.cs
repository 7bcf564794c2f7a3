/*
 * Code-behind for an admin page that adds shop categories; visitors without a "uname" session
 * value are sent to the site's default page. Add_shop_class validates the typed name against the
 * shops folder and the shop_class table, then inserts a row and creates a matching folder.
 * IsInsideFolder is the path check used before any database or disk work.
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


public partial class shop_manage_admin_shops_manage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing "uname" session value is treated as not logged in.
        if(Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }
    }
    /// <summary>
    /// Adds a category: the name must be non-empty, stay inside the shops folder, have no folder yet
    /// and not exist in shop_class. Only then is a row inserted and a folder created.
    /// </summary>
    protected void Add_shop_class(object sender,EventArgs e)
    {
        // The session is checked again here, so the add action also requires a login, not only the
        // page load.
        if(Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }
        try
        {
            if(TextBox1.Text=="")
            {
                Response.Redirect("../error/news_error.htm");
            }
            else
            {
                string shopsDir = Server.MapPath("../shops/");
                // The name is resolved to an absolute path, so a name such as "..\x" becomes a
                // folder outside shops and fails the next check.
                string classDir = System.IO.Path.GetFullPath(shopsDir + TextBox1.Text);
                if (!IsInsideFolder(shopsDir, classDir) || System.IO.Directory.Exists(classDir))
                {
                    Response.Redirect("../error/news_error.htm");
                }
                SqlConnection conn = db.CreateConnection();
                conn.Open();
                string sql =  "select * from shop_class where classname= @classname";
                DataSet ds = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(sql, conn);
                // The name is passed as a parameter, not spliced into the SQL text.
                adapter.SelectCommand.Parameters.AddWithValue("@classname", TextBox1.Text);
                adapter.Fill(ds);
                conn.Close();
                // A row count above zero means the category name is already stored.
                if(adapter.Fill(ds)>0)
                {
                    Response.Redirect("../error/news_error.htm");
                }
                else
                {
                    SqlConnection conns = db.CreateConnection();
                    conns.Open();
                    string sqs = "insert into shop_class (classname) values (@classname)";
                    SqlCommand cmds = new SqlCommand(sqs,conns);
                    cmds.Parameters.AddWithValue("@classname", TextBox1.Text);
                    cmds.ExecuteNonQuery();
                    conns.Close();
                    try
                    {
                        // The folder is checked again after the insert, just before it is created.
                        if (System.IO.Directory.Exists(classDir))
                        {
                            Response.Redirect("../error/news_error.htm");
                        }
                        else
                        {
                            System.IO.Directory.CreateDirectory(classDir);
                        }
                        Response.Redirect("admin_shops_manage.aspx");
                    }
                    catch
                    {
                        Response.Write("Class file database error!");
                        return;
                    }
                    Response.Redirect("admin_shops_manage.aspx");
                }
            }    
        }
        catch
        {
            Response.Write("Something made mistake!");
        }
    }

    private static bool IsInsideFolder(string baseFolder, string path)
    {
        // The trailing separator keeps a sibling folder such as "shopsX" from matching the root
        // "shops\". GetFullPath of "shops\." gives "shops" with no trailing separator, so it is
        // rejected too.
        string root = System.IO.Path.GetFullPath(baseFolder).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
        string full = System.IO.Path.GetFullPath(path);
        return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }
}
