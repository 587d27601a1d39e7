namespace Galritro.App.Shared.Model
{
	/// <summary>
	/// An inspection entity that is known by its name.
	/// </summary>
	public abstract class ListItemInspectionEntity : InspectionEntity
	{
		public string Name { get; set; }

		public override string DisplayName
		{
			get
			{
				return this.Name;
			}
		}

		public override bool Validate()
		{
			// A blank or whitespace-only Name fails, and the base rule must hold as well.
			return base.Validate() && !string.IsNullOrWhiteSpace(this.Name);
		}
	}
}
