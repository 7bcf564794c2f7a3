/*
 * Deletes a news category chosen by the number in the "bh" query string, along with its news rows
 * and its folder under ../news/. Page_Load copies the number into TextBox1, and Del_class reads it
 * back to find the category name, which then drives both the news deletion and the folder removal.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.IO;

public class news_manage_admin_class_del : System.Web.UI.Page
{
protected HtmlHead Head1;
protected TextBox TextBox1;
protected Button Button1;
protected HtmlForm form1;

protected void Page_Load(object sender, EventArgs e)
	{
	// A visitor with no user name in session is sent to the default page.
	if(Session["uname"]==null){Response.Redirect("../default.aspx");}
     	TextBox1.Text=Request.QueryString["bh"];
	}

protected void Del_class(Object sender, EventArgs e)
	{
	try {
	SqlConnection group=db.CreateConnection();
        group.Open();
        string sqlgroup="select * from bigclass where bh=@bh";
        SqlDataAdapter groupda=new SqlDataAdapter(sqlgroup,group);
        groupda.SelectCommand.Parameters.AddWithValue("@bh",TextBox1.Text);
	DataSet groupds=new DataSet();
        groupda.Fill(groupds,"aa");
	group.Close();
	// If no category has this number, Rows[0] throws, and the outer catch writes its message
	// before anything is deleted.
	string gr=groupds.Tables["aa"].Rows[0]["bigclassname"].ToString();
	
	SqlConnection sqlcon=db.CreateConnection();
	sqlcon.Open();
	// News rows are matched by the category name taken from the lookup above, not by its number.
	string mytext="delete from news where bigclassname=@bigclassname";
	SqlCommand myads=new SqlCommand(mytext,sqlcon);
	myads.Parameters.AddWithValue("@bigclassname",gr);
	myads.ExecuteNonQuery();
	sqlcon.Close();
	
	SqlConnection sqlcon2=db.CreateConnection();
	sqlcon2.Open();
	string mytext2="delete from bigclass where bh=@bh";
	SqlCommand myads2=new SqlCommand(mytext2,sqlcon2);
	myads2.Parameters.AddWithValue("@bh",TextBox1.Text);
	myads2.ExecuteNonQuery();
	sqlcon2.Close();
	
	 try{
		   if(Directory.Exists(Server.MapPath("../news/")+gr))
			{
			// Passing true removes the folder together with all its files and subfolders.
			Directory.Delete(Server.MapPath("../news/")+gr,true);
			}
		else
			{
			Response.Redirect("../error/news_error.htm");	
			}	
		Response.Redirect("admin_news_manage.aspx");
		   }
	   catch
		   {
		   Response.Write("Class file database error!");   
		   return;
		   }
	}
catch
{
Response.Write("Something made mistake!");
return;
}
Response.Redirect("admin_news_manage.aspx");
}
}
