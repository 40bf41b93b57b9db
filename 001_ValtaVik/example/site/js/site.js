// Marks the page as loaded by script.
function exampleLoaded() {
	var heading = document.getElementById("site");
	if (heading) heading.className = "loaded";
}
window.onload = exampleLoaded;
