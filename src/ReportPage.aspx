<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReportPage.aspx.cs" Inherits="Stemplingsur_Weblogg.ReportPage" %>
<!DOCTYPE html>
<html>
<head><title>Stemplingsur - Rapport</title></head>
<body>
    <form id="form1" runat="server">
        <dx:ASPxDocumentViewer ID="ASPxDocumentViewer1" runat="server" />
    </form>
</body>
</html>
