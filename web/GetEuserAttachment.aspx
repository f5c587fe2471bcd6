<%@ Page Language="C#" AutoEventWireup="true" Inherits="GetEuserAttachment" %>
