/*
 * Routes controller commands (ControllerCtrl objects) to the mini VMM, the layout tree, the
 * selected XScreen or the mouse cursor. It also handles event-table changes, confirmed-log
 * updates, incoming media and request responses for the live view. Evt_Controller_Command is the
 * dispatcher: the mini VMM flag and the controller model decide whether it acts itself or hands
 * off to Evt_ControlToTree, Evt_ControlToXScreen or Evt_ControlMouse. The screen list m_lstScreen
 * is guarded by a lock, so readers lock it and then work on an array copy. Methods that touch
 * controls check InvokeRequired and re-enter themselves on the UI thread through Invoke, and media
 * and responses reach an XScreen by matching its screen ID in GetXScreen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;

using LogLib;
using XScreenCtrl;
using CommonLib;
using CommonLib.Channels;
using CommonMultiMonitor;
using CommonMessageForms;
using VirtualMatrixControl;
using CommonCustomControlLib;
using System.Net.NetworkInformation;
using CommonLib.Control;
using CommonCustomControlLib.Class;
using CommonCustomControlLib.CustomControls.Event;
using CommonLib.Channels.Entities;

namespace DllLiveViewMan {
    public partial class LiveViewMan : DockingCustomForm {

        /// <summary>
        /// Lets Evt_ControlToTree re-enter itself through Invoke when it is called off the UI
        /// thread.
        /// </summary>
        private delegate void DeleEvt_ControlToTree(ControllerCtrl ctrl);

        /// <summary>
        /// Entry point for controller commands; each command ends up at one target chosen by
        /// command, mini VMM state and controller model.
        /// </summary>
        void Evt_Controller_Command(EventObj EvtObj) {
            // The first data item must be a ControllerCtrl; an empty list or any other payload
            // type is ignored.
            if (EvtObj.m_lstData.Count > 0  && EvtObj.m_lstData[0].GetType() == typeof(ControllerCtrl)) {
                ControllerCtrl Ctrl = (ControllerCtrl)EvtObj.m_lstData[0];
                switch (Ctrl.m_nCommand) { 

                    // These commands are not handled by this view and return without effect.
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_LAYOUT_SEQ_MODE:
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_UNUSED_COMMAND1:
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_PIP_BACKUP:
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_PIP_TOP:
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_PIP_BOTTOM:
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_PIP_LEFT:
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_PIP_RIGHT:
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_PIP_SCALE:
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_PIP_MOVE:
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_PIP_CANCEL:
                        return;
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_LAYOUT://레이아웃 선택
                        // In mini VMM mode every model except SIMPLE sets the layout on the mini
                        // VMM. The tree turns the controller index into a layout UID, and the data
                        // center turns that into a Layout. A missing mini VMM, an unknown index
                        // (empty Guid) or a config that is not a Layout each end the command
                        // silently.
                        if (m_bOnMiniVmm && m_DataCenter.SysInfo.m_nControllerModel != CONTROLLER_MODEL.CONTROLLER_MODEL_SIMPLE) {
                            if (m_MiniVMM == null)
                                return;

                            Guid stUID = m_TreeCtrl.GetLayoutUID(Ctrl.m_nIndex);
                            if (stUID == Guid.Empty)
                                return;

                            Layout layout = m_DataCenter.GetConfig(stUID) as Layout;
                            if (layout == null)
                                return;
                            m_MiniVMM.SetLayoutBySystemKeyboard(layout);
                        }else
                            Evt_ControlToTree(Ctrl);
                    break;
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_MODE://라이브/플레이백 모드
                        // Only AVM and MATRIX models switch the mini VMM on or off. The menu flag
                        // is set before the run event is raised, and nothing is toggled when the
                        // view is already in the requested state. The tree is updated for every
                        // model afterwards.
                        if ((m_DataCenter.SysInfo.m_nControllerModel == CONTROLLER_MODEL.CONTROLLER_MODEL_AVM
                            || m_DataCenter.SysInfo.m_nControllerModel == CONTROLLER_MODEL.CONTROLLER_MODEL_MATRIX)) {
                            if (Ctrl.m_nTargetMode == CONTROLLER_TARGET_MODE.CONTROLLER_TARGET_MODE_VMM) {
                                if (!m_bOnMiniVmm) {
                                    string changeVMM = "1";
                                    ViewMenu.bVMMRunning = true;
                                    ViewMenu_VMMRunEvent(changeVMM, EventArgs.Empty);
                                }
                            } else if (Ctrl.m_nTargetMode == CONTROLLER_TARGET_MODE.CONTROLLER_TARGET_MODE_LIVE) {
                                if (m_bOnMiniVmm) {
                                    string changeVMM = "0";
                                    ViewMenu.bVMMRunning = false;
                                    ViewMenu_VMMRunEvent(changeVMM, EventArgs.Empty);
                                }
                            }
                        }
                        Evt_ControlToTree(Ctrl);
                        break;
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_ALL_CLEAR_MONITOR:
                        Evt_ControlToTree(Ctrl);
                        break;
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_LAYOUT_DISPLAYMODE:
                        // With the mini VMM on and a MATRIX or AVM model, the index goes to the
                        // mini VMM as a layout pattern number. Every other combination goes to the
                        // selected XScreen, which maps the index to an NxN grid.
                        if (m_bOnMiniVmm) {
                            if (m_DataCenter.SysInfo.m_nControllerModel == CONTROLLER_MODEL.CONTROLLER_MODEL_MATRIX
                               || m_DataCenter.SysInfo.m_nControllerModel == CONTROLLER_MODEL.CONTROLLER_MODEL_AVM) {
                                m_MiniVMM.SetLayoutPatternBySystemKeyboard((int)Ctrl.m_nIndex);
                        }else
                                    Evt_ControlToXScreen(Ctrl);
                        } else
                            Evt_ControlToXScreen(Ctrl);
                        break;
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_MEDIA_OPEN:
                        // With the mini VMM on and a MATRIX or AVM model, the index is resolved as
                        // a camera shortcut and opened in the mini VMM. The PTZ panel is then
                        // activated for that camera.
                        if (m_bOnMiniVmm) {
                            if (m_DataCenter.SysInfo.m_nControllerModel == CONTROLLER_MODEL.CONTROLLER_MODEL_MATRIX
                                   || m_DataCenter.SysInfo.m_nControllerModel == CONTROLLER_MODEL.CONTROLLER_MODEL_AVM) {
                            // The index becomes a shortcut string, for example 12 becomes "12".
                            Guid MediaOpenCamUUID = GetShortCutCameraUID(""+Ctrl.m_nIndex);
                            m_MiniVMM.MediaOpen(MediaOpenCamUUID);

                            // The PTZ panel gets a default TileStatus when the camera is unknown
                            // or not connected. Only a connected camera fills in its UID, media
                            // stream type, PTZ capability and connect flag.
                            TileStatus camStatus = new TileStatus();

                            Camera cam = m_DataCenter.GetChannel(MediaOpenCamUUID) as Camera;
                            if (cam != null && (cam.Status & (ulong)ENTITY_STATUS.STATUS_CONNECTED) > 0) {
                                camStatus.m_CamUuid = MediaOpenCamUUID;
                                camStatus.m_bFishEyeDewarpOn = false;
                                camStatus.m_nStreamType = STREAM_TYPE.STREAM_TYPE_MEDIA;
                                camStatus.m_nPtzCapV2 = cam.m_nPtzCap ^ PTZ_CAP_TYPE.PTZ_CAP_TYPE_MAXIMUM_ANALOG_DECODER_NUM;
                                camStatus.m_bConnect = true;
                            }

                            m_TreeCtrl.Ptzctrlpanel.ActivatePTZcontrol(xScreen, camStatus);
                        }else
                                    Evt_ControlToXScreen(Ctrl);
                        }
                        else
                            Evt_ControlToXScreen(Ctrl);
                        break;
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_ALL_CLEAR_CAM:
                        // A MATRIX or AVM mini VMM clears event status through the mini VMM. Other
                        // cases reset events only on the selected XScreen.
                        if (m_bOnMiniVmm) {
                            if (m_DataCenter.SysInfo.m_nControllerModel == CONTROLLER_MODEL.CONTROLLER_MODEL_MATRIX
                                || m_DataCenter.SysInfo.m_nControllerModel == CONTROLLER_MODEL.CONTROLLER_MODEL_AVM) {
                                if (m_MiniVMM == null)
                                    return;
                                m_MiniVMM.EventAllClearBySystemKeyboard();
                                return;
                            } else
                                Evt_ControlToXScreen(Ctrl);
                        } else
                            Evt_ControlToXScreen(Ctrl);
                        break;
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_TILE:
                        // Index -1 means a joystick move, with the sub-command giving the
                        // direction. Any other index selects that tile directly on the mini VMM.
                        if (m_bOnMiniVmm && m_DataCenter.SysInfo.m_nControllerModel != CONTROLLER_MODEL.CONTROLLER_MODEL_SIMPLE) {
                            if (Ctrl.m_nIndex == -1) {
                                m_MiniVMM.MoveTileSelection(Ctrl.m_nSubCommand);
                                return;
                            }
                            m_MiniVMM.SetVMTile(Ctrl.m_nIndex);
                            return;
                        } else
                        Evt_ControlToXScreen(Ctrl);
                        break;
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_FULL_SCREEN:
                        Evt_ControlToXScreen(Ctrl);
                        break;
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_BACKUP_ADD:
                        Evt_ControlToXScreen(Ctrl);
                        break;
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_MONITOR_SELECTION:
                        // There are three paths. MATRIX with the mini VMM selects a wall monitor
                        // by index. Other non-SIMPLE models with the mini VMM step to the previous
                        // or next wall monitor on UP or DOWN and ignore other sub-commands. MATRIX
                        // without the mini VMM selects tile 1 of the XScreen whose ID equals the
                        // index.
                        if (m_bOnMiniVmm && m_DataCenter.SysInfo.m_nControllerModel != CONTROLLER_MODEL.CONTROLLER_MODEL_SIMPLE) {
                            if (m_DataCenter.SysInfo.m_nControllerModel == CONTROLLER_MODEL.CONTROLLER_MODEL_MATRIX) {
                                m_MiniVMM.SelectWallMonitor((int)Ctrl.m_nIndex);
                                return;
                            } else {
                                if (Ctrl.m_nSubCommand == CONTROLLER_SUBCOMMAND.CONTROLLER_SUBCOMMAND_UP) {
                                    m_MiniVMM.SelectedPreWallMonitor();
                                    return;
                                } else if (Ctrl.m_nSubCommand == CONTROLLER_SUBCOMMAND.CONTROLLER_SUBCOMMAND_DOWN) {
                                    m_MiniVMM.SelectedNextWallMonitor();
                                    return;
                                }
                            }
                        } else if (m_DataCenter.SysInfo.m_nControllerModel == CONTROLLER_MODEL.CONTROLLER_MODEL_MATRIX) {
                            // The list is copied under its lock so the search runs without holding
                            // it. An index that matches no screen does nothing.
                            XScreen[] screens = null;
                            lock (m_lstScreen) {
                                screens = m_lstScreen.ToArray();
                            }

                            if (screens == null)
                                return;

                            for (int i = 0; i < screens.Length; i++) {
                                if (screens[i].nScreenID == Ctrl.m_nIndex) {
                                    screens[i].SelectTileWithTileID(1);
                                    return;
                                }
                            }

                        }else
                            Evt_ControlToXScreen(Ctrl);
                        break;
                    // All three joystick axes are passed to Evt_ControlMouse, which turns them
                    // into cursor moves or mouse button events.
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_JOYSTIC_X:
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_JOYSTIC_Y:
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_JOYSTIC_Z:
                        Evt_ControlMouse(Ctrl);
                        break;

                    // Advances the tour on a selected screen whose selected tile is streaming a
                    // tour. That screen receives a NEXT_TOUR command wrapped as a live device
                    // event. The loop stops at the first such screen; if none qualifies, the
                    // command has no effect.
                    case CONTROLLER_COMMAND.CONTROLLER_COMMAND_TOUR_MODE:
                    {
                        XScreen[] screens = null;
                        lock (m_lstScreen) {
                            screens = m_lstScreen.ToArray();
                        }
                        if (screens != null) {
                            for (int i = 0; i < screens.Length; i++) {
                                if (screens[i].bSelectedScreen) {
                                    TileStatus selCamSts = screens[i].GetSelectedTileStatus();
                                    if (selCamSts.m_nStreamType == STREAM_TYPE.STREAM_TYPE_TOUR) {
                                        EventObj obj = new EventObj();
                                        obj.m_nCommand = EVENT_TYPE.EVENT_TYPE_LIVE_DEVICE;
                                        ControllerCtrl ctrl = new ControllerCtrl();
                                        ctrl.m_nCommand = CONTROLLER_COMMAND.CONTROLLER_COMMAND_NEXT_TOUR;

                                        obj.m_lstData.Add(ctrl);

                                        screens[i].OnEvent(obj);
                                        return;
                                    }

                                }
                            }
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Called from another thread, it re-invokes itself synchronously on the UI thread and
        /// returns. Only MODE and LAYOUT change the tree, and only after the tree's handle exists;
        /// other commands pass through without effect.
        /// </summary>
        public void Evt_ControlToTree(ControllerCtrl ctrl) {
            if (this.InvokeRequired) {
                DeleEvt_ControlToTree delEvt_ControlToTree = new DeleEvt_ControlToTree(Evt_ControlToTree);
                this.Invoke(delEvt_ControlToTree, new object[] { ctrl });
                return;
            }

            try {
                if (m_TreeCtrl.IsHandleCreated) {
                    switch (ctrl.m_nCommand) { 
                        case CONTROLLER_COMMAND.CONTROLLER_COMMAND_MODE:
                            m_TreeCtrl.Set_LayoutControlMode(ctrl.m_nMode);
                            break;
                        case CONTROLLER_COMMAND.CONTROLLER_COMMAND_LAYOUT:
                            m_TreeCtrl.Set_SelectLayoutByController(ctrl.m_nIndex);
                            break;
                    }
                }
            } catch (Exception ex) {
                // Exceptions are logged here and not rethrown, so a failing tree update never
                // reaches the dispatcher.
                LogManager.OutputDebugString(LOG_TYPE.LOG_ERROR, this , String.Format("[EXCEPTION]  LiveViewForm.NotifyToTree : {0} ", ex.Message),SUB_LOG_TYPE.EXCEPTION);

            }
        }

        /// <summary>
        /// Applies a controller command to the first screen in m_lstScreen that reports itself
        /// selected. When no screen is selected, every command is dropped.
        /// </summary>
        public void Evt_ControlToXScreen(ControllerCtrl ctrl) {
            XScreen[] screens = null;
            lock (this.m_lstScreen) {
                screens = this.m_lstScreen.ToArray();
            }

            XScreen selectedXScreen = null;
            for (int i = 0; i < screens.Length; i++) {
                if (screens[i].bSelectedScreen) {
                    selectedXScreen = screens[i];
                    break;
                }
            }

            if (selectedXScreen == null)
                return;
            switch (ctrl.m_nCommand) { 
                case CONTROLLER_COMMAND.CONTROLLER_COMMAND_MONITOR_SELECTION://모니터 선택
                    // UP selects tile 1 of the screen before the selected one. With three screens
                    // and screens[2] selected, screens[1] receives the selection; on screens[0]
                    // nothing happens.
                    if (ctrl.m_nSubCommand == CONTROLLER_SUBCOMMAND.CONTROLLER_SUBCOMMAND_UP) {
                        if (screens == null)
                            return;
                        for (int i = 0; i < screens.Length; i++) {
                            if (screens[i].bSelectedScreen && i>0) {
                                screens[i-1].SelectTileWithTileID(1);
                                return;
                            }
                        }
                        return;

                    } else if (ctrl.m_nSubCommand == CONTROLLER_SUBCOMMAND.CONTROLLER_SUBCOMMAND_DOWN) {
                        if (screens == null)
                            return;
                        // DOWN needs a following screen. With three screens, i <= Length-2 allows
                        // i = 0 or 1, so a selected screens[1] passes to screens[2] while a
                        // selected screens[2] stays put.
                        for (int i = 0; i < screens.Length; i++) {
                            if (screens[i].bSelectedScreen && i <= screens.Length-2) {
                                screens[i+1].SelectTileWithTileID(1);
                                return;
                            }
                        }
                    }
                    return;
                case CONTROLLER_COMMAND.CONTROLLER_COMMAND_BACKUP_ADD:
                    if (selectedXScreen == null)
                        return;
                    selectedXScreen.Req_AddBookMarkByController();
                    break;
                case CONTROLLER_COMMAND.CONTROLLER_COMMAND_FULL_SCREEN:
                    if (selectedXScreen == null)
                        return;
                    selectedXScreen.SetFullScreenByController();
                    break;
                case CONTROLLER_COMMAND.CONTROLLER_COMMAND_ALL_CLEAR_CAM:
                    if(selectedXScreen == null)
                        return;
                    selectedXScreen.ResetEventStatus();
                    break;
                case CONTROLLER_COMMAND.CONTROLLER_COMMAND_MEDIA_OPEN:
                    // An unmatched shortcut yields an empty Guid, and then no request is made.
                    // Otherwise one media request for that camera is opened in the selected tile
                    // of the selected screen.
                    Guid stUID = GetShortCutCameraUID(""+ctrl.m_nIndex);
                    if ((selectedXScreen != null) && (stUID != Guid.Empty)) {
                        List<MediaReq> lstMediaReq = new List<MediaReq>();
                        MediaReq Stream = new MediaReq();
                        Stream.Uuid = stUID;
                        Stream.m_nStreamType = STREAM_TYPE.STREAM_TYPE_MEDIA;
                        Stream.m_nScreenID = selectedXScreen.nScreenID;
                        lstMediaReq.Add(Stream);

                        selectedXScreen.MediaOpen_FromSelectedTile(ref lstMediaReq);
                    }
                    break;
                case CONTROLLER_COMMAND.CONTROLLER_COMMAND_TILE://타일 선택

                    if (selectedXScreen == null)
                        return;
                    // -1 means a joystick-driven move using the sub-command. Other indexes are
                    // 1-based, so 3 selects tile index 2, and 0 or negative values are ignored.
                    if (ctrl.m_nIndex == -1) {
                        selectedXScreen.SelectTileByJoystic(ctrl.m_nSubCommand);
                        return;
                    }

                    if (ctrl.m_nIndex <= 0)
                        return;
                    selectedXScreen.SelectTileWithTileIndex((int)ctrl.m_nIndex - 1);
                    break;

                case CONTROLLER_COMMAND.CONTROLLER_COMMAND_LAYOUT_DISPLAYMODE://레이아웃 모드
                    if (selectedXScreen == null)
                        return;
                    // Each display-mode value maps to one grid pattern. A value that matches none
                    // leaves the layout unchanged.
                    if (ctrl.m_nIndex == (int)CONTROLLER_TARGET_DISPLAYMODE.CONTROLLER_TARGET_DISPLAYMODE_1) {
                        selectedXScreen.SetLayoutPattern(LAYOUT_PATTERN.LAYOUT_PATTERN_1X1);
                    }
                    if (ctrl.m_nIndex == (int)CONTROLLER_TARGET_DISPLAYMODE.CONTROLLER_TARGET_DISPLAYMODE_4) {
                        selectedXScreen.SetLayoutPattern(LAYOUT_PATTERN.LAYOUT_PATTERN_2X2);
                    }
                    if (ctrl.m_nIndex == (int)CONTROLLER_TARGET_DISPLAYMODE.CONTROLLER_TARGET_DISPLAYMODE_9) {
                        selectedXScreen.SetLayoutPattern(LAYOUT_PATTERN.LAYOUT_PATTERN_3X3);
                    }
                    if (ctrl.m_nIndex == (int)CONTROLLER_TARGET_DISPLAYMODE.CONTROLLER_TARGET_DISPLAYMODE_16) {
                        selectedXScreen.SetLayoutPattern(LAYOUT_PATTERN.LAYOUT_PATTERN_4X4);
                    }
                    if (ctrl.m_nIndex == (int)CONTROLLER_TARGET_DISPLAYMODE.CONTROLLER_TARGET_DISPLAYMODE_25) {
                        selectedXScreen.SetLayoutPattern(LAYOUT_PATTERN.LAYOUT_PATTERN_5X5);
                    }
                    if (ctrl.m_nIndex == (int)CONTROLLER_TARGET_DISPLAYMODE.CONTROLLER_TARGET_DISPLAYMODE_36) {
                        selectedXScreen.SetLayoutPattern(LAYOUT_PATTERN.LAYOUT_PATTERN_6X6);
                    }
                    if (ctrl.m_nIndex == (int)CONTROLLER_TARGET_DISPLAYMODE.CONTROLLER_TARGET_DISPLAYMODE_48) {
                        selectedXScreen.SetLayoutPattern(LAYOUT_PATTERN.LAYOUT_PATTERN_7X7);
                    }
                    if (ctrl.m_nIndex == (int)CONTROLLER_TARGET_DISPLAYMODE.CONTROLLER_TARGET_DISPLAYMODE_64) {
                        selectedXScreen.SetLayoutPattern(LAYOUT_PATTERN.LAYOUT_PATTERN_8X8);
                    }

                    break;
            }
        }

        /// <summary>
        /// Translates joystick axes into mouse input. X shifts the cursor by the controller's
        /// offsets. Y and Z press a button on UP and release it on any other sub-command, and Z
        /// uses the right button.
        /// </summary>
        public void Evt_ControlMouse(ControllerCtrl ctrl) {
            switch (ctrl.m_nCommand) { 
                case CONTROLLER_COMMAND.CONTROLLER_COMMAND_JOYSTIC_X:
                    {
                        Point p = System.Windows.Forms.Cursor.Position;
                        // The move is relative to the current position: at (100, 200) with m_nX =
                        // 5 and m_nY = -3, the cursor goes to (105, 197).
                        Win32API.SetCursorPos(p.X + ctrl.m_nX, Cursor.Position.Y + ctrl.m_nY);
                    }
                    break;

                case CONTROLLER_COMMAND.CONTROLLER_COMMAND_JOYSTIC_Y:
                    if (ctrl.m_nSubCommand == CONTROLLER_SUBCOMMAND.CONTROLLER_SUBCOMMAND_UP) {
                        // The press on UP and the matching release otherwise let a held joystick
                        // act as a held mouse button.
                        Win32API.mouse_event(0x0002, 0, 0, 0, 0);
                    } else {
                        Win32API.mouse_event(0x0004, 0, 0, 0, 0);
                    }
                    break;

                case CONTROLLER_COMMAND.CONTROLLER_COMMAND_JOYSTIC_Z :
                    if (ctrl.m_nSubCommand == CONTROLLER_SUBCOMMAND.CONTROLLER_SUBCOMMAND_UP) {
                        Win32API.mouse_event(Win32API.MOUSEEVENTF_RIGHTDOWN, 0, 0, 0, 0);
                    } else {
                        Win32API.mouse_event(Win32API.MOUSEEVENTF_RIGHTUP, 0, 0, 0, 0);
                    }
                    break;
            }
        }




        /// <summary>
        /// Rebuilds the event-type tree nodes and refreshes their text, then adds each EventInfo
        /// from an EventTable payload to the log manager.
        /// </summary>
        public int AddEventTable(EventObj EvtObj) {

            // Off the UI thread, it re-enters through Invoke and returns success regardless of
            // what the inner call returned.
            if (RealTimeEvtScrollTree.InvokeRequired) {
                IManager.DeleOnEvent OnEvent = new IManager.DeleOnEvent(AddEventTable);
                this.Invoke(OnEvent, new object[] { EvtObj });
                return (int)ERROR.MOST_ERROR_SUCCESS;
            }

            EventType.InsertCustomTreeNode(ref RealTimeEvtScrollTree);
            // Already on the UI thread here, so ChangedEventTable only refreshes the tree text.
            ChangedEventTable(EvtObj);

            // A payload that is not an EventTable still gets the tree refresh above.
            if (EvtObj.m_lstData.Count == 0 || EvtObj.m_lstData[0].GetType() != typeof(EventTable))
                return (int)ERROR.MOST_ERROR_SUCCESS;

            EventTable EvtTable = (EventTable)EvtObj.m_lstData[0];
            List<EventInfo> lstEvent = EvtTable.GetList();
            foreach (EventInfo Info in lstEvent) {
                m_LogManager.AddEventTableInfo(Info);
            }
            return (int)ERROR.MOST_ERROR_SUCCESS;
        }

        /// <summary>
        /// Mirror of AddEventTable for removals: the tree is rebuilt and its text refreshed before
        /// each listed EventInfo is removed from the log manager.
        /// </summary>
        public int DeleteEventTable(EventObj EvtObj) {
            if (RealTimeEvtScrollTree.InvokeRequired) {
                IManager.DeleOnEvent OnEvent = new IManager.DeleOnEvent(DeleteEventTable);
                this.Invoke(OnEvent, new object[] { EvtObj });
                return (int)ERROR.MOST_ERROR_SUCCESS;
            }

            EventType.InsertCustomTreeNode(ref RealTimeEvtScrollTree);
            m_LogManager.UpdateEventTypeTreeText();

            if (EvtObj.m_lstData.Count == 0 || EvtObj.m_lstData[0].GetType() != typeof(EventTable))
                return (int)ERROR.MOST_ERROR_SUCCESS;

            EventTable EvtTable = (EventTable)EvtObj.m_lstData[0];
            List<EventInfo> lstEvent = EvtTable.GetList();

            foreach (EventInfo Info in lstEvent) {
                m_LogManager.DeleteEventTableInfo(Info);
            }
            return (int)ERROR.MOST_ERROR_SUCCESS;
        }
        /// <summary>
        /// Only refreshes the event-type tree text; the event object is used solely to re-enter on
        /// the UI thread.
        /// </summary>
        public int ChangedEventTable(EventObj EvtObj) {
            if (RealTimeEvtScrollTree.InvokeRequired) {
                IManager.DeleOnEvent OnEvent = new IManager.DeleOnEvent(ChangedEventTable);
                this.Invoke(OnEvent, new object[] { EvtObj });
                return (int)ERROR.MOST_ERROR_SUCCESS;
            }
            m_LogManager.UpdateEventTypeTreeText();

            return (int)ERROR.MOST_ERROR_SUCCESS;
        }

        /// <summary>
        /// Acts only when the action type has the bit with value 8 set. For each preset entry with
        /// a known camera, hybrid cameras get an IMV preset and fisheye cameras a fisheye preset.
        /// Other channel types are only traced, and unknown cameras are skipped.
        /// </summary>
        public void MoveIMVPreset(EventActionInfo EvtActInfo) {
            if ((EvtActInfo.m_nActionType & 8u) == 8u) {
                Guid stCameraUID = Guid.Empty;
                float nPan = 0.0f;
                float nTilt = 0.0f;
                float nZoom = 0.0f;
                for (int i = 0; i < EvtActInfo.m_MetaInfo.m_lstImmvPresetInfo.Count; i++) {
                    Camera cam = m_DataCenter.GetChannel(EvtActInfo.m_MetaInfo.m_lstImmvPresetInfo[i].m_nCamGUID) as Camera;

                    if (cam != null && cam.ChannelSubType == CHANNEL_SUB_TYPE.CHANNEL_SUB_TYPE_HYBIRD) {
                        // Pan, tilt and zoom are read from the same entry as the camera, so each
                        // call uses that camera's own preset.
                        stCameraUID = EvtActInfo.m_MetaInfo.m_lstImmvPresetInfo[i].m_nCamGUID;
                        nPan = EvtActInfo.m_MetaInfo.m_lstImmvPresetInfo[i].m_PresetInfo.m_nPan;
                        nTilt = EvtActInfo.m_MetaInfo.m_lstImmvPresetInfo[i].m_PresetInfo.m_nTilt;
                        nZoom = EvtActInfo.m_MetaInfo.m_lstImmvPresetInfo[i].m_PresetInfo.m_nZoom;
                        // The preset goes to the main screen first and then to each non-null
                        // multi-monitor form.
                        xScreen.SetIMVPresetWithCamUID(stCameraUID, nPan, nTilt, nZoom);

                        if (m_frmMonitor != null) {
                            foreach (FormMultipleMonitor m in m_frmMonitor) {
                                if (m != null)
                                    m.xScreen.SetIMVPresetWithCamUID(stCameraUID, nPan, nTilt, nZoom);
                            }
                        }
                    }else if (cam != null && cam.ChannelSubType == CHANNEL_SUB_TYPE.CHANNEL_SUB_TYPE_FISHEYE) {
                        stCameraUID = EvtActInfo.m_MetaInfo.m_lstImmvPresetInfo[i].m_nCamGUID;
                        nPan = EvtActInfo.m_MetaInfo.m_lstImmvPresetInfo[i].m_PresetInfo.m_nPan;
                        nTilt = EvtActInfo.m_MetaInfo.m_lstImmvPresetInfo[i].m_PresetInfo.m_nTilt;
                        nZoom = EvtActInfo.m_MetaInfo.m_lstImmvPresetInfo[i].m_PresetInfo.m_nZoom;
                        xScreen.SetFisheyePresetWithCamUID(stCameraUID, nPan, nTilt, nZoom);

                        if (m_frmMonitor != null) {
                            foreach (FormMultipleMonitor m in m_frmMonitor) {
                                if (m != null) 
                                    m.xScreen.SetFisheyePresetWithCamUID(stCameraUID, nPan, nTilt, nZoom);
                            }
                        }
                    }else if(cam != null){
                        Trace.WriteLine(string.Format("---> [LIVE] cam.ChannelType = {0}", cam.ChannelType));
                    }

                }
            }
        }

        /// <summary>
        /// Maps a status keyword to its localized text and accepts both casings for Log and New.
        /// Any other string yields null.
        /// </summary>
        private string GetStatusText(string str) {
            if (str == "Confirmed")
                return CommonLanguage.GetText("IDS_CMS_EVENT_CONFIRMED");
            else if (str == "Log" || str == "LOG") {
                return CommonLanguage.GetText("IDS_CMS_LOG");

            } else if(str == "NEW" || str == "New"){
                return CommonLanguage.GetText("IDS_CMS_NEW");

            }else
                return null;

        }

        private delegate void SetNotifyConfirmedStatusDelegate(EventObj EvtObj);
        
        /// <summary>
        /// Marks the list-view row of a confirmed Log as Confirmed, with user, time, description
        /// and keyword, on the UI thread.
        /// </summary>
        public void SetNotifyConfirmedStatus(EventObj EvtObj) {

            if (m_DataListView.InvokeRequired) {
                SetNotifyConfirmedStatusDelegate OnEvent = new SetNotifyConfirmedStatusDelegate(SetNotifyConfirmedStatus);
                this.Invoke(OnEvent, new object[] { EvtObj });
                return;
            }

            Log log;

            // The first payload item must be a Log; anything else returns without change.
            if (EvtObj.m_lstData[0].GetType() == typeof(Log)) {
                log = EvtObj.m_lstData[0] as Log;
                if (log == null)
                    return;

            } else {
                return;
            }
            EventLogTagObj logTagObj = new EventLogTagObj();
            logTagObj.m_nUID = log.Uuid;
            logTagObj.m_strStatus = "Confirmed";
            logTagObj.m_strStatusText = GetStatusText(logTagObj.m_strStatus);
            logTagObj.m_nLogUid = log.m_nLogID;
            logTagObj.m_strUser = log.m_strUser;
            logTagObj.DtConfirmTime = log.m_tConfirmTime;
            logTagObj.m_strConFirmDescription = log.m_strDescription;

            // The keyword must parse as a whole number; a non-numeric keyword returns before the
            // list view is touched.
            int iKeyword = 0;
            bool bRst = int.TryParse(log.m_strKeyword, out iKeyword);
            if(bRst == false)
                return;

            // Without the confirm menu item, only keywords 1, 2 and 4 get fixed labels, and other
            // values stay unset. With it, the number is looked up in the configured confirm-type
            // dictionary and stays unset when absent.
            if (bConfirmMenuItem == false) {
                if (log.m_strKeyword == "1") //Normal
                    logTagObj.m_strKeyword = CommonLanguage.GetText("IDS_CMS_EVENT_NORMAL");
                else if (log.m_strKeyword == "2")
                    logTagObj.m_strKeyword = CommonLanguage.GetText("IDS_CMS_EVENT_ABNORMAL");
                else if (log.m_strKeyword == "4") //Etc로 출력
                    logTagObj.m_strKeyword = CommonLanguage.GetText("IDS_CMS_EVENT_ETC");
            }else if (bRst && m_DataCenter.SysInfo.m_dicConfirmTypeItem.ContainsKey((uint)iKeyword)) {
                logTagObj.m_strKeyword = m_DataCenter.SysInfo.m_dicConfirmTypeItem[(uint)iKeyword]; 
            }

            // Counters and tree text change only when the list view accepted the update and the
            // entry's confirm count is exactly 1. Entries with a higher count are not counted
            // again.
            if(m_DataListView.Update(logTagObj)) {
                if (logTagObj.nConfirmCount == 1) {
                    // The unit type comes from the event table. For an unknown event type the
                    // count update is skipped, but the tree text is still refreshed.
                    EventInfo evtInfo = m_DataCenter.EvtTable.Get(logTagObj.m_nType);
                    if (evtInfo != null) {
                        m_LogManager.m_EvtCount.UpdtaeConfirmCount(logTagObj.m_nType, evtInfo.m_nUnitType);
                    }
                    m_LogManager.SetEventTypeTreeText(new List<Log>(){log});
                }
            }
        }

        /// <summary>
        /// Clears the log list and all thumbnails together.
        /// </summary>
        void SearchDataDelBt_Click(object sender, EventArgs e) {
            m_LogManager.Clear();
            ThumbnailList.DeleteAllThumbnail();
        }
        /// <summary>
        /// Flips the list view's scroll lock and the button state; the thumbnail list's fixed
        /// scroll follows the button's new toggle state.
        /// </summary>
        void ScrollLockBt_Click(object sender, EventArgs e) {
            m_DataListView.ScrollLock = !m_DataListView.ScrollLock;
            ScrollLockBt.ButtonToggled = !ScrollLockBt.ButtonToggled;
            ThumbnailList.IsFixScroll = ScrollLockBt.ButtonToggled;
        }

        /// <summary>
        /// Frames that carry metadata are stored as a POS receipt, stamped with the first frame's
        /// timestamp when that frame is not null. Other media goes to the XScreen with the matching
        /// screen ID.
        /// </summary>
        public override int OnMedia(MediaObj MedObj) {
            if (MedObj.m_lstFrame.Count != 0 && MedObj.m_MetaInfo != null && MedObj.m_MetaInfo.m_btMetaData != null) {
                MetaFrame FinalFrame = new MetaFrame();
                FinalFrame.m_btFrame = MedObj.m_MetaInfo.m_btMetaData;
                if (MedObj.m_lstFrame[0] != null) {
                    FinalFrame.m_nTimeStamp = MedObj.m_lstFrame[0].m_nTimeStamp;
                }
                // The metadata path does not stop here and falls through to the E_POINTER return
                // below. Only a found screen returns its own result.
                AddPosReceipt(MedObj.m_Uuid, FinalFrame);
            } else {
                XScreen screen = GetXScreen(MedObj.m_nScreenID);
                if (screen != null) {
                    return screen.OnMedia(MedObj);
                }
            }

            return (int)ERROR.MOST_ERROR_E_POINTER;
        }

        /// <summary>
        /// Marks the service started and starts the message thread before requesting the device
        /// list and then the system properties.
        /// </summary>
        public override int StartService() {
            m_nStatus = SERVICE_STATUS.SERVICE_STATUS_START;

            StartMsgThread();

            RequestObj BCReqObj = new RequestObj();
            BCReqObj.m_nCommand = REQ_TYPE.REQ_DEVICE_BASE;
            BCReqObj.m_nSubCommand = SUB_REQ_TYPE.REQ_DEVICE_GET;
            Request(ref BCReqObj);

            RequestObj ReqRecord = new RequestObj();
            ReqRecord.m_nCommand = REQ_TYPE.REQ_DEVICE_BASE;
            ReqRecord.m_nSubCommand = SUB_REQ_TYPE.REQ_SYSTEM_PROPERTY;
            Request(ref ReqRecord);

            return (int)ERROR.MOST_ERROR_SUCCESS;
        }

        /// <summary>
        /// Marks the service stopped before ending the message thread.
        /// </summary>
        public override int StopService() {
            m_nStatus = SERVICE_STATUS.SERVICE_STATUS_STOP;

            StopMsgThread();

            return (int)ERROR.MOST_ERROR_SUCCESS;
           
        }

        /// <summary>
        /// Rejects every input connection with an error code.
        /// </summary>
        public override int AcceptInput(IManager.IManInput Input) {
            return (int)ERROR.MOST_ERROR_ERROR;
        }

        /// <summary>
        /// Forwards a request to another manager's input after recording this manager as a
        /// requestor. Without a registered input for that manager type, it returns ERROR.
        /// </summary>
        private int RequestEx(ref RequestObj ReqObj, MAN_TYPE nDestManType) {
            IManager.IManInput Input = GetInput(nDestManType);
            if (Input == null)
                return (int)ERROR.MOST_ERROR_ERROR;

            ReqObj.PushRequestor(m_nManType);

            return Input.Request(ref ReqObj);
        }

        /// <summary>
        /// Linear search under the screen list lock; returns the first screen with the ID, or null
        /// when none matches.
        /// </summary>
        private XScreen GetXScreen(uint nScreenID) {
            lock (this.m_lstScreen) {
                foreach (XScreen screen in m_lstScreen) {
                    if (screen.nScreenID == nScreenID)
                        return screen;
                }
            }

            return null;
        }

        /// <summary>
        /// Every screen receives the event first, from a snapshot of the list. POS receipt open and
        /// close events then also open or close the checked POS metadata. Always returns success.
        /// </summary>
        public int Evt_DeviceConnect(EventObj EvtObj) {
            XScreen[] screens = null;
            lock (this.m_lstScreen) {
                screens = this.m_lstScreen.ToArray();
            }

            foreach (XScreen screen in screens) {
                screen.OnEvent(EvtObj);
            }

            if (EvtObj.m_nCommand == EVENT_TYPE.EVENT_TYPE_LIVE_POSRECEIPT) {
                RequestOpenCheckedPosMetadata(EvtObj);
            } else if (EvtObj.m_nCommand == EVENT_TYPE.EVENT_TYPE_LIVE_POSRECEIPT_CLOSE) {
                RequestCloseCheckedPosMetadata(EvtObj);
            }
            return (int)ERROR.MOST_ERROR_SUCCESS;
        }

        /// <summary>
        /// When the sequence playback popup is shown, it receives the response before the owning
        /// screen does. A screen ID that matches no screen returns E_POINTER.
        /// </summary>
        public int Res_MediaOpen(RequestObj ResObj) {
            if (m_bSeqPlayPopupShown)
                m_SeqPopup.OnResponse(ResObj);

            XScreen screen = GetXScreen(ResObj.m_nScreenID);
            if (screen == null)
                return (int)ERROR.MOST_ERROR_E_POINTER;

            return screen.OnResponse(ResObj);
        }

        /// <summary>
        /// Close responses follow the same routing as Res_MediaOpen.
        /// </summary>
        public int Res_MediaClose(RequestObj ResObj) {
            if (m_bSeqPlayPopupShown)
                m_SeqPopup.OnResponse(ResObj);

            XScreen screen = GetXScreen(ResObj.m_nScreenID);
            if (screen == null)
                return (int)ERROR.MOST_ERROR_E_POINTER;

            return screen.OnResponse(ResObj);
        }

        /// <summary>
        /// Talk responses go only to the screen named by the response's screen ID, with E_POINTER
        /// when none matches.
        /// </summary>
        public int Res_MediaTalk(RequestObj ResObj) {
            XScreen screen = GetXScreen(ResObj.m_nScreenID);
            if (screen == null)
                return (int)ERROR.MOST_ERROR_E_POINTER;

            return screen.OnResponse(ResObj);
        }

        /// <summary>
        /// IV rule responses are routed by screen ID the same way, without involving the sequence
        /// popup.
        /// </summary>
        public int Res_IVRuleInfo(RequestObj ResObj) {
            XScreen screen = GetXScreen(ResObj.m_nScreenID);
            if (screen == null)
                return (int)ERROR.MOST_ERROR_E_POINTER;

            return screen.OnResponse(ResObj);
        }

        /// <summary>
        /// Record responses are routed by screen ID the same way, returning E_POINTER for an
        /// unknown screen.
        /// </summary>
        public int Res_DeviceRecord(RequestObj ResObj) {
            XScreen screen = GetXScreen(ResObj.m_nScreenID);
            if (screen == null)
                return (int)ERROR.MOST_ERROR_E_POINTER;

            return screen.OnResponse(ResObj);
        }
    }
}
