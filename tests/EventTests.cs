/*
 * Drives a Live harness through its OnEvent entry point, named buttons, the list's context menu
 * and drag helpers, then checks what came out: event list rows and cells, the log manager's
 * counters, thumbnails, the requests the form sent, and the events, layout and call log the stub
 * XScreen recorded. Each test builds its own Live in a using block. Some tests first change sample
 * data held in DataCenter or the static Group, such as a permission, an event table flag, a client
 * config flag or a recorder's time zone, and then act. The helpers below wrap the repeated moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CommonCustomControlLib;
using CommonCustomControlLib.CustomControls;
using CommonCustomControlLib.CustomControls.Event;
using CommonLib;
using CommonLib.Channels;
using CommonLib.Control;
using CommonModuleLib;
using CommonMultiMonitor;
using Xunit;
using static LiveViewExample.SampleSite;

namespace DllLiveViewMan.Tests
{
    /// <summary>Live event list, list actions, confirmations, device events to screens, removed devices, linked maps, alarm-in clicks.</summary>
    public class EventTests
    {
        private const EVENT_TYPE SENSOR_IN = EVENT_TYPE.EVENT_DETECT_SENSOR_IN, DETECT = EVENT_TYPE.EVENT_DETECT_COMMAND;

        /// <summary>
        /// Uuid and m_DeviceUuid both take uid, and the type is cast to uint for m_nType. The log
        /// id defaults to 7, which the confirmation helper also uses, so a listed log and a later
        /// confirmation meet on that id unless a test gives the log another one.
        /// </summary>
        private static Log NewLog(Guid uid, EVENT_TYPE nType, CONFIRM_STATUS nStatus = CONFIRM_STATUS.NEW, ulong nLogID = 7, string strKeyword = "")
        {
            return new Log { Uuid = uid, m_DeviceUuid = uid, m_nLogID = nLogID, m_nType = (uint)nType, m_nStatus = nStatus, m_strKeyword = strKeyword };
        }

        private static DataCenter DC => DataCenter.GetInstance();
        private static void Send(Live live, EVENT_TYPE nCommand, params BaseObj[] data) => live.OnEvent(nCommand, SUB_EVENT_TYPE.NONE, data);
        private static void Press(Live live, string strButton) => Live.Click(live.Get<CustomButtonEx>(strButton));
        private static DataListViewEx List(Live live) => live.Get<DataListViewEx>("m_DataListView");
        private static CustomThumbnailList Thumbnails(Live live) => live.Get<CustomThumbnailList>("ThumbnailList");
        /// <summary>
        /// The counters kept by the form's InsertLog. Tests sum m_dicCount over all keys for listed
        /// events and m_dicConfirmCount for confirmations, so the key each count is filed under
        /// plays no part.
        /// </summary>
        private static CountingEvent Counts(Live live) => live.Get<InsertLog>("m_LogManager").m_EvtCount;

        // Lists a log and selects its row, as a click on it does.
        private static DataGridViewRow ListAndSelect(Live live, Log log)
        {
            Send(live, EVENT_TYPE.LOG_RECEIVED, log);
            // Every caller runs this on a freshly built Live with nothing listed yet, so Rows[0]
            // is this log's row.
            DataGridViewRow row = List(live).Rows[0];
            List(live).CurrentCell = row.Cells[0];
            return row;
        }

        private static ContextMenuStrip RightClick(Live live)
        {
            // Raises the menu as a right click on column 0, row 0 would, at local point (1,1), one
            // click and no wheel delta. The menu must have opened. It is closed again at once, and
            // callers then read the items' Enabled states or click them on the closed menu.
            live.Form.ShowContextMenu(List(live), new DataGridViewCellMouseEventArgs(0, 0, 1, 1, new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0)));
            ContextMenuStrip menu = live.Get<ContextMenuStrip>("m_ContextMenu");
            Assert.True(menu.Visible);
            menu.Close();
            return menu;
        }

        // The events the main screen gets from a UI_NOTIFY_EVENT with the data.
        private static List<EventObj> ScreenEvents(Live live, params BaseObj[] data)
        {
            // Clearing first keeps events from setup out of the result. ToList takes a copy, so a
            // later ScreenEvents call, which clears the same list, leaves an earlier result
            // intact.
            live.Screen.m_lstEvent.Clear();
            Send(live, EVENT_TYPE.UI_NOTIFY_EVENT, data);
            return live.Screen.m_lstEvent.ToList();
        }

        // The live event list.

        [Theory]
        [InlineData(DETECT, USER_CAP.VIEWER, 1, 1)]
        [InlineData(EVENT_TYPE.EVENT_ACTION_EMERGENCY, USER_CAP.VIEWER, 1, 1)]
        [InlineData(EVENT_TYPE.LOG_RECEIVED, USER_CAP.VIEWER, 1, 0)]
        [InlineData(DETECT, USER_CAP.PTZ, 0, 0)]
        public void AnEventsLogIsListedAndCountedAndDetectOrEmergencyEventsAddAThumbnailForAViewerOnly(EVENT_TYPE nCommand, USER_CAP nCap, int nRows, int nThumbnails)
        {
            // The log is always a sensor-in log for CameraID[1]; only the command and the login
            // change. A VIEWER lists it and counts it once for every command shown, but only
            // DETECT and emergency add a thumbnail. A PTZ login lists and counts nothing.
            using (Live live = new Live())
            {
                // A LOGIN carrying a UserGroup with m_nPermission sets the capability the rest of
                // the test runs under.
                Send(live, EVENT_TYPE.LOGIN, new UserGroup(UserGroupID, SiteID) { m_nPermission = nCap });
                Send(live, nCommand, NewLog(CameraID[1], SENSOR_IN));
                Assert.Equal(nRows, List(live).Rows.Count);
                Assert.Equal(nRows, Counts(live).m_dicCount.Values.Sum());
                Assert.Equal(nThumbnails, Thumbnails(live).Controls.Count);
                // Each thumbnail's Tag is an EventLogTagObj naming the log's camera. With no
                // thumbnails, Assert.All passes without checking anything.
                Assert.All(Thumbnails(live).Controls.Cast<Control>(), c => Assert.Equal(CameraID[1], ((EventLogTagObj)c.Tag).m_nUID));
            }
        }

        [Fact]
        public void ScrollLockTogglesTheListLockAndFixedThumbnailScrollAndClearAllEmptiesBoth()
        {
            using (Live live = new Live())
            {
                // One press turns on both the list's ScrollLock and the thumbnails' fixed scroll,
                // and the second press turns both off. The && and || checks cover each flag in
                // both states.
                Press(live, "ScrollLockBt");
                Assert.True(List(live).ScrollLock && Thumbnails(live).IsFixScroll);
                Press(live, "ScrollLockBt");
                Assert.False(List(live).ScrollLock || Thumbnails(live).IsFixScroll);

                // A DETECT event adds both a row and a thumbnail, so the clear-all press below has
                // something to empty in each.
                Send(live, DETECT, NewLog(CameraID[0], DETECT));
                Assert.Single(Thumbnails(live).Controls);
                Press(live, "SearchDataDelBt");
                Assert.Empty(List(live).Rows);
                Assert.Empty(Thumbnails(live).Controls);
            }
        }

        [Fact]
        public void ThumbnailButtonShowsThePaneAndTurningItOffHidesItAndClearsTheThumbnails()
        {
            // A Live whose setup action saves THUMBNAIL_BUTTONTOGGLED as "1" in the LIVE_VIEWER
            // section opens with the button toggled and the pane shown. The plain Live below
            // starts with the pane collapsed.
            using (Live saved = new Live(false, () => UI_INI_CONFIG.SetIniValue("LIVE_VIEWER", "THUMBNAIL_BUTTONTOGGLED", "1")))
            {
                Assert.True(saved.Get<CustomButtonEx>("ThumbnailListBt").ButtonToggled);
                Assert.False(saved.Get<SplitContainer>("m_EventSplitContainer").Panel1Collapsed);
            }
            using (Live live = new Live())
            {
                SplitContainer split = live.Get<SplitContainer>("m_EventSplitContainer");
                Assert.True(split.Panel1Collapsed);
                Press(live, "ThumbnailListBt");
                Assert.False(split.Panel1Collapsed);
                // A thumbnail is added while the pane shows, so the next press can be seen to
                // clear it.
                Send(live, DETECT, NewLog(CameraID[0], DETECT));

                Press(live, "ThumbnailListBt");
                Assert.True(split.Panel1Collapsed);
                Assert.Empty(Thumbnails(live).Controls);
                Press(live, "ThumbnailListBt");
                Assert.False(split.Panel1Collapsed);
            }
        }

        [Fact]
        public void AThumbnailClickPreviewsItLeavingHidesThePreviewAndADoubleClickPlaysItsEvent()
        {
            using (Live live = new Live())
            {
                Send(live, DETECT, NewLog(CameraID[0], DETECT));
                // The first thumbnail is a PictureBox. Its Tag is the object the double-click must
                // send.
                PictureBox thumbnail = (PictureBox)Thumbnails(live).Controls[0];
                Live.Click(thumbnail);
                ThumbnailViewForm preview = live.Get<ThumbnailViewForm>("m_ThumbnailPreviewForm");
                Assert.True(preview.Visible);

                // OnMouseLeave and OnDoubleClick are protected members of Control, so they are
                // raised through Live.Call by name rather than called directly.
                Live.Call(thumbnail, "OnMouseLeave", EventArgs.Empty);
                Assert.False(preview.Visible);

                Live.Call(thumbnail, "OnDoubleClick", EventArgs.Empty);
                // The PLAY_EVENT_MESSAGE request carries the thumbnail's Tag as its only data: the
                // same object, as Assert.Same checks.
                Assert.Same(thumbnail.Tag, live.Sent(REQ_TYPE.PLAY_EVENT_MESSAGE).Single().m_lstData.Single());
            }
        }

        [Fact]
        public void EventTableAddAndDeleteAddAndRemoveTheTypeNode()
        {
            using (Live live = new Live())
            {
                TreeNodeCollection nodes = live.Get<CustomScrollTree>("RealTimeEvtScrollTree").treeView.Nodes;
                // Builds an EventTable holding one EventInfo of the given type. The add and delete
                // notices both carry such a table.
                Func<EVENT_TYPE, EventTable> table = nType => { EventTable t = new EventTable(); t.Add(new EventInfo { m_nType = (uint)nType }); return t; };
                Send(live, EVENT_TYPE.UI_NOTIFY_EVENT_ADD_CHANGED, table(EVENT_TYPE.USER_LOG));
                // Tree nodes are keyed by the event type as a decimal uint string.
                Assert.True(nodes.ContainsKey(((uint)EVENT_TYPE.USER_LOG).ToString()));

                // The tree is first rebuilt from DataCenter, so the deleted type is one still kept there.
                Send(live, EVENT_TYPE.UI_NOTIFY_EVENT_DEL_CHANGED, table(DETECT));
                Assert.False(nodes.ContainsKey(((uint)DETECT).ToString()));
                Assert.True(nodes.ContainsKey(((uint)SENSOR_IN).ToString()));
            }
        }

        // Event list actions.

        [Theory]
        [InlineData(true, SENSOR_IN, true, true)]
        [InlineData(false, SENSOR_IN, false, true)]
        [InlineData(true, EVENT_TYPE.SYSTEM_LOG, false, false)]
        public void ContextMenuItemsFollowTheBookmarkPermissionAndTheEventAction(bool bBook, EVENT_TYPE nType, bool bPlayer, bool bViewer)
        {
            using (Live live = new Live())
            {
                // With EVT_BOOK taken from the sample group, only item 0 (the event player) is
                // disabled. Item 1 (the instant viewer) still depends on the event type alone, and
                // for SYSTEM_LOG both items are disabled.
                if (!bBook)
                    Group.m_nPermission &= ~USER_CAP.EVT_BOOK;
                ListAndSelect(live, NewLog(CameraID[0], nType));
                ContextMenuStrip menu = RightClick(live);
                // Item 0 is the player and item 1 the instant viewer. The next test shows this:
                // clicking them sends PLAY_EVENT_MESSAGE and INSTANT_EVETN_VIEW_EX.
                Assert.Equal(bPlayer, menu.Items[0].Enabled);
                Assert.Equal(bViewer, menu.Items[1].Enabled);
            }
        }

        [Theory]
        [InlineData(SENSOR_IN, true)]
        [InlineData(EVENT_TYPE.SYSTEM_LOG, false)]
        public void ContextMenuPlaysTheEventAndOpensTheInstantViewerExceptForASystemLog(EVENT_TYPE nType, bool bViewer)
        {
            using (Live live = new Live())
            {
                // Marks SYSTEM_LOG as having an event action in DataCenter's event table, so a
                // system log's row can be played. The row data then expects no instant viewer for
                // it.
                DC.EvtTable.Get((uint)EVENT_TYPE.SYSTEM_LOG).m_bEventAction = true;
                DataGridViewRow row = ListAndSelect(live, NewLog(CameraID[0], nType));
                ContextMenuStrip menu = RightClick(live);
                menu.Items[0].PerformClick();
                Assert.Same(row.Tag, live.Sent(REQ_TYPE.PLAY_EVENT_MESSAGE).Single().m_lstData.Single());

                menu.Items[1].PerformClick();
                // Keeps only the requests of this type sent with SUB_REQ_TYPE.NONE. A sensor log
                // must give exactly one, with m_nParam INST_TYPE_EVENT_2 and the row's Tag as its
                // only data; a system log must give none.
                List<RequestObj> lstViewer = live.Sent(REQ_TYPE.INSTANT_EVETN_VIEW_EX).FindAll(r => r.m_nSubCommand == SUB_REQ_TYPE.NONE);
                Assert.Equal(bViewer ? new[] { (int)InstantReqType.INST_TYPE_EVENT_2 } : new int[0], lstViewer.Select(r => r.m_nParam));
                Assert.All(lstViewer, r => Assert.Same(row.Tag, r.m_lstData.Single()));
            }
        }

        [Fact]
        public void AnEventTypeMissingFromTheEventTableNeitherPlaysNorOpensTheInstantViewer()
        {
            using (Live live = new Live())
            {
                // USER_LOG has no entry in DataCenter's event table here, unlike SENSOR_IN and
                // SYSTEM_LOG.
                ListAndSelect(live, NewLog(CameraID[0], EVENT_TYPE.USER_LOG));
                // The menu is not opened first, so no Enabled states are set by an opening. Both
                // clicks must still send nothing for the unlisted type.
                ContextMenuStrip menu = live.Get<ContextMenuStrip>("m_ContextMenu");
                menu.Items[0].PerformClick();
                menu.Items[1].PerformClick();
                Assert.Empty(live.Sent(REQ_TYPE.PLAY_EVENT_MESSAGE));
                Assert.Empty(live.Sent(REQ_TYPE.INSTANT_EVETN_VIEW_EX));
            }
        }

        [Fact]
        public void DraggingARowOntoTheScreenOpensItsCameraInTheTileUnderThePointer()
        {
            using (Live live = new Live())
            {
                DataGridViewRow row = ListAndSelect(live, NewLog(CameraID[2], SENSOR_IN));
                // All tiles are emptied and tile 3 is selected, yet the camera is expected in tile
                // 0. The stub's OnDragDrop first reselects the tile under the drop point, then
                // opens from the selected tile. With four tiles, its grid is 2 by 2, and index 0
                // means the drop landed in the top-left quarter.
                live.Screen.MediaClose_AllTiles(false);
                live.Screen.SelectTileWithTileIndex(3);
                Live.DragOnto(live.Screen, () => live.Form.EventListItemDrag(row, EventArgs.Empty));
                Assert.Equal(new[] { CameraID[2], Guid.Empty, Guid.Empty, Guid.Empty }, live.Screen.GetLayout().m_lstCamGUID);
            }
        }

        [Theory]
        [InlineData(CONFIRM_STATUS.NEW, true)]
        [InlineData(CONFIRM_STATUS.NONE, false)]
        public void DraggingTheSelectedLogOpensItsCameraUnlessItIsAPlainLog(CONFIRM_STATUS nStatus, bool bOpened)
        {
            using (Live live = new Live())
            {
                ListAndSelect(live, NewLog(CameraID[2], SENSOR_IN, nStatus));
                live.Screen.MediaClose_AllTiles(false);
                // OnLogListDrag drags the list's selected log. A NEW log opens its camera in tile
                // 0, while a log with status NONE leaves every tile empty.
                Live.DragOnto(live.Screen, () => live.Form.OnLogListDrag(List(live), EventArgs.Empty));
                Assert.Equal(bOpened ? CameraID[2] : Guid.Empty, live.Screen.GetLayout().m_lstCamGUID[0]);
            }
        }

        // Confirmation status on the row.

        private static void Confirm(Live live, string strKeyword, CONFIRM_STATUS nStatus = CONFIRM_STATUS.CONFIRM_STATUS_WAIT) =>
            live.OnEvent(EVENT_TYPE.UI_NOTIFY_EVENT, SUB_EVENT_TYPE.DEVICE_PTZ_AUTHORIZE_APPLY, NewLog(CameraID[0], SENSOR_IN, nStatus, strKeyword: strKeyword));

        [Theory]
        [InlineData("2", CONFIRM_STATUS.CONFIRM_STATUS_WAIT, true)]
        [InlineData("abnormal", CONFIRM_STATUS.CONFIRM_STATUS_WAIT, false)]
        [InlineData("2", CONFIRM_STATUS.CONFIRM, false)]
        public void AWaitingConfirmationWithANumericKeywordShowsOnTheLogsRowAndCountsOnce(string strKeyword, CONFIRM_STATUS nStatus, bool bConfirmed)
        {
            using (Live live = new Live())
            {
                // The first log gets id 6, so the confirmations below, which carry the default id
                // 7, match only the second row.
                Send(live, EVENT_TYPE.LOG_RECEIVED, NewLog(CameraID[0], SENSOR_IN, nLogID: 6));
                Send(live, EVENT_TYPE.LOG_RECEIVED, NewLog(CameraID[0], SENSOR_IN));
                // Sent twice so the confirm count shows that a repeated confirmation is counted
                // once.
                Confirm(live, strKeyword, nStatus);
                Confirm(live, strKeyword, nStatus);

                // Column 2 holds the status text. Only a CONFIRM_STATUS_WAIT confirmation with the
                // numeric keyword "2" changes row 1: it gets IDS_CMS_EVENT_CONFIRMED here and
                // IDS_CMS_EVENT_ABNORMAL in column 11. The keyword "abnormal" or the status
                // CONFIRM leaves the row at New with an empty column 11 and counts nothing.
                Assert.Equal(new[] { "New", bConfirmed ? "IDS_CMS_EVENT_CONFIRMED" : "New" }, List(live).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[2].Value));
                Assert.Equal(bConfirmed ? "IDS_CMS_EVENT_ABNORMAL" : "", List(live).Rows[1].Cells[11].Value);
                Assert.Equal(bConfirmed ? 1 : 0, Counts(live).m_dicConfirmCount.Values.Sum());
            }
        }

        // Device events to screens.

        [Fact]
        public void ACameraLogEventReachesEveryScreenAsAnEventForThatCamera()
        {
            using (Live live = new Live())
            using (FormMultipleMonitor monitor = new FormMultipleMonitor(2))
            {
                // MULTIMONITOR_CREATE hands the form a second monitor, whose xScreen must then get
                // the same events as the main screen.
                live.OnEvent(EVENT_TYPE.MULTI_MONITOR, SUB_EVENT_TYPE.MULTIMONITOR_CREATE, new MultiMonitorObj { m_MultiMonitor = new[] { monitor } });
                // The array elements are evaluated left to right, so ScreenEvents sends the DETECT
                // log before the monitor's list is read. That list is not cleared, so Single also
                // checks that creating the monitor added no event.
                foreach (List<EventObj> lst in new[] { ScreenEvents(live, NewLog(CameraID[1], DETECT)), monitor.xScreen.m_lstEvent })
                {
                    EventObj evt = lst.Single();
                    Assert.Equal(DETECT, evt.m_nCommand);
                    Assert.Equal(CameraID[1], evt.m_Uuid);
                }
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ASensorEventAlsoReachesItsLinkedCameraWhenDeviceEventsAreKept(bool bKeep)
        {
            using (Live live = new Live())
            {
                ((ClientConfig)DC.GetConfigList(CONFIGURATION_TYPE.CONFIGURATION_CLIENT)[0]).m_bKeepDeviceEvent = bKeep;
                List<EventObj> lstEvent = ScreenEvents(live, NewLog(SensorID, SENSOR_IN));
                // With the client flag on, the sensor's linked camera CameraID[2] gets an event
                // ahead of the sensor's own. With it off, only the sensor gets one. Every event
                // keeps the SENSOR_IN type.
                Assert.Equal(bKeep ? new[] { CameraID[2], SensorID } : new[] { SensorID }, lstEvent.Select(e => e.m_Uuid).ToArray());
                Assert.All(lstEvent, e => Assert.Equal(SENSOR_IN, e.m_nCommand));
            }
        }

        [Theory]
        [InlineData(CONFIRM_STATUS.NEW, true)]
        [InlineData(CONFIRM_STATUS.FAIL_CONFIRM, true)]
        [InlineData(CONFIRM_STATUS.FAIL_CONFIRM, false)]
        public void AnInstantViewerActionAddsTheActionCameraEventMarkedOneAndAFailedConfirmationClearsTheViews(CONFIRM_STATUS nStatus, bool bAction)
        {
            using (Live live = new Live())
            {
                // Two camera actions: CameraID[0] with no instant viewer and CameraID[3] with
                // m_bInstantViewer set to 1. Only the second reaches the screen.
                EventActionTable table = new EventActionTable { m_lstAction = {
                    new EventActionTable.CameraAction { m_Uuid = CameraID[0] }, new EventActionTable.CameraAction { m_Uuid = CameraID[3], m_bInstantViewer = 1 } } };
                Log log = NewLog(SensorID, SENSOR_IN, nStatus);
                List<EventObj> lstEvent = ScreenEvents(live, bAction ? new BaseObj[] { log, table } : new BaseObj[] { log });
                // With the table, CameraID[3] comes first with m_nParam 1, then the sensor, then
                // its linked CameraID[2]. Without the table, the linked camera comes before the
                // sensor, both with m_nParam 0.
                Assert.Equal(bAction ? new[] { CameraID[3], SensorID, CameraID[2] } : new[] { CameraID[2], SensorID }, lstEvent.Select(e => e.m_Uuid));
                Assert.Equal(bAction ? new[] { 1, 0, 0 } : new[] { 0, 0 }, lstEvent.Select(e => e.m_nParam));
                bool bFail = nStatus == CONFIRM_STATUS.FAIL_CONFIRM;
                // A FAIL_CONFIRM log marks every event with SUB_EVENT_CLEARVIEW and that status. A
                // NEW log leaves SUB_EVENT_TYPE.NONE and CONFIRM_STATUS.NONE on each event.
                Assert.All(lstEvent, e => Assert.Equal(bFail ? (SUB_EVENT_TYPE.SUB_EVENT_CLEARVIEW, nStatus) : (SUB_EVENT_TYPE.NONE, CONFIRM_STATUS.NONE), (e.m_nSubCommand, e.m_nStatus)));
            }
        }

        [Fact]
        public void AnActionTableWithoutAnInstantViewerCameraStillReachesTheTriggerDeviceAndItsLinkedCamera()
        {
            using (Live live = new Live())
            {
                EventActionTable table = new EventActionTable { m_lstAction = { new EventActionTable.CameraAction { m_Uuid = CameraID[0] } } };
                List<EventObj> lstEvent = ScreenEvents(live, NewLog(SensorID, SENSOR_IN), table);
                // Without an instant-viewer camera, the order is the sensor then CameraID[2], the
                // reverse of the no-table case above, and no event is marked with m_nParam 1.
                Assert.Equal(new[] { SensorID, CameraID[2] }, lstEvent.Select(e => e.m_Uuid));
                Assert.All(lstEvent, e => Assert.Equal(0, e.m_nParam));
            }
        }

        [Fact]
        public void AnEventActionNoticeGivesTheScreensTheActionCameraAndTheTriggerAndMovesItsPreset()
        {
            using (Live live = new Live())
            {
                ((Camera)DC.GetChannel(CameraID[0])).ChannelSubType = CommonLib.Channels.Entities.CHANNEL_SUB_TYPE.CHANNEL_SUB_TYPE_HYBIRD;
                EventActionInfo action = new EventActionInfo(Guid.Empty, Guid.Empty) { m_nActionType = 8 };
                action.m_MetaInfo.m_Log = NewLog(CameraID[1], DETECT);
                action.m_MetaInfo.m_InstantViewer.m_cameraGuid = CameraID[3];
                // An IMMV preset entry for CameraID[0], made hybrid above. The test expects the
                // screen to log a SetIMVPresetWithCamUID call for it.
                action.m_MetaInfo.m_lstImmvPresetInfo.Add(new ImmvPresetInfo { m_nCamGUID = CameraID[0] });
                live.Screen.m_lstEvent.Clear();
                Send(live, EVENT_TYPE.UI_NOTIFY_EVENT_ACTION, action);
                // The instant-viewer camera CameraID[3] comes first with m_nParam 1, then the
                // log's device CameraID[1] with 0. Both carry the log's DETECT type, not the
                // action's.
                Assert.Equal(new[] { (CameraID[3], 1), (CameraID[1], 0) }, live.Screen.m_lstEvent.Select(e => (e.m_Uuid, e.m_nParam)));
                Assert.All(live.Screen.m_lstEvent, e => Assert.Equal(DETECT, e.m_nCommand));
                Assert.Contains("SetIMVPresetWithCamUID", live.Screen.CallLog);
            }
        }

        // An assigned device removed.

        [Theory]
        [InlineData(SiteTableInfo.OPERATION.DELETE)]
        [InlineData(SiteTableInfo.OPERATION.ADD)]
        public void RemovingAnAssignedCameraClosesItOnTheScreenAndAddingChangesNothing(SiteTableInfo.OPERATION nOperation)
        {
            using (Live live = new Live())
            {
                SiteTableInfo info = new SiteTableInfo { Operation = nOperation };
                // The assign info names the camera by CHMapGUID.
                info.ChannelNodeList.Add(new SiteTableInfo.ChannelAssignInfo { CHMapGUID = CameraID[0] });
                live.OnEvent(EVENT_TYPE.UPDATE_OBJECT, SUB_EVENT_TYPE.SUB_EVENT_ASSIGN_DEC, info);
                Guid[] tiles = live.Screen.GetLayout().m_lstCamGUID;
                // The main screen's tiles hold the CameraID list in order, so only tile 0 may
                // change: DELETE empties it, ADD leaves it, and the rest must match CameraID from
                // index 1 on.
                Assert.Equal(nOperation == SiteTableInfo.OPERATION.DELETE ? Guid.Empty : CameraID[0], tiles[0]);
                Assert.Equal(CameraID.Skip(1), tiles.Skip(1));
            }
        }

        // Linked maps.

        [Fact]
        public void AMapOrderGoesToTheTreeAndTheEventMapsAreTheSplitLayoutsMappingTheEvent()
        {
            using (Live live = new Live())
            {
                MenuComponent tree = live.Get<MenuComponent>("m_TreeCtrl");
                // The screen's DeleChangeList is set once the Live is built. A map order's
                // m_LinkedUuid becomes the tree's linked map layout.
                live.Screen.DeleChangeList(new MapOrder { m_LinkedUuid = Layout2ID });
                Assert.Equal(Layout2ID, tree.LinkedMapLayout.Uuid);

                // Event maps: the split or sequence layouts whose first map has an entry for the event.
                Layout layout = (Layout)DC.GetConfig(Layout1ID);
                // The map is added to the very layout object DataCenter holds, so the handler sees
                // it without any notice being sent.
                layout.m_lstMap.Add(new LayoutMap { m_lstEntry = { new LayoutMapEntry { m_nEntryGUID = SensorID } } });
                // The layout is not yet in split mode, so nothing is returned even though the
                // sensor is on its first map.
                Assert.Empty(live.Screen.DelReqLinkedEventMap(SensorID, Layout1ID));

                layout.m_nScreenMode = SCREEN_MODE.SPLIT_MODE;
                // In SPLIT_MODE the layout object itself is returned. A camera with no entry on
                // that map still gives an empty list.
                Assert.Same(layout, live.Screen.DelReqLinkedEventMap(SensorID, Layout1ID).Single());
                Assert.Empty(live.Screen.DelReqLinkedEventMap(CameraID[0], Layout1ID));
            }
        }

        // Alarm-in click.

        [Fact]
        public void AnAlarmInClickSendsTheLogAndAnInstantPlayerClickSendsItInTheRecordersTimeZone()
        {
            using (Live live = new Live())
            {
                Log log = NewLog(CameraID[0], SENSOR_IN, strKeyword: "1");
                log.m_strUser = "MediaGateway1";
                live.Screen.ClickAlarmIn(log, false);
                // A plain alarm-in click sends EVENT_EVENTLOG_CLICK_GROW_BUTTON with the log
                // itself as data and the log's device as m_nNodeUuid.
                RequestObj req = live.Sent(REQ_TYPE.EVENT_EVENTLOG_CLICK_GROW_BUTTON).Single();
                Assert.Same(log, req.m_lstData.Single());
                Assert.Equal(CameraID[0], req.m_nNodeUuid);

                live.Screen.ClickAlarmIn(log, true);
                EventLogTagObj tag = (EventLogTagObj)live.Sent(REQ_TYPE.EVENT_COUNT_NOTIFY).Single().m_lstData.Single();
                // The log's device time is left at zero seconds. Nine o'clock therefore means the
                // sample recorder's time zone adds nine hours, and the tag's wHour matches it.
                Assert.Equal(new DateTime(1970, 1, 1, 9, 0, 0), tag.DtOccurrenceDeviceTime);
                Assert.Equal(9, tag.DeviceTime.wHour);
                // The tag shows "-" for the user despite m_strUser being set. The keyword "1"
                // becomes the normal text, and status NEW becomes its resource id.
                Assert.Equal("-", tag.m_strUser);
                Assert.Equal("IDS_CMS_EVENT_NORMAL", tag.m_strKeyword);
                Assert.Equal("IDS_CMS_NEW", tag.m_strStatus);
            }
        }

        [Fact]
        public void WithoutARecorderTimeZoneTheDeviceTimeIsReadAsLocalTime()
        {
            using (Live live = new Live())
            {
                ((Recorder)DC.GetChannel(RecorderID)).m_TimeZone = null;
                Log log = NewLog(CameraID[0], SENSOR_IN);
                // 3600 seconds after the epoch is 01:00 UTC. With no recorder zone, the expected
                // value goes through ToLocalTime, so it follows the time zone of the machine
                // running the tests.
                log.m_nDeviceTime = 3600;
                live.Screen.ClickAlarmIn(log, true);
                EventLogTagObj tag = (EventLogTagObj)live.Sent(REQ_TYPE.EVENT_COUNT_NOTIFY).Single().m_lstData.Single();
                DateTime local = new DateTime(1970, 1, 1, 1, 0, 0, DateTimeKind.Utc).ToLocalTime();
                Assert.Equal(local, tag.DtOccurrenceDeviceTime);
                Assert.Equal(local.Hour, tag.DeviceTime.wHour);
            }
        }
    }
}
