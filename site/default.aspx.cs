/*
 * Checks a login form against the admin table and, on a match, stores the user name in session and
 * redirects to admin.aspx. The password is MD5-hashed and Base64-encoded before the query, so the
 * password column is compared against that encoded hash, never the typed text.
 */
using System;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Security.Cryptography;//提供加密服务的命名空间，提供用md5加密的服务

public class _Default : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected TextBox TextBox1;
    protected TextBox TextBox2;
    protected Label Label1;
    protected Button Button1;
    protected HtmlForm form1;

    /// <summary>
    /// Runs on every request, postbacks included, so the label shows only when the click handler
    /// sets it visible again.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
       Label1.Visible=false;//打开页面时，是不显示错误提示信息的，等点击后再它才显示出来
    }

    protected void Button2_Click(object sender, EventArgs e)
    {
        
        Label1.Visible = true;
        // Only exact empty strings are rejected; input of spaces passes on to the query.
        if (TextBox1.Text == "" || TextBox2.Text == "")
        {
            Label1.Text = "Login Error:用户名与密码不能为空!";
            return;
        }
        else
        {
            SqlConnection conn = db.CreateConnection();//类Sqlconnection 创建了一个类 conn   必须有using SqlClient;
            conn.Open();
      //开始验证输入的用户名与密码与admin（表）中的name(列)不password(列)是否一至，如果一至就登录成功到admin,aspx中去
    //开始加密
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            
                // Encoding.Default is the server's ANSI code page, so the stored hashes must have
                // been made with the same encoding.
                byte[] clearBytes = System.Text.Encoding.Default.GetBytes(TextBox2.Text);

                // The returned array is discarded; md5.Hash holds the same 16-byte digest, which
                // Base64 turns into a 24-character string.
                md5.ComputeHash(clearBytes);
                //不要使用 new UnicodeEncoding().GetString() 
                //而要使用Convert.ToBase64String  这样网页也能显示出密文
                string pass = System.Convert.ToBase64String(md5.Hash);
            
//开始login
                string select="select * from admin where name=@name and password=@password"; //select 管理员（表）中用户名列 from 用户名 and password=密码
                SqlCommand cmd=new SqlCommand(select,conn);//类SqlCommand 创建了一个对象 cmd
                // Both values go as parameters, not into the SQL text.
                cmd.Parameters.AddWithValue("@name", TextBox1.Text);
                cmd.Parameters.AddWithValue("@password", pass);
                DataSet mydataset=new DataSet();  //类DataSet 创建一个dataset对象 ,用数据集（对象） 来 存放事务（cmd）
               
                SqlDataAdapter myadapter = new SqlDataAdapter(cmd);
                //类SqlDataAdapter 创建了一个对象 myadapter  来 填入数据集（对象） 为左右连接而服务,连接过程要有一个（cmd)
 //用类填入 事务对象（dataset）
     
                myadapter.Fill(mydataset);
                conn.Close();
                try
                {
      

        		// Fill opens and closes the connection itself when it is closed, and returns the
        		// rows added by this call, so any match gives more than zero.
        		if (myadapter.Fill(mydataset) > 0) //如果 填入事务dataset中的数据major里（username）有数据(>0)
               {
                         Session["uname"]= TextBox1.Text;
			Response.Redirect("admin.aspx"); //使浏览器重新显示关于指向 admin.aspx
               }
                else //如果 填入事务数据dataset中的数据major里无数据(<0)
                {
                    Label1.Text = "用户名或者密码错误!";
                }
                }
                catch //如果 填入事务（select数据）中的数据dataset中的数据major里出现错误
                {
                    // Any exception thrown inside the try block shows this message.
                    Label1.Text = "Sorry!你输入的用户名不存在!";
                }
        conn.Close();
        }

    }
}
