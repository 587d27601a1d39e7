/*
 * Shows a portrait list of inspection entity items and attaches the chosen selection through an
 * ObjectSelectionPresenter created in the constructor. OnCreate finds the buttons, header and
 * list. It then either initializes the presenter or, after a configuration change, redraws the
 * list kept in a MyStateSaver. Taps go to the presenter or to OnBackPressed. Public methods swap
 * the list adapter, open a nested selection fragment, toggle the attach button and close the
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Galritro.App.Shared.Presentation;
using Galritro.App.Shared.Model;

using Galritro.App.AndroidApplication;
namespace Galritro.App.AndroidApplication
{
    [Activity(Label = "", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
public class ObjectSelectionActivity 
    : BaseFragmentActivity, IObjectSelectionPresenter
{
	#region Properties
	
	public ObjectSelectionActivity()
	{
		ObjectSelectionPresenter = new ObjectSelectionPresenter(this);
	}
	
    public ObjectSelectionPresenter ObjectSelectionPresenter { get; private set; }

    public Func<Type, InspectionEntity, string, IEnumerable<InspectionEntity>> DataRetrievalDelegate
    {
        // Each read builds a new delegate bound to the presenter's GetInspectionEntityTypeValues.
        get { return new Func<Type, InspectionEntity, string, IEnumerable<InspectionEntity>>(ObjectSelectionPresenter.GetInspectionEntityTypeValues); }
    }
    
	public InspectionEntity ParentItem { get; private set; }

    public Type InspectionEntityType { get; set; }

    public bool EnableAddButton { get; private set; }

    public string HeaderTitle { get; private set; }

    public ListView ListView { get; set; }

    public ObjectSelectionAdapter Adapter { get; set; }

    private static List<InspectionEntityListItem> baseInspectionEntityList;

    /// <summary>
    /// Set only when retained state is found in OnCreate. It decides between initializing the
    /// presenter and redrawing the retained list.
    /// </summary>
    bool initialized;

    Button btnBack;

    Button btnAttach;

    TextView tvHeader;

    public List<InspectionEntityListItem> InspectionEntityList { get; set; }
	
    #endregion

    #region User Interface

    protected override void OnCreate(Bundle bundle)
    {
        base.OnCreate(bundle);
        SetContentView(Resource.Layout.ObjectSelectionLayout);
		
        btnBack = FindViewById<Button>(Resource.Id.btnBack);
        btnAttach = FindViewById<Button>(Resource.Id.btnAttach);
        tvHeader = FindViewById<TextView>(Resource.Id.tvHeader);
        ListView = FindViewById<ListView>(Resource.Id.listView);
		
        // LastCustomNonConfigurationInstance holds what OnRetainCustomNonConfigurationInstance
        // returned from the instance torn down by a configuration change. On a first launch it is
        // null.
        var last = LastCustomNonConfigurationInstance as MyStateSaver;

        if (last != null)
        {
            InspectionEntityList = last.InspectionEntityList;
            InspectionEntityType = last.InspectionEntityType;

            initialized = true;
        }
        
        ListView.ItemClick += HandleItemClick;
        btnAttach.Click += HandleAttachClick;
        btnBack.Click += HandleBackClick;
		
        if (!initialized)
        {
            ObjectSelectionPresenter.Initialize();
        }
        else
        {
            // This has to run after the ListView lookup above, because it assigns the adapter to
            // ListView.
            ShowInspectionEntityListItems(InspectionEntityList);
        }
		
    }

    private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
    {   
        // Positions outside 0 to Count-1 are ignored. Adapter must already have been set through
        // ShowInspectionEntityListItems before a tap arrives.
        if (e.Position >= 0 && e.Position < Adapter.Count)
        {
            ObjectSelectionPresenter.OnInspectionEntityListItemSelected(Adapter[e.Position]);
        }
    }


    void HandleAttachClick(object sender, EventArgs e)
    {
        ObjectSelectionPresenter.SaveCurrentInspectionEntitySelection();        
    }

    private void HandleBackClick(object sender, EventArgs e)
    {
        OnBackPressed();
    }

    public override Java.Lang.Object OnRetainCustomNonConfigurationInstance()
    {
        var state = new MyStateSaver();

        // The same list and Type references are passed on to the next instance.
        state.InspectionEntityList = InspectionEntityList;
        state.InspectionEntityType = InspectionEntityType;

        return state;
    }

    #endregion

    #region Presenter

    public void ShowInspectionEntityListItems(List<InspectionEntityListItem> inspectionEntityList)
    {
        // The list is stored alongside the new adapter so that the retained state always matches
        // what is shown.
        Adapter = new ObjectSelectionAdapter(this, inspectionEntityList);
        InspectionEntityList = inspectionEntityList;
        ListView.Adapter = Adapter;
    }

    public void NavigateToInspectionEntityList(Type inspectionEntityType, string title, bool enableAddButton, bool enableEditButton, bool addEmptyItem, string emptyItemTitle, InspectionEntity parent)
    {
        InspectionEntityType = inspectionEntityType;
        HeaderTitle = title;
        ParentItem = parent;
        EnableAddButton = enableAddButton;

        // The selection fragment is added over selectionFrame with fade animations. Putting the
        // transaction on the back stack lets it be popped again.
        var topFragment = new ListItemSelectionFragmentOld(inspectionEntityType, title, enableAddButton, enableEditButton, addEmptyItem, emptyItemTitle, parent);
        var transaction = this.FragmentManager.BeginTransaction();
        transaction.SetCustomAnimations(global::Android.Resource.Animator.FadeIn, global::Android.Resource.Animator.FadeOut);
        transaction.Add(Resource.Id.selectionFrame, topFragment);
        transaction.AddToBackStack(null);
        transaction.Commit();
    }

	public void NavigateBackToInspectionEntitiesList()
	{
	}
	
    public void CloseObjectSelection()
    {
        OnBackPressed();
    }
	
    public void EnableDisableAttachButton(bool enabled)
    {
        btnAttach.Enabled = enabled;

        // Enabled alone doesn't change this button's text colour, so a different colour resource
        // is applied for each state.
        if (enabled)
        {
            btnAttach.SetTextColor(Resources.GetColor(Resource.Color.orangebuttoncolor));
        }
        else
        {
            btnAttach.SetTextColor(Resources.GetColor(Resource.Color.disableorange));
        }
    }
	
    public override bool OnCreateOptionsMenu(IMenu menu)
    {
        MenuInflater.Inflate(Resource.Menu.globalmenu, menu);
        return true;
    }

    public override bool OnMenuItemSelected(int featureId, IMenuItem item)
    {
        if (item.ItemId == Resource.Id.opt_logout)
        {
            SecurityFacade.Logout(Configuration);
        }

        // Returning true marks every menu item as handled, not only logout, and the base
        // implementation is never called.
        return true;
    }
	
    #endregion

    #region Nested Classes

	/// <summary>
	/// Derives from Java.Lang.Object because the retained instance is returned as one. It carries
	/// the list and the type across a configuration change.
	/// </summary>
	class MyStateSaver : Java.Lang.Object
	{
		public List<InspectionEntityListItem> InspectionEntityList { get; set; }
		public Type InspectionEntityType { get; set; }
	}
	
    #endregion
}
}
