// Stand-in for EZ GUI's UIListButton: a button that is an item of a UIScrollList; it draws nothing.
public class UIListButton : AutoSpriteControlBase, IUIListObject
{
}
