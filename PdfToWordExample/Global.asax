<%@ Application Language="C#" Inherits="PdfToWordExample.Global" %>
