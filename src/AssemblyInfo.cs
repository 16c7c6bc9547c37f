using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DeepL.ViewModels.Tests")]
[assembly: InternalsVisibleTo("DynamicProxyGenAssembly2")]

namespace DeepL.ViewModels.HiddenMenu;

internal class AssemblyInfo
{
}
