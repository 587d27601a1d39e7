/*
 * Builds the body of an order-creation call from an Order. FromOrder flattens the order's header
 * fields into strings and copies each entry's item details into a nested element array. Missing
 * optional parts become empty strings rather than null, so every header field is set on the
 * returned request.
 */
using System.Linq;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.DataAccess.ServiceAccess
{
    /// <summary>
    /// Represents a request to create an order via the service API.
    /// </summary>
    public class CreateOrderRequest
    {
        /// <summary>
        /// Default constructor for a <see cref="CreateOrderRequest"/>.
        /// </summary>
        public CreateOrderRequest()
        {
        }

        public string Delivery { get; set; }

        public string Timestamp { get; set; }

        public string Note { get; set; }

        public string LicensePlate { get; set; }
        public string RegistrationId { get; set; }

        public OrderEntryRequestElement[] OrderEntries { get; set; }

        public static CreateOrderRequest FromOrder(Order order)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("order", order);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("order.OrderEntries", order.OrderEntries);

            CreateOrderRequest request = new CreateOrderRequest();
            // The two parts are joined with one space. A null part becomes empty, so a location
            // with no receiver gives the location followed by a trailing space.
            request.Delivery = order.DeliveryLocation + " " + order.Receiver;
            // The invariant culture keeps the digits and separators the same whatever the device
            // locale. The pattern gives a 24-hour time to whole seconds, with no fraction or
            // offset.
            request.Timestamp = order.TimestampLastChanged.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            request.Note = string.Empty;
            // An order without a plate or registration sends an empty string, not null.
            request.LicensePlate = order.LicensePlate != null ? order.LicensePlate.Name : string.Empty;
            request.RegistrationId = order.Registration != null ? order.Registration.ExternalId : string.Empty;

            if (order.OrderEntries != null)
            {
                // The array has one slot per entry, and slot i takes the entry at position i, so
                // the request keeps the order's enumeration order.
                request.OrderEntries = new OrderEntryRequestElement[order.OrderEntries.Count()];

                for (int i = 0; i < order.OrderEntries.Count(); i++)
                {
                    OrderEntry orderEntry = order.OrderEntries.ElementAt(i);

                    // Every entry must carry an Item, because a null Item throws here. Item fields
                    // are copied as they are, while the amount and specification come from the
                    // entry itself.
                    request.OrderEntries[i] = new OrderEntryRequestElement()
                    {
                        ItemId = orderEntry.Item.ItemId,
                        ItemName = orderEntry.Item.Name,
                        SupplierId = orderEntry.Item.SupplierId,
                        Manufacturer = orderEntry.Item.Manufacturer,
                        SurfaceTypeId = orderEntry.Item.SurfaceTypeId,
                        Location = orderEntry.Item.Location,
                        BaseUnitId = orderEntry.Item.BaseUnitId,
                        Volume = orderEntry.Item.Volume,
                        Paint = orderEntry.Item.Paint,
                        Amount = orderEntry.ItemAmount,
                        Specification = orderEntry.Specification
                    };
                }
            }

            return request;
        }

        public class OrderEntryRequestElement
        {
            /// <summary>
            /// Default constructor for a <see cref="OrderEntryRequestElement"/>.
            /// </summary>
            public OrderEntryRequestElement()
            {
            }

            public string ItemId { get; set; }
            public string ItemName { get; set; }
            public string SupplierId { get; set; }
            public string Manufacturer { get; set; }
            public string SurfaceTypeId { get; set; }
            public string Location { get; set; }
            public string BaseUnitId { get; set; }
            public string Volume { get; set; }
            public string Paint { get; set; }
            public string Amount { get; set; }
            public string Specification { get; set; }
        }
    }
}
