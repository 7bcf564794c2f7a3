/*
 * Admin page that deletes a shop category. It looks up the category by its bh value, deletes every
 * shops row whose bigclassname equals that category's classname, deletes the category row, and
 * then removes the category's folder under ../shops/. Visitors without a "uname" session value are
 * sent to ../default.aspx.
 */
using System;
using System.Data;
using System.Security;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Data.SqlClient; //加入这一行


public class shop_manage_admin_class_del : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected TextBox TextBox1;
    protected Button Button1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }
        // This runs on postbacks too, before Del_class, so the deleted id is always the bh from
        // the query string.
        TextBox1.Text = Request.QueryString["bh"];
    }
    protected void Del_class(object sender, EventArgs e)
    {
        //系统开始执行删除操作
        try
        {
            SqlConnection conn = db.CreateConnection();       //创建连接
            conn.Open();                             //打开连接

            String strSQL1 = "select * from shop_class where bh=@bh";   //创建查询
            SqlDataAdapter da = new SqlDataAdapter(strSQL1, conn);
            da.SelectCommand.Parameters.AddWithValue("@bh", TextBox1.Text);
            DataSet ds = new DataSet();
            da.Fill(ds, "aa");
            // If no row matches bh, Rows[0] below throws and the outer catch writes "Something
            // made mistake!".
            conn.Close();

            //得到列名的连接方法
            String classname = ds.Tables["aa"].Rows[0]["classname"].ToString();
            //上面这句话是从数据库里面读出要删除的那条记录所对应的类别名称


            SqlConnection conn2 = db.CreateConnection();       //创建连接
            conn2.Open();                             //打开连接

            // Shops are matched by category name rather than bh, so the name has to be read before
            // the category row is deleted.
            String strSQL2 = "delete from shops where bigclassname=@classname";          //创建删除命令
            

            SqlCommand da2 = new SqlCommand(strSQL2, conn2);
            da2.Parameters.AddWithValue("@classname", classname);
            da2.ExecuteNonQuery();
            conn2.Close();
            
            //以下是删除这个类别的记录


            SqlConnection conn_del = db.CreateConnection();       //创建连接
            conn_del.Open();                             //打开连接

            String strSQL_del = "delete from shop_class where bh=@bh";          //创建删除命令

            SqlCommand del_name = new SqlCommand(strSQL_del, conn_del);
            del_name.Parameters.AddWithValue("@bh", TextBox1.Text);
            del_name.ExecuteNonQuery();
            conn_del.Close();

            //以下实现删除文件夹的功能
            //1、先删除文件夹下面的所有文件及文件夹
            try
            {
                string shopsDir = Server.MapPath("../shops/");
                // GetFullPath resolves any ".." segments in classname, so the containment check
                // below compares the real target path.
                string classDir = Path.GetFullPath(Path.Combine(shopsDir, classname));
                if (IsInsideFolder(shopsDir, classDir) && Directory.Exists(classDir))
                {
                    Directory.Delete(classDir, true);
                }
                else
                {
                    // The database rows are already deleted when this branch runs, so only the
                    // folder removal is skipped.
                    Response.Redirect("../error/news_error.htm");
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
        catch
        {
            Response.Write("Something made mistake!");
        }
    }
    public shop_manage_admin_class_del()
    {
    }

    private static bool IsInsideFolder(string baseDir, string path)
    {
        // For example, "C:\site\shops" and "C:\site\shops\" both become "C:\site\shops\", so
        // "C:\site\shops\a" passes while "C:\site\x" fails.
        string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(path);
        // The length test rejects the base folder itself, so the whole shops directory can never
        // be deleted.
        return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }
}
