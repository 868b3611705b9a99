// The namespace that TallyManager's "using RALRENOR.Improbable;" line names. Nothing from it is
// used, so it is declared empty.
namespace RALRENOR.Improbable
{
}
