// Namespaces that the usings of the notifications box's type name; no type of the project stands in
// them, so they are declared empty.
namespace Robocraft.Services.ChatWindow
{
}

namespace Robocraft.Services.PopoverSingleton
{
}

namespace Services.Web.Security
{
}
