/*
 * Carries the result of an item synchronization call and checks that it is complete before use.
 * Validate only inspects successful responses. Each refresh flag that is set requires its payload,
 * and that payload's own Validate then requires each of its collections, throwing ServiceException
 * at the first gap. Collections that are present but empty pass.
 */
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.DataAccess.ServiceAccess
{
    /// <summary>
    /// Represents a common synchronization response model from an external service.
    /// </summary>
    public class ItemRegistrationSynchronizeResponse
    {
        /// <summary>
        /// Constructor for a <see cref="ItemRegistrationSynchronizeResponse"/>.
        /// </summary>
        public ItemRegistrationSynchronizeResponse()
        {
        }

        /// <summary>
        /// Specifies whether or not the response is a success.
        /// </summary>
        /// <example>true</example>
        public bool Success { get; set; }

        /// <summary>
        /// The response error message, or if the action was successful, null.
        /// </summary>
        /// <example>null</example>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Specifies whether or not the core data shouldbe refreshed. 
        /// </summary>
        public bool RefreshCoreItemData { get; set; }

        /// <summary>
        /// Checked only when RefreshCoreItemData is true. Otherwise it may be null without failing
        /// validation.
        /// </summary>
        public CoreData CoreItemData { get; set; }

        public bool RefreshDynamicItemData { get; set; }

        /// <summary>
        /// Like CoreItemData, this is required and validated only when RefreshDynamicItemData is
        /// true.
        /// </summary>
        public DynamicData DynamicItemData { get; set; }

        /// <summary>
        /// Validates the synchronization response.
        /// </summary>
        public void Validate()
        {
            // A response with Success false passes without any checks, so its payloads may be
            // null.
            if (Success)
            {
                if (RefreshCoreItemData)
                {
                    if (CoreItemData == null)
                    {
                        throw new ServiceException("No CoreItemData supplied in the synchronization response.");
                    }

                    // Core data is checked before dynamic data, so when both are incomplete the
                    // core error is the one raised.
                    CoreItemData.Validate();
                }

                if (RefreshDynamicItemData)
                {
                    if (DynamicItemData == null)
                    {
                        throw new ServiceException("No DynamicItemData supplied in the synchronization response.");
                    }

                    DynamicItemData.Validate();
                }
            }
        }

        public class CoreData
        {
            public CoreData()
            {
            }

            public IEnumerable<SurfaceType> SurfaceTypes { get; set; }

            public IEnumerable<BaseUnit> BaseUnits { get; set; }

            public IEnumerable<Supplier> Suppliers { get; set; }

            public void Validate()
            {
                // Only null fails, and an empty collection is accepted. The checks run in the
                // order suppliers, surface types, base units, and the first null throws.
                if (this.Suppliers == null) throw new ServiceException("No Suppliers supplied in the synchronization response.");
                if (this.SurfaceTypes == null) throw new ServiceException("No SurfaceTypes supplied in the synchronization response.");
                if (this.BaseUnits == null) throw new ServiceException("No BaseUnits supplied in the synchronization response.");
            }
        }

        public class DynamicData
        {
            public DynamicData()
            {
            }

            public IEnumerable<Item> Items { get; set; }
            public IEnumerable<ItemSurfaceType> ItemSurfaceTypes { get; set; }

            /// <summary>
            /// Same rule as the core data: both collections must be present, though either may be
            /// empty.
            /// </summary>
            public void Validate()
            {
                if (this.Items == null) throw new ServiceException("No Items supplied in the synchronization response.");
                if (this.ItemSurfaceTypes == null) throw new ServiceException("No ItemSurfaceTypes supplied in the synchronization response.");
            }
        }
    }
}
