/*
 * Form for creating a customer under a customer type, with name, street, house number, zip and
 * city fields. The save handler checks that a name is present. It then builds a Customer with a
 * new id and the parent type's id, and passes it to SaveCustomer, which forwards it to the
 * presenter. OnDestroy drops the view references after the base teardown.
 */
namespace Galritro.App.AndroidApplication
{
    using System;
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.OS;
    using global::Android.Views;
    using global::Android.Widget;
    using Galritro.App.Shared.Model;

    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Landscape)]
    public class AddCustomerActivity : AddInspectionEntityActivity<CustomerType, Customer>
    {
        private Button btnBackAddCustomer;
        private Button btnSaveAddCustomer;
        private TextView tvHeaderAddCustomer;
        private EditText etNameAddCustomer;
        private EditText etStreetAddCustomer;
        private EditText etStreetNumberAddCustomer;
        private EditText etZipAddCustomer;
        private EditText etCityAddCustomer;
        private string parentId;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.AddCustomer);

            this.btnBackAddCustomer = FindViewById<Button>(Resource.Id.btnBackAddCustomer);
            this.btnSaveAddCustomer = FindViewById<Button>(Resource.Id.btnSaveAddCustomer);
            this.tvHeaderAddCustomer = FindViewById<TextView>(Resource.Id.tvHeaderAddCustomer);
            this.etNameAddCustomer = FindViewById<EditText>(Resource.Id.etNameAddCustomer);
            this.etStreetAddCustomer = FindViewById<EditText>(Resource.Id.etStreetAddCustomer);
            this.etStreetNumberAddCustomer = FindViewById<EditText>(Resource.Id.etStreetNumberAddCustomer);
            this.etZipAddCustomer = FindViewById<EditText>(Resource.Id.etZipAddCustomer);
            this.etCityAddCustomer = FindViewById<EditText>(Resource.Id.etCityAddCustomer);

            this.btnSaveAddCustomer.Click += this.HandleSaveClicked;
            this.btnBackAddCustomer.Click += this.HandleBackClicked;
        }

        protected override void OnDestroy()
        {
            // Base teardown runs first, and the view fields are cleared afterwards so this
            // activity no longer references the views once it is destroyed.
            base.OnDestroy();

            this.btnBackAddCustomer = null;
            this.btnSaveAddCustomer = null;
            this.tvHeaderAddCustomer = null;
            this.etNameAddCustomer = null;
            this.etStreetAddCustomer = null;
            this.etStreetNumberAddCustomer = null;
            this.etZipAddCustomer = null;
            this.etCityAddCustomer = null;
        }

        private void HandleSaveClicked(object sender, EventArgs e)
        {
            if (this.ValidateForm())
            {
                Customer customer = new Customer();
                customer.Name = this.etNameAddCustomer.Text;
                customer.Street = this.etStreetAddCustomer.Text;
                customer.HouseNumber = this.etStreetNumberAddCustomer.Text;
                // Each save gets a fresh id, so saving twice from the same screen builds two
                // customers with different ids.
                customer.InternalId = Guid.NewGuid();
                customer.City = this.etCityAddCustomer.Text;
                // ParentId comes from the base class and links the customer to the type the screen
                // was opened under.
                customer.CustomerTypeId = this.ParentId;
                customer.Zipcode = this.etZipAddCustomer.Text;

                this.SaveCustomer(customer);
            }
        }

        /// <summary>
        /// Virtual so a subclass can route the built customer somewhere other than the presenter's
        /// generic save.
        /// </summary>
        protected virtual void SaveCustomer(Customer customer)
        {
            this.Presenter.SaveInspectionEntity(customer);
        }

        private void HandleBackClicked(object sender, EventArgs e)
        {
            this.OnBackPressed();
        }

        public override bool ValidateForm()
        {
            bool valid = true;
            string error = string.Empty;

            // Name is the only required field; street, number, zip and city may be left empty.
            if (string.IsNullOrEmpty(this.etNameAddCustomer.Text))
            {
                valid = false;
                error = "Vul een naam in";
            }

            if (!valid)
            {
                this.ShowErrorDialog("Fout", error);
            }

            return valid;
        }
    }
}
