// Stand-in for the Boo.Lang library: helicopter.cs names the namespace and uses nothing from it.
namespace Boo.Lang { }
