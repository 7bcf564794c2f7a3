/*
 * Lets a logged-in admin add a news category. Page_Load sends visitors who have no "uname" session
 * value back to the site's default page. Add_class checks the typed name, looks for a row with
 * that name in the bigclass table, inserts it, and then creates a folder with that name under the
 * news directory. GetNewsFolder turns the name into a folder path kept inside that directory, and
 * it is called both before and after the insert. The row is written before the folder is created.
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

public partial class class_add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
            if (Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }
    }
    protected void Add_class(object sender, EventArgs e)
    {
       try
       {
           // Rejects names that are empty, that would resolve to a path outside the news folder or
           // whose folder already exists, before the database is touched.
           if (TextBox1.Text == "" || GetNewsFolder(TextBox1.Text) == null || System.IO.Directory.Exists(GetNewsFolder(TextBox1.Text)))
           {
               Response.Redirect("../error/news_error.htm");
           }
           else
           {
               System.Data.SqlClient.SqlConnection conn = db.CreateConnection();
               conn.Open();
               // The name is passed as a parameter, not joined into the SQL text.
               string sqlStr1 = "select * from bigclass where bigclassname= @bigclassname";
               System.Data.SqlClient.SqlCommand myCmd1 = new System.Data.SqlClient.SqlCommand(sqlStr1, conn);
               myCmd1.Parameters.AddWithValue("@bigclassname", TextBox1.Text);
               DataSet ds1 = new DataSet();
               System.Data.SqlClient.SqlDataAdapter myAdapter1 = new System.Data.SqlClient.SqlDataAdapter(myCmd1);
               myAdapter1.Fill(ds1);
               conn.Close();
               // Any existing row with the same name counts as a duplicate, so the user is sent to
               // the error page and nothing is inserted.
               if (myAdapter1.Fill(ds1) > 0)
               {
                   Response.Redirect("../error/news_error.htm");
               }
               else
               {
                   System.Data.SqlClient.SqlConnection conn2 = db.CreateConnection();
                   conn2.Open();
                   string sqlStr = "insert into bigclass (bigclassname) values (@bigclassname)";
                   System.Data.SqlClient.SqlCommand myCmd = new System.Data.SqlClient.SqlCommand(sqlStr, conn2);
                   myCmd.Parameters.AddWithValue("@bigclassname", TextBox1.Text);
                   myCmd.ExecuteNonQuery();
                   conn2.Close();
                   try
                   {
                       string newsFolder = GetNewsFolder(TextBox1.Text);

                       // The row is already inserted at this point, so if this check fails the
                       // category exists in the table without a folder.
                       if (newsFolder == null || System.IO.Directory.Exists(newsFolder))
                       {
                           Response.Redirect("../error/news_error.htm");
                       }
                       else
                       {
                           System.IO.Directory.CreateDirectory(newsFolder);

                       }

                       Response.Redirect("admin_news_manage.aspx");
                   }
                   catch
                   {
                       Response.Write("Class file database error!");
                   }
               }
           }
       }
       catch
       {
           Response.Write("Something made mistake!");
       }
    }
    private string GetNewsFolder(string name)
    {
        string baseDir = System.IO.Path.GetFullPath(Server.MapPath("../news/"));
        // The trailing separator makes the prefix test match whole folder names, so a sibling such
        // as "newsx" does not pass as being inside "news".
        if (!baseDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
        {
            baseDir += System.IO.Path.DirectorySeparatorChar;
        }
        string fullPath = System.IO.Path.GetFullPath(baseDir + name);
        // For example, "..\admin" resolves to a path beside the news folder and fails StartsWith,
        // and "." resolves to the news folder itself, whose length equals baseDir, so both return
        // null.
        if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) || fullPath.Length <= baseDir.Length)
        {
            return null;
        }
        return fullPath;
    }
    protected void GridView2_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
}
