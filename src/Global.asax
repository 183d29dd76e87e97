<%@ Application Inherits="TO.Web.MvcApplication" Language="C#" %>
