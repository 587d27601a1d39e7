/*
 * Frame layout whose horizontal position can be read and set as a fraction of its own width.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Galritro.App.AndroidApplication
{
    public class MyFrameLayout: FrameLayout
    {
        public MyFrameLayout(Context context): base(context)
        {

        }

        public MyFrameLayout(Context context, IAttributeSet attrs): base(context, attrs)
        {

        }

        public MyFrameLayout(Context context, IAttributeSet attrs, int defStyle): base(context, attrs, defStyle)
        {

        }

        public float getXFraction()
        {
            return GetX() / Width;
        }


        /// <summary>
        /// Width 400 and fraction 0.5 give X 200, which getXFraction reads back as 0.5; before
        /// layout, while the width is 0, a fixed value is used instead.
        /// </summary>
        public void setXFraction(float xFraction)
        {
            int width = Width;
            SetX((width > 0) ? (xFraction * width) : -9999);
        }
    }
}
