/*
 * Uploads a file from a web page. On a button click the handler checks that a file was chosen and
 * that its extension is not a listed server-run type. It then saves the file in the upload folder
 * under a name built from two random numbers, inserts that name into the pic table, and shows the
 * file's URL and size. OnInit calls InitializeComponent, which wires both handlers.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient; //引用数据库

namespace Mytest01
{
	/// <summary>
	/// 建立数据库连接。
	/// </summary>	
	public class DB
	{
		public DB()
		{
		}

		/// <summary>
		/// 连接
		/// </summary>
		/// <returns>返回一SqlConnection对象</returns>
		static public SqlConnection createConnection()
		{
			// Each call returns a new, unopened connection; the caller opens and closes it.
			return new SqlConnection("server=.;database=pic;uid=sa;pwd=PASSWORD_PLACEHOLDER;"); //连接数据库
		}
	}

	public class WebForm1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnUpfile;
		protected System.Web.UI.HtmlControls.HtmlInputFile fUpfile;
		protected System.Web.UI.WebControls.Label lblMessage;
		protected System.Web.UI.WebControls.Label lblCopy;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			lblCopy.Text = "valvoto .Net 文件上传系统<br> 此版本更新了以下内容：<br>1,将文件名存储到SQL数据库中，方便调用；<br>2,改进了命名规则，产生2个随机数，命名文件名，防止重复<br>QQ:10000001";
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.btnUpfile.Click += new System.EventHandler(this.btnUpfile_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		private void btnUpfile_Click(object sender, System.EventArgs e)
		{
			Random RandiNumber = new Random(); //产生一个随机数
			int randNum = RandiNumber.Next(); //进入随机数

			Random RandiNumber2 = new Random(); //产生一个随机数
			int randNum2 = RandiNumber2.Next(0,100000); //进入随机数


			//取得源文件名
			string fileName = fUpfile.PostedFile.FileName;
			string fileExt = System.IO.Path.GetExtension(fileName);
			// An empty name means no file was chosen, so nothing is saved or inserted.
			if (fileName == "")
			{
				lblMessage.Text = "请选择要上传的文件";
				return;
			}
			//服务器会执行的文件不能上传
			if (Array.IndexOf(new string[] {".aspx", ".asmx", ".ashx", ".rem", ".soap", ".svc", ".xoml", ".xamlx"}, fileExt.ToLower()) >= 0)
			{
				// The extension is lowercased before lookup, so .ASPX is rejected as well.
				lblMessage.Text = "不能上传此类型的文件";
				return;
			}
			
			//保存文件
			fUpfile.PostedFile.SaveAs(Server.MapPath("upload")+"\\"+randNum+randNum2+fileExt);

			SqlConnection cn;
			cn = DB.createConnection(); //调用连接数据库
			cn.Open();
			try
			{
				SqlCommand dcmd = new SqlCommand("insert into pic(picName) values(@picName)", cn); //插入数据库sql语句
				// This is the same name used for the saved file: 12345, 678 and .jpg give
				// "12345678.jpg".
				dcmd.Parameters.Add(new SqlParameter("@picName", randNum.ToString()+randNum2+fileExt));
				dcmd.ExecuteNonQuery(); //执行插入方法
			}
			finally
			{
				// The connection closes even if the insert throws, though the file is already
				// saved by then.
				cn.Close();
			}

			//计算文件大小，并显示
			float size = fUpfile.PostedFile.ContentLength/1024;
			// The size comes from integer division, so 1500 bytes shows as 1.
			lblMessage.Text="上传成功，文件路径是<br>http://localhost/Mytest01/upload/"+randNum+randNum2+fileExt+"<br>文件大小是："+size+" KB";
			

		}
	}
}
