namespace Galritro.App.AndroidApplication
{
    using System;
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.OS;
    using global::Android.Widget;
    using Galritro.App.Shared.Model;
    using Galritro.App.Shared.Presentation;

    /// <summary>
    /// Adds a customer while registering time; the caller may pass the parent (customer type) id as "guid".
    /// </summary>
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Landscape)]
    public class AddCustomerForTimeRegistrationActivity : BaseFragmentActivity, IAddTimeRegistrationEntityPresenter<Customer>
    {
        private Button btnBackAddCustomer;
        private Button btnSaveAddCustomer;
        private EditText etNameAddCustomer;
        private EditText etStreetAddCustomer;
        private EditText etStreetNumberAddCustomer;
        private EditText etZipAddCustomer;
        private EditText etCityAddCustomer;

        public AddTimeRegistrationEntityPresenter<Customer> Presenter { get; private set; }

        public Guid ParentId { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.AddCustomer);

            this.Presenter = new AddTimeRegistrationEntityPresenter<Customer>(this);

            string parentId = this.Intent.GetStringExtra("guid");
            if (parentId != null)
            {
                this.ParentId = new Guid(parentId);
            }

            this.btnBackAddCustomer = FindViewById<Button>(Resource.Id.btnBackAddCustomer);
            this.btnSaveAddCustomer = FindViewById<Button>(Resource.Id.btnSaveAddCustomer);
            this.etNameAddCustomer = FindViewById<EditText>(Resource.Id.etNameAddCustomer);
            this.etStreetAddCustomer = FindViewById<EditText>(Resource.Id.etStreetAddCustomer);
            this.etStreetNumberAddCustomer = FindViewById<EditText>(Resource.Id.etStreetNumberAddCustomer);
            this.etZipAddCustomer = FindViewById<EditText>(Resource.Id.etZipAddCustomer);
            this.etCityAddCustomer = FindViewById<EditText>(Resource.Id.etCityAddCustomer);

            this.btnSaveAddCustomer.Click += this.HandleSaveClicked;
            this.btnBackAddCustomer.Click += this.HandleBackClicked;
        }

        private void HandleSaveClicked(object sender, EventArgs e)
        {
            if (this.ValidateForm())
            {
                Customer customer = new Customer();
                customer.Name = this.etNameAddCustomer.Text;
                customer.Street = this.etStreetAddCustomer.Text;
                customer.HouseNumber = this.etStreetNumberAddCustomer.Text;
                customer.InternalId = Guid.NewGuid();
                customer.City = this.etCityAddCustomer.Text;
                customer.CustomerTypeId = this.ParentId;
                customer.Zipcode = this.etZipAddCustomer.Text;

                this.Presenter.SaveInspectionEntity(customer);
            }
        }

        private void HandleBackClicked(object sender, EventArgs e)
        {
            this.OnBackPressed();
        }

        public bool ValidateForm()
        {
            if (string.IsNullOrEmpty(this.etNameAddCustomer.Text))
            {
                this.ShowErrorDialog("Fout", "Vul een naam in");
                return false;
            }

            return true;
        }

        public void NavigateToInspectionEntitiesList()
        {
            this.Finish();
        }
    }
}
