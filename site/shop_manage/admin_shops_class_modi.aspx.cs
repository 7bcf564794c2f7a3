/*
 * Renames a shop class. The first, non-postback load requires a session user, takes the class name
 * from the query string and looks up its shop_class row. It keeps the row's bh in Label1 and the
 * old name in Label2, because TextBox1 is then edited. On submit, modi uses those labels to update
 * shops rows and the shop_class row, moves the matching folder under ../shops/, and returns to the
 * manage page.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public class shop_manage_admin_shops_class_modi : System.Web.UI.Page
{
    protected TextBox TextBox1;
    protected Label Label1;
    protected Label Label2;
    protected Button Button1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Visitors without a uname session value are sent back to the site's default page.
        if (Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }
        if (!IsPostBack)
        {
            TextBox1.Text = Request.QueryString["classname"];

            SqlConnection myconn = db.CreateConnection();
            myconn.Open();
            string sqlstr = "select * from shop_class where classname=@classname";
            SqlDataAdapter mydataadp = new SqlDataAdapter(sqlstr, myconn);
            mydataadp.SelectCommand.Parameters.AddWithValue("@classname", TextBox1.Text);
            DataSet myds = new DataSet();
            mydataadp.Fill(myds, "aa");
            myconn.Close();
            // An unknown class name leads to the error page rather than an empty form.
            if (myds.Tables["aa"].Rows.Count == 0)
            {
                Response.Redirect("../error/news_error.htm");
            }
            // bh is the key modi later uses to find the row, since the name itself is about to
            // change.
            Label1.Text = myds.Tables["aa"].Rows[0]["bh"].ToString();
            Label2.Text = TextBox1.Text;
        }
    }
    protected void modi(object sender, EventArgs e)
    {
        // An empty new name is refused before any database change.
        if (TextBox1.Text == "")
        {
            Response.Redirect("../error/news_error.htm");
            return;
        }

        SqlConnection myconn = db.CreateConnection();
        myconn.Open();
        // Shops are linked to their class by name, so every shop row holding the old name is
        // repointed first.
        string sqlstr = "update shops set bigclassname=@newname where bigclassname=@oldname";
        SqlCommand mysqlcd = new SqlCommand(sqlstr, myconn);
        mysqlcd.Parameters.AddWithValue("@newname", TextBox1.Text);
        mysqlcd.Parameters.AddWithValue("@oldname", Label2.Text);
        mysqlcd.ExecuteNonQuery();
        myconn.Close();


        SqlConnection myconn2 = db.CreateConnection();
        myconn2.Open();
        // The class row is found by its bh, not by the old name.
        string sqlstr2 = "update shop_class set classname=@newname where bh=@bh";
        SqlCommand mysqlcd2 = new SqlCommand(sqlstr2, myconn2);
        mysqlcd2.Parameters.AddWithValue("@newname", TextBox1.Text);
        mysqlcd2.Parameters.AddWithValue("@bh", Label1.Text);
        mysqlcd2.ExecuteNonQuery();
        myconn2.Close();

        try
        {
            string shopsDir = Server.MapPath("../shops/");
            string oldDir = ShopFolder(shopsDir, Label2.Text);
            string newDir = ShopFolder(shopsDir, TextBox1.Text);
            // The folder is moved only when both names resolve inside the shops folder and the old
            // folder exists.
            if (oldDir != null && newDir != null && System.IO.Directory.Exists(oldDir))
            {
                System.IO.Directory.Move(oldDir, newDir);
            }
            else
            {
                Response.Redirect("admin_shops_manage.aspx");
            }
            Response.Redirect("admin_shops_manage.aspx");
        }
        catch (Exception a)
        {
            // Errors from the folder step are written into the response.
            Response.Write("Class file database error!" + a.ToString());
        }
    }

    /// <summary>
    /// Resolves name as a child of baseDir, or returns null when it escapes the folder or is the
    /// folder itself. With root C:\s\shops\, "..\x" gives C:\s\x, which fails the prefix test, and
    /// "" gives the root, which fails the length test.
    /// </summary>
    private static string ShopFolder(string baseDir, string name)
    {
        string root = System.IO.Path.GetFullPath(baseDir);
        // The trailing separator stops a sibling such as C:\s\shopsX from passing the prefix test.
        if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
        {
            root += System.IO.Path.DirectorySeparatorChar;
        }
        string full = System.IO.Path.GetFullPath(System.IO.Path.Combine(root, name ?? ""));
        if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase) || full.Length <= root.Length)
        {
            return null;
        }
        return full;
    }
}
