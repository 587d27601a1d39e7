/*
 * Searchable pick list of inspection entities (customers, projects, objects and the like) shown as
 * a fragment on top of either TimeObjectSelectionActivity or ObjectSelectionActivity. The host is
 * detected once in OnCreate; items are then fetched through the host's DataRetrievalDelegate,
 * using the host's entity type and parent plus the search text, on every resume and every change
 * of that text. Tapping an item reports it to the host's presenter and removes the fragment, the
 * back button removes it without a choice, and the add button validates and then opens the add
 * screen matching the entity type and host.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galritro.App.AndroidApplication
{
    public class ListItemSelectionFragment : Fragment
    {
        /// <summary>
        /// At most one of these two is set, by the exact type of the host activity; with any other
        /// host both stay null and the list is never filled.
        /// </summary>
        private TimeObjectSelectionActivity timeObjectSelectionActivity;
        private ObjectSelectionActivity objectSelectionActivity;
        /// <summary>
        /// Replaced by a new adapter on each reload; item clicks index into the current one.
        /// </summary>
        private InspectionEntityValueAdapter adapter;
        /// <summary>
        /// Type passed by the creator; it decides add validation and which add screen opens, while
        /// the list content follows the host's own InspectionEntityType.
        /// </summary>
        private Type inspectionEntityType;
        private string title;
        private bool enabledAddButton, enableEditButton;
        private bool addEmptyItem;
        private string emptyItemTitle;
        /// <summary>
        /// Entity a new item belongs under; its InternalId is passed to the add screen, and null
        /// means the list is top level.
        /// </summary>
        private InspectionEntity parent;
        private View view;
        /// <summary>
        /// Built by CreateAddInspectionEntityIntent and started by HandleAddClick.
        /// </summary>
        private Intent intent;
        private InspectionEntity selectedValueForEdit;

        /// <summary>
        /// Parameterless constructor for re-creation by the framework; it leaves every setting at
        /// its default, so the title is null, the add button disabled and there is no parent.
        /// </summary>
        public ListItemSelectionFragment()
        {
        }

        public ListItemSelectionFragment(Type inspectionEntityType, string title, bool enableAddButton, bool enableEditButton, bool addEmptyItem, string emptyItemTitle, InspectionEntity parent)
        {
            this.inspectionEntityType = inspectionEntityType;
            this.title = title;
            this.enabledAddButton = enableAddButton;
            this.enableEditButton = enableEditButton;
            this.addEmptyItem = addEmptyItem;
            this.emptyItemTitle = emptyItemTitle;
            this.parent = parent;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Exact type comparison: a subclass of either host matches neither branch.
            if (Activity.GetType() == typeof(TimeObjectSelectionActivity))
            {
                timeObjectSelectionActivity = Activity as TimeObjectSelectionActivity;
            }
            else if (Activity.GetType() == typeof(ObjectSelectionActivity))
            {
                objectSelectionActivity = Activity as ObjectSelectionActivity;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.ListItemSelectionLayout, container, false);

            ListView listView = view.FindViewById<ListView>(Resource.Id.ListView);
            TextView titleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            Button addButton = view.FindViewById<Button>(Resource.Id.AddButton);
            Button backButton = view.FindViewById<Button>(Resource.Id.BackButton);
            EditText searchTextView = view.FindViewById<EditText>(Resource.Id.SearchTextView);

            // An empty search box passes null instead of an empty string, so clearing the text
            // reloads exactly as OnResume does.
            searchTextView.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                if ((e.Text != null) && (e.Text.Any()))
                {
                    UpdateItems(e.Text.ToString());
                }
                else
                {
                    UpdateItems(null);
                }
            };

            // The disabled state is shown both by Enabled and by a separate text colour resource.
            addButton.Enabled = enabledAddButton;

            if (enabledAddButton)
            {
                addButton.SetTextColor(Resources.GetColor(Resource.Color.add_button));
            }
            else
            {
                addButton.SetTextColor(Resources.GetColor(Resource.Color.add_button_disabled));
            }

            titleTextView.Text = title;

            listView.ItemClick += HandleItemClick;
            addButton.Click += HandleAddClick;
            backButton.Click += HandleBackClick;

            return view;
        }

        /// <summary>
        /// Fetches through the host delegate and swaps in a fresh adapter each time, for example
        /// with filter "ab" after typing two letters and null after clearing them. It looks up the
        /// list in view, so it only works once OnCreateView has run.
        /// </summary>
        private void UpdateItems(string filter = null)
        {
            if (timeObjectSelectionActivity != null)
            {
                ListView listView = view.FindViewById<ListView>(Resource.Id.ListView);
                // ToList takes the delegate's result once, so the adapter holds a fixed list.
                var items = timeObjectSelectionActivity.DataRetrievalDelegate(timeObjectSelectionActivity.InspectionEntityType, timeObjectSelectionActivity.ParentItem, filter).ToList();
                adapter = new InspectionEntityValueAdapter(timeObjectSelectionActivity, items);
                listView.Adapter = adapter;
            }
            else if (objectSelectionActivity != null)
            {
                ListView listView = view.FindViewById<ListView>(Resource.Id.ListView);

                var items = objectSelectionActivity.DataRetrievalDelegate(objectSelectionActivity.InspectionEntityType, objectSelectionActivity.ParentItem, filter).ToList();
                adapter = new InspectionEntityValueAdapter(objectSelectionActivity, items);
                listView.Adapter = adapter;
            }
        }


        public override void OnResume()
        {
            base.OnResume();
            
            // Runs each time the fragment becomes visible again, such as on return from an add
            // screen, so the list is fetched anew.
            UpdateItems();
        }

        private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Positions outside the current adapter are ignored.
            if (e.Position >= 0 && e.Position < adapter.Count)
            {
                // For time registration the host keeps a customer, project, object chain: each
                // pick is stored and linked to the level chosen above it.
                if (timeObjectSelectionActivity != null)
                {
                    if (adapter[e.Position].GetType() == typeof(InspectionObject))
                    {
                        timeObjectSelectionActivity.SelectedObject = adapter[e.Position] as InspectionObject;
                        // Links the object to the project picked before it.
                        timeObjectSelectionActivity.SelectedObject.Project = timeObjectSelectionActivity.SelectedProject;
                    }

                    if (adapter[e.Position].GetType() == typeof(Project))
                    {
                        timeObjectSelectionActivity.SelectedProject = adapter[e.Position] as Project;
                        timeObjectSelectionActivity.SelectedProject.Customer = timeObjectSelectionActivity.SelectedCustomer;
                    }

                    if (adapter[e.Position].GetType() == typeof(Customer))
                    {
                        timeObjectSelectionActivity.SelectedCustomer = adapter[e.Position] as Customer;
                    }

                    var inspectionEntity = adapter[e.Position];
                    // The presenter is told after the Selected fields are updated, so they are
                    // already set when it runs.
                    timeObjectSelectionActivity.TimeObjectSelectionPresenter.OnInspectionEntityValueSelected(adapter[e.Position]);
                }
                else if(objectSelectionActivity != null)
                {
                    var inspectionEntity = adapter[e.Position];
                    objectSelectionActivity.ObjectSelectionPresenter.OnInspectionEntityValueSelected(adapter[e.Position]);
                }

                BaseFragmentActivity baseFragmentActivity = Activity as BaseFragmentActivity;
                // InvalidateOptionsMenu makes the host recreate its options menu, now with
                // ToFragment false.
                baseFragmentActivity.ToFragment = false;
                baseFragmentActivity.InvalidateOptionsMenu();

                // Removes this fragment with a fade and pops the back stack entry; HandleBackClick
                // closes the list with the same steps.
                FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                transaction.SetCustomAnimations(global::Android.Resource.Animator.FadeIn, global::Android.Resource.Animator.FadeOut);
                transaction.Remove(this);
                this.FragmentManager.PopBackStack();
                transaction.Commit();
            }
        }

        public void HandleAddClick(object sender, EventArgs e)
        {
            if (ValidateAddInspectionEntity())
            {
                CreateAddInspectionEntityIntent();

                // Top-level entities get no guid extra.
                if (parent != null)
                {
                    intent.PutExtra("guid", parent.InternalId.ToString());
                }

                StartActivity(intent);
            }
        }

        public void HandleBackClick(object sender, EventArgs e)
        {
            // Same closing steps as after a selection, but nothing is reported to a presenter.
            BaseFragmentActivity baseFragmentActivity = Activity as BaseFragmentActivity;
            baseFragmentActivity.ToFragment = false;
            baseFragmentActivity.InvalidateOptionsMenu();

            FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
            transaction.SetCustomAnimations(global::Android.Resource.Animator.FadeIn, global::Android.Resource.Animator.FadeOut);
            transaction.Remove(this);
            this.FragmentManager.PopBackStack();
            transaction.Commit();
        }

        /// <summary>
        /// Returns false after showing a dialog when adding is not allowed. With no parent, a
        /// project or object cannot be added because it needs a customer or project above it, while
        /// a customer can. A time-registration host also refuses when GetCurrentNetworkStatus
        /// reports NoNetwork; an object-selection host has no network check here.
        /// </summary>
        private bool ValidateAddInspectionEntity()
        {
            bool validated = false;

            if (parent == null)                 // Project or object with root in top list, so parent must be setup
            {
                if (inspectionEntityType == typeof(Project))
                {
                    if (timeObjectSelectionActivity != null)
                    {
                        timeObjectSelectionActivity.ShowErrorDialog("Fout", "Selecteer bij een nieuw project eerst een klant.");
                    }
                    if (objectSelectionActivity != null)
                    {
                        objectSelectionActivity.ShowErrorDialog("Fout", "Selecteer bij een nieuw project eerst een klant.");
                    }

                    return validated;
                }
                if (inspectionEntityType == typeof(InspectionObject))
                {
                    if (timeObjectSelectionActivity != null)
                    {
                        timeObjectSelectionActivity.ShowErrorDialog("Fout", "Selecteer bij een nieuw object eerst een klant en dan een project.");
                    }
                    if (objectSelectionActivity != null)
                    {
                        objectSelectionActivity.ShowErrorDialog("Fout", "Selecteer bij een nieuw object eerst een klant en dan een project.");
                    }

                    return validated;
                }
            }

            if (timeObjectSelectionActivity != null && timeObjectSelectionActivity.GetCurrentNetworkStatus() == Shared.Utility.NetworkStatus.NoNetwork)
            {
                timeObjectSelectionActivity.ShowInfoDialog("Geen internet", "Er kunnen zonder internet geen nieuwe klanten, projecten en gebouwsoorten aangemaakt worden.");
                return validated;
            }

            validated = true;
            return validated;
        }

        /// <summary>
        /// Maps the entity type to an add screen; each host has its own set, and the
        /// time-registration one covers only customer, project and object. Cause gets no add
        /// screen, and the method returns without building an intent.
        /// </summary>
        private void CreateAddInspectionEntityIntent()
        {
            if (objectSelectionActivity != null)
            {
                if (inspectionEntityType == typeof(Customer))
                {
                    intent = new Intent(objectSelectionActivity, typeof(AddCustomerActivity));
                }
                else if (inspectionEntityType == typeof(Project))
                {
                    intent = new Intent(objectSelectionActivity, typeof(AddProjectActivity));
                }
                else if (inspectionEntityType == typeof(InspectionObject))
                {
                    intent = new Intent(objectSelectionActivity, typeof(AddInspectionObjectActivity));
                }
                else if (inspectionEntityType == typeof(InspectionObjectPart))
                {
                    intent = new Intent(objectSelectionActivity, typeof(AddInspectionObjectPartActivity));
                }
                else if (inspectionEntityType == typeof(Cause))
                {
                    return;
                }
            }
            else if (timeObjectSelectionActivity != null)
            {
                if (inspectionEntityType == typeof(Customer))
                {
                    intent = new Intent(timeObjectSelectionActivity, typeof(AddCustomerForTimeRegistrationActivity));
                }
                else if (inspectionEntityType == typeof(Project))
                {
                    intent = new Intent(timeObjectSelectionActivity, typeof(AddProjectForTimeRegistrationActivity));
                }
                else if (inspectionEntityType == typeof(InspectionObject))
                {
                    intent = new Intent(timeObjectSelectionActivity, typeof(AddObjectForTimeRegistrationActivity));
                }
            }
        }
    }
}
