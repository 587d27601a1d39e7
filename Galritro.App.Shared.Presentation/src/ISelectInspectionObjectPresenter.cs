using System.Collections.Generic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The choice of the activity or the location of a registration, driven by the
	/// <see cref="SelectActivityPresenter"/> and the <see cref="SelectActivityLocationPresenter"/>.
	/// </summary>
	public interface ISelectInspectionObjectPresenter : IPresenter
	{
		/// <summary>
		/// Replaces the shown choices with the given entities.
		/// </summary>
		void OnUpdate(List<InspectionEntity> list);

		void OnNavigate();
	}
}
