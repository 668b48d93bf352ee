// Stand-in for the DeviceKit plugin namespace (Unity can't run here): Scene_Title imports it but calls nothing in it.
namespace DeviceKit
{
	/// A namespace with no type is not kept in the assembly; this marker keeps `using DeviceKit;` valid.
	internal static class NamespaceMarker { }
}
