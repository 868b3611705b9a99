// The namespace that PugAudioChannel's "using Extensions;" names. Nothing from it is used, so it is
// declared empty.
namespace Extensions
{
}
