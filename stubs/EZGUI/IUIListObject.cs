// Stand-in for EZ GUI's IUIListObject: a control that can be an item of a UIScrollList.
public interface IUIListObject : IUIObject
{
}
