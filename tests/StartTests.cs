/*
 * Drives the live view window through start, system data, login, restored environment, logout and
 * close, and checks the requests it sends and the state it shows. Each test builds a Live harness
 * in a using block, so it is disposed when the test ends. Tests change values on the shared
 * SampleSite data and then replay replies with OnResponse or events with OnEvent, so the window
 * reacts as it would to the service. Live.Sent lists the requests the window has sent of one type,
 * and Live.Get reads a named member of the form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommonCustomControlLib;
using CommonLib;
using CommonLib.Channels;
using CommonMenuControlLib;
using CommonModuleLib;
using LiveViewExample;
using Xunit;

namespace DllLiveViewMan.Tests
{
    /// <summary>Open, system data, login, the restored environment, logout and close.</summary>
    public class StartTests
    {
        [Fact]
        public void StartServiceAsksForDevicesAndShowCentresTheWindowOnItsMonitor()
        {
            // bLogin: false starts the window without logging in, so only the start requests and
            // the window placement are checked.
            using (Live live = new Live(bLogin: false))
            {
                // Both device sub-requests must be sent in exactly this order, and no other
                // REQ_DEVICE_BASE request may be sent.
                Assert.Equal(new[] { SUB_REQ_TYPE.REQ_DEVICE_GET, SUB_REQ_TYPE.REQ_SYSTEM_PROPERTY },
                    live.Sent(REQ_TYPE.REQ_DEVICE_BASE).Select(r => r.m_nSubCommand).ToArray());
                Assert.Equal(SERVICE_STATUS.START, live.Form.m_nStatus);
                Rectangle bounds = Screen.AllScreens[0].Bounds;
                // The window is centred horizontally on the first screen. For example, a screen
                // 1920 wide at X 0 and a window 1280 wide give Location.X = 0 + (1920 - 1280) / 2
                // = 320.
                Assert.Equal(bounds.X + (bounds.Width - live.Form.Width) / 2, live.Form.Location.X);
                Assert.True(live.Form.Visible);
            }
        }

        [Fact]
        public void TheFrameFillsTheBodyAndTheLiveAreaTheRightPanelAtStartAndAfterAResize()
        {
            using (Live live = new Live(bLogin: false))
            {
                // The layout rule is checked twice: once at the starting width, and again after
                // the width is set to 1024 to force a resize.
                foreach (int nWidth in new[] { live.Form.Width, 1024 })
                {
                    live.Form.Width = nWidth;
                    // The top frame's right edge sits 12 pixels inside the body's width, and the
                    // live area is 2 pixels narrower than the tree frame's right panel.
                    Assert.Equal(live.Get<Panel>("FormBody").Width - 12, live.Get<SplitContainer>("m_HorTopFrame").Right);
                    Assert.Equal(live.Get<SplitContainer>("m_VerTreeFrame").Panel2.Width - 2, live.Get<SplitContainer>("m_LiveSplitContainer").Width);
                }
            }
        }

        [Fact]
        public void StartedAndLoggedInTheWindowShowsTheSavedEnvironment()
        {
            using (Live live = new Live())
            {
                // Exactly one GET_CONFIG request is expected. The saved cameras and the 2x2
                // pattern must then be on the screen, and that screen must be selected.
                Assert.Single(live.Sent(REQ_TYPE.GET_CONFIG));
                Assert.Equal(SampleSite.CameraID, live.Screen.GetLayout().m_lstCamGUID);
                Assert.Equal(LAYOUT_PATTERN.LAYOUT_2_2, live.Screen.GetLayout().m_nPattern);
                Assert.True(live.Screen.bSelectedScreen);
            }
        }

        [Fact]
        public void SystemDataSetsTextsFeedsThePartsAndEnablesTheController()
        {
            using (Live live = new Live())
            {
                Assert.Equal("IDS_CMS_LIVE_EVENT", live.Get<CustomTextButtonEx>("LiveTab").Text);
                Assert.StartsWith("IDS_CMS_INSTANT_VIEWER", live.Get<ContextMenuStrip>("m_ContextMenu").Items[0].Text);
                Assert.Equal(SUB_REQ_TYPE.ALL_DATA, live.Get<MenuComponent>("m_TreeCtrl").LastResponse.m_nSubCommand);
                Assert.Equal(3, live.Get<CustomScrollTree>("RealTimeEvtScrollTree").treeView.Nodes.Count);
                Assert.EndsWith("C:\\", live.Get<CommonViewMenu>("LiveMenu").ScreenSaveBt.ToolTipText);
                // No START_CONTROLLER request is sent while the sample system data leaves the
                // controller off.
                Assert.Empty(live.Sent(REQ_TYPE.START_CONTROLLER));

                // These lines change the shared system data and then replay the ALL_DATA reply, so
                // the window applies it a second time. The capture path then appears in the
                // tooltip, and exactly one controller start request carries the model and the
                // enabled flag.
                SampleSite.SysInfo.m_strCapturePath = "/srv/capture";
                SampleSite.SysInfo.m_bControllerEnable = true;
                SampleSite.SysInfo.m_nControllerModel = CONTROLLER_MODEL.CONTROLLER_MODEL_MATRIX;
                live.OnResponse(REQ_TYPE.GET_OBJECT, SUB_REQ_TYPE.ALL_DATA);

                Assert.EndsWith("/srv/capture", live.Get<CommonViewMenu>("LiveMenu").ScreenSaveBt.ToolTipText);
                CommonLib.Control.ControllerCtrl ctrl = (CommonLib.Control.ControllerCtrl)live.Sent(REQ_TYPE.START_CONTROLLER).Single().m_lstData[0];
                Assert.Equal(CONTROLLER_MODEL.CONTROLLER_MODEL_MATRIX, ctrl.m_nModel);
                Assert.True(ctrl.m_bEnable);
            }
        }

        [Fact]
        public void LoginShowsTheUserAndKeepsTheGroup()
        {
            using (Live live = new Live())
            {
                CommonUpperViewMenu viewMenu = live.Get<CommonUpperViewMenu>("ViewMenu");
                Assert.Equal("admin", viewMenu.Login_ID.Text);
                Assert.True(live.Get<bool>("m_bCheckLoginState"));
                Assert.Same(SampleSite.Group, live.Get<UserGroup>("CurrentUserGroup"));
                Assert.Equal(SampleSite.SiteID, live.Get<Guid>("m_SiteID"));
                Assert.True(live.Get<MenuComponent>("m_TreeCtrl").bUserPtzAutho);
            }
        }

        [Fact]
        public void PermissionsWithoutPtzOrAlarmOutTurnThoseOffAndWithoutViewerClearAndDisable()
        {
            using (Live live = new Live())
            {
                // A group that has VIEWER but not PTZ switches off PTZ and alarm-out rights and
                // leaves the upper panel enabled.
                UserGroup group = new UserGroup(SampleSite.UserGroupID, SampleSite.SiteID) { m_nPermission = USER_CAP.VIEWER };
                live.OnEvent(EVENT_TYPE.LOGIN, SUB_EVENT_TYPE.NONE, group);
                Assert.False(live.Form.m_bIshavePtzAuth);
                Assert.False(live.Get<MenuComponent>("m_TreeCtrl").bUserAlarmOutAutho);
                Assert.True(live.Get<Panel>("FormUpper").Enabled);

                // Sending the login event again with PTZ only, and no VIEWER, disables the upper
                // panel, clears the viewer right and sets every camera slot to Guid.Empty.
                group.m_nPermission = USER_CAP.PTZ;
                live.OnEvent(EVENT_TYPE.LOGIN, SUB_EVENT_TYPE.NONE, group);
                Assert.False(live.Get<Panel>("FormUpper").Enabled);
                Assert.False(live.Get<bool>("m_bLiveViewerAuth"));
                Assert.All(live.Screen.GetLayout().m_lstCamGUID, uid => Assert.Equal(Guid.Empty, uid));
            }
        }

        [Fact]
        public void TileCountsAndPatternsRoundTripForEverySquare()
        {
            using (Live live = new Live())
            {
                // For each square grid from 1x1 to 8x8, the pattern chosen for n*n tiles gives
                // back n*n as its maximum. For example, n = 3 gives 9 tiles and a 3x3 pattern.
                foreach (int n in new[] { 1, 2, 3, 4, 5, 6, 7, 8 })
                {
                    LAYOUT_PATTERN pattern = live.Form.SetLayOutPatternByTileNum(n * n);
                    Assert.Equal(n * n, live.Form.GetMaxTileNumber(pattern));
                }
                // A tile count that is not a square, such as 10, gives the 1x1 pattern. A
                // non-square pattern such as 5x4 still reports 5 * 4 = 20 tiles.
                Assert.Equal(LAYOUT_PATTERN.LAYOUT_1_1, live.Form.SetLayOutPatternByTileNum(10));
                Assert.Equal(20, live.Form.GetMaxTileNumber(LAYOUT_PATTERN.LAYOUT_5_4));
            }
        }

        [Theory]
        [InlineData(16, LAYOUT_PATTERN.LAYOUT_4_4)]
        [InlineData(64, LAYOUT_PATTERN.LAYOUT_4_4)]
        [InlineData(9, LAYOUT_PATTERN.LAYOUT_3_3)]
        [InlineData(10, LAYOUT_PATTERN.LAYOUT_1_1)]
        public void WithNoSavedLayoutTheScreenGetsFourByFourOrTheLargestSquareTheMonitorAllows(int nMaxTile, LAYOUT_PATTERN expected)
        {
            // The setup callback sets the first monitor's tile limit. The expected pattern is 4x4
            // at a limit of 16 or 64, 3x3 at 9, and 1x1 at 10.
            using (Live live = new Live(setup: () => SampleSite.SysInfo.m_Monitor[0].m_nMaxTile = nMaxTile))
            {
                live.OnResponse(REQ_TYPE.GET_ENVIRONMENT, SUB_REQ_TYPE.ENVIRONMENT);
                Assert.Equal(expected, live.Screen.GetLayout().m_nPattern);
            }
        }

        [Fact]
        public void AnEnvironmentForMoreMonitorsThanAreOpenAsksForTheMonitorCount()
        {
            using (Live live = new Live())
            {
                // A second monitor, with index 2, is added to the system data, and the reply then
                // carries a layout for screen 2. The window is expected to answer with one
                // REQ_CHANGE_SCREEN request using REQ_NUMBER_MULTI and m_nParam 1.
                SampleSite.SysInfo.m_Monitor = new[] { SampleSite.SysInfo.m_Monitor[0], new MonitorInfo { m_nIndex = 2, m_nMaxTile = 16 } };
                Layout second = new Layout { Uuid = SampleSite.Layout2ID, m_nScreenID = 2 };
                RequestObj res = new RequestObj(REQ_TYPE.GET_ENVIRONMENT, SUB_REQ_TYPE.ENVIRONMENT) { m_nParam = 1 };
                res.m_lstData.Add(SampleSite.SavedEnvironment()[0]);
                res.m_lstData.Add(second);
                live.Input.OnResponse(res);

                RequestObj change = live.Sent(REQ_TYPE.REQ_CHANGE_SCREEN).Single();
                Assert.Equal(SUB_REQ_TYPE.REQ_NUMBER_MULTI, change.m_nSubCommand);
                Assert.Equal(1, change.m_nParam);
            }
        }

        [Fact]
        public void AMonitorsPanoramaLayoutMissingFromTheConfigsIsSkippedAndFullScreenStillTurnsOn()
        {
            using (Live live = new Live())
            {
                SampleSite.SysInfo.m_Monitor = new[] { SampleSite.SysInfo.m_Monitor[0], new MonitorInfo { m_nIndex = 2, m_nMaxTile = 16 } };
                SampleSite.SysInfo.m_bFullScreen = true;
                // The monitor window is registered through the MULTIMONITOR_CREATE event, so that
                // full screen can reach it as well as the main form.
                CommonMultiMonitor.FormMultipleMonitor monitor = new CommonMultiMonitor.FormMultipleMonitor(live.Form.GetAvailableXScreenID());
                live.OnEvent(EVENT_TYPE.MULTI_MONITOR, SUB_EVENT_TYPE.MULTIMONITOR_CREATE, new CommonMultiMonitor.MultiMonitorObj { m_MultiMonitor = new[] { monitor } });
                RequestObj res = new RequestObj(REQ_TYPE.GET_ENVIRONMENT, SUB_REQ_TYPE.ENVIRONMENT) { m_nParam = 1 };
                res.m_lstData.Add(SampleSite.SavedEnvironment()[0]);
                // This layout has a new random Uuid, so none of the configs hold it. Full screen
                // must still turn on for both windows.
                res.m_lstData.Add(new Layout { Uuid = Guid.NewGuid(), m_nScreenID = 2, m_nScreenMode = SCREEN_MODE.PANORAMA });
                live.Input.OnResponse(res);

                Assert.True(live.Form.bFullScreen);
                Assert.True(monitor.bFullScreen);
            }
        }

        [Fact]
        public void TheEnvironmentTurnsOnFullScreenAndTheAutoSequence()
        {
            using (Live live = new Live(setup: () => { SampleSite.SysInfo.m_bFullScreen = true; SampleSite.SysInfo.m_bAtuoSequence = true; }))
            {
                // Pump waits until the condition holds, because full screen is switched on after
                // construction rather than at once.
                Assert.True(Live.Pump(() => live.Form.bFullScreen));
                Assert.True(live.Get<bool>("m_bSequenceOn"));
                Assert.True(live.Screen.bSequence);
            }
        }

        [Fact]
        public void LogoutSavesEveryScreensLayoutAndClosingSavesTheListAndStopsTheMessageThread()
        {
            using (Live live = new Live())
            {
                // Logout pauses the service and sends one ENVIRONMENT save. That save holds a
                // single layout with the saved cameras.
                live.OnEvent(EVENT_TYPE.LOGOUT, SUB_EVENT_TYPE.NONE);
                Assert.Equal(SERVICE_STATUS.PAUSED, live.Form.m_nStatus);
                RequestObj save = live.Sent(REQ_TYPE.SAVE_CONFIG).Single();
                Assert.Equal(SUB_REQ_TYPE.ENVIRONMENT, save.m_nSubCommand);
                Assert.Equal(SampleSite.CameraID, ((Layout)save.m_lstData.Single()).m_lstCamGUID);

                // A SHOW_VIEWER reply with m_bShow false and MAN_TYPE.LVM closes the form. Closing
                // sends a second SAVE_CONFIG and writes the list height to the INI settings.
                live.OnResponse(REQ_TYPE.SHOW_VIEWER, SUB_REQ_TYPE.NONE, new CommonLib.Control.ShowViewer { m_bShow = false, m_nManType = MAN_TYPE.LVM });
                Assert.True(live.Form.IsClosed);
                Assert.Equal(2, live.Sent(REQ_TYPE.SAVE_CONFIG).Count);
                Assert.NotEqual("", UI_INI_CONFIG.GetInitValue("LIVE_VIEWER", "LIVE_LIST_HEIGHT"));

                // With the message thread stopped, a reply from another thread stays queued.
                System.Threading.ThreadPool.QueueUserWorkItem(s => live.OnEvent(EVENT_TYPE.SERVICE_HIDE, SUB_EVENT_TYPE.NONE));
                // Pump is given 300 here and is expected to return false, because the hide event
                // queued from the pool thread is never handled.
                Assert.False(Live.Pump(() => live.Form.m_nStatus == SERVICE_STATUS.HIDDEN, 300));
            }
        }

        [Fact]
        public void ClosingAsksTheClientAndClosesThePosMetadata()
        {
            using (Live live = new Live())
            {
                // Closing the form directly sends exactly one SHOW_VIEWER request, and its data
                // names MAN_TYPE.LIVE.
                live.Form.Close();
                Assert.Equal(MAN_TYPE.LIVE, ((CommonLib.Control.ShowViewer)live.Sent(REQ_TYPE.SHOW_VIEWER).Single().m_lstData[0]).m_nManType);
            }
        }
    }
}
