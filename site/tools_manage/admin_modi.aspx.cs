/*
 * Lets a logged-in user rename an admin row. On first load, the name from the query string fills
 * the text box and looks up the row: its bh goes into Label1 and the old name into Label2. The
 * modi handler then writes the edited name to the row with that bh.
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
public class tools_manage_admin_modi : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected TextBox TextBox1;
    protected Label Label1;
    protected Label Label2;
    protected Button Button1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Any request without a session user is sent away before the page loads data.
        if (Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }
        if (!IsPostBack)
        {
            this.TextBox1.Text = Request.QueryString["name"];
            SqlConnection conn = db.CreateConnection();
            conn.Open();
            String sql = "select * from admin where name=@name";
            SqlDataAdapter sqlda = new SqlDataAdapter(sql, conn);
            sqlda.SelectCommand.Parameters.AddWithValue("@name", TextBox1.Text);
            DataSet ds = new DataSet();
            sqlda.Fill(ds, "aa");
            conn.Close();
            // The redirect ends the request here, so Rows[0] below is only read when a row exists.
            if (ds.Tables["aa"].Rows.Count == 0)
            {
                Response.Redirect("../error/news_error.htm");
            }
            this.Label1.Text = ds.Tables["aa"].Rows[0]["bh"].ToString();
            this.Label2.Text = TextBox1.Text;

        }
    }


    protected void modi(object sender, EventArgs e)
    {
        // Only an empty name is rejected; whitespace passes.
        if (this.TextBox1.Text == "")
        {
            Response.Redirect("../error/news_error.htm");

        }
        else
        {
            
                SqlConnection conn = db.CreateConnection();
                conn.Open();
                String sql = "update admin set name=@name where bh=@bh";
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@name", this.TextBox1.Text);
                // The update matches on the bh saved at first load, because the name itself is
                // being changed.
                cmd.Parameters.AddWithValue("@bh", this.Label1.Text);
                cmd.ExecuteNonQuery();
                conn.Close();
                Response.Redirect("admin_manage.aspx");

        }

    }
}
