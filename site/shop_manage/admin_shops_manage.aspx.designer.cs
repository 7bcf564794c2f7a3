public partial class shop_manage_admin_shops_manage
{
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
}
