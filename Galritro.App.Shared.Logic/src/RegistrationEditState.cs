using Galritro.App.Shared.Model;
namespace Galritro.App.Shared.Logic
{
	/// <summary>
	/// States of the registration edit flow. Unstarted is first, so it is the default value.
	/// Members are numbered by position, so inserting one shifts every number after it.
	/// </summary>
	public enum RegistrationEditState
	{
		/// <summary>
		/// The begin state, Unstartes is the default state.
		/// </summary>
		Unstarted,
		/// <summary>
		/// Projectregistration, not Finishing calamity
		/// </summary>
		Project,
		/// <summary>
		/// Project registration on the last day due to finishing calamity
		/// </summary>
		ProjectFinishingDay,
		/// <summary>
		/// Calamity registration on the last day due to finishing calamity.
		/// </summary>
		ProjectFinishingCalamity,
		/// <summary>
		/// Illness registration
		/// </summary>
		Illness,
		/// <summary>
		/// Time off (Vacation Leave) registration
		/// </summary>
		TimeOff,
		/// <summary>
		/// Other, special leave registration
		/// </summary>
		Special,
		/// <summary>
		/// Done, the last state
		/// </summary>
		Done,
		/// <summary>
		/// Illness registration (type "2")
		/// </summary>
		Pause,
		/// <summary>
		/// Time off registration (type "13")
		/// </summary>
		PauseSor,
		/// <summary>
		/// Other, special leave registration
		/// </summary>
		Other,
		/// <summary>
		/// Confirming a calamity registration
		/// </summary>
		OtherConfirm,
		/// <summary>
		/// Confirming the day with a project registration
		/// </summary>
		ProjectConfirm,
		/// <summary>
		/// Editing finished, the registration is being saved
		/// </summary>
		ProjectFinish
	}
}
