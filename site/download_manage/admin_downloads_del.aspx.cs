/*
 * Lets a user with a session user name delete one downloads record and its generated HTML page.
 * Page_Load looks up the record whose bh comes from the query string and keeps its bh, class name
 * and time in three text boxes. Del_news reads those boxes to delete the row and then the file
 * named from the class and time. Page_Load runs before any event handler on each postback, so the
 * boxes are refilled from the database before Del_news uses them.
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
using System.Data.SqlTypes;
using System.IO;

public class download_manage_admin_downloads_del : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {

    protected System.Web.UI.WebControls.TextBox TextBox1;

    protected System.Web.UI.WebControls.TextBox TextBox2;

    protected System.Web.UI.WebControls.TextBox TextBox3;

    protected System.Web.UI.WebControls.Button Button1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["uname"] == null)
        {
            // The redirect ends the response, so nothing below runs without a session user name.
            Response.Redirect("../default.aspx");
        }        
        TextBox1.Text = Request.QueryString["bh"];

        SqlConnection conn = db.CreateConnection();
        conn.Open();
        string sql = "select * from downloads where bh=@bh";
        SqlDataAdapter da = new SqlDataAdapter(sql, conn);
        da.SelectCommand.Parameters.AddWithValue("@bh", TextBox1.Text);
        DataSet ds = new DataSet();
        da.Fill(ds, "aa");
        conn.Close();
        // No match means an unknown bh; the redirect ends the response before Rows[0] is read.
        if (ds.Tables["aa"].Rows.Count == 0)
        {
            Response.Redirect("../error/news_error.htm");
        }

        DateTime timename = DateTime.Parse(ds.Tables["aa"].Rows[0]["time"].ToString());

        TextBox3.Text = ds.Tables["aa"].Rows[0]["bigclassname"].ToString();
        // Formats the stored time as a 14-digit stamp (four-digit year, then two digits each for
        // month, day, hour, minute and second), which is the file name Del_news deletes.
        TextBox2.Text = timename.ToString("yyyyMMddHHmmss");

    }

    protected void Del_news(object sender, EventArgs e)
    {
        try
        {
            SqlConnection conn = db.CreateConnection();
            conn.Open();
            string sql = "delete from downloads where bh=@bh";

            SqlCommand comm = new SqlCommand(sql, conn);
            comm.Parameters.AddWithValue("@bh", TextBox1.Text);
            comm.ExecuteNonQuery();
            conn.Close();
            string file;
            // Resolves to downloads/<class name>/<stamp>.html, one folder above this page.
            file = "../downloads/" + TextBox3.Text + "/" + TextBox2.Text + ".html";
            try
            {
                if (File.Exists(Server.MapPath(file)))
                {
                    File.Delete(Server.MapPath(file));
                }
                else
                {
                    Response.Write("file del error");
                }
            }
            catch
            {
                Response.Write("Class file database error!");
                return;
            }
            // Passes the class name back to the manage page wrapped in single quotes.
            Response.Redirect("admin_downloads_manage.aspx?classname='" + TextBox3.Text + "'");
        }
        catch
        {
            Response.Write("Something made mistake!");
        }
    }
}
