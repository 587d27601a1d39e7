/*
 * Authentication reply: display name, inspection permission flag and permission names.
 */
using System.Collections.Generic;

namespace Galritro.App.Shared.DataAccess.ServiceAccess.Contract {
	public class AuthenticationResponse {
		public AuthenticationResponse () {
		}
		public string Name { get; set; }
		public bool HasInspectionPermission { get; set; }
		public List<string> UserPermissions { get; set; }
	}
}
