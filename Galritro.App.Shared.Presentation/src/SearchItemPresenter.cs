/*
 * Builds and evaluates the item search screen. Each filter pairs a property type with an optional
 * selected value. The list is created per presenter kind, trimmed by the product-information mode,
 * and grown or shrunk as the paint choice changes. Refresh counts matches to set the search button
 * and count text, NavigateToItemProperties loads the values still possible for one filter, and
 * Search fetches, sorts and hands results to the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Xamarin;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation
{
  public class SearchItemPresenter : PresenterBase<ISearchItemPresenter> 
  {
    private OrderLogic orderLogic;    
    private List<SearchFilter> searchFilters;
    /// <summary>
    /// Set only by Initialize and read by Refresh, Search and ResetFilters; it is false until
    /// Initialize runs.
    /// </summary>
    private bool showProductInformation;

    public SearchItemPresenter (ISearchItemPresenter searchItemPresenter) : base(searchItemPresenter)
    {
      orderLogic = InitializeLogic (searchItemPresenter);      
      // The is-check inside FillSearchFilters sees the runtime type even during construction. So
      // ItemRegistrationSearchItemPresenter gets its shorter list here.
      FillSearchFilters ();
    }

    protected virtual OrderLogic InitializeLogic (ISearchItemPresenter searchItemPresenter)
    {
      return new OrderLogic (searchItemPresenter.Configuration);
    }    

    public void Initialize (bool showProductInformation)
    {
      Presenter.DisableSearchButton ();
      Presenter.SetItemCountText ("Selecteer een filter");
      
      this.showProductInformation = showProductInformation;
      
      // With product information the packaging filter is dropped, otherwise the surface filter. In
      // the first case the six-filter list becomes Paint/Nonpaint, Fabrikant, Leverancier,
      // Ondergrond, Binnen/Buiten.
      if (this.showProductInformation)
      {
        searchFilters.RemoveAll (x => x.Name.ToLower () == "verpakking");        
      }
      else
      {
        searchFilters.RemoveAll (x => x.Name.ToLower () == "ondergrond");               
      }

      Presenter.ShowSearchFilters (searchFilters);
    }

    public void Refresh (List<SearchFilter> searchFilters, IItemProperty selectedItem, bool hasProductInformation, SearchName searchName = null)
    {
      var filtersSelected = false;

      var filters = new List<IItemProperty> ();
      
      if (selectedItem != null)
      {
        // Stores the new choice in the filter whose ItemType matches the selected value's runtime
        // type.
        searchFilters.FirstOrDefault (n => n.ItemType == selectedItem.GetType ()).SelectedItem = selectedItem;
      }
      
      // Get all filters
      foreach (var searchFilter in searchFilters)
      {
        // Null selections are added too, so filters keeps the same positions as searchFilters and
        // the paired RemoveRange calls below stay aligned.
        filters.Add (searchFilter.SelectedItem);
        if (searchFilter.SelectedItem != null)
        {
            filtersSelected = true;
        }
      }
      
      // Expects at least one filter, with the paint filter first as FillSearchFilters creates it.
      var paintFilter = filters[0];

      if (paintFilter != null)
      {
        // Non-paint drops the paint-only filters at the end. With six filters, indices 4 and 5
        // (Ondergrond, Binnen/Buiten) go, leaving four.
        if (paintFilter.ColumnValue.ToLower ().Equals ("non-paint") && searchFilters.Count == 6)
        {
          searchFilters.RemoveRange (4, 2);
          filters.RemoveRange (4, 2);
        }
        else if (paintFilter.ColumnValue.ToLower ().Equals ("non-paint") && searchFilters.Count == 5 )
        {
          // Without product information Ondergrond is not in the list: only Binnen/Buiten is for paint alone.
          var paintFilters = showProductInformation ? 2 : 1;
          // In product-information mode, 5 - 2 = 3 removes indices 3 and 4. Otherwise 5 - 1 = 4
          // removes index 4 only.
          searchFilters.RemoveRange (5 - paintFilters, paintFilters);
          filters.RemoveRange (5 - paintFilters, paintFilters);
        }
        else if (paintFilter.ColumnValue.ToLower ().Equals ("paint"))
        {
          // For the normal presenter, four filters is what a six-filter list leaves after the
          // non-paint removal, so switching back to paint appends the two paint-only filters
          // again. They were not added to filters, so this call's count does not use them.
          if ( searchFilters.Count == 3 || searchFilters.Count == 4)
          {
              if( ! (this is ItemRegistrationSearchItemPresenter) )
              {
                searchFilters.Add (new SearchFilter { Name = "Ondergrond", ItemType = typeof (SurfaceType) });
                searchFilters.Add (new SearchFilter { Name = "Binnen/Buiten", ItemType = typeof (Location) });
              }
          }
        }
      }
      
      if (searchName != null)
      {
        filters.Add (searchName);
      }
      
      var itemCountReturnedFromQuery = orderLogic.GetItemCount( filters, hasProductInformation );
      
      if (searchName != null && searchName.Name.Length > 0 && searchName.Name.Length < 3)
      {
        Presenter.DisableSearchButton ();
        Presenter.SetItemCountText (string.Format ("Zoek met min. 3 karakters", itemCountReturnedFromQuery));
        }
        else if (searchName != null && searchName.Name.Length == 0 && !filtersSelected)
        {
            Presenter.DisableSearchButton();
            Presenter.SetItemCountText(string.Format("Zoek met min. 3 karakters", itemCountReturnedFromQuery));
        }
      else if (itemCountReturnedFromQuery > 0 && itemCountReturnedFromQuery <= 500)
      {
        // Searching is allowed for 1 to 500 matches. A count of 0 or 501 keeps the button disabled
        // and asks to adjust the selection.
        Presenter.EnableSearchButton ();
        Presenter.SetItemCountText (string.Format ("{0} gevonden", itemCountReturnedFromQuery));
      }
      else
      {
        Presenter.DisableSearchButton ();
        Presenter.SetItemCountText (string.Format ("{0} gevonden, pas selectie aan", itemCountReturnedFromQuery));
      }
    }    


    public void FillItemDetails( List<Item> items )
    {
      orderLogic.FillAllItemDetails (items);
    }
    
    public void Search (List<SearchFilter> searchFilters, bool hasProductInformation, SearchName searchName = null)
    {
      var items = new List<IItemProperty> ();
      
      // Get all filters
      foreach (var searchFilter in searchFilters)
      {
        if (searchFilter.SelectedItem != null)
        {
          items.Add (searchFilter.SelectedItem);
        }
      }
      
      if (searchName != null)
      {
        items.Add (searchName);
      }
      
      var foundItems = orderLogic.SearchItems ( items, hasProductInformation );

      // Sorting by name comes before the de-duplication, so for each ItemId the first entry in
      // name order is kept.
      foundItems = foundItems.OrderBy (i => i.Name).ToList ();
            
      // if we're in product information, only show items once, we don't need to sort on supplier here
      if (showProductInformation)
      {
        foundItems = foundItems.DistinctBy(n => n.ItemId).ToList();
      }
      
      // The field list is passed here, not the searchFilters argument used for the query above.
      Presenter.NavigateToResults (foundItems, this.searchFilters);
    }

    public bool OrderEntriesPresent ()
    {
      return orderLogic.ActiveOrder.OrderEntries.Count > 0;
    }

    public void ResetFilters ()
    {
      // Rebuilds the full list and repeats Initialize's mode-based removal, using the mode stored
      // by the last Initialize.
      FillSearchFilters ();

      if (showProductInformation)
      {
        searchFilters.RemoveAll (x => x.Name.ToLower () == "verpakking");        
      }
      else
      {
        searchFilters.RemoveAll (x => x.Name.ToLower () == "ondergrond");               
      }

      Presenter.DisableSearchButton ();
      Presenter.SetItemCountText ("Selecteer een filter");
      Presenter.ShowSearchFilters (searchFilters);  
    }
    
    public void NavigateToItemProperties (List<SearchFilter> searchFilters, Type type, bool hasProductInformation)
    {
      // Expects a filter of the given type in the list. Its ItemProperties is overwritten with the
      // values compatible with every other selected filter, sorted by name.
      var searchFilter = searchFilters.FirstOrDefault (n => n.ItemType == type);
      
      // Create filter to get filtered itemproperties
      searchFilters = searchFilters.FindAll (n => n.ItemType != type && n.SelectedItem != null);
      var items = new List<IItemProperty> ();
      
      foreach (var sFilter in searchFilters)
      {
        items.Add (sFilter.SelectedItem);
      }
      
      searchFilter.ItemProperties = orderLogic.GetFilteredItemPropertyValues (items, type, hasProductInformation).OrderBy (i => i.Name).ToList();
      Presenter.NavigateToItemPropertyList (searchFilter);
    }

    private void FillSearchFilters ()
    {
      if (this is ItemRegistrationSearchItemPresenter)
      {
        /*
             * HIER ITEM REG SORT FILTERS
             * 
        */
        searchFilters = new List<SearchFilter>
        {
          new SearchFilter { Name = "Paint/Nonpaint", ItemType = typeof (Paint) },
          new SearchFilter { Name = "Fabrikant", ItemType = typeof (Manufacturer) },
          new SearchFilter { Name = "Verpakking", ItemType = typeof (Package)}
        };
      }
      else
      {
        /*
             * HIER ITEMS SORT FILTERS
         */
        searchFilters = new List<SearchFilter>
        {
          new SearchFilter { Name = "Paint/Nonpaint", ItemType = typeof (Paint) },
          new SearchFilter { Name = "Fabrikant", ItemType = typeof (Manufacturer) },
          new SearchFilter { Name = "Leverancier", ItemType = typeof (Supplier) },
          new SearchFilter { Name = "Verpakking", ItemType = typeof (Package) },
          new SearchFilter { Name = "Ondergrond", ItemType = typeof (SurfaceType) },
          new SearchFilter { Name = "Binnen/Buiten", ItemType = typeof (Location) }
        };
      }
    }
  }
}
