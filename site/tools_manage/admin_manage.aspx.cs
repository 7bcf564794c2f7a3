/*
 * Lets a signed-in user add an administrator account. The page sends visitors without a session
 * name back to the default page. The button handler checks that both text boxes are filled, then
 * looks up the name in the admin table. Only when no row matches does it store the name with a
 * hashed password. An empty field or an existing name sends the user to an error page, and a
 * successful insert reloads this page.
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
using System.Security.Cryptography;

public partial class tools_manage_admin_manage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Session "uname" serves as the login marker, and without it the visitor is redirected
        // away.
        if (Session["uname"] == null)
            Response.Redirect("../default.aspx");
    }

    protected void Add_admin(object sender, EventArgs e)
    {

        try
        {
            if (TextBox1.Text == "" || TextBox2.Text == "")
            {
                Response.Redirect("../error/news_error.htm");
            }
            else
            {
                SqlConnection Con = db.CreateConnection();
                Con.Open();
                string s = "select * from admin where name= @name";
                DataSet ds = new DataSet();
                SqlDataAdapter sas = new SqlDataAdapter(s, Con);
                sas.SelectCommand.Parameters.AddWithValue("@name", TextBox1.Text);
                sas.Fill(ds);
                Con.Close();
                // Fill returns the number of rows it loaded, so any row means the name already
                // exists and no insert happens.
                if (sas.Fill(ds) > 0)
                {
                    Response.Redirect("../error/news_error.htm");
                }
                else
                {
                    SqlConnection Con1 = db.CreateConnection();
                    Con1.Open();
                    MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                    Byte[] pwd = System.Text.Encoding.Default.GetBytes(TextBox2.Text);
                    md5.ComputeHash(pwd);
                    // The password is stored as the MD5 digest of the text's bytes in the system
                    // default encoding, written as Base64, so the 16-byte digest becomes a
                    // 24-character string.
                    String password = Convert.ToBase64String(md5.Hash);

                    string str = "insert into admin (name,password) values (@name,@password)";
                    SqlCommand sq = new SqlCommand(str, Con1);
                    sq.Parameters.AddWithValue("@name", TextBox1.Text);
                    sq.Parameters.AddWithValue("@password", password);
                    sq.ExecuteNonQuery();
                    Con1.Close();
                    Response.Redirect("admin_manage.aspx");
                }
            }
        }
        catch
        {
            // Any exception raised in the steps above ends here with a plain text message instead
            // of a redirect.
            Response.Write("Something made mistake!");
        }
    }
}
