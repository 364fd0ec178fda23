/// <summary>
/// Interface with two callbacks, one dragging sections by a float amount and one scrolling to an
/// integer index.
/// </summary>
public interface UIMainHtmlCreatorProtocol
{
	void DragSections(float x);
	void ScrollIndex(int i);
}
