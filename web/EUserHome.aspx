<%@ Page Language="C#" AutoEventWireup="true" Inherits="EUserHome" %>
<!DOCTYPE html>
<html>
<head><title></title></head>
<body></body>
</html>
