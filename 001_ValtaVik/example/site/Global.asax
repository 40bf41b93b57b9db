<%@ Application Language="C#" %>
<script runat="server">
	void Application_Start(object sender, EventArgs e)
	{
		// The library keeps its settings and caches in the application state and maps paths
		// through the server utility.
		ValtaVik.Core.Application = Application;
		ValtaVik.Core.Server = Server;
	}
</script>
