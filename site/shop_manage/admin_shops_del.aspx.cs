/*
 * Admin page that shows a shop record and deletes it along with its generated HTML page. Page_Load
 * looks up the shop by the "bh" query value and keeps the key, the bigclassname folder and the
 * shop_time stamp in three text boxes. Del_news reads those boxes back to delete the row and the
 * file "../shops/{folder}/{stamp}.html". Visitors without a "uname" session value are sent to the
 * site default page.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;

public class shop_manage_admin_shops_del : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.TextBox TextBox1;
    protected System.Web.UI.WebControls.TextBox TextBox2;
    protected System.Web.UI.WebControls.TextBox TextBox3;
    protected System.Web.UI.WebControls.Button Button1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["uname"] == null)
            Response.Redirect("../default.aspx");

        TextBox1.Text = Request.QueryString["bh"];
        SqlConnection Conn = db.CreateConnection();
        Conn.Open();
        string sql = "select * from shops where bh=@bh";
        SqlDataAdapter DataAdap = new SqlDataAdapter(sql, Conn);
        DataAdap.SelectCommand.Parameters.AddWithValue("@bh", TextBox1.Text);

        DataSet myset = new DataSet();
        DataAdap.Fill(myset, "aa");
        Conn.Close();
        // An unknown key leads to an error page, so the row reads below assume a match.
        if (myset.Tables["aa"].Rows.Count == 0)
            Response.Redirect("../error/news_error.htm");

        // The time is formatted to the second as yyyyMMddHHmmss below, and that text must match
        // the generated file's name.
        DateTime datetime = DateTime.Parse(myset.Tables["aa"].Rows[0]["shop_time"].ToString());

        TextBox3.Text = myset.Tables["aa"].Rows[0]["bigclassname"].ToString();

        //这里保存的是生成时候的文件名
        TextBox2.Text = datetime.ToString("yyyyMMddHHmmss");
    }

    protected void Del_news(object sender, EventArgs e)
    {
        try
        {
            SqlConnection Conn = db.CreateConnection();
            Conn.Open();
            string sql = "delete from shops where bh=@bh";
            SqlCommand cmd = new SqlCommand(sql, Conn);
            cmd.Parameters.AddWithValue("@bh", TextBox1.Text);
            cmd.ExecuteNonQuery();
            Conn.Close();
            //删除相关的生成文件
            string file = "../shops/" + TextBox3.Text + "/" + TextBox2.Text + ".html";

            // The file is handled only after the row delete ran. A missing file only writes a
            // message and still redirects, while an exception stops before the redirect.
            try
            {
                if (System.IO.File.Exists(Server.MapPath(file)))
                    System.IO.File.Delete(Server.MapPath(file));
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
            // Returns to the manage list for this shop's bigclassname, with the value wrapped in
            // single quotes.
            Response.Redirect("admin_shops_manage.aspx?classname='" + TextBox3.Text + "'");
        }
        catch { Response.Write("Something made mistake!"); }
    }
}
