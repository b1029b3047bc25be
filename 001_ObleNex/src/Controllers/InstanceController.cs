/*
 * Acts as a static service locator. Its constructor builds every controller through the supplied
 * abstract factory, stores each in a static property and then sets Instance, so other code reaches
 * controllers as InstanceController.X. Assignment order matters: InitializationController's
 * constructor reads PersistentSettingsController and subscribes to RequestController's event, so
 * both must already be assigned when the factory builds it. WaitForInitializers later awaits the
 * readiness of most controllers one by one, logging rather than failing when one is null.
 * Constructing another instance overwrites all the statics.
 */
using ObleNex.Controllers.ControllerInterfaces;
using ObleNex.Controllers.ControllerInterfaces.MRAID;
using ObleNex.Controllers.ControllerInterfaces.Placements;
using ObleNex.Controllers.ControllerInterfaces.Privacy;
using ObleNex.CrossCuttingConcerns.AbstractFactories;
using System;
using System.Threading.Tasks;

namespace ObleNex.Controllers;

internal class InstanceController
{
    #region Main API and Utility Methods
    /// <summary>
    /// Awaits in a fixed order, one after another, so a slow controller delays every later one. A
    /// null controller is logged and skipped. The first exception from any await is logged and ends
    /// the sequence, so the controllers after it are not awaited, and the method itself does not
    /// throw. Returned booleans are discarded, so a controller reporting false, such as a failed
    /// file-system setup, doesn't stop the rest. TpatController and MediationController are not
    /// awaited here.
    /// </summary>
    internal static async Task WaitForInitializers()
    {
        try
        {
            if (PersistentSettingsController != null)
            {
                await PersistentSettingsController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("PersistentSettingsController is null!");
            }

            if (FileSystemController != null)
            {
                await FileSystemController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("FileSystemController is null!");
            }

            if (DatabaseController != null)
            {
                await DatabaseController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("DatabaseController is null!");
            }

            if (RequestController != null)
            {
                await RequestController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("RequestController is null!");
            }

            if (InitializationController != null)
            {
                await InitializationController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("InitializationController is null!");
            }

            if (DeviceInfoController != null)
            {
                await DeviceInfoController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("DeviceInfoController is null!");
            }

            if (PublisherAppInfoController != null)
            {
                await PublisherAppInfoController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("PublisherAppInfoController is null!");
            }

            if (PrivacyController != null)
            {
                await PrivacyController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("PrivacyController is null!");
            }

            if (CoppaController != null)
            {
                await CoppaController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("CoppaController is null!");
            }

            if (GdprController != null)
            {
                await GdprController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("GdprController is null!");
            }

            if (CcpaController != null)
            {
                await CcpaController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("CcpaController is null!");
            }

            if (EndpointController != null)
            {
                await EndpointController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("EndpointController is null!");
            }

            if (PlacementsController != null)
            {
                await PlacementsController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("PlacementsController is null!");
            }

            if (MraidBridgePropertiesController != null)
            {
                await MraidBridgePropertiesController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("MraidBridgePropertiesController is null!");
            }

            if (MraidCommandReceiverController != null)
            {
                await MraidCommandReceiverController.WaitUntilReady();
            }
            else
            {
                CrossCuttingConcerns.Instrumentation.LogError("MraidCommandReceiverController is null!");
            }
        }
        catch (Exception e)
        {
            CrossCuttingConcerns.Instrumentation.LogException(e);
        }

    }
    #endregion

    /// <summary>
    /// Each static is assigned as soon as its controller is created. A factory method can therefore
    /// reach the controllers created before it through these properties, but sees null for the
    /// later ones.
    /// </summary>
    public InstanceController(string nameSpace, IZentezaSdkAbstractFactory abstractFactory)
    {
        NameSpace = nameSpace;
        PersistentSettingsController = abstractFactory.CreatePersistentSettingsController();
        FileSystemController = abstractFactory.CreateFileSystemController(NameSpace);
        DatabaseController = abstractFactory.CreateDatabaseController();
        RequestController = abstractFactory.CreateRequestController();
        InitializationController = abstractFactory.CreateInitializationController();
        DeviceInfoController = abstractFactory.CreateDeviceInfoController();
        PublisherAppInfoController = abstractFactory.CreatePublisherAppInfoController();
        PrivacyController = abstractFactory.CreatePrivacyController();
        CoppaController = abstractFactory.CreateCoppaController();
        GdprController = abstractFactory.CreateGdprController();
        CcpaController = abstractFactory.CreateCcpaController();
        EndpointController = abstractFactory.CreateEndpointController();
        PlacementsController = abstractFactory.CreatePlacementsController();
        MraidBridgePropertiesController = abstractFactory.CreateMraidBridgePropertiesController();
        MraidCommandReceiverController = abstractFactory.CreateMraidCommandReceiverController();
        TpatController = abstractFactory.CreateTpatController();
        MediationController = abstractFactory.CreateMediationController();

        // Instance is set only after every controller exists. If a factory method throws, the
        // statics assigned before it stay set and Instance keeps its previous value.
        Instance = this;
        CrossCuttingConcerns.Instrumentation.LogMessage($"ObleNex Version {Models.VersionStringModels.SdkVersion}");
    }

    #region Properties
    /// <summary>
    /// Set by the constructor and passed to the file-system controller; it stays empty until an
    /// instance is built.
    /// </summary>
    public static string NameSpace { get; private set; } = string.Empty;

    #endregion
    #region Controller Access Properties
    /// <summary>
    /// Unlike the others, this setter is public, so any code with access to this internal class can
    /// swap the file-system controller after construction.
    /// </summary>
    public static IFileSystemController FileSystemController { get; set; } = null;
    public static IDatabaseController DatabaseController { get; private set; } = null;
    public static IInitializationController InitializationController { get; private set; } = null;
    public static IDeviceInfoController DeviceInfoController { get; private set; } = null;
    public static IPublisherAppInfoController PublisherAppInfoController { get; private set; } = null;
    public static IRequestController RequestController { get; private set; } = null;
    public static IPrivacyController PrivacyController { get; private set; } = null;
    public static IPersistentSettingsController PersistentSettingsController { get; private set; } = null;
    public static ICoppaController CoppaController { get; private set; } = null;
    public static IGdprController GdprController { get; private set; } = null;
    public static ICcpaController CcpaController { get; private set; } = null;
    public static IEndpointController EndpointController { get; private set; } = null;
    /// <summary>
    /// This one and the four below have internal setters, so code in the same assembly can replace
    /// them after construction.
    /// </summary>
    public static IPlacementsController PlacementsController { get; internal set; } = null;
    public static IMraidBridgePropertiesController MraidBridgePropertiesController { get; internal set; } = null;
    public static IMraidCommandReceiverController MraidCommandReceiverController { get; internal set; } = null;
    public static ITpatController TpatController { get; internal set; } = null;
    public static IMediationController MediationController { get; internal set; } = null;
    /// <summary>
    /// Refers to the most recently constructed instance; null until the first constructor finishes.
    /// </summary>
    public static InstanceController Instance { get; private set; } = null;
    #endregion
}
