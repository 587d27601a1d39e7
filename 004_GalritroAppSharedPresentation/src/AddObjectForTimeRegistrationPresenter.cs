using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation
{
	class AddObjectForTimeRegistrationPresenter
	{
		public AddObjectForTimeRegistrationPresenter ()
		{
		}
	}
}
