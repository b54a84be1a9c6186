/*
 * Routes server responses and events to the live-view form's child controls. OnResponse first
 * gives every RequestObj to m_BroadCastCtrl. It then switches on m_nCommand to reach the tree,
 * menus, m_EPosCtrl, the thumbnail list and each XScreen, and a second switch forwards some
 * commands to m_MiniVMM. Screens are read from a copy of m_lstScreen taken under its lock.
 * Res_GetObject applies SysInfo settings and may send a START_CONTROLLER request back through
 * Request. CheckPermission, ShowRecordErrorMessage and ResSVMImportMonitor re-run themselves
 * through Invoke before touching controls, and CheckPermission turns user-group permission bits
 * into PTZ, alarm-out, minimal-mode and sequence-popup state.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Threading;
using System.Xml.Serialization;
using System.Xml.XPath;
using CommonLib;

using CommonLib.Control;
using CommonLib.Channels;
using CommonLib.SVM;
using CommonCustomControlLib;
using CommonCustomControlLib.CustomControls.Event;
using CommonModuleLib;

using CommonMenuControlLib;
using CommonMessageForms;

using XScreenCtrl;
using LogLib;

using PanoramaLayout;
using VirtualMatrixControl;

namespace DllLiveViewMan
{
    // 라이브 뷰 메인 폼
    public partial class LiveViewMan : DockingCustomForm
    {
        /// <summary>
        /// Looks up LayoutUid in m_DataCenter and returns the config only when its runtime type is
        /// exactly Layout. An unknown uid, a null config or a subclass of Layout all give null.
        /// </summary>
        public Layout GetLastMapLayout(Guid LayoutUid)
        {
            BaseConfig baseConfig = m_DataCenter.GetConfig(LayoutUid);
            if (baseConfig != null)
            {
                if (baseConfig.GetType() == typeof(Layout))
                    return (Layout)baseConfig;
            }
            return null;
        }

        #region OnResponse 함수들...
        /// <summary>
        /// Acts only on the ALL_DATA sub-command; other GET_OBJECT responses do nothing here,
        /// though OnResponse still passes them to every screen and to m_MiniVMM.
        /// SetComponentLanguage runs before the menus, log manager and tree receive the response.
        /// </summary>
        private void Res_GetObject(RequestObj ResObj)
        {
            if (ResObj.m_nSubCommand == SUB_REQ_TYPE.ALL_DATA)
            {
                SetComponentLanguage();
                // LiveMenu gets the m_lstScreen list itself, not the locked copy that OnResponse
                // makes.
                LiveMenu.SetlstScreen(m_lstScreen);
                LiveMenu.OnResponse(ResObj);
                ViewMenu.OnResponse(ResObj);
                m_LogManager.OnResponse(ResObj);
                m_TreeCtrl.OnResponse(ResObj);

                // With a null SysInfo, none of the settings below are applied and the controller
                // block is skipped, so the former values stay in place.
                SystemInfo Sys = m_DataCenter.SysInfo;
                if (Sys != null)
                {
                    m_nCurLanguageType = Sys.m_nLanguage;
                    // The monitor count is the length of the m_Monitor array; three entries give
                    // 3.
                    m_nMonitorCount = Sys.m_Monitor.Length;

                    // Only m_xScreen receives these display, decoding and buffering options here;
                    // the screens in m_lstScreen get the raw response later in OnResponse.
                    m_xScreen.SetParam(Sys.m_nDisplayOSD
                                                                    , Sys.m_nDateFormat
                                                                    , Sys.m_nTimeFormat
                                                                    , Sys.m_bViewCamName2
                                                                    , Sys.m_bKeepAspectRatio
                                                                    , Sys.m_nEventSingleMode
                                                                    , Sys.m_nUseLowVideoUID
                                                                    , Sys.m_nFullDecChannel
                                                                    , Sys.m_nDeblockingChannel
                                                                    , Sys.m_nBufferingSec
                                                                    , Sys.m_bUseDigitSignature);

                    // The list view takes the same time and date format values that were just
                    // given to m_xScreen.
                    m_DataListView.TimeFormatType = Sys.m_nTimeFormat;
                    m_DataListView.DateFormatType = Sys.m_nDateFormat;

                    // The tooltip reads "[capture label] path label folder" from language strings.
                    // An empty m_strCapturePath shows C:\ in place of the folder.
                    if (!Sys.m_strCapturePath.Equals(""))
                        LiveMenu.ScreenSaveBt.ToolTipText = string.Format("[{0}] {1} {2}", CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTURE"), CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTUREPATH"), Sys.m_strCapturePath);
                    else
                        LiveMenu.ScreenSaveBt.ToolTipText = string.Format("[{0}] {1} C:\\", CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTURE"), CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTUREPATH"));

                    // Same pattern for the record button with m_strRecordPath. Evt_ServiceStart
                    // builds both tooltips the same way, so a text change belongs in both places.
                    if (!Sys.m_strRecordPath.Equals(""))
                        LiveMenu.RecBt.ToolTipText = string.Format("[{0}] {1} {2}", CommonLanguage.GetText("IDS_CMS_RECORING"), CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTUREPATH"), Sys.m_strRecordPath);
                    else
                        LiveMenu.RecBt.ToolTipText = string.Format("[{0}] {1} C:\\", CommonLanguage.GetText("IDS_CMS_RECORING"), CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTUREPATH"));
                }

                // 컨트롤러 모니터링 설정
                if (Sys != null && Sys.m_bControllerEnable == true)
                {
                    // A controller-enabled system gets one START_CONTROLLER request. It carries a
                    // single ControllerCtrl with the ENABLE command, m_bEnable true and the
                    // configured model. The request is passed by ref to Request.
                    RequestObj ControllerObj = new RequestObj();
                    ControllerObj.m_nCommand = REQ_TYPE.START_CONTROLLER;
                    ControllerCtrl CtrlObj = new ControllerCtrl();
                    CtrlObj.m_nCommand = CONTROLLER_COMMAND.ENABLE;
                    CtrlObj.m_bEnable = true;
                    CtrlObj.m_nModel = Sys.m_nControllerModel;
                    ControllerObj.m_lstData.Add(CtrlObj);
                    this.Request(ref ControllerObj);
                }
            }
        }

        /// <summary>
        /// Reads only the first item of m_lstData, cast to PtzAuthority. A null or empty list
        /// returns 0 without touching the PTZ panel. The method returns 0 in every case.
        /// </summary>
        private int Res_Ptz_Authority(RequestObj ResObj)
        {
            if (ResObj.m_lstData == null || ResObj.m_lstData.Count == 0)
                return 0;

            // For RDO_LIVEPTZ the panel is always activated with true as the first argument, and
            // the second argument tells whether authority was granted.
            if (ResObj.m_nSubCommand == SUB_REQ_TYPE.RDO_LIVEPTZ)
            {
                if(((PtzAuthority)ResObj.m_lstData[0]).m_resCode == RES_CODE.SUCESS)
                {
                    PtzAuthority PtzAutho = (PtzAuthority)ResObj.m_lstData[0];
                    ActivatePTZpanel(true, true, PtzAutho.Uuid);
                }
                else
                {
                    PtzAuthority PtzAutho = (PtzAuthority)ResObj.m_lstData[0];
                    ActivatePTZpanel(true, false, PtzAutho.Uuid);
                }
            }
            else
            {
                // Any other sub-command reaches ActivatePTZpanel only on success, with false as
                // the first argument. A failure here changes nothing.
                if (((PtzAuthority)ResObj.m_lstData[0]).m_resCode == RES_CODE.SUCESS)
                {
                    PtzAuthority PtzAutho = (PtzAuthority)ResObj.m_lstData[0];
                    ActivatePTZpanel(false, true, PtzAutho.Uuid);
                }
            }
            return 0;
        }

        /// <summary>
        /// Shows one shared, top-most disk-full warning. A call from another thread is sent to the
        /// UI thread with Invoke and returns once that call completes.
        /// </summary>
        public void ShowRecordErrorMessage()
        {
            if (this.InvokeRequired == true)
            {
                delegateShowMessage CB = new delegateShowMessage(ShowRecordErrorMessage);
                this.Invoke(CB);
                return;
            }

            // RecordingErrorMsgBox is kept between calls, so repeated errors reuse one box instead
            // of opening a new one each time.
            if (RecordingErrorMsgBox == null)
            {
                RecordingErrorMsgBox = new OneBtnForm(LangStrings.Str_Warning, MSG_IMAGE_TYPE.Warning, Screen.FromControl(this));
                RecordingErrorMsgBox.TopMost = true;
                RecordingErrorMsgBox.MessageText = Language.GetInstance().GetText("IDS_CMS_MSG_RECORD_DISKFULL");
                RecordingErrorMsgBox.Show();
            }
            else
            {
                // A box whose handle still exists is only brought to the front. A box without a
                // handle is disposed and replaced by a new one built as in the branch above.
                if (RecordingErrorMsgBox.IsHandleCreated == true)
                {
                    RecordingErrorMsgBox.Activate();
                    return;
                }
                RecordingErrorMsgBox.Dispose();
                RecordingErrorMsgBox = null;
                RecordingErrorMsgBox = new OneBtnForm(LangStrings.Str_Warning, MSG_IMAGE_TYPE.Warning, Screen.FromControl(this));
                RecordingErrorMsgBox.TopMost = true;
                RecordingErrorMsgBox.MessageText = Language.GetInstance().GetText("IDS_CMS_MSG_RECORD_DISKFULL");
                RecordingErrorMsgBox.Show();
            }
        }

        /// <summary>
        /// Returns 0 at once while the form is disposing or disposed, so no child control is used
        /// after teardown starts. DEVICE_RECORD, DEVICE_RECORD_STOP, MEDIA_OPEN, _IV_RULE_INFO,
        /// SHOW_VIEWER and, when enabled, PTZ_AUTHORITY return their handler's result directly.
        /// They therefore skip the m_MiniVMM switch.
        /// </summary>
        public override int OnResponse(RequestObj ResObj)
        {
            if (this.Disposing == true || this.IsDisposed == true)
            {
                return 0;
            }

            // The loops below walk this array copy, so m_lstScreen stays locked only while it is
            // copied and not during dispatch.
            XScreen[] lstScreen = null;
            lock (m_lstScreen)
            {
                lstScreen = m_lstScreen.ToArray();
            }

            // m_BroadCastCtrl sees every response before the command switch, including commands
            // that no case handles.
            m_BroadCastCtrl.OnResponse(ResObj);

            switch (ResObj.m_nCommand)
            {
                // 7 서비스 컨트롤 요청
                //----------------------------------------------------
                case     REQ_TYPE._START_SERVICE:
                    // The response to _START_SERVICE sets RUN, while Evt_ServiceStart sets START
                    // on the connection event.
                    m_nStatus = SERVICE_STATUS.RUN;
                    break;

                // 상위창으로부터 수신 ========================
                //----------------------------------------------------
                case     REQ_TYPE.START_VIEWER:
                    break;
                case REQ_TYPE.ADD_OBJECT:
                case REQ_TYPE.DELETE_OBJECT:
                    m_TreeCtrl.OnResponse(ResObj);
                    break;
                case REQ_TYPE.UPDATE_OBJECT:
                    m_TreeCtrl.OnResponse(ResObj);

                    foreach (XScreen xScreen in lstScreen)
                    {
                        xScreen.OnResponse(ResObj);
                    }
                    break;
                // Form-level handling runs first, then each screen. The sequence popup gets the
                // response only while m_bSeqPlayPopupShown is set, and the second switch also
                // sends GET_OBJECT to m_MiniVMM.
                case     REQ_TYPE.GET_OBJECT:
                    Res_GetObject(ResObj);

                    foreach (XScreen xScreen in lstScreen)
                    {
                        xScreen.OnResponse(ResObj);
                    }

                    if (m_bSeqPlayPopupShown)
                        m_SeqPopup.OnResponse(ResObj);

                    break;
                case     REQ_TYPE.GET_ENVIRONMENT:
                    Res_GetLastEnvironment(ResObj);
                    break;
                // A failed start reaches only the tree and m_EPosCtrl. On success, each screen
                // gets a Res_RECORDER_START event. Its m_Uuid comes from the first item cast to
                // Recorder, and its data list holds every item of the response.
                case     REQ_TYPE.START_RECORDER:       // 비디오 렌더러 오픈
                    m_TreeCtrl.OnResponse(ResObj);
                    m_EPosCtrl.OnResponse(ResObj);

                    if (ResObj.m_nResCode == RES_CODE.SUCESS)
                    {
                        EventObj eObj = new EventObj(EVENT_TYPE.Res_RECORDER_START);
                        eObj.m_Uuid = ((Recorder)ResObj.m_lstData[0]).Uuid;
                        eObj.m_nResCode = ResObj.m_nResCode;

                        foreach (BaseUnit Unit in ResObj.m_lstData)
                        {
                            eObj.m_lstData.Add(Unit);
                        }

                        foreach (XScreen xScreen in lstScreen)
                        {
                            xScreen.OnEvent(eObj);
                        }
                    }
                    break;
                // Unlike START_RECORDER, the stop event goes to the screens whatever m_nResCode
                // is. Its type is REQ_RECORDER_STOP and it has no result code set.
                case     REQ_TYPE.STOP_RECORDER:       // 비디오 렌더러 종료
                    m_TreeCtrl.OnResponse(ResObj);

                    m_EPosCtrl.OnResponse(ResObj);

                    EventObj eStop = new EventObj(EVENT_TYPE.REQ_RECORDER_STOP);
                    eStop.m_Uuid = ((Recorder)ResObj.m_lstData[0]).Uuid;

                    foreach (BaseUnit Unit in ResObj.m_lstData)
                    {
                        eStop.m_lstData.Add(Unit);
                    }

                    foreach (XScreen xScreen in lstScreen)
                    {
                        xScreen.OnEvent(eStop);
                    }
                    break;
                // Both record commands show the disk-full box on an insufficient-storage result
                // and still update the tree. They then return Res_DeviceRecord's value and never
                // reach the m_MiniVMM switch.
                case     REQ_TYPE.DEVICE_RECORD:
                case REQ_TYPE.DEVICE_RECORD_STOP:
                    if (ResObj.m_nResCode == RES_CODE.CMS_INSUFFICIENT_STORAGE) //1063-CMS_INSUFFICIENT_STORAGE(디스크 용량 초과)
                    {
                        ShowRecordErrorMessage();
                    }
                    m_TreeCtrl.OnResponse(ResObj);

                    return Res_DeviceRecord(ResObj);
                // MEDIA_OPEN returns Res_MediaOpen's result, so m_MiniVMM never sees it.
                // MEDIA_CLOSE breaks instead and is forwarded to m_MiniVMM in the second switch.
                case      REQ_TYPE.MEDIA_OPEN:
                    m_TreeCtrl.OnResponse(ResObj);

                    return Res_MediaOpen(ResObj);
                case     REQ_TYPE.MEDIA_CLOSE:
                    m_TreeCtrl.OnResponse(ResObj);

                    Res_MediaClose(ResObj);
                    break;
                // The talk handler runs before LiveMenu receives the same response.
                case      REQ_TYPE.MEDIA_TALK:
                    Res_MediaTalk(ResObj);

                    LiveMenu.OnResponse(ResObj);
                    break;
                case     REQ_TYPE._IV_RULE_INFO:
                    return Res_IVRuleInfo(ResObj);
                case     REQ_TYPE.SHOW_VIEWER:
                    return Res_ShowViewer(ResObj);

                // GET_INDEX_COUNT and the two PTZ commands share the PTZ handler and are then
                // passed to m_PanoramaLayoutMediator.
                case      REQ_TYPE.GET_INDEX_COUNT:
                case     REQ_TYPE.PTZ_CONTROL:
                case REQ_TYPE.PTZ_PRESET:
                    Res_PtzControl(ResObj);   //PTZ01-Panel 내부 컨트롤
                    m_PanoramaLayoutMediator.OnResponse(ResObj);
                    break;
                // The test here is on m_SeqPopup being non-null rather than on
                // m_bSeqPlayPopupShown, so a popup that exists while the flag is false still gets
                // the message.
                case      REQ_TYPE.BROADCAST_MESSAGE:
                    if (m_SeqPopup != null)
                        m_SeqPopup.OnResponse(ResObj);
                    break;
                case     REQ_TYPE._REQ_GROUP_INFO:

                    foreach (XScreen xScreen in lstScreen)
                    {
                        xScreen.OnResponse(ResObj);
                    }

                    m_TreeCtrl.OnResponse(ResObj);
                    break;
                // With INI_VALUE.PTZ_AUTHOLIZE off, the response is dropped by the break and goes
                // on to the second switch, where no case matches it.
                case REQ_TYPE.PTZ_AUTHORITY:
                    if (!INI_VALUE.PTZ_AUTHOLIZE) break; // 0 인경우에는, 분리형이 아닌 완전체를 사용.
                    return Res_Ptz_Authority(ResObj);
                // Starting a sequence updates every screen, then LiveMenu, then the popup only
                // while m_bSeqPlayPopupShown is set.
                case REQ_TYPE.START_SEQUENCE:
                    foreach(XScreen xScreen in lstScreen)
                    {
                        xScreen.OnResponse(ResObj);
                    }
                    LiveMenu.OnResponse(ResObj);

                    if (m_bSeqPlayPopupShown)
                        m_SeqPopup.OnResponse(ResObj);
                    break;
                case REQ_TYPE.STOP_SEQUENCE:
                    foreach (XScreen xScreen in lstScreen)
                    {
                        xScreen.OnResponse(ResObj);
                    }
                    break;
                case REQ_TYPE.TALK_START:
                    foreach (XScreen xScreen in lstScreen)
                    {
                        xScreen.OnResponse(ResObj);
                    }
                    break;
                // TALK_STOP is accepted but has no handling at this level.
                case REQ_TYPE.TALK_STOP:
                    break;
                case REQ_TYPE.STOP_SEQUENCE_ALL:
                    foreach (XScreen xScreen in lstScreen)
                    {
                        xScreen.OnResponse(ResObj);
                    }
                    break;
                case REQ_TYPE.ABORT_SEQUENCE:
                    foreach (XScreen xScreen in lstScreen)
                    {
                        xScreen.OnResponse(ResObj);
                    }
                    break;

                // These SVG, monitor-map and controller-stop commands are handled by the tree
                // control alone.
                case REQ_TYPE.LOAD_SVG:
                    m_TreeCtrl.OnResponse(ResObj);
                    break;
              
                case REQ_TYPE.GET_MONITOR_MAP_INFO:
                    m_TreeCtrl.OnResponse(ResObj);
                    break;

                case REQ_TYPE.GET_MONITOR_MAP_NODE_INFO:
                    m_TreeCtrl.OnResponse(ResObj);
                    break;

                case REQ_TYPE.GET_MONITOR_MAP_LIST:
                    m_TreeCtrl.OnResponse(ResObj);
                    break;

                case REQ_TYPE.UPDATE_MONITOR_MAP:
                    m_TreeCtrl.OnResponse(ResObj);
                    break;

                case REQ_TYPE.STOP_CONTROLLER:
                    m_TreeCtrl.OnResponse(ResObj);
                    break;

                // Thumbnail images go only to ThumbnailList.
                case REQ_TYPE.THUMBNAIL_IMAGE:
                    ThumbnailList.OnResponse(ResObj);
                    break;

                // Video tool settings are passed to every screen.
                case REQ_TYPE.VIDEOTOOLS_CONFIG:
                    foreach (XScreen xScreen in lstScreen)
                    {
                        xScreen.OnResponse(ResObj);
                    }
                    break;

                // For both metadata commands the form's own handler runs before m_EPosCtrl gets
                // the response.
                case REQ_TYPE.OPEN_METADATA:
                    OnResponseMetadataOpen(ResObj);
                    m_EPosCtrl.OnResponse(ResObj);
                    break;

                case REQ_TYPE.CLOSE_METADATA:
                    OnResponseMetadataClose(ResObj);
                    m_EPosCtrl.OnResponse(ResObj);
                    break;


                default:
                    break;
            }
            // Second pass for commands that m_MiniVMM must also see. It runs only for cases that
            // did not return early above.
            switch (ResObj.m_nCommand)
            {
                case REQ_TYPE.GET_OBJECT:
                case REQ_TYPE.MEDIA_CLOSE:
                    m_MiniVMM.OnResponse(ResObj);
                    break;

                case REQ_TYPE.REQ_PTZ_CONTROL:
                    m_MiniVMM.OnResponse(ResObj);
                    break;

                // The monitor import is applied only when m_nParam is 0, and only after m_MiniVMM
                // has seen the message.
                case REQ_TYPE.USR_RECEIVE_FROM_VM_MSG:
                    m_MiniVMM.OnResponse(ResObj);
                    if ((int)ResObj.m_nSubCommand == (int)SVM_USR_SUB_CMD.E_VMSR_VMSCLIENT_MONITOR_IMPORT && ResObj.m_nParam == 0)
                    {
                        ResSVMImportMonitor(ResObj);
                    }
                    break;

                case REQ_TYPE.EVENTPOPUPVIEW:
                case REQ_TYPE.EPOS_POPUPVIEW:
                    m_MiniVMM.OnResponse(ResObj);
                    break;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Builds a Layout from the first data item and sets it on the screen chosen by
        /// m_MiniVMM.nMonIndex. InvokeRequired is checked on m_xScreen but the Invoke goes through
        /// the form, and the outer call returns 0 after the UI-thread run.
        /// </summary>
        public int ResSVMImportMonitor(RequestObj ResObj)
        {
            if (m_xScreen.InvokeRequired == true)
            {
                DeleSVMImportMonitor CB = new DeleSVMImportMonitor(ResSVMImportMonitor);
                this.Invoke(CB, new object[] { ResObj });
                return 0;
            }
            // Any other sub-command leaves the screens untouched and returns 0.
            if ((SVM_USR_SUB_CMD)ResObj.m_nSubCommand == SVM_USR_SUB_CMD.E_VMSR_VMSCLIENT_MONITOR_IMPORT)
            {
                XScreen[] lstScreen = null;
                lock (m_lstScreen)
                {
                    lstScreen = m_lstScreen.ToArray();
                }

                Layout MonLayout = new CommonLib.Channels.Layout();

                // The as cast yields null for any other item type, which skips all layout work.
                VmgMonitorLayoutInfoEx _VmgMonitorLayoutInfoEx = ResObj.m_lstData[0] as VmgMonitorLayoutInfoEx;

                if (_VmgMonitorLayoutInfoEx != null)
                {
                    // Only a stored layout in MAPS or VMS_LAYOUT mode gives its mode, uuid, parent
                    // uuid and map list to MonLayout. Otherwise these stay as a new Layout sets
                    // them.
                    BaseConfig Base = m_DataCenter.GetConfig(_VmgMonitorLayoutInfoEx.m_MonitorLayoutInfoEx.m_nMonitorLayoutUUID);
                    if (Base != null)
                    {
                        if (Base.GetType() == typeof(Layout))
                        {
                            Layout ScreenLayout = (Layout)Base;

                            if (ScreenLayout.m_nScreenMode == SCREEN_MODE.MAPS
                                || ScreenLayout.m_nScreenMode == SCREEN_MODE.VMS_LAYOUT)
                            {
                                MonLayout.m_nScreenMode = ScreenLayout.m_nScreenMode;
                                MonLayout.Uuid = ScreenLayout.Uuid;
                                MonLayout.ParentUuid = ScreenLayout.ParentUuid;

                                MonLayout.m_lstMap = ScreenLayout.m_lstMap;
                            }
                        }
                    }

                    // Pattern and camera ids always come from the message, whatever the stored
                    // layout's mode.
                    MonLayout.m_nPattern = _VmgMonitorLayoutInfoEx.m_MonitorLayoutInfoEx.m_nPattern;

                    MonLayout.m_lstCamGUID = _VmgMonitorLayoutInfoEx.m_MonitorLayoutInfoEx.m_arrCamUUID;


                    // Finds the first screen in MAPS or VMS_LAYOUT mode. HaveMap stays false when
                    // there is none, and MapScreenIndex then remains 0.
                    int MapScreenIndex = 0;
                    bool HaveMap = false;

                    for (int i = 0; i < lstScreen.Length; i++)
                    {
                        if (lstScreen[i].nScreenMode == SCREEN_MODE.MAPS ||
                            lstScreen[i].nScreenMode == SCREEN_MODE.VMS_LAYOUT)
                        {
                            MapScreenIndex = i;
                            HaveMap = true;
                            break;
                        }
                    }

                    // nMonIndex is 1-based, so 2 targets lstScreen[1]. If a map screen exists, the
                    // layout is set only when the target is that screen: a map at index 0 with
                    // nMonIndex 2 sets nothing. Without a map screen the target is set whatever
                    // its mode. An nMonIndex of 0 or above the screen count sets nothing.
                    for (int i = 0; i < lstScreen.Length; i++)
                    {
                        if (i == m_MiniVMM.nMonIndex - 1)
                        {
                            if (HaveMap)
                            {
                                if (i == MapScreenIndex)
                                {
                                    lstScreen[i].SetLayout(MonLayout, false);
                                    break;
                                }
                            }
                            else
                            {
                                lstScreen[i].SetLayout(MonLayout, false);
                                break;
                            }

                        }
                    }
                }
            }
            return 0;
        }
        #endregion


        /// <summary>
        /// Sends an event to the tree only once its handle exists. Any exception is logged as an
        /// error through LogManager and not rethrown.
        /// </summary>
        private void    NotifyToTree(EventObj EvtObj)
        {
            try
            {
                if (m_TreeCtrl.IsHandleCreated == true)
                {
                    m_TreeCtrl.OnEvent(EvtObj);
                }
            }
            catch (Exception e)
            {
                LogManager.OutputDebugString(LOG_TYPE.ERROR_LOG
                                           , this
                                           , string.Format("[EXCEPTION]  LiveViewForm.NotifyToTree : {0} ", e.Message)
                                           , SUB_LOG_TYPE.EXCEPTION);
            }
        }


        #region -- 이벤트 처리 함수들 --
        /// <summary>
        /// Re-runs itself on the UI thread when ViewMenu needs it. Every UserGroup item in the
        /// event data is applied in turn, so with several the last one's bits win; other item types
        /// are skipped.
        /// </summary>
        public int CheckPermission(EventObj EvtObj)
        {
            if (ViewMenu.InvokeRequired == true)
            {
                DeleOnEvent CB = new DeleOnEvent(CheckPermission);
                this.Invoke(CB, new object[] { EvtObj });
                return 0;
            }

            for (int i = 0; i < EvtObj.m_lstData.Count; i++)
            {
                if (EvtObj.m_lstData[i].GetType() == typeof(CommonLib.Channels.UserGroup))
                {
                    CommonLib.Channels.UserGroup UG = (CommonLib.Channels.UserGroup)EvtObj.m_lstData[i];

                    // m_UserCap keeps the raw permission bits even when the VIEWER bit is missing.
                    m_UserCap = UG.m_nPermission;

                    // The PTZ, minimal-mode and alarm-out checks run only when the VIEWER bit is
                    // set.
                    if (((UInt64)UG.m_nPermission & (UInt64)USER_CAP.VIEWER) == (UInt64)USER_CAP.VIEWER)
                    {
                        // Without the PTZ bit, the PTZ panel is deactivated for the selected tile
                        // of each selected screen. Tiles whose sub-type has the SONY_CAM or
                        // INTEGRATED_MODULE bit are skipped, and the else branch uses the same
                        // filter to activate the panel.
                        if (((UInt64)UG.m_nPermission & (UInt64)USER_CAP.PTZ) != (UInt64)USER_CAP.PTZ)
                        {
                            m_bIshavePtzAuth = false;
                            m_TreeCtrl.bUserPtzAutho = false;
                            if (m_lstScreen != null)
                            {
                                for (int j = 0; j < m_lstScreen.Count; j++)
                                {
                                    if (m_lstScreen[j].bSelectedScreen)
                                    {
                                        TileStatus Tile = m_lstScreen[j].GetSelectedTileStatus();

                                        if (Tile != null)
                                        {
                                            if (((long)Tile.m_nChannelSubType & (long)CHANNEL_SUBTYPE.SONY_CAM) != (long)CHANNEL_SUBTYPE.SONY_CAM &&
                                        ((long)Tile.m_nChannelSubType & (long)CHANNEL_SUBTYPE.INTEGRATED_MODULE) != (long)CHANNEL_SUBTYPE.INTEGRATED_MODULE)
                                            {
                                                m_TreeCtrl.Ptzctrlpanel.DeactivatePTZcontrol();
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        else
                        {
                            m_bIshavePtzAuth = true;
                            m_TreeCtrl.bUserPtzAutho = true;
                            if (m_lstScreen != null)
                            {
                                for (int j = 0; j < m_lstScreen.Count; j++)
                                {
                                    if (m_lstScreen[j].bSelectedScreen)
                                    {
                                        TileStatus Tile = m_lstScreen[j].GetSelectedTileStatus();

                                        if (Tile != null)
                                        {
                                            if (((long)Tile.m_nChannelSubType & (long)CHANNEL_SUBTYPE.SONY_CAM) != (long)CHANNEL_SUBTYPE.SONY_CAM &&
                                        ((long)Tile.m_nChannelSubType & (long)CHANNEL_SUBTYPE.INTEGRATED_MODULE) != (long)CHANNEL_SUBTYPE.INTEGRATED_MODULE)
                                            {
                                                m_TreeCtrl.Ptzctrlpanel.ActivatePTZcontrol(m_lstScreen[j], Tile);
                                            }
                                        }

                                    }
                                }
                            }
                        }

                        //민니멀 VMM 모드가 동작중인데 미니멀 VMM 기능이 꺼지면 모드를 Off 시킴
                        if (((UInt64)UG.m_nPermission & (UInt64)USER_CAP.MINIMAL_VMM) != (UInt64)USER_CAP.MINIMAL_VMM)
                        {
                            if (m_bOnMiniVmm)
                            {
                                // The menu handler is called directly, with the string "0" as its
                                // sender.
                                ViewMenu_VMMRunEvent("0", EventArgs.Empty);
                            }
                        }

                        // The alarm-out flag is kept both on the form and on the tree control.
                        if (((UInt64)UG.m_nPermission & (UInt64)USER_CAP.ALARM_OUT) != (UInt64)USER_CAP.ALARM_OUT)
                        {
                            m_bIshaveAlarmOutAuth = false;
                            m_TreeCtrl.bUserAlarmOutAutho = false;

                        }
                        else
                        {
                            m_bIshaveAlarmOutAuth = true;
                            m_TreeCtrl.bUserAlarmOutAutho = true;
                        }

                        // Holding viewer rights re-enables the form's upper and body panels.
                        m_bLiveViewerAuth = true;
                        FormUpper.Enabled = true;
                        FormBody.Enabled = true;
                    }
                    else
                    {
                        // Losing viewer rights clears the list view and thumbnails and closes
                        // media on all tiles of m_xScreen. It then waits 100 ms on the current
                        // thread before disabling both panels.
                        m_bLiveViewerAuth = false;
                        m_DataListView.Clear();
                        ThumbnailList.DeleteAllThumbnail();
                        m_xScreen.MediaClose_AllTiles(false);
                        Thread.Sleep(100);
                        FormUpper.Enabled = false;
                        FormBody.Enabled = false;
                    }

                    //event sequence check, ViewMenu ImageButton Enable..
                    if (((UInt64)UG.m_nPermission & (UInt64)USER_CAP.SEQUENCE_POPUP) != (UInt64)USER_CAP.SEQUENCE_POPUP)
                    {
                        // This sequence-popup check runs for every UserGroup, even one without
                        // VIEWER. Without SEQUENCE_POPUP the button is disabled and any popup is
                        // closed, disposed and cleared; with it, the button is enabled only under
                        // the CELL license feature.
                        ViewMenu.BtnSeqPlayPopupEnable(false);

                        if (m_SeqPopup != null)
                        {
                            m_SeqPopup.Close();
                            m_SeqPopup.Dispose();
                            m_SeqPopup = null;
                        }
                    }
                    else
                    {
                        if (LicenseHandler.GetLicenseFeatureID() == LICENSE_FEATURE_ID.CELL)
                            ViewMenu.BtnSeqPlayPopupEnable(true);
                        else
                            ViewMenu.BtnSeqPlayPopupEnable(false);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Sets START, gives LiveMenu the screen list and forwards the event to the tree. It then
        /// refreshes the capture and record tooltips from SysInfo the same way Res_GetObject does,
        /// and returns 0.
        /// </summary>
        private int Evt_ServiceStart(EventObj EvtObj)
        {
            // 서버 접속 성공시 호출됨.
            m_nStatus = SERVICE_STATUS.START;

            LiveMenu.SetlstScreen(m_lstScreen);

            NotifyToTree(EvtObj);
            SystemInfo Sys = m_DataCenter.SysInfo;

            if (Sys != null)
            {
                if (!Sys.m_strCapturePath.Equals(""))
                    LiveMenu.ScreenSaveBt.ToolTipText = string.Format("[{0}] {1} {2}", CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTURE"), CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTUREPATH"), Sys.m_strCapturePath);
                else
                    LiveMenu.ScreenSaveBt.ToolTipText = string.Format("[{0}] {1} C:\\", CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTURE"), CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTUREPATH"));

                if (!Sys.m_strRecordPath.Equals(""))
                    LiveMenu.RecBt.ToolTipText = string.Format("[{0}] {1} {2}", CommonLanguage.GetText("IDS_CMS_RECORING"), CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTUREPATH"), Sys.m_strRecordPath);
                else
                    LiveMenu.RecBt.ToolTipText = string.Format("[{0}] {1} C:\\", CommonLanguage.GetText("IDS_CMS_RECORING"), CommonLanguage.GetText("IDS_CMS_SCREEN_CAPTUREPATH"));
            }
            return 0;
        }
        #endregion
    }
}
