<%@ Application Inherits="Halcyon.JobSupervisor.UI.Website.MvcApplication" Language="C#" %>
