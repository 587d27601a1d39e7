using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Galritro.App.AndroidApplication
{
    public class OrderDeliveryFragment : Fragment
    {
        private View view;

        public OrderDeliveryFragment()
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.OrderDeliveryLayout, container, false);

            return view;
        }
    }
}
