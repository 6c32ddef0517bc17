// Stand-in for the Macaw UI components library: RecargaController names the namespace in a
// using and calls nothing in it, so it holds no public type.
namespace Macaw.UIComponents.Controls
{
	internal static class NamespaceAnchor { }
}
