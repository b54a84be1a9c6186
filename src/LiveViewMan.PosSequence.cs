/*
 * Runs the POS receipt panel, panorama layouts, event-log actions, window activation handling and
 * layout sequences of the live view form. Turning POS on moves the live split container into
 * m_PosContainer next to the EPOS control, and turning it off moves it back. Check changes in the
 * tree become metadata open or close requests for each Epos. A selected receipt is cached in
 * fields that a later double click passes to ShowInstantPlayer. Event-log handlers take the
 * selected row's EventLogTagObj and either send a RequestObj through Request or start a drag with
 * it. Sequences read each monitor's configured layouts through GetMonitorLayout, rotate the main
 * screen with a WinForms timer corrected for time spent, and hand sub-monitor sequences to their
 * FormMultipleMonitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;

using CommonCustomControlLib;
using CommonCustomControlLib.CustomControls;
using CommonCustomControlLib.CustomControls.Event;

using CommonLib;
using CommonLib.Channels;
using CommonLib.Control;
using CommonMenuControlLib;
using CommonModuleLib;
using CommonMultiMonitor;
using XScreenCtrl;
using System.Windows.Forms.Integration;
using XTile;
using BaseConfig = CommonLib.Channels.BaseConfig;
using CommonCustomControlLib.WPFControls.ReceiptControls;
using CommonCustomControlLib.WPFControls.ReceiptControls.EventArguments;
using CommonMessageForms;
namespace DllLiveViewMan
{
    public partial class LiveViewMan : DockingCustomForm
    {

        #region Pos

        /// <summary>
        /// Closes metadata for checked Epos nodes whose parent recorder is among the RECORDER units
        /// in the event's data. Units of any other channel type are ignored. Only the direct
        /// children of the first root node are scanned, and each node name must parse as a Guid.
        /// </summary>
        private void RequestCloseCheckedPosMetadata(EventObj eventObject)
        {
            Action clearSelection = new Action(() =>
            {
                if (m_EPosCtrl.CustomPosTreeview.treeView.Nodes.Count > 0)
                    m_EPosCtrl.CustomPosTreeview.treeView.SelectedNode = null;
            });
            // Invoke runs the selection clear on the UI thread and waits for it, so the node scan
            // below starts only after the selection is cleared.
            this.Invoke(clearSelection);

            // Parent recorder UIDs to match against. When the event carries no data this stays
            // empty and nothing is closed.
            List<Guid> lstRecorderUID = new List<Guid>();
            if (eventObject.m_lstData != null && eventObject.m_lstData.Count > 0)
            {
                foreach (BaseUnit unit in eventObject.m_lstData)
                {
                    if (unit.ChannelType == CHANNEL_TYPE.RECORDER)
                        lstRecorderUID.Add(unit.Uuid);
                }
            }

            if (m_EPosCtrl.CustomPosTreeview.treeView.Nodes.Count > 0 &&
                m_EPosCtrl.CustomPosTreeview.treeView.Nodes[0].Nodes.Count > 0)
            {
                foreach (TreeNode node in m_EPosCtrl.CustomPosTreeview.treeView.Nodes[0].Nodes)
                {
                    Epos epos = m_DataCenter.GetChannel(Guid.Parse(node.Name)) as Epos;
                    // An Epos needs all three conditions: it is known to the data center, its node
                    // is checked, and its parent is in the list. Otherwise it is left open.
                    if (epos != null && node.Checked && lstRecorderUID.Contains(epos.ParentUuid))
                        RequestMetaDataClose(epos);
                }
            }
        }

        /// <summary>
        /// Uses the receipt cached by the last ReceiptSelected event. The player opens only if
        /// m_nPosID still resolves to an Epos. Before any selection, whatever the fields already
        /// hold is used.
        /// </summary>
        private void OnReceiptListControlMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Epos epos = m_DataCenter.GetChannel(m_nPosID) as Epos;
            if (epos != null)
            {
                ShowInstantPlayer(selectedReceiptTime, selectedReceiptFrameTime, selectedReceiptPlayTime);
            }
        }

        /// <summary>
        /// Caches the selected receipt's POS id and time values for the double-click handler. A
        /// receipt with a null or empty POSID leaves every cached field unchanged, so the previous
        /// selection stays in effect.
        /// </summary>
        private void OnReceiptListControlNotify_ReceiptSelected(object sender, ReceiptSelectedEventArgs e)
        {
            if (e.Receipt.POSID != null && e.Receipt.POSID != "")
            {
                // A whitespace-only POSID passes the outer test but does not update m_nPosID,
                // while the time fields below are still overwritten.
                if (!string.IsNullOrWhiteSpace(e.Receipt.POSID))
                    m_nPosID = Guid.Parse(e.Receipt.POSID);

                selectedEventTimeTick = e.Receipt.EventTimeTick;
                selectedPlayTimeTick = e.Receipt.PlayTimeTick;
                selectedReceiptTime = e.Receipt.Time;
                selectedReceiptFrameTime = e.Receipt.FrameTime;
                selectedReceiptPlayTime = e.Receipt.PlayTime;
            }
        }

        private void OnReceiptListControlNotify_ReceiptRemoved(object sender, ReceiptRemovedEventArgs e)
        {
        }

        /// <summary>
        /// Keeps the live split container matching the POS panel's left side while POS is on. The
        /// 3-pixel width reduction matches the size set when POS is turned on.
        /// </summary>
        private void OnPosContainerSizeChanged(object sender, System.EventArgs e)
        {
            if (m_bPosOn)
            {
                // When the live split container sits in FullPanel, it is shown full screen and
                // must not be resized.
                if (FullPanel.Controls.Count > 0 && FullPanel.Controls[0].GetType() == typeof(SplitContainer))
                    return;

                // The display is held before SetBounds, ahead of the resize.
                m_xScreen.HoldXScreenDisplay();
                SplitterPanel panel = (SplitterPanel)sender;
                m_LiveSplitContainer.SetBounds(0, 0, panel.Bounds.Width - 3, panel.Bounds.Height);
            }
        }

        /// <summary>
        /// The sender carries the requested state as a string: "0" turns POS off and "1" turns it
        /// on. Any other value, or a non-string sender, does nothing.
        /// </summary>
        private void OnLiveMenuStartPosEvent(object sender, System.EventArgs e)
        {
            // POS cannot start while audio broadcast or the VM controller mode is active. The menu
            // flag is reset so the menu does not show POS as on.
            if (m_bBroadCastOn)
            {
                ShowMessageBox(string.Format(CommonLib.Language.GetInstance().GetText("IDS_CMS_WARNING_MODE"), "Audio Broadcast"));
                LiveMenu.bPosOn = false;
                return;
            }

            if (m_bOnMiniVmm)
            {
                ShowMessageBox(string.Format(CommonLib.Language.GetInstance().GetText("IDS_CMS_WARNING_MODE"), "VM Controller"));
                LiveMenu.bPosOn = false;
                return;
            }

            string strState = sender as string;
            if (strState == null)
                return;

            // Reverses the "1" branch: the POS container leaves the frame, and the live split
            // container goes back to Panel2 at its saved location. Its size is recalculated from
            // the current panel, with the menu height taken off.
            if (strState == "0")
            {
                m_VerTreeFrame.Panel2.Controls.Remove(m_PosContainer);
                m_PosContainer.Panel1.Controls.Remove(m_LiveSplitContainer);
                m_VerTreeFrame.Panel2.Controls.Add(m_LiveSplitContainer);
                m_LiveSplitContainer.Size = new System.Drawing.Size(m_VerTreeFrame.Panel2.Width - 2, m_VerTreeFrame.Panel2.Height - LiveMenu.Height - 3);
                m_LiveSplitContainer.Location = m_ptOrgxScreenPos;
                m_PosContainer.Panel2.Controls.Remove(m_EPosCtrl);
                m_bPosOn = false;
            }
            else if (strState == "1")
            {
                // The current size and position are saved before the container is moved, so the
                // "0" branch can put it back where it was.
                m_nOrgxScreenWidth = m_LiveSplitContainer.Size.Width;
                m_nOrgxScreenHeight = m_LiveSplitContainer.Size.Height;
                m_ptOrgxScreenPos.X = m_LiveSplitContainer.Location.X;
                m_ptOrgxScreenPos.Y = m_LiveSplitContainer.Location.Y;
                m_LiveSplitContainer.Location = new System.Drawing.Point(0, 0);
                m_LiveSplitContainer.Size = new System.Drawing.Size(m_PosContainer.Panel1.Width - 3, m_PosContainer.Panel1.Height);
                m_VerTreeFrame.Panel2.Controls.Remove(m_LiveSplitContainer);
                m_PosContainer.Panel1.Controls.Add(m_LiveSplitContainer);
                m_VerTreeFrame.Panel2.Controls.Add(m_PosContainer);
                m_PosContainer.Panel2.Controls.Add(m_EPosCtrl);
                m_bPosOn = true;
                m_EPosCtrl.UpdateComponentText(1, CommonLanguage.GetText("IDS_CMS_RECEIPT"));

                // The EPOS tree is built on the first activation only. bCreated stops later
                // toggles from rebuilding it.
                if (!bCreated)
                {
                    m_EPosCtrl.MakeEposTree();
                    bCreated = true;
                }
            }
        }

        /// <summary>
        /// Turns a user's check click into requests instead of a direct state change. For an Epos,
        /// an unchecked node requests metadata open and a checked one requests close. e.Cancel then
        /// leaves the box as it was. For other units, the node's current state, taken before the
        /// toggle, is pushed to its children.
        /// </summary>
        private void OnEposTreeViewBeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            Guid nodeUID = Guid.Parse(e.Node.Name);
            BaseUnit unit = m_DataCenter.GetChannel(nodeUID);
            // Unknown nodes return early, so changeByResponse is not reset for them.
            if (unit == null)
                return;

            // changeByResponse marks a check change made by the response handling. For that one
            // change the request path is skipped, and the last line resets the flag after each
            // event.
            if (!changeByResponse && unit.GetType() == typeof(Epos))
            {
                Epos epos = m_DataCenter.GetChannel(Guid.Parse(e.Node.Name)) as Epos;
                if (epos != null)
                {
                    if (!e.Node.Checked)
                        RequestMetaDataOpen(epos);
                    else
                        RequestMetaDataClose(epos);
                    e.Cancel = true;
                }
            }
            else if (!changeByResponse)
            {
                CheckChildNode(e.Node, e.Node.Checked);
            }
            changeByResponse = false;
        }

        /// <summary>
        /// bChecked is the parent's state before its toggle. Recorder and Site children are set to
        /// the opposite state; setting Checked raises BeforeCheck for them, which carries the
        /// change down the tree. An Epos child is only acted on when its state still equals the
        /// parent's old state. For example, a parent going from unchecked to checked opens metadata
        /// for unchecked Epos children and skips checked ones.
        /// </summary>
        private void CheckChildNode(TreeNode treeNode, bool bChecked)
        {
            foreach (TreeNode childNode in treeNode.Nodes)
            {
                BaseUnit unit = m_DataCenter.GetChannel(Guid.Parse(childNode.Name));
                // A child with no data center entry ends the whole loop, so its later siblings are
                // not visited.
                if (unit == null)
                    return;

                if (unit.GetType() == typeof(Recorder) || unit.GetType() == typeof(CommonLib.Site))
                {
                    childNode.Checked = !bChecked;
                }
                else if (unit.GetType() == typeof(Epos))
                {
                    Epos epos = (Epos)unit;
                    if (bChecked == childNode.Checked)
                    {
                        if (!bChecked)
                            RequestMetaDataOpen(epos);
                        else
                            RequestMetaDataClose(epos);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a copy drag of a PLAY_EPOS_CAMERAS request that holds one INSTANT_REQ media entry
        /// per camera linked to the Epos. An Epos with no cameras still drags a request with an
        /// empty list.
        /// </summary>
        private void OnTreeViewNodeDrag(TreeNode DragedItem)
        {
            TreeNode selectedNode = DragedItem;
            if (selectedNode == null)
                return;

            RequestObj req = new RequestObj();
            req.m_DestMan = MAN_TYPE.LIVE_VIEW_MAN;
            req.m_nSubCommand = SUB_REQ_TYPE.PLAY_EPOS_CAMERAS;

            Guid posUID = Guid.Parse(selectedNode.Name);
            Epos epos = m_DataCenter.GetChannel(posUID) as Epos;
            if (epos != null)
            {
                for (int nIndex = 0; nIndex < epos.m_lstCameraGuid.Count; nIndex++)
                {
                    MediaReq media = new MediaReq();
                    media.Uuid = epos.m_lstCameraGuid[nIndex];

                    Camera camera = m_DataCenter.GetChannel(epos.m_lstCameraGuid[nIndex]) as Camera;
                    // If any linked camera is missing from the data center, the method returns and
                    // no drag starts at all.
                    if (camera == null)
                        return;

                    media.ParentUuid = camera.ParentUuid;
                    media.m_nStreamType = STREAM_TYPE.INSTANT_REQ;
                    req.m_lstData.Add(media);
                }

                this.DoDragDrop(req, System.Windows.Forms.DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Reads the tree's SelectedNode rather than e.Node. It adds all of the Epos's cameras
        /// under its parent recorder.
        /// </summary>
        private void OnEposTreeViewNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNode selectedNode = m_EPosCtrl.CustomPosTreeview.treeView.SelectedNode;
            if (selectedNode == null)
                return;

            Guid posUID = Guid.Parse(selectedNode.Name);
            Epos epos = m_DataCenter.GetChannel(posUID) as Epos;
            if (epos != null)
                AddEposChannels(epos.ParentUuid, epos.m_lstCameraGuid);
        }

        #endregion

        public XScreen xScreen
        {
            get { return m_xScreen; }
        }

        public uint RequestCamUID { get; set; }
        public uint RequestTileUID { get; set; }

        /// <summary>
        /// Applies the default font family: 9 pt to the tab strip and the screen control, and 8 pt
        /// to the real-time event tree.
        /// </summary>
        public void SetDefaultFont()
        {
            this.LiveTab.Font = new Font(CommUtil.GetDefaultFont(), 9);
            this.m_xScreen.Font = new Font(CommUtil.GetDefaultFont(), 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RealTimeEvtScrollTree.treeView.Font = new Font(CommUtil.GetDefaultFont(), 8);

        }

        /// <summary>
        /// For a panorama layout, hands the panorama info to whichever screen is selected. That is
        /// the main screen through the mediator, or else every selected monitor form. It then moves
        /// absolute PTZ from the previous panorama camera to the layout's camera. For example,
        /// going from camera A to camera B stops A, records B, and starts B. When A and B are the
        /// same camera, it is stopped and then started again.
        /// </summary>
        public void LoadPanoramaLayout(Guid nLayoutUID)
        {
            Layout nlayout = m_DataCenter.GetConfig(nLayoutUID) as Layout;
            if (nlayout != null && nlayout.m_nScreenMode == SCREEN_MODE.PANORAMA_MODE)
            {
                if (m_xScreen.bSelectedScreen == true)
                {
                    // Resets the zoom request and marks a first load before the mediator receives
                    // the new panorama info and layout.
                    RequiredZoom = -1;
                    bFirstLoadLayout = true;

                    m_PanoramaLayoutMediator.SetPanoramaInfo(nLayoutUID);
                    m_PanoramaLayoutMediator.SetCurrentLayout(nlayout);
                }
                else if (this.m_frmMonitor != null)
                {
                    foreach (var monitorForm in m_frmMonitor)
                    {
                        if (monitorForm.m_xScreen.bSelectedScreen == true)
                        {
                            monitorForm.SetPanoramaInfo(nLayoutUID);
                        }
                    }
                }
                LiveMenu.PanoramaLayoutCamUID = nlayout.m_PanoramaInfo.m_nPanoramaCamGUID;

                if (m_CurrentPanoramaCamUID != System.Guid.Empty)
                    this.ReqStartAbsPTZ(m_CurrentPanoramaCamUID, false);
                m_CurrentPanoramaCamUID = nlayout.m_PanoramaInfo.m_nPanoramaCamGUID;
                this.ReqStartAbsPTZ(nlayout.m_PanoramaInfo.m_nPanoramaCamGUID, true);
            }
            else
            {
                // A non-panorama layout, or an unknown one, stops the current panorama PTZ.
                // m_CurrentPanoramaCamUID is kept.
                if (m_CurrentPanoramaCamUID != System.Guid.Empty)
                    this.ReqStartAbsPTZ(m_CurrentPanoramaCamUID, false);
            }
        }

        /// <summary>
        /// Tells the data list view whether the data center is federated. It does nothing while
        /// m_DataCenter is null.
        /// </summary>
        private void SetFederationConfiguration()
        {
            if (this.m_DataCenter != null)
            {
                this.m_DataListView.SetFederationConfiguration(this.m_DataCenter.IsFederated());
            }
        }

        /// <summary>
        /// Dual and half screen modes map to the XSCREEN code. Every other mode, including single,
        /// maps to XTILE.
        /// </summary>
        private int GetXScreenType()
        {
            if (this.m_xScreen.nScreenMode == SCREEN_MODE.DUAL_MODE ||
                this.m_xScreen.nScreenMode == SCREEN_MODE.HALF_MODE)
                return (int)XScreenCtrl.XScreenCode.XSCREEN;
            else
                return (int)XScreenCtrl.XScreenCode.XTILE;
        }

        private void m_DataListView_DataListViewEx_ColumnHeaderMouseClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
        }

        /// <summary>
        /// Reads an integer from the LIVE_VIEWER section of the UI ini file. For example, "12"
        /// returns 12, and a missing or non-numeric value returns nOriValue.
        /// </summary>
        public static int GetDataListViewIntValue(string strKeyName, int nOriValue)
        {
            string strValue = UI_INI_CONFIG.GetInitValue("LIVE_VIEWER", strKeyName);
            int nValue = 0;
            if (int.TryParse(strValue, out nValue))
                return nValue;

            return nOriValue;
        }

        /// <summary>
        /// Same fallback as the integer version. float.TryParse uses the current culture, so the
        /// decimal separator in the ini value must match it.
        /// </summary>
        public static float GetDataListViewFloatValue(string strKeyName, float nOriValue)
        {
            string strValue = UI_INI_CONFIG.GetInitValue("LIVE_VIEWER", strKeyName);
            float fValue = 0f;
            if (float.TryParse(strValue, out fValue))
                return fValue;

            return nOriValue;
        }

        /// <summary>
        /// Switches the header backgrounds and caption button images between active and inactive
        /// sets. In both sets the restore button reuses the maximize image.
        /// </summary>
        public void SetFormHeaderImage(bool bActivate)
        {
            if (bActivate)
            {
                FormUpper.BackgroundImage = Properties.Resources.top_header_bg_active;
                FormHeader.BackgroundImage = Properties.Resources.top_window_bg_active;
                this.CloseButtonImageSet = Properties.Resources.window_close;
                this.MinimizeButtonImageSet = Properties.Resources.window_mini;
                this.MaximizeButtonImageSet = Properties.Resources.window_max;
                this.RestoreButtonImageSet = Properties.Resources.window_max;
            }
            else
            {
                FormUpper.BackgroundImage = Properties.Resources.top_header_bg_disactive;
                FormHeader.BackgroundImage = Properties.Resources.top_window_bg_disactive;
                this.CloseButtonImageSet = Properties.Resources.window_close_dis;
                this.MinimizeButtonImageSet = Properties.Resources.window_mini_dis;
                this.MaximizeButtonImageSet = Properties.Resources.window_max_dis;
                this.RestoreButtonImageSet = Properties.Resources.window_max_dis;
            }
        }

        /// <summary>
        /// Handles WM_ACTIVATE (0x06) and WM_ACTIVATEAPP (0x1c) to update the header look, key
        /// handling and PTZ, then always passes the message to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x06:
                    // For WA_INACTIVE, LParam is the handle of the window being activated. The
                    // header changes only when that window is known and LParam is non-zero.
                    if (((int)m.WParam) == (int)WindowActiveMessage.WA_INACTIVE)
                    {
                        if (m.LParam != IntPtr.Zero)
                        {
                            Control ctl = Control.FromChildHandle(m.LParam);
                            if (ctl != null)
                            {              
                                // ChangeTilteEnable decides from the new window's name whether
                                // this form should look inactive. Focus moving to
                                // FormMultipleMonitor keeps the key handler active.
                                if (CommUtil.ChangeTilteEnable(ctl.Name) == true)
                                {
                                    SetFormHeaderImage(false);

                                    if (ctl.Name != "FormMultipleMonitor")
                                    {
                                        if (this.m_LiveViewerKeyEventHandler != null)
                                            this.m_LiveViewerKeyEventHandler.bActivate = false;
                                    }
                                    // A held PTZ key is released with PTZ_ACTION_NONE so the
                                    // camera does not keep moving after focus leaves.
                                    if (xScreen.m_bPtzKeyDown == true)
                                        m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.PTZ_ACTION_NONE);

                                    LiveViewMan_SystemKeyEvent(false);
                                }
                            }
                            else
                            {
                                SetFormHeaderImage(false);
                            }
                        }
                    }
                    else
                    {
                        if (((int)m.WParam) == (int)WindowActiveMessage.WA_CLICK ||
                            ((int)m.WParam) == (int)WindowActiveMessage.WA_ACTIVE)
                        {
                            SetFormHeaderImage(true);

                            if (this.m_LiveViewerKeyEventHandler != null)
                                this.m_LiveViewerKeyEventHandler.bActivate = true;
                        }
                    }
                    break;
                case 0x1c:  //WM_ACTIVATEAPP
                    // A zero WParam means the application itself is being deactivated. The form is
                    // then dimmed, key handling stops, and any PTZ key press is ended.
                    if (m.WParam == IntPtr.Zero)
                    {
                        SetFormHeaderImage(false);

                        if (this.m_LiveViewerKeyEventHandler != null)
                            this.m_LiveViewerKeyEventHandler.bActivate = false;

                        if (xScreen.m_bPtzKeyDown == true)
                            m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.PTZ_ACTION_NONE);

                        LiveViewMan_SystemKeyEvent(false);
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Detects WindowState changes by comparing with mLastState on each client size change.
        /// OnWindowStateChanged fires once per actual change.
        /// </summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            if (this.WindowState != this.mLastState)
            {
                this.mLastState = this.WindowState;
                this.OnWindowStateChanged(e);
            }

            base.OnClientSizeChanged(e);
        }

        /// <summary>
        /// After leaving the minimized state, asks for the monitored items to be arranged again,
        /// and brings the form forward without keeping it top-most.
        /// </summary>
        protected void OnWindowStateChanged(EventArgs e)
        {
            if (this.WindowState != FormWindowState.Minimized)
            {
                RequestObj req = new RequestObj();
                req.m_nCommand = REQ_TYPE.INSTANT_EVETN_VIEW_EX;
                req.m_nSubCommand = SUB_REQ_TYPE.MONITORED_ITEMS_ARRANGEMENT;
                req.m_nParam = (int)item_State.NONE;

                Request(ref req);

                this.TopMost = false;
                this.BringToFront();
            }
        }

        #region Event Handler

        /// <summary>
        /// Right-click on the event list. When a row is selected, item 0 (bookmark) needs EVT_BOOK
        /// permission for the event's unit. Every other item follows the event type's
        /// m_bEventAction.
        /// </summary>
        public void ShowContextMenu(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // "Empty_Cells" marks a click with no event row. The menu is then shown with its
                // items as they were last set.
                if (!m_DataListView.SelectedTag.Equals("Empty_Cells"))
                {
                    EventLogTagObj evtTag = (EventLogTagObj)m_DataListView.SelectedTag;
                    EventInfo evt = m_DataCenter.EvtTable.Get(evtTag.m_nType);
                    bool bEvtBookMarkUserPermission = m_DataCenter.CheckUserPermission(evtTag.Uuid, USER_CAP.EVT_BOOK);
                    // An event type missing from EvtTable returns before the menu is shown.
                    if (evt == null)
                        return;

                    for (int nItemIndex = 0; nItemIndex<m_ContextMenu.Items.Count; nItemIndex++)
                    {
                        if (( nItemIndex == 0) && (bEvtBookMarkUserPermission == false))
                            m_ContextMenu.Items[nItemIndex].Enabled = false;
                        else
                            m_ContextMenu.Items[nItemIndex].Enabled = evt.m_bEventAction;
                    }
                }

                System.Drawing.Point point = m_DataListView.PointToClient(System.Windows.Forms.Control.MousePosition);
                m_ContextMenu.Show(m_DataListView, point);
            }
        }

        /// <summary>
        /// Sends PLAY_EVENT_MESSAGE for the selected event. The tag receives the bounds of the
        /// screen that shows this form. Event types without an event action are ignored.
        /// </summary>
        public void ShowInstantPlayer(object sender, System.EventArgs e)
        {
            EventLogTagObj evtTag = m_DataListView.SelectedTag as EventLogTagObj;
            if (evtTag == null)
                return;

            EventInfo evt = m_DataCenter.EvtTable.Get(evtTag.m_nType);
            if (evt == null || !evt.m_bEventAction)
                return;

            evtTag.MonitorRect = System.Windows.Forms.Screen.FromControl(this).Bounds;
            RequestObj req = new RequestObj();
            req.m_lstData.Add(evtTag);
            req.m_nCommand = REQ_TYPE.PLAY_EVENT_MESSAGE;
            Request(ref req);
        }

        /// <summary>
        /// Sends an INSTANT_EVETN_VIEW_EX request of type INST_TYPE_EVENT_2 for the selected event,
        /// keyed by its UID. It applies the same action check as ShowInstantPlayer.
        /// </summary>
        public void ShowInstantViewer(object sender, System.EventArgs e)
        {
            // 로그는 즉시 뷰어가 안된다.
            EventLogTagObj evtTag = m_DataListView.SelectedTag as EventLogTagObj;
            if (evtTag == null)
                return;

            EventInfo evt = m_DataCenter.EvtTable.Get(evtTag.m_nType);
            if (evt == null || !evt.m_bEventAction)
                return;

            if (evtTag.m_nType == (uint)EVENT_TYPE.SYSTEM_LOG)
            {
                return;
            }

            evtTag.MonitorRect = System.Windows.Forms.Screen.FromControl(this).Bounds;
            RequestObj req = new RequestObj();
            req.m_nCommand = REQ_TYPE.INSTANT_EVETN_VIEW_EX;
            req.m_nNodeUuid = evtTag.m_nUID;
            req.m_lstData.Add(evtTag);
            req.m_nParam = (int)InstantReqType.INST_TYPE_EVENT_2;
            Request(ref req);
        }

        /// <summary>
        /// Drags the selected event's unit as a PLAY_SINGLE instant request to this form's manager
        /// type. Nothing is dragged for a USER_LOG event with status "LOG", for any row with status
        /// "Log", or for any EXPORT_COMPLETE event.
        /// </summary>
        public void OnLogListDrag(object sender, System.EventArgs e)
        {
            EventLogTagObj evtTag = m_DataListView.SelectedTag as EventLogTagObj;
            if (evtTag != null)
            {
                // Log는 영상을 가지고 있지 않다.
                if ((evtTag.m_strStatus == "LOG" && evtTag.m_nType == (uint)EVENT_TYPE.USER_LOG) ||
                    (evtTag.m_strStatus == "Log" || evtTag.m_nType == (uint)EVENT_TYPE.EXPORT_COMPLETE))
                {
                    return;
                }

                MediaReq media = new MediaReq();
                media.Uuid = evtTag.m_nUID;
                media.m_nStreamType = STREAM_TYPE.INSTANT_REQ;

                RequestObj req = new RequestObj();
                req.m_nCommand     = REQ_TYPE.PLAY_SINGLE;
                req.m_DestMan      = this.m_nManType;
                req.m_lstData.Add(media);

                this.DoDragDrop(req, System.Windows.Forms.DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Shows a modeless, top-most warning on this form's screen. The caller continues without
        /// waiting for it to close.
        /// </summary>
        public void ShowWarningText()
        {
            OneBtnForm msgForm = new OneBtnForm(LangStrings.Str_Warning, MSG_IMAGE_TYPE.TYPE_WARNING, Screen.FromControl(this));
            msgForm.TopMost = true;
            msgForm.MessageText = LangStrings.Str_LayoutWarningText;
            msgForm.Show();
        }

        public void ShowSequenceResettingText()
        {
            OneBtnForm msgForm = new OneBtnForm(LangStrings.Str_Warning, MSG_IMAGE_TYPE.TYPE_WARNING, Screen.FromControl(this));
            msgForm.TopMost = true;
            // Turns the literal two-character sequence backslash-n in the language string into
            // real line breaks.
            msgForm.MessageText = LangStrings.Str_SequenceWarningText.Replace("\\n", "\n"  );
            msgForm.Show();

        }


        #region Sequence

        /// <summary>
        /// Each press toggles the sequence. Starting needs each enabled monitor with layouts to be
        /// in single screen mode; otherwise a warning is shown for it. m_bSequenceOn becomes true
        /// only when at least one monitor started, so a press that starts nothing leaves the button
        /// off.
        /// </summary>
        private void LiveMenu_SequenceEvent(object sender, System.EventArgs e)
        {
            bool bStartErrorOccured = false;

            // stop 시퀀스 기능이 있어 두개로 나누어줘야함.
            if (m_bSequenceOn == false)
            {
                // main monitor
                FormMultipleMonitor.SequenceInfo seqInfo = GetMonitorLayout((int)MonitorListIndex.MAIN_SCREEN_MONITOR);
                if (seqInfo.bEnable == true && seqInfo.lstLayout.Count > 0)
                {
                    if (xScreen.nScreenMode != SCREEN_MODE.SINGLE_MODE)
                    {
                        ShowWarningText();
                    }
                    else
                    {
                        m_bRunningSeq = true;
                        xScreen.SetSequence(true);

                        // The first tick comes after one second. The tick handler then sets later
                        // intervals from the configured duration.
                        this.m_FormSeqTimer = new System.Windows.Forms.Timer();
                        this.m_FormSeqTimer.Interval = 1000;
                        this.m_FormSeqTimer.Tick += new System.EventHandler(this.m_FormSeqTimer_Tick);
                        this.m_FormSeqTimer.Tag = seqInfo;
                        this.m_FormSeqTimer.Start();
                    }
                }
                
                // sub monitor
                if (this.m_frmMonitor != null)
                {
                    for (int nIndex = 0; nIndex < m_frmMonitor.Length; nIndex++)
                    {
                        // Sub monitors are numbered from 2, so m_frmMonitor[0] reads the settings
                        // for monitor 2.
                        FormMultipleMonitor.SequenceInfo monitorSeqInfo = GetMonitorLayout(nIndex + 2);
                        if (monitorSeqInfo.bEnable == true && monitorSeqInfo.lstLayout.Count > 0)
                        {
                            if (m_frmMonitor[nIndex].xScreen.nScreenMode != SCREEN_MODE.SINGLE_MODE)
                            {
                                ShowWarningText();
                            }
                            else
                            {
                                m_bRunningSeq = true;
                                m_frmMonitor[nIndex].bRunningSeq = m_bRunningSeq;

                                m_frmMonitor[nIndex].StartSequence(monitorSeqInfo);
                            }
                        }
                    }
                }

                if(bStartErrorOccured)
                {
                    ShowSequenceResettingText(); 
                }
                // main monitor와 sub monitor가 동작하고 있으면 On.
                if (m_bRunningSeq == true)
                {
                    m_bSequenceOn = true;
                    LiveMenu.SetStateSequenceBt(true);
                }
            }
            else
            {
                // Stops the main screen timer and every sub monitor, clearing each monitor's
                // running flag before its StopSequence call.
                LiveMenu.SetStateSequenceBt(false);
                StopSequence();
                m_bRunningSeq = false;

                if (this.m_frmMonitor != null)
                {
                    for (int nIndex = 0; nIndex < m_frmMonitor.Length; nIndex++)
                    {
                        m_frmMonitor[nIndex].bRunningSeq = m_bRunningSeq;
                        m_frmMonitor[nIndex].StopSequence();
                    }
                }
                 m_bSequenceOn = false;
            }
        }

        /// <summary>
        /// Clears the sequence flag on the screen, then stops and disposes the timer. A second call
        /// finds the field null and returns after the flag is cleared.
        /// </summary>
        public void StopSequence()
        {
            if (this.xScreen != null)
            {
                xScreen.SetSequence(false);
            }

            if (this.m_FormSeqTimer == null)
                return;

            this.m_FormSeqTimer.Stop();
            this.m_FormSeqTimer.Dispose();
            this.m_FormSeqTimer = null;
        }

        /// <summary>
        /// Shows the next layout, then re-arms the timer so layout changes keep to
        /// nSequenceDuration seconds. The timer is disabled during the work so ticks do not stack
        /// up. While a screen saver runs, no layout is shown and the index does not advance.
        /// </summary>
        private void m_FormSeqTimer_Tick(object sender, EventArgs e)
        {
            System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)sender;
            FormMultipleMonitor.SequenceInfo seqInfo = (FormMultipleMonitor.SequenceInfo)timer.Tag;

            int nScreenSaverRunning = -1;
            uint nStartTick = Win32API.GetTickCount();
            uint nEndTick = 0;
            try
            {
                m_FormSeqTimer.Enabled = false;
                Win32API.SystemParametersInfo(Win32API.SPI_GETSCREENSAVERRUNNING, 0, ref nScreenSaverRunning, 0);
                if (nScreenSaverRunning == 0)
                {
                    // The index wraps to 0 once it reaches the layout count. With three layouts,
                    // the order is 0, 1, 2, 0, and so on.
                    seqInfo.nSequence = (seqInfo.nSequence < seqInfo.lstLayout.Count) ? seqInfo.nSequence : 0;
                    xScreen.SetLayout(GetAssignedDeviceLayout(seqInfo.lstLayout[seqInfo.nSequence]), true);

                    seqInfo.nSequence++;
                }

                nEndTick = Win32API.GetTickCount();
                // Time spent on the switch is taken off the next interval. For example, a 5 s
                // duration and a 300 ms switch give 4700 ms. The uint subtraction stays correct
                // across a GetTickCount wrap.
                if (seqInfo.nSequenceDuration * 1000 > (nEndTick - nStartTick))
                {
                    m_FormSeqTimer.Interval = seqInfo.nSequenceDuration * 1000 - (int)(nEndTick - nStartTick);
                    m_FormSeqTimer.Enabled = true;
                }
                else
                {
                    // When the switch took the whole duration or longer, the full duration is used
                    // and a warning is logged.
                    m_FormSeqTimer.Interval = seqInfo.nSequenceDuration * 1000;
                    m_FormSeqTimer.Enabled = true;
                    LogLib.LogManager.OutputDebugString(LogLib.LOG_TYPE.LOG_ERROR, this, "[WARN] m_FormSeqTimer_Tick 시간 초과", LogLib.SUB_LOG_TYPE.VERBS);
                }
            }
            catch (Exception ex)
            {
                LogLib.LogManager.OutputDebugString(LogLib.LOG_TYPE.LOG_ERROR, this, string.Format("[EXCEPTION] Sequence m_FormSeqTimer_Tick : {0}", ex.Message), LogLib.SUB_LOG_TYPE.ERROR);
            }
        }

        /// <summary>
        /// Builds the sequence settings for the monitor whose m_nIndex equals nMonitorIndex. It
        /// keeps only configured layouts that resolve through GetLayout and belong to this manager,
        /// each mapped through GetAssignedDeviceLayout. With no match, the fields stay as the
        /// constructor leaves them.
        /// </summary>
        public FormMultipleMonitor.SequenceInfo GetMonitorLayout(int nMonitorIndex)
        {
            // nMonitorIndex
            // 1 : Main Monitor
            // 2 ~ : Sub Monitor

            FormMultipleMonitor.SequenceInfo seqInfo = new FormMultipleMonitor.SequenceInfo();

            if (m_DataCenter.SysInfo != null)
            {
                for(int nIndex=0; nIndex < m_nMonitorCount; nIndex++)
                {
                    if (m_DataCenter.SysInfo.m_Monitor[nIndex].m_nIndex == nMonitorIndex)
                    {
                        seqInfo.nMonitorNumber = m_DataCenter.SysInfo.m_Monitor[nIndex].m_nIndex;
                        seqInfo.nSequenceDuration = m_DataCenter.SysInfo.m_Monitor[nIndex].m_nSequenceDuration;
                        seqInfo.bEnable = m_DataCenter.SysInfo.m_Monitor[nIndex].m_bEnable;
                        for(int nIndexLayout =0; nIndexLayout< m_DataCenter.SysInfo.m_Monitor[nIndex].m_lstSequence.Count; nIndexLayout++)
                        {
                            Layout layout = GetLayout(m_DataCenter.SysInfo.m_Monitor[nIndex].m_lstSequence[nIndexLayout]);
                            if(layout != null && IsMyLayout(layout.Uuid))
                            {
                                seqInfo.lstLayout.Add(GetAssignedDeviceLayout(layout));
                            }
                        }
                    }
                }
            }

            return seqInfo;
        }

        /// <summary>
        /// A layout belongs here when its Uuid appears in the layout table of the first
        /// MANAGER_INFO config. With no manager info, the result is false.
        /// </summary>
        public bool IsMyLayout(Guid nLayoutUID)
        {
            bool isMyLayout = false;

            List<BaseConfig> lstMgrInfo = m_DataCenter.GetConfigList(CommonLib.Channels.CONFIGURATION_TYPE.MANAGER_INFO);
            if(lstMgrInfo == null || lstMgrInfo.Count == 0)
            {
                return false;
            }

            LayoutTable layoutTable = m_DataCenter.GetLayoutList(lstMgrInfo[0].Uuid);
            CommonLib.Channels.LayoutTable.LayoutNode findLayout = layoutTable.List.Find(delegate(CommonLib.Channels.LayoutTable.LayoutNode layoutNode) { return layoutNode.m_Uuid == nLayoutUID; });
            if(findLayout != null)
            {
                isMyLayout  = true;
            }
            
            return isMyLayout;
        }

        /// <summary>
        /// Works on a copy, so orgLayout is never modified. A layout with more tiles than
        /// MAX_SEQUENCE_SPLIT keeps only its first MAX_SEQUENCE_SPLIT camera GUIDs, in order, and
        /// is shown as 5x5. If the layout lists fewer cameras, the remaining slots stay Guid.Empty.
        /// </summary>
        public Layout GetDeviceLayout(Layout orgLayout)
        {
            Layout layout = orgLayout.Copy();
            int j = 0;

            /* 시퀀스에 등록된 2x25 이상의 layout을 표시를 하지 못하는 문제 수정.
                멀티캐스트 이벤트 수신 -> 2x32 -> singleMode 로 동작할때 32 Tile을 표현하지 못함.
                singleMode는 최대 25 Tile 까지만 표현함.
                singleMode 로 변경시 동작. 최대 25가 초과할경우순서대로 출력 한다.
            */
            if (LiveMenu.GetTileCount(layout.m_nPattern) > INI_VALUE.MAX_SEQUENCE_SPLIT)
            {
                Guid[] camUID = new Guid[INI_VALUE.MAX_SEQUENCE_SPLIT];
                for (int i = 0; i < layout.m_lstCamGUID.Length; i++)
                {
                    if (j < INI_VALUE.MAX_SEQUENCE_SPLIT)
                    {
                        camUID[j++] = layout.m_lstCamGUID[i];
                    }
                }
                layout.m_lstCamGUID = camUID.ToArray();
                layout.m_nPattern = LAYOUT_PATTERN.P5x5;
            }

            return layout;
        }

        #endregion

        #endregion

    }
}
