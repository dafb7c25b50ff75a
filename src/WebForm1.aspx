<%@ Page language="c#" Codebehind="WebForm1.aspx.cs" AutoEventWireup="false" Inherits="Mytest01.WebForm1" %>
<html>
	<head>
		<title>文件上传</title>
	</head>
	<body>
		<form id="Form1" method="post" runat="server" enctype="multipart/form-data">
			<asp:Label id="Label1" runat="server">选择文件：</asp:Label>
			<input type="file" id="fUpfile" runat="server">
			<asp:Button id="btnUpfile" runat="server" Text="上传"></asp:Button><br>
			<asp:Label id="lblMessage" runat="server"></asp:Label><br>
			<asp:Label id="lblCopy" runat="server"></asp:Label>
		</form>
	</body>
</html>
