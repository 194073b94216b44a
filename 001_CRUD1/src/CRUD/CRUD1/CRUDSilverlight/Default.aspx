<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="CRUDSilverlight._Default" %>
<html>
<body>
  <form id="form1" runat="server">
    <object type="application/x-silverlight" width="640" height="600"><param name="source" value="Page.xaml" /></object>
  </form>
</body>
</html>
