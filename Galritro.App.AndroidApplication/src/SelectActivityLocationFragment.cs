/*
 * Shows a list of activity locations, held as InspectionEntity items, and reports the tapped one
 * to SelectActivityLocationPresenter. The presenter is created in OnCreate and initialized on each
 * resume, and it fills the list through OnUpdate. After a selection it can call OnNavigate, which
 * finishes the host activity, as Up does.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
    public class SelectActivityLocationFragment : BaseFragment, ISelectInspectionObjectPresenter
    {
        SelectActivityLocationPresenter presenter;
        ListView lvInspectionEntity;
        SelectInspectionObjectAdapter adapter;

        public SelectActivityLocationFragment()
            : base()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetHasOptionsMenu(true);
            presenter = new SelectActivityLocationPresenter(this);
        }

        public override void OnResume()
        {
            base.OnResume();
            presenter.Initialize();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.SelectInpectionObject, container, false);
            lvInspectionEntity = view.FindViewById<ListView>(Resource.Id.SelectInspectionObject_ListView);

            adapter = new SelectInspectionObjectAdapter(Activity);
            lvInspectionEntity.Adapter = adapter;

            lvInspectionEntity.ItemClick += (sender, e) =>
            {
                // The cast expects every entry the presenter supplied to be an ActivityLocation;
                // any other InspectionEntity subtype throws InvalidCastException here.
                presenter.HandleSelectItem((ActivityLocation)adapter.List[e.Position]);
            };

            return view;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    Finish();
                    return true;
                case Resource.Id.Menu_Status_ButtonItem:
                    // The status item is reported as handled but triggers no action on this
                    // screen.
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public void OnUpdate(List<InspectionEntity> list)
        {
            // Setting List also notifies the ListView, so the rows redraw at once.
            adapter.List = list;
        }

        public void OnNavigate()
        {
            Finish();
        }
    }
}
