namespace Galritro.App.Shared.Utility
{
	/// <summary>
	/// The current network connection; names for the same state are aliases.
	/// </summary>
	public enum NetworkStatus
	{
		None,
		Local,
		Remote,
		/// <summary>
		/// Aliases share a value, so a switch can use only one name for each.
		/// </summary>
		NotReachable = None,
		NoNetwork = None,
		Cellular = Remote,
		ReachableViaCellularData = Remote
	}
}
