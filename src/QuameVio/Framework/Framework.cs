// The namespace that the "using QuameVio.Framework;" lines (AudioService, PopUpSwipePresenter,
// PopUpSwipeView) name. Nothing from it is used, so it is declared empty.
namespace QuameVio.Framework
{
}
