#pragma warning disable 1591

/// <summary>
/// modi 的摘要说明
/// </summary>
public partial class modi : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// Fields bind to the server controls declared in the page markup; the code-behind part of this
    /// class reads and writes them directly.
    /// </summary>
    protected System.Web.UI.WebControls.TextBox TextBox1;
    
    protected System.Web.UI.WebControls.DropDownList DropDownList1;
    
    protected System.Web.UI.WebControls.DropDownList DropDownList2;
    
    protected System.Web.UI.WebControls.TextBox TextBox5;
    
    protected System.Web.UI.WebControls.TextBox TextBox2;
    
    protected System.Web.UI.WebControls.TextBox TextBox3;
    
    protected System.Web.UI.WebControls.TextBox TextBox4;
    
    protected System.Web.UI.WebControls.TextBox txtContent;
    
    protected System.Web.UI.HtmlControls.HtmlGenericControl eWebEditor1;
    
    protected System.Web.UI.WebControls.TextBox cnWords;
    
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    
    protected System.Web.UI.WebControls.TextBox TextBox6;
    
    protected System.Web.UI.WebControls.Button Button1;
    
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    
    /// <summary>
    /// Profile 属性。
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile {
        // Casts the context profile to the default profile type so members can be used without
        // casting at each use.
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance 属性。
    /// </summary>
    protected new System.Web.HttpApplication ApplicationInstance {
        // Exposes the running application object typed as HttpApplication, hiding the base member
        // of the same name.
        get {
            return this.Context.ApplicationInstance;
        }
    }
}

#pragma warning restore 1591
