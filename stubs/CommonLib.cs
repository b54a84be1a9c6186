// Stand-in for the maker's CommonLib library (data model, DataCenter, Language, INI and Win32
// helpers, manager interfaces). Written from the calls DllLiveViewMan makes; only those members.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonLib.Channels;
using CommonLib.Control;

namespace CommonLib
{
    public enum MAN_TYPE { NONE, WIN_LCM, DASVIEW, MONITOR_ENV, LVM, LIVE = LVM, LIVE_VIEW_MAN = LVM }

    public enum REQ_TYPE
    {
        NONE, _START_SERVICE, START_VIEWER, ADD_OBJECT, DELETE_OBJECT, UPDATE_OBJECT, GET_OBJECT, GET_ENVIRONMENT, GET_CONFIG, SAVE_CONFIG,
        START_RECORDER, STOP_RECORDER, DEVICE_RECORD, DEVICE_RECORD_STOP, MEDIA_OPEN, MEDIA_CLOSE, MEDIA_TALK, _IV_RULE_INFO, SHOW_VIEWER,
        GET_INDEX_COUNT, PTZ_CONTROL, PTZ_PRESET, BROADCAST_MESSAGE, _REQ_GROUP_INFO, PTZ_AUTHORITY, START_SEQUENCE, STOP_SEQUENCE,
        TALK_START, TALK_STOP, STOP_SEQUENCE_ALL, ABORT_SEQUENCE, LOAD_SVG, GET_MONITOR_MAP_INFO, GET_MONITOR_MAP_NODE_INFO,
        GET_MONITOR_MAP_LIST, UPDATE_MONITOR_MAP, START_CONTROLLER, STOP_CONTROLLER, THUMBNAIL_IMAGE, VIDEOTOOLS_CONFIG,
        OPEN_METADATA, CLOSE_METADATA, REQ_META_DATA_OPEN = OPEN_METADATA, REQ_META_DATA_CLOSE = CLOSE_METADATA,
        REQ_PTZ_CONTROL, USR_RECEIVE_FROM_VM_MSG, EVENTPOPUPVIEW, EPOS_POPUPVIEW, REQ_SCREEN_SELECT, REQ_IMV_SELECT,
        REQ_IMV_SCREEN_SELECT, REQ_SET_MONITOR_INDEX, REQ_CHANGE_SCREEN, REQ_DEVICE_BASE, REQ_EVENT_LOG_TAG_INSERT,
        INSTANT_EVETN_VIEW_EX, PLAY_EVENT_MESSAGE, PLAY_SINGLE, EVENT_EVENTLOG_CLICK_GROW_BUTTON, EVENT_COUNT_NOTIFY,
        EVT_HIDE_SEQUENCE_POPPLAYER, BAR_MENU_LOCK, BAR_LOGIN, BAR_LOGOUT, MONITOR_PTZ_CONTROL, MULTI_MONITOR, REQUEST_SET, REQUEST_CLOSE
    }

    public enum SUB_REQ_TYPE
    {
        NONE, ALL_DATA, ENVIRONMENT, MONITORED_ITEMS_ARRANGEMENT, MULTIMONITOR_INFO, PLAY_EPOS_CAMERAS, RDO_LIVEPTZ, REQUEST_SVMC,
        REQUEST_VM, REQ_DEVICE_GET, REQ_NUMBER_MULTI, REQ_SYSTEM_PROPERTY
    }

    public enum EVENT_TYPE : uint
    {
        EVENT_COMMAND_NULL, SERVICE_START, SERVICE_HIDE, SERVICE_SHOW, LOGIN, LOGOUT, INSERT_OBJECT, DEL_OBJECT, UPDATE_OBJECT,
        UI_NOTIFY_EVENT, UI_NOTIFY_DEVICE_CONNECT, UI_NOTIFY_DEVICE_DISCONNECT,
        EVENT_TYPE_LIVE_POSRECEIPT = UI_NOTIFY_DEVICE_CONNECT, EVENT_TYPE_LIVE_POSRECEIPT_CLOSE = UI_NOTIFY_DEVICE_DISCONNECT,
        UI_NOTIFY_DEVICE_CONFIG_CHANGED, UI_NOTIFY_USER_CONFIG_CHANGED, UI_NOTIFY_BROADCAST, MONITOR_MEDIA_RECORD, MONITOR_SQ_START,
        MONITOR_SQ_STOP, MONITOR_RESET_VIEW, UI_NOTIFY_EVENT_TABLE_CHANGED, UI_NOTIFY_EVENT_ADD_CHANGED, UI_NOTIFY_EVENT_DEL_CHANGED,
        UI_NOTIFY_MULTIMONITOR, UI_NOTIFY_PLAYING_MENU_ENABLE, MULTI_MONITOR, MONITOR_PAGE_LIST, NETWORK_CONNECT_STATUS,
        UI_NOTIFY_EVENT_ACTION, EVENT_COMMAND_INSTANTVIEWER = UI_NOTIFY_EVENT_ACTION, MONITOR_PTZ_CONTROL, UI_NOTIFY_EVENT_ALARM_ACTION,
        LOG_RECEIVED, UI_VIRTUAL_MATRIX_REBUILD, NETWORK_FRAME_MISS, STREAM_FRAME_TIMEOUT, MONITOR_VIDEO_DECODER_FRAME, DEVICE_CONNECTION_STATUS,
        EVENT_ACTION_EMERGENCY, EVENT_DETECT_COMMAND, EVENT_LOG_COMMAND, EVENT_DETECT_SENSOR_IN, EVENT_TYPE_LIVE_DEVICE,
        Res_RECORDER_START, REQ_RECORDER_STOP, SYSTEM_LOG, USER_LOG, EXPORT_COMPLETE
    }

    public enum SUB_EVENT_TYPE
    {
        NONE, DEVICE_PTZ_AUTHORIZE_APPLY, DEVICE_PTZ_AUTHORIZE_RELEASE, MULTIMINITOR_DESTROY, MULTIMONITOR_CREATE,
        MULTIMONITOR_SELECTED_CHANGED, NETWORK_DISCONNECT, SUB_EVENT_ASSIGN_DEC, SUB_EVENT_CLEARVIEW, SUB_EVENT_MODIFY_USERGROUP,
        SUB_EVENT_UPDATE_SEQLAYOUT, SUB_EVENT_UPDATE_SYSTEM, SUB_EVENT_UPDATE_WS
    }

    public enum RES_CODE { SUCESS, RES_SUCCESS = SUCESS, RESPONSE_OK = SUCESS, RESPONSE_NG, ONCE_WAIT, CMS_INSUFFICIENT_STORAGE = 1063 }

    public enum SERVICE_STATUS
    {
        NONE, START, SERVICE_STATUS_START = START, RUN, RUNNING = RUN, PAUSED, SERVICE_PAUSE = PAUSED, HIDDEN,
        SERVICE_STOP, SERVICE_STATUS_STOP = SERVICE_STOP
    }

    public enum ERROR { MOST_ERROR_SUCCESS = 0, MOST_ERROR_ERROR = -1, MOST_ERROR_E_POINTER = -2 }

    public enum CHANNEL_TYPE { NONE, SITE, RECORDER, CT_RECORDER = RECORDER, CAMERA, SENSOR, EPOS }

    [Flags]
    public enum CHANNEL_SUBTYPE : long { NONE = 0, SONY_CAM = 1, INTEGRATED_MODULE = 2 }

    public enum SCREEN_MODE
    {
        SINGLE_MODE, SPLIT_MODE, SEQUENCE_MODE, DUAL_MODE, HALF_MODE, MAP, MAPS = MAP, AERIAL, VMS_LAYOUT, CLOSED_MODE,
        PANORAMA, PANORAMA_MODE = PANORAMA, PANORAMA_VIEW = PANORAMA
    }

    public enum LAYOUT_PATTERN
    {
        LAYOUT_1_1, LAYOUT_2_2, LAYOUT_3_3, LAYOUT_4_4, LAYOUT_5_5, LAYOUT_6_6, LAYOUT_7_7, LAYOUT_8_8,
        LAYOUT_PATTERN_1X1 = LAYOUT_1_1, LAYOUT_PATTERN_2X2 = LAYOUT_2_2, LAYOUT_PATTERN_3X3 = LAYOUT_3_3, LAYOUT_PATTERN_4X4 = LAYOUT_4_4,
        LAYOUT_PATTERN_5X5 = LAYOUT_5_5, P5x5 = LAYOUT_5_5, LAYOUT_PATTERN_6X6 = LAYOUT_6_6, LAYOUT_PATTERN_7X7 = LAYOUT_7_7,
        LAYOUT_PATTERN_8X8 = LAYOUT_8_8, LAYOUT_5_4 = 8, LAYOUT_6_5, LAYOUT_RIGHT_TOP_2BIG6, LAYOUT_SQUARE_CENTER_2BIG6,
        LAYOUT_LEFT_BOTTOM_1BIG7, LAYOUT_UP21_DW8, LAYOUT_RIGHT_DW21_UP8, LAYOUT_SQUARE_CENTER_3BIG10, LAYOUT_LEFT_BOTTOM_2BIG12,
        LAYOUT_SQUARE_CENTER_1B10, LAYOUT_RIGHT_BOTTOM_1BIG12, LAYOUT_RIGHT_TOP_3BIG12, LAYOUT_SQUARE_CENTER_5BIG12
    }

    [Flags]
    public enum USER_CAP : ulong { NONE = 0, VIEWER = 1, PTZ = 2, ALARM_OUT = 4, MINIMAL_VMM = 8, SEQUENCE_POPUP = 16, EVT_BOOK = 32 }

    public enum PTZ_COMMAND { NONE, CMD_FISHEYE, CMD_FISHEYE_VIEW, CMD_PREPOSITION, PTZ_ABSOLUTE }

    public enum PTZ_ACTION
    {
        PTZ_ACTION_NONE, PAN_PLUS, PAN_MINUS, TILT_PLUS, TILT_MINUS, ZOOM_PLUS, ZOOM_MINUS, FOCUS_PLUS, FOCUS_MINUS, REL_ZOOM_FLUS,
        REL_ZOOM_MINUS, ABS_MOVE, REL_MOVE, FISHEYE_AREA_ZOOM, FISHEYE_AREA_ZOOM_ON, FISHEYE_AREA_ZOOM_OFF, PRESETSET, PRESET_MOVE,
        ACTION_ABS_SYNC, ACTIVATE_ABS, INACTIVATE_ABS, KEY_UP, KEY_UP_ON, KEY_DOWN_ON, KEY_LEFT_ON, KEY_RIGHT_ON, KEY_LEFT_UP,
        KEY_RIGHT_UP, KEY_LEFT_DOWN, KEY_RIGHT_DOWN, KEY_ZOOM_IN, KEY_ZOOM_OUT
    }

    public enum CONFIRM_STATUS { NONE, NEW, CONFIRM, CONFIRM_STATUS_WAIT, FAIL_CONFIRM }

    public enum CONTROLLER_COMMAND
    {
        ENABLE, CONTROLLER_COMMAND_LAYOUT, CONTROLLER_COMMAND_MODE, CONTROLLER_COMMAND_LAYOUT_SEQ_MODE, CONTROLLER_COMMAND_UNUSED_COMMAND1,
        CONTROLLER_COMMAND_PIP_BACKUP, CONTROLLER_COMMAND_PIP_TOP, CONTROLLER_COMMAND_PIP_BOTTOM, CONTROLLER_COMMAND_PIP_LEFT,
        CONTROLLER_COMMAND_PIP_RIGHT, CONTROLLER_COMMAND_PIP_SCALE, CONTROLLER_COMMAND_PIP_MOVE, CONTROLLER_COMMAND_PIP_CANCEL,
        CONTROLLER_COMMAND_ALL_CLEAR_MONITOR, CONTROLLER_COMMAND_LAYOUT_DISPLAYMODE, CONTROLLER_COMMAND_MEDIA_OPEN,
        CONTROLLER_COMMAND_ALL_CLEAR_CAM, CONTROLLER_COMMAND_TILE, CONTROLLER_COMMAND_FULL_SCREEN, CONTROLLER_COMMAND_BACKUP_ADD,
        CONTROLLER_COMMAND_MONITOR_SELECTION, CONTROLLER_COMMAND_JOYSTIC_X, CONTROLLER_COMMAND_JOYSTIC_Y, CONTROLLER_COMMAND_JOYSTIC_Z,
        CONTROLLER_COMMAND_TOUR_MODE, CONTROLLER_COMMAND_NEXT_TOUR
    }

    public enum CONTROLLER_MODEL { CONTROLLER_MODEL_SIMPLE, CONTROLLER_MODEL_AVM, CONTROLLER_MODEL_MATRIX }
    public enum CONTROLLER_TARGET_MODE { CONTROLLER_TARGET_MODE_LIVE, CONTROLLER_TARGET_MODE_VMM }
    public enum CONTROLLER_SUBCOMMAND { NONE, CONTROLLER_SUBCOMMAND_UP, CONTROLLER_SUBCOMMAND_DOWN }

    public enum CONTROLLER_TARGET_DISPLAYMODE
    {
        CONTROLLER_TARGET_DISPLAYMODE_1 = 1, CONTROLLER_TARGET_DISPLAYMODE_4 = 4, CONTROLLER_TARGET_DISPLAYMODE_9 = 9,
        CONTROLLER_TARGET_DISPLAYMODE_16 = 16, CONTROLLER_TARGET_DISPLAYMODE_25 = 25, CONTROLLER_TARGET_DISPLAYMODE_36 = 36,
        CONTROLLER_TARGET_DISPLAYMODE_48 = 48, CONTROLLER_TARGET_DISPLAYMODE_64 = 64
    }

    public enum STREAM_TYPE { MAIN, STREAM_TYPE_MEDIA, STREAM_TYPE_SUB, STREAM_TYPE_TOUR, INSTANT_REQ, ST_META }
    public enum CAMERA_VIEW_MODE { SINGLE_VIEW, QUAD_VIEW }
    public enum RECORD_FILE_TYPE { NATIVE, AVI }
    public enum LICENSE_FEATURE_ID { NONE, CELL }
    public enum ADDRESS_TYPE { AT_PEER }
    public enum WindowActiveMessage { WA_INACTIVE = 0, WA_ACTIVE = 1, WA_CLICK = 2 }
    public enum item_State { NONE }
    public enum InstantReqType { INST_TYPE_EVENT_2 = 2 }
    public enum MonitorListIndex { MAIN_SCREEN_MONITOR = 1 }
    public enum LANGUAGE_TYPE { ENGLISH, KOREAN }

    public class BaseObj
    {
        public Guid Uuid;
        public Guid ParentUuid;
        public string Name = "";
    }

    public class RequestObj : BaseObj
    {
        public REQ_TYPE m_nCommand;
        public SUB_REQ_TYPE m_nSubCommand;
        public int m_nParam;
        public RES_CODE m_nResCode;
        public uint m_nScreenID;
        public Guid m_nNodeUuid;
        public MAN_TYPE m_DestMan;
        public uint m_nSeqID;
        public List<BaseObj> m_lstData = new List<BaseObj>();
        public List<MAN_TYPE> m_lstRequestor = new List<MAN_TYPE>();

        public RequestObj() { }
        public RequestObj(REQ_TYPE nCommand) { m_nCommand = nCommand; }
        public RequestObj(REQ_TYPE nCommand, SUB_REQ_TYPE nSubCommand) { m_nCommand = nCommand; m_nSubCommand = nSubCommand; }

        public void PushRequestor(MAN_TYPE nManType) { m_lstRequestor.Add(nManType); }
    }

    public class EventObj : BaseObj
    {
        public EVENT_TYPE m_nCommand;
        public SUB_EVENT_TYPE m_nSubCommand;
        public Guid m_Uuid;
        public RES_CODE m_nResCode;
        public int m_nParam;
        public CONFIRM_STATUS m_nStatus;
        public List<BaseObj> m_lstData = new List<BaseObj>();

        public EventObj() { }
        public EventObj(EVENT_TYPE nCommand) { m_nCommand = nCommand; }
    }

    public class MediaFrame
    {
        public ulong m_nTimeStamp;
    }

    public class MetaInfo
    {
        public byte[] m_btMetaData;
    }

    public class MediaObj : BaseObj
    {
        public Guid m_Uuid;
        public uint m_nScreenID;
        public List<MediaFrame> m_lstFrame = new List<MediaFrame>();
        public MetaInfo m_MetaInfo;
    }

    public class MetaFrame
    {
        public byte[] m_btFrame;
        public ulong m_nTimeStamp;
    }

    public struct SYSTEM_TIME
    {
        public int wYear, wMonth, wDay, wHour, wMinute, wSecond, wMilliseconds;
        public byte bDST;

        public SYSTEM_TIME(int nYear, int nMonth, int nDay, int nHour, int nMinute, int nSecond, int nMilliseconds)
        {
            wYear = nYear; wMonth = nMonth; wDay = nDay; wHour = nHour; wMinute = nMinute; wSecond = nSecond; wMilliseconds = nMilliseconds;
            bDST = 0;
        }
    }

    /// <summary>A device's time zone, backed by a .NET TimeZoneInfo.</summary>
    public class TimeZoneInfo2
    {
        private TimeZoneInfo m_TimeZone;

        public TimeZoneInfo2(TimeZoneInfo tz) { m_TimeZone = tz; }

        public TimeZoneInfo GetTimeZoneInfo() { return m_TimeZone; }

        public bool IsDaylightSavingTime(DateTime dt) { return m_TimeZone.IsDaylightSavingTime(dt); }
    }

    public class Site : BaseUnit
    {
        public Site() { ChannelType = CHANNEL_TYPE.SITE; }
    }

    public static class CommUtil
    {
        public static string GetDefaultFont() { return "Tahoma"; }

        /// <summary>Form names whose activation dims this window's title bar.</summary>
        public static bool ChangeTilteEnable(string strName) { return !string.IsNullOrEmpty(strName); }

        public static DateTime ConvertTimeTToDateTime(long nTime, DateTimeKind kind)
        {
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(nTime);
            return kind == DateTimeKind.Local ? dt.ToLocalTime() : dt;
        }

        public static EVENT_TYPE GetEventType(Log log) { return (EVENT_TYPE)log.m_nType; }
    }

    public static class INI_VALUE
    {
        public const int MAX_SEQUENCE_SPLIT = 25;
        /// <summary>Separate PTZ authority (the server grants PTZ per camera); off by default.</summary>
        public static bool PTZ_AUTHOLIZE = false;
    }

    /// <summary>Reads and writes a real INI file, UI_CONFIG.ini beside the program.</summary>
    public static class UI_INI_CONFIG
    {
        public static string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UI_CONFIG.ini");

        public static string GetInitValue(string strSection, string strKey)
        {
            string strCurSection = null;
            if (!File.Exists(FilePath))
                return "";
            foreach (string strLine in File.ReadAllLines(FilePath))
            {
                string strTrim = strLine.Trim();
                if (strTrim.StartsWith("[") && strTrim.EndsWith("]"))
                    strCurSection = strTrim.Substring(1, strTrim.Length - 2);
                else if (strCurSection == strSection && strTrim.StartsWith(strKey + "="))
                    return strTrim.Substring(strKey.Length + 1);
            }
            return "";
        }

        public static void SetIniValue(string strSection, string strKey, string strValue)
        {
            List<string> lstLine = File.Exists(FilePath) ? File.ReadAllLines(FilePath).ToList() : new List<string>();
            int nSection = lstLine.FindIndex(l => l.Trim() == "[" + strSection + "]");
            if (nSection < 0)
            {
                lstLine.Add("[" + strSection + "]");
                lstLine.Add(strKey + "=" + strValue);
            }
            else
            {
                int nIndex = nSection + 1;
                while (nIndex < lstLine.Count && !lstLine[nIndex].Trim().StartsWith("[") && !lstLine[nIndex].Trim().StartsWith(strKey + "="))
                    nIndex++;
                if (nIndex < lstLine.Count && lstLine[nIndex].Trim().StartsWith(strKey + "="))
                    lstLine[nIndex] = strKey + "=" + strValue;
                else
                    lstLine.Insert(nIndex, strKey + "=" + strValue);
            }
            File.WriteAllLines(FilePath, lstLine);
        }
    }

    /// <summary>Returns the text for a text id; no language pack is loaded, so the id itself.</summary>
    public class Language
    {
        private static Language s_Instance = new Language();

        public static Language GetInstance() { return s_Instance; }

        public string GetText(string strID) { return strID; }
    }

    /// <summary>Licence check: this stand-in has no licence server and never grants a feature.</summary>
    public static class LicenseHandler
    {
        public static LICENSE_FEATURE_ID GetLicenseFeatureID() { return LICENSE_FEATURE_ID.NONE; }
    }

    /// <summary>Win32 helpers, done through WinForms where they act on this program's own windows.</summary>
    public static class Win32API
    {
        public const uint SPI_GETSCREENSAVERRUNNING = 0x0072;
        public const uint SWP_SHOWWINDOW = 0x0040;
        public const uint MOUSEEVENTF_RIGHTDOWN = 0x0008;
        public const uint MOUSEEVENTF_RIGHTUP = 0x0010;
        public static readonly IntPtr HWND_TOP = IntPtr.Zero;

        public static uint GetTickCount() { return (uint)Environment.TickCount; }

        /// <summary>Only the screen-saver query is answered: no screen saver runs here.</summary>
        public static bool SystemParametersInfo(uint uiAction, uint uiParam, ref int pvParam, uint fWinIni)
        {
            // Win32 SystemParametersInfo carries out whatever action it is given and returns false
            // when that action fails. Here every other action is skipped and true is still
            // returned, so a caller never sees a failure.
            if (uiAction == SPI_GETSCREENSAVERRUNNING)
                pvParam = 0;
            return true;
        }

        public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags)
        {
            // Win32 SetWindowPos accepts any window handle, sets z-order by hWndInsertAfter and
            // honours flags such as SWP_NOMOVE and SWP_NOSIZE. This stub acts only on a WinForms
            // Form of this program and returns false for any other handle. It ignores
            // hWndInsertAfter, always applies both the position and the size, and of all the flags
            // reads only SWP_SHOWWINDOW.
            Form frm = System.Windows.Forms.Control.FromHandle(hWnd) as Form;
            if (frm == null)
                return false;
            frm.SetBounds(X, Y, cx, cy);
            if ((uFlags & SWP_SHOWWINDOW) != 0)
                frm.Show();
            return true;
        }

        public static bool SetCursorPos(int X, int Y)
        {
            Cursor.Position = new Point(X, Y);
            return true;
        }

        /// <summary>No input device is driven here; the call is accepted and ignored.</summary>
        public static void mouse_event(uint dwFlags, int dx, int dy, int dwData, int dwExtraInfo) { }
    }

    public delegate int DeleOnEvent(EventObj EvtObj);

    /// <summary>Manager plumbing: every manager is an IBaseMan reached through IManInput objects.</summary>
    public class IManager
    {
        public delegate int DeleOnResponse(RequestObj ResObj);
        public delegate int DeleOnEvent(EventObj EvtObj);

        public interface IBaseMan
        {
            int Request(ref RequestObj ReqObj);
            int OnResponse(RequestObj ResObj);
            int OnEvent(EventObj EvtObj);
            int OnMedia(MediaObj MedObj);
        }

        /// <summary>An input into the manager m_BaseMan, registered with others under m_nDestManType.</summary>
        public class IManInput
        {
            public MAN_TYPE m_nManType;
            public MAN_TYPE m_nDestManType;
            public IBaseMan m_BaseMan;

            public IManInput() { }

            public IManInput(IBaseMan IMan, MAN_TYPE nDestManType)
            {
                m_BaseMan = IMan;
                m_nDestManType = nDestManType;
            }

            public virtual int Request(ref RequestObj ReqObj) { return m_BaseMan.Request(ref ReqObj); }
            public virtual int OnResponse(RequestObj ResObj) { return m_BaseMan.OnResponse(ResObj); }
            public virtual int OnEvent(EventObj EvtObj) { return m_BaseMan.OnEvent(EvtObj); }
            public virtual int OnMedia(MediaObj MedObj) { return m_BaseMan.OnMedia(MedObj); }
        }
    }

    /// <summary>Keeps the site's channels and configurations and finds them by id, type, parent and list.</summary>
    public class DataCenter
    {
        private static DataCenter s_Instance = new DataCenter();
        private List<BaseUnit> m_lstChannel = new List<BaseUnit>();
        private List<BaseConfig> m_lstConfig = new List<BaseConfig>();

        public SystemInfo SysInfo;
        public EventTable EvtTable = new EventTable();

        public static DataCenter GetInstance() { return s_Instance; }

        public void AddChannel(BaseUnit unit) { lock (m_lstChannel) { m_lstChannel.Add(unit); } }
        public void AddConfig(BaseConfig config) { lock (m_lstConfig) { m_lstConfig.Add(config); } }

        public void Clear()
        {
            lock (m_lstChannel) { m_lstChannel.Clear(); }
            lock (m_lstConfig) { m_lstConfig.Clear(); }
            SysInfo = null;
            EvtTable = new EventTable();
        }

        public BaseUnit GetChannel(Guid uid) { lock (m_lstChannel) { return m_lstChannel.Find(c => c.Uuid == uid); } }

        public List<BaseUnit> GetChannelList(CHANNEL_TYPE nType) { lock (m_lstChannel) { return m_lstChannel.FindAll(c => c.ChannelType == nType); } }

        public BaseConfig GetConfig(Guid uid) { lock (m_lstConfig) { return m_lstConfig.Find(c => c.Uuid == uid); } }

        public List<BaseConfig> GetConfigList(CONFIGURATION_TYPE nType) { lock (m_lstConfig) { return m_lstConfig.FindAll(c => c.m_nConfigType == nType); } }

        /// <summary>The layout table owned by the given site, manager or environment.</summary>
        public LayoutTable GetLayoutList(Guid ownerUid)
        {
            lock (m_lstConfig) { return m_lstConfig.Find(c => c is LayoutTable && c.ParentUuid == ownerUid) as LayoutTable; }
        }

        public SiteTable GetSiteTable(Guid uid) { return GetConfig(uid) as SiteTable; }

        public Guid GetParentUuid(Guid uid)
        {
            BaseObj obj = (BaseObj)GetConfig(uid) ?? GetChannel(uid);
            return obj == null ? Guid.Empty : obj.ParentUuid;
        }

        /// <summary>A federation joins more than one site.</summary>
        public bool IsFederated() { return GetConfigList(CONFIGURATION_TYPE.SITES).Count > 1; }

        /// <summary>The rights of the user group the device's site is assigned to.</summary>
        public USER_CAP FindParentUserPermission(Guid uid)
        {
            Guid siteUid = uid;
            while (!(GetConfig(siteUid) is SiteTable) && GetParentUuid(siteUid) != Guid.Empty)
                siteUid = GetParentUuid(siteUid);
            UserGroup group = GetConfigList(CONFIGURATION_TYPE.USER_GROUP).Find(g => g.ParentUuid == siteUid) as UserGroup;
            return group == null ? USER_CAP.NONE : group.m_nPermission;
        }

        public bool CheckUserPermission(Guid uid, USER_CAP nCap) { return (FindParentUserPermission(uid) & nCap) == nCap; }
    }
}

namespace CommonLib.Channels
{
    public enum CONFIGURATION_TYPE { NONE, LAYOUT, LAYOUT_TABLE, SITES, MANAGER_INFO, ENVIRONMENT, CONFIGURATION_CLIENT, USER_GROUP }

    public class BaseConfig : BaseObj
    {
        public CONFIGURATION_TYPE m_nConfigType;
    }

    public class NetInfo
    {
        public string m_strAddress = "";
        public ushort m_nPort;

        public void GetAddress(ADDRESS_TYPE nType, out string strAddress, out ushort nPort)
        {
            strAddress = m_strAddress;
            nPort = m_nPort;
        }
    }

    public class BaseUnit : BaseObj
    {
        public CHANNEL_TYPE ChannelType;
        public CommonLib.Channels.Entities.CHANNEL_SUB_TYPE ChannelSubType;
        public string Name2 = "";
        public NetInfo NetInfo = new NetInfo();
        public ulong Status;

        public string PeerAddress { get { return NetInfo.m_strAddress; } }
    }

    public class Recorder : BaseUnit
    {
        public TimeZoneInfo2 m_TimeZone;
        public Recorder() { ChannelType = CHANNEL_TYPE.RECORDER; }
    }

    public class Camera : BaseUnit
    {
        public string m_strShortCut = "";
        public CommonLib.Channels.Entities.PTZ_CAP_TYPE m_nPtzCap;
        public Camera() { ChannelType = CHANNEL_TYPE.CAMERA; }
    }

    public class Sensor : BaseUnit
    {
        public List<Guid> m_lstCameraGuid = new List<Guid>();
        public Sensor() { ChannelType = CHANNEL_TYPE.SENSOR; }
    }

    public class Epos : BaseUnit
    {
        public List<Guid> m_lstCameraGuid = new List<Guid>();
        public Epos() { ChannelType = CHANNEL_TYPE.EPOS; }
    }

    public class PanoramaInfo
    {
        public Guid m_nPanoramaCamGUID;
    }

    public class LayoutMapEntry
    {
        public Guid m_nEntryGUID;
    }

    public class LayoutMap
    {
        public List<LayoutMapEntry> m_lstEntry = new List<LayoutMapEntry>();
    }

    public class Layout : BaseConfig
    {
        public SCREEN_MODE m_nScreenMode;
        public uint m_nScreenID;
        public LAYOUT_PATTERN m_nPattern;
        public Guid[] m_lstCamGUID = new Guid[0];
        public PanoramaInfo m_PanoramaInfo = new PanoramaInfo();
        public List<LayoutMap> m_lstMap = new List<LayoutMap>();

        public Layout() { m_nConfigType = CONFIGURATION_TYPE.LAYOUT; }

        public Layout Copy()
        {
            Layout layout = (Layout)MemberwiseClone();
            layout.m_lstCamGUID = (Guid[])m_lstCamGUID.Clone();
            return layout;
        }
    }

    public class LayoutTable : BaseConfig
    {
        public class LayoutNode
        {
            public Guid m_Uuid;
            public Guid m_parentUuid;
        }

        public List<LayoutNode> List = new List<LayoutNode>();

        public LayoutTable() { m_nConfigType = CONFIGURATION_TYPE.LAYOUT_TABLE; }
    }

    public class SiteTable : BaseConfig
    {
        public class ChannelNode
        {
            public Guid m_Uuid;
        }

        public List<ChannelNode> List = new List<ChannelNode>();

        public SiteTable() { m_nConfigType = CONFIGURATION_TYPE.SITES; }
    }

    public class SiteTableInfo : BaseObj
    {
        public enum OPERATION { ADD, DELETE }

        public class ChannelAssignInfo
        {
            public Guid CHMapGUID;
        }

        public OPERATION Operation;
        public List<ChannelAssignInfo> ChannelNodeList = new List<ChannelAssignInfo>();
    }

    public class MonitorInfo
    {
        public int m_nIndex;
        public int m_nMonitorIndex;
        public int m_nMaxTile;
        public bool m_bEnable;
        public int m_nSequenceDuration;
        public List<Guid> m_lstSequence = new List<Guid>();
    }

    public class SystemInfo : BaseConfig
    {
        public MonitorInfo[] m_Monitor = new MonitorInfo[0];
        public LANGUAGE_TYPE m_nLanguage;
        public bool m_bViewCamName2;
        public bool m_bUseDocking;
        public int m_nDisplayOSD;
        public int m_nDateFormat;
        public int m_nTimeFormat;
        public bool m_bKeepAspectRatio;
        public int m_nEventSingleMode;
        public int m_nUseLowVideoUID;
        public int m_nFullDecChannel;
        public int m_nDeblockingChannel;
        public int m_nBufferingSec;
        public bool m_bUseDigitSignature;
        public string m_strCapturePath = "";
        public string m_strRecordPath = "";
        public bool m_bControllerEnable;
        public CONTROLLER_MODEL m_nControllerModel;
        public bool m_bKeepLastEnvironment;
        public bool m_bFullScreen;
        public bool m_bAtuoSequence;
        public RECORD_FILE_TYPE m_nRecFileType;
        public Dictionary<uint, string> m_dicConfirmTypeItem = new Dictionary<uint, string>();
    }

    public class User : BaseObj
    {
        public string m_strPassword = "";
    }

    public class UserGroup : BaseConfig
    {
        public USER_CAP m_nPermission;

        public UserGroup(Guid uid, Guid parentUid)
        {
            Uuid = uid;
            ParentUuid = parentUid;
            m_nConfigType = CONFIGURATION_TYPE.USER_GROUP;
        }
    }

    public class ClientConfig : BaseConfig
    {
        public bool m_bKeepDeviceEvent = true;
        public ClientConfig() { m_nConfigType = CONFIGURATION_TYPE.CONFIGURATION_CLIENT; }
    }

    public class EventInfo : BaseObj
    {
        public uint m_nType;
        public bool m_bEventAction;
        public uint m_nUnitType;
    }

    public class EventTable : BaseObj
    {
        private List<EventInfo> m_lstEvent = new List<EventInfo>();

        public void Add(EventInfo info) { m_lstEvent.Add(info); }
        public EventInfo Get(uint nType) { return m_lstEvent.Find(e => e.m_nType == nType); }
        public List<EventInfo> GetList() { return new List<EventInfo>(m_lstEvent); }
    }

    public class PresetInfo
    {
        public float m_nPan;
        public float m_nTilt;
        public float m_nZoom;
    }

    public class ImmvPresetInfo
    {
        public Guid m_nCamGUID;
        public PresetInfo m_PresetInfo = new PresetInfo();
    }

    public class InstantViewerInfo
    {
        public Guid m_cameraGuid;
    }

    public class EventMetaInfo
    {
        public Log m_Log;
        public InstantViewerInfo m_InstantViewer = new InstantViewerInfo();
        public List<ImmvPresetInfo> m_lstImmvPresetInfo = new List<ImmvPresetInfo>();
    }

    public class EventActionInfo : BaseObj
    {
        public uint m_nActionType;
        public EventMetaInfo m_MetaInfo = new EventMetaInfo();

        public EventActionInfo(Guid uid, Guid parentUid)
        {
            Uuid = uid;
            ParentUuid = parentUid;
        }
    }

    public class EventActionTable : BaseObj
    {
        public class CameraAction
        {
            public Guid m_Uuid;
            public int m_bInstantViewer;
        }

        public List<object> m_lstAction = new List<object>();
    }
}

namespace CommonLib.Channels.Entities
{
    [Flags]
    public enum CHANNEL_SUB_TYPE : long
    {
        NONE = 0, FISHEYE_NORMAL_CHANNEL = 1, FISHEYE_VIRTUAL_CHANNEL = 2, CHANNEL_SUB_TYPE_HYBIRD = 4, CHANNEL_SUB_TYPE_FISHEYE = 8
    }

    [Flags]
    public enum PTZ_CAP_TYPE : long { NONE = 0, FIXED_CONTROL = 1, PTZ_CAP_TYPE_MAXIMUM_ANALOG_DECODER_NUM = 2, PAN_TILT = 4, ZOOM = 8 }

    [Flags]
    public enum ENTITY_STATUS : ulong { NONE = 0, STATUS_CONNECTED = 1 }

    [Flags]
    public enum ENTITY_CAPABILITY : long { NONE = 0, PTZ = 1 }
}

namespace CommonLib.Control
{
    public class Log : BaseObj
    {
        public Guid m_DeviceUuid;
        public ulong m_nLogID;
        public uint m_nType;
        public string m_strUser = "";
        public DateTime m_tConfirmTime;
        public string m_strDescription = "";
        public ulong m_nDeviceTime;
        public CONFIRM_STATUS m_nStatus;
        public string m_strKeyword = "";
    }

    public class MediaReq : BaseObj
    {
        public STREAM_TYPE m_nStreamType;
        public uint m_nMediaID;
        public uint m_nTileID;
        public uint m_nScreenID;
    }

    public class PtzCtrl : BaseObj
    {
        public class ListItem
        {
            public int m_nSubViewIndex;
        }

        public PTZ_COMMAND m_nCommand;
        public PTZ_ACTION m_nAction;
        public int m_nSubViewIndex;
        public List<ListItem> m_lstItem = new List<ListItem>();
        public float m_fPan;
        public float m_fTilt;
        public float m_fZoom;
    }

    public class PtzAuthority : BaseObj
    {
        public RES_CODE m_resCode;
    }

    public class CameraItem : BaseObj
    {
        public uint m_nMonitorIndex;
    }

    public class ShowViewer : BaseObj
    {
        public bool m_bShow;
        public MAN_TYPE m_nManType;
    }

    public class MapOrder : BaseObj
    {
        public Guid m_LinkedUuid;
    }

    public class ControllerCtrl : BaseObj
    {
        public CONTROLLER_COMMAND m_nCommand;
        public CONTROLLER_SUBCOMMAND m_nSubCommand;
        public CONTROLLER_MODEL m_nModel;
        public CONTROLLER_TARGET_MODE m_nTargetMode;
        public bool m_bEnable;
        public int m_nIndex;
        public int m_nMode;
        public int m_nX;
        public int m_nY;
    }

    public class TileStatus
    {
        public uint m_nTileID;
        public Guid m_CamUuid;
        public bool m_bConnect;
        public bool m_bMediaOpen;
        public bool m_bPTZautho;
        public bool m_bRecord;
        public bool m_bRecordStopNotify;
        public bool m_bFishEyeDewarpOn;
        public long m_nProfileCap;
        public CAMERA_VIEW_MODE m_nCameraViewMode;
        public CommonLib.Channels.Entities.CHANNEL_SUB_TYPE m_nChannelSubType;
        public STREAM_TYPE m_nStreamType;
        public CommonLib.Channels.Entities.PTZ_CAP_TYPE m_nPtzCapV2;
        public CommonLib.Channels.Entities.ENTITY_CAPABILITY m_nUnitCapV2;
        public USER_CAP m_nUserCap;
        public int m_nImgWidth;
        public int m_nImgHeight;
        public float m_fDzRatio = 1.0f;
    }
}

namespace CommonLib.SVM
{
    public enum SVM_USR_SUB_CMD { NONE, E_VMSR_VMSCLIENT_MONITOR_IMPORT }

    public class MonitorLayoutInfoEx
    {
        public Guid m_nMonitorLayoutUUID;
        public LAYOUT_PATTERN m_nPattern;
        public Guid[] m_arrCamUUID = new Guid[0];
    }

    public class VmgMonitorLayoutInfoEx : BaseObj
    {
        public MonitorLayoutInfoEx m_MonitorLayoutInfoEx = new MonitorLayoutInfoEx();
    }
}
