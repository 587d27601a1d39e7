/*
 * Checks the login screen, the menu and the logout item as seen by the service stub's users. Each
 * test drives the app through Device and asserts on the screen text that a call returns, which
 * begins with the name of the activity on show. The tests cover three things: the menu buttons
 * follow the user's permissions, each form mistake gets its own error dialog, and a stored login
 * survives a restart until the user logs out.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Galritro.Tests.Service;
using Xunit;

namespace Galritro.Tests.Start
{
	/// <summary>Logging in and out from the login screen and the menu, and starting the program again.</summary>
	public class LoginTests : AppTest
	{
		public LoginTests (ServiceFixture service)
			: base (service)
		{
		}

		/// <summary>
		/// Collects the quoted labels of the menu buttons in screen order. For example,
		/// 'MenuButton_TextView TextView "Synchroniseren"' yields "Synchroniseren". A label stops
		/// at its first quote because the group matches no quote characters.
		/// </summary>
		static string[] MenuButtons (string screen)
		{
			return Regex.Matches (screen, "MenuButton_TextView TextView \"([^\"]*)\"").Select (m => m.Groups[1].Value).ToArray ();
		}

		[Theory]
		[InlineData ("monteur", "Synchroniseren|Uren registreren")]
		[InlineData ("werkvoorbereider", "Foto maken|Foto kiezen|Synchroniseren")]
		[InlineData ("inspecteur", "Foto maken|Foto kiezen|Synchroniseren|Materiaal bestellen|Uren registreren|Productinformatie")]
		public void LoggingInOpensTheMenuWithTheButtonsOfTheUsersPermissions (string username, string buttons)
		{
			var screen = LogIn (username);

			Assert.StartsWith ("MenuActivity", screen);
			// Assert.Equal on the two arrays compares them item by item, so the buttons must
			// appear in this order as well as be present.
			Assert.Equal (buttons.Split ('|'), MenuButtons (screen));
		}

		[Theory]
		[InlineData ("", "monteur", "geheim", "Er is geen domein ingevuld.")]
		[InlineData (null, "", "geheim", "Er is geen gebruikersnaam ingevuld.")]
		[InlineData (null, "monteur", "", "Er is geen wachtwoord ingevuld.")]
		[InlineData (null, "monteur", "fout", "De gebruikersnaam of het wachtwoord is onjuist.")]
		public void AMistakeGivesItsMessageAndStaysOnTheLoginScreen (string domain, string username, string password, string message)
		{
			var screen = LogIn (username, password, domain);

			Assert.StartsWith ("LoginActivity", screen);
			// Every mistake uses the same "Fout" dialog title with a single OK button; only the
			// message differs.
			Assert.Contains ("dialog \"Fout\": \"" + message + "\" [OK]", screen);

			// After OK the dialog must be gone, the typed username must still be in its field and
			// no control may be left disabled, so the user can correct the form and try again.
			screen = Device.Dialog ("OK");
			Assert.DoesNotContain ("dialog", screen);
			Assert.Contains ("etUsername EditText \"" + username + "\"", screen);
			Assert.DoesNotContain ("disabled", screen);
		}

		[Fact]
		public void StartingAgainAfterALoginGoesStraightToTheMenu ()
		{
			LogIn ("monteur");
			// Closes the dialog that the successful login leaves on the screen.
			Device.Dialog ("OK");

			// Because the login was kept, starting again opens the menu directly, with the same
			// buttons as the first login and no dialog.
			var screen = Start ();

			Assert.StartsWith ("MenuActivity", screen);
			Assert.Equal (new[] { "Synchroniseren", "Uren registreren" }, MenuButtons (screen));
			Assert.DoesNotContain ("dialog", screen);
		}

		[Fact]
		public void LoggingOutReturnsToTheLoginScreenWithTheUserAndDomainButNoPassword ()
		{
			LogIn ("werkvoorbereider");
			Device.Dialog ("OK");

			var screen = Device.Menu ("ab_logout");

			Assert.StartsWith ("LoginActivity", screen);
			// Logging out keeps the domain and username filled in but empties the password field.
			Assert.Contains ("etDomain EditText \"" + Service.Domain + "\"", screen);
			Assert.Contains ("etUsername EditText \"werkvoorbereider\"", screen);
			Assert.Contains ("etPassword EditText \"\"", screen);
			// A restart after logging out stays on the login screen, so the stored login no longer
			// counts.
			Assert.StartsWith ("LoginActivity", Start ());

			// Another user on the same domain synchronises as a new user.
			Assert.Contains (Success, LogIn ("monteur"));
		}
	}
}
