// Stand-in for the plain "Proud" namespace of the Nettention ProudNet library, which src/AI.States.cs
// imports without taking anything from it. A namespace is only visible through a type it holds.
namespace Proud
{
	internal static class NamespaceHolder
	{
	}
}
