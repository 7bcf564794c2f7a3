/*
 * Lets a signed-in user edit one stored news article and republish it as a static HTML page. On
 * the first request, Page_Load loads the row whose bh matches the query string into the form,
 * including a hidden content box and a time-based file name in TextBox6. On postback, Modi_news
 * writes the edited fields back to the news table. It then fills the placeholders of a template
 * taken from the example table and writes the result to news/<category>/<TextBox6>.html, so the
 * republished page keeps the file name set on first load.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using System.IO;


/// <summary>
/// modi 的摘要说明
/// </summary>
partial class modi : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a "uname" session value the user is sent to the site root before any data is
        // read.
        if (Session["uname"] == null)
            Response.Redirect("../default.aspx");
        if (!IsPostBack)
        {
            TextBox5.Text = Request.QueryString["bh"];
            SqlConnection conn = db.CreateConnection();
            conn.Open();
            string sql = "select * from news where bh=@bh";
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            da.SelectCommand.Parameters.AddWithValue("@bh", TextBox5.Text);
            DataSet ds = new DataSet();
            // A "bh" value that matches no article goes to the error page.
            da.Fill(ds, "aa");
            conn.Close();
            // Response.Redirect ends the response by default, so the Rows[0] reads below run only
            // when a row was found.
            if (ds.Tables["aa"].Rows.Count == 0)
                Response.Redirect("../error/news_error.htm");

            // The box is hidden, and the editor page gets the id txtContent through its query
            // string.
            this.txtContent.Style.Add("display", "none");
            txtContent.Text = ds.Tables["aa"].Rows[0]["content"].ToString();
            this.eWebEditor1.Attributes.Add("src", "../editor/eWebEditor.htm?id=txtContent&style=gray&savepathfilename=d_savepathfilename");

            
            TextBox1.Text = ds.Tables["aa"].Rows[0]["title"].ToString();
            DropDownList1.Text = ds.Tables["aa"].Rows[0]["bigclassname"].ToString();
            DropDownList2.Text = ds.Tables["aa"].Rows[0]["color"].ToString();
            TextBox2.Text = ds.Tables["aa"].Rows[0]["author"].ToString();
            TextBox3.Text = ds.Tables["aa"].Rows[0]["time"].ToString();
            TextBox4.Text = "alvetro team";
            // DateTime.Parse follows the server culture, so a stored time it cannot read throws
            // here.
            DateTime time = DateTime.Parse(ds.Tables["aa"].Rows[0]["time"].ToString());
            // Builds the static file name from the stored time: 14:03:09 on 5 May 2023 gives
            // "20230505140309". A later change to the time field does not rename the file.
            TextBox6.Text = time.ToString("yyyyMMddHHmmss");
        }//if(!Ispostback)
    }
    public void Modi_news(object sender, EventArgs e)
    {
        try
        {
            if (TextBox1.Text == "" || DropDownList1.Text == "")
                Response.Redirect("../error/news_error.htm");
            else
            {
                SqlConnection cn;
                cn = db.CreateConnection();
                cn.Open();

                // The body is copied into cnWords, which feeds both the update and the template.
                this.cnWords.Text = txtContent.Text;


                //---------------------------在数据库中修改数据

                string cmdStr = "update news set title=@title,bigclassname=@bigclassname,color=@color,author=@author,time=@time,content=@content where bh=@bh";
                SqlCommand myCmd = new SqlCommand(cmdStr, cn);
                myCmd.Parameters.AddWithValue("@title", TextBox1.Text);
                myCmd.Parameters.AddWithValue("@bigclassname", DropDownList1.Text);
                myCmd.Parameters.AddWithValue("@color", DropDownList2.Text);
                myCmd.Parameters.AddWithValue("@author", TextBox2.Text);
                myCmd.Parameters.AddWithValue("@time", TextBox3.Text);
                myCmd.Parameters.AddWithValue("@content", cnWords.Text);
                // Convert.ToInt32 throws on a non-numeric bh, which lands in the catch below.
                myCmd.Parameters.AddWithValue("@bh", Convert.ToInt32(TextBox5.Text.Trim().Replace("'", "''")).ToString());
                myCmd.ExecuteNonQuery();
                cn.Close();

                SqlConnection cn2 = db.CreateConnection();
                cn2.Open();
                string selectStr = "select * from example";
                SqlDataAdapter myAdapter = new SqlDataAdapter(selectStr, cn2);
                DataSet myDs = new DataSet();
                myAdapter.Fill(myDs, "aa");
                cn2.Close();
                // Only the first row of the example table is used as the template.
                string html = myDs.Tables["aa"].Rows[0]["example"].ToString();
                html = html.Replace("E_title", TextBox1.Text);
                html = html.Replace("E_bigclassname", DropDownList1.Text);
                html = html.Replace("E_color", DropDownList2.Text);
                html = html.Replace("E_author", TextBox2.Text);
                html = html.Replace("E_time", TextBox3.Text);
                // Content is inserted last, so placeholder text such as "E_title" inside the body
                // stays as typed, while earlier values still pass through the later replacements.
                html = html.Replace("E_content", cnWords.Text);

                string pagePath = DropDownList1.Text + "/" + TextBox6.Text + ".html";

                string newsDir = Path.GetFullPath(Server.MapPath("../news/"));
                // The trailing separator keeps a sibling folder such as "news2" from passing the
                // prefix test.
                if (!newsDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    newsDir += Path.DirectorySeparatorChar;
                // GetFullPath resolves ".." segments, so a category of "../x" gives a path outside
                // newsDir and is rejected below.
                string filePath = Path.GetFullPath(Path.Combine(newsDir, pagePath));
                if (!filePath.StartsWith(newsDir, StringComparison.OrdinalIgnoreCase))
                    throw new InvalidOperationException();

                // An existing page is overwritten, and a missing category folder makes this throw.
                StreamWriter sw = File.CreateText(filePath);
                sw.WriteLine(html);
                sw.Close();

                Response.Redirect("admin_news_manage.aspx");
            }
        }
        catch
        {
            // Any failure above, in the database or the file write, ends with this one message.
            Response.Write("Something made mistake!");
        }       
    }
}
