/*
 * Lets a logged-in user edit three HTML templates stored in the example table and regenerate
 * static pages from them. On the first request Page_Load fills the three text boxes from the first
 * three rows returned; each save handler writes one box back to the row with bh 1, 2 or 3 and then
 * redirects so the page reloads. hurry_fresh uses the drop-down selection to pick one template,
 * creates a folder per category under news, downloads or shops, then fills the template's E_
 * placeholders from each content row and writes one .html file per row. Each query opens its own
 * connection from db.CreateConnection and closes it after the fill or update.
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
using System.Text.RegularExpressions;

public class templates_manage_tamplates_manage : System.Web.UI.Page
{
    /// <summary>
    /// The selected text picks which template hurry_fresh rebuilds; it must match one of the three
    /// literal option strings exactly, otherwise nothing is written.
    /// </summary>
    protected DropDownList DropDownList1;
    protected Button Button4;
    /// <summary>
    /// TextBox1, TextBox2 and TextBox3 hold the news, download and shop templates in that order,
    /// and each is read both by its save handler and by hurry_fresh.
    /// </summary>
    protected TextBox TextBox1;
    protected Button Button1;
    protected TextBox TextBox2;
    protected Button Button3;
    protected TextBox TextBox3;
    protected Button Button2;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with one argument ends the response, so an anonymous request never
        // reaches the database code below.
        if (Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }
        // Loading only on the first request keeps edits typed into the boxes; reloading on
        // postback would replace them before the click handlers read them.
        if (!IsPostBack)
        {
                SqlConnection conn = db.CreateConnection();
                conn.Open();
                String str = "select * from example";
                SqlDataAdapter ada = new SqlDataAdapter(str, conn);
                DataSet ds = new DataSet();

                ada.Fill(ds, "aa");
                conn.Close();

                // Rows are taken by position, not by bh, so the table needs at least three rows or
                // the indexer throws, and this method has no catch.
                TextBox1.Text = ds.Tables["aa"].Rows[0]["example"].ToString();
                TextBox2.Text = ds.Tables["aa"].Rows[1]["example"].ToString();
                TextBox3.Text = ds.Tables["aa"].Rows[2]["example"].ToString();
            
        }
    }

    protected void add_template_news(object sender, EventArgs e)
    {
        SqlConnection conn = db.CreateConnection();
        conn.Open();
        String str1 = @"update example set example=@example where bh=1 ";
        SqlCommand comm = new SqlCommand(str1, conn);
        // The template text is passed as a parameter, so quotes and markup in it reach the column
        // unchanged.
        comm.Parameters.AddWithValue("@example", TextBox1.Text);
        comm.ExecuteNonQuery();
        conn.Close();
        // Redirecting makes the next request a fresh GET, so Page_Load reloads all three boxes
        // from the saved rows.
        Response.Redirect("tamplates_manage.aspx");
    }

    /// <summary>
    /// Same as add_template_news, but saves the download template to the row with bh 2.
    /// </summary>
    protected void add_template_downloads(object sender, EventArgs e)
    {
        SqlConnection conn = db.CreateConnection();
        conn.Open();
        String str2 = @"update example set example=@example where bh=2 ";
        SqlCommand comm2 = new SqlCommand(str2, conn);
        comm2.Parameters.AddWithValue("@example", TextBox2.Text);
        comm2.ExecuteNonQuery();
        conn.Close();
        Response.Redirect("tamplates_manage.aspx");
    }

    /// <summary>
    /// Same as add_template_news, but saves the shop template to the row with bh 3.
    /// </summary>
    protected void add_template_shops(object sender, EventArgs e)
    {
        SqlConnection conn = db.CreateConnection();
        conn.Open();
        String str3 = @"update example set example=@example where bh=3 ";
        SqlCommand comm3 = new SqlCommand(str3, conn);
        comm3.Parameters.AddWithValue("@example", TextBox3.Text);
        comm3.ExecuteNonQuery();
        conn.Close();
        Response.Redirect("tamplates_manage.aspx");
    }

    protected void hurry_fresh(object sender, EventArgs e)
    {
        // Any exception in any branch, such as a missing column, an unparsable time or a failed
        // file write, stops the rebuild at that point; pages already written stay on disk.
        try
        {
            if (this.DropDownList1.Text == "新闻模板")
            {
                SqlConnection conn = db.CreateConnection();
                conn.Open();
                String str1 = "select * from bigclass";
                DataSet ds1 = new DataSet();
                SqlDataAdapter ada1 = new SqlDataAdapter(str1, conn);
                ada1.Fill(ds1, "bb");
                conn.Close();
                // The loop bound is the row count that Fill returns for the category query.
                for (int j = 0; j < ada1.Fill(ds1, "bb"); j++)
                {

                    // Each category needs its own folder before pages can be written into it,
                    // because File.CreateText does not create missing directories.
                    if (!Directory.Exists(Server.MapPath("../news/") + ds1.Tables["bb"].Rows[j]["bigclassname"].ToString()))
                        Directory.CreateDirectory(Server.MapPath("../news/") + ds1.Tables["bb"].Rows[j]["bigclassname"].ToString());
                }


                SqlConnection conn2 = db.CreateConnection();
                conn2.Open();
                String Sqlstr2 = "select * from news";
                DataSet ds2 = new DataSet();
                SqlDataAdapter ada2 = new SqlDataAdapter(Sqlstr2, conn2);
                ada2.Fill(ds2, "aa");
                conn2.Close();

                for (int i = 0; i < ada2.Fill(ds2, "aa"); i++)
                {

                    // Each row starts again from the unfilled template, so values from the
                    // previous page never carry over.
                    String html = TextBox1.Text;
                    // Field values are HTML-encoded before insertion, so characters such as < or &
                    // in a title show as text in the page.
                    html = html.Replace("E_title", Server.HtmlEncode(ds2.Tables["aa"].Rows[i]["title"].ToString()));
                    html = html.Replace("E_bigclassname", Server.HtmlEncode(ds2.Tables["aa"].Rows[i]["bigclassname"].ToString()));
                    html = html.Replace("E_color", Server.HtmlEncode(ds2.Tables["aa"].Rows[i]["color"].ToString()));
                    html = html.Replace("E_author", Server.HtmlEncode(ds2.Tables["aa"].Rows[i]["author"].ToString()));
                    html = html.Replace("E_time", Server.HtmlEncode(ds2.Tables["aa"].Rows[i]["time"].ToString()));
                    // The content column is inserted without encoding, so markup stored in it
                    // appears as markup in the page.
                    html = html.Replace("E_content", ds2.Tables["aa"].Rows[i]["content"].ToString());




                    // DateTime.Parse reads the stored time text with the current culture; text it
                    // cannot read throws and ends the rebuild in the catch below.
                    DateTime date = DateTime.Parse(ds2.Tables["aa"].Rows[i]["time"].ToString());
                    // The file name is the time down to the second as 14 digits, so two rows in
                    // one category with the same second map to the same file and the later row's
                    // page replaces the earlier one.
                    String pageName = date.ToString("yyyyMMddHHmmss");
                    // The folder comes from the news row's bigclassname, so a row whose category
                    // has no folder created above makes CreateText throw.
                    String pagePath = ds2.Tables["aa"].Rows[i]["bigclassname"].ToString() + "/" + pageName + ".html";

                    // File.CreateText creates the file or overwrites an existing one, so rerunning
                    // the rebuild refreshes every page in place.
                    System.IO.StreamWriter sw = System.IO.File.CreateText(Server.MapPath("../news/") + pagePath);
                    sw.WriteLine(html);
                    sw.Close();       
                }
                  
                }

            
            // Download pages follow the same steps, with folders named from
            // download_class.classname and files placed by the downloads row's bigclassname.
            if (this.DropDownList1.Text == "下载模板")
            {
                SqlConnection con1 = db.CreateConnection();
                con1.Open();
                String str5 = "select * from download_class";
                DataSet ds3 = new DataSet();
                SqlDataAdapter ada3 = new SqlDataAdapter(str5, con1);
                ada3.Fill(ds3, "bb");
                con1.Close();

                for (int j = 0; j < ada3.Fill(ds3, "bb"); j++)
                {

                    if (!Directory.Exists(Server.MapPath("../downloads/") + ds3.Tables["bb"].Rows[j]["classname"].ToString()))
                        Directory.CreateDirectory(Server.MapPath("../downloads/") + ds3.Tables["bb"].Rows[j]["classname"].ToString());
                }



                SqlConnection conn3 = db.CreateConnection();
                conn3.Open();
                String str6 = "select * from downloads";
                DataSet ds4 = new DataSet();
                SqlDataAdapter ada4 = new SqlDataAdapter(str6, conn3);
                ada4.Fill(ds4, "aa");
                conn3.Close();

                for (int i = 0; i < ada4.Fill(ds4, "aa"); i++)
                {

                    String html = TextBox2.Text;
                    html = html.Replace("E_name", Server.HtmlEncode(ds4.Tables["aa"].Rows[i]["name"].ToString()));
                    html = html.Replace("E_pic", Server.HtmlEncode(ds4.Tables["aa"].Rows[i]["pic"].ToString()));
                    // The infor column is inserted without encoding, as content is for news, so
                    // its markup is kept.
                    html = html.Replace("E_infor", ds4.Tables["aa"].Rows[i]["infor"].ToString());
                    html = html.Replace("E_banquan", Server.HtmlEncode(ds4.Tables["aa"].Rows[i]["banquan"].ToString()));
                    html = html.Replace("E_kaifa", Server.HtmlEncode(ds4.Tables["aa"].Rows[i]["kaifa"].ToString()));
                    html = html.Replace("E_time", Server.HtmlEncode(ds4.Tables["aa"].Rows[i]["time"].ToString()));
                    html = html.Replace("E_leixing", Server.HtmlEncode(ds4.Tables["aa"].Rows[i]["leixing"].ToString()));
                    html = html.Replace("E_dengji", Server.HtmlEncode(ds4.Tables["aa"].Rows[i]["dengji"].ToString()));
                    html = html.Replace("E_admin", Server.HtmlEncode(ds4.Tables["aa"].Rows[i]["admin"].ToString()));
                    html = html.Replace("E_place", Server.HtmlEncode(ds4.Tables["aa"].Rows[i]["place"].ToString()));
                    html = html.Replace("E_bigclassname", Server.HtmlEncode(ds4.Tables["aa"].Rows[i]["bigclassname"].ToString()));




                    // The time column both fills E_time and names the file, so the same 14-digit
                    // naming and overwrite rule applies here.
                    DateTime dt = DateTime.Parse(ds4.Tables["aa"].Rows[i]["time"].ToString());
                    String pageName = dt.ToString("yyyyMMddHHmmss");
                    String pagePath = ds4.Tables["aa"].Rows[i]["bigclassname"].ToString() + "/" + pageName + ".html";

                    System.IO.StreamWriter sw2 = System.IO.File.CreateText(Server.MapPath("../downloads/") + pagePath);
                    sw2.WriteLine(html);
                    sw2.Close();   
                }
                

            }

            // Shop pages use the shop_ prefixed columns and take folder names from
            // shop_class.classname.
            if (this.DropDownList1.Text == "商城模板")//更新商城模板
            {
                SqlConnection con2 = db.CreateConnection();
                con2.Open();
                String str11 = "select * from shop_class";
                DataSet ds5 = new DataSet();
                SqlDataAdapter ada5 = new SqlDataAdapter(str11, con2);
                ada5.Fill(ds5, "bb");
                con2.Close();

                for (int j = 0; j < ada5.Fill(ds5, "bb"); j++)
                {

                    if (!Directory.Exists(Server.MapPath("../shops/") + ds5.Tables["bb"].Rows[j]["classname"].ToString()))
                        Directory.CreateDirectory(Server.MapPath("../shops/") + ds5.Tables["bb"].Rows[j]["classname"].ToString());
                }



                SqlConnection conn7 = db.CreateConnection();
                conn7.Open();
                String str12 = "select * from shops";
                DataSet ds6 = new DataSet();
                SqlDataAdapter ada6 = new SqlDataAdapter(str12, conn7);
                ada6.Fill(ds6, "aa");
                conn7.Close();

                for (int i = 0; i < ada6.Fill(ds6, "aa"); i++)
                {
                    String html = TextBox3.Text;
                    // The placeholder names differ from the columns here: E_name takes shop_name,
                    // and the shop row's bigclassname fills E_classname.
                    html = html.Replace("E_name", Server.HtmlEncode(ds6.Tables["aa"].Rows[i]["shop_name"].ToString()));
                    // shop_infor is inserted without encoding, so its markup is kept as markup.
                    html = html.Replace("E_infor", ds6.Tables["aa"].Rows[i]["shop_infor"].ToString());
                    html = html.Replace("E_pic", Server.HtmlEncode(ds6.Tables["aa"].Rows[i]["shop_pic"].ToString()));
                    html = html.Replace("E_money", Server.HtmlEncode(ds6.Tables["aa"].Rows[i]["shop_money"].ToString()));
                    html = html.Replace("E_place", Server.HtmlEncode(ds6.Tables["aa"].Rows[i]["shop_place"].ToString()));
                    html = html.Replace("E_time", Server.HtmlEncode(ds6.Tables["aa"].Rows[i]["shop_time"].ToString()));
                    html = html.Replace("E_end_time", Server.HtmlEncode(ds6.Tables["aa"].Rows[i]["shop_end_time"].ToString()));
                    html = html.Replace("E_seller_name", Server.HtmlEncode(ds6.Tables["aa"].Rows[i]["seller_name"].ToString()));
                    html = html.Replace("E_seller_qq", Server.HtmlEncode(ds6.Tables["aa"].Rows[i]["seller_qq"].ToString()));
                    html = html.Replace("E_seller_phone", Server.HtmlEncode(ds6.Tables["aa"].Rows[i]["seller_phone"].ToString()));
                    // The placeholder is spelled E_seller_enmail, so a template must use that
                    // exact spelling to receive seller_email.
                    html = html.Replace("E_seller_enmail", Server.HtmlEncode(ds6.Tables["aa"].Rows[i]["seller_email"].ToString()));
                    html = html.Replace("E_classname", Server.HtmlEncode(ds6.Tables["aa"].Rows[i]["bigclassname"].ToString()));




                    // The file name comes from shop_time, not shop_end_time.
                    DateTime dt1 = DateTime.Parse(ds6.Tables["aa"].Rows[i]["shop_time"].ToString());
                    String pageName = dt1.ToString("yyyyMMddHHmmss");
                    String pagePath = ds6.Tables["aa"].Rows[i]["bigclassname"].ToString() + "/" + pageName + ".html";

                    System.IO.StreamWriter sw3 = System.IO.File.CreateText(Server.MapPath("../shops/") + pagePath);
                    sw3.WriteLine(html);
                    sw3.Close();   
                }

            }
        }
        catch
        {
            // Only this fixed message is written; the exception itself is discarded, so which row
            // or step failed is not shown.
            Response.Write("templates error!");
        }
    }
}
