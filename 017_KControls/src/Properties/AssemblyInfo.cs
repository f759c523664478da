using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("K.Controls")]
[assembly: AssemblyProduct("K.Controls")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
