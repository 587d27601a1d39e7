/*
 * Builds a new project for a customer. The user picks an organisation and a project type, and
 * depending on that type a calculation, an order amount, a purchase order number and activities
 * per location. Picker fragments are pushed onto the back stack, and the public SetOrganisation
 * and ShowSubView update the form once a choice is made. ShowSubView switches the visible fields
 * and records the type in activeViewNumber, which then drives both ValidateForm and
 * HandleSaveClicked. Both read the per-location lists that ShowActivities builds in the same order
 * as Locations. ActivityTracker holds static values shared across activities.
 */
namespace Galritro.App.AndroidApplication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.OS;
    using global::Android.Runtime;
    using global::Android.Views;
    using global::Android.Widget;
    using Model = Galritro.App.Shared.Model;
    using Galritro.App.Shared.Presentation;
    using global::Android.Graphics;
    using global::Android.Print;

    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Landscape)]
    public class AddProjectActivity : AddInspectionEntityActivity<Galritro.App.Shared.Model.Customer, Galritro.App.Shared.Model.Project>, IAddProjectPresenter
    {
        private Button btnBackAddProject;
        private Button btnSaveAddProject;
        private TextView tvGeneralAddProject;
        private EditText etOrderbedragAddProject;
        private EditText etOrderbonAddProject;
        private ActivityAtLocationFragment activityAtLocationFragment;
        private LinearLayout layout;
        /// <summary>
        /// Holds only the adapter of the last location built; each ListView keeps its own adapter,
        /// and that adapter is what validation and save read.
        /// </summary>
        private ActivityAtLocationAdapter adapter;
        /// <summary>
        /// Visible params restore normal sizing. The invisible ones give zero height so a hidden
        /// field takes no room, which setting Invisible alone would not do.
        /// </summary>
        private LinearLayout.LayoutParams layoutParamsVisible;
        private LinearLayout.LayoutParams layoutParamsInvisible;
        /// <summary>
        /// Stays 0 until a type is chosen. ShowSubView sets it to 1 for offerte, 2 for regiewerk, 3
        /// for aanneemsom and 4 for opdrachtbon.
        /// </summary>
        private int activeViewNumber;
        private AddProjectPresenter presenter;

       protected override void OnCreate(Bundle bundle)
        {
            this.SetContentView(Resource.Layout.AddProject);

            base.OnCreate(bundle);

            // A fresh project per creation; choices made on the screen are written into it until
            // save.
            this.Project = new Model.Project();

            this.presenter = new AddProjectPresenter(this);

            this.LvList = new List<ListView>();

            this.layout = FindViewById<LinearLayout>(Resource.Id.linearLayoutActivities);
            this.layoutParamsVisible = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            this.layoutParamsInvisible = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0);

            // Loaded once. These two lists fix the order in which location lists and activity rows
            // are built and later read back by index.
            this.Activities = this.presenter.GetPickerFieldValues<Model.Activity>();
            this.Locations = this.presenter.GetPickerFieldValues<Model.ActivityLocation>();
           
            this.btnBackAddProject = FindViewById<Button>(Resource.Id.btnBackAddProjectOfferte);
            this.btnSaveAddProject = FindViewById<Button>(Resource.Id.btnSaveAddProject);
            this.BtnOrganisationAddProject = FindViewById<Button>(Resource.Id.btnAddOrganisationAddProject);
            this.BtnProjectTypeAddProject = FindViewById<Button>(Resource.Id.BtnProjectTypeAddProject);
            this.tvGeneralAddProject = FindViewById<TextView>(Resource.Id.tvGeneralAddProject);
            this.BtnCalculation = FindViewById<Button>(Resource.Id.btnCalculationAddProject);
            this.etOrderbedragAddProject = FindViewById<EditText>(Resource.Id.etOrderbedragAddProject);
            this.etOrderbonAddProject = FindViewById<EditText>(Resource.Id.etOrderbonAddProject);

            // All type-specific fields start hidden until a project type is chosen.
            this.tvGeneralAddProject.Visibility = ViewStates.Invisible;
            this.BtnCalculation.Visibility = ViewStates.Invisible;
            this.etOrderbedragAddProject.Visibility = ViewStates.Invisible;
            this.etOrderbonAddProject.Visibility = ViewStates.Invisible;

            this.btnBackAddProject.Click += this.HandleBackClicked;
            this.BtnOrganisationAddProject.Click += this.HandleOrganisationClicked;
            this.BtnProjectTypeAddProject.Click += this.HandleProjectTypeClicked;
            this.btnSaveAddProject.Click += this.HandleSaveClicked;
            this.BtnCalculation.Click += this.HandleCalculationClicked;
           
            this.presenter.Init();
            this.ShowProjectTypesByDomain();
        }

        public Model.Project Project { get; set; }

        public Button BtnOrganisationAddProject { get; set; }

        public Button BtnProjectTypeAddProject { get; set; }

        public Button BtnCalculation { get; set; }

        public List<Model.Activity> Activities { get; set; }

        public List<Model.ActivityLocation> Locations { get; set; }

        public List<ListView> LvList { get; set; }

        private void HandleOrganisationClicked(object sender, EventArgs e)
        {
            // Add rather than replace lays the picker over the form. AddToBackStack lets
            // OnBackPressed remove it again.
            FragmentTransaction transaction = this.FragmentManager.BeginTransaction();

            OrganisationSelectionFragment organisation = new OrganisationSelectionFragment();

            transaction.SetCustomAnimations(global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
            transaction.Add(Resource.Id.addProjectContainer, organisation);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void HandleProjectTypeClicked(object sender, EventArgs e)
        {
            FragmentTransaction transaction = this.FragmentManager.BeginTransaction();

            ProjectTypeSelectionFragment projecttype = new ProjectTypeSelectionFragment();

            transaction.SetCustomAnimations(global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
            transaction.Add(Resource.Id.addProjectContainer, projecttype);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void HandleBackClicked(object sender, EventArgs e)
        {
            // ClearTop finishes the activities above an ObjectSelectionActivity that is already in
            // the task, this one included, instead of stacking a new copy.
            Intent intent = new Intent(this, typeof(ObjectSelectionActivity));
            intent.SetFlags(ActivityFlags.ClearTop);
            this.StartActivity(intent);
        }

        public override void OnBackPressed()
        {
            // An open picker fragment is closed first; the form is left only when the back stack
            // is empty.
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
                // The id is set before the activities are built because each ProjectActivity
                // copies it as ProjectId.
                this.Project.InternalId = Guid.NewGuid();
                this.Project.CustomerId = this.ParentId;

                try
                {
                    // Only the field of the active type is read; the other types leave the amount
                    // and the order number untouched.
                    if (this.activeViewNumber == 3)
                    {
                        this.Project.OrderAmount = decimal.Parse(this.etOrderbedragAddProject.Text);
                    }
                    else if (this.activeViewNumber == 4)
                    {
                        this.Project.PurchaseOrderNumber = this.etOrderbonAddProject.Text;
                    }
                }
                catch (Exception)
                {
                    // Validation lets a whitespace-only amount through, so decimal.Parse can still
                    // throw here; the amount then falls back to 0.
                    this.Project.OrderAmount = 0;
                }

                List<Model.ProjectActivity> selectedActivities = new List<Model.ProjectActivity>();

                // Types 2 to 4 have run ShowActivities, so LvList holds one ListView per location,
                // in Locations order.
                if (this.activeViewNumber == 2 || this.activeViewNumber == 3 || this.activeViewNumber == 4)
                {
                    for (int l = 0; l < this.Locations.Count; l++)
                    {
                        ListView lv = this.LvList[l];

                        ActivityAtLocationAdapter lvAdapter = lv.Adapter as ActivityAtLocationAdapter;

                        for (int a = 0; a < this.Activities.Count; a++)
                        {
                            // Example: with locations A and B and activities X, Y and Z, ticking Y
                            // under B yields one ProjectActivity pairing Locations[1] with
                            // Activities[1].
                            if (lvAdapter != null && lvAdapter.Active(a))
                            {
                                selectedActivities.Add(new Model.ProjectActivity() { ActivityLocation = this.Locations[l], ActivityLocationId = this.Locations[l].InternalId, Activity = this.Activities[a], ActivityId = this.Activities[a].InternalId, ProjectId = this.Project.InternalId });
                            }
                        }
                    }
                }

                // Offerte projects and projects with no type chosen get an empty list here.
                this.Project.Activities = selectedActivities;

                this.presenter.SaveInspectionEntity(this.Project);
            }
        }

        private void HandleCalculationClicked(object sender, EventArgs e)
        {
            FragmentTransaction transaction = this.FragmentManager.BeginTransaction();

            CalculationSelectionFragment calculation = new CalculationSelectionFragment();

            transaction.SetCustomAnimations(global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
            transaction.Add(Resource.Id.addProjectContainer, calculation);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        public void SetOrganisation()
        {
            // Takes the first organisation the presenter returns; First throws
            // InvalidOperationException if there is none.
            Model.Organisation organisation = this.presenter.GetPickerFieldValues<Model.Organisation>().First();
            this.Project.Organisation = organisation;
            this.Project.OrganisationId = organisation.InternalId;
            this.BtnOrganisationAddProject.Text = string.Format("Organisatie - {0}", organisation.Name);
        }

        public void ShowSubView(string typename)
        {
            // The comparison ignores case through ToLower. An unknown name only logs, leaving the
            // current view and activeViewNumber unchanged.
            if (typename.ToLower().Equals("offerte"))
            {
                this.ShowOfferteView();
                this.activeViewNumber = 1;
            }
            else if (typename.ToLower().Equals("regiewerk"))
            {
                this.ShowRegiewerkView();
                this.activeViewNumber = 2;
            }
            else if (typename.ToLower().Equals("aanneemsom"))
            {
                this.ShowAanneemSomView();
                this.activeViewNumber = 3;
            }
            else if (typename.ToLower().Equals("opdrachtbon"))
            {
                this.ShowOpdrachtbonView();
                this.activeViewNumber = 4;
            }
            else
            {
                Console.WriteLine("ooops");
            }
        }

        private void ShowProjectTypesByDomain()
        {
            // Paintsys users get no project-type button. activeViewNumber stays 0 unless
            // ShowSubView is called, and ValidateForm skips the type requirement for them.
            if (AppConfiguration.Instance.IsPaintsysUser())
            {
                this.BtnProjectTypeAddProject.Visibility = ViewStates.Invisible;

                // ofertelayout 
                this.tvGeneralAddProject.Visibility = ViewStates.Invisible;
                this.tvGeneralAddProject.LayoutParameters = this.layoutParamsInvisible;

                this.BtnCalculation.Visibility = ViewStates.Invisible;
                this.BtnCalculation.LayoutParameters = this.layoutParamsInvisible;

                this.etOrderbedragAddProject.Visibility = ViewStates.Invisible;
                this.etOrderbedragAddProject.LayoutParameters = this.layoutParamsInvisible;

                // opdrachtbonlayout
                this.etOrderbonAddProject.Visibility = ViewStates.Invisible;
            }
        }

        private void ShowOfferteView()
        {
            // Offerte shows the heading and the calculation button, while the order amount and
            // purchase order fields stay hidden.
            this.tvGeneralAddProject.Visibility = ViewStates.Visible;
            this.tvGeneralAddProject.LayoutParameters = this.layoutParamsVisible;

            this.BtnCalculation.Visibility = ViewStates.Visible;
            this.BtnCalculation.LayoutParameters = this.layoutParamsVisible;

            this.etOrderbedragAddProject.Visibility = ViewStates.Invisible;
            this.etOrderbedragAddProject.LayoutParameters = this.layoutParamsInvisible;

            this.etOrderbonAddProject.Visibility = ViewStates.Invisible;

            this.tvGeneralAddProject.Text = "Offerte";

            // Clears the location lists from the screen, since offerte projects carry no
            // activities.
            this.RemoveActivities();
        }

        private void ShowRegiewerkView()
        {
            // ofertelayout 
            this.tvGeneralAddProject.Visibility = ViewStates.Invisible;
            this.tvGeneralAddProject.LayoutParameters = this.layoutParamsInvisible;

            this.BtnCalculation.Visibility = ViewStates.Invisible;
            this.BtnCalculation.LayoutParameters = this.layoutParamsInvisible;

            this.etOrderbedragAddProject.Visibility = ViewStates.Invisible;
            this.etOrderbedragAddProject.LayoutParameters = this.layoutParamsInvisible;

            // opdrachtbonlayout
            this.etOrderbonAddProject.Visibility = ViewStates.Invisible;
            this.etOrderbonAddProject.LayoutParameters = this.layoutParamsInvisible;

            this.tvGeneralAddProject.Text = "Regiewerk";

            this.ShowActivities();
        }

        private void ShowAanneemSomView()
        {
            // Aanneemsom shows the heading, the order amount field and the activity lists; the
            // amount is parsed at save.
            this.tvGeneralAddProject.Visibility = ViewStates.Visible;
            this.tvGeneralAddProject.LayoutParameters = this.layoutParamsVisible;

            this.BtnCalculation.Visibility = ViewStates.Invisible;
            this.BtnCalculation.LayoutParameters = this.layoutParamsInvisible;

            this.etOrderbedragAddProject.Visibility = ViewStates.Visible;
            this.etOrderbedragAddProject.LayoutParameters = this.layoutParamsVisible;

            this.etOrderbonAddProject.Visibility = ViewStates.Invisible;
            this.etOrderbonAddProject.LayoutParameters = this.layoutParamsInvisible;

            this.tvGeneralAddProject.Text = "Aanneemsom";

            this.ShowActivities();
        }

        private void ShowOpdrachtbonView()
        {
            // Opdrachtbon shows the heading, the purchase order number field and the activity
            // lists.
            this.tvGeneralAddProject.Visibility = ViewStates.Visible;
            this.tvGeneralAddProject.LayoutParameters = this.layoutParamsVisible;

            // ofertelayout 
            this.BtnCalculation.Visibility = ViewStates.Invisible;
            this.BtnCalculation.LayoutParameters = this.layoutParamsInvisible;

            this.etOrderbedragAddProject.Visibility = ViewStates.Invisible;
            this.etOrderbedragAddProject.LayoutParameters = this.layoutParamsInvisible;

            // opdrachtbonlayout
            this.etOrderbonAddProject.Visibility = ViewStates.Visible;
            this.etOrderbonAddProject.LayoutParameters = this.layoutParamsVisible;

            this.tvGeneralAddProject.Text = "Opdrachtbon";

            this.ShowActivities();
        }

        private void RemoveActivities()
        {
            this.layout.RemoveAllViews();
        }

        private void ShowActivities()
        {
            // Rebuilt from scratch on every type switch, so earlier ticks are dropped and LvList
            // again matches Locations one to one.
            this.layout.RemoveAllViews();
            this.LvList.Clear();

            for (int l = 0; l < this.Locations.Count; l++)
            {
                TextView tvLocation = new TextView(this);
                tvLocation.TextSize = 17;
                tvLocation.SetPadding(10, 0, 0, 0);
                tvLocation.Text = this.Locations[l].DisplayName;
                this.layout.AddView(tvLocation);

                ListView lv = new ListView(this);
                // Each location gets its own adapter over the same Activities list, so ticks are
                // kept separately per location.
                this.adapter = new ActivityAtLocationAdapter(this, this.Activities);
                var listViewLayoutParams = new ViewGroup.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                // The height is 70 pixels per activity minus one row; for example, 5 activities
                // give (5 - 1) * 70 = 280.
                listViewLayoutParams.Height = (this.Activities.Count - 1) * 70;
                lv.LayoutParameters = listViewLayoutParams;
                lv.Adapter = this.adapter;
                this.layout.AddView(lv);
                this.LvList.Add(lv);
            }
        }

        public override bool ValidateForm()
        {
            bool Valid = true;
            string Error = string.Empty;

            // Messages accumulate into one dialog text, and each later message starts with a space
            // and a newline.
            if (this.Project.Organisation == null)
            {
                Valid = false;
                Error = string.Format("{0} Kies een Organisatie", Error);
            }

            // The type-specific checks run only in the else branch, so a missing type stops them.
            // Paintsys users always reach that branch.
            if (this.Project.ProjectType == null && !AppConfiguration.Instance.IsPaintsysUser())
            {
                Valid = false;
                Error = string.Format("{0} \nKies een Projectsoort", Error);
            }
            else
            {
                // For offerte a calculation must already be set on Project.
                if (this.activeViewNumber == 1 && this.Project.Calculation == null)
                {
                    Valid = false;
                    Error = string.Format("{0} \nKies een Offerte", Error);
                }

                if (this.activeViewNumber == 3)
                {
                    decimal tempOrderAmount = 0;
                    // Empty text fails. Text that is only whitespace passes both tests, and text
                    // that does not parse as a decimal in the current culture fails.
                    if (string.IsNullOrEmpty(etOrderbedragAddProject.Text))
                    {
                        Valid = false;
                        Error = string.Format("{0} \nVul een geldig bedrag in", Error);
                    }
                    else if (!string.IsNullOrWhiteSpace(etOrderbedragAddProject.Text) && !decimal.TryParse(etOrderbedragAddProject.Text, out tempOrderAmount))
                    {
                        Valid = false;
                        Error = string.Format("{0} \nVul een geldig bedrag in", Error);
                    }
                }

                // At least one activity must be ticked across all locations together, not one per
                // location.
                if (this.activeViewNumber == 2 || this.activeViewNumber == 3 || this.activeViewNumber == 4)
                {
                    int selectedActivityCount = 0;

                    for (int l = 0; l < this.Locations.Count; l++)
                    {
                        ListView lv = this.LvList[l];

                        ActivityAtLocationAdapter lvAdapter = lv.Adapter as ActivityAtLocationAdapter;

                        for (int a = 0; a < this.Activities.Count; a++)
                        {
                            if (lvAdapter != null && lvAdapter.Active(a))
                            {
                                selectedActivityCount++;
                            }
                        }
                    }

                    if (selectedActivityCount == 0)
                    {
                        Valid = false;
                        Error = string.Format("{0} \nSelecteer 1 of meerdere werkzaamheden", Error);
                    }
                }
            }

            if (!Valid)
            {
                this.ShowErrorDialog("Fout", Error);
            }

            return Valid;
        }

        /// <summary>
        /// Uses the same location-by-activity pairing as the save handler and writes the result
        /// straight into Project.Activities. It relies on LvList having one entry per location.
        /// </summary>
        private void AddActiveProjectActivities()
        {
            List<Model.ProjectActivity> selectedActivities = new List<Model.ProjectActivity>();

            for (int l = 0; l < this.Locations.Count; l++)
            {
                ListView lv = this.LvList[l];

                ActivityAtLocationAdapter lvAdapter = lv.Adapter as ActivityAtLocationAdapter;

                for (int a = 0; a < this.Activities.Count; a++)
                {
                    if (lvAdapter != null && lvAdapter.Active(a))
                    {
                        selectedActivities.Add(new Model.ProjectActivity() { ActivityLocation = this.Locations[l], ActivityLocationId = this.Locations[l].InternalId, Activity = this.Activities[a], ActivityId = this.Activities[a].InternalId, ProjectId = this.Project.InternalId });
                    }
                }
            }

            this.Project.Activities = selectedActivities;
        }
    }

    /// <summary>
    /// These static properties keep their values for the life of the process and are visible to
    /// every activity; nothing in this class resets them.
    /// </summary>
    public static class ActivityTracker
    {
        public static Galritro.App.Shared.Model.Inspection Inspection { get; set; }

        public static Galritro.App.Shared.Presentation.MenuPresenter<Bitmap, string> MenuPresenter { get; set; }

        public static bool InspectionCompleted { get; set; }

        public static Galritro.App.Shared.Model.OrderEntry OrderEntry { get; set; }
    }
}
