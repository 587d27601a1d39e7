namespace Galritro.App.Shared.Model
{
	/// <summary>
	/// The buttons of the main menu; names for the same button are aliases.
	/// </summary>
	public enum ActiveMenuButton
	{
		TakePicture,
		SelectPicture,
		Synchronization,
		SynchronizationWithBadge,
		OrderItems,
		TimeRegistration,
		ProductInformation,
		/// <summary>
		/// Aliases take the value of the member they name, so they compare equal to it and cannot
		/// be told apart.
		/// </summary>
		TakePhoto = TakePicture,
		Synchronize = Synchronization,
		BetweenSynchronize = SynchronizationWithBadge,
		Order = OrderItems
	}
}
