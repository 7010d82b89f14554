// Stand-in for the PlayStation Mobile runtime's Sce.PlayStation.Core.Json: src/ names it in a using line
// and calls none of its types.
namespace Sce.PlayStation.Core.Json
{
}
