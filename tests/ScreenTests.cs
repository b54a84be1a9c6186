/*
 * Drives the live-view form through a Live harness and checks where replies, media, key presses,
 * controller commands, PTZ reports, monitor windows, window messages and service events end up.
 * Each test builds its own Live in a using block, acts through its Form, Screen, Input, OnEvent
 * and OnResponse, and then checks the result. Private members are reached by name through Get, Set
 * and Call. Outgoing requests are read back with Sent. SampleSite supplies the site IDs and system
 * info that the tests change in place. XScreen.OnMediaRequest is a static hook that some tests
 * assign to capture media-open requests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CommonLib;
using CommonLib.Channels;
using CommonLib.Control;
using CommonMenuControlLib;
using CommonModuleLib;
using CommonMultiMonitor;
using LiveViewExample;
using VirtualMatrixControl;
using XScreenCtrl;
using Xunit;

namespace DllLiveViewMan.Tests
{
    /// <summary>Replies, requests, keys, controller, panorama, PTZ, monitors, window and service.</summary>
    public class ScreenTests
    {
        /// <summary>
        /// Standard Win32 keyboard message codes. The SYS variants are the ones Windows uses while
        /// Alt is held, so the Alt-digit shortcut test needs both pairs.
        /// </summary>
        private const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105;

        /// <summary>
        /// Builds a key message with the virtual key code in WParam and passes it straight to the
        /// handler's PreFilterMessage. This lets a test send exact down and up sequences without a
        /// message loop or focus.
        /// </summary>
        private static void Key(WinMsgHandler keys, int nMsg, Keys key)
        {
            Message m = Message.Create(IntPtr.Zero, nMsg, (IntPtr)(int)key, IntPtr.Zero);
            keys.PreFilterMessage(ref m);
        }

        /// <summary>
        /// Controller commands reach the form as a ControllerCtrl carried by a MONITOR_PAGE_LIST
        /// event, so every controller test goes through this one event type. The subcommand
        /// defaults to NONE.
        /// </summary>
        private static void Controller(Live live, CONTROLLER_COMMAND nCommand, int nIndex, CONTROLLER_SUBCOMMAND nSub = CONTROLLER_SUBCOMMAND.NONE)
        {
            live.OnEvent(EVENT_TYPE.MONITOR_PAGE_LIST, SUB_EVENT_TYPE.NONE, new ControllerCtrl { m_nCommand = nCommand, m_nIndex = nIndex, m_nSubCommand = nSub });
        }

        /// <summary>
        /// Opens a second screen window under the next free screen ID, announces it with a
        /// MULTI_MONITOR create event, and gives it Layout2. The ID must be taken before the event,
        /// because the form only counts the window once the event has been handled.
        /// </summary>
        private static FormMultipleMonitor OpenMonitor(Live live)
        {
            FormMultipleMonitor monitor = new FormMultipleMonitor(live.Form.GetAvailableXScreenID());
            live.OnEvent(EVENT_TYPE.MULTI_MONITOR, SUB_EVENT_TYPE.MULTIMONITOR_CREATE, new MultiMonitorObj { m_MultiMonitor = new[] { monitor } });
            monitor.xScreen.SetLayout((Layout)DataCenter.GetInstance().GetConfig(SampleSite.Layout2ID));
            return monitor;
        }

        [Fact]
        public void MediaRepliesAndMediaGoToTheScreenWithTheirId()
        {
            using (Live live = new Live())
            {
                // Every reply type in this list addressed to screen 1 is expected to land in that
                // screen's response list.
                foreach (REQ_TYPE nCommand in new[] { REQ_TYPE.MEDIA_OPEN, REQ_TYPE.MEDIA_CLOSE, REQ_TYPE.MEDIA_TALK, REQ_TYPE._IV_RULE_INFO, REQ_TYPE.DEVICE_RECORD })
                {
                    RequestObj res = new RequestObj(nCommand) { m_nScreenID = 1 };
                    live.Input.OnResponse(res);
                    Assert.Contains(res, live.Screen.m_lstResponse);
                }
                // No screen has ID 9, so OnResponse returns the pointer error code instead of
                // delivering the reply.
                Assert.Equal((int)ERROR.MOST_ERROR_E_POINTER, live.Input.OnResponse(new RequestObj(REQ_TYPE.MEDIA_OPEN) { m_nScreenID = 9 }));
                MediaObj media = new MediaObj { m_nScreenID = 1 };
                live.Input.OnMedia(media);
                Assert.Contains(media, live.Screen.m_lstMedia);
                // A normal DEVICE_RECORD reply opens no message box. Only the insufficient-storage
                // result code below opens the disk-full box.
                Assert.Null(live.Get<CommonMessageForms.OneBtnForm>("RecordingErrorMsgBox"));

                live.Input.OnResponse(new RequestObj(REQ_TYPE.DEVICE_RECORD) { m_nScreenID = 1, m_nResCode = RES_CODE.CMS_INSUFFICIENT_STORAGE });
                Assert.Equal("IDS_CMS_MSG_RECORD_DISKFULL", live.Get<CommonMessageForms.OneBtnForm>("RecordingErrorMsgBox").MessageText);
            }
        }

        [Fact]
        public void RecorderPtzSequenceVmmAndControllerRepliesReachTheirParts()
        {
            using (Live live = new Live())
            {
                Recorder recorder = (Recorder)DataCenter.GetInstance().GetChannel(SampleSite.RecorderID);
                // A recorder start and stop are turned into recorder events on the screen, tagged
                // with the recorder's ID, and in the same order as the replies.
                live.OnResponse(REQ_TYPE.START_RECORDER, SUB_REQ_TYPE.NONE, recorder);
                live.OnResponse(REQ_TYPE.STOP_RECORDER, SUB_REQ_TYPE.NONE, recorder);
                Assert.Equal(new[] { EVENT_TYPE.Res_RECORDER_START, EVENT_TYPE.REQ_RECORDER_STOP },
                    live.Screen.m_lstEvent.Where(e => e.m_Uuid == SampleSite.RecorderID).Select(e => e.m_nCommand).ToArray());

                // RequiredZoom is set to a real value first so that the reset to -1 after a
                // PTZ_CONTROL reply can be seen.
                live.Set("RequiredZoom", 2f);
                live.OnResponse(REQ_TYPE.PTZ_CONTROL, SUB_REQ_TYPE.NONE);
                Assert.Equal(REQ_TYPE.PTZ_CONTROL, live.Get<MenuComponent>("m_TreeCtrl").LastResponse.m_nCommand);
                Assert.Equal(-1f, live.Get<float>("RequiredZoom"));

                // Each of these replies reaches a different part: START_SEQUENCE goes to the live
                // menu, REQ_PTZ_CONTROL to the mini matrix manager, and STOP_CONTROLLER to the
                // tree control.
                live.OnResponse(REQ_TYPE.START_SEQUENCE, SUB_REQ_TYPE.NONE);
                Assert.Equal(REQ_TYPE.START_SEQUENCE, live.Get<CommonViewMenu>("LiveMenu").LastResponse.m_nCommand);
                live.OnResponse(REQ_TYPE.REQ_PTZ_CONTROL, SUB_REQ_TYPE.NONE);
                Assert.Equal(REQ_TYPE.REQ_PTZ_CONTROL, live.Get<MiniVirualMatrixManager>("m_MiniVMM").m_lstResponse.Last().m_nCommand);
                live.OnResponse(REQ_TYPE.STOP_CONTROLLER, SUB_REQ_TYPE.NONE);
                Assert.Equal(REQ_TYPE.STOP_CONTROLLER, live.Get<MenuComponent>("m_TreeCtrl").LastResponse.m_nCommand);
            }
        }

        [Fact]
        public void FisheyeAndImvCommandsGoToTheSelectedScreenAndTheRestToTheMaster()
        {
            using (Live live = new Live())
            {
                // A fisheye command with PAN_PLUS starts a fisheye PTZ movement on the selected
                // screen. The same command with PTZ_ACTION_NONE stops it.
                RequestObj req = new RequestObj(REQ_TYPE.REQ_SCREEN_SELECT);
                req.m_lstData.Add(new PtzCtrl { m_nCommand = PTZ_COMMAND.CMD_FISHEYE, m_nAction = PTZ_ACTION.PAN_PLUS });
                live.Form.Request(ref req);
                req = new RequestObj(REQ_TYPE.REQ_SCREEN_SELECT);
                req.m_lstData.Add(new PtzCtrl { m_nCommand = PTZ_COMMAND.CMD_FISHEYE, m_nAction = PTZ_ACTION.PTZ_ACTION_NONE });
                live.Form.Request(ref req);
                req = new RequestObj(REQ_TYPE.REQ_IMV_SCREEN_SELECT);
                req.m_lstData.Add(new PtzCtrl { m_nCommand = PTZ_COMMAND.CMD_PREPOSITION, m_nAction = PTZ_ACTION.PRESETSET });
                live.Form.Request(ref req);
                // The filtered call log keeps only the fisheye and IMV calls, in the order the
                // three requests were made.
                Assert.Equal(new[] { "FisheyePtzEvent", "FisheyePtzEventStop", "SetIMVPreset" }, live.Screen.CallLog.Where(c => c.Contains("IMV") || c.Contains("Fisheye")).ToArray());
                // Screen-select commands are handled locally, so none of them is sent on.
                Assert.Empty(live.Sent(REQ_TYPE.REQ_SCREEN_SELECT));

                // The monitor index of the first configured monitor is what REQ_SET_MONITOR_INDEX
                // copies into the camera item, 3 here.
                SampleSite.SysInfo.m_Monitor[0].m_nMonitorIndex = 3;
                CameraItem item = new CameraItem();
                req = new RequestObj(REQ_TYPE.REQ_SET_MONITOR_INDEX) { m_nScreenID = 1 };
                req.m_lstData.Add(item);
                live.Form.Request(ref req);
                Assert.Equal(3u, item.m_nMonitorIndex);
                // After filling in the index, the request is still sent on once, with LVM among
                // its requestors.
                Assert.Contains(MAN_TYPE.LVM, live.Sent(REQ_TYPE.REQ_SET_MONITOR_INDEX).Single().m_lstRequestor);
            }
        }

        [Fact]
        public void WithNoSelectedScreenAScreenCommandIsDropped()
        {
            using (Live live = new Live())
            {
                // With no screen selected, the fisheye command has no target. It is neither run
                // nor sent on.
                live.Screen.bSelectedScreen = false;
                RequestObj req = new RequestObj(REQ_TYPE.REQ_SCREEN_SELECT);
                req.m_lstData.Add(new PtzCtrl { m_nCommand = PTZ_COMMAND.CMD_FISHEYE, m_nAction = PTZ_ACTION.PAN_PLUS });
                live.Form.Request(ref req);
                Assert.DoesNotContain("FisheyePtzEvent", live.Screen.CallLog);
                Assert.Empty(live.Sent(REQ_TYPE.REQ_SCREEN_SELECT));
            }
        }

        [Fact]
        public void ArrowsAndZoomKeysDrivePtzAndAltDigitsOpenTheShortcutCamera()
        {
            using (Live live = new Live())
            {
                MenuComponent tree = live.Get<MenuComponent>("m_TreeCtrl");
                WinMsgHandler keys = live.Get<WinMsgHandler>("m_LiveViewerKeyEventHandler");
                keys.bActivate = true;
                // Holding Up and then Left gives the combined KEY_LEFT_UP action, and the screen
                // records that a PTZ key is down.
                Key(keys, WM_KEYDOWN, Keys.Up);
                Key(keys, WM_KEYDOWN, Keys.Left);
                Assert.Equal(PTZ_ACTION.KEY_LEFT_UP, tree.LastPtzKeyAction);
                Assert.True(live.Screen.m_bPtzKeyDown);
                // Releasing Left while Up is still held falls back to KEY_UP_ON. Releasing Up as
                // well sends KEY_UP and clears the key-down flag.
                Key(keys, WM_KEYUP, Keys.Left);
                Assert.Equal(PTZ_ACTION.KEY_UP_ON, tree.LastPtzKeyAction);
                Key(keys, WM_KEYUP, Keys.Up);
                Assert.Equal(PTZ_ACTION.KEY_UP, tree.LastPtzKeyAction);
                Assert.False(live.Screen.m_bPtzKeyDown);
                // The numeric-pad plus key maps to zoom in.
                Key(keys, WM_KEYDOWN, Keys.Add);
                Assert.Equal(PTZ_ACTION.KEY_ZOOM_IN, tree.LastPtzKeyAction);
                Key(keys, WM_KEYUP, Keys.Add);

                live.Screen.MediaClose_AllTiles(false);
                // The tiles are closed first so the shortcut's camera can be seen in tile 0. The
                // Alt press, the digit and then Return together open shortcut camera 1, the site's
                // first camera.
                Key(keys, WM_SYSKEYDOWN, Keys.Menu);
                Key(keys, WM_SYSKEYUP, Keys.D1);
                Key(keys, WM_SYSKEYDOWN, Keys.Return);
                Assert.Equal(SampleSite.CameraID[0], live.Screen.GetLayout().m_lstCamGUID[0]);

                // Delete goes through the form's own OnKeyDown rather than the key filter, and is
                // passed on to the screen.
                Live.Call(live.Form, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Contains("XScreen_DeleteKeyDown", live.Screen.CallLog);
            }
        }

        [Fact]
        public void ShortcutsOpenOnlyAssignedCamerasWithKnownNumbersAndKeysWaitWhilePaused()
        {
            using (Live live = new Live())
            {
                live.Screen.MediaClose_AllTiles(false);
                // The first two key lists carry a second digit and a letter. Once camera 0 is
                // removed from the site table, the numeric-pad 1 has no camera to open either. The
                // assertion below checks that none of the three calls filled a tile.
                live.Call("LiveViewMan_KeyDown", new List<Keys> { Keys.D1, Keys.D2 }, true, false);
                live.Call("LiveViewMan_KeyDown", new List<Keys> { Keys.D1, Keys.A }, true, false);
                DataCenter.GetInstance().GetSiteTable(SampleSite.SiteID).List.RemoveAll(n => n.m_Uuid == SampleSite.CameraID[0]);
                live.Call("LiveViewMan_KeyDown", new List<Keys> { Keys.NumPad1 }, true, false);
                Assert.All(live.Screen.GetLayout().m_lstCamGUID, uid => Assert.Equal(Guid.Empty, uid));

                MenuComponent tree = live.Get<MenuComponent>("m_TreeCtrl");
                // The same entry point drives PTZ when its first flag is false: Down with Right
                // gives KEY_RIGHT_DOWN.
                live.Call("LiveViewMan_KeyDown", new List<Keys> { Keys.Down, Keys.Right }, false, false);
                Assert.Equal(PTZ_ACTION.KEY_RIGHT_DOWN, tree.LastPtzKeyAction);
                // While the service is paused, key presses are ignored, so the last PTZ action
                // stays KEY_RIGHT_DOWN.
                live.Form.m_nStatus = SERVICE_STATUS.SERVICE_PAUSE;
                live.Call("LiveViewMan_KeyDown", new List<Keys> { Keys.Up }, false, false);
                Assert.Equal(PTZ_ACTION.KEY_RIGHT_DOWN, tree.LastPtzKeyAction);
            }
        }

        [Fact]
        public void AShortcutOpensTheCameraOnceOnEachSelectedScreen()
        {
            using (Live live = new Live())
            {
                FormMultipleMonitor monitor = OpenMonitor(live);
                List<MediaReq> lstReq = new List<MediaReq>();
                // The hook collects every media request from every screen, so the test can count
                // one request per selected screen.
                XScreen.OnMediaRequest = (screen, lst) => lstReq.AddRange(lst);
                foreach (XScreen screen in new[] { live.Screen, monitor.xScreen })
                {
                    screen.MediaClose_AllTiles(false);
                    screen.bSelectedScreen = true;
                }
                live.Form.MediaOpenByShortCut(SampleSite.CameraID[0]);
                // Both the main screen (ID 1) and the monitor screen (ID 2) are selected, so the
                // shortcut sends exactly one request to each, in screen order.
                Assert.Equal(new uint[] { 1, 2 }, lstReq.Select(r => r.m_nScreenID));
                // The camera appears in only one tile of the monitor layout, so the shortcut does
                // not fill several tiles of the same screen.
                Assert.Single(monitor.xScreen.GetLayout().m_lstCamGUID, uid => uid == SampleSite.CameraID[0]);
            }
        }

        [Fact]
        public void ControllerCommandsActOnTheSelectedScreen()
        {
            using (Live live = new Live())
            {
                // Tile IDs start at 1 and indices at 0, so selecting tile ID 4 makes index 3 the
                // target of the following media open.
                live.Screen.SelectTileWithTileID(4);
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_MEDIA_OPEN, 1);
                Assert.Equal(SampleSite.CameraID[0], live.Screen.GetLayout().m_lstCamGUID[3]);
                // TILE with index 2 selects tile ID 2, which is index 1.
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_TILE, 2);
                Assert.Equal(1, live.Screen.nSelectedTileIndex);
                // TILE 0 followed by TILE -1 with the DOWN subcommand moves the selection, and it
                // ends on index 2.
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_TILE, 0);
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_TILE, -1, CONTROLLER_SUBCOMMAND.CONTROLLER_SUBCOMMAND_DOWN);
                Assert.Equal(2, live.Screen.nSelectedTileIndex);
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_FULL_SCREEN, 0);
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_BACKUP_ADD, 0);
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_ALL_CLEAR_CAM, 0);
                // The Hold and SetParam calls come from the earlier steps and are filtered out.
                // What is left is one call per controller command, in order.
                Assert.Equal(new[] { "SetFullScreenByController", "Req_AddBookMarkByController", "ResetEventStatus" },
                    live.Screen.CallLog.Where(c => !c.StartsWith("Hold") && c != "SetParam").ToArray());
                // The LAYOUT command stores its index on the tree control rather than changing the
                // screen directly.
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_LAYOUT, 2);
                Assert.Equal(2, live.Get<MenuComponent>("m_TreeCtrl").nControllerLayout);

                // The joystick command moves the real cursor by its X and Y values: from (100,
                // 100) by (5, 7) to (105, 107).
                Cursor.Position = new Point(100, 100);
                live.OnEvent(EVENT_TYPE.MONITOR_PAGE_LIST, SUB_EVENT_TYPE.NONE,
                    new ControllerCtrl { m_nCommand = CONTROLLER_COMMAND.CONTROLLER_COMMAND_JOYSTIC_X, m_nX = 5, m_nY = 7 });
                Assert.Equal(new Point(105, 107), Cursor.Position);
            }
        }

        [Fact]
        public void ControllerDisplayModesMapToGridPatterns()
        {
            using (Live live = new Live())
            {
                // Display modes are tile counts, paired index for index with the grid patterns
                // below. The last one, 48, maps to LAYOUT_7_7.
                int[] modes = { 1, 4, 9, 16, 25, 36, 48, 64 };
                LAYOUT_PATTERN[] patterns = { LAYOUT_PATTERN.LAYOUT_1_1, LAYOUT_PATTERN.LAYOUT_2_2, LAYOUT_PATTERN.LAYOUT_3_3, LAYOUT_PATTERN.LAYOUT_4_4,
                    LAYOUT_PATTERN.LAYOUT_5_5, LAYOUT_PATTERN.LAYOUT_6_6, LAYOUT_PATTERN.LAYOUT_7_7, LAYOUT_PATTERN.LAYOUT_8_8 };
                for (int i = 0; i < modes.Length; i++)
                {
                    Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_LAYOUT_DISPLAYMODE, modes[i]);
                    Assert.Equal(patterns[i], live.Screen.GetLayout().m_nPattern);
                }
                // Mode 5 is not in the table, so the pattern stays at LAYOUT_8_8, which the last
                // step of the loop set.
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_LAYOUT_DISPLAYMODE, 5);
                Assert.Equal(LAYOUT_PATTERN.LAYOUT_8_8, live.Screen.GetLayout().m_nPattern);
            }
        }

        [Fact]
        public void InMiniVmmModeMatrixControllerCommandsGoToTheMatrix()
        {
            // The setup callback sets the controller model before the form is built, so the form
            // starts in matrix-controller mode.
            using (Live live = new Live(setup: () => SampleSite.SysInfo.m_nControllerModel = CONTROLLER_MODEL.CONTROLLER_MODEL_MATRIX))
            {
                live.OnEvent(EVENT_TYPE.MONITOR_PAGE_LIST, SUB_EVENT_TYPE.NONE,
                    new ControllerCtrl { m_nCommand = CONTROLLER_COMMAND.CONTROLLER_COMMAND_MODE, m_nTargetMode = CONTROLLER_TARGET_MODE.CONTROLLER_TARGET_MODE_VMM });
                Assert.True(live.Get<bool>("m_bOnMiniVmm"));
                // In mini-matrix mode, the layout, monitor and tile commands are passed to the
                // matrix manager. Its call log records each one with its argument, in order.
                // Layout index 1 resolves to Layout1ID.
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_LAYOUT, 1);
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_MONITOR_SELECTION, 2);
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_TILE, -1, CONTROLLER_SUBCOMMAND.CONTROLLER_SUBCOMMAND_UP);
                Assert.Equal(new[] { "SetLayoutBySystemKeyboard " + SampleSite.Layout1ID, "SelectWallMonitor 2", "MoveTileSelection CONTROLLER_SUBCOMMAND_UP" },
                    live.Get<MiniVirualMatrixManager>("m_MiniVMM").CallLog.ToArray());
                // Switching the target mode back to live leaves mini-matrix mode.
                live.OnEvent(EVENT_TYPE.MONITOR_PAGE_LIST, SUB_EVENT_TYPE.NONE,
                    new ControllerCtrl { m_nCommand = CONTROLLER_COMMAND.CONTROLLER_COMMAND_MODE, m_nTargetMode = CONTROLLER_TARGET_MODE.CONTROLLER_TARGET_MODE_LIVE });
                Assert.False(live.Get<bool>("m_bOnMiniVmm"));
            }
        }

        /// <summary>
        /// Builds a panorama-mode layout whose only camera is also its panorama camera. It is
        /// registered in the DataCenter so LoadPanoramaLayout and SetLayout can find it by its
        /// Uuid.
        /// </summary>
        private static Layout AddPanoramaLayout()
        {
            Layout pano = new Layout { Uuid = Guid.NewGuid(), Name = "Panorama", m_nScreenMode = SCREEN_MODE.PANORAMA, m_lstCamGUID = new[] { SampleSite.CameraID[1] } };
            pano.m_PanoramaInfo.m_nPanoramaCamGUID = SampleSite.CameraID[1];
            DataCenter.GetInstance().AddConfig(pano);
            return pano;
        }

        /// <summary>
        /// Returns the PTZ data of the last MONITOR_PTZ_CONTROL request sent. It fails if none was
        /// sent.
        /// </summary>
        private static PtzCtrl LastPtz(Live live) { return (PtzCtrl)live.Sent(REQ_TYPE.MONITOR_PTZ_CONTROL).Last().m_lstData[0]; }

        [Fact]
        public void APanoramaLayoutStartsAbsolutePtzOnItsCameraAndAnotherLayoutStopsIt()
        {
            using (Live live = new Live())
            {
                Layout pano = AddPanoramaLayout();
                // Loading the panorama layout sends ACTIVATE_ABS for its panorama camera, and the
                // live menu records that camera.
                live.Form.LoadPanoramaLayout(pano.Uuid);
                Assert.Equal(PTZ_ACTION.ACTIVATE_ABS, LastPtz(live).m_nAction);
                Assert.Equal(SampleSite.CameraID[1], LastPtz(live).Uuid);
                Assert.Equal(SampleSite.CameraID[1], live.Get<CommonViewMenu>("LiveMenu").PanoramaLayoutCamUID);
                // Loading an ordinary layout afterwards sends INACTIVATE_ABS for the panorama
                // camera.
                live.Form.LoadPanoramaLayout(SampleSite.Layout1ID);
                Assert.Equal(PTZ_ACTION.INACTIVATE_ABS, LastPtz(live).m_nAction);
            }
        }

        [Fact]
        public void ADrawnRectangleBecomesAnAbsoluteMoveWithTiltNeverBelowZero()
        {
            using (Live live = new Live())
            {
                live.Screen.SetLayout(AddPanoramaLayout());
                // The rectangle (100, 50, 40, 40) has its centre at (120, 70), and these are the
                // pan and tilt sent with ACTION_ABS_SYNC.
                live.Screen.DeleNotifyPtz(new Rectangle(100, 50, 40, 40));
                PtzCtrl ptz = LastPtz(live);
                Assert.Equal(PTZ_ACTION.ACTION_ABS_SYNC, ptz.m_nAction);
                Assert.Equal(new[] { 120f, 70f, 2.5f }, new[] { ptz.m_fPan, ptz.m_fTilt, ptz.m_fZoom });
                // This rectangle's centre is at y = -60 + 20 = -40, and the tilt sent is 0
                // instead, so tilt is clamped at zero.
                live.Screen.DeleNotifyPtz(new Rectangle(10, -60, 40, 40));
                Assert.Equal(0f, LastPtz(live).m_fTilt);
            }
        }

        [Fact]
        public void CameraPositionReportsMoveThePanoramaArea()
        {
            using (Live live = new Live())
            {
                Layout pano = AddPanoramaLayout();
                live.Form.LoadPanoramaLayout(pano.Uuid);
                live.Screen.SetLayout(pano);
                // A position report with pan 30, tilt 20 and zoom 2 gives a 50-by-50 area at (5,
                // -5). That area's centre is (5 + 25, -5 + 25) = (30, 20), the reported pan and
                // tilt.
                live.OnEvent(EVENT_TYPE.MONITOR_PTZ_CONTROL, SUB_EVENT_TYPE.NONE, new PtzCtrl { m_fPan = 30, m_fTilt = 20, m_fZoom = 2 });
                Assert.Equal(new Rectangle(5, -5, 50, 50), live.Screen.PanoramaPTZArea);

                // Once no screen shows the panorama, the next report stops its absolute PTZ.
                live.Screen.SetLayout((Layout)DataCenter.GetInstance().GetConfig(SampleSite.Layout1ID));
                live.OnEvent(EVENT_TYPE.MONITOR_PTZ_CONTROL, SUB_EVENT_TYPE.NONE, new PtzCtrl { m_fPan = 40, m_fTilt = 20, m_fZoom = 2 });
                Assert.Equal(PTZ_ACTION.INACTIVATE_ABS, LastPtz(live).m_nAction);
                Assert.Equal(Guid.Empty, live.Get<Guid>("m_CurrentPanoramaCamUID"));
            }
        }

        [Fact]
        public void SelectingATileUpdatesThePtzPanelTooltipsMenuAndSelectedScreen()
        {
            using (Live live = new Live())
            {
                MenuComponent tree = live.Get<MenuComponent>("m_TreeCtrl");
                CommonViewMenu liveMenu = live.Get<CommonViewMenu>("LiveMenu");
                // Tile 2 shows the site's second camera. Selecting it points the PTZ panel at that
                // camera, enables the expansion button with its zoom-in tooltip, and makes this
                // screen the tree's selected screen.
                live.Screen.SelectTileWithTileID(2);
                Assert.Equal(SampleSite.CameraID[1], tree.Ptzctrlpanel.ActiveStatus.m_CamUuid);
                Assert.True(liveMenu.ExpansionBt.Enabled);
                Assert.Contains("IDS_CMS_SCREEN_ZOOMIN", liveMenu.ExpansionBt.ToolTipText);
                Assert.Equal(2u, live.Form.m_nSelectedTileID);
                Assert.Same(live.Screen, tree.SelectedScreen);

                // Without PTZ authority, selecting a tile leaves the PTZ panel off.
                live.Form.m_bIshavePtzAuth = false;
                live.Screen.SelectTileWithTileID(1);
                Assert.False(tree.Ptzctrlpanel.bActivated);
            }
        }

        [Fact]
        public void PtzAuthorityRepliesTurnThePanelOnOrOffWithTheirMessages()
        {
            using (Live live = new Live())
            {
                // With PTZ authorization turned on, selecting a tile no longer activates the panel
                // on its own. An authority request has to turn it on.
                INI_VALUE.PTZ_AUTHOLIZE = true;
                MenuComponent tree = live.Get<MenuComponent>("m_TreeCtrl");
                live.Screen.SelectTileWithTileID(2);
                Assert.False(tree.Ptzctrlpanel.bActivated);
                RequestObj req = new RequestObj(REQ_TYPE.PTZ_AUTHORITY, SUB_REQ_TYPE.RDO_LIVEPTZ);
                req.m_lstData.Add(new PtzCtrl { Uuid = SampleSite.CameraID[1] });
                live.Form.Request(ref req);
                // The panel is turned on through the message loop, so the test pumps messages
                // until the condition holds.
                Assert.True(Live.Pump(() => tree.Ptzctrlpanel.bActivated));
                Assert.True(tree.Ptzctrlpanel.ActiveStatus.m_bPTZautho);

                // A RESPONSE_NG authority reply for the same camera turns the panel off again and
                // shows the authority message box.
                live.OnResponse(REQ_TYPE.PTZ_AUTHORITY, SUB_REQ_TYPE.RDO_LIVEPTZ, new PtzAuthority { Uuid = SampleSite.CameraID[1], m_resCode = RES_CODE.RESPONSE_NG });
                Assert.False(tree.Ptzctrlpanel.bActivated);
                Assert.Contains(Application.OpenForms.OfType<CommonMessageForms.OneBtnForm>(), f => f.MessageText == "IDS_CMS_MSG_PTZ_AUTHORITY");
            }
        }

        /// <summary>
        /// 2048x1536 and 1600x1200 are expected to warn about AVI backup, and 1920x1080 is not.
        /// </summary>
        [Theory]
        [InlineData(2048, 1536, true)]
        [InlineData(1600, 1200, true)]
        [InlineData(1920, 1080, false)]
        public void ARecordStopOnALargeImageWarnsAboutAviBackup(int nWidth, int nHeight, bool bWarn)
        {
            using (Live live = new Live())
            {
                SampleSite.SysInfo.m_nRecFileType = RECORD_FILE_TYPE.AVI;
                CommonViewMenu liveMenu = live.Get<CommonViewMenu>("LiveMenu");
                // The record button starts toggled so the test can see that the stop notice
                // releases it.
                liveMenu.RecBt.ButtonToggled = true;
                TileEventArgs args = new TileEventArgs { nScreenID = 1 };
                args.Status.m_bRecordStopNotify = true;
                args.Status.m_nImgWidth = nWidth;
                args.Status.m_nImgHeight = nHeight;
                live.Call("OnSelectedTile", live.Screen, args);
                Assert.False(liveMenu.RecBt.ButtonToggled);
                Assert.False(args.Status.m_bRecordStopNotify);
                // Whatever the image size, the record button and the notice flag are reset. Only
                // the warning box depends on the size.
                Assert.Equal(bWarn, live.Get<CommonMessageForms.OneBtnForm>("WarningMsg") != null);
            }
        }

        [Fact]
        public void MonitorWindowsJoinTheScreenListWithFreeIdsAndTheirOwnMenus()
        {
            using (Live live = new Live())
            {
                // The main screen holds ID 1, so the monitor gets ID 2 and the next free ID
                // becomes 3. The create is reported on with LVM as the only requestor.
                FormMultipleMonitor monitor = OpenMonitor(live);
                Assert.Equal(2u, monitor.nScreenID);
                Assert.Equal(3u, live.Form.GetAvailableXScreenID());
                Assert.Equal(2, live.Get<List<XScreen>>("m_lstScreen").Count);
                Assert.Equal(MAN_TYPE.LVM, live.Sent(REQ_TYPE.MULTI_MONITOR).Single().m_lstRequestor.Single());

                // Selecting a tile on the monitor moves the selection to screen 2. The main screen
                // is deselected, and only the monitor's own menu enables its expansion button.
                monitor.xScreen.SelectTileWithTileID(1);
                Assert.Equal(2u, live.Form.m_nSelectedScreenID);
                Assert.False(live.Screen.bSelectedScreen);
                Assert.True(monitor.MonitorMenu.ExpansionBt.Enabled);
                Assert.False(live.Get<CommonViewMenu>("LiveMenu").ExpansionBt.Enabled);
                // The tree control picks up the new selected screen only when the
                // selection-changed event arrives.
                live.OnEvent(EVENT_TYPE.MULTI_MONITOR, SUB_EVENT_TYPE.MULTIMONITOR_SELECTED_CHANGED);
                Assert.Same(monitor.xScreen, live.Get<MenuComponent>("m_TreeCtrl").SelectedScreen);

                // A destroy event with a null window list still removes the monitor screen, and
                // the main screen becomes selected again.
                live.OnEvent(EVENT_TYPE.MULTI_MONITOR, SUB_EVENT_TYPE.MULTIMINITOR_DESTROY, new MultiMonitorObj { m_MultiMonitor = null });
                Assert.Single(live.Get<List<XScreen>>("m_lstScreen"));
                Assert.True(live.Screen.bSelectedScreen);
            }
        }

        [Fact]
        public void ActivationTurnsTheKeyFilterOnAndLeavingTheApplicationStopsPtz()
        {
            using (Live live = new Live())
            {
                WinMsgHandler keys = live.Get<WinMsgHandler>("m_LiveViewerKeyEventHandler");
                MenuComponent tree = live.Get<MenuComponent>("m_TreeCtrl");
                // Message 0x06 is WM_ACTIVATE, and a WParam of 1 marks the window as activated.
                // This turns the key filter on.
                live.Call("WndProc", Message.Create(live.Form.Handle, 0x06, (IntPtr)1, IntPtr.Zero));
                Assert.True(Live.Get<bool>(keys, "m_bActivate"));

                live.Screen.m_bPtzKeyDown = true;
                live.Screen.bAutoTrackKeyPressed = true;
                tree.LastPtzKeyAction = PTZ_ACTION.KEY_UP_ON;
                // Message 0x1c is WM_ACTIVATEAPP, and a WParam of 0 means the application is
                // losing activation. This turns the key filter off, sets the PTZ key action to
                // none and releases auto-track.
                live.Call("WndProc", Message.Create(live.Form.Handle, 0x1c, IntPtr.Zero, IntPtr.Zero));
                Assert.False(Live.Get<bool>(keys, "m_bActivate"));
                Assert.Equal(PTZ_ACTION.PTZ_ACTION_NONE, tree.LastPtzKeyAction);
                Assert.False(live.Screen.bAutoTrackKeyPressed);
            }
        }

        [Fact]
        public void RestoringTheWindowAsksForTheMonitoredItemsArrangement()
        {
            using (Live live = new Live())
            {
                // Without a window manager the state cannot change here, so the last state seen is set back.
                live.Set("mLastState", FormWindowState.Minimized);
                // The first size change after a minimized state sends one monitored-items
                // arrangement request.
                live.Call("OnClientSizeChanged", EventArgs.Empty);
                Assert.Equal(SUB_REQ_TYPE.MONITORED_ITEMS_ARRANGEMENT, live.Sent(REQ_TYPE.INSTANT_EVETN_VIEW_EX).Single().m_nSubCommand);
                // The second call sends nothing, because the state seen on the first call has been
                // recorded, so a restore is reported only once.
                live.Call("OnClientSizeChanged", EventArgs.Empty);
                Assert.Single(live.Sent(REQ_TYPE.INSTANT_EVETN_VIEW_EX));
            }
        }

        [Fact]
        public void ALayoutDraggedFromTheTreeIsDroppedOnTheScreen()
        {
            using (Live live = new Live())
            {
                TreeView layoutTree = live.Get<MenuComponent>("m_TreeCtrl").LayoutTree;
                // Layout tree nodes are keyed by the layout's Uuid as a string.
                TreeNode node = layoutTree.Nodes[SampleSite.Layout2ID.ToString()];
                // The item drag is started inside DragOnto so that the drop lands on the screen.
                // The screen then takes Layout2's camera list.
                Live.DragOnto(live.Screen, () => Live.Call(layoutTree, "OnItemDrag", new ItemDragEventArgs(MouseButtons.Left, node)));
                Assert.Equal(new[] { SampleSite.CameraID[1] }, live.Screen.GetLayout().m_lstCamGUID);
            }
        }

        [Fact]
        public void RepliesAndEventsFromOtherThreadsAreDeliveredOnTheUiThreadAndMediaStraightOn()
        {
            using (Live live = new Live())
            {
                int nUiThread = Thread.CurrentThread.ManagedThreadId;
                int nOpenThread = 0;
                // The hook records which thread issues the media-open request caused by the
                // controller command.
                XScreen.OnMediaRequest = (screen, lstReq) => nOpenThread = Thread.CurrentThread.ManagedThreadId;
                MediaObj media = new MediaObj { m_nScreenID = 1 };
                int nMediaThread = 0;
                Thread worker = new Thread(() =>
                {
                    Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_MEDIA_OPEN, 1);
                    live.Input.OnMedia(media);
                    nMediaThread = Thread.CurrentThread.ManagedThreadId;
                });
                worker.Start();
                worker.Join();
                // Media is delivered at once on the calling thread, so it is already in the
                // screen's list after Join.
                Assert.Contains(media, live.Screen.m_lstMedia);
                // The controller command is queued for the UI thread. No open has happened yet
                // when the worker has finished.
                Assert.Equal(0, nOpenThread);
                // Pumping the message loop runs the queued command, and the open then happens on
                // the UI thread.
                Assert.True(Live.Pump(() => nOpenThread != 0));
                Assert.Equal(nUiThread, nOpenThread);
                Assert.NotEqual(nUiThread, nMediaThread);
            }
        }

        [Fact]
        public void HideShowAndLogoutReachTheMonitorWindowsAndPageListsWaitWhileHidden()
        {
            using (Live live = new Live())
            {
                FormMultipleMonitor monitor = OpenMonitor(live);
                // Hiding the service also hides each monitor window.
                live.OnEvent(EVENT_TYPE.SERVICE_HIDE, SUB_EVENT_TYPE.NONE);
                Assert.Equal(SERVICE_STATUS.HIDDEN, monitor.m_nStatus);
                // While hidden, the display-mode command is held back, so the pattern stays
                // LAYOUT_2_2 instead of changing to the 3x3 grid for mode 9.
                Controller(live, CONTROLLER_COMMAND.CONTROLLER_COMMAND_LAYOUT_DISPLAYMODE, 9);
                Assert.Equal(LAYOUT_PATTERN.LAYOUT_2_2, live.Screen.GetLayout().m_nPattern);
                live.OnEvent(EVENT_TYPE.SERVICE_SHOW, SUB_EVENT_TYPE.NONE);
                Assert.Equal(SERVICE_STATUS.RUNNING, monitor.m_nStatus);
                Assert.Equal(SERVICE_STATUS.RUNNING, live.Form.m_nStatus);

                // Logout saves one config request holding the layouts of both screens, ordered by
                // screen ID.
                live.OnEvent(EVENT_TYPE.LOGOUT, SUB_EVENT_TYPE.NONE);
                Assert.Equal(new uint[] { 1, 2 }, live.Sent(REQ_TYPE.SAVE_CONFIG).Single().m_lstData.Cast<Layout>().Select(l => l.m_nScreenID).ToArray());
            }
        }

        [Fact]
        public void NetworkLossStopsSequencesClosesTilesAndDetachesMonitors()
        {
            using (Live live = new Live())
            {
                FormMultipleMonitor monitor = OpenMonitor(live);
                // A click on the sequence button starts the sequence on the screen.
                Live.Click(live.Get<CommonViewMenu>("LiveMenu").SequenceBt);
                Assert.True(live.Screen.bSequence);
                // Losing the network stops the sequence, disposes its timer, releases the button
                // and closes every tile.
                live.OnEvent(EVENT_TYPE.NETWORK_CONNECT_STATUS, SUB_EVENT_TYPE.NETWORK_DISCONNECT);
                Assert.False(live.Screen.bSequence);
                Assert.Null(live.Get<System.Windows.Forms.Timer>("m_FormSeqTimer"));
                Assert.False(live.Get<CommonViewMenu>("LiveMenu").SequenceBt.ButtonToggled);
                Assert.All(live.Screen.GetLayout().m_lstCamGUID, uid => Assert.Equal(Guid.Empty, uid));
                // After the disconnect, the monitor screen no longer takes part in selection, so
                // selecting its tile does not make screen 2 the selected screen.
                monitor.xScreen.SelectTileWithTileID(1);
                Assert.NotEqual(2u, live.Form.m_nSelectedScreenID);

                // One click starts the sequences again.
                Live.Click(live.Get<CommonViewMenu>("LiveMenu").SequenceBt);
                Assert.True(live.Screen.bSequence);
            }
        }
    }
}
