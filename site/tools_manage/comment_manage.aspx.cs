/*
 * Lists the files and folders inside a user_files subfolder picked with a text box and two
 * drop-down lists. Page_Load sends visitors without a session name away. Search checks that the
 * path stays inside user_files and exists, then shows either an empty-folder message or the list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

public class tools_manage_comment_manage : System.Web.UI.Page
{
    protected TextBox TextBox1;
    protected DropDownList DropDownList1;
    protected DropDownList DropDownList2;
    protected Button Button1;
    protected Label Label1;
    protected ListBox ListBox1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the response here, so search never runs for a session without
        // uname.
        if (Session["uname"] == null)
        {
            Response.Redirect("../default.aspx");
        }
    }
    protected void search(object sender, EventArgs e)
    {
        // The three values are joined with no separator added, so any slashes must come from the
        // inputs.
        string path = TextBox1.Text + DropDownList1.Text + DropDownList2.Text;
        // The folder must lie inside user_files; GetFullPath resolves any ".." in the typed path.
        string root = Path.GetFullPath(Server.MapPath("../user_files/")).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
        if (Path.GetFullPath(root + path).StartsWith(root, StringComparison.OrdinalIgnoreCase) && Directory.Exists(Server.MapPath("../user_files/") + path))
        {
            DirectoryInfo theFolder = new DirectoryInfo(Server.MapPath("../user_files/") + path);
            FileSystemInfo[] fileSystemInfo = theFolder.GetFileSystemInfos();
            if (fileSystemInfo.Length < 1)
            {
                Label1.Text = "该文件夹为空!";
                ListBox1.Visible = false;
            }
            else
            {
                Label1.Text = "该文件夹包含的文件和目录列表如下:";
                ListBox1.Visible = true;
                ListBox1.DataSource = fileSystemInfo;
                ListBox1.DataBind();
            }
        }
        else
        {
            // Paths that leave user_files and paths that don't exist get the same message.
            Label1.Text = "找不到该用户自定义文件夹!";
            ListBox1.Visible = false;
        }
    }
}
