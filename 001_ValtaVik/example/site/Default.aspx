<%@ Page Language="C#" Inherits="ValtaVik.WebPage" %>
<script runat="server">
	// Mono has no SessionPageStatePersister (App_Code/SessionStatePersister.cs).
	protected override PageStatePersister PageStatePersister
	{
		get { return new ExampleSite.SessionStatePersister(this); }
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		// Bundled, compressed and linked at render time (StylesPlaceHolder, JsPlaceHolder).
		RegisterCssScript("styles/site.less");
		RegisterJsScript("js/site.js");
	}
</script>
<!DOCTYPE html>
<html>
<head runat="server">
	<title>ValtaVik example</title>
	<asp:PlaceHolder ID="StylesPlaceHolder" runat="server" />
</head>
<body>
	<form id="form1" runat="server">
		<%-- Mono registers ScriptManager's client script blocks only on a page that has one. --%>
		<asp:ScriptManager ID="ScriptManager" runat="server" />
		<h1 id="site"><%# HttpUtility.HtmlEncode(CurrentSite.Name) %></h1>
		<p id="language"><%# HttpUtility.HtmlEncode(CurrentLanguage.Name + " (" + CurrentLanguage.Code + ")") %></p>
		<p id="welcome"><%# HttpUtility.HtmlEncode(Translate("example/welcome")) %></p>
		<asp:PlaceHolder ID="JsPlaceHolder" runat="server" />
	</form>
</body>
</html>
