// Stand-in for the Galritro back end: the REST API at https://{domain}/index.php/api/ that the service clients of
// Galritro.App.Shared.DataAccess/src/ServiceAccess call, with their contracts. HTTPS on localhost with a self-signed
// certificate it makes for "localhost" and writes as PEM to a file (the client trusts it through SSL_CERT_FILE),
// Basic authentication against its users, and in-memory state seeded from seed.json beside it: what is posted is
// kept and comes back in later synchronisations. Settings (command line --name value, or environment variable):
// port (5443), certfile (galritro-localhost.pem in the temp folder), seed (seed.json beside the program). The items'
// PDF files are served from the pdf folder beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Galritro.App.Shared.DataAccess.ServiceAccess;
using Galritro.App.Shared.Model;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SReq = Galritro.App.Shared.DataAccess.ServiceAccess.SynchronizationResponse;
using TReq = Galritro.App.Shared.DataAccess.ServiceAccess.TimeRegistrationSynchronizeResponse;

namespace Galritro.Service
{
	public static class Program
	{
		public static void Main (string[] args)
		{
			Build (args).Run ();
		}

		/// <summary>Builds the service with its certificate written and its seed loaded; the caller starts it.</summary>
		public static WebApplication Build (string[] args)
		{
			var builder = WebApplication.CreateBuilder (new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
			builder.Logging.AddFilter ("Microsoft.AspNetCore", LogLevel.Warning);
			var port = builder.Configuration.GetValue ("port", 5443);
			var certFile = builder.Configuration["certfile"] ?? Path.Combine (Path.GetTempPath (), "galritro-localhost.pem");
			var seedFile = builder.Configuration["seed"] ?? Path.Combine (AppContext.BaseDirectory, "seed.json");

			using (var key = RSA.Create (2048)) {
				var request = new CertificateRequest ("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				var names = new SubjectAlternativeNameBuilder ();
				names.AddDnsName ("localhost");
				request.CertificateExtensions.Add (names.Build ());
				var certificate = request.CreateSelfSigned (DateTimeOffset.Now.AddDays (-1), DateTimeOffset.Now.AddYears (1));
				File.WriteAllText (certFile, certificate.ExportCertificatePem ());
				builder.WebHost.ConfigureKestrel (kestrel => kestrel.ListenLocalhost (port, listen => listen.UseHttps (certificate)));
			}

			var state = JsonConvert.DeserializeObject<State> (File.ReadAllText (seedFile));
			state.CoverCurrentWeeks ();
			// What the service received, for the tests that run it in their process (app.Services)
			builder.Services.AddSingleton (state);
			var app = builder.Build ();
			Console.WriteLine ("Galritro service stub: https://localhost:{0}/index.php/api/ (certificate {1})", port, certFile);

			// Every resource checks Basic authentication: 401 on an unknown user or a wrong password.
			app.Use (async (context, next) => {
				var user = state.Authenticate (context.Request.Headers.Authorization.ToString ());
				if (user == null) {
					context.Response.StatusCode = StatusCodes.Status401Unauthorized;
					context.Response.Headers.WWWAuthenticate = "Basic realm=\"Galritro\"";
					return;
				}
				context.Items["user"] = user;
				await next ();
			});

			var api = app.MapGroup ("/index.php/api");
			api.MapGet ("user", (HttpContext context) => {
				var user = (UserRow)context.Items["user"];
				return Json (new Galritro.App.Shared.DataAccess.ServiceAccess.Contract.AuthenticationResponse {
					Name = user.Name, UserPermissions = user.Permissions, HasInspectionPermission = user.Permissions.Contains ("2") });
			});
			api.MapGet ("Synchronize", () => Locked (state, () => Json (state.Synchronization ())));
			api.MapGet ("SynchronizeForTimeRegistration", () => Locked (state, () => Json (state.TimeRegistrationSynchronization ())));
			api.MapGet ("OrderItemSynchronize", (bool justUpdate, string timestamp) => Locked (state, () => Json (state.ItemSynchronization (justUpdate, timestamp))));
			api.MapGet ("SynchronizeForItemRegistration", (bool justUpdate, string timestamp) => Locked (state, () => Json (state.ItemSynchronization (justUpdate, timestamp))));
			// The items' PDF files (PdfFile.Url "pdf/<name>"), from the pdf folder beside the program.
			api.MapGet ("pdf/{name}", (string name) => {
				var file = Path.Combine (AppContext.BaseDirectory, "pdf", name);
				return File.Exists (file) ? Results.File (file, "application/pdf") : Results.NotFound ();
			});

			Post<CustomerRow> (api, state, "Customer", customer => {
				if (string.IsNullOrWhiteSpace (customer.Name)) return Missing ("Name");
				customer.Id = state.NewId ();
				state.Customers.Add (customer);
				return Created (customer.Id);
			});
			// A work order (time registration) is a project without an order amount.
			foreach (var resource in new[] { "Project", "Workorder" }) {
				Post<ProjectRow> (api, state, resource, project => {
					if (!state.Customers.Any (customer => customer.Id == project.CustomerId)) return Missing ("CustomerId");
					if (!state.Organisations.Any (organisation => organisation.Id == project.OrganisationId)) return Missing ("OrganisationId");
					if (string.IsNullOrWhiteSpace (project.Name)) return Missing ("Name");
					project.Id = state.NewId ();
					project.AllowItemRegistration = state.ProjectTypes.Any (type => type.Id == project.ProjectTypeId && type.Name == "Regiewerk");
					state.Projects.Add (project);
					// A project made from a calculation (offerte) takes over the calculation's objects.
					foreach (var o in state.Objects.Where (o => project.CalculationId != null && o.CalculationId == project.CalculationId)) {
						o.CalculationId = null;
						o.ProjectId = project.Id;
					}
					return Created (project.Id);
				});
			}
			Post<ObjectRow> (api, state, "InspectionObject", inspectionObject => {
				if (!state.Projects.Any (project => project.Id == inspectionObject.ProjectId)) return Missing ("ProjectId");
				if (!state.InspectionObjectTypes.Any (type => type.Id == inspectionObject.ObjectTypeId)) return Missing ("ObjectTypeId");
				inspectionObject.Id = state.NewId ();
				state.Objects.Add (inspectionObject);
				return Created (inspectionObject.Id);
			});
			Post<PartRow> (api, state, "InspectionObjectPart", part => {
				if (!state.Objects.Any (inspectionObject => inspectionObject.Id == part.ObjectId)) return Missing ("ObjectId");
				if (string.IsNullOrWhiteSpace (part.Name)) return Missing ("Name");
				part.Id = state.NewId ();
				state.ObjectParts.Add (part);
				return Created (part.Id);
			});
			Post<CreateCauseRequest> (api, state, "Cause", cause => {
				var defect = state.Defects ().FirstOrDefault (d => d.Id == cause.DefectId);
				if (defect == null) return Missing ("DefectId");
				if (string.IsNullOrWhiteSpace (cause.Name)) return Missing ("Name");
				var id = state.NewId ();
				defect.Causes = defect.Causes.Append (new SReq.IdNameResponseElement { Id = id, Name = cause.Name }).ToList ();
				return Created (id);
			});
			api.MapPut ("Cause/{id}", async (string id, HttpRequest request) => {
				var update = await Body<UpdateCauseRequest> (request);
				return Locked (state, () => {
					var defect = state.Defects ().FirstOrDefault (d => d.Causes.Any (c => c.Id == id));
					var newDefect = state.Defects ().FirstOrDefault (d => d.Id == update.DefectId);
					if (defect == null) return Results.NotFound ();
					if (newDefect == null) return Missing ("DefectId");
					if (string.IsNullOrWhiteSpace (update.Name)) return Missing ("Name");
					defect.Causes = defect.Causes.Where (c => c.Id != id).ToList ();
					newDefect.Causes = newDefect.Causes.Append (new SReq.IdNameResponseElement { Id = id, Name = update.Name }).ToList ();
					return Results.Ok ();
				});
			});
			Post<AttachPictureRequest> (api, state, "Picture", picture => {
				if (!state.ObjectParts.Any (part => part.Id == picture.ObjectPartId)) return Missing ("ObjectPartId");
				if (string.IsNullOrWhiteSpace (picture.PictureData)) return Missing ("PictureData");
				var id = state.NewId ();
				state.Pictures[id] = picture;
				return Created (id);
			});
			Post<CreateInspectionRequest> (api, state, "Inspection", inspection => {
				if (!state.Pictures.ContainsKey (inspection.PictureId ?? string.Empty)) return Missing ("PictureId");
				var ids = new[] { inspection.ElementId, inspection.SurfaceId, inspection.DefectId, inspection.IntensityId, inspection.ScopeId, inspection.ObjectPartId };
				if (ids.Any (string.IsNullOrWhiteSpace)) return Missing ("ElementId, SurfaceId, DefectId, IntensityId, ScopeId, ObjectPartId");
				state.Inspections.Add (inspection);
				return Results.Ok ();
			});
			Post<CreateOrderRequest> (api, state, "Order", order => {
				if (order.OrderEntries == null || order.OrderEntries.Length == 0) return Missing ("OrderEntries");
				state.Orders.Add (order);
				return Results.Ok ();
			});
			Post<CreateOrderRequest> (api, state, "ItemRegistration", itemRegistration => {
				if (!state.Registrations.ContainsKey (itemRegistration.RegistrationId ?? string.Empty)) return Missing ("RegistrationId");
				if (itemRegistration.OrderEntries == null) return Missing ("OrderEntries");
				state.ItemRegistrations.Add (itemRegistration);
				return Results.Ok ();
			});
			// With a RegistrationId the registration replaces the one with that id; without one it gets a new id.
			Post<CreateTimeRegistrationRequest> (api, state, "Registration", registration => {
				if (string.IsNullOrWhiteSpace (registration.RegistrationTypeId)) return Missing ("RegistrationTypeId");
				if (string.IsNullOrWhiteSpace (registration.RegistrationId)) registration.RegistrationId = state.NewId ();
				state.Registrations[registration.RegistrationId] = registration;
				return Created (registration.RegistrationId);
			});
			Post<CreateLicensePlateRequest> (api, state, "LicensePlate", licensePlate => {
				if (string.IsNullOrWhiteSpace (licensePlate.LicensePlateNumber)) return Missing ("LicensePlateNumber");
				if (!state.LicensePlates.Contains (licensePlate.LicensePlateNumber)) state.LicensePlates.Add (licensePlate.LicensePlateNumber);
				return Created (licensePlate.LicensePlateNumber);
			});

			return app;
		}

		// A resource that is posted to: the handler gets the request's body and runs with the state locked.
		static void Post<T> (RouteGroupBuilder api, State state, string resource, Func<T, IResult> handle)
		{
			api.MapPost (resource, async (HttpRequest request) => {
				var body = await Body<T> (request);
				return Locked (state, () => handle (body));
			});
		}

		static IResult Locked (State state, Func<IResult> action)
		{
			lock (state) {
				return action ();
			}
		}

		static async Task<T> Body<T> (HttpRequest request)
		{
			using (var reader = new StreamReader (request.Body)) {
				return JsonConvert.DeserializeObject<T> (await reader.ReadToEndAsync ());
			}
		}

		static IResult Json (object value, int statusCode = StatusCodes.Status200OK)
		{
			return Results.Content (JsonConvert.SerializeObject (value), "application/json", Encoding.UTF8, statusCode);
		}

		static IResult Created (string id)
		{
			return Json (id, StatusCodes.Status201Created);
		}

		static IResult Missing (string field)
		{
			return Results.Text ("Verplicht veld ontbreekt of is onbekend: " + field, statusCode: StatusCodes.Status400BadRequest);
		}
	}

	public class UserRow
	{
		public string Username { get; set; }
		public string Password { get; set; }
		public string Name { get; set; }
		public List<string> Permissions { get; set; }
	}

	public class CustomerRow : CreateCustomerRequest
	{
		public string Id { get; set; }
	}

	public class CalculationRow
	{
		public string Id { get; set; }
		public string CustomerId { get; set; }
		public string Name { get; set; }
	}

	public class ProjectRow : CreateProjectRequest
	{
		public string Id { get; set; }
		public bool AllowItemRegistration { get; set; }
	}

	public class ObjectRow : CreateInspectionObjectRequest
	{
		public string Id { get; set; }
		public string CalculationId { get; set; }
	}

	public class PartRow : CreateInspectionObjectPartRequest
	{
		public string Id { get; set; }
	}

	/// <summary>The back end's data: the seed file's contents and what was posted since.</summary>
	public class State
	{
		public int NextId { get; set; }
		public List<UserRow> Users { get; set; }
		public List<SReq.IdNameResponseElement> Organisations { get; set; }
		public List<SReq.IdNameResponseElement> ProjectTypes { get; set; }
		public List<SReq.IdNameResponseElement> InspectionObjectTypes { get; set; }
		public List<SReq.IdNameResponseElement> ProjectActivities { get; set; }
		public List<SReq.IdNameResponseElement> ProjectActivityLocations { get; set; }
		public List<SReq.IdNameResponseElement> CustomerTypes { get; set; }
		public List<CustomerRow> Customers { get; set; }
		public List<CalculationRow> Calculations { get; set; }
		public List<ProjectRow> Projects { get; set; }
		public List<ObjectRow> Objects { get; set; }
		public List<PartRow> ObjectParts { get; set; }
		public SReq.InspectionData InspectionMatrix { get; set; }
		public List<Supplier> Suppliers { get; set; }
		public List<SurfaceType> SurfaceTypes { get; set; }
		public List<BaseUnit> BaseUnits { get; set; }
		public List<Item> Items { get; set; }
		public List<ItemSurfaceType> ItemSurfaceTypes { get; set; }
		public List<SReq.IdNameResponseElement> RegistrationTypes { get; set; }
		public List<TReq.WeekSchedule> WeekSchedules { get; set; }
		public List<string> LicensePlates { get; set; }

		public Dictionary<string, AttachPictureRequest> Pictures = new Dictionary<string, AttachPictureRequest> ();
		public List<CreateInspectionRequest> Inspections = new List<CreateInspectionRequest> ();
		public List<CreateOrderRequest> Orders = new List<CreateOrderRequest> ();
		public List<CreateOrderRequest> ItemRegistrations = new List<CreateOrderRequest> ();
		public Dictionary<string, CreateTimeRegistrationRequest> Registrations = new Dictionary<string, CreateTimeRegistrationRequest> ();

		public string NewId ()
		{
			return (NextId++).ToString (CultureInfo.InvariantCulture);
		}

		public UserRow Authenticate (string authorization)
		{
			if (!authorization.StartsWith ("Basic ", StringComparison.OrdinalIgnoreCase)) return null;
			try {
				var login = Encoding.UTF8.GetString (Convert.FromBase64String (authorization.Substring (6).Trim ())).Split (':', 2);
				return Users.FirstOrDefault (user => login.Length == 2 && user.Username == login[0] && user.Password == login[1]);
			} catch (FormatException) {
				return null;
			}
		}

		/// <summary>A week schedule without dates runs from eight weeks before this week's Monday to eight weeks after it.</summary>
		public void CoverCurrentWeeks ()
		{
			var monday = DateTime.Today.AddDays (-(((int)DateTime.Today.DayOfWeek + 6) % 7));
			foreach (var weekSchedule in WeekSchedules.Where (w => string.IsNullOrEmpty (w.StartDate))) {
				weekSchedule.StartDate = monday.AddDays (-56).ToString ("yyyy-MM-dd", CultureInfo.InvariantCulture);
				weekSchedule.EndDate = monday.AddDays (62).ToString ("yyyy-MM-dd", CultureInfo.InvariantCulture);
			}
		}

		public IEnumerable<SReq.Defect> Defects ()
		{
			return InspectionMatrix.Elements.SelectMany (element => element.Surfaces).SelectMany (surface => surface.Defects);
		}

		// Core data and the inspection matrix are always sent in full; a customer of an unknown type (the app sends "0")
		// is listed under the first customer type.
		public SynchronizationResponse Synchronization ()
		{
			return new SynchronizationResponse {
				Success = true,
				RefreshCoreData = true,
				CoreData = new SReq.CoreSystemData {
					Organisations = Organisations, ProjectTypes = ProjectTypes, InspectionObjectTypes = InspectionObjectTypes,
					ProjectActivities = ProjectActivities, ProjectActivityLocations = ProjectActivityLocations
				},
				RefreshInspectionMatrix = true,
				InspectionMatrixData = InspectionMatrix,
				CustomerTypes = CustomerTypes.Select (customerType => new SReq.CustomerType {
					Id = customerType.Id, Name = customerType.Name,
					Customers = Customers.Where (customer => (CustomerTypes.Any (t => t.Id == customer.CustomerTypeId) ? customer.CustomerTypeId : CustomerTypes[0].Id) == customerType.Id)
						.Select (customer => new SReq.Customer {
							Id = customer.Id, Name = customer.Name,
							Projects = Projects.Where (project => project.CustomerId == customer.Id)
								.Select (project => new SReq.Project { Id = project.Id, Name = project.Name, Objects = InspectionObjects (o => o.ProjectId == project.Id) }).ToList (),
							Calculations = Calculations.Where (calculation => calculation.CustomerId == customer.Id)
								.Select (calculation => new SReq.Calculation { Id = calculation.Id, Name = calculation.Name, Objects = InspectionObjects (o => o.CalculationId == calculation.Id) }).ToList ()
						}).ToList ()
				}).ToList ()
			};
		}

		List<SReq.InspectionObject> InspectionObjects (Func<ObjectRow, bool> filter)
		{
			return Objects.Where (filter).Select (o => new SReq.InspectionObject {
				Id = o.Id, ObjectTypeId = o.ObjectTypeId, Street = o.Street, HouseNumber = o.HouseNumber, Zipcode = o.Zipcode, City = o.City,
				ObjectParts = ObjectParts.Where (part => part.ObjectId == o.Id).Select (part => new SReq.IdNameResponseElement { Id = part.Id, Name = part.Name }).ToList ()
			}).ToList ();
		}

		public TimeRegistrationSynchronizeResponse TimeRegistrationSynchronization ()
		{
			Func<IEnumerable<SReq.IdNameResponseElement>, List<TReq.IdNameResponseElement>> idNames =
				elements => elements.Select (e => new TReq.IdNameResponseElement { Id = e.Id, Name = e.Name }).ToList ();
			return new TimeRegistrationSynchronizeResponse {
				Success = true,
				RefreshCoreTimeRegistrationData = true,
				CoreTimeRegistrationData = new TReq.CoreData {
					Organisations = idNames (Organisations),
					ProjectTypes = idNames (ProjectTypes),
					InspectionObjectTypes = idNames (InspectionObjectTypes),
					ProjectActivities = ProjectActivities.Select (a => new TReq.ProjectActivity { Id = a.Id, Name = a.Name }).ToList (),
					ProjectActivityLocations = idNames (ProjectActivityLocations),
					Customers = Customers.Select (customer => new TReq.Customer {
						Id = customer.Id, Name = customer.Name,
						projects = Projects.Where (project => project.CustomerId == customer.Id).Select (project => new TReq.Project {
							Id = project.Id, Name = project.Name, AllowItemRegistration = project.AllowItemRegistration,
							objects = Objects.Where (o => o.ProjectId == project.Id).Select (o => new TReq.InspectionObject {
								Id = o.Id, ObjectTypeId = o.ObjectTypeId, Street = o.Street, HouseNumber = o.HouseNumber, Zipcode = o.Zipcode, City = o.City,
								ObjectParts = idNames (ObjectParts.Where (part => part.ObjectId == o.Id).Select (part => new SReq.IdNameResponseElement { Id = part.Id, Name = part.Name }))
							}).ToList ()
						}).ToList ()
					}).ToList (),
					RegistrationTypes = RegistrationTypes.Select (r => new TReq.RegistrationType { Id = r.Id, Name = r.Name }).ToList (),
					WeekSchedules = WeekSchedules,
					LicensePlates = LicensePlates
				}
			};
		}

		// All items ("insert"), or with justUpdate only those changed after the timestamp ("update").
		public OrderItemSynchronizeResponse ItemSynchronization (bool justUpdate, string timestamp)
		{
			DateTime since;
			if (!DateTime.TryParse (timestamp, CultureInfo.InvariantCulture, DateTimeStyles.None, out since)) since = DateTime.MinValue;
			var operation = justUpdate ? "update" : "insert";
			var items = Items.Where (item => !justUpdate || item.Timestamp > since).ToList ();
			var itemSurfaceTypes = ItemSurfaceTypes.Where (ist => items.Any (item => item.ItemId == ist.ItemId)).ToList ();
			items.ForEach (item => item.Operation = operation);
			itemSurfaceTypes.ForEach (ist => ist.Operation = operation);
			return new OrderItemSynchronizeResponse {
				Success = true,
				RefreshCoreItemData = true,
				CoreItemData = new OrderItemSynchronizeResponse.CoreData { Suppliers = Suppliers, SurfaceTypes = SurfaceTypes, BaseUnits = BaseUnits },
				RefreshDynamicItemData = true,
				DynamicItemData = new OrderItemSynchronizeResponse.DynamicData { Items = items, ItemSurfaceTypes = itemSurfaceTypes }
			};
		}
	}
}
