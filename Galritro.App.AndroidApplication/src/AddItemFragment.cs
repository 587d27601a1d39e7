/*
 * Fragment that inflates the order-entry layout without attaching it to the container, since the
 * fragment manager adds the returned view itself; it keeps the root in a field but adds no
 * behaviour.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Galritro.App.AndroidApplication
{
    public class AddItemFragment : Fragment
    {
        private View view;

        public AddItemFragment()
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.Open_OrderEntryLayout, container, false);

            return view;
        }
    }
}
