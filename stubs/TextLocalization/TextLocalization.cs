// Stand-in for the TextLocalization plugin namespace (Unity can't run here): Scene_Title imports it but calls nothing in it.
namespace TextLocalization
{
	/// A namespace with no type is not kept in the assembly; this marker keeps `using TextLocalization;` valid.
	internal static class NamespaceMarker { }
}
