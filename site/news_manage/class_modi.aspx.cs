/*
 * Renames a news category. On first load it takes the name from the query string, looks up the
 * category number bh in bigclass, and keeps the number in Label1 and the old name in Label2. On
 * submit, modi uses those labels to rename the category in news and bigclass and then moves its
 * folder under ../news/, so Page_Load must have filled them first.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.IO;

public partial class news_manage_admin_class_modi : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["uname"] == null)//nomed login, then transfered to login page
       {
           Response.Redirect("../default.aspx");
       }
       if (!IsPostBack)
       { 
        TextBox1.Text = Request.QueryString["classname"];

        SqlConnection conn = db.CreateConnection();
        conn.Open();
        string sql = "select * from bigclass where bigclassname=@bigclassname";
        SqlDataAdapter ada = new SqlDataAdapter(sql, conn);
        ada.SelectCommand.Parameters.AddWithValue("@bigclassname", this.TextBox1.Text);
        DataSet ds = new DataSet();
        ada.Fill(ds, "aa");
        conn.Close();
        // Response.Redirect with one argument ends the response, so an unknown name never reaches
        // Rows[0] below.
        if (ds.Tables["aa"].Rows.Count == 0)
            Response.Redirect("../error/news_error.htm");

        Label1.Text = ds.Tables["aa"].Rows[0]["bh"].ToString();
        Label2.Text = this.TextBox1.Text;
       }
    }
    /// <summary>
    /// Both the new and the old name must resolve to a subfolder of ../news/, as checked by
    /// NewsFolder, before any row is changed.
    /// </summary>
    protected void modi(object sender, EventArgs e)
    {
        //判断类别名是否为空
        if (this.TextBox1.Text == "" || NewsFolder(this.TextBox1.Text) == null || NewsFolder(this.Label2.Text) == null)
        {
            Response.Redirect("../error/news_error.htm");
            return;
        }

        SqlConnection conn = db.CreateConnection();
        conn.Open();
        string sql = "update news set bigclassname=@newname where bigclassname=@oldname";
        SqlCommand myCommand = new SqlCommand(sql, conn);
        myCommand.Parameters.AddWithValue("@newname", this.TextBox1.Text);
        myCommand.Parameters.AddWithValue("@oldname", this.Label2.Text);
        myCommand.ExecuteNonQuery();
        conn.Close();

        SqlConnection conn1 = db.CreateConnection();
        conn1.Open();
        // The category row is matched by its number from Label1, not by its name.
        string sql1 = "update bigclass set bigclassname=@newname where bh=@bh";
        SqlCommand myCommand1 = new SqlCommand(sql1, conn1);
        myCommand1.Parameters.AddWithValue("@newname", this.TextBox1.Text);
        myCommand1.Parameters.AddWithValue("@bh", this.Label1.Text);
        myCommand1.ExecuteNonQuery();
        conn1.Close();

        try
        {
            // When no folder exists under the old name, only the database is renamed.
            // Directory.Move throws if the new folder already exists, and that message is written
            // to the page.
            if (Directory.Exists(Server.MapPath("../news/") + this.Label2.Text)) //旧目录参数
            {
                Directory.Move(Server.MapPath("../news/") + this.Label2.Text, Server.MapPath("../news/") + this.TextBox1.Text); //该文件夹要被移动到的位置，新目录参数
            }
            else
            {
                Response.Redirect("admin_news_manage.aspx");//把成功信息转到相应的ASPX页面
            }
            Response.Redirect("admin_news_manage.aspx");//把成功信息转到相应的ASPX页面
        }
        catch (Exception IOe)
        {
            Response.Write("Class file database error!" + IOe.ToString());
        }
    }

    /// <summary>
    /// Returns the category's folder under ../news/, or null when the name resolves outside it or to
    /// the news folder itself.
    /// </summary>
    private string NewsFolder(string name)
    {
        // Trimming and then adding back one separator makes the prefix test below reject a sibling
        // folder such as newsX.
        string root = Path.GetFullPath(Server.MapPath("../news/")).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(root + name);
        // With root C:\site\news\, the name ..\x gives C:\site\x and fails the prefix test, and an
        // empty name gives root itself and fails the length test.
        if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase) || full.Length <= root.Length)
        {
            return null;
        }
        return full;
    }
}
