public partial class _admin_news
{
    protected global::System.Web.UI.WebControls.TextBox TextBox1;

    protected global::System.Web.UI.WebControls.TextBox TextBox2;

    protected global::System.Web.UI.WebControls.TextBox TextBox3;

    protected global::System.Web.UI.WebControls.TextBox TextBox5;

    protected global::System.Web.UI.WebControls.DropDownList DropDownList1;

    protected global::System.Web.UI.WebControls.DropDownList DropDownList2;

    protected global::System.Web.UI.WebControls.TextBox txtContent;

    protected global::System.Web.UI.WebControls.TextBox cnWords;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl eWebEditor1;
}
