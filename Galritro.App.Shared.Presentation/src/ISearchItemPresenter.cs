using System.Collections.Generic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The item search by filters, driven by the <see cref="SearchItemPresenter"/>.
	/// </summary>
	public interface ISearchItemPresenter : IPresenter
	{
		void EnableSearchButton();

		void DisableSearchButton();

		void SetItemCountText(string text);

		void ShowSearchFilters(List<SearchFilter> searchFilters);

		/// <summary>
		/// Opens the list of values for one filter.
		/// </summary>
		void NavigateToItemPropertyList(SearchFilter searchFilter);

		/// <summary>
		/// The filters travel with the results so the result screen can show what was searched.
		/// </summary>
		void NavigateToResults(List<Item> items, List<SearchFilter> searchFilters);
	}
}
