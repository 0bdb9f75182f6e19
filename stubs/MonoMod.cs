// Stand-in for MonoMod: the plug-in names its MonoMod.Cil namespace and uses nothing in it.
namespace MonoMod.Cil { internal class Namespace { } }
