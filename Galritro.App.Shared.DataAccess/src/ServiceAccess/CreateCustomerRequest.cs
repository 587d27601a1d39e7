/*
 * Request body for creating a customer: the customer's name, address fields and customer type id,
 * built from a Customer.
 */
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.DataAccess.ServiceAccess {
	public class CreateCustomerRequest {
		public CreateCustomerRequest () {
		}

		public string CustomerTypeId { get; set; }
		public string Name { get; set; }
		public string Street { get; set; }
		public string HouseNumber { get; set; }
		public string Zipcode { get; set; }
		public string City { get; set; }

		/// <summary>
		/// A customer without a type is sent with type id "0" instead of null; the other fields are
		/// copied unchanged, nulls included.
		/// </summary>
		public static CreateCustomerRequest FromCustomer (Customer customer) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("customer", customer);

			var createCustomerRequest =  new CreateCustomerRequest () {
				City = customer.City,
				CustomerTypeId = customer.CustomerType != null ? customer.CustomerType.ExternalId : "0",
				HouseNumber = customer.HouseNumber,
				Name = customer.Name,
				Street = customer.Street,
				Zipcode = customer.Zipcode,
			};

			return createCustomerRequest;
		}
	}
}
