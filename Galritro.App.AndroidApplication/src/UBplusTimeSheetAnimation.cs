/*
 * Builds a single translate or fade animation for a view, with a direction, a duration in
 * milliseconds and a travel length in pixels, and sets it as the view's animation.
 */
using Android.Views.Animations;
using Android.Views;

namespace Galritro.App.AndroidApplication
{
    public class UBplusTimeSheetAnimation
    {
        public UBplusTimeSheetAnimation(AnimationDirection direction, int duration, int length, View view, bool fix)
        {
            AnimationSet animSet = new AnimationSet(true);
            Animation animation;
            switch (direction)
            {
                case AnimationDirection.Up:
                    // Up starts length pixels below and ends at 1; Down does the reverse. Left and
                    // Right move horizontally from 1 to -length or to length.
                    animation = new TranslateAnimation(0, 0, length, 1);
                    break;
                case AnimationDirection.Down:
                    animation = new TranslateAnimation(0, 0, 1, length);
                    break;
                case AnimationDirection.Left:
                    animation = new TranslateAnimation(1, -length, 0, 0);
                    break;
                case AnimationDirection.Right:
                    animation = new TranslateAnimation(1, length, 0, 0);
                    break;
                case AnimationDirection.Fade:
                    animation = new AlphaAnimation(1.0f, 0.0f);
                    break;
                default:
                    animation = new TranslateAnimation(0, 0, 0, 0);
                    break;
            }
            animation.Duration = duration;
            // With fix set, the view stays where the animation ends instead of jumping back.
            if (fix)
            {
                animation.FillEnabled = true;
                animation.FillAfter = true;
            }
            animSet.AddAnimation(animation);
            // The animation itself is set on the view, not animSet.
            view.Animation = animation;
        }
    }
}
