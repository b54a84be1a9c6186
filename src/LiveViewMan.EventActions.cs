/*
 * Handles incoming events for the live-view form and pushes their effects to the main screen, the
 * extra monitor windows, the menus and the thumbnail list. Evt_UpdateObject routes by sub-command:
 * it applies system settings, replaces the current user group, closes video for deleted channel
 * assignments, and refreshes sequence layouts. Both the layout branch and
 * UpdateAssignedDeviceVideo finish by calling UpdateSeqTag for each monitor window and then for
 * the main screen, and UpdateSeqTag guards the sequence state with m_SeqLock. Evt_MultiMonitor
 * rebuilds m_lstScreen from the monitor windows it receives. OnEventAction turns one log event
 * into per-device copies built by GetTempEventObj and sends them to every screen passed in.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CommonCustomControlLib;
using CommonLib;
using CommonLib.Channels;
using CommonLib.Control;
using CommonMenuControlLib;
using CommonMessageForms;
using CommonMultiMonitor;
using LogLib;
using VirtualMatrixControl;
using XScreenCtrl;

namespace DllLiveViewMan
{
    public partial class LiveViewMan : DockingCustomForm
    {
        /// <summary>
        /// Returns 0 on every path. An empty data list returns before anything else, so
        /// NotifyToTree is skipped as well, and the later reads of m_lstData[0] can rely on at
        /// least one item.
        /// </summary>
        private int Evt_UpdateObject(EventObj EvtObj)
        {
            if (EvtObj.m_lstData.Count == 0)
                return 0;

            //다국어 적용
            SystemInfo si = EvtObj.m_lstData[0] as SystemInfo;
            // System info is applied only when the sub-command is update-system; the same object
            // under another sub-command changes nothing here.
            if (si != null && EvtObj.m_nSubCommand == SUB_EVENT_TYPE.SUB_EVENT_UPDATE_SYSTEM)
            {
                // The monitor count is the length of the monitor array in the system info.
                m_nMonitorCount = si.m_Monitor.Length;
                // 언어 리소스 변경
                if (m_nCurLanguageType != si.m_nLanguage)
                {
                    m_nCurLanguageType = si.m_nLanguage;
                    // Language resources are reloaded only when the language actually differs, so
                    // repeated system updates do not redraw every label.
                    SetComponentLanguage();
                }

                // 이미지 캡쳐 툴팁
                if (!si.m_strCapturePath.Equals(""))
                {
                    // The tooltip shows the configured capture path. When the path is empty, the
                    // branch below shows C:\ instead.
                    LiveMenu.ScreenSaveBt.ToolTipText = string.Format("[{0}] {1} {2}", CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTURE"), CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTUREPATH"), si.m_strCapturePath);
                }
                else
                {
                    LiveMenu.ScreenSaveBt.ToolTipText = string.Format("[{0}] {1} C:\\", CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTURE"), CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTUREPATH"));
                }

                // 녹화 네트워크 폴더 툴팁
                if (!si.m_strRecordPath.Equals(""))
                {
                    // Uses the same pattern as the capture tooltip: the configured record path, or
                    // C:\ when it is empty.
                    LiveMenu.RecBt.ToolTipText = string.Format("[{0}] {1} {2}", CommonLanguage.GetText("IDS_CMS_RECORING"), CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTUREPATH"), si.m_strRecordPath);
                }
                else
                {
                    LiveMenu.RecBt.ToolTipText = string.Format("[{0}] {1} C:\\", CommonLanguage.GetText("IDS_CMS_RECORING"), CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTUREPATH"));
                }

                // 시간 적용
                m_DataListView.TimeFormatType = si.m_nTimeFormat;
                // These format values reach the data list view before ViewMenu gets the event.
                m_DataListView.DateFormatType = si.m_nDateFormat;

                //날짜 적용
                ViewMenu.OnEvent(EvtObj);
            }

            // Every sub-command except UPDATE_WS goes to the tree, including update-system. This
            // happens before any of the branches below run.
            if (EvtObj.m_nSubCommand != SUB_EVENT_TYPE.SUB_EVENT_UPDATE_WS)
                NotifyToTree(EvtObj);

            if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.SUB_EVENT_ASSIGN_DEC)
            {
                UpdateAssignedDeviceVideo(EvtObj);
            }
            else if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.SUB_EVENT_MODIFY_USERGROUP)
            {
                // The modified group is applied only when its Uuid matches the group in use.
                // Changes to other groups are ignored here, and permissions and menus stay as they
                // are.
                UserGroup ug = EvtObj.m_lstData[0] as UserGroup;
                if (ug != null && CurrentUserGroup.Uuid == ug.Uuid)
                {
                    lock (CurrentUserGroup)
                    {
                        CurrentUserGroup = ug;
                    }

                    if (m_frmMonitor != null)
                    {
                        for (int i = 0; i < m_frmMonitor.Length; i++)
                        {
                            // Each monitor window receives the new group before permissions are
                            // checked, so all screens hold the same group when CheckPermission
                            // runs.
                            m_frmMonitor[i].SetUserGroup(CurrentUserGroup);
                        }
                    }

                    CheckPermission(EvtObj);

                    LiveMenu.OnEvent(EvtObj);
                    ViewMenu.OnEvent(EvtObj); 
                }
            }
            else if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.SUB_EVENT_UPDATE_SEQLAYOUT)
            {
                if (m_frmMonitor != null)
                {
                    for (int i = 0; i < m_frmMonitor.Length; i++)
                    {
                        // Monitor window i reads its layout at index i + 2; for example, the first
                        // window (i = 0) uses 2. The main screen reads its own layout afterwards
                        // through MAIN_SCREEN_MONITOR.
                        FormMultipleMonitor.SequenceInfo UpdateTempSequence = GetMonitorLayout(i + 2);
                        // An empty layout clears the window's running flag before UpdateSeqTag
                        // runs. This matters because UpdateSeqTag checks these flags to decide
                        // whether to switch off the sequence button.
                        if (UpdateTempSequence.lstLayout.Count == 0)
                            m_frmMonitor[i].bRunningSeq = false;
                        m_frmMonitor[i].UpdateSeqTag(UpdateTempSequence);
                    }
                }
                UpdateSeqTag(GetMonitorLayout((int)MonitorListIndex.MAIN_SCREEN_MONITOR));
            }
            return 0;
        }
        /// <summary>
        /// Trims m_lstScreen down to its first entry and then appends the screen of each monitor
        /// window. A list of 3 entries becomes 1, then 1 plus the window count, so repeated events
        /// never pile up stale screens. If the event carries no data, the list stays trimmed and
        /// m_frmMonitor is left unchanged.
        /// </summary>
        void Evt_MultiMonitor(EventObj evtObj)
        {
            while (m_lstScreen.Count > 1)
            {
                m_lstScreen.RemoveAt(1);
            }

            bool bSelected = false;

            if (evtObj.m_lstData.Count > 0)
            {
                m_frmMonitor = (FormMultipleMonitor[])((MultiMonitorObj)evtObj.m_lstData[0]).m_MultiMonitor;

                SystemInfo systemInfo = m_DataCenter.SysInfo;

                // 모니터 팝업창이 존재하면..
                //========================================================================================                
                bSelected = false;
                if (m_frmMonitor != null && m_frmMonitor.Length > 0)
                {
                    for (int i = 0; i < m_frmMonitor.Length; i++)
                    {                
                        // Each handler is removed before it is added, so a window that arrives in
                        // a later event is still subscribed only once. Removing a handler that was
                        // never added does nothing.
                        m_frmMonitor[i].xScreen.OnNotifySelectedTileStatus -= new NotifySelectedTile(OnSelectedTile);
                        m_frmMonitor[i].xScreen.OnNotifySelectedTileStatus += new NotifySelectedTile(OnSelectedTile);
                        m_frmMonitor[i].ActiveKeyEventHandler -= new EventHandler(LiveViewMan_ActiveKeyEventHandler);
                        m_frmMonitor[i].ActiveKeyEventHandler += new EventHandler(LiveViewMan_ActiveKeyEventHandler);

                        // Records whether any window screen already holds the selection; this
                        // decides the fallback below.
                        if (m_frmMonitor[i].xScreen.bSelectedScreen == true)
                            bSelected = true;
                        lock (m_lstScreen)
                        {
                            m_lstScreen.Add(m_frmMonitor[i].xScreen);

                            // 맵 기능 추가
                            m_frmMonitor[i].xScreen.DeleChangeList = new XScreen.ChangeListDelegate(Goto_LinkedMap);
                            m_frmMonitor[i].xScreen.DelReqLinkedEventMap = new XScreen.ReqLinkedEventMapDelegate(Req_LinkedEventMap);
                            // PTZ enablement is copied from the first list entry, so every window
                            // screen matches it.
                            m_frmMonitor[i].xScreen.EnablePTZ = m_lstScreen[0].EnablePTZ;
                        }
                    }
                }

                // When no window screen is selected and the first entry is not selected either,
                // the first entry is selected with tile 1. This keeps a selected screen after the
                // list is rebuilt.
                if (bSelected == false)
                {
                    if (m_lstScreen[0].bSelectedScreen == false)
                    {
                        m_lstScreen[0].bSelectedScreen = true;
                        m_lstScreen[0].SelectTileWithTileID( 1 );
                    }
                }
                //========================================================================================                
            }
        }

        /// <summary>
        /// Acts only when the first data item is exactly a SiteTableInfo whose Operation is DELETE;
        /// every other operation returns at once.
        /// </summary>
        public void UpdateAssignedDeviceVideo(EventObj EvtObj)
        {
            if (EvtObj.m_lstData != null && EvtObj.m_lstData.Count > 0 && EvtObj.m_lstData[0].GetType() == typeof(SiteTableInfo))
            {
                SiteTableInfo siteTableInfo = (SiteTableInfo)EvtObj.m_lstData[0];

                if (siteTableInfo.Operation != SiteTableInfo.OPERATION.DELETE)
                    return;

                // 뷰어 쪽 체크
                var TempLayout = xScreen.GetLayout();
                bool bFind = false;
                // Each non-empty camera slot of the layout is looked up in ChannelNodeList by
                // CHMapGUID. Any match closes that camera's media on m_xScreen. A slot holding
                // Guid.Empty is skipped.
                for (int i = 0; i < TempLayout.m_lstCamGUID.Length; i++)
                {
                    if (TempLayout.m_lstCamGUID[i] != Guid.Empty)
                    {
                        {
                            List<SiteTableInfo.ChannelAssignInfo> Channels = siteTableInfo.ChannelNodeList.FindAll(delegate(SiteTableInfo.ChannelAssignInfo da)
                            {
                                return da.CHMapGUID == TempLayout.m_lstCamGUID[i];
                            });
                            // FindAll returns an empty list when nothing matches, so bFind is true
                            // only when at least one assignment refers to this camera.
                            if (Channels != null && Channels.Count == 0)
                                bFind = false;
                            else bFind = true;
                        }

                        if (bFind == true)
                        {
                            m_xScreen.MediaClose_WithCamUID(TempLayout.m_lstCamGUID[i]); // DECODER DISCONNECT
                        }
                    }
                }
                // Resets the flag so the monitor pass starts without the viewer pass's last
                // result.
                bFind = false;
                // 모니터 쪽 체크.. 
                if (m_frmMonitor != null)
                {
                    for (int j = 0; j < m_frmMonitor.Length; j++)
                    {
                        // Every monitor window gets the same camera check, and then its sequence
                        // tag is refreshed from layout j + 2. A deletion that empties a sequence
                        // therefore stops that window's sequence.
                        TempLayout = m_frmMonitor[j].xScreen.GetLayout();
                        for (int i = 0; i < TempLayout.m_lstCamGUID.Length; i++)
                        {
                            if (TempLayout.m_lstCamGUID[i] != Guid.Empty)
                            {
                                List<SiteTableInfo.ChannelAssignInfo> Channels = siteTableInfo.ChannelNodeList.FindAll(delegate(SiteTableInfo.ChannelAssignInfo da)
                                {
                                    return da.CHMapGUID == TempLayout.m_lstCamGUID[i];
                                });
                                if (Channels != null && Channels.Count == 0)
                                    bFind = false;
                                else bFind = true;

                                if (bFind == true)
                                {
                                    m_frmMonitor[j].xScreen.MediaClose_WithCamUID(TempLayout.m_lstCamGUID[i]); // DECODER DISCONNECT
                                }
                            }
                        }

                        FormMultipleMonitor.SequenceInfo UpdateTempSequence = GetMonitorLayout(j + 2);
                        if (UpdateTempSequence.lstLayout.Count == 0)
                            m_frmMonitor[j].bRunningSeq = false;
                        m_frmMonitor[j].UpdateSeqTag(UpdateTempSequence);
                    }
                }

                // The main screen's sequence is refreshed last, after the window flags are
                // updated, so UpdateSeqTag sees their final state.
                UpdateSeqTag(GetMonitorLayout((int)MonitorListIndex.MAIN_SCREEN_MONITOR));
            }
        }

        /// <summary>
        /// Runs under m_SeqLock. An empty layout stops sequencing when the main sequence is running
        /// or monitor windows exist. A non-empty layout is only stored as the sequence timer's Tag,
        /// and nothing is stopped or started.
        /// </summary>
        public void UpdateSeqTag(FormMultipleMonitor.SequenceInfo UpdateSequence)
        {
            lock (m_SeqLock)
            {
                if (UpdateSequence.lstLayout.Count == 0)
                {
                    if (m_bRunningSeq == true || m_frmMonitor != null)
                    {
                        m_bRunningSeq = false;

                        {
                            // The sequence button and m_bSequenceOn are switched off only when no
                            // monitor window still has its running flag set. For example, with two
                            // windows where one is still running, the button stays on, but
                            // StopSequence is called in either case.
                            bool bRunning = false;
                            if (m_frmMonitor != null)
                            {
                                for (int i = 0; i < m_frmMonitor.Length; i++)
                                {
                                    if (m_frmMonitor[i].bRunningSeq == true)
                                        bRunning = true;
                                }
                            }
                            else
                            {
                                bRunning = false;
                            }

                            if (bRunning == false)
                            {
                                LiveMenu.SetStateSequenceBt(false);
                                m_bSequenceOn = false;
                            }
                        }
                        StopSequence();

                    }
                }
                else
                {
                    if (m_FormSeqTimer != null)
                        m_FormSeqTimer.Tag = UpdateSequence;
                }
            }
        }

        /// <summary>
        /// Builds a new EventObj with the given command and Uuid and copies the original data list
        /// item by item. Each EventActionInfo is replaced by its m_MetaInfo.m_Log, so receivers see
        /// the log rather than the action wrapper.
        /// </summary>
        private EventObj GetTempEventObj(EventObj orgEvtObj, EVENT_TYPE evtType, Guid UID)
        {
            EventObj evtObj = new EventObj();
            evtObj.m_nCommand = evtType;
            evtObj.m_Uuid = UID;

            for (int i = 0; i < orgEvtObj.m_lstData.Count; i++)
            {
                if (orgEvtObj.m_lstData[i].GetType() == typeof(EventActionInfo))
                    evtObj.m_lstData.Add(((EventActionInfo)orgEvtObj.m_lstData[i]).m_MetaInfo.m_Log);
                else
                    evtObj.m_lstData.Add(orgEvtObj.m_lstData[i]);
            }
            return evtObj;
        }

        /// <summary>
        /// Finds the log and action info in the event, then sends event copies to every screen in
        /// lstscreen. These copies go to the action camera and trigger, to the cameras linked to a
        /// sensor, or to the event's own Uuid as a fallback.
        /// </summary>
        private void OnEventAction(XScreen[] lstscreen, EventObj EvtObj)
        {
            XScreen[] Target = lstscreen;

            // Device events are kept by default; the first client configuration entry, if it is a
            // ClientConfig, can turn this off.
            bool bKeepDeviceEvent = true;
            List<BaseConfig> Configs = m_DataCenter.GetConfigList(CONFIGURATION_TYPE.CONFIGURATION_CLIENT);
            if (Configs != null && Configs.Count > 0)
            {
                ClientConfig Config = Configs[0] as ClientConfig;
                if (Config != null)
                {
                    bKeepDeviceEvent = Config.m_bKeepDeviceEvent;
                }
            }

            EVENT_TYPE CurEvent = EVENT_TYPE.EVENT_COMMAND_NULL;
            Log eventLog = null;
            EventActionInfo actionInfo = null;

            LogManager.OutputDebugString(LOG_TYPE.DetailInfo, this , "[DllLiveViewMan / OnEventAction()]", SUB_LOG_TYPE.PTZ);
            LogManager.OutputDebugString(LOG_TYPE.DetailInfo, this , "EvtObj.m_nCommand: " + EvtObj.m_nCommand.ToString(), SUB_LOG_TYPE.PTZ);

            // Instant-viewer events use only the first data item, and only when it is an
            // EventActionInfo; its log becomes eventLog.
            if (EvtObj.m_nCommand == EVENT_TYPE.EVENT_COMMAND_INSTANTVIEWER)
            {
                if (EvtObj.m_lstData.Count > 0 && EvtObj.m_lstData[0].GetType() == typeof(EventActionInfo))
                {
                    actionInfo = (EventActionInfo)EvtObj.m_lstData[0];
                    eventLog = actionInfo.m_MetaInfo.m_Log as Log;
                }
            }
            else
            {
                // Every other command is read only when the first item is a Log. Each Log found
                // overwrites eventLog and also the caller's EvtObj.m_Uuid. For [Log A, Table, Log
                // B], the table's action gets A, while eventLog and m_Uuid end as B.
                if (EvtObj.m_lstData.Count > 0 && EvtObj.m_lstData[0].GetType() == typeof(Log))
                {
                    for (int i = 0; i < EvtObj.m_lstData.Count; i++)
                    {
                        if (EvtObj.m_lstData[i].GetType() == typeof(Log))
                        {
                            eventLog = ((Log)EvtObj.m_lstData[i]);
                            EvtObj.m_Uuid = eventLog.Uuid;
                        }
                        else if (EvtObj.m_lstData[i].GetType() == typeof(EventActionTable))
                        {
                            EventActionTable table = (EventActionTable)EvtObj.m_lstData[i];
                            // When several actions have the instant viewer flag set to 1, the
                            // camera of the last one is used. The log attached is the one read
                            // before the table, whether or not a camera is flagged.
                            actionInfo = new EventActionInfo(Guid.Empty, Guid.Empty);
                            actionInfo.m_MetaInfo.m_Log = eventLog;
                            for (int j = 0; j < table.m_lstAction.Count; j++)
                            {
                                if (((EventActionTable.CameraAction)table.m_lstAction[j]).m_bInstantViewer == 1)
                                {
                                    actionInfo.m_MetaInfo.m_InstantViewer.m_cameraGuid = ((EventActionTable.CameraAction)table.m_lstAction[j]).m_Uuid;
                                }
                            }
                        }
                    }
                }
            }

            // Without a log there is no event type to derive, so nothing is sent.
            if (eventLog == null)
                return;

            CurEvent = CommUtil.GetEventType(eventLog);
            LogManager.OutputDebugString(LOG_TYPE.DetailInfo, this , "EvnetType: " + CurEvent.ToString() + " / UID: " + eventLog.Uuid.ToString(), SUB_LOG_TYPE.PTZ);

            bool bActionDeviceTriggered = false;

            if (actionInfo != null)
            {
                // The camera copy carries the instant-viewer camera guid and m_nParam = 1. It is
                // sent only when a camera was flagged, meaning the guid is not empty.
                EventObj eActionCamera = GetTempEventObj(EvtObj, CurEvent, actionInfo.m_MetaInfo.m_InstantViewer.m_cameraGuid);
                if (eActionCamera != null)
                {
                    // A failed confirmation turns each outgoing copy into a clear-view request
                    // with FAIL_CONFIRM status. The sensor and fallback copies below apply the
                    // same rule.
                    if (eventLog.m_nStatus == CONFIRM_STATUS.FAIL_CONFIRM)
                    {
                        eActionCamera.m_nSubCommand = SUB_EVENT_TYPE.SUB_EVENT_CLEARVIEW;
                        eActionCamera.m_nStatus = CONFIRM_STATUS.FAIL_CONFIRM;
                    }
                    foreach (XScreen screen in Target)
                    {
                        if (eActionCamera.m_Uuid != Guid.Empty)
                        {
                            eActionCamera.m_nParam = 1;
                            screen.OnEvent(eActionCamera);
                        }
                    }
                }

                // The trigger copy uses the Uuid of the log held in the action info. The flag set
                // after it stops the fallback trigger at the end even when this Uuid is empty and
                // nothing was sent.
                EventObj eActionTrigger = GetTempEventObj(EvtObj, CurEvent, actionInfo.m_MetaInfo.m_Log.Uuid);
                if (eActionTrigger != null)
                {
                    if (eventLog.m_nStatus == CONFIRM_STATUS.FAIL_CONFIRM)
                    {
                        eActionTrigger.m_nSubCommand = SUB_EVENT_TYPE.SUB_EVENT_CLEARVIEW;
                        eActionTrigger.m_nStatus = CONFIRM_STATUS.FAIL_CONFIRM;
                    }
                    foreach (XScreen screen in Target)
                    {
                        if (eActionTrigger.m_Uuid != Guid.Empty)
                        {
                            screen.OnEvent(eActionTrigger);
                        }
                    }
                    bActionDeviceTriggered = true;
                }
            }

            // Sensor-in events also go to each camera linked to the sensor. The sensor is looked
            // up by EvtObj.m_Uuid, which in the log path is now the last log's Uuid.
            if (bKeepDeviceEvent == true)
            {
                if (CurEvent == EVENT_TYPE.EVENT_DETECT_SENSOR_IN)
                {
                    BaseUnit TempBaseUnit = m_DataCenter.GetChannel(EvtObj.m_Uuid);

                    Sensor TempSensor = null;
                    if (TempBaseUnit != null && TempBaseUnit.GetType() == typeof(Sensor))
                    {
                        TempSensor = (Sensor)TempBaseUnit;
                    }

                    if (TempSensor != null)
                    {
                        for (int i = 0; i < TempSensor.m_lstCameraGuid.Count; i++) // 액션 이벤트가 발생한 시리우스의 경우, 
                        {
                            EventObj eSensorCamera = GetTempEventObj(EvtObj, CurEvent, TempSensor.m_lstCameraGuid[i]);
                            if (eSensorCamera != null)
                            {
                                eSensorCamera.m_Uuid = TempSensor.m_lstCameraGuid[i];
                                if (eventLog.m_nStatus == CONFIRM_STATUS.FAIL_CONFIRM)
                                {
                                    eSensorCamera.m_nSubCommand = SUB_EVENT_TYPE.SUB_EVENT_CLEARVIEW;
                                    eSensorCamera.m_nStatus = CONFIRM_STATUS.FAIL_CONFIRM;
                                }
                                foreach (XScreen screen in Target)
                                {
                                    if (eSensorCamera.m_Uuid != Guid.Empty)
                                    {
                                        screen.OnEvent(eSensorCamera);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The fallback applies only when there is no action info. The event is then sent under
            // EvtObj.m_Uuid, and only if that Uuid is not empty.
            if (bActionDeviceTriggered == false)
            {
                EventObj eTrigger = GetTempEventObj(EvtObj, CurEvent, EvtObj.m_Uuid);
                if (eTrigger != null)
                {
                    if (eventLog.m_nStatus == CONFIRM_STATUS.FAIL_CONFIRM)
                    {
                        eTrigger.m_nSubCommand = SUB_EVENT_TYPE.SUB_EVENT_CLEARVIEW;
                        eTrigger.m_nStatus = CONFIRM_STATUS.FAIL_CONFIRM;
                    }
                    foreach (XScreen screen in Target)
                    {
                        if (eTrigger.m_Uuid != Guid.Empty)
                        {
                            screen.OnEvent(eTrigger);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Emergency and detect events always reach the thumbnail list. Log commands reach it only
        /// as clear-view requests and only while the thumbnail button is toggled. Instant-viewer
        /// events need only the toggle, and every other command is dropped.
        /// </summary>
        private void PassEvtToThumbnailList( EventObj EvtObj)
        {
            switch (EvtObj.m_nCommand)
            {
                case EVENT_TYPE.EVENT_ACTION_EMERGENCY:
                case EVENT_TYPE.EVENT_DETECT_COMMAND:
                    ThumbnailList.OnEvent(EvtObj);
                    break;
                case EVENT_TYPE.EVENT_LOG_COMMAND:
                    if (ThumbnailListBt.ButtonToggled)
                    {
                        if(EvtObj.m_nSubCommand == SUB_EVENT_TYPE.SUB_EVENT_CLEARVIEW)
                            ThumbnailList.OnEvent(EvtObj);
                    }
                    break;
                case EVENT_TYPE.EVENT_COMMAND_INSTANTVIEWER:
                    if (ThumbnailListBt.ButtonToggled)
                    {
                        ThumbnailList.OnEvent(EvtObj);
                    }
                    break;
            }
        }
    }
}
