/*
 * Builds a new project for a customer while registering time. OnCreate reads the customer id,
 * loads the activity and location pick lists from the presenter, hides the type-specific fields
 * and opens the organisation and project type choices as fragments over the form. ShowSubView
 * takes a project type name, sets activeViewNumber and builds one list of switchable activities
 * per location. On save, ValidateForm checks the choices, and the project then gets a new id, the
 * customer id, the type's extra field and the selected activity and location pairs before the
 * presenter stores it.
 */
namespace Galritro.App.AndroidApplication
{
    using System;
    using System.Collections.Generic;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.OS;
    using global::Android.Views;
    using global::Android.Widget;
    using Model = Galritro.App.Shared.Model;
    using Galritro.App.Shared.Presentation;

    /// <summary>
    /// Adds a project to a customer while registering time, on the layout of AddProjectActivity; the caller passes
    /// the customer id as "guid". The project type decides the fields (order amount, order number) and whether the
    /// activities per location are chosen.
    /// </summary>
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Landscape)]
    public class AddProjectForTimeRegistrationActivity : BaseFragmentActivity, IAddProjectForTimeRegistrationPresenter
    {
        /// <summary>
        /// Order matters: a name's index plus one becomes activeViewNumber, so these names map to 1
        /// to 4 and any other name maps to 0.
        /// </summary>
        private static readonly string[] ProjectTypeNames = { "offerte", "regiewerk", "aanneemsom", "opdrachtbon" };

        private Button btnBackAddProject;
        private Button btnSaveAddProject;
        private TextView tvGeneralAddProject;
        private EditText etOrderbedragAddProject;
        private EditText etOrderbonAddProject;
        private LinearLayout layout;
        /// <summary>
        /// 0 until a known type is chosen; 2 to 4 show the activity lists, 3 adds the order amount
        /// field and 4 the order number field.
        /// </summary>
        private int activeViewNumber;

        public AddProjectForTimeRegistrationPresenter Presenter { get; private set; }

        public Guid ParentId { get; set; }

        public Model.Project Project { get; set; }

        public Button BtnOrganisationAddProject { get; set; }

        public Button BtnProjectTypeAddProject { get; set; }

        public List<Model.Activity> Activities { get; set; }

        public List<Model.ActivityLocation> Locations { get; set; }

        public List<ListView> LvList { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.AddProject);

            this.Presenter = new AddProjectForTimeRegistrationPresenter(this);

            string parentId = this.Intent.GetStringExtra("guid");
            if (parentId != null)
            {
                // new Guid throws on a malformed string; without the extra, ParentId keeps its
                // default value.
                this.ParentId = new Guid(parentId);
            }

            this.Project = new Model.Project();
            this.LvList = new List<ListView>();
            this.Activities = this.Presenter.GetPickerFieldValues<Model.Activity>();
            this.Locations = this.Presenter.GetPickerFieldValues<Model.ActivityLocation>();

            this.layout = FindViewById<LinearLayout>(Resource.Id.linearLayoutActivities);
            this.btnBackAddProject = FindViewById<Button>(Resource.Id.btnBackAddProjectOfferte);
            this.btnSaveAddProject = FindViewById<Button>(Resource.Id.btnSaveAddProject);
            this.BtnOrganisationAddProject = FindViewById<Button>(Resource.Id.btnAddOrganisationAddProject);
            this.BtnProjectTypeAddProject = FindViewById<Button>(Resource.Id.BtnProjectTypeAddProject);
            this.tvGeneralAddProject = FindViewById<TextView>(Resource.Id.tvGeneralAddProject);
            this.etOrderbedragAddProject = FindViewById<EditText>(Resource.Id.etOrderbedragAddProject);
            this.etOrderbonAddProject = FindViewById<EditText>(Resource.Id.etOrderbonAddProject);

            // No quotation is chosen for a project made while registering time.
            FindViewById(Resource.Id.btnCalculationAddProject).Visibility = ViewStates.Gone;
            // The type label and both order fields stay hidden until ShowSubView shows the ones
            // for the chosen type.
            this.tvGeneralAddProject.Visibility = ViewStates.Gone;
            this.etOrderbedragAddProject.Visibility = ViewStates.Gone;
            this.etOrderbonAddProject.Visibility = ViewStates.Gone;

            this.btnBackAddProject.Click += this.HandleBackClicked;
            this.btnSaveAddProject.Click += this.HandleSaveClicked;
            this.BtnOrganisationAddProject.Click += (sender, e) => this.ShowSelection(new OrganisationSelectionFragment());
            this.BtnProjectTypeAddProject.Click += (sender, e) => this.ShowSelection(new ProjectTypeSelectionFragment());
        }

        private void ShowSelection(Fragment fragment)
        {
            // Sets the base activity's ToFragment flag and asks for the options menu to be rebuilt
            // before the fragment opens.
            this.ToFragment = true;
            this.InvalidateOptionsMenu();

            FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
            transaction.SetCustomAnimations(global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
            transaction.Add(Resource.Id.addProjectContainer, fragment);
            // Putting the transaction on the back stack lets OnBackPressed close the fragment
            // instead of leaving the screen.
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void HandleBackClicked(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(TimeObjectSelectionActivity));
            intent.SetFlags(ActivityFlags.ClearTop);
            this.StartActivity(intent);
        }

        public override void OnBackPressed()
        {
            // Back first closes an open selection fragment, and only with none open does it go to
            // the object selection screen.
            if (this.FragmentManager.BackStackEntryCount > 0)
            {
                this.FragmentManager.PopBackStack();
            }
            else
            {
                this.HandleBackClicked(null, null);
            }
        }

        private void HandleSaveClicked(object sender, EventArgs e)
        {
            if (this.ValidateForm())
            {
                // The id must be set before GetSelectedActivities below, because that method
                // copies it into each ProjectActivity.
                this.Project.InternalId = Guid.NewGuid();
                this.Project.CustomerId = this.ParentId;

                if (this.activeViewNumber == 3)
                {
                    // Parse follows a TryParse in ValidateForm on the same text with the same
                    // default style and culture.
                    this.Project.OrderAmount = decimal.Parse(this.etOrderbedragAddProject.Text);
                }
                else if (this.activeViewNumber == 4)
                {
                    this.Project.PurchaseOrderNumber = this.etOrderbonAddProject.Text;
                }

                this.Project.Activities = this.GetSelectedActivities();

                this.Presenter.SaveInspectionEntity(this.Project);
            }
        }

        public void ShowSubView(string typename)
        {
            // Example: "Aanneemsom" lowers to "aanneemsom" at index 2, so activeViewNumber becomes
            // 3; an unknown name gives -1 + 1 = 0.
            this.activeViewNumber = Array.IndexOf(ProjectTypeNames, typename.ToLower()) + 1;

            this.tvGeneralAddProject.Text = typename;
            this.tvGeneralAddProject.Visibility = this.activeViewNumber == 2 ? ViewStates.Gone : ViewStates.Visible;
            this.etOrderbedragAddProject.Visibility = this.activeViewNumber == 3 ? ViewStates.Visible : ViewStates.Gone;
            this.etOrderbonAddProject.Visibility = this.activeViewNumber == 4 ? ViewStates.Visible : ViewStates.Gone;

            // Old lists and their adapters are dropped, so choosing another type starts with no
            // activities switched on.
            this.layout.RemoveAllViews();
            this.LvList.Clear();

            if (this.activeViewNumber >= 2)
            {
                for (int l = 0; l < this.Locations.Count; l++)
                {
                    TextView tvLocation = new TextView(this);
                    tvLocation.TextSize = 17;
                    tvLocation.SetPadding(10, 0, 0, 0);
                    tvLocation.Text = this.Locations[l].DisplayName;
                    this.layout.AddView(tvLocation);

                    ListView lv = new ListView(this);
                    // Height is (activities − 1) × 70 pixels; for example 5 activities give 280.
                    lv.LayoutParameters = new ViewGroup.LayoutParams(LinearLayout.LayoutParams.MatchParent, (this.Activities.Count - 1) * 70);
                    // Each location gets its own adapter, and so its own flags, over the same
                    // activity list.
                    lv.Adapter = new ActivityAtLocationAdapter(this, this.Activities);
                    this.layout.AddView(lv);
                    this.LvList.Add(lv);
                }
            }
        }

        /// <summary>
        /// List l was built for Locations[l], and row a in it stands for Activities[a]. Example:
        /// with 2 locations and 3 activities, where only the second row of the first list is on,
        /// the result is one ProjectActivity for Locations[0] and Activities[1].
        /// </summary>
        private List<Model.ProjectActivity> GetSelectedActivities()
        {
            List<Model.ProjectActivity> selectedActivities = new List<Model.ProjectActivity>();

            for (int l = 0; l < this.LvList.Count; l++)
            {
                ActivityAtLocationAdapter lvAdapter = this.LvList[l].Adapter as ActivityAtLocationAdapter;

                for (int a = 0; a < this.Activities.Count; a++)
                {
                    if (lvAdapter != null && lvAdapter.Active(a))
                    {
                        // ProjectId takes Project.InternalId as it is at this call, which is why
                        // HandleSaveClicked sets the id first.
                        selectedActivities.Add(new Model.ProjectActivity() { ActivityLocation = this.Locations[l], ActivityLocationId = this.Locations[l].InternalId, Activity = this.Activities[a], ActivityId = this.Activities[a].InternalId, ProjectId = this.Project.InternalId });
                    }
                }
            }

            return selectedActivities;
        }

        /// <summary>
        /// Collects every failing check into one message and shows it in a single error dialog, so
        /// the user sees all problems at once. The amount and activity checks run only when a
        /// project type is set.
        /// </summary>
        public bool ValidateForm()
        {
            bool valid = true;
            string error = string.Empty;
            decimal orderAmount;

            if (this.Project.Organisation == null)
            {
                valid = false;
                // Each later message is appended after a newline, so a missing organisation and
                // type yield two lines in one dialog.
                error = string.Format("{0} Kies een Organisatie", error);
            }

            if (this.Project.ProjectType == null)
            {
                valid = false;
                error = string.Format("{0} \nKies een Projectsoort", error);
            }
            else
            {
                if (this.activeViewNumber == 3 && !decimal.TryParse(this.etOrderbedragAddProject.Text, out orderAmount))
                {
                    valid = false;
                    error = string.Format("{0} \nVul een geldig bedrag in", error);
                }

                if (this.activeViewNumber >= 2 && this.GetSelectedActivities().Count == 0)
                {
                    valid = false;
                    error = string.Format("{0} \nSelecteer 1 of meerdere werkzaamheden", error);
                }
            }

            if (!valid)
            {
                this.ShowErrorDialog("Fout", error);
            }

            return valid;
        }

        public void NavigateToInspectionEntitiesList()
        {
            // Closes this screen, which returns to the screen below it.
            this.Finish();
        }
    }
}
