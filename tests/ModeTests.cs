/*
 * Drives a full LiveViewMan through the Live fixture, with each test building its own Live inside
 * using. Tests click buttons or call handlers by name, then check private fields read by
 * reflection and the requests the master manager recorded. Where the live screen sits is read from
 * the parent of its split container, so a change of mode shows up as a change of owning panel.
 * Work finished by posted messages or other threads is waited for with Live.Pump.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CommonCustomControlLib;
using CommonCustomControlLib.CustomControls.Event;
using CommonCustomControlLib.WPFControls.ReceiptControls.View;
using CommonLib;
using CommonLib.Channels;
using CommonLib.Control;
using CommonLib.SVM;
using CommonMenuControlLib;
using CommonMessageForms;
using CommonModuleLib;
using CommonModuleLib.BroadCastPanel;
using LiveViewExample;
using VirtualMatrixControl;
using Xunit;
using WinTimer = System.Windows.Forms.Timer;

namespace DllLiveViewMan.Tests
{
    /// <summary>Full screen, layout sequence, sequence popup, hide and show, login and menu lock, audio broadcast, POS mode and mini VMM.</summary>
    public class ModeTests
    {
        /// <summary>
        /// Sample camera IDs, indexed by tests and compared whole against layouts.
        /// </summary>
        private static readonly Guid[] Cam = SampleSite.CameraID;

        private static CommonViewMenu LiveMenu(Live live) => live.Get<CommonViewMenu>("LiveMenu");
        private static CommonUpperViewMenu ViewMenu(Live live) => live.Get<CommonUpperViewMenu>("ViewMenu");
        /// <summary>
        /// The split container holding the screen is moved between panels, so its parent tells
        /// which mode owns the screen.
        /// </summary>
        private static Control LiveParent(Live live) => live.Get<SplitContainer>("m_LiveSplitContainer").Parent;
        private static SplitContainer Split(Live live, string strName) => live.Get<SplitContainer>(strName);
        /// <summary>
        /// The second panel of the tree splitter is the screen's normal place.
        /// </summary>
        private static SplitterPanel Home(Live live) => Split(live, "m_VerTreeFrame").Panel2;
        /// <summary>
        /// Null until a warning form has been created.
        /// </summary>
        private static string Warning(Live live) => live.Get<OneBtnForm>("AppWarningForm")?.MessageText;
        private static CustomButtonEx Button(Live live, string strName) => live.Get<CustomButtonEx>(strName);
        private static AudioDevicePanel Audio(Live live) => live.Get<MenuComponent>("m_BroadCastCtrl").AudioDevicePanel;
        private static TreeNodeCollection AudioTree(Live live) => Audio(live).AudioBroadCastGroupTree.treeView.Nodes;
        private static TreeView PosTree(Live live) => live.Get<MenuComponent>("m_EPosCtrl").CustomPosTreeview.treeView;
        private static Dictionary<Guid, uint> MediaIds(Live live) => live.Get<Dictionary<Guid, uint>>("mediaIdDictionary");
        private static WinTimer SeqTimer(Live live) => live.Get<WinTimer>("m_FormSeqTimer");
        /// <summary>
        /// Escape reaches the form through its OnKeyDown, as a key press on the form would.
        /// </summary>
        private static void Escape(Live live) => Live.Call(live.Form, "OnKeyDown", new KeyEventArgs(Keys.Escape));
        /// <summary>
        /// m_nParam picks what ended: the tests use 2 for a broadcast and 1 for the mike.
        /// </summary>
        private static void BroadcastReset(Live live, int nParam) => live.Input.OnEvent(new EventObj(EVENT_TYPE.UI_NOTIFY_BROADCAST) { m_nParam = nParam });

        private static TreeNode EnterPosAndSelectTerminal(Live live)
        {
            Live.Click(LiveMenu(live).PosBt);
            // The first group's first child is the sample site's only terminal.
            TreeNode node = PosTree(live).Nodes[0].Nodes[0];
            PosTree(live).SelectedNode = node;
            return node;
        }

        // ---- 13. Full screen ----

        [Fact]
        public void FullScreenButtonFillsTheMonitorAndEscapeOrTheRestoreButtonPutsTheScreenBack()
        {
            using Live live = new Live();
            Panel full = live.Get<Panel>("FullPanel");
            // Full screen reparents the screen's split container into FullPanel.
            Live.Click(LiveMenu(live).FullScreenBt);
            Assert.Same(full, LiveParent(live));
            Assert.True(live.Form.bFullScreen);

            Escape(live);
            Assert.Same(Home(live), LiveParent(live));
            Assert.False(live.Form.bFullScreen);
            // Leaving full screen also hides FullPanel again.
            Assert.False(full.Visible);

            Live.Click(LiveMenu(live).FullScreenBt);
            // The restore button is a second way out and gives the same result as Escape.
            Live.Click(live.Get<CustomButtonEx>("RestoreButton"));
            Assert.Same(Home(live), LiveParent(live));
            Assert.False(live.Form.bFullScreen);
        }

        [Fact]
        public void EscapeOutsideFullScreenLeavesTheWindowAlone()
        {
            using Live live = new Live();
            // Escape acts only in full screen, so here the form's bounds and the screen's parent
            // stay as they were.
            var bounds = live.Form.Bounds;
            Escape(live);
            Assert.Equal(bounds, live.Form.Bounds);
            Assert.Same(Home(live), LiveParent(live));
        }

        [Fact]
        public void FullScreenLeftInPosBroadcastOrVmmModeGivesTheScreenBackToTheModesPanelAtItsSize()
        {
            // Each case enters a mode, goes full screen and leaves again. The screen must return
            // to that mode's panel, not to the home panel.
            foreach ((Func<Live, Control> button, Func<Live, SplitterPanel> panel) in new (Func<Live, Control>, Func<Live, SplitterPanel>)[] {
                (l => LiveMenu(l).PosBt, l => Split(l, "m_PosContainer").Panel1),
                (l => ViewMenu(l).BroadCastBt, l => Split(l, "m_BroadCastSplitter").Panel2),
                (l => ViewMenu(l).VMMBt, l => Split(l, "m_miniVMMSplitContainer").Panel2) })
            {
                using Live live = new Live();
                Live.Click(button(live));
                Live.Click(LiveMenu(live).FullScreenBt);
                Escape(live);
                // A short pump lets posted layout work finish before sizes are compared.
                Live.Pump(() => false, 300);
                Assert.Same(panel(live), LiveParent(live));
                // The container takes the panel's height and its width less 3 pixels.
                Assert.Equal(new System.Drawing.Size(panel(live).Width - 3, panel(live).Height), live.Get<SplitContainer>("m_LiveSplitContainer").Size);
            }
        }

        // ---- 14. Layout sequence ----

        [Fact]
        public void SequenceButtonCyclesTheMonitorsLayoutsUntilPressedAgain()
        {
            using Live live = new Live();
            // A one-camera layout is set first; the next test shows that a split-mode layout
            // refuses the sequence.
            live.Screen.SetLayout(new Layout { m_lstCamGUID = new Guid[1] });
            // Starting a sequence enables the form's timer and sets the flag on the screen, on the
            // form and on the button.
            Live.Click(LiveMenu(live).SequenceBt);
            WinTimer timer = SeqTimer(live);
            Assert.True(timer.Enabled);
            Assert.True(live.Screen.bSequence);
            Assert.True(live.Get<bool>("m_bSequenceOn"));
            Assert.True(LiveMenu(live).SequenceBt.ButtonToggled);

            foreach (Guid expected in new[] { SampleSite.Layout1ID, SampleSite.Layout2ID, SampleSite.Layout1ID })
            {
                // The tick handler is called directly instead of waiting for the timer. Each tick
                // moves to the monitor's next sequence layout and wraps from Layout2 back to
                // Layout1.
                live.Call("m_FormSeqTimer_Tick", timer, EventArgs.Empty);
                Assert.Equal(expected, live.Screen.m_nLayoutUID);
                // The interval is only bounded, 4 to 5 seconds, and the timer keeps running
                // between ticks.
                Assert.InRange(timer.Interval, 4000, 5000);
                Assert.True(timer.Enabled);
            }

            Live.Click(LiveMenu(live).SequenceBt);
            // Stopping leaves the timer field null.
            Assert.Null(SeqTimer(live));
            Assert.False(live.Screen.bSequence);
            Assert.False(live.Get<bool>("m_bSequenceOn"));
            Assert.False(LiveMenu(live).SequenceBt.ButtonToggled);
        }

        [Fact]
        public void AScreenNotInSingleModeGetsAWarningAndNoSequence()
        {
            using Live live = new Live();
            live.Screen.SetLayout(new Layout { m_nScreenMode = SCREEN_MODE.SPLIT_MODE, m_lstCamGUID = new Guid[1] });
            Live.Click(LiveMenu(live).SequenceBt);
            // The warning is found among all open forms by its message text, which here is the
            // resource key itself.
            Assert.Contains(Application.OpenForms.OfType<OneBtnForm>(), f => f.MessageText == "IDS_CMS_MAPLAYOUT_WARING_MSG");
            Assert.Null(SeqTimer(live));
            Assert.False(live.Get<bool>("m_bSequenceOn"));
            Assert.False(LiveMenu(live).SequenceBt.ButtonToggled);
        }

        [Fact]
        public void RemovingTheSequenceLayoutsFromTheMonitorStopsTheRunningSequence()
        {
            using Live live = new Live();
            Live.Click(LiveMenu(live).SequenceBt);
            // Emptying the first monitor's sequence list and announcing the update is enough to
            // stop the sequence, with no further tick.
            SampleSite.SysInfo.m_Monitor[0].m_lstSequence.Clear();
            live.OnEvent(EVENT_TYPE.UPDATE_OBJECT, SUB_EVENT_TYPE.SUB_EVENT_UPDATE_SEQLAYOUT, SampleSite.SysInfo);
            Assert.Null(SeqTimer(live));
            Assert.False(live.Screen.bSequence);
            Assert.False(live.Get<bool>("m_bSequenceOn"));
            Assert.False(LiveMenu(live).SequenceBt.ButtonToggled);
        }

        // ---- 15. Sequence popup ----

        [Fact]
        public void SequencePopupButtonStaysOffWithoutTheLicenceAndThePopupOpensOnceUntilHidden()
        {
            using Live live = new Live(false);
            // Live(false) skips login, so this click comes before any configuration; the empty
            // check below covers it as well.
            ViewMenu(live).SeqPlayPopupBt.PerformClick();
            Program.DeliverStart(live.Input);
            Assert.True(Live.Pump(() => live.Sent(REQ_TYPE.GET_CONFIG).Count > 0));
            ViewMenu(live).SeqPlayPopupBt.PerformClick();
            // After login the button is still disabled, so PerformClick has no effect.
            Assert.False(ViewMenu(live).SeqPlayPopupBt.Enabled);
            Assert.Empty(Application.OpenForms.OfType<EventSequencePopupForm>());

            // The licence keeps the button off; the popup itself is driven through the menu's handler.
            live.Call("ViewMenu_SeqPlayPopupEvent", ViewMenu(live), EventArgs.Empty);
            EventSequencePopupForm popup = live.Get<EventSequencePopupForm>("m_SeqPopup");
            // A second call while the popup is showing reuses it instead of opening another.
            live.Call("ViewMenu_SeqPlayPopupEvent", ViewMenu(live), EventArgs.Empty);
            Assert.Same(popup, live.Get<EventSequencePopupForm>("m_SeqPopup"));
            Assert.Single(Application.OpenForms.OfType<EventSequencePopupForm>());

            // Hiding the popup from its own side clears the shown flag and sends no hide request.
            popup.Hide();
            Assert.False(live.Get<bool>("m_bSeqPlayPopupShown"));
            Assert.Empty(live.Sent(REQ_TYPE.EVT_HIDE_SEQUENCE_POPPLAYER));
            // Opening again after a hide builds a new popup and disposes the hidden one.
            live.Call("ViewMenu_SeqPlayPopupEvent", ViewMenu(live), EventArgs.Empty);
            EventSequencePopupForm second = live.Get<EventSequencePopupForm>("m_SeqPopup");
            Assert.NotSame(popup, second);
            Assert.True(popup.IsDisposed);
            // A START_SEQUENCE response with no data is forwarded to the current popup's response
            // list.
            live.OnResponse(REQ_TYPE.START_SEQUENCE, SUB_REQ_TYPE.NONE);
            Assert.Single(second.m_lstResponse);
            // While the new popup is showing, the handler keeps it.
            live.Call("ViewMenu_SeqPlayPopupEvent", ViewMenu(live), EventArgs.Empty);
            Assert.Same(second, live.Get<EventSequencePopupForm>("m_SeqPopup"));
        }

        // ---- 16. Hide and show ----

        [Fact]
        public void HideButtonsToggleTheUpperMenuTheLowerListAndTheSideTree()
        {
            using Live live = new Live();
            Panel upper = live.Get<Panel>("FormUpper");
            // The header arrow toggles FormUpper's visibility on each click.
            Live.Click(ViewMenu(live).HideTopHeaderArrow);
            Assert.False(upper.Visible);
            Live.Click(ViewMenu(live).HideTopHeaderArrow);
            Assert.True(upper.Visible);

            HideButtonCotrol down = live.Get<HideButtonCotrol>("m_Framedown");
            Live.Click(down);
            // The down button collapses the lower panel of the top splitter and restores it on the
            // next click.
            Assert.True(Split(live, "m_HorTopFrame").Panel2Collapsed);
            Live.Click(down);
            Assert.False(Split(live, "m_HorTopFrame").Panel2Collapsed);

            HideButtonCotrol left = live.Get<HideButtonCotrol>("m_FrameLeft");
            Live.Click(left);
            Assert.True(Split(live, "m_VerTreeFrame").Panel1Collapsed);
            // With the tree hidden the live menu shifts from x 5 to x 160, and it moves back when
            // the tree reappears.
            Assert.Equal(160, LiveMenu(live).Location.X);
            Live.Click(left);
            Assert.False(Split(live, "m_VerTreeFrame").Panel1Collapsed);
            Assert.Equal(5, LiveMenu(live).Location.X);
        }

        // ---- 17. Login/logout and menu lock ----

        [Fact]
        public void LoginButtonAsksForLogoutThenLoginAndMenuLockAsksForTheLock()
        {
            using Live live = new Live();
            // While logged in, the first click sends a logout and hides the user ID; only the
            // second click sends a login.
            Live.Click(ViewMenu(live).LoginBt);
            Assert.Single(live.Sent(REQ_TYPE.BAR_LOGOUT));
            Assert.False(ViewMenu(live).Login_ID.Visible);
            Assert.Empty(live.Sent(REQ_TYPE.BAR_LOGIN));
            Live.Click(ViewMenu(live).LoginBt);
            Assert.Single(live.Sent(REQ_TYPE.BAR_LOGIN));

            Live.Click(ViewMenu(live).MenuLockBt);
            Assert.Single(live.Sent(REQ_TYPE.BAR_MENU_LOCK));
        }

        // ---- 18. Audio broadcast ----

        [Fact]
        public void BroadcastModeBroadcastsToTheCheckedDevicesAndKeepsTheMikeOutMeanwhile()
        {
            using Live live = new Live();
            // Broadcast mode moves the screen into the broadcast splitter's second panel.
            Live.Click(ViewMenu(live).BroadCastBt);
            Assert.Same(Split(live, "m_BroadCastSplitter").Panel2, LiveParent(live));

            CustomButtonEx start = Button(live, "m_btnStartBroadCast"), mike = Button(live, "m_btnMike");
            // With no device checked, start shows the not-exist warning and stays untoggled.
            Live.MouseClick(start);
            Assert.Equal("IDS_BROADCAST_NOT_EXIST", Warning(live));
            Assert.False(start.ButtonToggled);

            // Checking the first device of the first group selects Cam[0]. Start then broadcasts
            // to it and disables the mike while it runs.
            AudioTree(live)[0].Nodes[0].Checked = true;
            Live.MouseClick(start);
            Assert.Equal(new[] { Cam[0] }, Audio(live).BroadCastDevices);
            Assert.True(start.ButtonToggled);
            Assert.False(mike.Enabled);

            // Stop clears the device list and enables the mike again.
            Live.MouseClick(Button(live, "m_btnStopBroadCast"));
            Assert.Empty(Audio(live).BroadCastDevices);
            Assert.False(start.ButtonToggled);
            Assert.True(mike.Enabled);

            Live.Click(ViewMenu(live).BroadCastBt);
            Assert.Same(Home(live), LiveParent(live));
            // Leaving the mode detaches the broadcast splitter entirely.
            Assert.Null(Split(live, "m_BroadCastSplitter").Parent);
        }

        [Fact]
        public void MikeTogglesWithTheCheckedDevicesAndWarnsWithoutOne()
        {
            using Live live = new Live();
            Live.Click(ViewMenu(live).BroadCastBt);
            CustomButtonEx mike = Button(live, "m_btnMike");
            // The mike has its own warning key when no device is checked.
            Live.MouseClick(mike);
            Assert.Equal("IDS_BROADCAST_NOT_EXIST_DEVICE", Warning(live));
            Assert.False(mike.ButtonToggled);

            // The second device maps to Cam[1]. While the mike is on, the start button is
            // disabled, the reverse of broadcasting.
            AudioTree(live)[0].Nodes[1].Checked = true;
            Live.MouseClick(mike);
            Assert.True(mike.ButtonToggled);
            Assert.Equal(new[] { Cam[1] }, Audio(live).MikeDevices);
            Assert.False(Button(live, "m_btnStartBroadCast").Enabled);

            Live.MouseClick(mike);
            Assert.False(mike.ButtonToggled);
            Assert.Empty(Audio(live).MikeDevices);
            Assert.True(Button(live, "m_btnStartBroadCast").Enabled);
        }

        [Fact]
        public void ABroadcastOrMikeEndedElsewhereResetsTheButtons()
        {
            using Live live = new Live();
            Live.Click(ViewMenu(live).BroadCastBt);
            AudioTree(live)[0].Nodes[0].Checked = true;
            CustomButtonEx start = Button(live, "m_btnStartBroadCast"), mike = Button(live, "m_btnMike");
            Live.MouseClick(start);
            // A reset with parameter 2 ends the broadcast as if stop had been pressed.
            BroadcastReset(live, 2);
            Assert.False(start.ButtonToggled);
            Assert.True(mike.Enabled);
            Assert.Empty(Audio(live).BroadCastDevices);

            Live.MouseClick(mike);
            // Parameter 1 ends the mike and clears the form's m_MikeOn flag as well.
            BroadcastReset(live, 1);
            Assert.False(mike.ButtonToggled);
            Assert.True(start.Enabled);
            Assert.False(live.Get<bool>("m_MikeOn"));
        }

        [Fact]
        public void BroadcastIsRefusedInPosAndVmmMode()
        {
            using Live live = new Live();
            Live.Click(LiveMenu(live).PosBt);
            Live.Click(ViewMenu(live).BroadCastBt);
            // In POS mode the broadcast button only warns, and the screen stays in the POS panel;
            // POS is left afterwards.
            Assert.Equal("IDS_CMS_WARNING_MODE", Warning(live));
            Assert.False(ViewMenu(live).bBroadCastRunning);
            Assert.Same(Split(live, "m_PosContainer").Panel1, LiveParent(live));
            Live.Click(LiveMenu(live).PosBt);

            // The warning form is closed here, so the later Visible check shows it was shown again
            // rather than left open.
            live.Get<OneBtnForm>("AppWarningForm").Close();
            Live.Click(ViewMenu(live).VMMBt);
            Live.Click(ViewMenu(live).BroadCastBt);
            Assert.Equal("IDS_CMS_WARNING_MODE", Warning(live));
            Assert.True(live.Get<OneBtnForm>("AppWarningForm").Visible);
            Assert.False(ViewMenu(live).bBroadCastRunning);
            Assert.Same(Split(live, "m_miniVMMSplitContainer").Panel2, LiveParent(live));
        }

        // ---- 19. POS mode ----

        [Fact]
        public void PosButtonShowsTheTerminalTreeBesideTheScreenAndTakesItAway()
        {
            using Live live = new Live();
            MenuComponent pos = live.Get<MenuComponent>("m_EPosCtrl");
            Live.Click(LiveMenu(live).PosBt);
            // POS mode splits the area: the terminal tree goes in the second panel and the screen
            // in the first.
            Assert.Same(Split(live, "m_PosContainer").Panel2, pos.Parent);
            Assert.Same(Split(live, "m_PosContainer").Panel1, LiveParent(live));
            // The first group holds exactly one node, named with the terminal's ID as a string.
            Assert.Equal(SampleSite.PosID.ToString(), PosTree(live).Nodes[0].Nodes.Cast<TreeNode>().Single().Name);

            Live.Click(LiveMenu(live).PosBt);
            // Leaving POS detaches the control and returns the screen home.
            Assert.Null(pos.Parent);
            Assert.Same(Home(live), LiveParent(live));
        }

        [Fact]
        public void CheckingATerminalOpensItsMetadataAndUncheckingClosesItWithTheMediaId()
        {
            using Live live = new Live();
            TreeNode node = EnterPosAndSelectTerminal(live);
            // Checking the box sends one metadata open for the terminal on the meta stream.
            node.Checked = true;
            MediaReq open = (MediaReq)live.Sent(REQ_TYPE.REQ_META_DATA_OPEN).Single().m_lstData.Single();
            Assert.Equal(SampleSite.PosID, open.Uuid);
            Assert.Equal(STREAM_TYPE.ST_META, open.m_nStreamType);
            // Pumping lets the queued work finish, after which the form holds a nonzero media ID
            // for the terminal.
            Assert.True(Live.Pump(() => node.Checked));
            uint nMediaID = MediaIds(live)[SampleSite.PosID];
            Assert.NotEqual(0u, nMediaID);

            // Unchecking sends a close carrying that same media ID and empties the dictionary.
            node.Checked = false;
            MediaReq close = (MediaReq)live.Sent(REQ_TYPE.REQ_META_DATA_CLOSE).Single().m_lstData.Single();
            Assert.Equal(nMediaID, close.m_nMediaID);
            Assert.True(Live.Pump(() => !node.Checked));
            Assert.Empty(MediaIds(live));
        }

        [Fact]
        public void AReceiptIsListedAndDoubleClickedItBookmarksThePosEvent()
        {
            using Live live = new Live();
            EnterPosAndSelectTerminal(live);
            ReceiptListControl receipts = live.Get<ReceiptListControl>("m_ReceiptListControl");
            // The frame's time stamp reappears below as the tag's device tick.
            MediaObj media = new MediaObj { m_Uuid = SampleSite.PosID, m_MetaInfo = new MetaInfo { m_btMetaData = new byte[] { 0x43, 0x41, 0x46, 0x45 } } };
            media.m_lstFrame.Add(new MediaFrame { m_nTimeStamp = 1700000000 });
            // The media is delivered from a thread pool thread, so the receipt list fills only
            // once the UI thread is pumped.
            ThreadPool.QueueUserWorkItem(s => live.Input.OnMedia(media));
            Assert.True(Live.Pump(() => receipts.Receipts.Count == 1));
            Assert.Equal("POS 1", receipts.Receipts[0].POSName);

            receipts.SelectReceipt(0);
            // Double-clicking the selected receipt inserts one event log tag holding the terminal,
            // its recorder and the frame's time stamp.
            receipts.DoubleClickReceipt();
            EventLogTagObj tag = (EventLogTagObj)live.Sent(REQ_TYPE.REQ_EVENT_LOG_TAG_INSERT).Single().m_lstData.Single();
            Assert.Equal(SampleSite.PosID, tag.m_nUID);
            Assert.Equal(SampleSite.RecorderID, tag.m_nDevUID);
            Assert.Equal(1700000000m, tag.m_DeviceTick);
        }

        [Fact]
        public void DoubleClickingATerminalOpensItsCamerasFromTheSelectedTile()
        {
            using Live live = new Live();
            TreeNode node = EnterPosAndSelectTerminal(live);
            // Tile index 2 is selected before the double-click, and then the whole four-tile
            // layout is compared.
            live.Screen.SelectTileWithTileIndex(2);
            Live.Call(PosTree(live), "OnNodeMouseDoubleClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
            Assert.Equal(new[] { Cam[0], Cam[1], Cam[0], Cam[1] },
                live.Screen.GetLayout().m_lstCamGUID);
        }

        [Fact]
        public void DraggingATerminalOntoTheScreenPlaysItsCameras()
        {
            using Live live = new Live();
            TreeNode node = EnterPosAndSelectTerminal(live);
            // The parent node is selected, so the result shows that the dragged node, not the
            // selection, decides what plays.
            PosTree(live).SelectedNode = node.Parent;
            // An empty 2x2 layout; the first two tiles get the terminal's two cameras and the
            // other two stay empty.
            live.Screen.SetLayout(new Layout { m_nPattern = LAYOUT_PATTERN.LAYOUT_2_2, m_lstCamGUID = new Guid[4] });
            // OnItemDrag starts the drag while the real mouse button is down over the screen, and
            // DragOnto's mover releases it there.
            Live.DragOnto(live.Screen, () => Live.Call(PosTree(live), "OnItemDrag", new ItemDragEventArgs(MouseButtons.Left, node)));
            Assert.Equal(new[] { Cam[0], Cam[1], Guid.Empty, Guid.Empty }, live.Screen.GetLayout().m_lstCamGUID);
        }

        [Fact]
        public void ARecorderDisconnectClosesCheckedTerminalsAndItsReconnectReopensThem()
        {
            using Live live = new Live();
            TreeNode node = EnterPosAndSelectTerminal(live);
            node.Checked = true;
            Assert.True(Live.Pump(() => node.Checked));
            // The form keeps this same dictionary instance, so the reference can be watched across
            // later events.
            Dictionary<Guid, uint> dicMedia = MediaIds(live);
            Recorder recorder = (Recorder)DataCenter.GetInstance().GetChannel(SampleSite.RecorderID);

            // A connect while the stream is already open sends no second open.
            live.OnEvent(EVENT_TYPE.UI_NOTIFY_DEVICE_CONNECT, SUB_EVENT_TYPE.NONE, recorder);
            Assert.Single(live.Sent(REQ_TYPE.REQ_META_DATA_OPEN));

            // A disconnect closes the stream with its media ID and empties the dictionary but
            // leaves the box checked, which lets the reconnect reopen it.
            live.OnEvent(EVENT_TYPE.UI_NOTIFY_DEVICE_DISCONNECT, SUB_EVENT_TYPE.NONE, recorder);
            Assert.Equal(dicMedia[SampleSite.PosID], ((MediaReq)live.Sent(REQ_TYPE.REQ_META_DATA_CLOSE).Single().m_lstData[0]).m_nMediaID);
            Assert.True(Live.Pump(() => dicMedia.Count == 0));
            Assert.True(node.Checked);

            // With the node selected, the reconnect sends a second open for the terminal.
            node.TreeView.SelectedNode = node;
            live.OnEvent(EVENT_TYPE.UI_NOTIFY_DEVICE_CONNECT, SUB_EVENT_TYPE.NONE, recorder);
            Assert.Equal(SampleSite.PosID, live.Sent(REQ_TYPE.REQ_META_DATA_OPEN)[1].m_lstData[0].Uuid);
            Assert.True(Live.Pump(() => dicMedia.ContainsKey(SampleSite.PosID)));

            // The reopen left the box as it was; unchecking it still closes the stream.
            node.Checked = false;
            // Two closes in all: one from the disconnect and one from this uncheck.
            Assert.Equal(2, live.Sent(REQ_TYPE.REQ_META_DATA_CLOSE).Count);
        }

        // ---- 20. Mini VMM ----

        [Fact]
        public void VmmButtonAsksForTheControllerAndShowsTheMiniVmmBesideTheScreen()
        {
            using Live live = new Live();
            // The VMM button sends one REQUEST_SET of sub-type REQUEST_SVMC and moves the screen
            // beside the mini VMM, which gets the sample user group.
            Live.Click(ViewMenu(live).VMMBt);
            Assert.Equal(SUB_REQ_TYPE.REQUEST_SVMC, live.Sent(REQ_TYPE.REQUEST_SET).Single().m_nSubCommand);
            Assert.Same(Split(live, "m_miniVMMSplitContainer").Panel2, LiveParent(live));
            Assert.Equal(SampleSite.UserGroupID, live.Get<MiniVirualMatrixManager>("m_MiniVMM").UserGroupId);

            Live.Click(ViewMenu(live).VMMBt);
            // Leaving sends REQUEST_CLOSE with REQUEST_VM, returns the screen home and detaches
            // the splitter.
            Assert.Equal(SUB_REQ_TYPE.REQUEST_VM, live.Sent(REQ_TYPE.REQUEST_CLOSE).Single().m_nSubCommand);
            Assert.Same(Home(live), LiveParent(live));
            Assert.Null(Split(live, "m_miniVMMSplitContainer").Parent);
        }

        [Fact]
        public void AMonitorImportedFromTheVmShowsItsLayoutOnTheScreen()
        {
            using Live live = new Live();
            Live.Click(ViewMenu(live).VMMBt);
            VmgMonitorLayoutInfoEx info = new VmgMonitorLayoutInfoEx();
            info.m_MonitorLayoutInfoEx.m_nPattern = LAYOUT_PATTERN.LAYOUT_3_3;
            info.m_MonitorLayoutInfoEx.m_arrCamUUID = new[] { Cam[3] };
            // With m_nParam 1 the import fills the screen with the whole sample camera array, not
            // with the single camera in the info.
            RequestObj res = new RequestObj(REQ_TYPE.USR_RECEIVE_FROM_VM_MSG, (SUB_REQ_TYPE)SVM_USR_SUB_CMD.E_VMSR_VMSCLIENT_MONITOR_IMPORT) { m_nParam = 1 };
            res.m_lstData.Add(info);
            live.Input.OnResponse(res);
            Assert.Equal(Cam, live.Screen.GetLayout().m_lstCamGUID);

            // The same response with m_nParam 0 takes the info's 3x3 pattern and puts its camera
            // in the first tile.
            res.m_nParam = 0;
            live.Input.OnResponse(res);
            Assert.Equal(LAYOUT_PATTERN.LAYOUT_3_3, live.Screen.GetLayout().m_nPattern);
            Assert.Equal(Cam[3], live.Screen.GetLayout().m_lstCamGUID[0]);
        }

        [Fact]
        public void AMonitorCellClickPutsItsCameraUnderThePtzPanel()
        {
            using Live live = new Live();
            Live.Click(ViewMenu(live).VMMBt);
            // Clicking a monitor cell activates the tree control's PTZ panel for that camera,
            // marked as connected.
            live.Get<MiniVirualMatrixManager>("m_MiniVMM").ClickMonitorCell(Cam[1]);
            PtzControlPanel ptz = live.Get<MenuComponent>("m_TreeCtrl").Ptzctrlpanel;
            Assert.True(ptz.bActivated);
            Assert.Equal(Cam[1], ptz.ActiveStatus.m_CamUuid);
            Assert.True(ptz.ActiveStatus.m_bConnect);
        }

        [Fact]
        public void InBroadcastModeVmmAndPosAreRefused()
        {
            using Live live = new Live();
            Live.Click(ViewMenu(live).BroadCastBt);
            // In broadcast mode the VMM button only warns and sends no controller request.
            Live.Click(ViewMenu(live).VMMBt);
            Assert.Equal("IDS_CMS_WARNING_MODE", Warning(live));
            Assert.False(ViewMenu(live).bVMMRunning);
            Assert.Empty(live.Sent(REQ_TYPE.REQUEST_SET));

            // POS is refused too, and the screen stays in the broadcast panel.
            Live.Click(LiveMenu(live).PosBt);
            Assert.False(LiveMenu(live).bPosOn);
            Assert.Same(Split(live, "m_BroadCastSplitter").Panel2, LiveParent(live));
        }
    }
}
