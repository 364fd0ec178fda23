/*
 * Two-value enum naming the Atlas and NoAtlas render modes.
 */
namespace PowerUI
{
public enum RenderMode
{
	Atlas,
	NoAtlas
}
}
