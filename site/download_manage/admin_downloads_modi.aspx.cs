/*
 * Admin page for editing one record of the downloads table and rebuilding its static HTML page.
 * Page_Load sends visitors without a "uname" session value to the site default page. On the first
 * request it copies the row whose bh comes from the query string into the form controls.
 * Modi_downloads runs on postback. It writes the edited values back with a parameterized update,
 * fills an HTML template from the example table with the same values, and saves the result under
 * ../downloads/. TextBox5 (the bh key) and TextBox10 (the file-name stamp) carry their values from
 * the load to the postback.
 */
namespace ASP
{
	using System;
	using System.Data;
	using System.Linq;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	
	
	public class download_manage_admin_downloads_modi : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
	{
		protected global::System.Web.UI.WebControls.TextBox TextBox1;
		protected global::System.Web.UI.WebControls.TextBox TextBox2;
		protected global::System.Web.UI.WebControls.TextBox TextBox3;
		protected global::System.Web.UI.WebControls.TextBox TextBox4;
		protected global::System.Web.UI.WebControls.DropDownList DropDownList1;
		protected global::System.Web.UI.WebControls.TextBox TextBox6;
		protected global::System.Web.UI.WebControls.TextBox TextBox7;
		protected global::System.Web.UI.WebControls.TextBox TextBox8;
		protected global::System.Web.UI.WebControls.TextBox TextBox9;
		protected global::System.Web.UI.WebControls.DropDownList DropDownList2;
		protected global::System.Web.UI.WebControls.TextBox TextBox5;
		protected global::System.Web.UI.WebControls.TextBox txtContent;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl eWebEditor1;
		protected global::System.Web.UI.WebControls.TextBox cnWords;
		protected global::System.Web.UI.WebControls.TextBox TextBox10;
		protected global::System.Web.UI.WebControls.Button Button1;
		protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
		
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		
		protected new global::System.Web.Profile.DefaultProfile Profile
		{
			get
			{
				return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
			}
		}
		
		protected global::System.Web.HttpApplication ApplicationInstance
		{
			get
			{
				return this.Context.ApplicationInstance;
			}
		}
		
		protected void Page_Load(object sender, EventArgs e)
		{
			// Response.Redirect with only a URL ends the response, so nothing below runs for a
			// visitor with no session.
			if (Session["uname"]== null)
			Response.Redirect("../default.aspx");
		    // Loading only on the first request keeps a postback's edited values from being
		    // overwritten before Modi_downloads reads them.
		    if (!IsPostBack)
		    {
			    // The key goes into TextBox5 so the update on postback targets the same row
			    // without reading the query string again.
			    TextBox5.Text = Request.QueryString["bh"];
			    System.Data.SqlClient.SqlConnection conn = db.CreateConnection();
			    conn.Open();
			    string sql = "select * from downloads where bh=@bh";
			    System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(sql, conn);
			    da.SelectCommand.Parameters.AddWithValue("@bh", TextBox5.Text);
			    System.Data.DataSet ds = new System.Data.DataSet();
			    da.Fill(ds, "aa");
			    conn.Close();
			    // The redirect ends the response, so the Rows[0] reads below only run when at
			    // least one row matched.
			    if (ds.Tables["aa"].Rows.Count == 0)
				Response.Redirect("../error/news_error.htm");
                // The hidden txtContent holds the description markup, and the editor frame finds
                // it through id=txtContent in its URL.
                txtContent.Style.Add("display", "none");
                txtContent.Text = ds.Tables["aa"].Rows[0]["infor"].ToString();
                eWebEditor1.Attributes.Add("src", "../editor/eWebEditor.htm?id=txtContent&style=gray&savepathfilename=d_savepathfilename");
			    TextBox1.Text = ds.Tables["aa"].Rows[0]["name"].ToString();
			    TextBox2.Text = ds.Tables["aa"].Rows[0]["pic"].ToString();
			    TextBox3.Text = ds.Tables["aa"].Rows[0]["banquan"].ToString();
			    TextBox4.Text = ds.Tables["aa"].Rows[0]["kaifa"].ToString();
			    // Setting a DropDownList's Text selects the item with that value and throws if the
			    // list has no such value.
			    DropDownList1.Text = ds.Tables["aa"].Rows[0]["bigclassname"].ToString();
			    TextBox6.Text = ds.Tables["aa"].Rows[0]["time"].ToString();
                TextBox7.Text = ds.Tables["aa"].Rows[0]["leixing"].ToString();
			    TextBox8.Text = ds.Tables["aa"].Rows[0]["admin"].ToString();
			    TextBox9.Text = ds.Tables["aa"].Rows[0]["place"].ToString();
			    DropDownList2.Text = ds.Tables["aa"].Rows[0]["dengji"].ToString();
			    // The stored time is turned into a 14-digit stamp with zero-padded fields (year,
			    // month, day, hour, minute, second). That stamp is the generated page's file name,
			    // so editing the time field on postback does not rename the file.
			    DateTime dt = DateTime.Parse(ds.Tables["aa"].Rows[0]["time"].ToString());
			    TextBox10.Text = dt.ToString("yyyyMMddHHmmss");

		    }
		}

        public void Modi_downloads(object sender, EventArgs e)
        {
            try
            {
                // Name and big class are required because the class also names the folder the page
                // is written into.
                if (TextBox1.Text == "" || DropDownList1.Text == "")
                {
                    Response.Redirect("../error/news_error.htm");
                }
                else
                {
                    //第一步：更新数据库
                    System.Data.SqlClient.SqlConnection conn = db.CreateConnection();
                    conn.Open();
                    // The posted editor content is copied to cnWords, which feeds both the
                    // database update and the template's E_infor token.
                    cnWords.Text = txtContent.Text;
                    string sql = "update downloads set " + "name=@name,bigclassname=@bigclassname,dengji=@dengji,pic=@pic,banquan=@banquan,infor=@infor,kaifa=@kaifa,time=@time,leixing=@leixing,admin=@admin, place=@place" + " where bh=@bh";
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(sql, conn);
                    command.Parameters.AddWithValue("@name", TextBox1.Text);
                    command.Parameters.AddWithValue("@bigclassname", DropDownList1.Text);
                    command.Parameters.AddWithValue("@dengji", DropDownList2.Text);
                    command.Parameters.AddWithValue("@pic", TextBox2.Text);
                    command.Parameters.AddWithValue("@banquan", TextBox3.Text);
                    command.Parameters.AddWithValue("@infor", cnWords.Text);
                    command.Parameters.AddWithValue("@kaifa", TextBox4.Text);
                    command.Parameters.AddWithValue("@time", TextBox6.Text);
                    command.Parameters.AddWithValue("@leixing", TextBox7.Text);
                    command.Parameters.AddWithValue("@admin", TextBox8.Text);
                    command.Parameters.AddWithValue("@place", TextBox9.Text);
                    // Trimming the key guards against stray spaces around the bh value.
                    command.Parameters.AddWithValue("@bh", TextBox5.Text.Trim());
                    command.ExecuteNonQuery();
                    conn.Close();

                    //第二步：更新本地文件
                    System.Data.SqlClient.SqlConnection conn2 = db.CreateConnection();
                    conn2.Open();
                    string sql2 = "select * from example";
                    System.Data.SqlClient.SqlDataAdapter da2 = new System.Data.SqlClient.SqlDataAdapter(sql2, conn2);
                    System.Data.DataSet ds2 = new System.Data.DataSet();
                    da2.Fill(ds2, "aa");
                    conn2.Close();
                    string html;
                    // The template is the second row of the example table. With fewer than two
                    // rows this throws, and the catch below handles it.
                    html = ds2.Tables["aa"].Rows[1]["example"].ToString();
                    // Each E_ token is replaced by the matching form value, so the page matches
                    // what was just stored.
                    html = html.Replace("E_name", TextBox1.Text);
                    html = html.Replace("E_pic", TextBox2.Text);
                    html = html.Replace("E_infor", cnWords.Text);
                    html = html.Replace("E_banquan", TextBox3.Text);
                    html = html.Replace("E_kaifa", TextBox4.Text);
                    html = html.Replace("E_time", TextBox6.Text);
                    html = html.Replace("E_leixing", TextBox7.Text);
                    html = html.Replace("E_dengji", DropDownList2.Text);
                    html = html.Replace("E_admin", TextBox8.Text);
                    html = html.Replace("E_place", TextBox9.Text);
                    html = html.Replace("E_bigclassname", DropDownList1.Text);
                    string pagePath;
                    // With class "soft", the relative path becomes soft/<stamp>.html under the
                    // downloads folder.
                    pagePath = DropDownList1.Text + "/" + TextBox10.Text + ".html";
                    string downloadsDir = Server.MapPath("../downloads/");
                    // A trailing separator is added to the root so the prefix test below cannot
                    // match a sibling folder such as "downloads2".
                    string downloadsRoot = System.IO.Path.GetFullPath(downloadsDir);
                    if (!downloadsRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    {
                        downloadsRoot += System.IO.Path.DirectorySeparatorChar;
                    }
                    // GetFullPath resolves any ".." segments in the class value, so a path leaving
                    // the downloads folder fails the prefix test and is refused.
                    string targetFile = System.IO.Path.GetFullPath(downloadsDir + pagePath);
                    if (!targetFile.StartsWith(downloadsRoot, StringComparison.OrdinalIgnoreCase))
                    {
                        Response.Redirect("../error/news_error.htm");
                        return;
                    }
                    // CreateText replaces an existing file of that name, and the class folder must
                    // already exist.
                    System.IO.StreamWriter sw = System.IO.File.CreateText(targetFile);
                    sw.WriteLine(html);
                    sw.Close();
                    Response.Redirect("admin_downloads_manage.aspx");
                }
            }
            catch
            {
                // Any failure ends here, including one after ExecuteNonQuery, so the row may
                // already be updated when the page file is not.
                Response.Write("Something made mistake!");
            }
        }
	}
}
