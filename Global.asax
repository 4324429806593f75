<%@ Application Inherits="EventUfinal.MvcApplication" %>
