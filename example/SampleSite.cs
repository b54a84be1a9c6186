// The sample site the host example loads into DataCenter: a recorder with four cameras (camera 1
// has shortcut number 1, camera 2 is a PTZ camera), a POS terminal linked to cameras 1 and 2, a
// sensor linked to camera 3, two layouts, the system info with one monitor and its sequence, and
// a user in a user group with every permission.
using System;
using System.Collections.Generic;
using CommonLib;
using CommonLib.Channels;
using CommonLib.Channels.Entities;

namespace LiveViewExample
{
    /// <summary>
    /// Fills the DataCenter singleton with a fixed site and builds the two objects the host passes
    /// to the live view afterwards. Fill must run first. SavedEnvironment reads layout 1 back from
    /// DataCenter, and LoginEvent packs the User, SysInfo and Group fields, which only Fill sets,
    /// so before Fill they would go in as null.
    /// </summary>
    public static class SampleSite
    {
        /// <summary>
        /// The ids are fixed so that layouts, tables and the POS and sensor links can name channels
        /// by id, whether or not those channels have been added yet.
        /// </summary>
        public static readonly Guid SiteID = new Guid("00000000-0000-0000-0000-0000000000a1");
        public static readonly Guid RecorderID = new Guid("00000000-0000-0000-0000-0000000000b1");
        public static readonly Guid[] CameraID =
        {
            new Guid("00000000-0000-0000-0000-0000000000c1"), new Guid("00000000-0000-0000-0000-0000000000c2"),
            new Guid("00000000-0000-0000-0000-0000000000c3"), new Guid("00000000-0000-0000-0000-0000000000c4")
        };
        public static readonly Guid PosID = new Guid("00000000-0000-0000-0000-0000000000d1");
        public static readonly Guid SensorID = new Guid("00000000-0000-0000-0000-0000000000e1");
        public static readonly Guid Layout1ID = new Guid("00000000-0000-0000-0000-0000000000f1");
        public static readonly Guid Layout2ID = new Guid("00000000-0000-0000-0000-0000000000f2");
        public static readonly Guid ManagerInfoID = new Guid("00000000-0000-0000-0000-000000000101");
        public static readonly Guid EnvironmentID = new Guid("00000000-0000-0000-0000-000000000102");
        public static readonly Guid UserGroupID = new Guid("00000000-0000-0000-0000-000000000103");

        /// <summary>
        /// Set by each Fill and read by LoginEvent; they stay null until Fill has run.
        /// </summary>
        public static SystemInfo SysInfo;
        public static User User;
        public static UserGroup Group;

        public static void Fill(DataCenter dc)
        {
            // Emptying the store first means a repeated Fill starts from nothing rather than
            // adding a second site on top.
            dc.Clear();
            Recorder recorder = new Recorder { Uuid = RecorderID, ParentUuid = SiteID, Name = "Recorder 1" };
            recorder.NetInfo.m_strAddress = "127.0.0.1";
            // Every device under this recorder gets this nine-hour offset; InsertLog.GetDeviceTzi
            // finds a device's recorder through ParentUuid and returns this zone.
            recorder.m_TimeZone = new TimeZoneInfo2(TimeZoneInfo.CreateCustomTimeZone("UTC+09", TimeSpan.FromHours(9), "UTC+09", "UTC+09"));
            dc.AddChannel(recorder);
            SiteTable siteTable = new SiteTable { Uuid = SiteID, Name = "Site 1" };
            // The site table lists the recorder, then each camera in order; the POS terminal and
            // sensor are not listed in it.
            siteTable.List.Add(new SiteTable.ChannelNode { m_Uuid = RecorderID });
            for (int i = 0; i < CameraID.Length; i++)
            {
                // Every camera starts connected; i + 1 makes the names run from "Camera 1" to
                // "Camera 4".
                Camera cam = new Camera { Uuid = CameraID[i], ParentUuid = RecorderID, Name = "Camera " + (i + 1), Status = (ulong)ENTITY_STATUS.STATUS_CONNECTED };
                cam.NetInfo.m_strAddress = "127.0.0.1";
                if (i == 0)
                    cam.m_strShortCut = "1";
                if (i == 1)
                    cam.m_nPtzCap = PTZ_CAP_TYPE.PAN_TILT | PTZ_CAP_TYPE.ZOOM;
                dc.AddChannel(cam);
                siteTable.List.Add(new SiteTable.ChannelNode { m_Uuid = CameraID[i] });
            }
            Epos pos = new Epos { Uuid = PosID, ParentUuid = RecorderID, Name = "POS 1" };
            // Indices 0 and 1 are cameras 1 and 2.
            pos.m_lstCameraGuid.AddRange(new[] { CameraID[0], CameraID[1] });
            dc.AddChannel(pos);
            Sensor sensor = new Sensor { Uuid = SensorID, ParentUuid = RecorderID, Name = "Sensor 1" };
            sensor.m_lstCameraGuid.Add(CameraID[2]);
            dc.AddChannel(sensor);
            dc.AddConfig(siteTable);

            // The clone gives layout 1 its own array, so a change to its camera list does not
            // write into the shared CameraID array, whose elements stay mutable despite readonly.
            // Layout 1 is 2x2 with all four cameras; layout 2 is 1x1 with camera 2.
            dc.AddConfig(new Layout { Uuid = Layout1ID, Name = "Layout 1", m_nScreenID = 1, m_nPattern = LAYOUT_PATTERN.LAYOUT_2_2, m_lstCamGUID = (Guid[])CameraID.Clone() });
            dc.AddConfig(new Layout { Uuid = Layout2ID, Name = "Layout 2", m_nScreenID = 1, m_nPattern = LAYOUT_PATTERN.LAYOUT_1_1, m_lstCamGUID = new[] { CameraID[1] } });
            // These two configs exist as owners of the layout tables built below.
            dc.AddConfig(new BaseConfig { Uuid = ManagerInfoID, m_nConfigType = CONFIGURATION_TYPE.MANAGER_INFO });
            dc.AddConfig(new BaseConfig { Uuid = EnvironmentID, m_nConfigType = CONFIGURATION_TYPE.ENVIRONMENT });
            foreach (Guid owner in new[] { ManagerInfoID, EnvironmentID })
            {
                // Each owner gets its own table listing both layouts, with a fresh id on every
                // Fill.
                LayoutTable table = new LayoutTable { Uuid = Guid.NewGuid(), ParentUuid = owner };
                table.List.Add(new LayoutTable.LayoutNode { m_Uuid = Layout1ID, m_parentUuid = owner });
                table.List.Add(new LayoutTable.LayoutNode { m_Uuid = Layout2ID, m_parentUuid = owner });
                dc.AddConfig(table);
            }
            dc.AddConfig(new ClientConfig { Uuid = Guid.NewGuid() });

            SysInfo = new SystemInfo { m_bKeepLastEnvironment = true };
            // One monitor, index 1 with up to 16 tiles, matching the Show(1, 16) call in Program;
            // its sequence alternates layout 1 and layout 2 with a duration of 5.
            SysInfo.m_Monitor = new[] { new MonitorInfo { m_nIndex = 1, m_nMonitorIndex = 1, m_nMaxTile = 16, m_bEnable = true, m_nSequenceDuration = 5,
                m_lstSequence = new List<Guid> { Layout1ID, Layout2ID } } };
            dc.SysInfo = SysInfo;

            Group = new UserGroup(UserGroupID, SiteID) { Name = "Administrators",
                m_nPermission = USER_CAP.VIEWER | USER_CAP.PTZ | USER_CAP.ALARM_OUT | USER_CAP.MINIMAL_VMM | USER_CAP.SEQUENCE_POPUP | USER_CAP.EVT_BOOK };
            dc.AddConfig(Group);
            // The user is never added to DataCenter; it reaches the view only inside LoginEvent.
            User = new User { Uuid = Guid.NewGuid(), ParentUuid = UserGroupID, Name = "admin" };

            // Three event types: sensor and motion have an event action, and the system log does
            // not. The names are text keys that InsertLog passes to Language.GetText for the tree
            // labels.
            dc.EvtTable.Add(new EventInfo { m_nType = (uint)EVENT_TYPE.EVENT_DETECT_SENSOR_IN, Name = "IDS_CMS_SENSOR", m_bEventAction = true });
            dc.EvtTable.Add(new EventInfo { m_nType = (uint)EVENT_TYPE.EVENT_DETECT_COMMAND, Name = "IDS_CMS_MOTION", m_bEventAction = true });
            dc.EvtTable.Add(new EventInfo { m_nType = (uint)EVENT_TYPE.SYSTEM_LOG, Name = "IDS_CMS_SYSTEM", m_bEventAction = false });
        }

        /// <summary>The environment the client saved last time: layout 1 on the main screen.</summary>
        public static List<Layout> SavedEnvironment()
        {
            // The copy lets the screen id be set without touching the stored layout; the cast and
            // Copy need layout 1 to be in DataCenter already.
            Layout layout = ((Layout)DataCenter.GetInstance().GetConfig(Layout1ID)).Copy();
            layout.m_nScreenID = 1;
            return new List<Layout> { layout };
        }

        public static EventObj LoginEvent()
        {
            // The data goes in as user, system info, then group.
            EventObj login = new EventObj(EVENT_TYPE.LOGIN);
            login.m_lstData.Add(User);
            login.m_lstData.Add(SysInfo);
            login.m_lstData.Add(Group);
            return login;
        }
    }
}
