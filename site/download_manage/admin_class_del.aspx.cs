/*
 * Deletes a download category picked by its "bh" number: a logged-in user's page copies the number
 * from the query string, and the button handler reads the category name, deletes that category's
 * downloads and its row, then removes the ../downloads/ folder of that name.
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
using System.IO;

public class download_manage_admin_class_del : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlHead Head1;
    protected TextBox TextBox1;
    protected Button Button1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without "uname" in session the visitor goes to the site's default page.
        if (Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }

        // This also runs on postback, so the handler always uses the query-string number, not text
        // typed into the box.
        TextBox1.Text = Request.QueryString["bh"];
    }

    protected void Del_class(object sender, EventArgs e)
    {
        try
        {
            SqlConnection conn1 = db.CreateConnection();
            conn1.Open();
            string sqlstr1 = "select * from download_class where bh=@bh";

            SqlDataAdapter da1 = new SqlDataAdapter(sqlstr1, conn1);
            da1.SelectCommand.Parameters.AddWithValue("@bh", TextBox1.Text);
            DataSet ds1 = new DataSet();
            da1.Fill(ds1, "aa");
            conn1.Close();
            string cname;
            // If no category has this number, Rows[0] throws and the outer catch writes its
            // message before anything is deleted.
            cname = ds1.Tables["aa"].Rows[0]["classname"].ToString();

            SqlConnection conn2 = db.CreateConnection();
            conn2.Open();
            // Downloads match by category name, so the name must be read before the category row
            // is removed.
            string sqlstr2 = "delete from downloads where bigclassname=@cname";
            SqlCommand sc2 = new SqlCommand(sqlstr2, conn2);
            sc2.Parameters.AddWithValue("@cname", cname);
            sc2.ExecuteNonQuery();
            conn2.Close();

            SqlConnection conn3 = db.CreateConnection();
            conn3.Open();
            string sqlstr3 = "delete from download_class where bh=@bh";
            SqlCommand sc3 = new SqlCommand(sqlstr3, conn3);
            sc3.Parameters.AddWithValue("@bh", TextBox1.Text);
            sc3.ExecuteNonQuery();
            conn3.Close();

            try
            {
                // The category name is also the folder name, and the recursive delete removes the
                // files inside it.
                if (Directory.Exists(Server.MapPath("../downloads/") + cname))
                {
                    Directory.Delete(Server.MapPath("../downloads/") + cname, true);
                }
                else
                {
                    Response.Redirect("../error/news_error.htm");
                }

                // Response.Redirect ends the request by throwing; a failed delete returns from the
                // catch below, so its message stays on the page instead of the list.
                Response.Redirect("admin_downloads_manage.aspx");
            }
            catch
            {
                Response.Write("Class file database error!");
                return;
            }

            Response.Redirect("admin_downloads_manage.aspx");
        }
        catch
        {
            // Each delete runs on its own connection, so earlier deletes stay in place when a
            // later step fails.
            Response.Write("Something made mistake!");
        }
    }
}
