/*
 * Part of the live-view form that routes PTZ responses, answers viewer show and hide requests,
 * reacts to login and recording events, and turns key presses into camera shortcuts or PTZ
 * actions. Screens sit in the shared m_lstScreen list, and most handlers copy it to an array under
 * a lock before calling into screens. Tile selection from a screen drives the menu buttons, the
 * monitor windows, the PTZ panel in the tree control, and which screen is flagged as selected. PTZ
 * authority results pass through ActivatePTZpanel, which can show a message box on the UI thread.
 * Layout lookups go through the data center.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CommonMessageForms;

using CommonLib;
using CommonLib.Channels;
using CommonLib.Channels.Entities;
using CommonCustomControlLib;
using CommonMenuControlLib;
using XScreenCtrl;
using Microsoft.Win32;



namespace DllLiveViewMan
{
    public partial class LiveViewMan : DockingCustomForm
    {
        /// <summary>
        /// Routes a PTZ control response by screen ID. A positive ID goes to the matching XScreen,
        /// and an unknown ID gives RESPONSE_NG. Zero or less goes to the tree control, resets
        /// RequiredZoom to -1 and returns 0.
        /// </summary>
        public int Res_PtzControl(RequestObj ResObj)
        {
            if (ResObj.m_nScreenID > 0)
            {
                XScreen xScreen = GetXScreen(ResObj.m_nScreenID);
                if (xScreen == null)
                {
                    return (int)RES_CODE.RESPONSE_NG;
                }

                return xScreen.OnResponse(ResObj);
            }
            else
            {
                m_TreeCtrl.OnResponse(ResObj);

                RequiredZoom = -1;

                return 0;
            }
        }
        /// <summary>
        /// Hands out the first screen ID marked free in m_dicXScreenID and marks it used under the
        /// same lock, so two callers cannot get the same free ID. If no entry is free, the result
        /// stays 2 and entry 2 is set to true, which adds the key if it was missing.
        /// </summary>
        public uint GetAvailableXScreenID()
        {
            uint nResult = 2;

            lock (m_dicXScreenID)
            {
                foreach (KeyValuePair<uint, bool> item in m_dicXScreenID)
                {
                    if (item.Value == false)
                    {
                        nResult = item.Key;
                        break;
                    }
                }

                m_dicXScreenID[nResult] = true;
            }

            return nResult;
        }
        /// <summary>
        /// Writes the list view layout to the LIVE_VIEWER section of the UI ini file. Each column
        /// width is stored under that column's header tag, so the widths can be matched by tag
        /// instead of by position. The row height and font size follow, then the thumbnail toggle
        /// as "1" or "0", then the check state of the real-time event tree.
        /// </summary>
        private void SaveUIStatus()
        {
	        int count = m_DataListView.GetColumnCount();
	        for(int i = 0; i < count; ++i)
	        {
		        UI_INI_CONFIG.SetIniValue("LIVE_VIEWER", m_DataListView.GetColumnHeaderTag(i), m_DataListView.GetColumnWidth(i).ToString());
            }	
            UI_INI_CONFIG.SetIniValue("LIVE_VIEWER", "LIVE_LIST_HEIGHT", m_DataListView.ItemHeight.ToString());
	        UI_INI_CONFIG.SetIniValue("LIVE_VIEWER", "LIVE_LIST_FONT_SIZE", m_DataListView.FontSize.ToString());
            UI_INI_CONFIG.SetIniValue("LIVE_VIEWER", "THUMBNAIL_BUTTONTOGGLED", ThumbnailListBt.ButtonToggled ? "1" : "0");
            CommonCustomControlLib.Class.EventType.SaveNodeCheckStatus(ref RealTimeEvtScrollTree, "LIVE_VIEWER");
        }
        /// <summary>
        /// Handles a show or hide request for the viewer. A ONCE_WAIT response and a request to
        /// show both return OK and change nothing.
        /// </summary>
        public int Res_ShowViewer(RequestObj ResObj)
        {
            if (ResObj.m_nResCode == RES_CODE.ONCE_WAIT)
            {
                return (int)RES_CODE.RESPONSE_OK;
            }
            // 활성화 이벤트일 경우
            if (((CommonLib.Control.ShowViewer)ResObj.m_lstData[0]).m_bShow == true)
            {
                return (int)RES_CODE.RESPONSE_OK;
            }
            // On hide, UI state is saved and the message thread is stopped for every manager type,
            // but only an LVM request closes and releases this form.
            SaveUIStatus();
            StopMsgThread();
            if (((CommonLib.Control.ShowViewer)ResObj.m_lstData[0]).m_nManType == MAN_TYPE.LVM)
            {
                IsClosed = true;
                if (m_nStatus != SERVICE_STATUS.SERVICE_STOP)
                {
                    // Runs before Release so the screens still exist when their layouts are
                    // collected; a stopped service skips the save.
                    Req_SetLastEnvironment();
                }

                Release();
            }

            return (int)RES_CODE.RESPONSE_OK;
        }

        /// <summary>
        /// Sends a single SAVE_CONFIG/ENVIRONMENT request that holds one layout per open screen,
        /// and marks every screen as closing along with its parent form. An empty screen list
        /// returns before StopSequence, so no sequence is stopped and nothing is sent.
        /// </summary>
        public void Req_SetLastEnvironment()
        {
            XScreen[] xArr;
            lock (m_lstScreen)
            {
                if (m_lstScreen.Count == 0)
                {
                    return;
                }
                // Copies the list under the lock so the later screen calls run without holding it.
                xArr = m_lstScreen.ToArray();
            }
            StopSequence();

            RequestObj reqAlloc = new RequestObj(REQ_TYPE.SAVE_CONFIG, SUB_REQ_TYPE.ENVIRONMENT);
            reqAlloc.m_nSeqID = GetNextSeqID();

            foreach (XScreen xScreen in xArr)
            {
                // A screen loaded from a layout group is stored as a closed-mode placeholder that
                // carries only its screen ID and the parent UUID of its layout, not its own tiles.
                if (xScreen.m_bLayoutGroupLoaded == true)
                {
                    Layout newLayout = new Layout();
                    newLayout.m_nScreenMode = SCREEN_MODE.CLOSED_MODE;
                    newLayout.m_nScreenID = xScreen.nScreenID;
                    // layoutGroup에서 불렀을 경우 그룹을 저장하면 안됨.
                    newLayout.Uuid = m_DataCenter.GetParentUuid(xScreen.m_nLayoutUID);

                    reqAlloc.m_lstData.Add(newLayout);
                    xScreen.bParentFormClosing = true;
                    // Only screen 1 has its tile media closed here; other screens only get the
                    // closing flag.
                    if (xScreen.nScreenID == 1)
                    {
                        xScreen.MediaClose_AllTiles(false);
                    }
                    continue;
                }

                reqAlloc.m_lstData.Add(xScreen.GetLayout());
                xScreen.bParentFormClosing = true;
                if (xScreen.nScreenID == 1)
                {
                    xScreen.MediaClose_AllTiles(false);
                }
            }

            RequestEx(ref reqAlloc, MAN_TYPE.LVM);
        }

        /// <summary>
        /// A disconnect event is handled exactly like a connect event.
        /// </summary>
        public int Evt_DeviceDisConnect(EventObj EvtObj)
        {
            return Evt_DeviceConnect(EvtObj);
        }

        /// <summary>
        /// Handles login by updating the menu login display, the tile limit, permissions and the
        /// current user group, then forwarding the event and asking for the environment
        /// configuration.
        /// </summary>
        public int Evt_LogIn(EventObj EvtObj)
        {
            m_bCheckLoginState = true;

            foreach (BaseObj obj in EvtObj.m_lstData)
            {
                // The exact-type comparisons skip any object whose runtime type is a subclass of
                // User, SystemInfo or UserGroup.
                if (obj.GetType() == typeof(User))
                {
                    User user = obj as User;
                    if (user != null)
                    {
                        ViewMenu.SetLogInoforImg(true, user.Name, user.m_strPassword);    
                    }
                }
                else if (obj.GetType() == typeof(SystemInfo))
                {
                    // Takes the tile limit from the first monitor entry only.
                    m_nMaxTileCount = ((SystemInfo)obj).m_Monitor[0].m_nMaxTile;
                }
            }
            CheckPermission(EvtObj);

            // If several UserGroup objects are present, the last one wins; if none is present,
            // CurrentUserGroup and m_SiteID stay as they were, because the empty placeholder is
            // never assigned.
            UserGroup USERGroup = new UserGroup(Guid.Empty, Guid.Empty);
            for (int i = 0; i < EvtObj.m_lstData.Count; i++)
            {
                if (EvtObj.m_lstData[i].GetType() == typeof(UserGroup))
                {
                    USERGroup = EvtObj.m_lstData[i] as UserGroup;
                    if (USERGroup != null)
                    {
                        CurrentUserGroup = USERGroup;
                        m_SiteID = CurrentUserGroup.ParentUuid;
                    }
                }
            }
            // NotifyMessage를 위해 메뉴컨트롤도 이벤트를 전달받는다.
            NotifyToTree(EvtObj);
            ViewMenu.OnEvent(EvtObj);
            m_EPosCtrl.OnEvent(EvtObj);
            // 그룹 정보는 GetEnvironment에서 받아옴.
            RequestObj reqEnv = new RequestObj(REQ_TYPE.GET_CONFIG, SUB_REQ_TYPE.ENVIRONMENT);
            // The GET_CONFIG request is sent only after the tree, menu and E-Pos control have seen
            // the login event.
            RequestEx(ref reqEnv, MAN_TYPE.LVM);
            
            return (int)RES_CODE.RESPONSE_OK;
        }
        /// <summary>
        /// Passes a recording event to every screen, working on a copy of the list so OnEvent runs
        /// outside the lock.
        /// </summary>
        public int Evt_MediaRecord(EventObj EvtObj)
        {
            XScreen[] destArr;
            lock (m_lstScreen)
            {
                destArr = m_lstScreen.ToArray();
            }
            foreach (XScreen screen in destArr)
            {
                screen.OnEvent(EvtObj);
            }
            return (int)RES_CODE.RESPONSE_OK;
        }
        /// <summary>
        /// Applies the result of a PTZ authority request for camera CamUID. bIsGet selects
        /// acquiring (true) or releasing (false), and bNoErr tells whether the request succeeded.
        /// Screens are scanned in order, and the first screen with a tile showing the camera
        /// decides the result and ends the loop. Each earlier screen without that tile deactivates
        /// the panel as the scan passes it.
        /// </summary>
        private void ActivatePTZpanel(bool bIsGet,bool bNoErr, Guid CamUID)
        {
            if (bIsGet == true)
            {
                for (int index = 0; index < m_lstScreen.Count; index++)
                {
                    CommonLib.Control.TileStatus tstat = m_lstScreen[index].GetTileStatusFromCamUID(CamUID);
                    CommonLib.Control.TileStatus selTstat = m_lstScreen[index].GetSelectedTileStatus();
                    if (tstat != null)
                    {
                        // On success the tile gains authority and the panel is bound to that
                        // screen and tile.
                        if (bNoErr == true)//에러 코드가 없을시 PTZ클릭 및 권한 설정.
                        {
                            tstat.m_bPTZautho = true;
                            m_TreeCtrl.Ptzctrlpanel.ActivatePTZcontrol(m_lstScreen[index], tstat);                            
                            break;
                        }
                        else //권한 없음 처리 프로세스
                        {

                            // A refusal changes the panel only when the selected tile shows this
                            // camera or has no camera. In that case the panel is first bound to a
                            // status with no PTZ capability, so no panning bar appears, and then
                            // deactivated, and message 0 is shown. If a different camera is
                            // selected, only the tile's flag is cleared and no message appears.
                            if ((selTstat != null) && ((tstat.m_CamUuid == selTstat.m_CamUuid) || selTstat.m_CamUuid == Guid.Empty))//권한이 없는 경우 
                            {
                                tstat.m_bPTZautho = false;
                                 //패닝바도 표시 하지 않도록 함.
                                CommonLib.Control.TileStatus noptzstatus = new CommonLib.Control.TileStatus();
                                noptzstatus.m_nPtzCapV2 = PTZ_CAP_TYPE.NONE;
                                m_TreeCtrl.Ptzctrlpanel.ActivatePTZcontrol(m_lstScreen[index], noptzstatus);  
                                m_TreeCtrl.Ptzctrlpanel.DeactivatePTZcontrol();
                                PTZ_AuthorityForm(0);
                            }
                            else if ((selTstat != null) && (tstat.m_CamUuid != selTstat.m_CamUuid))
                                tstat.m_bPTZautho = false;
                            break;
                        }
                    }
                    else
                        m_TreeCtrl.Ptzctrlpanel.DeactivatePTZcontrol();
                }
            }
            else
            {
                for (int index = 0; index < m_lstScreen.Count; index++)
                {
                    CommonLib.Control.TileStatus tstat = m_lstScreen[index].GetTileStatusFromCamUID(CamUID);
                    CommonLib.Control.TileStatus selTstat = m_lstScreen[index].GetSelectedTileStatus();
                    if (tstat != null)
                    {
                        // After a successful release the panel is deactivated when the selected
                        // tile shows this camera or has no PTZ capability. In every other case
                        // only the break applies and the tile flag stays.
                        if (bNoErr == true)//PTZ를 해제후 권한을 변경 시켜 줌.
                        {
                            if(selTstat != null && tstat.m_CamUuid == selTstat.m_CamUuid)
                            {
                                tstat.m_bPTZautho = false;
                                m_TreeCtrl.Ptzctrlpanel.DeactivatePTZcontrol();
                            }
                            else if(selTstat != null && (selTstat.m_nPtzCapV2 == PTZ_CAP_TYPE.NONE))
                            {
                                tstat.m_bPTZautho = false;
                                m_TreeCtrl.Ptzctrlpanel.DeactivatePTZcontrol();
                            }
                            break;
                        }
                        else //PTZ 권한 에러상태.
                        {
                            // A failed release shows message 1 only when the selected tile shows
                            // this camera.
                            if (selTstat != null && tstat.m_CamUuid == selTstat.m_CamUuid)
                            {
                                tstat.m_bPTZautho = false;
                                m_TreeCtrl.Ptzctrlpanel.DeactivatePTZcontrol();
                                PTZ_AuthorityForm(1);
                            }
                            break;
                        }
                    }
                    else
                        m_TreeCtrl.Ptzctrlpanel.DeactivatePTZcontrol();
                }
            }
        }
        /// <summary>
        /// Shows a non-modal, topmost notice on this form's screen. Message 0 uses the PTZ
        /// authority text and message 1 the authority-released text; any other number shows
        /// nothing. A call from a worker thread is re-posted through Invoke, which waits until the
        /// UI thread has run it.
        /// </summary>
        private void PTZ_AuthorityForm(int MessageNum)
        {
            if (InvokeRequired == true)
            {
                DelePTZAuthorityForm dele = new DelePTZAuthorityForm(PTZ_AuthorityForm);
                Invoke(dele, new object[] { MessageNum });
            }
            else
            {
                OneBtnForm PTZAuthorityMsgForm = null;
                switch (MessageNum)
                {
                    case 0:
                        PTZAuthorityMsgForm = new OneBtnForm(Language.GetInstance().GetText("IDS_CMS_WARNING"), MSG_IMAGE_TYPE.INFORMATION, Screen.FromControl(this));
                        PTZAuthorityMsgForm.TopMost = true;
                        PTZAuthorityMsgForm.MessageText = Language.GetInstance().GetText("IDS_CMS_MSG_PTZ_AUTHORITY");
                        PTZAuthorityMsgForm.Show();
                        break;
                    case 1://Athority_delete
                        PTZAuthorityMsgForm = new OneBtnForm(Language.GetInstance().GetText("IDS_CMS_WARNING"), MSG_IMAGE_TYPE.INFORMATION, Screen.FromControl(this));
                        PTZAuthorityMsgForm.TopMost = true;
                        PTZAuthorityMsgForm.MessageText = Language.GetInstance().GetText("IDS_CMS_MSG_PTZ_AUTHORITY_REL");
                        PTZAuthorityMsgForm.Show();
                        break;
                    default:
                        break;
                }
            }
        }
        private UInt32 Get_CameraLevelFromUID(UInt32 UID)
        {
            return 0;
        }

        /// <summary>
        /// Updates the form after a screen reports a tile selection or a recording-stop notice.
        /// </summary>
        private void OnSelectedTile(Object sender, TileEventArgs args)
        {
            // A recording-stop notice is handled on its own and returns early, so the rest of the
            // selection handling is skipped. The notice flag is cleared before returning, so it is
            // acted on once.
            if (args.Status.m_bRecordStopNotify == true)
            {
                if (args.Status.m_bRecord == false)
                {
                    if (LiveMenu.RecBt.ButtonToggled == true)
                    {
                        LiveMenu.RecBt.ButtonToggled = false;
                    }
                }
                SystemInfo SysInfo = m_DataCenter.SysInfo;
                if (SysInfo != null)
                {
                    // The AVI warning fires at 3,000,000 pixels or more, or at exactly 1600x1200.
                    // For example, 2048x1536 is 3,145,728 pixels and warns, and 1920x1080 is
                    // 2,073,600 and does not. 1600x1200 is only 1,920,000 pixels and is caught by
                    // the second test.
                    if ((args.Status.m_nImgHeight * args.Status.m_nImgWidth) >= 3000000
                            || ((args.Status.m_nImgWidth == 1600) && (args.Status.m_nImgHeight == 1200))) // 4X의 카메라는 형식이 다름
                    {
                        if (SysInfo.m_nRecFileType == RECORD_FILE_TYPE.AVI)
                        {
                            // One warning form is reused. If its handle exists it is brought
                            // forward again; otherwise it is disposed and rebuilt with the same
                            // text and settings.
                            if (WarningMsg == null)
                            {
                                WarningMsg = new OneBtnForm(Language.GetInstance().GetText("IDS_CMS_WARNING"), MSG_IMAGE_TYPE.INFORMATION, null);
                                WarningMsg.MessageText = Language.GetInstance().GetText("IDS_CMS_OVER_THREE_MEGA_PIXEL_FOR_AVI_BACKUP");
                                WarningMsg.ParentScreeen = Screen.FromControl(this);
                                WarningMsg.TopMost = true;
                                WarningMsg.Show();
                            }
                            else if (WarningMsg.IsHandleCreated == true)
                            {
                                WarningMsg.Activate();
                                WarningMsg.Show();
                            }
                            else
                            {
                                WarningMsg.Dispose();
                                WarningMsg = null;
                                WarningMsg = new OneBtnForm(Language.GetInstance().GetText("IDS_CMS_WARNING"), MSG_IMAGE_TYPE.INFORMATION, null);
                                WarningMsg.MessageText = Language.GetInstance().GetText("IDS_CMS_OVER_THREE_MEGA_PIXEL_FOR_AVI_BACKUP");
                                WarningMsg.ParentScreeen = Screen.FromControl(this);
                                WarningMsg.TopMost = true;
                                WarningMsg.Show();
                            }
                        }
                        
                    }
                }
                args.Status.m_bRecordStopNotify = false;
                return;
            }
            // This block runs only when the PTZ_AUTHOLIZE setting is off. A fisheye normal or
            // virtual channel then activates PTZ even without m_bIshavePtzAuth. Each test is a
            // bit-flag check, so a subtype carrying extra bits still matches.
            if (!INI_VALUE.PTZ_AUTHOLIZE)
            {
                args.Status.m_bPTZautho = true;
                if ((args.Status.m_nChannelSubType & CHANNEL_SUB_TYPE.FISHEYE_NORMAL_CHANNEL)
                    == CHANNEL_SUB_TYPE.FISHEYE_NORMAL_CHANNEL)
                {
                    // 어안 카메라의 영상이면 PTZ 활성화
                    m_TreeCtrl.Ptzctrlpanel.ActivatePTZcontrol((XScreen)sender, args.Status);
                        
                }
                else if ((args.Status.m_nChannelSubType & CHANNEL_SUB_TYPE.FISHEYE_VIRTUAL_CHANNEL)
                    == CHANNEL_SUB_TYPE.FISHEYE_VIRTUAL_CHANNEL)
                {
                    // 어안 카메라의 영상이면 PTZ 활성화
                    m_TreeCtrl.Ptzctrlpanel.ActivatePTZcontrol((XScreen)sender, args.Status);
                }
                else if (m_bIshavePtzAuth)
                {
                    m_TreeCtrl.Ptzctrlpanel.ActivatePTZcontrol((XScreen)sender, args.Status);
                }
                else //권한 없는 경우
                {
                    args.Status.m_bPTZautho = false;
                    m_TreeCtrl.Ptzctrlpanel.DeactivatePTZcontrol();
                }
            }

            // The zoom ratio is printed with one decimal, so 1.5 shows as "1.5" and 2 as "2.0".
            string strZoomRatio = String.Format("{0}  {1:0.0}", CommonLanguage.GetText("IDS_CMS_SCRREN_NOWPECENT"), args.Status.m_fDzRatio);
            LiveMenu.ExpansionBt.ToolTipText = String.Format("[{0}]  {1}", CommonLanguage.GetText("IDS_CMS_SCREEN_ZOOMIN"), strZoomRatio);
            LiveMenu.ReductionBt.ToolTipText = String.Format("[{0}]  {1}", CommonLanguage.GetText("IDS_CMS_SCREEN_ZOOMOUT"), strZoomRatio);

            m_nSelectedTileID = args.Status.m_nTileID;
            m_nSelectedScreenID = args.nScreenID;
            // Main-menu buttons are enabled only for screen 1 with a connected tile whose media is
            // open. A connected tile with closed media passes empty event args instead of this
            // selection.
            if (args.Status.m_bConnect == false || args.nScreenID != 1)
            {
                LiveMenu.ActivateButtonControlState(false,args);                
            }
            else if (args.Status.m_bConnect == true)
            {
                if (args.Status.m_bMediaOpen == false)
                {
                    LiveMenu.ActivateButtonControlState(false, new TileEventArgs());                   
                }
                else if (args.Status.m_bMediaOpen == true)
                {   
                    LiveMenu.ActivateButtonControlState(true, args);                    
                }
            }

            // The monitor window showing the selected screen gets the same zoom tooltips and button
            // state; the other monitor windows are disabled.
            if (m_frmMonitor != null)
            {
                    // Monitor windows skip the screen-1 test: the one showing the selected screen
                    // mirrors its connect and media state, and every other live window is
                    // disabled. Disposed windows are skipped.
                    for (int i = 0; i < m_frmMonitor.Length; i++)
                {
                        if (m_frmMonitor[i].IsDisposed == false)
                    {
                        if (m_frmMonitor[i].nScreenID == m_nSelectedScreenID)
                        {
                            m_frmMonitor[i].MonitorMenu.ExpansionBt.ToolTipText = String.Format("[{0}]  {1}", CommonLanguage.GetText("IDS_CMS_SCREEN_ZOOMIN"), strZoomRatio);
                            m_frmMonitor[i].MonitorMenu.ReductionBt.ToolTipText = String.Format("[{0}]  {1}", CommonLanguage.GetText("IDS_CMS_SCREEN_ZOOMOUT"), strZoomRatio);

                            if (args.Status.m_bConnect == false)
                            {
                                m_frmMonitor[i].MonitorMenu.ActivateButtonControlState(false, args);
                            }
                            else if (args.Status.m_bConnect == true)
                            {
                                if (args.Status.m_bMediaOpen == false)
                                {
                                    m_frmMonitor[i].MonitorMenu.ActivateButtonControlState(false, new TileEventArgs());
                                }
                                else if (args.Status.m_bMediaOpen == true)
                                {
                                    m_frmMonitor[i].MonitorMenu.ActivateButtonControlState(true, args);
                                }
                            }                            
                        }
                        else
                            m_frmMonitor[i].MonitorMenu.ActivateButtonControlState(false, args);
                    }
                }
            }

            // Exactly the screens whose ID matches the event are flagged as selected, and all
            // others are cleared.
            lock (m_lstScreen)
            {
                foreach (XScreen item in m_lstScreen)
                {
                    item.bSelectedScreen = (item.nScreenID == args.nScreenID) ? true : false;
                }
            }

            // The tree control is told about the first selected screen only.
            foreach (XScreen xScreen in m_lstScreen)
            {
                if (xScreen.bSelectedScreen == true)
                {
                    m_TreeCtrl.SelectedMonitorChanged(xScreen);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the UUID of the first camera whose shortcut string equals strShortCut, or
        /// Guid.Empty if none matches. The match is exact text, so "012" and "12" are different
        /// shortcuts. Every channel in the camera list is cast to Camera.
        /// </summary>
        public Guid GetShortCutCameraUID(string strShortCut)
        {
            Guid result = Guid.Empty;

            List<BaseUnit> camList = m_DataCenter.GetChannelList(CHANNEL_TYPE.CAMERA);
            BaseUnit findCam = camList.Find(delegate(BaseUnit ch)
            {
                return ((Camera)ch).m_strShortCut.Equals(strShortCut);
            });

            if (findCam != null)
            {
                result = findCam.Uuid;
            }


            return result;
        }


        /// <summary>
        /// Sets the auto-track key flag on every screen to the pressed state, using a copy of the
        /// list.
        /// </summary>
        private void LiveViewMan_SystemKeyEvent(bool IsDown)
        {
            XScreen[] destArr;
            lock (m_lstScreen)
            {
                destArr = m_lstScreen.ToArray();
            }

            foreach (XScreen screen in destArr)
            {
                if (IsDown)
                {
                    screen.bAutoTrackKeyPressed = true;
                }
                else
                {
                    screen.bAutoTrackKeyPressed = false;
                }
            }
        }

        /// <summary>
        /// Handles a key combination. With bMedia, the keys are read as a camera shortcut number.
        /// Otherwise bStop sends a stop action, or the keys are turned into one PTZ direction or
        /// zoom action.
        /// </summary>
        private void LiveViewMan_KeyDown(List<Keys> lstKeys, bool bMedia, bool bStop)
        {
            if (bMedia == true)
            {
                XScreen[] destArr = null;

                lock (m_lstScreen)
                {
                    destArr = m_lstScreen.ToArray();
                }

                bool bSelectedScreenSplit = false;
                foreach (XScreen screen in destArr)
                {
                    if (screen.bSelectedScreen == true &&
                        screen.nScreenMode == SCREEN_MODE.SPLIT_MODE)
                    {
                        bSelectedScreenSplit = true;
                        break;
                    }
                }

                // Shortcuts are ignored while the selected screen is in split mode.
                if (bSelectedScreenSplit == false)
                {
                    StringBuilder sb = new StringBuilder();

                    bool bSuccess = true;
                    // Digits from the top row and the number pad both count, so D1 then NumPad2
                    // builds "12". Any other key drops the whole shortcut, and an empty key list
                    // gives an empty string, which is also ignored.
                    foreach (int keyValue in lstKeys)
                    {
                    if (keyValue >= (int)Keys.D0 && keyValue <= (int)Keys.D9)//ABOVE NUMBER PAD
                        {
                            sb.Append(keyValue - (int)Keys.D0);
                        }
                    else if (keyValue >= (int)Keys.NumPad0 && keyValue <= (int)Keys.NumPad9)//NUMBER PAD.
                    {
                        sb.Append(keyValue - (int)Keys.NumPad0);
                    }
                    else
                    {
                        bSuccess = false;
                        break;
                    }
                    }

                    if (bSuccess == true)
                    {
                        string strShortCut = sb.ToString();
                        if (strShortCut != "")
                        {
                            Guid camUID = GetShortCutCameraUID(strShortCut);
                            if (camUID != Guid.Empty)
                            {
                                // The camera opens only if GetAssignedDevice accepts it.
                                if (GetAssignedDevice(camUID) != false)
                                {
                                MediaOpenByShortCut(camUID);
                                }

                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                if (bStop == true)
                {
                    // The stop path sends KEY_UP and clears the PTZ key-down flag on every screen.
                    // It runs even when the service is paused.
                    m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.KEY_UP);
                    for (int index = 0; index < m_lstScreen.Count; index++)
                    {
                        m_lstScreen[index].m_bPtzKeyDown = false;
                    }
                }
                else
                {
                    // While paused, no flags are set and no action is sent.
                    if (m_nStatus == SERVICE_STATUS.SERVICE_PAUSE)
                    {
                        return;
                    }
                    for (int index = 0; index < m_lstScreen.Count; index++)
                    {
                        m_lstScreen[index].m_bPtzKeyDown = true;
                    }
                    bool bUp = false;
                    bool bDown = false;
                    bool bLeft = false;
                    bool bRight = false;

                    bool bAdd = false;
                    bool bMinus = false;

                    for (int i = 0; i < lstKeys.Count; i++)
                    {
                        if (lstKeys[i] == Keys.Up)
                        {
                            bUp = true;
                        }
                        if (lstKeys[i] == Keys.Down)
                        {
                            bDown = true;
                        }
                        if (lstKeys[i] == Keys.Left)
                        {
                            bLeft = true;
                        }
                        if (lstKeys[i] == Keys.Right)
                        {
                            bRight = true;
                        }
                        if (lstKeys[i] == Keys.Add)
                        {
                            bAdd = true;
                        }
                        if (lstKeys[i] == Keys.Subtract)
                        {
                            bMinus = true;
                        }
                    }

                    // Diagonals are checked before single directions, and the first match wins.
                    // Up+Left+Right gives KEY_LEFT_UP. Up+Down without a side gives KEY_UP_ON. Any
                    // arrow outranks zoom, so Add with Left gives KEY_LEFT_ON.
                    if (bUp && bLeft)
                    {
                        m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.KEY_LEFT_UP);
                        return;
                    }
                    else if (bUp && bRight)
                    {
                        m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.KEY_RIGHT_UP);
                        return;
                    }
                    else if (bDown && bLeft)
                    {
                        m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.KEY_LEFT_DOWN);
                        return;
                    }
                    else if (bDown && bRight)
                    {
                        m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.KEY_RIGHT_DOWN);
                        return;
                    }

                    if (bUp)
                    {
                        m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.KEY_UP_ON);
                    }
                    else if (bDown)
                    {
                        m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.KEY_DOWN_ON);
                    }
                    else if (bLeft)
                    {
                        m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.KEY_LEFT_ON);
                    }
                    else if (bRight)
                    {
                        m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.KEY_RIGHT_ON);
                    }
                    else if (bAdd)
                    {
                        m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.KEY_ZOOM_IN);
                    }
                    else if (bMinus)
                    {
                        m_TreeCtrl.Req_PTZControl_KeyDown(PTZ_ACTION.KEY_ZOOM_OUT);
                    }
                }
            }
        }

        /// <summary>
        /// Form key handler. All keys are ignored while the service is paused. Escape leaves full
        /// screen only when the form is in full screen, and Delete is passed to m_xScreen.
        /// </summary>
        private void LiveViewMan_KeyDown(object sender, KeyEventArgs e)
        {
            if (m_nStatus == SERVICE_STATUS.SERVICE_PAUSE)
            {
                return;
            }
            if ((e.KeyCode == Keys.Escape) && (bFullScreen == true))
            {
                UndoFullScreen();

            }

            if (e.KeyCode == Keys.Delete)
            {
                m_xScreen.XScreen_DeleteKeyDown();
            }
        }
 
        /// <summary>
        /// Finds the layout whose UUID equals the order's linked UUID and hands both to the tree.
        /// Non-layout configs are skipped, and if nothing matches, nothing happens.
        /// </summary>
        private void Goto_LinkedMap(CommonLib.Control.MapOrder order)
        {
            List<BaseConfig> config = m_DataCenter.GetConfigList(CONFIGURATION_TYPE.LAYOUT);
            for (int i = 0; i < config.Count; i++)
            {
                Layout layout = config[i] as Layout;
                if (layout != null)
                {
                    if (layout.Uuid == order.m_LinkedUuid)
                    {
                        m_TreeCtrl.Goto_LinkedMap(order, layout);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Collects the layouts related to LayoutUID whose map lists EventUID. It climbs to the top
        /// layout above LayoutUID, then searches that layout and everything below it. The layout
        /// table comes from the first environment config, and with no environment config the list
        /// is empty.
        /// </summary>
        private List<Layout> Req_LinkedEventMap(Guid EventUID, Guid LayoutUID)
        {
            List<Layout> EvtLayoutLst = new List<Layout>();
            List<BaseConfig> ParentGroups = m_DataCenter.GetConfigList(CONFIGURATION_TYPE.ENVIRONMENT);
            if (ParentGroups == null || ParentGroups.Count == 0)
            {
                return EvtLayoutLst;
            }
            LayoutTable lstLayoutAssign = m_DataCenter.GetLayoutList(ParentGroups[0].Uuid);
            Guid TopParentUID = FindTopParentUID(lstLayoutAssign, LayoutUID);
            FindEventMapLayout(lstLayoutAssign, TopParentUID, EventUID, ref EvtLayoutLst);
            return EvtLayoutLst;
        }

        /// <summary>
        /// Climbs parent links while the parent config is a Layout and returns the highest Layout
        /// reached. For example, if C's parent is layout B and B's parent G is not a Layout, the
        /// result for C is B. A UID missing from the table is returned unchanged.
        /// </summary>
        private Guid FindTopParentUID(LayoutTable lstLayoutAssign, Guid LayoutUID)
        {
            for (int index = 0; index < lstLayoutAssign.List.Count; index++)
            {
                if (lstLayoutAssign.List[index].m_Uuid == LayoutUID)
                {
                    BaseConfig ParentLayout = m_DataCenter.GetConfig(lstLayoutAssign.List[index].m_parentUuid);   // LayoutGroup의 Uuid도 BaseConfig에서 가지고 있는 Uuid이다.
                    // FindLayout과 함께 쓰이기 때문에 Layout이나 LayoutGroup만 Find되도록 조건 추가
                    if (ParentLayout != null && (ParentLayout.GetType() == typeof(Layout)))
                    {
                        return FindTopParentUID(lstLayoutAssign, ParentLayout.Uuid);
                    }
                    return LayoutUID;
                }
            }
            return LayoutUID;
        }

        /// <summary>
        /// Depth-first search that checks the node before its children. A node is added when it is
        /// a Layout in split or sequence mode whose first map has an entry matching EvtUID; only
        /// m_lstMap[0] is examined, and a layout is added at most once per visit. Children are
        /// found by their parent UUID in the table, and the search goes only into children whose
        /// config is a Layout.
        /// </summary>
        private void FindEventMapLayout(LayoutTable lstLayoutAssign, Guid LayoutUID, Guid EvtUID, ref List<Layout> lstEvtLayouts)
        {
            BaseConfig TopParentLayout = m_DataCenter.GetConfig(LayoutUID); // LayoutGroup의 Uuid도 BaseConfig에서 가지고 있는 Uuid이다.
            // FindLayout과 함께 쓰이기 때문에 Layout이나 LayoutGroup만 Find되도록 조건 추가
            if (TopParentLayout != null && (TopParentLayout.GetType() == typeof(Layout)))
            {
                if (((Layout)TopParentLayout).m_nScreenMode == SCREEN_MODE.SPLIT_MODE ||
                    ((Layout)TopParentLayout).m_nScreenMode == SCREEN_MODE.SEQUENCE_MODE)
                {
                    if (((Layout)TopParentLayout).m_lstMap.Count > 0)
                    {
                        // LayoutMapLst의 Entry에서 일치하는 것을 찾음.
                        for (int index = 0; index < ((Layout)TopParentLayout).m_lstMap[0].m_lstEntry.Count; index++)
                        {
                            if (((Layout)TopParentLayout).m_lstMap[0].m_lstEntry[index].m_nEntryGUID == EvtUID)
                            {
                                lstEvtLayouts.Add((Layout)TopParentLayout);
                                break;
                            }
                        }
                    }
                }
            }
            for (int index = 0; index < lstLayoutAssign.List.Count; index++)
            {
                if (lstLayoutAssign.List[index].m_parentUuid == LayoutUID)
                {
                    BaseConfig ChildLayout = m_DataCenter.GetConfig(lstLayoutAssign.List[index].m_Uuid);   // LayoutGroup의 Uuid도 BaseConfig에서 가지고 있는 Uuid이다.
                    // FindLayout과 함께 쓰이기 때문에 Layout이나 LayoutGroup만 Find되도록 조건 추가
                    if (ChildLayout != null && (ChildLayout.GetType() == typeof(Layout)))
                    {
                        FindEventMapLayout(lstLayoutAssign, ChildLayout.Uuid, EvtUID, ref lstEvtLayouts);
                    }
                }
            }
        }

        /// <summary>
        /// Passes the UUID to the data center and returns the permission it finds for the parent.
        /// </summary>
        private USER_CAP GetUserCap(Guid nUID)
        {
            return m_DataCenter.FindParentUserPermission(nUID);
        }

        /// <summary>
        /// Re-lays out the bottom area after the horizontal splitter moves, skipped while
        /// minimized. The divider picture is centered at half the form width, the bottom panel and
        /// background follow the new splitter distance, and both split containers take the tree's
        /// second panel size minus the divider height.
        /// </summary>
        private void m_HorTopFrame_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (this.WindowState != FormWindowState.Minimized)
            {
                pic_HorFramedevider.Location = new System.Drawing.Point(this.Width / 2, pic_HorFramedevider.Location.Y);
                BottomFrameBgPanel.SetBounds(FormBody.Location.X, m_HorTopFrame.SplitterDistance + 52, FormBody.Width, BottomFrameBgPanel.Height);
                base.DrawBottomBackground(m_HorTopFrame.SplitterDistance + m_HorTopFrame.Location.Y - m_HorTopFrame.SplitterWidth + 3, true);
                m_miniVMMSplitContainer.Size = new Size(m_VerTreeFrame.Panel2.Width, m_VerTreeFrame.Panel2.Height - pic_HorFramedevider.Height);
                m_BroadCastSplitter.Size = new Size(m_VerTreeFrame.Panel2.Width, m_VerTreeFrame.Panel2.Height - pic_HorFramedevider.Height);
            }
        }
    }
}
