/*
 * Deletes one news entry along with its generated HTML page. Page_Load sends visitors without a
 * session user name to the home page, then loads the row whose bh comes from the query string and
 * keeps bh, the category name and the entry time (as a yyyyMMddHHmmss stamp) in three text boxes.
 * Del_news reads those boxes to delete the row and then the file ../news/<category>/<stamp>.html.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.IO;

public class news_manage_del : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected TextBox TextBox1;
    protected TextBox TextBox2;
    protected TextBox TextBox3;
    protected Button Button1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["uname"] == null)//如果Sesssion变量为空 不允许他显示本页面，强制跳转到首页。
        {
            // Redirect ends the request here, so the lookup below only runs for signed-in users.
            Response.Redirect("../default.aspx");
        }
        //get:bh  8-31
        TextBox1.Text = Request.QueryString["bh"];


        //get time 数据库已经GET的bh的time;

        SqlConnection conn_time_1 = db.CreateConnection();
        conn_time_1.Open();
        string sql_time_1 = "select * from news where bh=@bh";
        SqlDataAdapter sda_time_1 = new SqlDataAdapter(sql_time_1, conn_time_1);
        sda_time_1.SelectCommand.Parameters.AddWithValue("@bh", TextBox1.Text);
        DataSet ds_time_1 = new DataSet();
        // The time gives the file name: 9:05:07 on 14 December 2023 gives "20231214090507", which
        // must match the name the page generator used.
        sda_time_1.Fill(ds_time_1, "aa");
        conn_time_1.Close();

        // Only existing entries can be loaded; any other bh goes to the error page.
        if (ds_time_1.Tables["aa"].Rows.Count == 0)
        {
            Response.Redirect("../error/news_error.htm");
        }
        // Only the first matching row is used for the time and category.
        DateTime time_1 = DateTime.Parse(ds_time_1.Tables["aa"].Rows[0]["time"].ToString());
        //指定bigclassname
        TextBox3.Text = ds_time_1.Tables["aa"].Rows[0]["bigclassname"].ToString();
        //转换数据库中的数据 使之匹配header生成的aspx.cs的文件名称

        TextBox2.Text = time_1.ToString("yyyyMMddHHmmss");


        
        
    }
    protected void Del_news(object sender, EventArgs e)
    {
        try
        {
            SqlConnection conn = db.CreateConnection();
            conn.Open();
            //删除
            string sql = "delete from news where bh=@bh";
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@bh", TextBox1.Text);
            cmd.ExecuteNonQuery();
            conn.Close();
            // Page_Load runs again on the postback before this handler, so the boxes are refilled
            // from the query string and database.
            string toDelete = "../news/" + TextBox3.Text + "/" + TextBox2.Text + ".html";//server.mappath
            try
            {
                if (File.Exists(Server.MapPath(toDelete)))//判断文件是否存在 在服务器响应下的根目录里面的相对路径
                {
                    File.Delete(Server.MapPath(toDelete));
                }
                else
                {
                    // A missing file is only reported; the row is already gone and the redirect
                    // below still runs.
                    Response.Write("file del error");
                }
            }
            catch
            {
                // Returning skips the redirect, leaving this message as the response.
                Response.Write("Class file database error!");
                return;
            }
            //跳转
            Response.Redirect("admin_news_manage.aspx?classname='" + TextBox3.Text + "'");
        }
        catch
        {
            Response.Write("Something made mistake!");//在回应顶部显示信息。
        }

    }  
    
}
