using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The About box (Form1.cmdAbout_Click) shows these.
[assembly: AssemblyTitle("ZalvoLix - Zapisnikar")]
[assembly: AssemblyDescription("Zapisnik in statistika rokometne tekme")]
[assembly: AssemblyCompany("DALVOTIA")]
[assembly: AssemblyProduct("ZalvoLix")]
[assembly: AssemblyCopyright("Copyright © DALVOTIA")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("Tests")]
