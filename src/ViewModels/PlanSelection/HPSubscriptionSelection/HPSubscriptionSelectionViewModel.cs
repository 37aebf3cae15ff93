/*
 * Holds the chosen advanced plan id and opens the summary page with either that id or the fixed
 * starter id. The Back action always leads to the subscriptions page. A changed selection is saved
 * to local storage. Plan ids and price texts are fixed public fields.
 */
using Blazored.LocalStorage;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanSelection.HPSubscriptionSelection
{
	public class HPSubscriptionSelectionViewModel : AuthenticatedBaseViewModel
	{
		protected readonly ILocalStorageService _localStorageService;

		public int SelectedAdvancedPlan
		{
			get => _selectedAdvancedPlan;
			set
			{
				// Setting the same value returns early, so nothing is written to storage.
				if (_selectedAdvancedPlan == value)
				{
					return;
				}
				else
				{
					_selectedAdvancedPlan = value;
					_localStorageService.SetItemAsync("SelectedHPSubscription", value);
					OnPropertyChanged(nameof(SelectedAdvancedPlan));
				}
			}
		}

		public HPSubscriptionSelectionViewModel(
			INavigationManager navigationManager,
			IProgressService progressService,
			ILocalStorageService localStorageService,
			IBrowserHelper browserHelper)
			: base(progressService, navigationManager, browserHelper)
		{
			_localStorageService = localStorageService;
		}

		/// <summary>
		/// Always navigates and returns true.
		/// </summary>
		public override bool HandleCustomBack()
		{
			_navigationManager.NavigateTo("/manage-subscriptions", false, true);

			return true;
		}

		public void NavigateToSummaryWithAdvanced()
		{
			_navigationManager.NavigateTo($"/hp-plan-summary/{SelectedAdvancedPlan}", false, true);
		}

		public void NavigateToSummaryWithStarter()
		{
			// Uses the fixed starter id, 3, whatever advanced plan is selected.
			_navigationManager.NavigateTo($"/hp-plan-summary/{MockStarterId}", false, true);
		}

		#region Mock Data and Properities

		public int MockAdvancedPlanId1 = 1;

		public int MockAdvancedPlanId2 = 2;

		public int MockStarterId = 3;

		/// <summary>
		/// Starts at 1, which equals MockAdvancedPlanId1. Because equal values are ignored,
		/// choosing plan 1 first stores nothing.
		/// </summary>
		private int _selectedAdvancedPlan = 1;

		public string MockAdvancedPricePerYear = "$60";

		public string MockAdvancedPricePerMonth = "$4.99";

		public string MockAdvancedCalculationPerMonth = "Breaks down to $24.99/mo.";

		public string MockStarterPrice = "$0";

		#endregion
	}
}
