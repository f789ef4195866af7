<%@ Page Language="C#" AutoEventWireup="true" Inherits="PdfToWordExample.WebForm1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>PDF to Word</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:FileUpload ID="fuloadpdf" runat="server" />
        <asp:Button ID="btnConvertPdf" runat="server" Text="Convert to Word" OnClick="btnConvertPdf_OnClick" />
    </form>
</body>
</html>
