// The namespace that TallyManager's "using RALRENOR.Framework.Ads;" line names. Nothing from it is
// used, so it is declared empty.
namespace RALRENOR.Framework.Ads
{
}
