// Stand-in for the PlayStation Mobile runtime's Sce.PlayStation.Core.Storage: src/ names it in a using line
// and calls none of its types.
namespace Sce.PlayStation.Core.Storage
{
}
