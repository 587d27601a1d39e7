namespace Galritro.App.AndroidApplication
{
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.OS;
    using Galritro.App.Shared.Model;
    using Galritro.App.Shared.Presentation;

    /// <summary>
    /// Adds a customer while registering time: the form of AddCustomerActivity, saved by the time registration presenter;
    /// the caller may pass the parent (customer type) id as "guid".
    /// </summary>
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Landscape)]
    public class AddCustomerForTimeRegistrationActivity : AddCustomerActivity, IAddTimeRegistrationEntityPresenter<Customer>
    {
        private AddTimeRegistrationEntityPresenter<Customer> timeRegistrationPresenter;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Created after base.OnCreate, so both presenters exist. The SaveCustomer override
            // routes saves through this one.
            this.timeRegistrationPresenter = new AddTimeRegistrationEntityPresenter<Customer>(this);
        }

        protected override void SaveCustomer(Customer customer)
        {
            this.timeRegistrationPresenter.SaveInspectionEntity(customer);
        }
    }
}
