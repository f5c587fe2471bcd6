<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportPagePdf" %>
