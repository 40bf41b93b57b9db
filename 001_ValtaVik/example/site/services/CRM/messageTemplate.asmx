<%@ WebService Language="C#" Class="CrmTemplateService.MessageTemplate, CrmTemplateService" %>
