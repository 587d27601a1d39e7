/*
 * Surface entity whose parent is an Element, which the base class reaches through Parent,
 * ParentIdentifier and ParentType.
 */
using System;
using Galritro.App.Shared.Utility;
using Galritro.App.Shared.Network;
using SQLite;
using System.Net.Http;

namespace Galritro.App.Shared.Model
{
    public class Surface : ListItemInspectionEntity
    {
        public Surface() { }

        [Ignore]
        public Element Element { get; set; }

        [ForeignKey(typeof(Element))]
        public Guid ElementId { get; set; }

        public override InspectionEntity Parent
        {
            get
            {
                return this.Element;
            }
		}

		public override Guid ParentIdentifier
		{
			get
			{
				return this.ElementId;
			}
		}

		public override Type ParentType
		{
			get
			{
				return typeof(Element);
			}
		}

		/// <summary>
		/// Sets Element only when the given element's InternalId equals ElementId. A null or
		/// non-matching element leaves Element unchanged, and the same instance is returned either
		/// way.
		/// </summary>
		public Surface Fill(Element element)
        {
            if (element != null && element.InternalId == this.ElementId) {
                this.Element = element;
			}

			return this;
        }

		/// <summary>
		/// Adds one rule to the base checks: ElementId must not be Guid.Empty.
		/// </summary>
		public override bool Validate()
		{
			bool valid = base.Validate();

			valid &= this.ElementId != Guid.Empty;

			return valid;
		}
    }
}
