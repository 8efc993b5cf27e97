/*
 * Sends one promotion-code request at a time and, on success, refreshes profile and premium data
 * and reloads the screen before calling the caller's success callback. The answer is wired to
 * HandlePromotionResponse or HandlePromotionFailure, and either one clears the pending flag. A
 * ready result sends an analytics event and starts the reload chain. A result that is not ready
 * maps its result code to a localized message, shows an error dialog and calls onFailure.
 */
using System;
using PSG.Messaging;
using Svelto.ServiceLayer;
using UI.Loading;

internal sealed class PromotionClaimer
{
	/// <summary>
	/// Set on every RequestPromotion call and cleared only by the two answer handlers.
	/// </summary>
	private bool isRequestPending;

	[Svelto.IoC.Inject]
	internal IServiceRequestFactory RequestFactory
	{
		private get;
		set;
	}

	[Svelto.IoC.Inject]
	internal ITimestampListener Profile
	{
		private get;
		set;
	}

	[Svelto.IoC.Inject]
	internal GarageMediator Loader
	{
		private get;
		set;
	}

	[Svelto.IoC.Inject]
	internal PremiumTimer ServerTasks
	{
		private get;
		set;
	}

	[Svelto.IoC.Inject]
	internal AppConfig ScreenNavigator
	{
		private get;
		set;
	}

	public PromotionClaimer()
	{
	}

	public void RequestPromotion(string promotionId, Action<CodeValidationResult> onSuccess, Action onFailure)
	{
		// A call made while a request is pending is dropped, and neither of its callbacks ever
		// runs.
		if (!this.isRequestPending)
		{
			IRequest serviceRequest = this.RequestFactory.Create<IRequest, string>(promotionId);
			serviceRequest.SetAnswer(new ServiceAnswer<CodeValidationResult>(delegate(CodeValidationResult resp)
			{
				this.HandlePromotionResponse(resp, onSuccess, onFailure);
			}, delegate(ServiceBehaviour fail)
			{
				this.HandlePromotionFailure(fail, onFailure);
			}));
			serviceRequest.Execute();
		}
		this.isRequestPending = true;
	}

	private void HandlePromotionResponse(CodeValidationResult promotionResp, Action<CodeValidationResult> onSuccess, Action onFailure)
	{
		this.isRequestPending = false;
		if (promotionResp.GetIsReady())
		{
			AnalyticsEvents.SendPromoCodeActivated(promotionResp.GetTitle(), promotionResp.GetScore(), promotionResp.GetFooter());
			this.ReloadAfterPromotion(onSuccess, promotionResp);
		}
		else
		{
			string promotionStringId = this.GetPromotionErrorString(promotionResp.GetResultCode());
			ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString("PROMOTION_INVALID_PROMOTE_ERROR"), promotionStringId), null, false);
			if (onFailure != null)
			{
				onFailure();
			}
		}
	}

	/// <summary>
	/// Any code not listed keeps the generic invalid key; InvalidBundleId and InvalidPromotionId
	/// also map to that key.
	/// </summary>
	private string GetPromotionErrorString(PromotionResultCode rc)
	{
		string id = "PROMOTION_INVALID_PROMOTE_ERROR";
		switch (rc)
		{
		case PromotionResultCode.AlreadyAwarded:
			id = "PROMOTION_ALREADY_AWARDED_PROMOTE_ERROR";
			break;
		case PromotionResultCode.Consumed:
			id = "PROMOTION_ALREADY_CONSUMED_PROMOTE_ERROR";
			break;
		case PromotionResultCode.Expired:
			id = "PROMOTION_HAS_EXPIRED_PROMOTE_ERROR";
			break;
		case PromotionResultCode.InvalidBundleId:
			id = "PROMOTION_INVALID_PROMOTE_ERROR";
			break;
		case PromotionResultCode.InvalidPromotionId:
			id = "PROMOTION_INVALID_PROMOTE_ERROR";
			break;
		case PromotionResultCode.NotStarted:
			id = "PROMOTION_NOT_AVAILABLE_PROMOTE_ERROR";
			break;
		case PromotionResultCode.BundleIdAlreadyAwarded:
			id = "PROMOTION_BUNDLE_ALREADY_AWARDED_PROMOTE_ERROR";
			break;
		}
		return StringTableBase<StringTable>.Instance.GetString(id);
	}

	private void ReloadAfterPromotion(Action<CodeValidationResult> onSuccess, CodeValidationResult promotionResp)
	{
		// The premium refresh is started as a task without being awaited. onSuccess runs only
		// inside the loader's queued action, which is queued from the reload callback after
		// loading has started.
		this.Profile.RefreshTimestamp(null);
		TaskRunner.Instance.Run(this.ServerTasks.RefreshPremiumStatus(true));
		this.ScreenNavigator.Reload(delegate
		{
			this.Loader.StartLoading();
			this.Loader.QueuePendingAction(delegate
			{
				this.Loader.EditWithCallback(null);
				if (onSuccess != null)
				{
					onSuccess(promotionResp);
				}
			});
		});
	}

	private void HandlePromotionFailure(ServiceBehaviour failure, Action onFailure)
	{
		this.isRequestPending = false;
		// The failure dialog shows the service's own error title and body rather than a
		// string-table message.
		ErrorReporter.pdg(new DialogOptions(failure.errorTitle, failure.errorBody), null, true);
		if (onFailure != null)
		{
			onFailure();
		}
	}
}
