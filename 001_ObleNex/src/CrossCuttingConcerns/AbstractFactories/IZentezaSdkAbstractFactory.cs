/*
 * Declares one factory contract that returns controller instances for initialization, file
 * storage, database, device and app info, requests, settings, privacy, endpoints, placements,
 * MRAID, TPAT and mediation. Callers depend on these interfaces and not on concrete controller
 * types.
 */
using ObleNex.Controllers.ControllerInterfaces;
using ObleNex.Controllers.ControllerInterfaces.MRAID;
using ObleNex.Controllers.ControllerInterfaces.Privacy;
using ObleNex.Controllers.ControllerInterfaces.Placements;

namespace ObleNex.CrossCuttingConcerns.AbstractFactories;

internal interface IZentezaSdkAbstractFactory
{
    IInitializationController CreateInitializationController();
    /// <summary>
    /// Only file system creation takes an argument, so each call can ask for a controller tied to a
    /// given nameSpace string.
    /// </summary>
    IFileSystemController CreateFileSystemController(string nameSpace);
    IDatabaseController CreateDatabaseController();
    IDeviceInfoController CreateDeviceInfoController();
    IPublisherAppInfoController CreatePublisherAppInfoController();
    IRequestController CreateRequestController();
    IPersistentSettingsController CreatePersistentSettingsController();
    /// <summary>
    /// The general privacy controller is created apart from the GDPR, COPPA and CCPA controllers
    /// that follow.
    /// </summary>
    IPrivacyController CreatePrivacyController();
    IGdprController CreateGdprController();
    ICoppaController CreateCoppaController();
    ICcpaController CreateCcpaController();
    IEndpointController CreateEndpointController();
    IPlacementsController CreatePlacementsController();
    IMraidBridgePropertiesController CreateMraidBridgePropertiesController();
    IMraidCommandReceiverController CreateMraidCommandReceiverController();
    ITpatController CreateTpatController();
    IMediationController CreateMediationController();

}
