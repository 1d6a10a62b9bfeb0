// Namespaces that usings name and that nothing in the tree declares; declared empty so that those usings compile.
namespace TelbeZa.Package.MyVersion { }
namespace TelbeZa.Package.Enum { }
