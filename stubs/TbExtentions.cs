// Stand-in for the TbExtentions helper library: AudioController.cs names the namespace but uses nothing from it.
namespace TbExtentions
{
}
