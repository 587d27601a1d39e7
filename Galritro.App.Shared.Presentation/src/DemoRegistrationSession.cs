/*
 * Keeps demo registration data in static state. InitializeRegistrations must run first: it creates
 * the session list and the per-date cache and stores the configuration used for generation.
 * AddRegistration keeps the session list to at most one newly added entry, and replaces an entry
 * in place when its id already exists. GetRegistrations compares the date with a fixed cutoff:
 * earlier dates get randomly generated registrations cached per date, later dates get an empty
 * list, and the cutoff itself gets the session list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation
{
	public static class DemoRegistrationSession
	{
		public static List<Registration> Registrations { get; private set; }
		/// <summary>
		/// Cache of generated lists keyed by the exact DateTime value. Reset leaves it untouched,
		/// so a date keeps its first random list for as long as the static state lives.
		/// </summary>
		private static Dictionary<DateTime, List<Registration>> dictionary;
		private static BaseAppConfiguration Configuration;

		public static void InitializeRegistrations(BaseAppConfiguration config)
		{
			Configuration = config;
			if (Registrations == null)
			{
				Registrations = new List<Registration>();
			}

			if(dictionary == null)
			{
				dictionary = new Dictionary<System.DateTime, List<Registration>>();
			}
		}

		public static bool AddRegistration(Registration registration)
		{
			var registrationAdded = false;
			// An existing id is replaced at the same index and the method returns false. Only a
			// new registration clears the list first and returns true.
			if (Registrations.Exists(n => n.Id == registration.Id))
			{
				var registrationTemp = Registrations.Where (n => n.Id == registration.Id).ToList ().FirstOrDefault ();
				Registrations[Registrations.IndexOf (registrationTemp)] = registration;
			}
			else if (registration != null)
			{
				Registrations.Clear ();
				Registrations.Add (registration);
				registrationAdded = true;
			}
			return registrationAdded;
		}

		public static bool Reset()
		{
			// After this the list stays null until InitializeRegistrations runs again.
			Registrations = null;
			return true;
		}
			
		public static List<Registration> GetRegistrations(DateTime selectedDate)
		{
			if (selectedDate < new DateTime(2014,9,18))
			{
				// Generating only on the first request makes repeated calls for the same date
				// return the same list instead of new random data.
				if(!dictionary.ContainsKey(selectedDate))
				{
					dictionary.Add(selectedDate, GenerateRegistrations(selectedDate));
				}

				return dictionary[selectedDate];
			}
			else if (selectedDate > new DateTime(2014,9,18))
			{
				return new List<Registration>();
			}

			// Reached only when the date equals the cutoff exactly, including its time part.
			return Registrations;
		}

		private static List<Registration> GenerateRegistrations(DateTime dt)
		{
			var registrations = new List<Registration>();

			var inspectionEntityLogic = new InspectionEntityLogic(Configuration);
			List<Project> projects = inspectionEntityLogic.GetAllInspectionEntities<Project>();

			List<InspectionObject> inspectionObjects = new List<InspectionObject>();

			foreach(var project in projects)
			{
				var subset = inspectionEntityLogic.GetInspectionEntitiesByParent(typeof(InspectionObject), project).Cast<InspectionObject>().ToList();
				foreach (var item in subset)
				{
					item.Project = project;
				}
				inspectionObjects.AddRange(subset);
			}

			var randomizer = new Random();

			// Gives one to three registrations, because Next excludes the upper bound.
			var amountToAdd = randomizer.Next(1,4); 

			for (var i = 0; i < amountToAdd; i++)
			{
				var index = randomizer.Next (0, inspectionObjects.Count);
				var registration = new Registration()
				{
					InspectionObject = inspectionObjects[index],
					RegistrationDate = dt,
				};

				if (i == 0)
				{
					registration.StartTravelToWork = new DateTime(dt.Year, dt.Month, dt.Day, 7, 0, 0);
					registration.StartWork = new DateTime(dt.Year, dt.Month, dt.Day, 7, 30, 0);
				}
				else
				{
					// Later entries chain on the previous one: travel starts when the previous
					// work ends, and work starts 10 to 29 minutes after that.
					registration.StartTravelToWork = registrations[i - 1].EndWork;
					registration.StartWork = registrations[i - 1].EndWork.AddMinutes(randomizer.Next(10,30));
				}

				registration.Break = "20";
				// Integer division splits nine hours: 1 entry gives 9 h and 3 entries give 3 h
				// each. 2 entries give 4 h, which the next step raises to 4 h 30. For example,
				// with 2 entries the first runs 7:30–12:00, then travel starts at 12:00 and work
				// runs from, say, 12:15 to 16:45.
				registration.EndWork = registration.StartWork.AddHours(9 / amountToAdd);
				if (amountToAdd == 2)
				{
					registration.EndWork = registration.EndWork.AddMinutes(30);
				}
				registrations.Add(registration);
			}

			return registrations;
		}
	}
}
