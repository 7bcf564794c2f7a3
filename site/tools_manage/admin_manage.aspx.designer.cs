public partial class tools_manage_admin_manage
{
    protected global::System.Web.UI.WebControls.TextBox TextBox1;

    protected global::System.Web.UI.WebControls.TextBox TextBox2;

    protected global::System.Web.UI.WebControls.Button Button1;

    protected global::System.Web.UI.WebControls.GridView GridView1;

    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
