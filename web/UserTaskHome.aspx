<%@ Page Language="C#" AutoEventWireup="true" Inherits="ListHome" %>
