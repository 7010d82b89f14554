// Stand-in for the PlayStation Mobile runtime's Sce.PlayStation.HighLevel.Sound: src/ names it in a using line
// and calls none of its types.
namespace Sce.PlayStation.HighLevel.Sound
{
}
