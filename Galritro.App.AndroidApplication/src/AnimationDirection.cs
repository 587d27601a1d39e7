/*
 * Lists the ways an animation can move: four directions, or a fade.
 */
namespace Galritro.App.AndroidApplication
{
	public enum AnimationDirection
	{
		Up,
		Down,
		Left,
		Right,
		Fade
	}
}
