/*
 * Drives startup configuration. Start stores the caller's success and failure handlers, copies
 * settings from the config, points the endpoint controller at the config path and sends the config
 * request. The reply arrives separately through the request controller's RequestComplete event,
 * which the constructor subscribes to. Responses from other groups are ignored, and network errors
 * raise the failure handler. A config response goes to ApplyConfig, which registers placements,
 * refresh time, the ad-id flag, GDPR and mediation settings and endpoints. It then raises the
 * success handler with the parsed placements.
 */
using ObleNex.CrossCuttingConcerns;
using ObleNex.CrossCuttingConcerns.Utilities;
using ObleNex.Models;
using ObleNex.Models.ServerModels;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.ServerModels.Responses.JSON;

using ObleNex.Public;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObleNex.Controllers;

internal class InitializationController : ControllerInterfaces.IInitializationController
{
    #region EventHandlers
    private EventHandler<InitializationSuccessEventArgs> OnInitCompleted;
    private EventHandler<InitializationFailureEventArgs> OnInitFailed;
    #endregion

    #region Properties
    private object m_syncObject = new object();
    #region RefreshTime
    /// <summary>
    /// Default value, replaced by ApplyConfig with the refresh time parsed from each config
    /// response.
    /// </summary>
    private long RefreshTime { get; set; } = 86400000L;
    #endregion
    #region PlatformDisableAdId
    /// <summary>
    /// Has no storage of its own: reads and writes go straight to PersistentSettingsController. The
    /// assignments in the constructor and in Start copy that same property into itself, so they
    /// write back the value already stored.
    /// </summary>
    public bool PlatformDisableAdId
    {
        get => InstanceController.PersistentSettingsController.PlatformDisabledAdId;
        set => InstanceController.PersistentSettingsController.PlatformDisabledAdId = value;
    }
    #endregion
    #region PublisherDisabledAshwid
    public bool PublisherDisabledAshwid { get; set; } = false;
    #endregion
    #region HeartbeatEnabled
    public bool HeartbeatEnabled { get; set; } = false;
    #endregion
    #region LastConfigResponse
    /// <summary>
    /// Guarded by m_syncObject, the same lock GetDataAsDictionary takes, so callers on other
    /// threads see a complete reference.
    /// </summary>
    private ConfigResponse LastConfigResponse
    {
        get
        {
            lock (m_syncObject)
            {
                return m_lastConfigResponse;
            }
        }
        set
        {
            lock (m_syncObject)
            {
                m_lastConfigResponse = value;
            }
        }
    }
    private ConfigResponse m_lastConfigResponse = new ConfigResponse();
    #endregion
    #endregion

    public InitializationController()
    {
        PlatformDisableAdId = InstanceController.PersistentSettingsController.PlatformDisabledAdId;
        GetCachedConfigResponse();

        // Removing before adding keeps this instance's handler from being attached twice, so one
        // config response is applied only once.
        InstanceController.RequestController.RequestComplete -= RequestController_RequestComplete;
        InstanceController.RequestController.RequestComplete += RequestController_RequestComplete;
    }

    #region Event Handlers
    /// <summary>
    /// Runs for every completed request, but only responses whose original request is in the config
    /// group are handled. The cast assumes every config-group response is a ConfigResponse. An
    /// invalid cast, or any exception thrown by ApplyConfig (including its rethrown parse failure),
    /// is caught and logged here and goes no further.
    /// </summary>
    private void RequestController_RequestComplete(object? sender, ResponseBase response)
    {
        try
        {
                if (response.OriginalRequest.Group != InstanceController.RequestController.ConfigGroup)
                {
                    return;
                }

            if (response.Result == NetworkResultStatus.ERROR)
            {
                Instrumentation.LogError("Didn't get /config response - got network error");
                Exception exception = new InvalidOperationException("Failed to get /config response!");
                OnInitFailed?.Invoke(this, new InitializationFailureEventArgs(exception));
                return;
            }


                ApplyConfig((ConfigResponse)response);
            }
        catch (Exception e)
        {
            Instrumentation.LogException(e);
        }
        }
        #endregion
        #region Main API and Utility Methods

    /// <summary>
    /// Placements must be parsed before the success event, because the event args are built from
    /// response.Placements, which GetPlacementsInfo replaces. On a parse failure the failure
    /// handler is raised and the exception is rethrown before any setting below is changed.
    /// </summary>
    private void ApplyConfig(ConfigResponse response)
    {
        var parser = new ParseConfigResponseModel(response.ResponseAsString);

        if (parser.FailedToParse())
        {
            Exception exception = new InvalidOperationException("ApplyConfig failed to parse response!");
            OnInitFailed?.Invoke(this, new InitializationFailureEventArgs(exception));
            throw exception;
        }

        GetPlacementsInfo(response, parser);

        RefreshTime = parser.GetRefreshTime();
        PlatformDisableAdId = parser.GetDisableAdId();
        InstanceController.PersistentSettingsController.PlatformDisabledAdId = PlatformDisableAdId;

        InstanceController.GdprController.GetGdprSettingsFromConfigResponse(response, parser);
        InstanceController.MediationController.UpdateAfterConfigResponse(response, parser);
        HeartbeatEnabled = parser.GetHeartbeatEnabled();

        GetAllEndpoints(parser);

        var eventArgs = new InitializationSuccessEventArgs(response.Placements.ToArray());
        // An exception thrown by a success handler is logged and turned into a failure callback,
        // so one config response can raise both handlers.
        try
        {
            OnInitCompleted?.Invoke(this, eventArgs);
        }
        catch (Exception ex)
        {
            Instrumentation.LogException(ex);
            OnInitFailed?.Invoke(this, new InitializationFailureEventArgs(ex));
        }
    }

    private static void GetAllEndpoints(ParseConfigResponseModel parser)
    {
        InstanceController.EndpointController.AdsEndpoint = parser.GetAdEndpoint();
        InstanceController.EndpointController.LogEndpoint = parser.GetLogEndpoint();
        InstanceController.EndpointController.NewEndpoint = parser.GetNewEndpoint();
        InstanceController.EndpointController.EarlyRewardEndpoint = parser.GetEarlyRewardEndpoint();
        InstanceController.EndpointController.SdkBiEndpoint = parser.GetSdkBiEndpoint();
    }

    /// <summary>
    /// Replaces any earlier list on the response. Null placements are logged and skipped: with 3
    /// placements and index 1 null, two are registered with PlacementsController and two end up in
    /// response.Placements.
    /// </summary>
    private static void GetPlacementsInfo(ConfigResponse response, ParseConfigResponseModel parser)
    {
        response.Placements = new List<PlacementConfigFromServer>();
        int count = parser.GetNumPlacements();
        for (int i = 0; i < count; i++)
        {
            var placement = parser.GetPlacementByIndex(i);
            if (placement == null)
            {
                Instrumentation.LogError("Got bad placement info from Platform.");
                continue;
            }

            var placementInfo = new PlacementConfigFromServer
            {
                Name = parser.GetReferenceIdFromPlacement(placement),
                IsAutoCached = parser.GetAutoCachedFromPlacement(placement),
                IsIncentivized = parser.GetIsIncentivizedFromPlacement(placement),
                IsHeaderBidding = parser.GetIsHeaderBiddingFromPlacement(placement),
                MaxHeaderBiddingCache = parser.GetMaxHbCacheFromPlacement(placement)
            };

            InstanceController.PlacementsController.AddPlacement(placementInfo);
            response.Placements.Add(placementInfo);
        }
    }
    #endregion

    /// <summary>
    /// The handlers replace any from an earlier Start call and are raised later from
    /// RequestController_RequestComplete. A true result means only that the config request was sent
    /// without throwing, not that the config was applied.
    /// </summary>
    public async Task<bool> Start(string appID, ObleNexConfig config, EventHandler<InitializationSuccessEventArgs> onInitCompleted, EventHandler<InitializationFailureEventArgs> onInitFailed)
    {
        OnInitCompleted = onInitCompleted;
        OnInitFailed = onInitFailed;

        // Taken from the caller's config on every start, so it reflects the latest ObleNexConfig.
        InstanceController.InitializationController.PublisherDisabledAshwid = config.PublisherDisabledAshwidTracking;
        PlatformDisableAdId = InstanceController.PersistentSettingsController.PlatformDisabledAdId;
        // ApiEndpoint may be null, in which case null is passed on to the endpoint controller.
        InstanceController.EndpointController.AddConfigPathToUrl(config.ApiEndpoint?.AbsoluteUri);

        if (!await GetNewConfigOrApplyOldConfig(onInitFailed))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only sends a new request. If sending throws, the failure handler is raised and false is
    /// returned; this method has no fallback to an earlier config.
    /// </summary>
    private async Task<bool> GetNewConfigOrApplyOldConfig(EventHandler<InitializationFailureEventArgs> onInitFailed)
    {
        try
        {
            await InstanceController.RequestController.SendConfigRequest();
            return true;
        }
        catch (Exception ex)
        {
            onInitFailed?.Invoke(this, new InitializationFailureEventArgs(ex));
            Instrumentation.LogException(ex);
            return false;
        }
    }

    /// <summary>
    /// Resets the field to an empty ConfigResponse directly, without the lock; it is only reached
    /// from the constructor.
    /// </summary>
    private void GetCachedConfigResponse()
    {
        m_lastConfigResponse = new ConfigResponse();
    }

    /// <summary>
    /// Returns a fresh dictionary on each call, holding the stored config extension under
    /// ext[config_extension], the same key MediationController sends.
    /// </summary>
    public IDictionary<string, string> GetDataAsDictionary()
    {
        lock (m_syncObject)
        {
                var ret = new Dictionary<string, string>()
              {
                { "ext[config_extension]",  InstanceController.PersistentSettingsController.ConfigExtension }
              };

                return ret;
        }
    }

    /// <summary>
    /// Completes at once with true, because this controller has no asynchronous setup to wait for.
    /// </summary>
    public async Task<bool> WaitUntilReady()
    {
        await Task.CompletedTask;
        return true;
    }


}
