public partial class class_add
{
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
}
