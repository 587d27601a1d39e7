/*
 * Declares an empty fragment that adds nothing to Fragment.
 */
using Android.App;

namespace Galritro.App.AndroidApplication
{
	public class ActivityAtLocationFragment : Fragment
	{
	}
}
