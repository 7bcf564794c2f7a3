/*
 * Lets a logged-in admin edit one row of the shops table and then republish it as a static HTML
 * page. On first load, Page_Load reads the row whose bh matches the query string and fills the
 * form controls. On submit, Modi_shops writes those controls back with a parameterised UPDATE. It
 * then fills placeholders in an HTML template stored in the example table and writes the result
 * under ../shops/<category>/<timestamp>.html. The hidden TextBox11 (bh) and TextBox12 (timestamp)
 * carry values from the load to the submit, so the edited row and the file name both come from the
 * original load.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;

public class shop_manage_admin_shops_modi : System.Web.UI.Page
{
    protected TextBox TextBox1;
    protected TextBox TextBox2;
    protected TextBox TextBox3;
    protected TextBox TextBox4;
    protected TextBox TextBox5;
    protected TextBox TextBox6;
    protected TextBox TextBox7;
    protected TextBox TextBox8;
    protected TextBox TextBox9;
    protected TextBox TextBox10;
    protected DropDownList DropDownList1;
    protected TextBox TextBox11;
    protected TextBox txtContent;
    protected HtmlGenericControl eWebEditor1;
    protected TextBox cnWords;
    protected TextBox TextBox12;
    protected Button Button1;
    protected SqlDataSource SqlDataSource1;
    protected HtmlForm form1;

    /// <summary>
    /// Runs on every request, but only the first GET loads data; postbacks keep control values from
    /// view state so the user's edits are not overwritten.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with one argument ends the response, so an anonymous visitor never
        // reaches the database code below.
        if (Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }
        if (!IsPostBack)
        {
            // The bh key is kept in TextBox11 so that Modi_shops later updates the same row that
            // was shown here.
            TextBox11.Text = Request.QueryString["bh"];
            SqlConnection cnn = db.CreateConnection();
            cnn.Open();
            string sql = "select * from shops where bh=@bh";
            SqlDataAdapter da = new SqlDataAdapter(sql, cnn);
            da.SelectCommand.Parameters.AddWithValue("@bh", TextBox11.Text);
            DataSet ds = new DataSet();
            da.Fill(ds, "aa");
            cnn.Close();
            // No matching row (bad or missing bh) sends the user to the error page before Rows[0]
            // is read.
            if (ds.Tables["aa"].Rows.Count == 0)
            {
                Response.Redirect("../error/news_error.htm");
            }
            // The raw textarea is hidden and the eWebEditor frame edits it by id=txtContent, so
            // the rich text posts back through txtContent.
            txtContent.Style.Add("display", "none");
            txtContent.Text = ds.Tables["aa"].Rows[0]["shop_infor"].ToString();
            eWebEditor1.Attributes.Add("src", "../editor/eWebEditor.htm?id=txtContent&style=gray&savepathfilename=d_savepathfilename");
            TextBox1.Text = ds.Tables["aa"].Rows[0]["shop_name"].ToString();
            TextBox2.Text = ds.Tables["aa"].Rows[0]["shop_pic"].ToString();
            TextBox3.Text = ds.Tables["aa"].Rows[0]["shop_money"].ToString();
            TextBox4.Text = ds.Tables["aa"].Rows[0]["shop_place"].ToString();
            TextBox5.Text = ds.Tables["aa"].Rows[0]["shop_time"].ToString();
            // Setting Text selects the list item whose value equals the stored category name.
            DropDownList1.Text = ds.Tables["aa"].Rows[0]["bigclassname"].ToString();
            TextBox6.Text = ds.Tables["aa"].Rows[0]["shop_end_time"].ToString();
            TextBox7.Text = ds.Tables["aa"].Rows[0]["seller_name"].ToString();
            TextBox8.Text = ds.Tables["aa"].Rows[0]["seller_qq"].ToString();
            TextBox9.Text = ds.Tables["aa"].Rows[0]["seller_phone"].ToString();
            TextBox10.Text = ds.Tables["aa"].Rows[0]["seller_email"].ToString();
            // The stored shop_time becomes a 14-digit yyyyMMddHHmmss stamp (year, month, day,
            // hour, minute, second), used later as the static file name.
            DateTime time = DateTime.Parse(ds.Tables["aa"].Rows[0]["shop_time"].ToString());
            TextBox12.Text = time.ToString("yyyyMMddHHmmss");
        }
    }
    public void Modi_shops(Object sender, EventArgs e)
    {
        try
        {
            // Shop name and category are required; either being empty goes to the error page
            // without any update.
            if ((TextBox1.Text == "")||(DropDownList1.Text==""))
            {
                Response.Redirect("../error/news_error.htm");//若标题和类别为空  显示错误页面
            }
            else
            {
                SqlConnection cnn = db.CreateConnection();//读取SQLserver配置文件并连接到服务器，返回该连接实例
                cnn.Open();//打开连接
                // The editor text is copied into cnWords, and that one value feeds both the UPDATE
                // and the template below.
                cnWords.Text = txtContent.Text;
                string strUpdate = "update shops set shop_name=@shop_name,bigclassname=@bigclassname,shop_pic=@shop_pic,shop_money=@shop_money,shop_infor=@shop_infor,shop_place=@shop_place,shop_time=@shop_time,shop_end_time=@shop_end_time,seller_name=@seller_name,seller_qq=@seller_qq, seller_phone=@seller_phone,seller_email=@seller_email where bh=@bh";//更新的SQL语句
                SqlCommand cnnc = new SqlCommand(strUpdate, cnn);//创建命令对象包含连接和sql语句
                cnnc.Parameters.AddWithValue("@shop_name", TextBox1.Text);
                cnnc.Parameters.AddWithValue("@bigclassname", DropDownList1.Text);
                cnnc.Parameters.AddWithValue("@shop_pic", TextBox2.Text);
                cnnc.Parameters.AddWithValue("@shop_money", TextBox3.Text);
                cnnc.Parameters.AddWithValue("@shop_infor", cnWords.Text);
                cnnc.Parameters.AddWithValue("@shop_place", TextBox4.Text);
                cnnc.Parameters.AddWithValue("@shop_time", TextBox5.Text);
                cnnc.Parameters.AddWithValue("@shop_end_time", TextBox6.Text);
                cnnc.Parameters.AddWithValue("@seller_name", TextBox7.Text);
                cnnc.Parameters.AddWithValue("@seller_qq", TextBox8.Text);
                cnnc.Parameters.AddWithValue("@seller_phone", TextBox9.Text);
                cnnc.Parameters.AddWithValue("@seller_email", TextBox10.Text);
                // Trim guards the key against stray whitespace picked up in the hidden box.
                cnnc.Parameters.AddWithValue("@bh", TextBox11.Text.Trim());
                cnnc.ExecuteNonQuery();//执行该命令，执行更新和插入操作时调用此方法
                cnn.Close();


                //若发布成功 则添加静态HTML页面
                SqlConnection cnn1 = db.CreateConnection();
                cnn1.Open();
                string sql = "select * from example";
                SqlDataAdapter da = new SqlDataAdapter(sql, cnn1);
                DataSet ds = new DataSet();
                da.Fill(ds, "aa");
                cnn1.Close();
                // The template is the example column of the third row returned; fewer than three
                // rows throws and ends in the catch block.
                string html = ds.Tables["aa"].Rows[2]["example"].ToString();

                // Each placeholder token in the template is swapped for the submitted value with
                // plain string replacement, so every occurrence of a token is replaced.
                html = html.Replace("E_name", TextBox1.Text);
                html = html.Replace("E_infor", cnWords.Text);
                html = html.Replace("E_pic", TextBox2.Text);
                html = html.Replace("E_money", TextBox3.Text);
                html = html.Replace("E_place", TextBox4.Text);
                html = html.Replace("E_time", TextBox5.Text);
                html = html.Replace("E_end_time", TextBox6.Text);
                html = html.Replace("E_seller_name", TextBox7.Text);
                html = html.Replace("E_seller_qq", TextBox8.Text);
                html = html.Replace("E_seller_phone", TextBox9.Text);
                html = html.Replace("E_seller_enmail", TextBox10.Text);
                html = html.Replace("E_classname", DropDownList1.Text);


                // The category name becomes a subfolder, so a category such as ".." would point
                // the path outside the shops folder.
                string theFileName = DropDownList1.Text + "/" + TextBox12.Text + ".html";
                string baseDir = Path.GetFullPath(Server.MapPath("../shops/"));
                // A trailing separator is added so the prefix check below cannot match a sibling
                // folder such as shops2.
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseDir += Path.DirectorySeparatorChar;
                }
                string fullPath = Path.GetFullPath(baseDir + theFileName);
                // GetFullPath resolves any ".." segments first, and the result must still start
                // with the shops folder. Otherwise the file is not written and the error page is
                // shown.
                if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                {
                    Response.Redirect("../error/news_error.htm");
                }
                else
                {
                    // File.CreateText overwrites any existing page with the same category and
                    // timestamp, so republishing replaces the earlier file.
                    StreamWriter sw = File.CreateText(fullPath);
                    sw.WriteLine(html);
                    sw.Close();


                    Response.Redirect("admin_shops_manage.aspx");//更新成功后 页面自动跳转
                }
            }
        }
        catch
        {
            // Any exception in the update, template read or file write ends here with a plain
            // message instead of the redirect.
            Response.Write("Something made mistake!");
        }
    }
}
