// Stands in for NGUI's namespace AnimationOrTween (imported by the game, nothing used from it).
namespace AnimationOrTween
{
	public enum Direction { }
}
