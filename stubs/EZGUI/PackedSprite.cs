// Stand-in for SpriteManager 2's PackedSprite: an animated sprite whose frames are packed in an atlas; the
// playback is AutoSpriteBase's and nothing is drawn.
public class PackedSprite : AutoSpriteBase
{
}
