/*
 * Enumerations shared across the console. MAN_TYPE keys the managers and viewers, REQ_TYPE names
 * the requests SystemMan.Request handles, and SERVICE_STATUS is a manager's state. The names of
 * LANGUAGE_TYPE must match the Language.txt header columns, because Enum.Parse turns those columns
 * into values.
 */
namespace CommonLib
{
    public enum MAN_TYPE
    {
        SystemMan,
        DataMan,
        MediaMan,
        VmgCtrlMan,
        TSMan,
        ControlDeviceMan,
        BackUpService,
        TourService,
        LiveViewer,
        SearchViewer,
        EventViewer,
        MapViewer,
        PluginViewer,
        SetupViewer,
        NoticeViewer,
        HealthCheck,
        DockingManager,
    }

    public enum REQ_TYPE
    {
        REQ_ACTIVATE,
        REQ_SHOW_VIEWER,
        REQ_LOCK,
        REQ_LOG_OUT,
    }

    public enum SERVICE_STATUS
    {
        ServiceOut,     // not started, or stopped
        ServiceReady,   // started, no operator session
        ServiceIn,      // operator session active
    }

    public enum MODEL_TYPE
    {
        OTS,
    }

    public enum LANGUAGE_TYPE
    {
        ENGLISH = 1,
        KOREAN = 2,
    }
}
