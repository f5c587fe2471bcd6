<%@ Page Language="C#" AutoEventWireup="true" EnableSessionState="ReadOnly" Inherits="ReportPagePdf" %>
