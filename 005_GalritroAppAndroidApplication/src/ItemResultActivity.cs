using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace Galritro.App.AndroidApplication
{
    [Activity(Label = "ItemResultActivity")]
    public class ItemResultActivity : Activity
    {
        public ItemResultActivity() { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ItemResultLayout);
        }
    }
}
