/*
 * Lets the user enter or edit the name of a cause that belongs to a defect. OnCreate binds the
 * views, then reads the intent extras to decide the cause's id, its parent defect id, its external
 * id and a prefilled name. The save button validates the name and hands a newly built Cause
 * carrying those ids to the presenter.
 */
namespace Galritro.App.AndroidApplication
{
    using System;
    using System.Text;

    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.OS;
    using global::Android.Runtime;
    using global::Android.Views;
    using global::Android.Widget;

    using Galritro.App.Shared.Model;
    using Galritro.App.Shared.Presentation;

    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Landscape)]
    public class AddCauseActivity : AddInspectionEntityActivity<Defect, Cause>
    {
        private Button btnBackAddCause;
        private Button btnSaveAddCause;
        private TextView tvHeaderAddCause;
        private EditText etNameAddCause;
        /// <summary>
        /// Raw id taken from the intent; when it is non-null an existing cause is being edited, and
        /// that also decides whether the passed name is shown.
        /// </summary>
        private string currentIdString;
        private string causeName;
        private string parentIdString;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.AddCause);

            this.btnBackAddCause = FindViewById<Button>(Resource.Id.btnBackAddCause);
            this.btnSaveAddCause = FindViewById<Button>(Resource.Id.btnSaveAddCause);
            this.tvHeaderAddCause = FindViewById<TextView>(Resource.Id.tvHeaderAddCause);
            this.etNameAddCause = FindViewById<EditText>(Resource.Id.etNameAddCause);

            this.tvHeaderAddCause.Text = this.ParentName;

            this.btnBackAddCause.Click += this.HandleBackClicked;
            this.btnSaveAddCause.Click += this.HandleSaveClicked;

            Bundle bundleExtras = this.Intent.Extras;

            // If the intent carries no extras, none of the ids below are set here and they keep
            // whatever the base class holds.
            if (bundleExtras != null)
            {
                // With this extra the cause keeps its existing id; without it a fresh Guid is
                // made. new Guid throws FormatException if the extra is not a valid Guid string.
                this.currentIdString = bundleExtras.GetString("internalCauseId");

                if (this.currentIdString != null)
                {
                    this.CurrentId = new Guid(this.currentIdString);
                }
                else
                {
                    this.CurrentId = Guid.NewGuid();
                }

                this.parentIdString = bundleExtras.GetString("parentguid");

                if (this.parentIdString != null)
                {
                    this.ParentId = new Guid(this.parentIdString);
                }

                this.ExternalId = bundleExtras.GetString("externalid");

                this.causeName = bundleExtras.GetString("causename");
            }

            if (this.currentIdString != null)
            {
                this.etNameAddCause.Text = this.causeName;
            }

            if (this.ParentName != null)
            {
                this.tvHeaderAddCause.Text = this.ParentName;
            }

            // Runs last, so the name of a loaded entity overrides the name passed in the extras.
            if (this.CurrentInspectionEntity != null)
            {
                this.etNameAddCause.Text = this.CurrentInspectionEntity.Name;
            }
        }
        
        public override bool ValidateForm()
        {
            bool valid = true;

            string errorMessage = string.Empty;

            // Only a null or empty name fails; text made only of whitespace passes.
            if (string.IsNullOrEmpty(this.etNameAddCause.Text))
            {
                valid = false;
                errorMessage = string.Format("Vul een oorzaak in", errorMessage);
            }

            if (!valid)
            {
                this.ShowErrorDialog("Fout", errorMessage);
            }

            return valid;
        }

        private void HandleSaveClicked(object sender, EventArgs e)
        {
            Cause cause = this.CurrentInspectionEntity;

            // A new Cause object is always built; reusing CurrentId means an edit is saved under
            // the same id as the cause it came from.
            if (this.ValidateForm())
            {
                cause = new Cause();

                cause.DefectId = this.ParentId;
                cause.Name = this.etNameAddCause.Text;
                cause.InternalId = this.CurrentId;
                cause.ExternalId = this.ExternalId;

                this.Presenter.SaveInspectionEntity(cause);
            }
        }

        private void HandleBackClicked(object sender, EventArgs e)
        {
            this.OnBackPressed();
        }
    }
}
