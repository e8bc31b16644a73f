// Namespaces that the scripts import and that nothing here fills.
namespace Config
{
}

namespace Core.Resource
{
}

namespace Core.Utils
{
}

namespace Extension
{
}

namespace Scenes.Story
{
}
