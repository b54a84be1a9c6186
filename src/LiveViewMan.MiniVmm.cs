using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.ExceptionServices;
using System.Security;

using CommonMenuControlLib;
using CommonLib;
using CommonLib.Channels;
using CommonLib.Control;
using CommonLib.Channels.Entities; // for postype enum

using CommonModuleLib;
using CommonCustomControlLib;
using XScreenCtrl;
using VirtualMatrixControl;
using LogLib;

using Microsoft.Win32;
using System.Xml.Serialization;
using System.Xml.XPath;
using CommonCustomControlLib.CustomControls.Event;

using CommonMessageForms;
using System.Windows.Forms.Integration;

namespace DllLiveViewMan
{
    public partial class LiveViewMan : DockingCustomForm
    {
        private void m_miniVMMPanel2_SizeChanged(object sender, EventArgs e)
        {
            if (m_bOnMiniVmm)
            {
                if (FullPanel.Controls.Count > 0)
                {
                    if (FullPanel.Controls[0].GetType() == typeof(SplitContainer))
                        return;
                }
                m_xScreen.HoldXScreenDisplay();
                m_LiveSplitContainer.SetBounds(0, 0, ((SplitterPanel)sender).Bounds.Width - 3, ((SplitterPanel)sender).Bounds.Height);
            }
        }

        public class SequenceInfo
        {
            public int nMonitorNumber;
            public bool bEnable = true;
            public int nSequence;
            public int nSequenceDuration;
            public List<Layout> lstLayout = new List<Layout>();
        };

        public void LayoutItemDrag(object sender, EventArgs e)
        {
            if ((sender as string) != null)
            {
                BaseConfig Config = m_DataCenter.GetConfig(Guid.Parse(sender as string));

                if (Config == null)
                {
                    return ;
                }

                if ((Config as Layout) == null)
                {
                    return ;
                }
                this.DoDragDrop(Config, DragDropEffects.Copy);
            }

            return;
        }

       public void EventListItemDrag(object sender, EventArgs e)
       {
            DataGridViewRow row = (DataGridViewRow)sender;
            if (row.Tag == null || row.Tag.Equals("Empty_Cells") == true)
            {
                return;
            }

            EventLogTagObj obj = row.Tag as EventLogTagObj;
            if (obj == null)
                return;

            MediaReq req = new MediaReq();
            req.Uuid = obj.m_nUID;
            req.ParentUuid = obj.m_nDevUID;


            RequestObj ReqObj = new RequestObj();
            ReqObj.m_lstData.Add(req);

             this.DoDragDrop(ReqObj, DragDropEffects.Copy);
       }

       #region VirtualMatrix Control Function

       public void SVMC_Authority(bool bAuthority)
       {
           RequestObj req;

           if (bAuthority)
           {
               req = new RequestObj(REQ_TYPE.REQUEST_SET, SUB_REQ_TYPE.REQUEST_SVMC);
               this.Request(ref req);
           }
           else
           {
               req = new RequestObj(REQ_TYPE.REQUEST_CLOSE, SUB_REQ_TYPE.REQUEST_VM);
               this.Request(ref req);
           }
       }
       #endregion

        private void ShowVMControllerUI(string strShow)
        {
#if true
            if (m_bBroadCastOn)
            {
                string strWarning = Language.GetInstance().GetText("IDS_CMS_WARNING_MODE");
                strWarning = String.Format(strWarning, "Audio Broadcast");
                this.ShowMessageBox(strWarning);
                if(m_DataCenter.SysInfo.m_bUseDocking)
                {
                    LiveMenu.bVMMRunning = false;
                    LiveMenu.ResetVMMButton();
                }
                else
                {
                    ViewMenu.bVMMRunning = false;
                    ViewMenu.ResetVMMButton();
                }
                return;
            }
            else if (m_bPosOn)
            {
                string strTemp = Language.GetInstance().GetText("IDS_CMS_SHOW_EPOS") + " " + Language.GetInstance().GetText("IDS_CMS_MODE");
                string strWarning = Language.GetInstance().GetText("IDS_CMS_WARNING_MODE");
                strWarning = String.Format(strWarning, strTemp);
                this.ShowMessageBox(strWarning);
                if (m_DataCenter.SysInfo.m_bUseDocking)
                {
                    LiveMenu.bVMMRunning = false;
                    LiveMenu.ResetVMMButton();
                }
                else
                {
                    ViewMenu.bVMMRunning = false;
                    ViewMenu.ResetVMMButton();
                }
                return;
            }

            if (strShow == "0") //mini VMM Hide
            {

                m_VerTreeFrame.Panel2.Controls.Remove(m_miniVMMSplitContainer);

                m_miniVMMSplitContainer.Panel2.Controls.Remove(m_LiveSplitContainer);
                
                m_VerTreeFrame.Panel2.Controls.Add(m_LiveSplitContainer);
                m_LiveSplitContainer.Size = new System.Drawing.Size(m_VerTreeFrame.Panel2.Width - 2, m_VerTreeFrame.Panel2.Height - LiveMenu.Height - 3);
                m_LiveSplitContainer.Location = m_ptOrgxScreenPos;

                this.SVMC_Authority(false);
                m_bOnMiniVmm = false;

                m_HorTopFrame.Panel1MinSize = 450;
                TileStatus tsTemp = this.xScreen.GetSelectedTileStatus();
                if (tsTemp != null)
                {
                    m_TreeCtrl.Ptzctrlpanel.ActivatePTZcontrol(this.xScreen, tsTemp);
                }

            }
            else if (strShow == "1")  // mini VMM Show
            {
                m_bOnMiniVmm = true;
                m_nOrgxScreenWidth = m_LiveSplitContainer.Size.Width;
                m_nOrgxScreenHeight = m_LiveSplitContainer.Size.Height;
                m_ptOrgxScreenPos.X = m_LiveSplitContainer.Location.X;
                m_ptOrgxScreenPos.Y = m_LiveSplitContainer.Location.Y;
                m_LiveSplitContainer.Location = new Point(0, 0);
                m_LiveSplitContainer.Size = new Size(m_miniVMMSplitContainer.Panel2.Width - 3, m_miniVMMSplitContainer.Panel2.Height);
                
                m_MiniVMM.SetUserGroupId(CurrentUserGroup.Uuid);

                m_VerTreeFrame.Panel2.Controls.Remove(m_LiveSplitContainer);

                m_miniVMMSplitContainer.Panel2.Controls.Add(m_LiveSplitContainer);

                m_VerTreeFrame.Panel2.Controls.Add(m_miniVMMSplitContainer);

                this.SVMC_Authority(true);

                m_HorTopFrame.Panel1MinSize = 530;
             }
#endif
        }

        void ViewMenu_VMMRunEvent(object sender, EventArgs e)
        {
            if ((sender as string) != null)
            {
                String strParam = sender as String;
                if (this.InvokeRequired)
                {
                    DeleShowVMControllerUI dele = new DeleShowVMControllerUI(this.ShowVMControllerUI);
                    this.Invoke(dele, new object[] { strParam });

                    return;
                }
                this.ShowVMControllerUI(strParam);
            }
        }

        private void CreateVMMContainer()
        {
            m_miniVMMSplitContainer.Size = new Size(m_VerTreeFrame.Panel2.Width, m_VerTreeFrame.Panel2.Height - 34);
            m_miniVMMSplitContainer.Orientation = Orientation.Vertical;
            m_miniVMMSplitContainer.SplitterDistance = 400;
            m_miniVMMSplitContainer.Location = new Point(3, 34);
            m_miniVMMSplitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_miniVMMSplitContainer.Panel2.SizeChanged += new EventHandler(m_miniVMMPanel2_SizeChanged);
            m_miniVMMSplitContainer.IsSplitterFixed = true;
            m_miniVMMSplitContainer.FixedPanel = FixedPanel.Panel1;

            m_MiniVMM.Size = new Size(m_miniVMMSplitContainer.Panel1.Width, m_miniVMMSplitContainer.Panel1.Height + 30);
            m_MiniVMM.Location = new Point(0, 0);
            m_MiniVMM.Dock = DockStyle.Fill;
            m_miniVMMSplitContainer.Panel1.Controls.Add(m_MiniVMM);
        }

        #region Spot Monitor
        #region Call Delegates

        public void VMController_MonitorCellClicked(object sender, System.EventArgs e)
        {
            Guid camGuid = (Guid)sender;
            Camera cam = m_DataCenter.GetChannel(camGuid) as Camera;
            TileStatus tStatus = new TileStatus();
            if (cam != null)
            {
                tStatus.m_CamUuid = camGuid;
                tStatus.m_bFishEyeDewarpOn = false; //false(0) for initial state
                tStatus.m_nStreamType = STREAM_TYPE.STREAM_TYPE_SUB;

                if (cam.m_nPtzCap != PTZ_CAP_TYPE.NONE)
                {
                    tStatus.m_nPtzCapV2 = cam.m_nPtzCap ^ PTZ_CAP_TYPE.FIXED_CONTROL;
                    tStatus.m_nUnitCapV2 = ENTITY_CAPABILITY.PTZ;
                }
                else
                {
                    tStatus.m_nPtzCapV2 = cam.m_nPtzCap;
                }

                if ((cam.Status & (ulong)ENTITY_STATUS.STATUS_CONNECTED) > 0)
                {
                    tStatus.m_bConnect = true;
                }

                tStatus.m_nUserCap = this.GetUserCap(cam.Uuid);
            }
            m_TreeCtrl.Ptzctrlpanel.ActivatePTZcontrol(this.xScreen, tStatus);
        }


        #endregion
        #endregion


        private static object m_SeqLock = new object();
       
        // set invoke function
        private delegate void DelegateChangeEposUi();
        private delegate int DeleSVMImportMonitor(RequestObj ResObj);
        private delegate void Del_ResetButton(object sender, EventArgs e);
        private delegate void DelegateCheckTreeControl(RequestObj ReqObj);
        private delegate void DelegateAddPosReceipt(UInt32 posId, MetaFrame metadata);
        private delegate void DelePTZAuthorityForm(int MessageNum);
        public delegate void DelegateSetText();
        private delegate void DeleShowVMControllerUI(string strShow);
        public delegate void delegateShowMessage();
        public struct EventListLanguage
        {
            public string Str_Device;
            public string Str_VideoLoss;
            public string Str_Alarm;
            public string Str_Motion;
            public string Str_EventType;
            public string Str_Description;
            public string Str_Devicetime;
            public string Str_Pctime;
            public string Str_Number;
            public string Str_User;
            public string Str_OccurDevice;
            public string Str_MotionDescription;
            public string Str_SensorDescription;
            public string Str_PassingDescription;
            public string Str_EnteringDescription;
            public string Str_AppearingDescription;
            public string Str_DisAppearingDescription;
            public string Str_VideoLossDescription;
            public string Str_SceneChangeDescription;
            public string Str_DeviceConnectDescription;
            public string Str_DeviceDisConnectDescription;
            public string Str_IVEventDescription;
            public string Str_LoginDescription;
            public string Str_LogOutDescription;
            public string Str_LocalRecStartDescription;
            public string Str_LocalRecStopDescription;
            public string Str_UiLockDescription;
            public string Str_UiUnLockDescription;
            public string Str_AddUserDescription;
            public string Str_AddUserGroupDescription;
            public string Str_DeleteUserDescription;
            public string Str_DeleteUserGroupDescription;
            public string Str_SystemConfigExportDescription;
            public string Str_SystemConfigImportDescription;
            public string Str_SystemConfigStartDescription;
            public string Str_SystemConfigStopDescription;
            public string Str_SystemEnterDescription;
            public string Str_SystemLeaveDescription;
            public string Str_SystemInitDescription;
            public string Str_VideoLossEndDescription;
            public string Str_BackupStartDescription;
            public string Str_BackupStopDescription;
            public string Str_AddDeviceDescription;
            public string Str_DeleteDescription;
            public string Str_DeviceTimeChangedDescription;
            public string Str_DiskFullDescription;
            public string Str_DiskFailDescription;
            public string Str_LiveTab;
            public string Str_Warning;
            public string Str_LayoutWarningText;
            public string Str_SequenceWarningText;
        }
		
	}
}
