/*
 * Lets a logged-in admin publish a news item. Page_Load redirects visitors without a session and
 * fills in the current time and an id built from it. Add_news checks the required fields and the
 * target path, inserts the item into the news table, reads an HTML template from the example
 * table, fills its placeholders with the same values, and writes the result as a static page under
 * news/<category>/<id>.html.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class _admin_news : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //检测session有没有丢失
        if (Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }
        //自动生成目前系统时间
        TextBox3.Text = DateTime.Now.ToString();
        //自动生成保存新闻id
        TextBox5.Text = DateTime.Parse(TextBox3.Text).ToString("yyyyMMddHHmmss");
        //编辑器上传时会用到id，为了不显示源码隐藏
        txtContent.Style.Add("display", "none");
        //调用编辑器，并传值参数
        eWebEditor1.Attributes.Add("src", "../editor/eWebEditor.htm?id=txtContent&style=gray&savepathfilename=d_savepathfilename");
    }


    //添加新闻的方法
    protected void Add_news(object sender, EventArgs e)
    {
        try
        {
            //判断显示信息必须填的数据组件是否为空
            if (TextBox1.Text == "" || DropDownList1.Text == "")
            {
                Response.Redirect("../error/news_error.htm");
            }
            else
            {
                string newsRoot = System.IO.Path.GetFullPath(Server.MapPath("../news/"));
                // A trailing separator keeps the prefix test exact: without it, a root ending in
                // "news" would also match a path inside a sibling folder such as "news2".
                if (!newsRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    newsRoot += System.IO.Path.DirectorySeparatorChar;
                }
                string newsPath = System.IO.Path.GetFullPath(newsRoot + DropDownList1.Text + "/" + TextBox5.Text + ".html");
                // GetFullPath resolves any ".." in the category text, so a page that would land
                // outside the news folder is turned away before any database work.
                if (!newsPath.StartsWith(newsRoot, StringComparison.OrdinalIgnoreCase))
                {
                    Response.Redirect("../error/news_error.htm");
                    return;
                }
                //数据库打开操作

                SqlConnection conn = db.CreateConnection();
                conn.Open();

                // cnWords gets the editor content once and feeds both the insert and the template.
                cnWords.Text = txtContent.Text;
                //数据库插入操作

                string sql;
                sql = "insert into news(title,bigclassname,color,author,time,content) values(@title,@bigclassname,@color,@author,@time,@content)";
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@title", TextBox1.Text);
                cmd.Parameters.AddWithValue("@bigclassname", DropDownList1.Text);
                cmd.Parameters.AddWithValue("@color", DropDownList2.Text);
                cmd.Parameters.AddWithValue("@author", TextBox2.Text);
                cmd.Parameters.AddWithValue("@time", TextBox3.Text);
                cmd.Parameters.AddWithValue("@content", cnWords.Text);
                cmd.ExecuteNonQuery();
                conn.Close();
                //生成静态页面操作

                SqlConnection sqlconn;
                sqlconn = db.CreateConnection();
                sqlconn.Open();
                //打开范例文件，实例代码中会有以下标志：E_title。用于匹配sql中的数据，就好象@tiltle一样。

                string strsql;
                strsql = "select * from example";
                SqlDataAdapter sqladapter = new SqlDataAdapter(strsql, sqlconn);
                DataSet ds = new DataSet();
                sqladapter.Fill(ds, "aa");
                sqlconn.Close();
                string html;
                // Only the first row of example is read; if the table is empty this throws and the
                // catch below handles it.
                html = ds.Tables["aa"].Rows[0]["example"].ToString();
                //匹配范例文件，生成代码

                html = html.Replace("E_title", TextBox1.Text);
                html = html.Replace("E_bigclassname", DropDownList1.Text);
                html = html.Replace("E_color", DropDownList2.Text);
                html = html.Replace("E_author", TextBox2.Text);
                html = html.Replace("E_time", TextBox3.Text);
                html = html.Replace("E_content", cnWords.Text);

                //建立静态页面，并写入以上代码
                System.IO.StreamWriter write = System.IO.File.CreateText(newsPath);
                write.WriteLine(html);
                write.Close();
                Response.Redirect("../admin.aspx");
            }
        }
        catch
        {
            // Any exception in the steps above ends with this message instead of a redirect.
            Response.Write("Something made mistake!");
        }
    }
}
