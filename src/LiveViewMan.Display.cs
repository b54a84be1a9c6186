/*
 * Display side of the live-view form: it resolves layout and recorder entries from m_DataCenter,
 * pushes localized text into controls and the shared LangStrings fields, sizes and centers the
 * form on a chosen monitor, and turns Log records into EventLogTagObj rows using the device time
 * zone. User actions such as alarm clicks, login and logout, menu lock and sequence-popup requests
 * become RequestObj commands passed to Request. Collapsible regions are toggled through the flags
 * m_bIsOpenAboveMenu, m_bIsOpenBelowList and m_bIsOpenSideMenu. Full screen moves
 * m_LiveSplitContainer out of its current host into FullPanel. The sequence popup and full screen
 * both rely on flags (m_bSeqPlayPopupShown, bFullScreen) that later calls read to decide whether
 * to act again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommonLib;
using CommonLib.Channels;
using CommonCustomControlLib;
using CommonMessageForms;
using System.Diagnostics;
using CommonLib.Control;
using System.Drawing.Imaging;
using CommonCustomControlLib.CustomControls.Event;
using System.Windows.Forms.Integration;
using System.Net.Sockets;
using System.Threading;
using XScreenCtrl;
using System.Runtime.InteropServices;
namespace DllLiveViewMan
{
    public partial class LiveViewMan : DockingCustomForm
    {
        /// <summary>
        /// Returns the processed layout for uid, or null when the data center has no config for it
        /// or the config is some other kind; only a config whose runtime type is exactly Layout is
        /// passed on to GetDeviceLayout.
        /// </summary>
        public CommonLib.Channels.Layout GetLayout(Guid uid)
        {
            CommonLib.Channels.Layout tmpLayout = null;
            CommonLib.Channels.BaseConfig baseConfig = m_DataCenter.GetConfig(uid);
            if (baseConfig != null)
            {
                // An exact type comparison, so an object of a class derived from Layout is treated
                // as not found and the method returns null.
                if (baseConfig.GetType() == typeof(CommonLib.Channels.Layout))
                {
                    tmpLayout = (CommonLib.Channels.Layout)baseConfig;
                }
            }

            if (tmpLayout != null)
            {
                return GetDeviceLayout(tmpLayout);
            }
            else
            {
                return tmpLayout;
            }
        }
        
        /// <summary>
        /// Applies localized text to the tab and to the tooltips of the header and list buttons; it
        /// can be called from any thread.
        /// </summary>
        private void SetText()
        {
            // When called off the UI thread, the method runs itself again through Invoke and
            // returns, so the control assignments below only ever run on the thread that owns the
            // controls.
            if (LiveTab.InvokeRequired)
            {
                this.Invoke(new DelegateSetText(SetText));
                return;
            }

            LiveTab.Text = CommonLanguage.GetText("IDS_CMS_LIVE_EVENT");
            
            ScrollLockBt.ToolTipText = CommonLanguage.GetText("IDS_CMS_SCROLL_LOCK");
            SearchDataDelBt.ToolTipText = CommonLanguage.GetText("IDS_CMS_LIST_CLEARALL");
            ThumbnailListBt.ToolTipText = CommonLanguage.GetText("IDS_CMS_VIEW_THUMBNAIL");
            
            CloseButton.ToolTipText = CommonLanguage.GetText("IDS_CMS_CLOSE");
            MinimizeButton.ToolTipText = CommonLanguage.GetText("IDS_CMS_MINIMIZE");
            MaximizeButton.ToolTipText = CommonLanguage.GetText("IDS_CMS_MAXIMIZE");
            RestoreButton.ToolTipText = CommonLanguage.GetText("IDS_CMS_MAXIMIZE");
        }

        /// <summary>
        /// Refreshes all language-dependent text: first the controls set in SetText, then the
        /// shared LangStrings captions and descriptions, the list column headers, the context menu,
        /// the event-type tree and the broadcast buttons.
        /// </summary>
        private void SetComponentLanguage()
        {
            SetText();
            LangStrings.Str_Device = CommonLanguage.GetText("IDS_CMS_DEVICE");
            LangStrings.Str_VideoLoss = CommonLanguage.GetText("IDS_CMS_VIDEO_LOSS");
            LangStrings.Str_Alarm = CommonLanguage.GetText("IDS_CMS_ALARM");
            LangStrings.Str_Motion = CommonLanguage.GetText("IDS_CMS_MOTION");
            LangStrings.Str_EventType = CommonLanguage.GetText("IDS_CMS_OCCUREVENT_TYPE");
            LangStrings.Str_Description = CommonLanguage.GetText("IDS_CMS_EVENT_DESCRIPTION");
            LangStrings.Str_Devicetime = CommonLanguage.GetText("IDS_CMS_DEVICETIME");
            LangStrings.Str_Pctime = CommonLanguage.GetText("IDS_CMS_PCTIME");
            LangStrings.Str_Number = CommonLanguage.GetText("IDS_CMS_NUMBER");
            LangStrings.Str_User = CommonLanguage.GetText("IDS_CMS_USER");
            LangStrings.Str_OccurDevice = CommonLanguage.GetText("IDS_CMS_EVENT_OCCUR_DEVICE");
            LangStrings.Str_MotionDescription = CommonLanguage.GetText("IDS_CMS_LOG_MOTION");
            LangStrings.Str_SensorDescription = CommonLanguage.GetText("IDS_CMS_SENSOR");
            LangStrings.Str_VideoLossDescription = CommonLanguage.GetText("IDS_CMS_LOG_VEIDOLOSS");
            LangStrings.Str_DeviceConnectDescription = CommonLanguage.GetText("IDS_CMS_LOG_CONNECT");
            LangStrings.Str_DeviceDisConnectDescription = CommonLanguage.GetText("IDS_CMS_LOG_DISCONNECT");
            LangStrings.Str_LoginDescription = CommonLanguage.GetText("IDS_CMS_LOG_LOGIN");
            LangStrings.Str_LogOutDescription = CommonLanguage.GetText("IDS_CMS_LOG_LOGOUT");            
            LangStrings.Str_LocalRecStartDescription = CommonLanguage.GetText("IDS_CMS_LOG_RECORDINGSTART");
            LangStrings.Str_LocalRecStopDescription = CommonLanguage.GetText("IDS_CMS_LOG_RECORDINGEND");
            LangStrings.Str_UiLockDescription = CommonLanguage.GetText("IDS_CMS_LOG_UI_LOCK");
            LangStrings.Str_UiUnLockDescription = CommonLanguage.GetText("IDS_CMS_LOG_UI_UNLOCK");
            LangStrings.Str_AddUserDescription = CommonLanguage.GetText("IDS_CMS_LOG_ADD_USER");
            LangStrings.Str_AddUserGroupDescription = CommonLanguage.GetText("IDS_CMS_LOG_ADD_USERGROUP");
            LangStrings.Str_DeleteUserDescription = CommonLanguage.GetText("IDS_CMS_LOG_DELETE_USER");
            LangStrings.Str_DeleteUserGroupDescription = CommonLanguage.GetText("IDS_CMS_LOG_DELETE_USERGROUP");
            LangStrings.Str_SystemConfigExportDescription = CommonLanguage.GetText("IDS_CMS_LOG_SYSTEM_CONFIG_EXPORT");
            LangStrings.Str_SystemConfigImportDescription = CommonLanguage.GetText("IDS_CMS_LOG_SYSTEM_CONFIG_IMPORT");
            LangStrings.Str_SystemConfigStartDescription = CommonLanguage.GetText("IDS_CMS_LOG_SYSTEM_START");
            LangStrings.Str_SystemConfigStopDescription = CommonLanguage.GetText("IDS_CMS_LOG_SYSTEM_STOP");
            LangStrings.Str_SystemEnterDescription = CommonLanguage.GetText("IDS_CMS_LOG_SYSTEM_ENTER");
            LangStrings.Str_SystemLeaveDescription = CommonLanguage.GetText("IDS_CMS_LOG_SYSTEM_LEAVE");
            LangStrings.Str_SystemInitDescription = CommonLanguage.GetText("IDS_CMS_LOG_SYTEM_INIT");
            LangStrings.Str_VideoLossEndDescription = CommonLanguage.GetText("IDS_CMS_LOG_LOSS_END");
            LangStrings.Str_BackupStartDescription = CommonLanguage.GetText("IDS_CMS_LOG_BACKUPSTART");
            LangStrings.Str_BackupStopDescription = CommonLanguage.GetText("IDS_CMS_LOG_BACKUPEND");
            LangStrings.Str_AddDeviceDescription = CommonLanguage.GetText("IDS_CMS_LOG_ADD_DEVICE");
            LangStrings.Str_DeleteDescription = CommonLanguage.GetText("IDS_CMS_LOG_DELETE_DEVICE");
            LangStrings.Str_DeviceTimeChangedDescription = CommonLanguage.GetText("IDS_CMS_LOG_DEVICE_TIME_CHANGED");
            LangStrings.Str_DisAppearingDescription = CommonLanguage.GetText("IDS_CMS_DISAPPEARING");
            LangStrings.Str_AppearingDescription = CommonLanguage.GetText("IDS_CMS_APPEARING");
            LangStrings.Str_EnteringDescription = CommonLanguage.GetText("IDS_CMS_ENTERING");
            LangStrings.Str_PassingDescription = CommonLanguage.GetText("IDS_CMS_PASSING");
            LangStrings.Str_SceneChangeDescription = CommonLanguage.GetText("IDS_CMS_SCENE_CHANGE");
            LangStrings.Str_DiskFullDescription = CommonLanguage.GetText("IDS_CMS_LOG_DISKFULL");
            LangStrings.Str_DiskFailDescription = CommonLanguage.GetText("IDS_CMS_LOG_DISKFAIL");
            LangStrings.Str_Warning = CommonLanguage.GetText("IDS_CMS_WARNING");
            LangStrings.Str_LayoutWarningText = CommonLanguage.GetText("IDS_CMS_MAPLAYOUT_WARING_MSG");
            LangStrings.Str_SequenceWarningText = CommonLanguage.GetText("IDS_CMS_USERGROUP_SEQUENCE_WARNING");
            
            // The header strings are passed as one array in column order (number, system, status,
            // type, priority, device, user, occur time, device occur time, confirm time,
            // status-action message, alarm-status message, description), so the order here must
            // match the list view's columns.
            m_DataListView.Update_Language(new string[]{CommonLanguage.GetText("IDS_CMS_NO"),
                    CommonLanguage.GetText("IDS_CMS_SYSTEM"),
                    CommonLanguage.GetText("IDS_CMS_STATUS"),
                    CommonLanguage.GetText("IDS_CMS_TYPE2"),
                    CommonLanguage.GetText("IDS_CMS_PRIORITY"),
                    CommonLanguage.GetText("IDS_CMS_DEVICE"),
                    CommonLanguage.GetText("IDS_CMS_USER"),
                    CommonLanguage.GetText("IDS_CMS_EVENT_OCCURTIME"),
                    CommonLanguage.GetText("IDS_CMS_EVENT_DEVICEOCCURTIME"),
                    CommonLanguage.GetText("IDS_CMS_EVENT_CONFIRMTIME"),
                    CommonLanguage.GetText("IDS_CMS_STATUSACTION_MESSAGE"),
                    CommonLanguage.GetText("IDS_CMS_ALARMSTATUS_MESSAGE"),
                    CommonLanguage.GetText("IDS_CMS_DESCRIPTION")
            });

            //ContextMenu 변경
            if (m_ContextMenu.Items.Count > 1)
            {
                // Only the first two menu items are renamed, as "viewer(playback)" and
                // "viewer(live)", and only when the menu has more than one item, so a menu with
                // zero or one entries keeps its text.
                m_ContextMenu.Items[0].Text = string.Format("{0}({1})", CommonLanguage.GetText("IDS_CMS_INSTANT_VIEWER"), CommonLanguage.GetText("IDS_CMS_PLAYBACK"));
                 m_ContextMenu.Items[1].Text = string.Format("{0}({1})", CommonLanguage.GetText("IDS_CMS_INSTANT_VIEWER"), CommonLanguage.GetText("IDS_CMS_LIVE_MENU_TEXT"));
            }
            // The log manager rebuilds the event-type tree labels from the LangStrings values just
            // assigned, so this call has to come after them.
            m_LogManager.UpdateEventTypeTreeText();

            //음성방송 languangePack
            this.m_btnMike.ToolTipText = CommonLib.Language.GetInstance().GetText("IDS_CMS_MIKE_BROADCAST");
            this.m_btnStartBroadCast.ToolTipText = CommonLib.Language.GetInstance().GetText("IDS_CMS_SELECTED_BROADCAST_START");
            this.m_btnStopBroadCast.ToolTipText = CommonLib.Language.GetInstance().GetText("IDS_CMS_SELECTED_BROADCAST_END");

            // The tree is resized last, after its text has changed, so the size fits the new
            // labels.
            RealTimeEvtScrollTree.ChangeTreeSize();
        }

        /// <summary>
        /// Draws a one-pixel black border along the panel's four edges; the bottom and right lines
        /// use Height - 1 and Width - 1 so they fall inside the client area.
        /// </summary>
        private void LivePanel_Paint(object sender, PaintEventArgs e)
        {

            e.Graphics.DrawLine(Pens.Black, new Point(0, LivePanel.Height - 1), new Point(LivePanel.Width - 1, LivePanel.Height - 1));
            e.Graphics.DrawLine(Pens.Black, new Point(0, 0), new Point(0, LivePanel.Height));
            e.Graphics.DrawLine(Pens.Black, new Point(0, 0), new Point(LivePanel.Width, 0));
            e.Graphics.DrawLine(Pens.Black, new Point(LivePanel.Width - 1, 0), new Point(LivePanel.Width - 1, LivePanel.Height));
            // Frames the real-time event tree with a rectangle one pixel outside its bounds on
            // every side.
            e.Graphics.DrawRectangle(Pens.Black, new Rectangle(RealTimeEvtScrollTree.Location.X - 1, RealTimeEvtScrollTree.Location.Y - 1, RealTimeEvtScrollTree.Width + 1, RealTimeEvtScrollTree.Height + 1));
        }
        /// <summary>
        /// Reserves three more screen IDs, each marked false, and advances m_xScreenID by three per
        /// call; for example, a counter at 0 adds keys 0, 1 and 2 and leaves the counter at 3.
        /// </summary>
        public void InitializeAvailableXScreenID()
        {
            // Locking the dictionary keeps other users of the same lock from seeing it half
            // filled; the counter is only advanced while this lock is held.
            lock (m_dicXScreenID)
            {
                for (int i = 0; i < 3; i++)
                {
                    m_dicXScreenID[m_xScreenID++] = false;
                }
            }
        }
        /// <summary>
        /// 최대타일개수를 전달 받는다.
        /// </summary>
        public override void Show(int nMonitorIndex, int nMaxTileCount)
        {
            // nMonitorIndex is one-based; it is stored for ExecuteFullScreen, which maps it to a
            // screen in the same way.
            m_nMonitorIndex = nMonitorIndex;
            m_nMaxTileCount = nMaxTileCount;
            int index = 0;
            // A monitor number larger than the number of attached screens falls back to the first
            // screen; for example, with two screens, 3 selects index 0 while 2 selects index 1.
            if (Screen.AllScreens.Length < nMonitorIndex)
            {
                index = 0;
            }
            else
            {
                index = nMonitorIndex - 1;
            }

            m_rectCurrentMonitor = Screen.AllScreens[index].Bounds;

            bool bResized = false;
            int nGapX = 0, nGapY = 0;

            // The width is clamped to the monitor's full bounds, but the height below is clamped
            // to the working area, so the form never overlaps the taskbar vertically.
            if (this.Width > Screen.AllScreens[index].Bounds.Width)
            {
                nGapX = this.Width - Screen.AllScreens[index].Bounds.Width;
                this.Width = Screen.AllScreens[index].Bounds.Width;
                bResized = true;
            }

            if (this.Height > Screen.AllScreens[index].WorkingArea.Height)
            {
                nGapY = this.Height - Screen.AllScreens[index].WorkingArea.Height;
                this.Height = Screen.AllScreens[index].WorkingArea.Height;
                bResized = true;
            }

            // The inner panels are shrunk from their fixed design sizes by the overflow; for
            // example, a form 900 high on a working area 860 high gives nGapY 40, so FormBody
            // becomes 795 high and m_VerTreeFrame 479 high.
            if (bResized)
            {
                FormHeader.Size = new Size(this.Width, 29);
                FormBody.Size = new Size(this.Width, 835 - nGapY);
                m_VerTreeFrame.Size = new Size(1000 - nGapX, 519 - nGapY);
                pic_HorFramedeviderLine.Size = new Size(this.Width, 0);
                FormUpper.Size = new Size(this.Width, 38);
                // The clamped size becomes the minimum size, so the user cannot shrink the form
                // below what fits this monitor.
                MinimumSize = new Size(Width, Height);
            }

            // Centers the form horizontally within the monitor bounds and vertically within the
            // working-area height, offset by the monitor's Y; for example, bounds X 1920, width
            // 1920 and form width 1600 give X = 1920 + 160 = 2080.
            Location = new Point(Screen.AllScreens[index].Bounds.X + (Screen.AllScreens[index].Bounds.Width - Width) / 2, (Screen.AllScreens[index].WorkingArea.Height - Height) / 2 + m_rectCurrentMonitor.Y);

            base.Show(nMonitorIndex, nMaxTileCount);
        }

        /// <summary>
        /// We should return the DisplayIndex according to the specified Monitor Index.
        /// </summary>
        public int GetDisplayIndex(int nMonitorIndex)
        {
            // Each screen's device name is cut down to its last character after a backslash, and
            // that character is parsed as the display number; a match with nMonitorIndex returns
            // the screen's position in Screen.AllScreens.
            string strDeviceName = null;
            int nDeviceIndex = 0;
            Screen[] arrScreens = Screen.AllScreens;

            for (int nScreen = 0; nScreen < arrScreens.Length; nScreen++)
            {
                Screen scr = arrScreens[nScreen];
                int nIndex = scr.DeviceName.LastIndexOf("\\");

                if (nIndex == -1)
                {
                    strDeviceName = scr.DeviceName;
                }
                else
                {
                    // Remove(0, Length - 1) keeps only the final character, so a name ending in
                    // "DISPLAY2" yields "2" and only a single digit is ever parsed.
                    strDeviceName = scr.DeviceName.Remove(0, scr.DeviceName.Length - 1);
                    nDeviceIndex = Convert.ToInt32(strDeviceName);

                    if (nDeviceIndex == nMonitorIndex)
                        return (nScreen);
                }
            }

            // With no match, the result is the last display number parsed, or 0 when no device
            // name contained a backslash, so the caller cannot tell a miss from a real match by
            // the value alone.
            return (nDeviceIndex);
        }

        /// <returns>
        /// true : item
        /// false:  NULL
        /// </returns>
        public bool Search_DeviceInfo(Guid devid, ref Recorder tmpRecorder)
        {
            // On success tmpRecorder receives the channel and true is returned; on failure
            // tmpRecorder is left as the caller passed it.
            BaseUnit tmpBaseDevice = m_DataCenter.GetChannel(devid);

            if (tmpBaseDevice != null)
            {
                // Only an exact Recorder type counts; a channel of a class derived from Recorder
                // returns false.
                if (tmpBaseDevice.GetType() == typeof(Recorder))
                {
                    tmpRecorder = (Recorder)tmpBaseDevice;
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// 단축키에 의한 mediaopen
        /// </summary>
        /// <param name="uid"></param>
        public void MediaOpenByShortCut(Guid uid)
        {
            // A uid that is not a camera does nothing; for a camera, a template request for tile 1
            // on the main stream of that camera under its parent recorder is built and sent to
            // every selected screen.
            Camera tmpCamChannel = m_DataCenter.GetChannel(uid) as Camera;
            if (tmpCamChannel != null)
            {
                MediaReq tmpReq = new MediaReq();
                List<MediaReq> lstMediaReq = new List<MediaReq>();

                tmpReq.m_nTileID = 1;  //첫번째 타일
                tmpReq.ParentUuid = tmpCamChannel.ParentUuid; //recorder uid

                tmpReq.m_nStreamType = STREAM_TYPE.MAIN;
                tmpReq.Uuid = tmpCamChannel.Uuid;
                //다타일처리
                XScreen[] arrXscreen = null;
                // The screen list is copied under the lock and the loop runs on the copy, so
                // opening media does not hold the lock and changes to m_lstScreen during the loop
                // do not affect it.
                lock (m_lstScreen)
                {
                    arrXscreen = m_lstScreen.ToArray();
                }

                foreach (XScreen tmpScreen in arrXscreen)
                {
                    if (tmpScreen.bSelectedScreen)
                    {
                        // Each selected screen gets its own copy of the request in a list of its
                        // own, so no screen opens the camera twice.
                        lstMediaReq = new List<MediaReq>();
                        lstMediaReq.Add(new MediaReq() { m_nTileID = tmpReq.m_nTileID, ParentUuid = tmpReq.ParentUuid, m_nStreamType = tmpReq.m_nStreamType, Uuid = tmpReq.Uuid, m_nScreenID = tmpScreen.nScreenID });
                        tmpScreen.MediaOpen_FromEmptyTile(ref lstMediaReq, false, false);
                    }
                }
            }
        }
        /// <summary>
        /// Builds an event-list row from a log: ids, user, confirm data, raw device tick and type
        /// are copied, then the occurrence time is converted using the device time zone, and the
        /// status and keyword codes are turned into localized text.
        /// </summary>
        public EventLogTagObj ConvertLog(Log log)
        {
            EventLogTagObj tmplog = new EventLogTagObj();



            //현재 모니터의 Rectangle
            tmplog.MonitorRect = Screen.FromControl(this).Bounds;

            tmplog.m_nUID = log.Uuid;
            tmplog.m_nDevUID = log.m_DeviceUuid;
            tmplog.m_nLogUid = log.m_nLogID;
            // Logs from the user "MediaGateway1" show "-" in the user column; every other name is
            // copied as it is.
            if (log.m_strUser != "MediaGateway1")
            {
                tmplog.m_strUser = log.m_strUser;
            }
            else
            {
                tmplog.m_strUser = "-";
            }
            tmplog.DtConfirmTime = log.m_tConfirmTime;
            tmplog.m_strConFirmDescription = log.m_strDescription;
            tmplog.m_DeviceTick = (long)log.m_nDeviceTime;
            tmplog.m_nType = log.m_nType;

            #region LOG NOT Device TimeZone으로 보여주기 ==> PC timezone으로 보여주기
            ///설   명 : LOG를 해당 DEVICE의 Timezone으로 이벤트 발생시간을 어디까지 보여줄 것인가? 
            ///버그번호 : 4019(MS과제)
            TimeZoneInfo2 tzItem = m_LogManager.GetDeviceTzi(log.Uuid);

            // dtTime is only assigned in the time-zone branch below, and the recorder step further
            // down builds DeviceTime from it.
            DateTime dtTime = new DateTime();

            //해당 장비의 timezone이 있는 경우 timezone convert하여 보여주기
            if (tzItem != null)
            {
                //utc기준 시간에서 시간을 구한다.
                DateTime tmU32Time = CommonLib.CommUtil.ConvertTimeTToDateTime((long)(uint)log.m_nDeviceTime, DateTimeKind.Utc);
                //device time을 DST 적용한 time으로 convert
                TimeZoneInfo TzInfo = tzItem.GetTimeZoneInfo();
                dtTime = TimeZoneInfo.ConvertTime(tmU32Time, TzInfo);
                tmplog.DtOccurrenceDeviceTime = dtTime;
            }
            else
            {
                // Without a device time zone, the same seconds count is read as local time, and
                // DeviceTime is filled here with milliseconds set to 0.
                DateTime tmU32Time = CommonLib.CommUtil.ConvertTimeTToDateTime((long)(uint)log.m_nDeviceTime, DateTimeKind.Local);
                tmplog.DtOccurrenceDeviceTime = tmU32Time;
                tmplog.DeviceTime = new SYSTEM_TIME(tmU32Time.Year, tmU32Time.Month, tmU32Time.Day, tmU32Time.Hour, tmU32Time.Minute, tmU32Time.Second, 0);
            }
            //Rec tzitem을 가져온 이유는 Rec상태와 상관없이 Timezone을 가져오기 위해...
            Recorder tmpRecorder = m_LogManager.Search_DeviceInfo(log.Uuid);
            // When the recorder for the log is known and has a time zone, DeviceTime is rebuilt
            // from dtTime with bDST set to 1 if that zone reports daylight saving at that time,
            // replacing any value set above.
            if(tmpRecorder != null && tmpRecorder.m_TimeZone != null)
            {
                SYSTEM_TIME sys_time = new SYSTEM_TIME(dtTime.Year, dtTime.Month, dtTime.Day, dtTime.Hour, dtTime.Minute, dtTime.Second,0);
                sys_time.bDST = tmpRecorder.m_TimeZone.IsDaylightSavingTime(dtTime) ? (byte)1 : (byte)0;
                tmplog.DeviceTime = sys_time;
            }    
            #endregion


            // A status other than CONFIRM, NONE or NEW leaves m_strStatus unset.
            if (log.m_nStatus == CONFIRM_STATUS.CONFIRM)
                tmplog.m_strStatus = CommonLanguage.GetText("IDS_CMS_EVENT_CONFIRMED");
            else if (log.m_nStatus == CONFIRM_STATUS.NONE)
                tmplog.m_strStatus = CommonLanguage.GetText("IDS_CMS_LOG");
            else if (log.m_nStatus == CONFIRM_STATUS.NEW)
                tmplog.m_strStatus = CommonLanguage.GetText("IDS_CMS_NEW");

            //Alarm In /// 1/2/4 Normal/Abnormal/ etc
            if (log.m_strKeyword == "1")
                tmplog.m_strKeyword = CommonLanguage.GetText("IDS_CMS_EVENT_NORMAL");
            else if (log.m_strKeyword == "2")
                tmplog.m_strKeyword = CommonLanguage.GetText("IDS_CMS_EVENT_ABNORMAL");
            else if (log.m_strKeyword == "4")
                tmplog.m_strKeyword = CommonLanguage.GetText("IDS_CMS_EVENT_ETC");

            return tmplog;
        }

        /// <summary>
        /// sender must be the Log that was clicked. Without the instant player, the raw log is
        /// forwarded with the grow-button command and the uid argument as node; with it, the
        /// converted row is sent as an event-count notice, using the log's own Uuid as node.
        /// </summary>
        private void m_xScreen_OnNotifyAlarmInClick(object sender, Guid uid, bool bInstantPlayer)
        {
            Trace.WriteLine(" !! **********************    m_xScreen_OnNotifyAlarmInClick   ***************************************** !! ");
            if (bInstantPlayer == false)
            {
                RequestObj reqToMaster = new RequestObj();
                reqToMaster.m_lstData.Add((Log)sender);
                reqToMaster.m_nCommand = REQ_TYPE.EVENT_EVENTLOG_CLICK_GROW_BUTTON;
                reqToMaster.m_nParam = 0;
                reqToMaster.m_nNodeUuid = uid;
                Request(ref reqToMaster);
            }
            else
            {
                RequestObj reqObj = new RequestObj();
                reqObj.m_lstData.Add(ConvertLog(((Log)sender)));
                reqObj.m_nNodeUuid = ((Log)sender).Uuid;
                reqObj.m_nCommand = REQ_TYPE.EVENT_COUNT_NOTIFY;
                Request(ref reqObj);
            }

        }

        /// <summary>
        /// A return value of 25 from ShowViewer for the live view cancels the close; otherwise
        /// checked POS metadata is asked to close before the form goes away.
        /// </summary>
        private void LiveViewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ShowViewer(MAN_TYPE.LIVE, false) == 25)
            {
                e.Cancel = true;
            }
            else
            {
                RequestCloseCheckedPosMetadata();
            }
        }

        /// <summary>
        /// Update Time Processing for Sequence
        /// Request for Sequence Popup Player.
        /// If A popup was already displayed as same window, do not display it
        /// #4354,#4355
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewMenu_SeqPlayPopupEvent(object sender, EventArgs e)
        {
            // The flag lets only one popup open at a time; it is cleared only when the popup sends
            // EVT_HIDE_SEQUENCE_POPPLAYER through RequestFromSeqPlayPopup.
            if (!m_bSeqPlayPopupShown)
            {
                m_bSeqPlayPopupShown = true;

                // Any popup object still held is closed and disposed before the new one is
                // created, so only one instance is kept in m_SeqPopup.
                if (m_SeqPopup != null)
                {
                    m_SeqPopup.Close();
                    m_SeqPopup.Dispose();
                    m_SeqPopup = null;
                }

                m_SeqPopup = new EventSequencePopupForm(RequestFromSeqPlayPopup);
                m_SeqPopup.Show(this);
            }
        }

        /// <summary>
        /// Request From Sequence Popup Player
        /// </summary>
        /// <param name="ReqObj"></param>
        private void RequestFromSeqPlayPopup(RequestObj ReqObj)
        {
            // The hide command is handled here and is not forwarded; it only re-arms the flag so
            // the next popup event can open a popup again. Every other command goes to Request
            // unchanged.
            if (ReqObj.m_nCommand == REQ_TYPE.EVT_HIDE_SEQUENCE_POPPLAYER)
            {
                m_bSeqPlayPopupShown = false;
                return;
            }

            Request(ref ReqObj);
        }

        /// <summary>
        /// #2151
        /// 옵션메뉴 키지 및 잠그기 기능
        /// </summary>
        private void HideWindow_HideEvent(object sender, EventArgs e)
        {

            
            // sender is the region name as a string: "Above", "Below" or "Side". Each name toggles
            // its own flag, so a second event with the same name undoes the first.
            if (((string)sender).Equals("Above"))
            {
                if (!m_bIsOpenAboveMenu)
                {
                    // Hiding the top menu moves the arrow control from ViewMenu into FormBody so
                    // it stays visible, then moves the top frame up to Y 13 and grows it by
                    // ViewMenu's height.
                    FormUpper.Visible = false;
                    ViewMenu.Controls.Remove(ViewMenu.HideTopHeaderArrow);
                    FormBody.Controls.Add(ViewMenu.HideTopHeaderArrow);
                    m_HorTopFrame.Location = new Point(12, 13);
                    m_HorTopFrame.Size = new Size(m_HorTopFrame.Width, m_HorTopFrame.Height + ViewMenu.Height);
                    // The bottom background panel is placed just below the splitter, 52 minus
                    // ViewMenu's height, and then redrawn at the new splitter position.
                    BottomFrameBgPanel.SetBounds(FormBody.Location.X, ((m_HorTopFrame.SplitterDistance + 52) - ViewMenu.Height) - 1, FormBody.Width, BottomFrameBgPanel.Height);
                    DrawBottomBackground(((m_HorTopFrame.SplitterDistance + m_HorTopFrame.Location.Y) - m_HorTopFrame.SplitterWidth) + 3, false);
                    m_bIsOpenAboveMenu = true;
                }
                else if (m_bIsOpenAboveMenu)
                {
                    // Restoring reverses those steps: adding the arrow back to ViewMenu takes it
                    // out of FormBody, and the frame returns to Y 52 with its extra height
                    // removed.
                    FormUpper.Visible = true;
                    ViewMenu.Controls.Add(ViewMenu.HideTopHeaderArrow);
                    m_HorTopFrame.Location = new Point(12, 52);
                    m_HorTopFrame.Size = new Size(m_HorTopFrame.Width, m_HorTopFrame.Height - ViewMenu.Height);
                    m_bIsOpenAboveMenu = false;
                }
            }
            else if (((string)sender).Equals("Below"))
            {
                if (!m_bIsOpenBelowList)
                {
                    // Collapsing Panel2 hides the event list; the background panel is hidden and
                    // the bottom strip is given a lighter color while it is closed.
                    m_HorTopFrame.Panel2Collapsed = true;
                    BottomFrameBgPanel.Hide();
                    DrawBottomBackground(((m_HorTopFrame.SplitterDistance + m_HorTopFrame.Location.Y) - m_HorTopFrame.SplitterWidth) + 3, false);
                    m_Framedown.BackColor = Color.FromArgb(59, 59, 59);
                    m_bIsOpenBelowList = true;
                }
                else if (m_bIsOpenBelowList)
                {
                    m_HorTopFrame.Panel2Collapsed = false;
                    BottomFrameBgPanel.Show();
                    DrawBottomBackground(((m_HorTopFrame.SplitterDistance + m_HorTopFrame.Location.Y) - m_HorTopFrame.SplitterWidth) + 3, true);
                    m_Framedown.BackColor = Color.FromArgb(39, 39, 39);
                    m_bIsOpenBelowList = false;
                }
            }
            else if (((string)sender).Equals("Side"))
            {
                if (!m_bIsOpenSideMenu)
                {
                    // Collapsing the side tree shifts LiveMenu to X 160; reopening it puts the
                    // menu back at X 5.
                    m_VerTreeFrame.Panel1Collapsed = true;
                    LiveMenu.Location = new Point(160, 0);
                    m_bIsOpenSideMenu = true;
                }
                else if (m_bIsOpenSideMenu)
                {
                    m_VerTreeFrame.Panel1Collapsed = false;
                    LiveMenu.Location = new Point(5, 0);
                    m_bIsOpenSideMenu = false;
                }
            }

            // Whichever region was toggled, the mini VMM and POS containers are resized to the
            // tree frame's second panel, 38 pixels shorter than it.
            m_miniVMMSplitContainer.Size = new Size(m_VerTreeFrame.Panel2.Width, m_VerTreeFrame.Panel2.Height - 38);
            m_PosContainer.Size = new Size(m_VerTreeFrame.Panel2.Width - 3, m_VerTreeFrame.Panel2.Height - 38);
        }


        /// <summary>
        ///#2151
        ///옵션메뉴에서 메인메뉴로 request 발생 
        /// </summary>
        private void MenuLock_Event(object sender, EventArgs e)
        {
            // Sends a menu-lock command with no data or node uid.
            RequestObj reqObj = new RequestObj();
            reqObj.m_nCommand = REQ_TYPE.BAR_MENU_LOCK;
            Request(ref reqObj);

        }

        /// <summary>
        /// Toggles between login and logout. The local flag is flipped before the request is sent,
        /// and the login ID label is hidden only on logout.
        /// </summary>
        private void ViewMenu_ControlEvent(object sender, EventArgs e)
        {
            RequestObj reqObj = new RequestObj();
            
            if (m_bCheckLoginState)
            {
                m_bCheckLoginState = false;
                ViewMenu.Login_ID.Visible = false;
                reqObj.m_nCommand = REQ_TYPE.BAR_LOGOUT;
                Request(ref reqObj);
            }
            else if (!m_bCheckLoginState)
            {
                m_bCheckLoginState = true;
                reqObj.m_nCommand = REQ_TYPE.BAR_LOGIN;
                Request(ref reqObj);
            }
        }


        /// <summary>
        /// Moves the live tiles into FullPanel and resizes the window to cover the whole chosen
        /// monitor.
        /// </summary>
        private void ExecuteFullScreen()
        {
            // The normal bounds are saved only when not already in full screen, so a repeated call
            // does not overwrite the size to return to.
            if (!bFullScreen) //전체화면보기가 되는 이전의 사이즈를 저장해두자
            {
                m_InitFormWidth = this.Width;
                m_InitFormHeight = this.Height;
                m_InitFormPoint.X = this.Location.X;
                m_InitFormPoint.Y = this.Location.Y;
            }
            //폼꼬임 방지
            if (m_bOnMiniVmm)
            {
                m_miniVMMSplitContainer.Panel2.Controls.Remove(m_LiveSplitContainer);
            }
            else if (m_bPosOn)
            {
                m_PosContainer.Panel1.Controls.Remove(m_LiveSplitContainer);
            }
            else if (m_bBroadCastOn)
            {
                m_BroadCastSplitter.Panel2.Controls.Remove(m_LiveSplitContainer);
            }
            else
            {
                m_VerTreeFrame.Panel2.Controls.Remove(m_LiveSplitContainer);
            }

            m_LiveSplitContainer.Dock = DockStyle.Fill;

            // Same monitor mapping as in Show: a one-based index beyond the number of screens
            // falls back to the first screen.
            int index = 0;
            if (Screen.AllScreens.Length < m_nMonitorIndex)
            {
                index = 0;
            }
            else
            {
                index = m_nMonitorIndex - 1;
            }



            ///최대상태이면
            if (WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Normal;

                m_InitFormWidth = this.Width;
                m_InitFormHeight = this.Height;
                m_InitFormPoint.X = this.Location.X;
                m_InitFormPoint.Y = this.Location.Y;
                m_bIsMax = true;
            }
            else
                m_bIsMax = false;

            ///화면커짐처리
            FullPanel.SetBounds(0, 0, Screen.AllScreens[index].Bounds.Width, Screen.AllScreens[index].Bounds.Height);
            /*PGM-54(전체화면중 자동 Display On/Off  변경 불가)대응 */
            m_xScreen.HoldXScreenDisplay();
            FullPanel.Controls.Add(m_LiveSplitContainer);
            // The form covers the whole monitor Bounds, taskbar included, unlike Show, which
            // uses WorkingArea.
            Win32API.SetWindowPos(this.Handle, Win32API.HWND_TOP,
                Screen.AllScreens[index].Bounds.X, Screen.AllScreens[index].Bounds.Y,
                Screen.AllScreens[index].Bounds.Width, Screen.AllScreens[index].Bounds.Height, Win32API.SWP_SHOWWINDOW);


            // Showing the panel and bringing it to the front puts it above the other child
            // controls, and the flag marks full screen as active for the next call.
            FullPanel.Show();
            FullPanel.BringToFront();
            bFullScreen = true;//true는 full

        }
    }
}
