/*
 * Dispatches events received by the live-view form to its parts and keeps the panorama PTZ area in
 * step with the camera. OnEvent first forwards each event to the thumbnails, the log list, the
 * screens, the live menu and the log manager. It then switches on the command to update service
 * status, the tree, broadcast, sequence and multi-monitor state. NotifyPtz turns a rectangle
 * chosen on the panorama into an absolute PTZ request and marks a move as pending. Evt_PtzControl
 * takes the camera's PTZ reports, redraws the panorama area when no move is pending, and uses
 * CheckMovePos to clear the pending flag once the camera is within one unit of the target.
 * GetCaptureImage and ReqStartAbsPTZ supply the captured frame and the start or stop command that
 * these steps need.
 */
using System;
using System.Windows.Forms;

using System.Drawing;

using CommonMessageForms;
using CommonLib;
using System.Threading;
using System.Runtime.InteropServices;
using CommonMultiMonitor;
using XScreenCtrl;

using XTile;

using CommonLib.Control;
using LogLib;
using CommonCustomControlLib.CustomControls.Event;

using PanoramaLayout;
using CommonModuleLib;
using CommonMenuControlLib;
using VirtualMatrixControl;
using CommonCustomControlLib;

namespace DllLiveViewMan
{
    public partial class LiveViewMan : CommonCustomControlLib.DockingCustomForm
	{
        #region OnEvent
		/// <summary>
		/// Returns 0 on every path except SERVICE_START, LOGIN and MONITOR_MEDIA_RECORD, which
		/// return their handler's result. Those three, and a MONITOR_PAGE_LIST that arrives while
		/// hidden, also skip the mini virtual-matrix step at the end.
		/// </summary>
		public override int OnEvent(EventObj EvtObj)
		{
			// Events that arrive once the form is disposed, being disposed or closed are dropped,
			// so no control on that form is touched.
			if ( this.IsDisposed || this.Disposing || IsClosed )	return 0;

            // The thumbnail list gets every event, but only while the live-viewer authorization
            // flag is set.
            if (m_bLiveViewerAuth)
            {    
                PassEvtToThumbnailList(EvtObj);
            }

            // A Log as the first payload item is added to the log list, except for PTZ authorize
            // apply notices, which are handled by the next block. The Count check keeps an empty
            // payload out of this branch.
            if ( EvtObj.m_lstData.Count != 0 &&
                EvtObj.m_lstData[0].GetType() == typeof(CommonLib.Control.Log) &&
                EvtObj.m_nSubCommand != SUB_EVENT_TYPE.DEVICE_PTZ_AUTHORIZE_APPLY)
            {
                if (m_bLiveViewerAuth)
                {
                    m_LogManager.AddLog((CommonLib.Control.Log)EvtObj.m_lstData[0], true);
                }
            }

            // A PTZ authorize apply notice is acted on only while its status is still waiting; any
            // other status is ignored here.
            if (EvtObj.m_nCommand == EVENT_TYPE.UI_NOTIFY_EVENT && EvtObj.m_nSubCommand == SUB_EVENT_TYPE.DEVICE_PTZ_AUTHORIZE_APPLY && EvtObj.m_lstData[0].GetType() == typeof(CommonLib.Control.Log))
            {
                if (((CommonLib.Control.Log)EvtObj.m_lstData[0]).m_nStatus == CONFIRM_STATUS.CONFIRM_STATUS_WAIT)
                    SetNotifyConfirmedStatus(EvtObj);
            }
            else if (EvtObj.m_nCommand == EVENT_TYPE.UI_NOTIFY_EVENT && EvtObj.m_lstData[0].GetType() == typeof(CommonLib.Control.Log))
            {
                CONFIRM_STATUS cs = ((CommonLib.Control.Log)EvtObj.m_lstData[0]).m_nStatus;
            }

            XScreen[] xScreens = null;

            // The screens are copied under the lock, so the loops below run over a snapshot and do
            // not hold the lock while each screen handles the event.
            lock (m_lstScreen)
            {
                xScreens = m_lstScreen.ToArray();
            }

            // These stream, connection and notify commands go to OnEventAction with all screens at
            // once. Any other command is given to each screen in turn.
            if (EvtObj.m_nCommand == EVENT_TYPE.MONITOR_SQ_START ||
                EvtObj.m_nCommand == EVENT_TYPE.NETWORK_FRAME_MISS ||
                EvtObj.m_nCommand == EVENT_TYPE.STREAM_FRAME_TIMEOUT ||
                EvtObj.m_nCommand == EVENT_TYPE.MONITOR_VIDEO_DECODER_FRAME ||
                EvtObj.m_nCommand == EVENT_TYPE.DEVICE_CONNECTION_STATUS ||
                EvtObj.m_nCommand == EVENT_TYPE.UI_NOTIFY_EVENT ||
                EvtObj.m_nCommand == EVENT_TYPE.UI_NOTIFY_EVENT_ACTION)
            {
                OnEventAction(xScreens, EvtObj);                
            }
            else
            {
                foreach (XScreen screen in xScreens)
                {
                    screen.OnEvent(EvtObj);
                }
            }

            try
            {
                // The menu is skipped until its window handle exists. A page-list event reaches it
                // only when the main screen is selected and the service is not hidden. Exceptions
                // here are only logged, so a menu failure does not stop the log manager or the
                // switch below.
                if (LiveMenu.IsHandleCreated)
                {
                    if (EvtObj.m_nCommand == EVENT_TYPE.MONITOR_PAGE_LIST)
                    {
                        if (m_xScreen.bSelectedScreen && m_nStatus != SERVICE_STATUS.HIDDEN)
                        {
                            LiveMenu.OnEvent(EvtObj);
                        }
                    }
                    else
                    {
                        LiveMenu.OnEvent(EvtObj);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.OutputDebugString(LOG_TYPE.LOG_ERROR, this, string.Format("[EXCEPTION] LiveMenu OnEvent : {0} ", ex.Message));
            }

            // This has the same isolation: a failure in the log manager is logged and dispatch
            // goes on.
            try
            {
                m_LogManager.OnEvent(EvtObj);
            }
            catch (Exception ex)
            {
                LogManager.OutputDebugString(LOG_TYPE.LOG_ERROR, this, string.Format("[EXCEPTION] m_LogManager OnEvent : {0} ", ex.Message));
            }

			switch (EvtObj.m_nCommand)
            {
                case EVENT_TYPE.SERVICE_START:
                    return Evt_ServiceStart(EvtObj);
                // Hide and show only change the status of this form and of each non-null monitor
                // window; no screen is closed.
                case EVENT_TYPE.SERVICE_HIDE:
                    m_nStatus = SERVICE_STATUS.HIDDEN;
                    if (m_frmMonitor != null)
                    {
                        foreach (FormMultipleMonitor frm in m_frmMonitor)
                        {
                            if (frm != null)
                            {
                                frm.SetStatus(SERVICE_STATUS.HIDDEN);
                            }
                        }
                    }
                    break;
                case EVENT_TYPE.SERVICE_SHOW:
                    m_nStatus = SERVICE_STATUS.RUNNING;
                    if (m_frmMonitor != null)
                    {
                        foreach (FormMultipleMonitor frm in m_frmMonitor)
                        {
                            if (frm != null)
                            {
                                frm.SetStatus(SERVICE_STATUS.RUNNING);
                            }
                        }
                    }
                    break;
                // Status is set to running before Evt_LogIn runs, and that method's result becomes
                // the return value.
                case EVENT_TYPE.LOGIN:
                    m_nStatus = SERVICE_STATUS.RUNNING;
                    return Evt_LogIn(EvtObj);
                // Logout pauses the service, clears the login check flag and then calls
                // Req_SetLastEnvironment.
                case EVENT_TYPE.LOGOUT:
                    m_nStatus = SERVICE_STATUS.PAUSED;
                    m_bCheckLoginState = false;
                    Req_SetLastEnvironment();
                    break;
                case EVENT_TYPE.INSERT_OBJECT:
                    NotifyToTree(EvtObj);
                    break;
                case EVENT_TYPE.DEL_OBJECT:
                    NotifyToTree(EvtObj);
                    break;
                // Object updates also reach the broadcast control and m_EPosCtrl. The sequence
                // popup gets them only while it is shown.
                case EVENT_TYPE.UPDATE_OBJECT:
                    Evt_UpdateObject(EvtObj);
                    m_BroadCastCtrl.OnEvent(EvtObj);
                    if (m_bSeqPlayPopupShown)
                    {
                        m_SeqPopup.OnEvent(EvtObj);
                    }
                    m_EPosCtrl.OnEvent(EvtObj);
                    break;
                case EVENT_TYPE.UI_NOTIFY_EVENT:
                    NotifyToTree(EvtObj);
                    break;
                // 장비 데이터 업데이트 -> Layout Update                    
                case EVENT_TYPE.UI_NOTIFY_DEVICE_CONNECT:
                    // Connect and disconnect first run their own layout handling. Then the
                    // broadcast control, m_EPosCtrl when it is present, and the tree are notified.
                    Evt_DeviceConnect(EvtObj);
                    m_BroadCastCtrl.OnEvent(EvtObj);
                    if (m_EPosCtrl != null) m_EPosCtrl.OnEvent(EvtObj);
                    NotifyToTree(EvtObj);
                    break;
                case EVENT_TYPE.UI_NOTIFY_DEVICE_DISCONNECT:
                    Evt_DeviceDisConnect(EvtObj);
                    m_BroadCastCtrl.OnEvent(EvtObj);
                    if (m_EPosCtrl != null) m_EPosCtrl.OnEvent(EvtObj);
                    NotifyToTree(EvtObj);
                    break;
                case EVENT_TYPE.UI_NOTIFY_DEVICE_CONFIG_CHANGED:
                case EVENT_TYPE.UI_NOTIFY_USER_CONFIG_CHANGED:
                    NotifyToTree(EvtObj);
                    break;
                // Broadcasting
                case EVENT_TYPE.UI_NOTIFY_BROADCAST:
                    m_BroadCastCtrl.OnEvent(EvtObj);
                    break;
                case EVENT_TYPE.MONITOR_MEDIA_RECORD:
                    return Evt_MediaRecord(EvtObj);
                // Left Menu Sq시작
                case EVENT_TYPE.MONITOR_SQ_START:
                    NotifyToTree(EvtObj);
                    break;
                // Left Menu Sq종료
                case EVENT_TYPE.MONITOR_SQ_STOP:
                    NotifyToTree(EvtObj);
                    break;
                // Left Menu DisplayMode 변경
                case EVENT_TYPE.MONITOR_RESET_VIEW:
                    NotifyToTree(EvtObj);
                    break;
                case EVENT_TYPE.UI_NOTIFY_EVENT_TABLE_CHANGED:
                    ChangedEventTable(EvtObj);
                    break;
                case EVENT_TYPE.UI_NOTIFY_EVENT_ADD_CHANGED:
                    AddEventTable(EvtObj);
                    break;
                case EVENT_TYPE.UI_NOTIFY_EVENT_DEL_CHANGED:
                    DeleteEventTable(EvtObj);
                    break;
                case EVENT_TYPE.UI_NOTIFY_MULTIMONITOR:
                    m_BroadCastCtrl.OnEvent(EvtObj);
                    break;
                case EVENT_TYPE.UI_NOTIFY_PLAYING_MENU_ENABLE:
                    // When PTZ authorization is turned on in the INI values, a release notice
                    // carrying a PtzAuthority turns the PTZ panel off for that UUID. The cast
                    // expects the first payload item to be a PtzAuthority.
                    if (CommonLib.INI_VALUE.PTZ_AUTHOLIZE)
                    {
                        if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.DEVICE_PTZ_AUTHORIZE_RELEASE)
                        {
                            if (EvtObj.m_lstData.Count > 0)
                            {
                                
                                PtzAuthority ptzAuthority = (PtzAuthority)EvtObj.m_lstData[0];
                                ActivatePTZpanel(false, false, ptzAuthority.Uuid);
                            }
                        }
                    }
                    break;
                case EVENT_TYPE.MULTI_MONITOR:
                {
                    // Destroy and create both update the monitor state and the tree. Create then
                    // asks the monitor environment manager for multi-monitor info. A selection
                    // change reports only the first selected screen found to the tree.
                    if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.MULTIMINITOR_DESTROY)
                    {
                        Evt_MultiMonitor(EvtObj);
                        NotifyToTree(EvtObj);
                    }
                    else if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.MULTIMONITOR_CREATE)
                    {
                        Evt_MultiMonitor(EvtObj);
                        NotifyToTree(EvtObj);
                        RequestObj Req = new RequestObj(REQ_TYPE.MULTI_MONITOR, SUB_REQ_TYPE.MULTIMONITOR_INFO);
                        RequestEx(ref Req, MAN_TYPE.MONITOR_ENV);

                    }
                    else if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.MULTIMONITOR_SELECTED_CHANGED)
                    {
                        foreach (XScreen screen in m_lstScreen)
                        {
                            if (screen.bSelectedScreen == true)
                            {
                                m_TreeCtrl.SelectedMonitorChanged(screen);
                                break;
                            }
                        }
                    }
                    break;
                }
                case EVENT_TYPE.MONITOR_PAGE_LIST:
                    {
                        // While the service is hidden, page lists are ignored entirely; the method
                        // returns before the tree and the controller command run.
                        if (m_nStatus == SERVICE_STATUS.HIDDEN)
                            return 0;

                        NotifyToTree(EvtObj);

                        Evt_Controller_Command(EvtObj);

                        break;
                    }

                case EVENT_TYPE.NETWORK_CONNECT_STATUS:
                    // On network loss, all sequences stop and the main screen's tiles close. Each
                    // monitor window also stops its sequence and detaches its tile-selection and
                    // key handlers. Removing a newly built delegate works because delegates
                    // compare equal by method and target. Finally the sequence button and both
                    // sequence flags are reset.
                    if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.NETWORK_DISCONNECT)
                    {
                        StopSequence();
                        m_xScreen.MediaClose_AllTiles(false);

                        if (m_frmMonitor != null)
                        {
                            foreach (FormMultipleMonitor frm in m_frmMonitor)
                            {
                                if (frm != null)
                                {
                                    frm.StopSequence();
                                    frm.xScreen.OnNotifySelectedTileStatus -= new NotifySelectedTile(OnSelectedTile);
                                    frm.ActiveKeyEventHandler -= new EventHandler(LiveViewMan_ActiveKeyEventHandler);
                                }
                            }
                        }

                        LiveMenu.SetStateSequenceBt(false);
                        m_bRunningSeq = false;
                        m_bSequenceOn = false;
                    }

                    break;
				case EVENT_TYPE.UI_NOTIFY_EVENT_ACTION:
					// With the as-cast, a payload of any other type just ends this case.
					CommonLib.Channels.EventActionInfo eventAction = EvtObj.m_lstData[0] as CommonLib.Channels.EventActionInfo;
					if (eventAction == null) break;

					MoveIMVPreset(eventAction);
					break;
                case EVENT_TYPE.MONITOR_PTZ_CONTROL: // PTZ
                    // Evt_PtzControl runs before the monitor windows get the event, so this form's
                    // panorama state is updated first.
                    Evt_PtzControl(EvtObj);
                    
                    // Every monitor window, if any, gets the PTZ event.
                    for (int i = 0; m_frmMonitor != null && i < m_frmMonitor.Length; i++)
                    {
                        m_frmMonitor[i].OnEvent(EvtObj);
                    }
                    break;
                // Alarm actions go to the tree, m_EPosCtrl and the broadcast control.
                case EVENT_TYPE.UI_NOTIFY_EVENT_ALARM_ACTION:
                    NotifyToTree(EvtObj);
                    m_EPosCtrl.OnEvent(EvtObj);
                    m_BroadCastCtrl.OnEvent(EvtObj);
                    break;
			}

            // Object, log and rebuild events reach the mini virtual matrix only while it is on,
            // and only after the main dispatch.
            if (m_bOnMiniVmm)
            {
                switch (EvtObj.m_nCommand)
                {
                    case EVENT_TYPE.INSERT_OBJECT:
                    case EVENT_TYPE.UPDATE_OBJECT:
                    case EVENT_TYPE.DEL_OBJECT:
                    case EVENT_TYPE.LOG_RECEIVED:
                    case EVENT_TYPE.UI_VIRTUAL_MATRIX_REBUILD:
                        {
                            m_MiniVMM.OnEvent(EvtObj);
                        }
                        break;
                }
            }
			return 0;
		}

        /// <summary>
        /// Converts a top-left rectangle into one whose X and Y are its center. For example,
        /// (100,50,40,20) becomes (120,60,40,20); integer division drops the half pixel for odd
        /// sizes. The centered rectangle is stored in RequiredRect and used to look up the PTZ
        /// values.
        /// </summary>
        public void NotifyPtz(Rectangle rect)
        {
            Rectangle r = new Rectangle();
            r.X = rect.X + rect.Width / 2;
            r.Y = rect.Y + rect.Height / 2;
            r.Width = rect.Width;
            r.Height = rect.Height;

            RequiredRect = r;

            PTZInfo ptzinfo = m_PanoramaLayoutMediator.GetPTZInfoByRect(r);

            CommonLib.Channels.Layout Currentlayout = this.xScreen.GetLayout();
            // The layout is looked up in the data center by the current layout's UUID. If none is
            // found nothing is sent, although RequiredRect has already been set.
            CommonLib.Channels.Layout layout = m_DataCenter.GetConfig(Currentlayout.Uuid) as CommonLib.Channels.Layout;

            if (layout == null)
                return;

            RequestObj Req = new RequestObj(REQ_TYPE.MONITOR_PTZ_CONTROL);
            PtzCtrl ptz = new PtzCtrl();
            ptz.m_nCommand = PTZ_COMMAND.PTZ_ABSOLUTE;
            ptz.m_nAction = PTZ_ACTION.ACTION_ABS_SYNC;
            // The command targets the layout's panorama camera, not the camera shown in a tile.
            ptz.Uuid = layout.m_PanoramaInfo.m_nPanoramaCamGUID;
            ptz.m_fPan = (float)ptzinfo.horAngle;

            // A negative tilt is clamped to 0; for example, -3.2 is sent as 0.
            if (ptzinfo.verAngle < 0)
                ptz.m_fTilt = 0;
            else
            ptz.m_fTilt = (float)ptzinfo.verAngle;

            ptz.m_fZoom = (float)ptzinfo.zoomRatio;

            // RequiredZoom holds the requested zoom; while it is not -1, Evt_PtzControl does not
            // redraw the area. RequiredPtzCtrl is the target that CheckMovePos compares against.
            RequiredZoom = (float)ptzinfo.zoomRatio;

            RequiredPtzCtrl = ptz;

            Req.m_lstData.Add(ptz);

            // While a move is pending, camera reports do not redraw the area until CheckMovePos
            // sees the camera reach the target.
            bPtzMovePending = true;

            Request(ref Req);
            // The calling thread blocks for one second after the request is sent. If that is the
            // UI thread, the form handles no input during that time.
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Returns true when no target is recorded, or when both the reported pan and tilt are
        /// within one of the target after each is rounded. For example, target pan 90.4 rounds to
        /// 90 and reported 91.3 rounds to 91; since 90 == 91-1, pan counts as reached. Zoom is not
        /// compared. Math.Round rounds halves to even, so 2.5 becomes 2.
        /// </summary>
        private bool CheckMovePos(PtzCtrl ptz)
        {
            bool finishPanRequest = false;
            bool finishTiltRequest = false;

            if (RequiredPtzCtrl == null) return true;

            if ((Math.Round(RequiredPtzCtrl.m_fPan) == Math.Round(ptz.m_fPan)) ||            
                (Math.Round(RequiredPtzCtrl.m_fPan) == (Math.Round(ptz.m_fPan) + 1)) ||
                 (Math.Round(RequiredPtzCtrl.m_fPan) == (Math.Round(ptz.m_fPan) - 1)))
            {
                 finishPanRequest = true;
            }

            if ((Math.Round(RequiredPtzCtrl.m_fTilt) == Math.Round(ptz.m_fTilt)) ||
                (Math.Round(RequiredPtzCtrl.m_fTilt) == (Math.Round(ptz.m_fTilt) + 1)) ||
                 (Math.Round(RequiredPtzCtrl.m_fTilt) == (Math.Round(ptz.m_fTilt) - 1)))
            {
                finishTiltRequest = true;
            }

            if (finishPanRequest)
                if (finishTiltRequest)
                    return true;

            return false; 
        }

        /// <summary>
        /// Handles the camera's PTZ reports. An empty payload, or a first item that is not a
        /// PtzCtrl, is ignored.
        /// </summary>
        public void Evt_PtzControl(CommonLib.EventObj EvtObj)
        {
            if (EvtObj.m_lstData.Count != 0)
            {
                // PTZ 정보
                PtzCtrl ptz = EvtObj.m_lstData[0] as PtzCtrl;

                if (ptz != null)
                {
                    // Outside panorama view the camera's absolute PTZ is stopped once no monitor
                    // window shows a panorama either; the area below is for panorama view only.
                    if (xScreen.nScreenMode != SCREEN_MODE.PANORAMA_VIEW)
                    {
                        // Set if any monitor window is showing a panorama view.
                        bool existScreenMode = false;
                        for (int i = 0; m_frmMonitor != null && i < m_frmMonitor.Length; i++)
                        {
                            if (m_frmMonitor[i].xScreen.nScreenMode == SCREEN_MODE.PANORAMA_VIEW)
                                existScreenMode = true;
                        }

                        if (m_CurrentPanoramaCamUID != Guid.Empty)
                        {
                            if (!existScreenMode)
                            {
                                ReqStartAbsPTZ(m_CurrentPanoramaCamUID, false);
                                m_CurrentPanoramaCamUID = Guid.Empty;
                            }
                        }
                        return;
                    }

                    // 기존값
                    PTZInfo currPtzInfo = m_PanoramaLayoutMediator.GetCurrentPtzInfo();                          
                 
                    if (currPtzInfo != null)
                    {
                        // main Pan,tilt,zoom 값이 다를 때 or screen notify
                        if ((currPtzInfo.horAngle != ptz.m_fPan || currPtzInfo.verAngle != ptz.m_fTilt || currPtzInfo.zoomRatio != ptz.m_fZoom || bFirstLoadLayout) && bPtzMovePending == false)
                        {                          
                            // The redraw also needs RequiredZoom to round to -1.0, which is the
                            // value this branch writes back at its end.
                            if (Math.Round(RequiredZoom, 1) == -1.0f)
                            {      
                                CommonLib.Channels.Layout Currentlayout = this.xScreen.GetLayout();
                                CommonLib.Channels.Layout layout = m_DataCenter.GetConfig(Currentlayout.Uuid) as CommonLib.Channels.Layout;

                                if (layout == null)
                                    return;                               

                                // The panorama camera's captured frame is needed to map PTZ values
                                // back to a rectangle. With no tile or no frame, the area is left
                                // unchanged.
                                PanoImage panoImage = GetCaptureImage(layout.m_PanoramaInfo.m_nPanoramaCamGUID);

                                if (panoImage != null)
                                {
                                    Rectangle Prect = new Rectangle();
                                    // The mediator's rectangle is center-based and is converted
                                    // back to top-left; for example, center (120,60) with size
                                    // 40x20 gives (100,50). Only a successful mapping clears
                                    // bFirstLoadLayout, so a failed first mapping is tried again
                                    // on the next report.
                                    bool ok = m_PanoramaLayoutMediator.GetRectByPTZInfo(panoImage, ptz.m_fPan, ptz.m_fTilt, ptz.m_fZoom, ref Prect);                                    

                                    Rectangle rect = new Rectangle();
                                    rect.X = Prect.X - Prect.Width / 2;
                                    rect.Y = Prect.Y - Prect.Height / 2;
                                    rect.Width = Prect.Width;
                                    rect.Height = Prect.Height;                                   

                                    m_xScreen.SetPanoramaLayoutPTZArea(rect, ok);

                                    if (ok)
                                    {
                                        bFirstLoadLayout = false;
                                    }
                                }

                                RequiredZoom = -1;
                            }
                        }
                    }

                    // Notify Message 와 같으면
                    if (CheckMovePos(ptz))
                    {
                        bPtzMovePending = false;
                    }

                    // The reported values are stored as current on every report, whether or not
                    // the area was redrawn, so the next comparison is against the latest report.
                    m_PanoramaLayoutMediator.SetCurrentPtzInfo(new PTZInfo()
                    {
                        horAngle = ptz.m_fPan,
                        verAngle = ptz.m_fTilt,
                        zoomRatio = ptz.m_fZoom
                    });
                }

            }
        }

        /// <summary>
        /// Returns null when no tile shows the camera or the tile gives no buffer. Otherwise a
        /// bitmap is built from the raw buffer, converted to BGRA by the mediator, and disposed
        /// afterwards. The buffer size is bitmap width × height × 4; for example, 1920x1080 gives
        /// 8,294,400.
        /// </summary>
        public PanoImage GetCaptureImage(Guid nCamUID)
        {
            PanoImage ret = new PanoImage();

            int width = 0;
            int height = 0;
            byte[] buffer = null;

            Tile tile = m_xScreen.GetTileFromCamUID(nCamUID);

            if (tile != null)
            {
                tile.GetCaptureImage(ref width, ref height, ref buffer);

                if (buffer != null)
                {
                    // Convert to Bitmap
                    System.Drawing.Bitmap bmp = CommonMenuControlLib.CommonFunction.CopyDataToBitmap(width, height, buffer);

                    byte[] convertedDepthImage = m_PanoramaLayoutMediator.ConvertBGRAImage(bmp);

                    ret = new PanoImage()
                    {
                        m_btFrame = convertedDepthImage,
                        m_nBufferSize = bmp.Width * bmp.Height * 4,
                        m_nHeight = height,
                        m_nWidth = width
                    };
                    bmp.Dispose();
                    return ret;
                }
            }

            return null;
        }

        /// <summary>
        /// Sends an absolute-PTZ activate or inactivate command for the camera. m_bGetAbsPtz is set
        /// to the requested state before the request goes out.
        /// </summary>
        public void ReqStartAbsPTZ(Guid nCamUID, bool bStart)
        {
            RequestObj Req = new RequestObj(REQ_TYPE.MONITOR_PTZ_CONTROL);
            PtzCtrl ptzCmd = new PtzCtrl();
            ptzCmd.Uuid = nCamUID;
            ptzCmd.m_nCommand = PTZ_COMMAND.PTZ_ABSOLUTE;

            if (bStart)
                ptzCmd.m_nAction = PTZ_ACTION.ACTIVATE_ABS;
            else
                ptzCmd.m_nAction = PTZ_ACTION.INACTIVATE_ABS;

            m_bGetAbsPtz = bStart;

            Req.m_lstData.Add(ptzCmd);

            Request(ref Req);
        }
		#endregion

    }
}
