// Stand-in for the TbExtentions helper library: AudioController.cs names the namespace but uses nothing from it.
namespace TbExtentions
{
    // A namespace exists in C# only if it declares a type, so this placeholder keeps `using TbExtentions;` valid.
    internal static class Placeholder
    {
    }
}
