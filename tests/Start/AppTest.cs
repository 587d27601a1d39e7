using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AndroidDevice;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.Logic;
using Galritro.Tests.Service;
using Xunit;

// The host tells idle from busy by the app's threads; tests of other collections running beside it would only slow
// those threads down and make that harder, so the collections run one after another.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Galritro.Tests.Start
{
	/// <summary>
	/// Base of the job tests: the app runs on the Device (as stubs/Android/Device runs it) against the service stub, each
	/// test on a newly installed app (its own data folder). Tests drive it with Device.Type/Tap/Pick/Dialog/Menu/Back and
	/// read Device.Screen, the text the Device prints. The host and the app's data folder are process-wide: such tests
	/// belong to the "Service" collection, which runs one test at a time.
	/// </summary>
	[Collection ("Service")]
	public abstract class AppTest : IDisposable
	{
		protected AppTest (ServiceFixture service)
		{
			Service = service;
			// A new folder per test, named by a GUID, gives each test a newly installed app.
			Device = new Device (Path.Combine (Path.GetTempPath (), "galritro-app-" + Guid.NewGuid ().ToString ("N")));
			Start ();
		}

		protected ServiceFixture Service { get; }

		protected Device Device { get; }

		/// <summary>Starts the app as a new process: no session in memory, only what the app kept in its files.</summary>
		protected string Start ()
		{
			// The sessions are static in this process. Without ending them, a restart would still
			// see the last login and order.
			SecuritySession.End ();
			OrderSession.Reset ();
			return Device.Start ();
		}

		/// <summary>Fills in the login screen with the stub's domain and taps the login button.</summary>
		protected string LogIn (string username, string password = "geheim", string domain = null)
		{
			Device.Type ("etDomain", domain ?? Service.Domain);
			Device.Type ("etUsername", username);
			Device.Type ("etPassword", password);
			return Device.Tap ("btnLogin");
		}

		/// <summary>The dialog of a synchronisation that succeeded; the menu's badge of data waiting to be sent.</summary>
		protected const string Success = "dialog \"Gelukt\": \"De synchronisatie is geslaagd.\" [OK]";
		protected const string Badge = "icon ic_home_between_synchronize";

		/// <summary>Taps the menu button of the row.</summary>
		protected string TapMenu (int row)
		{
			return Device.Tap ("menuButtonsGrid", row, "MenuButton_Button");
		}

		/// <summary>The row of the list (on the screen) that shows the text; -1 when none does.</summary>
		int Row (string list, string text)
		{
			// The list's header line is indented two spaces and its rows four spaces, each
			// starting with "[". Only the rows of that list are indexed.
			var rows = Device.Screen.Split ('\n').SkipWhile (line => !line.StartsWith ("  " + list + " ", StringComparison.Ordinal)).Skip (1)
				.TakeWhile (line => line.StartsWith ("    [", StringComparison.Ordinal)).ToList ();
			// The quotes make the text match a whole value, so "Rub" does not match "Rubbol BL
			// Satura wit".
			return rows.FindIndex (row => row.Contains ("\"" + text + "\""));
		}

		/// <summary>Picks the row of the list that shows the text, or taps the view with the id in that row.</summary>
		protected string Pick (string list, string text, string id = null)
		{
			return id == null ? Device.Pick (list, Row (list, text)) : Device.Tap (list, Row (list, text), id);
		}

		/// <summary>Takes (row 0) or chooses (row 1) a picture: the camera or the gallery is answered with a file of the bytes.</summary>
		protected string Picture (int row, byte[] bytes)
		{
			// The file must exist before the tap, because the camera or gallery is answered with
			// it.
			var file = Path.Combine (Device.DataFolder, "picture.jpg");
			File.WriteAllBytes (file, bytes);
			TapMenu (row);
			return Device.Result (file);
		}

		/// <summary>In object selection: opens the level's list and picks the value.</summary>
		protected string Choose (string level, string value)
		{
			Pick ("listView", level);
			return Pick ("ListView", value);
		}

		/// <summary>In object selection: chooses the first levels of the seed's object part Dakkapel (id 505) of Fam. de Vries.</summary>
		protected void ChooseLevels (int levels)
		{
			foreach (var choice in new[] { "Klantsoort", "Particulier", "Klant", "Fam. de Vries", "Project", "Onderhoud woning De Vries",
				"Gebouwsoort", "Woning Dorpsstraat 5 De Bilt", "Gebouwdeel", "Dakkapel" }.Chunk (2).Take (levels)) {
				Choose (choice[0], choice[1]);
			}
		}

		/// <summary>In object selection: chooses the seed's object part Dakkapel (id 505) of Fam. de Vries and attaches it.</summary>
		protected string ChoosePart ()
		{
			ChooseLevels (5);
			return Device.Tap ("btnAttach");
		}

		/// <summary>The last weekday (contract day) before the date.</summary>
		protected static DateTime WeekdayBefore (DateTime date)
		{
			// The loop always steps back at least one day, so a weekday gives the weekday before
			// it. For example, Monday gives Friday.
			do {
				date = date.AddDays (-1);
			} while (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday);
			return date;
		}

		/// <summary>Today, or on a weekend the Friday before: a contract day on which new registrations can be made.</summary>
		protected static DateTime Workday ()
		{
			// Stepping back from tomorrow returns today on a weekday. Saturday and Sunday both
			// give the Friday before.
			return WeekdayBefore (DateTime.Today.AddDays (1));
		}

		/// <summary>On the calendar: shows the month of the date (from the month shown) and taps the date's tile.</summary>
		protected string PickDay (DateTime date)
		{
			// The calendar title is a Dutch month name and year, parsed to the first of the month
			// shown.
			var shown = DateTime.ParseExact (Regex.Match (Device.Screen, "title TextView \"([^\"]*)\"").Groups[1].Value, "MMMM yyyy", new CultureInfo ("nl-NL"));
			var first = new DateTime (date.Year, date.Month, 1);
			for (; shown < first; shown = shown.AddMonths (1)) {
				Device.Tap ("nextMonth");
			}
			for (; shown > first; shown = shown.AddMonths (-1)) {
				Device.Tap ("prevMonth");
			}
			// The grid starts on the Monday of the 1st's week, and (DayOfWeek + 6) % 7 counts the
			// days since that Monday. For example, a 1st on a Wednesday has offset 2, so the 10th
			// is tile 11.
			return Device.Pick ("gridview", (date - first.AddDays (-(((int)first.DayOfWeek + 6) % 7))).Days);
		}

		/// <summary>In time object selection: picks a value of the list row (0 customer, 1 project, 2 object), found by the search text.</summary>
		protected string ChooseTimeObject (int row, string search)
		{
			Device.Pick ("lvTimeObjectSelection", row);
			Device.Type ("SearchTextView", search);
			return Device.Pick ("ListView", 0);
		}

		/// <summary>On the calendar: a new registration for the object Lindelaan 12 of Schilderwerk Lindelaan, its activity and times.</summary>
		protected void NewRegistration (string travel, string work)
		{
			Device.Menu ("Menu_Status_ButtonItem");
			ChooseTimeObject (0, "Linde");
			ChooseTimeObject (1, "Schilderwerk");
			ChooseTimeObject (2, "Lindelaan 12");
			Device.Menu ("Menu_Status_ButtonItem");
			Device.Tap ("btnSelectActivity");
			Device.Pick ("SelectInspectionObject_ListView", 0);
			Device.Type ("etTimeLeaveAdvancedRegistration", travel);
			Device.Type ("etTimeStartWorkAdvancedRegistration", work);
		}

		/// <summary>The app's time registration database.</summary>
		protected TimeRegistrationDataContext TimeRegistrationData ()
		{
			return new TimeRegistrationDataContext (Path.Combine (Device.DataFolder, "GalritroTimeRegistration.s3db"));
		}

		/// <summary>From the item search: the first item found by the name, with the amount.</summary>
		protected string AddItem (string name, string amount)
		{
			Device.Type ("searchNameView", name);
			Device.Tap ("btnSearch");
			Device.Pick ("lvItemResult", 0);
			Device.Type ("etAmountAddOrderEntryDetail", amount);
			return Device.Tap ("btnSaveAddOrderEntryDetail");
		}

		public void Dispose ()
		{
			// This removes the test's whole data folder, including the app's databases and
			// downloads.
			Directory.Delete (Device.DataFolder, true);
		}
	}
}
