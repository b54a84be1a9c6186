/*
 * Manages how the live view form's screens are laid out and put into or out of full screen.
 * UndoFullScreen restores the form's saved size and position. It then moves the shared
 * m_LiveSplitContainer back into one of four host panels, chosen by the current mode flags, and
 * may ask the monitor forms in m_frmMonitor to leave full screen too. Request routes PTZ, fisheye
 * and IMV commands to the selected screen or flushes every screen, then hands the rest on to
 * RequestEx. Res_GetLastEnvironment restores saved layouts on the UI thread, entry 0 to the main
 * screen and entry j to m_frmMonitor[j - 1], and may first ask for a different monitor count.
 * Screen lists are read as snapshots taken under a lock on m_lstScreen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using CommonLib;
using CommonLib.Control;
using CommonLib.Channels;
using CommonLib.SVM;
using CommonMessageForms;
using XScreenCtrl;
using CommonCustomControlLib;
using CommonModuleLib;
using XTile;
using CommonMenuControlLib;
using CommonMultiMonitor;
using PanoramaLayout;

namespace DllLiveViewMan
{
    public partial class LiveViewMan : DockingCustomForm
    {
        /// <summary>
        /// 풀스크린을 해제 합니다.
        /// </summary>
        public void UndoFullScreen()
        {
            // Clears the base full-screen flag and puts back the saved size and location first, so
            // the later SetWindowPos calls work from the restored values.
            base.bFullScreen = false;
            this.Width = m_InitFormWidth;
            this.Height = m_InitFormHeight;
            this.Location = m_InitFormPoint;
            // The live container leaves the full-screen panel, which is shrunk to 1x1 and hidden
            // further down, before the container is added to its normal host.
            FullPanel.Controls.Remove(m_LiveSplitContainer);
            FullPanel.Size = new Size(1, 1);
            // When the form was maximized, Width and Height passed to SetWindowPos already equal
            // the saved initial size, because they were assigned just above.
            if (m_bIsMax)
            {
                Win32API.SetWindowPos(this.Handle, Win32API.HWND_TOP, m_InitFormPoint.X, m_InitFormPoint.Y, Width, Height, Win32API.SWP_SHOWWINDOW);
                // Passing through Normal makes the Maximized assignment a state change rather than
                // a repeat of the current value.
                this.WindowState = FormWindowState.Normal;
                this.WindowState = FormWindowState.Maximized;
            }
            else
            {
                Win32API.SetWindowPos(this.Handle, Win32API.HWND_TOP, m_InitFormPoint.X, m_InitFormPoint.Y, m_InitFormWidth, m_InitFormHeight, Win32API.SWP_SHOWWINDOW);
            }
            FullPanel.Hide();
            m_LiveSplitContainer.Dock = DockStyle.None;
            // The host is picked in a fixed priority: mini VMM, then broadcast, then POS, then the
            // tree frame. Only the first mode whose flag is set receives the container. In every
            // branch HoldXScreenDisplay runs before the container is resized and re-parented.
            if (m_bOnMiniVmm)
            {
                m_xScreen.HoldXScreenDisplay();
                // Each side panel gets the container 3 pixels narrower than the panel's full width
                // and at its full height.
                m_LiveSplitContainer.Size = new Size(m_miniVMMSplitContainer.Panel2.Width - 3, m_miniVMMSplitContainer.Panel2.Height);
                m_miniVMMSplitContainer.Panel2.Controls.Add(m_LiveSplitContainer);
            }
            else if(m_bBroadCastOn)
            {
                m_xScreen.HoldXScreenDisplay();
                m_LiveSplitContainer.Size = new Size(m_BroadCastSplitter.Panel2.Width - 3, m_BroadCastSplitter.Panel2.Height);   
                m_BroadCastSplitter.Panel2.Controls.Add(m_LiveSplitContainer);            
            }
            else if(m_bPosOn)
            {
                m_xScreen.HoldXScreenDisplay();
                m_LiveSplitContainer.Size = new Size(m_PosContainer.Panel1.Width - 3, m_PosContainer.Panel1.Height);                                               
                m_PosContainer.Panel1.Controls.Add(m_LiveSplitContainer);             
            }
            else
            {
               
                m_LiveSplitContainer.Location = new Point(2,34);
                m_xScreen.HoldXScreenDisplay();
                // Bounds are relative to the tree frame's right panel: the container starts after
                // the vertical divider and below the menu. For a 1000x700 panel, a 5-pixel divider
                // and a 30-pixel menu, the bounds become x 5, y 30, width 995, height 667. The
                // earlier Location assignment is overwritten here.
                m_LiveSplitContainer.SetBounds(pic_VerticalFramedevider.Width, LiveMenu.Height, m_VerTreeFrame.Panel2.Bounds.Width - pic_VerticalFramedevider.Width, m_VerTreeFrame.Panel2.Bounds.Height - LiveMenu.Height -3);
                m_VerTreeFrame.Panel2.Controls.Add(m_LiveSplitContainer);
            }
            // Secondary monitors are asked to leave full screen only when at least one of them is
            // in it, and only after the user confirms.
            if (m_frmMonitor != null && m_frmMonitor.Length > 0)
            {
                // The scan does not stop at the first hit, so bExist just records whether any
                // monitor form is in full screen.
                bool bExist = false;
                for (int i = 0; i < m_frmMonitor.Length; i++)
                {
                    if (m_frmMonitor[i].bFullScreen)
                    {
                        bExist = true;
                    }
                }

                if (bExist)
                {
                    // The main form has already left full screen at this point, whatever the user
                    // answers.
                    DialogResult rst = new TwoBtnForm(" ", MSG_IMAGE_TYPE.INFORMATION, MSG_FORM_TYPE.OK_CANCEL, Screen.FromControl(this)) { MessageText = CommonLanguage.GetText("IDS_CMS_MULTIMONITOR_UNDOFULLSCREEN") }.ShowDialog();
                    // Only OK or Yes counts as consent. Cancel, or closing the dialog, leaves
                    // every secondary monitor in full screen.
                    if (rst == DialogResult.OK || rst == DialogResult.Yes)
                    {
                        for (int i = 0; i < m_frmMonitor.Length; i++)
                        {
                            if (m_frmMonitor[i].bFullScreen)
                            {
                                m_frmMonitor[i].FullScreenChange(false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts every monitor form that is not yet in full screen into full screen, with no dialog;
        /// monitors already in full screen are left alone. Length is read without a null check, and
        /// the call site shown tests m_frmMonitor for null first.
        /// </summary>
        public void ExecuteMultiMonFullScreenNoConfirm()
        {
            if (m_frmMonitor.Length > 0)
            {
                for (int i = 0; i < m_frmMonitor.Length; i++)
                {
                    if (!m_frmMonitor[i].bFullScreen)
                    {
                        m_frmMonitor[i].FullScreenChange(true);
                    }
                }
            }
        }
        /// <summary>
        /// Same effect as ExecuteMultiMonFullScreenNoConfirm, but asks first. No dialog appears
        /// when every monitor form is already in full screen.
        /// </summary>
        public void ExecuteMultiMonFullScreen()
        {
            if (m_frmMonitor.Length > 0)
            {
                // bExist becomes true if at least one monitor form is still outside full screen,
                // so the confirmation is shown at most once per call.
                bool bExist = false;
                for (int i = 0; i < m_frmMonitor.Length; i++)
                {
                    if (!m_frmMonitor[i].bFullScreen)
                    {
                        bExist = true;
                    }              
                }

                if (bExist)
                {
                    DialogResult rst = new TwoBtnForm(" ", MSG_IMAGE_TYPE.INFORMATION, MSG_FORM_TYPE.OK_CANCEL, Screen.FromControl(this)) { MessageText = CommonLanguage.GetText("IDS_CMS_MULTIMONITOR_FULLSCREEN") }.ShowDialog();
                    if (rst == DialogResult.OK || rst == DialogResult.Yes)
                    {
                        for (int i = 0; i < m_frmMonitor.Length; i++)
                        {
                            if (!m_frmMonitor[i].bFullScreen)
                            {
                                m_frmMonitor[i].FullScreenChange(true);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The menu's control event switches the main form first and then the secondary monitors.
        /// The second step may block on a confirmation dialog.
        /// </summary>
        private void LiveMenu_ControlEvent(object sender, EventArgs e)
        {
            //풀스크린 모드로 변경할 때는 이 fullscreen이 아래에 있고,
            //원스크린 모드로 변경할 떄는 위에 있어야 화면이 정상적으로 출력됩니다.
            ExecuteFullScreen();
            // The null test guards the Length read inside ExecuteMultiMonFullScreen, since
            // m_frmMonitor stays null when no secondary monitor forms exist.
            if (m_frmMonitor != null)
            {
                ExecuteMultiMonFullScreen();   
            }
        }

        private void ThumbnailListBt_Click(object sender, EventArgs e)
        {
            // The button's toggled state is flipped first, and the new value decides whether the
            // thumbnail panel is shown or collapsed.
            ThumbnailListBt.ButtonToggled = !ThumbnailListBt.ButtonToggled;
            if (ThumbnailListBt.ButtonToggled)
            {
                m_EventSplitContainer.Panel1Collapsed = false;
                m_EventSplitContainer.IsSplitterFixed = true;
                m_EventSplitContainer.SplitterWidth = 1;
            }
            else
            {
                // Thumbnails are deleted before Panel1 collapses, so hiding the list also discards
                // its contents rather than keeping them for the next time it opens. Both branches
                // keep the splitter fixed at 1 pixel.
                ThumbnailList.DeleteAllThumbnail();
                m_EventSplitContainer.Panel1Collapsed = true;
                m_EventSplitContainer.IsSplitterFixed = true;
                m_EventSplitContainer.SplitterWidth = 1;
            }
        }

        /// <summary>
        /// Event handler that leaves full screen through the same path as a direct UndoFullScreen
        /// call.
        /// </summary>
        private void LiveViewMan_UnDoFullScreenEvent(object sender, EventArgs e)
        {
            UndoFullScreen();
        }

        /// <summary>
        /// Handles a few request types locally and forwards the request to RequestEx as DASVIEW.
        /// REQ_SCREEN_SELECT and REQ_IMV_SCREEN_SELECT return from inside the switch, so they are
        /// never forwarded. REQ_IMV_SELECT, REQ_SET_MONITOR_INDEX and every other type reach
        /// RequestEx. The method returns 0 on every path.
        /// </summary>
        public override int Request(ref RequestObj ReqObj)
        {            
            switch (ReqObj.m_nCommand)
            {
                case REQ_TYPE.REQ_SCREEN_SELECT:
                    {
                        // The first data item must be a PtzCtrl or null. Any other type makes the
                        // cast throw.
                        PtzCtrl cmdObj = (PtzCtrl)ReqObj.m_lstData[0];
                        XScreen[] arrScreens = null;
                        // The list is copied under its lock, so the loop below works on a snapshot
                        // and other threads can change m_lstScreen meanwhile.
                        lock (m_lstScreen) { arrScreens = m_lstScreen.ToArray(); }
                        XScreen retScreen = null;
                        // The loop does not break, so if several screens are flagged as selected,
                        // the last one in the list wins.
                        foreach (XScreen screen in arrScreens)
                        {
                            if (screen.bSelectedScreen)
                            {
                                retScreen = screen;
                            }
                        }
                        // With no selected screen the request is dropped here without being
                        // forwarded.
                        if (retScreen == null) return 0;
                        if (cmdObj != null)
                        {
                            // Fisheye view actions switch area zoom on or off or apply an area
                            // zoom. Other actions under this command do nothing.
                            if(cmdObj.m_nCommand == PTZ_COMMAND.CMD_FISHEYE_VIEW)
                            {
                                if(cmdObj.m_nAction == PTZ_ACTION.FISHEYE_AREA_ZOOM_ON)
                                {
                                    retScreen.FisheyeAreaZoom_EnabledChange(cmdObj, true);
                                }
                                else if(cmdObj.m_nAction == PTZ_ACTION.FISHEYE_AREA_ZOOM_OFF)
                                {
                                    retScreen.FisheyeAreaZoom_EnabledChange(cmdObj,false);
                                }
                                else if(cmdObj.m_nAction == PTZ_ACTION.FISHEYE_AREA_ZOOM)
                                {
                                    retScreen.FisheyeAreaZoom_X1(cmdObj);
                                }
                            }
                            else if(cmdObj.m_nCommand == PTZ_COMMAND.CMD_FISHEYE)
                            {
                                // Pan, tilt, zoom, focus and relative-zoom actions start fisheye
                                // motion. Every other action under CMD_FISHEYE stops it.
                                if (cmdObj.m_nAction == PTZ_ACTION.PAN_PLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.PAN_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.TILT_PLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.TILT_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.ZOOM_PLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.ZOOM_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.FOCUS_PLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.FOCUS_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.REL_ZOOM_FLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.REL_ZOOM_MINUS)
                                {
                                    retScreen.FisheyePtzEvent(cmdObj);
                                }
                                else
                                {
                                    retScreen.FisheyePtzEventStop(cmdObj);
                                }
                            }
                            else if(cmdObj.m_nCommand == PTZ_COMMAND.CMD_PREPOSITION)
                            {
                                // Under CMD_PREPOSITION, only PRESETSET and PRESET_MOVE are acted
                                // on. Any other preset action, and any other command, is ignored.
                                if(cmdObj.m_nAction == PTZ_ACTION.PRESETSET)
                                {
                                    retScreen.SetFisheyePreset(cmdObj);
                                }
                                else if(cmdObj.m_nAction == PTZ_ACTION.PRESET_MOVE)
                                {
                                    retScreen.StopFisheyePreset(cmdObj);
                                }
                            }
                        }
                    }
                    // Returning here ends the request; this case never reaches RequestEx.
                    return 0;
                case REQ_TYPE.REQ_IMV_SELECT:
                    {
                        PtzCtrl cmdObj = (PtzCtrl)ReqObj.m_lstData[0];
                        // The sub-view index is copied only for the selected tile when four
                        // conditions all hold: it has a status, fisheye dewarp is off, bit 47
                        // (mask 0x800000000000) of its profile capability is set, and it is in
                        // QUAD_VIEW mode.
                        TileStatus tileStatus = xScreen.GetSelectedTileStatus();
                        if (tileStatus != null && !tileStatus.m_bFishEyeDewarpOn
                            && ((long)tileStatus.m_nProfileCap & 0x800000000000L) == 0x800000000000L
                            && tileStatus.m_nCameraViewMode == CAMERA_VIEW_MODE.QUAD_VIEW)
                        {
                            // The command and each of its list items get the same sub-view index,
                            // so every item carries a consistent value.
                            cmdObj.m_nSubViewIndex = xScreen.m_nSubViewIndex;
                            foreach (PtzCtrl.ListItem item in cmdObj.m_lstItem)
                            {
                                item.m_nSubViewIndex = xScreen.m_nSubViewIndex;
                            }
                        }
                        if (cmdObj != null)
                        {
                            XScreen[] arrScreens = null;
                            lock (m_lstScreen) { arrScreens = m_lstScreen.ToArray(); }
                            // bForce covers the same movement actions as the fisheye branch, plus
                            // ABS_MOVE and REL_MOVE. It is handed to every screen's buffer flush
                            // for the command's Uuid.
                            bool bForce = cmdObj.m_nAction == PTZ_ACTION.PAN_PLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.PAN_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.TILT_PLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.TILT_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.ZOOM_PLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.ZOOM_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.FOCUS_PLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.FOCUS_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.REL_ZOOM_FLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.REL_ZOOM_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.ABS_MOVE
                                  || cmdObj.m_nAction == PTZ_ACTION.REL_MOVE;
                            // Every screen is flushed, not just the selected one, using a snapshot
                            // taken under the list lock.
                            foreach (XScreen screen in arrScreens)
                            {
                                screen.BufferFlush(cmdObj.Uuid, bForce);
                            }
                        }
                    }
                    // Falls out of the switch, so this request is still forwarded to RequestEx.
                    break;
                case REQ_TYPE.REQ_IMV_SCREEN_SELECT:
                    {
                        // Mirrors REQ_SCREEN_SELECT exactly, including the choice of the last
                        // selected screen and the early return, but calls the IMV methods instead
                        // of the fisheye ones.
                        PtzCtrl cmdObj = (PtzCtrl)ReqObj.m_lstData[0];
                        XScreen[] arrScreens = null;
                        lock (m_lstScreen) { arrScreens = m_lstScreen.ToArray(); }
                        XScreen retScreen = null;
                        foreach (XScreen screen in arrScreens)
                        {
                            if (screen.bSelectedScreen)
                            {
                                retScreen = screen;
                            }
                        }
                        // As in the fisheye case, no selected screen means the request is neither
                        // handled nor forwarded.
                        if (retScreen == null) return 0;
                        if (cmdObj != null)
                        {
                            if (cmdObj.m_nCommand == PTZ_COMMAND.CMD_FISHEYE_VIEW)
                            {
                                if (cmdObj.m_nAction == PTZ_ACTION.FISHEYE_AREA_ZOOM_ON)
                                {
                                    retScreen.IMVAreaZoom_EnabledChange(cmdObj, true);
                                }
                                else if (cmdObj.m_nAction == PTZ_ACTION.FISHEYE_AREA_ZOOM_OFF)
                                {
                                    retScreen.IMVAreaZoom_EnabledChange(cmdObj, false);
                                }
                                else if (cmdObj.m_nAction == PTZ_ACTION.FISHEYE_AREA_ZOOM)
                                {
                                    retScreen.IMVAreaZoom_X1(cmdObj);
                                }
                            }
                            else if (cmdObj.m_nCommand == PTZ_COMMAND.CMD_FISHEYE)
                            {
                                if (cmdObj.m_nAction == PTZ_ACTION.PAN_PLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.PAN_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.TILT_PLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.TILT_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.ZOOM_PLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.ZOOM_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.FOCUS_PLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.FOCUS_MINUS
                                  || cmdObj.m_nAction == PTZ_ACTION.REL_ZOOM_FLUS
                                  || cmdObj.m_nAction == PTZ_ACTION.REL_ZOOM_MINUS)
                                {
                                    retScreen.IMVPtzEvent(cmdObj);
                                }
                                else
                                {
                                    retScreen.IMVPtzEventStop(cmdObj);
                                }
                            }
                            else if (cmdObj.m_nCommand == PTZ_COMMAND.CMD_PREPOSITION)
                            {
                                if (cmdObj.m_nAction == PTZ_ACTION.PRESETSET)
                                {
                                    retScreen.SetIMVPreset(cmdObj);
                                }
                                else if (cmdObj.m_nAction == PTZ_ACTION.PRESET_MOVE)
                                {
                                    retScreen.StopIMVPreset(cmdObj);
                                }
                            }
                        }
                    }
                    return 0;
                case REQ_TYPE.REQ_SET_MONITOR_INDEX:
                    {
                        // Fills in the camera item's monitor index from the system's monitor table
                        // before the request is forwarded.
                        CameraItem cmdObj = (CameraItem)ReqObj.m_lstData[0];
                        SystemInfo sysInfo = m_DataCenter.SysInfo;
                        if (sysInfo != null)
                        {
                            // The first monitor whose m_nIndex equals the request's screen ID
                            // supplies the value. If there is no match, or SysInfo is null,
                            // m_nMonitorIndex is left unchanged.
                            for (int i = 0; i < sysInfo.m_Monitor.Length; i++)
                            {
                                if (sysInfo.m_Monitor[i].m_nIndex == ReqObj.m_nScreenID)
                                {
                                    cmdObj.m_nMonitorIndex = (uint)sysInfo.m_Monitor[i].m_nMonitorIndex;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            // RequestEx's result is ignored; callers always get 0 from this method.
            RequestEx(ref ReqObj, MAN_TYPE.DASVIEW);
            return 0;
        }

        /// <summary>
        /// 현재 선택된 타일 개수에 따라 알맞은 레이아웃을 리턴 해줍니다
        /// </summary>
        /// <param name="nMaxTileNum">타일개수</param>
        /// <returns>레이아웃 패턴</returns>
        public LAYOUT_PATTERN SetLayOutPatternByTileNum(int nMaxTileNum)
        {
            // Only the perfect squares 1, 4, 9, 16, 25, 36, 49 and 64 map to an N-by-N grid. For
            // example, 16 gives LAYOUT_4_4, while 10, 20, 0 or a negative count all fall back to
            // LAYOUT_1_1.
            switch (nMaxTileNum)
            {
                case 1:
                    return LAYOUT_PATTERN.LAYOUT_1_1;
                case 4:
                    return LAYOUT_PATTERN.LAYOUT_2_2;
                case 9:
                    return LAYOUT_PATTERN.LAYOUT_3_3;
                case 16:
                    return LAYOUT_PATTERN.LAYOUT_4_4;
                case 25:
                    return LAYOUT_PATTERN.LAYOUT_5_5;
                case 36:
                    return LAYOUT_PATTERN.LAYOUT_6_6;
                case 49:
                    return LAYOUT_PATTERN.LAYOUT_7_7;
                case 64:
                    return LAYOUT_PATTERN.LAYOUT_8_8;
                default:
                    return LAYOUT_PATTERN.LAYOUT_1_1;
            }
        }

        /// <summary>
        /// 레이아웃 패턴에 따라서, 스크린 개수를 리턴합니다.
        /// </summary>
        public int GetMaxTileNumber(LAYOUT_PATTERN _layout)
        {
            // Patterns not listed here return 1.
            int nNum = 1;
            // This is not the inverse of SetLayOutPatternByTileNum for non-square layouts.
            // LAYOUT_5_4 yields 20 here, but a count of 20 maps back to LAYOUT_1_1. Counts also do
            // not follow the order of the checks: LAYOUT_SQUARE_CENTER_5BIG12 gives 21 and
            // LAYOUT_5_4 gives 20.
            if (_layout == LAYOUT_PATTERN.LAYOUT_1_1)
            {
                nNum = 1;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_2_2)
            {
                nNum = 4;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_RIGHT_TOP_2BIG6 ||
                _layout == LAYOUT_PATTERN.LAYOUT_SQUARE_CENTER_2BIG6)
            {
                nNum = 6;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_LEFT_BOTTOM_1BIG7)
            {
                nNum = 8;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_3_3)
            {
                nNum = 9;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_UP21_DW8 ||
                _layout == LAYOUT_PATTERN.LAYOUT_RIGHT_DW21_UP8)
            {
                nNum = 10;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_SQUARE_CENTER_3BIG10)
            {
                nNum = 11;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_LEFT_BOTTOM_2BIG12 ||
                _layout == LAYOUT_PATTERN.LAYOUT_SQUARE_CENTER_1B10)
            {
                nNum = 12;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_RIGHT_BOTTOM_1BIG12)
            {
                nNum = 13;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_4_4)
            {
                nNum = 16;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_RIGHT_TOP_3BIG12)
            {
                nNum = 17;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_SQUARE_CENTER_5BIG12)
            {
                nNum = 21;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_5_4)
            {
                nNum = 20;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_5_5)
            {
                nNum = 25;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_6_5)
            {
                nNum = 30;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_6_6)
            {
                nNum = 36;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_7_7)
            {
                nNum = 49;
                return nNum;
            }
            else if (_layout == LAYOUT_PATTERN.LAYOUT_8_8)
            {
                nNum = 64;
                return nNum;
            }
            return nNum;
        }



      

        /// <summary>
        /// 담당하고있는 장치인지, uid로 판단합니다
        /// </summary>
        public bool GetAssignedDevice(Guid uid)
        {
            // Only the first site in the configuration list is searched. With no sites the device
            // counts as unassigned.
            List<BaseConfig> lstSite = m_DataCenter.GetConfigList(CONFIGURATION_TYPE.SITES);
            if (lstSite == null || lstSite.Count == 0) return false;
            SiteTable st = m_DataCenter.GetSiteTable(lstSite[0].Uuid);
            List<SiteTable.ChannelNode> chNodeFind = st.List.FindAll(delegate(SiteTable.ChannelNode ch)
            {
                return ch.m_Uuid == uid;

            }
            );

            // FindAll returns an empty list rather than null when nothing matches, so the count
            // test decides the result: true when at least one channel node carries the given uid.
            if (chNodeFind != null && chNodeFind.Count > 0)
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// usergroup에 소속된 device만 보이게 레이아웃을 조정하기
        /// </summary>
        public Layout GetAssignedDeviceLayout(Layout orgLayout)
        {
            // AssignedDeviceLayout is the same object as orgLayout, not a copy, so the camera list
            // written at the end changes the caller's layout in place.
            Layout AssignedDeviceLayout = orgLayout;
            List<Guid> lstCam = new List<Guid>();
            UserGroup myGroup = null;
            if (myGroup == null)
            {
                return AssignedDeviceLayout;
            }

            List<BaseConfig> lstSite = m_DataCenter.GetConfigList(CONFIGURATION_TYPE.SITES);
            if (lstSite == null || lstSite.Count == 0) return null;

            LayoutTable tb = m_DataCenter.GetLayoutList(lstSite[0].Uuid);
            LayoutTable.LayoutNode foundNode = tb.List.Find(
                delegate(LayoutTable.LayoutNode layoutNode)
                { return (layoutNode.m_Uuid == AssignedDeviceLayout.Uuid) ? true : false; }
                );
            if (foundNode != null)
            {
                Layout userGroupLayout = m_DataCenter.GetConfig(foundNode.m_Uuid) as Layout;
                // Walks the passed layout's camera slots. An empty slot stays as Guid.Empty, and a
                // camera is kept only when the stored layout with the same Uuid also lists it.
                for (int i = 0; i < AssignedDeviceLayout.m_lstCamGUID.Length; i++)
                {
                    if (AssignedDeviceLayout.m_lstCamGUID[i] != System.Guid.Empty)
                    {
                        Camera cam = m_DataCenter.GetChannel(AssignedDeviceLayout.m_lstCamGUID[i]) as Camera;
                        // A camera that is not in the stored layout is dropped instead of being
                        // replaced by an empty slot, so later slots move forward. For example, [A,
                        // Empty, B] checked against a stored layout holding only B becomes [Empty,
                        // B].
                        if (userGroupLayout.m_lstCamGUID.Contains(cam.Uuid))
                        {
                            lstCam.Add(cam.Uuid);
                        }
                    }
                    else
                    {
                        lstCam.Add(System.Guid.Empty);
                    }
                }
            }

            // If no layout node matched, lstCam is still empty here, and the layout ends up with
            // an empty camera array.
            AssignedDeviceLayout.m_lstCamGUID = lstCam.ToArray();
            return AssignedDeviceLayout;
        }


        /// <summary>
        /// Response handler that rebuilds the screens from the saved environment. It may also
        /// request a different monitor count, enter full screen, or start an auto sequence.
        /// </summary>
        private int Res_GetLastEnvironment(RequestObj ResObj)
        {
            int nMaximumMonitorCount = 0;

            // Invoke runs this handler again on the UI thread and waits for it. The calling thread
            // then returns without touching any controls itself.
            if (this.InvokeRequired)
            {
                IManager.DeleOnResponse DelegateOnResponse = new IManager.DeleOnResponse(this.Res_GetLastEnvironment);
                this.Invoke(DelegateOnResponse, ResObj);
                return 0;
            }


            //LastEnviroMent가 True 라면
            SystemInfo SI = m_DataCenter.SysInfo;
            if (SI == null) return 0;


            // When the last environment is not kept, the else branch only picks a default tile
            // pattern for the main screen, and no saved layouts are restored.
            if (SI.m_bKeepLastEnvironment)
            {
                // Counts the saved layouts that belong to secondary monitors, starting at monitor
                // 1 so the main monitor is skipped. Monitors whose max tile is 0 are not counted.
                // Each matching layout adds one, so two layouts with the same screen ID count
                // twice.
                if (ResObj.m_lstData.Count != 0)
                {
                    //Monitor Number가 몇 개인 지 체크
                    for (int i = 1; i < SI.m_Monitor.Length; i++)
                    {
                        for (int k = 0; k < ResObj.m_lstData.Count; k++)
                        {
                            if (SI.m_Monitor[i].m_nIndex == ((Layout)ResObj.m_lstData[k]).m_nScreenID)
                            {
                                if (SI.m_Monitor[i].m_nMaxTile != 0)
                                {
                                    nMaximumMonitorCount++;
                                }
                            }
                        }
                    }
                    // m_nParam caps the count. For example, 2 matching layouts with m_nParam 1
                    // give a count of 1.
                    if (ResObj.m_nParam < nMaximumMonitorCount)
                    {
                        nMaximumMonitorCount = ResObj.m_nParam;
                    }
                    if (nMaximumMonitorCount != 0)
                    {
                        int MonitorNumber = 0;
                        if (m_frmMonitor != null)
                            MonitorNumber = m_frmMonitor.Length;
                        // When the number of monitor forms differs from the count, a
                        // REQ_NUMBER_MULTI screen change is requested and the handler returns. In
                        // that case layouts, full screen and auto sequence are all skipped in this
                        // call. Example: a count of 1 with m_frmMonitor null gives 0 against 1, so
                        // the change is requested.
                        if (MonitorNumber != nMaximumMonitorCount)
                        {
                            RequestObj ReqObj = new RequestObj(REQ_TYPE.REQ_CHANGE_SCREEN, SUB_REQ_TYPE.REQ_NUMBER_MULTI);
                            ReqObj.m_nParam = nMaximumMonitorCount;
                            Request(ref ReqObj);
                            return 0;
                        }

                    }
                    // The live menu receives the screen list while its lock is held, so the list
                    // cannot change during the hand-off.
                    lock (m_lstScreen)
                    {

                        LiveMenu.SetXScreenHandle(m_lstScreen);
                    }
                }

                
                if (ResObj.m_lstData.Count == 0)
                {
                    // With no saved layouts, the main screen gets a pattern based on its
                    // configured max tile when that is below 16, and LAYOUT_4_4 otherwise. A max
                    // tile of 9 gives LAYOUT_3_3, but 10 falls back to LAYOUT_1_1.
                    if (GetMaxTileNumber(LAYOUT_PATTERN.LAYOUT_4_4) > SI.m_Monitor[0].m_nMaxTile)
                    {
                        xScreen.SetLayoutPattern(SetLayOutPatternByTileNum(SI.m_Monitor[0].m_nMaxTile));
                    }
                    else
                    {
                        m_xScreen.SetLayoutPattern(LAYOUT_PATTERN.LAYOUT_4_4);
                    }
                }

                //mutliMonitor 설정 hook
                for (int j = 0; j < nMaximumMonitorCount + 1 && j < ResObj.m_lstData.Count; j++)
                {
                    // At most nMaximumMonitorCount + 1 entries are applied: entry 0 goes to the
                    // main screen, and entry j goes to m_frmMonitor[j - 1]. Entries whose exact
                    // runtime type is not Layout, including subclasses, are skipped.
                    if (ResObj.m_lstData[j].GetType() == typeof(Layout))
                    {
                        Layout lt = (Layout)ResObj.m_lstData[j];

                        if (lt == null) return 0;

                        if (j == 0)//메인스크린
                        {
                            // A map or aerial layout is looked up again through GetLastMapLayout.
                            // It is applied only when the main screen's ID equals the saved screen
                            // ID and IsMyLayout accepts it.
                            if (lt.m_nScreenMode == SCREEN_MODE.MAP || lt.m_nScreenMode == SCREEN_MODE.AERIAL)
                            {
                                //lt정보로 SetLayout을 하는 이유는 맵에 중복적으로 카메라가 올라가 있기 때문이다.
                                Layout mapLayout = GetLastMapLayout(lt.Uuid);
                                if (mapLayout != null)
                                {
                                    if (m_xScreen.nScreenID == lt.m_nScreenID && IsMyLayout(mapLayout.Uuid))
                                    {
                                        m_xScreen.SetLayout(mapLayout);
                                    }
                                }
                            }
                            else if (lt.m_nScreenMode == SCREEN_MODE.PANORAMA)
                            {
                                // Before a panorama layout loads, RequiredZoom is reset to -1 and
                                // bFirstLoadLayout is set.
                                RequiredZoom = -1f;
                                bFirstLoadLayout = true;
                                Layout panoramaLayout = m_DataCenter.GetConfig(lt.Uuid) as Layout;
                                if (panoramaLayout != null)
                                {
                                    if (m_xScreen.nScreenID == lt.m_nScreenID && IsMyLayout(panoramaLayout.Uuid))
                                    {
                                        m_xScreen.SetLayout(panoramaLayout);
                                    }
                                    m_PanoramaLayoutMediator.SetPanoramaInfo(lt.Uuid);
                                    m_PanoramaLayoutMediator.SetCurrentLayout(panoramaLayout);
                                    // An empty id means no panorama camera is running.
                                    if (m_CurrentPanoramaCamUID != System.Guid.Empty)
                                    {
                                        // The previously tracked panorama camera gets
                                        // ReqStartAbsPTZ with false before its id is replaced. If
                                        // the layout uses the same camera, it is stopped and then
                                        // started again.
                                        ReqStartAbsPTZ(m_CurrentPanoramaCamUID, false);
                                    }
                                    // m_CurrentPanoramaCamUID is one field shared by all screens.
                                    // If two screens restore panorama layouts in this loop, the
                                    // later one stops the earlier one's camera before starting its
                                    // own.
                                    m_CurrentPanoramaCamUID = panoramaLayout.m_PanoramaInfo.m_nPanoramaCamGUID;
                                    ReqStartAbsPTZ(panoramaLayout.m_PanoramaInfo.m_nPanoramaCamGUID, true);
                                }

                            }
                            else
                            {

                                // Ordinary layouts are applied without the screen-ID and
                                // IsMyLayout checks that map and panorama layouts go through.
                                m_xScreen.SetLayout(GetAssignedDeviceLayout(lt));
                            }

                            // After entry 0 is handled, the main screen is marked as selected,
                            // whichever branch ran. Request later relies on that flag when it
                            // looks for the selected screen.
                            m_xScreen.bSelectedScreen = true;//스크린 선택 되어지게 하는게
                        }
                        else if (m_frmMonitor != null)
                        {
                            // Secondary monitors follow the same three-way split as the main
                            // screen, but work on m_frmMonitor[j - 1] and its xScreen.
                            if (lt.m_nScreenMode == SCREEN_MODE.MAP || lt.m_nScreenMode == SCREEN_MODE.AERIAL)
                            {
                                //lt정보로 SetLayout을 하는 이유는 맵에 중복적으로 카메라가 올라가 있기 때문이다.
                                Layout mapLayout = GetLastMapLayout(lt.Uuid);
                                if (mapLayout != null)
                                {
                                    if (m_frmMonitor[j - 1].nScreenID == lt.m_nScreenID && IsMyLayout(mapLayout.Uuid))
                                    {
                                        m_frmMonitor[j - 1].xScreen.SetLayout(mapLayout);
                                       
                                    }
                                }
                            }
                            else if (lt.m_nScreenMode == SCREEN_MODE.PANORAMA)
                            {
                                RequiredZoom = -1f;
                                bFirstLoadLayout = true;
                                Layout panoramaLayout = m_DataCenter.GetConfig(lt.Uuid) as Layout;
                                // As on the main screen, a layout missing from the configs is
                                // skipped, and the restore goes on with the next one.
                                if (panoramaLayout == null) continue;
                                if (m_frmMonitor[j - 1].nScreenID == lt.m_nScreenID && IsMyLayout(panoramaLayout.Uuid))
                                {
                                    m_frmMonitor[j - 1].xScreen.SetLayout(panoramaLayout);
                                }

                                // Secondary monitors take the panorama info through their own
                                // form. The main screen uses m_PanoramaLayoutMediator instead,
                                // which also receives the current layout.
                                m_frmMonitor[j - 1].SetPanoramaInfo(lt.Uuid);

                                if (m_CurrentPanoramaCamUID != System.Guid.Empty)
                                {
                                    ReqStartAbsPTZ(m_CurrentPanoramaCamUID, false);
                                }
                                // The same stop-then-start order as on the main screen keeps only
                                // one tracked panorama camera running.
                                m_CurrentPanoramaCamUID = panoramaLayout.m_PanoramaInfo.m_nPanoramaCamGUID;
                                ReqStartAbsPTZ(panoramaLayout.m_PanoramaInfo.m_nPanoramaCamGUID, true);
                            }
                            else
                            {
                                // As on the main screen, ordinary layouts are filtered through
                                // GetAssignedDeviceLayout and applied without a screen-ID check.
                                m_frmMonitor[j - 1].xScreen.SetLayout(GetAssignedDeviceLayout(lt));
                            }
                       
                        }
                    }
                }

            }
            else
            {
                // Same default-pattern rule as the empty-data case above: use the main monitor's
                // max tile when it is below 16, and LAYOUT_4_4 otherwise.
                if (GetMaxTileNumber(LAYOUT_PATTERN.LAYOUT_4_4) > SI.m_Monitor[0].m_nMaxTile)
                {
                    xScreen.SetLayoutPattern(SetLayOutPatternByTileNum(SI.m_Monitor[0].m_nMaxTile));
                }
                else
                {
                    m_xScreen.SetLayoutPattern(LAYOUT_PATTERN.LAYOUT_4_4);
                }
            }

            // The main form enters full screen before the secondary monitors. The monitors use the
            // no-confirm path, because this is a restore of saved settings.
            if (SI.m_bFullScreen)
            {
                ExecuteFullScreen();

                 
                if (m_frmMonitor != null)
                {
                    ExecuteMultiMonFullScreenNoConfirm();
                }
            }

            // The auto sequence is started through the same handler the live menu uses. Like full
            // screen, it is reached only when no monitor-count change was requested above.
            if (SI.m_bAtuoSequence)
            {
                LiveMenu_SequenceEvent(this, EventArgs.Empty);
            }
           


            return 0;
        }

        /// <summary>
        /// Turns the live viewer key handler on when the form signals that it is active. Nothing
        /// happens if no handler has been created.
        /// </summary>
        private void LiveViewMan_ActiveKeyEventHandler(object sender, EventArgs e)
        {
            if (m_LiveViewerKeyEventHandler != null)
                m_LiveViewerKeyEventHandler.bActivate = true;
        }




    }
}
