/*
 * Sorts a camera plan into one of five groups using three flags: IsAnnual, IsTieredPlan and
 * IsUnlimited. Non-tiered plans are monthly or annual, and standard or unlimited; every tiered
 * plan forms the fifth group. CanSwitchNotProSeriesPlan uses these groups to decide whether a
 * non-tiered current plan may move to a target plan.
 */
using System;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManagePlan
{
	public static class CameraPlanExtensions
	{
		/// <summary>
		/// "Standard" means a plan that is neither tiered nor unlimited.
		/// </summary>
		public static bool IsMonthlyStandard(this CameraDevicePlanModel cameraDevicePlanModel) => !cameraDevicePlanModel.IsAnnual && !cameraDevicePlanModel.IsTieredPlan && !cameraDevicePlanModel.IsUnlimited;
		public static bool IsMonthlyUnlimited(this CameraDevicePlanModel cameraDevicePlanModel) => !cameraDevicePlanModel.IsAnnual && !cameraDevicePlanModel.IsTieredPlan && cameraDevicePlanModel.IsUnlimited;
		public static bool IsAnnualStandard(this CameraDevicePlanModel cameraDevicePlanModel) => cameraDevicePlanModel.IsAnnual && !cameraDevicePlanModel.IsTieredPlan && !cameraDevicePlanModel.IsUnlimited;
		public static bool IsAnnualUnlimited(this CameraDevicePlanModel cameraDevicePlanModel) => cameraDevicePlanModel.IsAnnual && !cameraDevicePlanModel.IsTieredPlan && cameraDevicePlanModel.IsUnlimited;
		/// <summary>
		/// This is true for every tiered plan, whatever its IsAnnual and IsUnlimited values.
		/// </summary>
		public static bool IsProMonthlyOrAnnual(this CameraDevicePlanModel cameraDevicePlanModel) => cameraDevicePlanModel.IsTieredPlan;
		public static bool IsProMonthly(this CameraDevicePlanModel cameraDevicePlanModel) => cameraDevicePlanModel.IsTieredPlan && !cameraDevicePlanModel.IsAnnual;
		public static bool IsMonthlyPlan(this CameraDevicePlanModel cameraDevicePlanModel) => cameraDevicePlanModel.IsAnnual == false;
		public static bool IsAnnualPlan(this CameraDevicePlanModel cameraDevicePlanModel) => cameraDevicePlanModel.IsAnnual;
		/// <summary>
		/// A null target throws before the current plan is looked at. Each of the four non-tiered
		/// current types allows any tiered target and the other three non-tiered types, so the only
		/// false result is a target of the same type. For example, monthly standard to monthly
		/// standard returns false. A tiered current plan fails every branch and throws.
		/// </summary>
		public static bool CanSwitchNotProSeriesPlan(this CameraDevicePlanModel currentPlan, CameraDevicePlanModel switchedPlan)
		{
			if (switchedPlan == null)
			{
				throw new ArgumentNullException(nameof(switchedPlan));
			}

			if (currentPlan.IsMonthlyStandard())
			{
				return switchedPlan.IsMonthlyUnlimited() || switchedPlan.IsProMonthlyOrAnnual() || switchedPlan.IsAnnualUnlimited() || switchedPlan.IsAnnualStandard();
			}
			else if (currentPlan.IsAnnualStandard())
			{
				return switchedPlan.IsMonthlyUnlimited() || switchedPlan.IsProMonthlyOrAnnual() || switchedPlan.IsAnnualUnlimited() || switchedPlan.IsMonthlyStandard();
			}
			else if (currentPlan.IsMonthlyUnlimited())
			{
				return switchedPlan.IsAnnualStandard() || switchedPlan.IsProMonthlyOrAnnual() || switchedPlan.IsAnnualUnlimited() || switchedPlan.IsMonthlyStandard();
			}
			else if (currentPlan.IsAnnualUnlimited())
			{
				return switchedPlan.IsMonthlyStandard() || switchedPlan.IsProMonthlyOrAnnual() || switchedPlan.IsMonthlyUnlimited() || switchedPlan.IsAnnualStandard();
			}
			else
			{
				throw new NotSupportedException("This plan type is not supported for upgrade or downgrade");
			}
		}
	}
}
