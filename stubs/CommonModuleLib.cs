// Stand-in for the maker's CommonModuleLib library: MenuComponent, the side panel that holds the
// device and layout tree with its PTZ panel, the POS terminal tree and the broadcast panels.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonCustomControlLib;
using CommonLib;
using CommonLib.Channels;
using CommonLib.Control;
using CommonModuleLib.BroadCastPanel;
using XScreenCtrl;

namespace CommonModuleLib
{
    /// <summary>The PTZ panel under the tree; it keeps the tile it controls.</summary>
    public class PtzControlPanel : Panel
    {
        public bool bActivated;
        public TileStatus ActiveStatus;

        public void ActivatePTZcontrol(XScreen screen, TileStatus status)
        {
            bActivated = true;
            ActiveStatus = status;
        }

        public void DeactivatePTZcontrol()
        {
            bActivated = false;
            ActiveStatus = null;
        }
    }

    public delegate void DeleLoadPanoramaLayout(Guid nLayoutUID);
    public delegate void DeleNodeDrag(TreeNode DragedItem);

    /// <summary>The POS terminal tree; dragging a node raises NodeDrag.</summary>
    public class CustomPosTreeview : CustomScrollTree
    {
        public event DeleNodeDrag NodeDrag;

        public CustomPosTreeview()
        {
            treeView.IsCheckBox = true;
            treeView.ItemDrag += (s, e) => NodeDrag?.Invoke((TreeNode)e.Item);
        }
    }

    public class MenuComponent : UserControl
    {
        public event DeleLoadPanoramaLayout LoadPanoramaLayout;
        /// <summary>A layout dragged from the tree; the sender is the layout's uid as text.</summary>
        public event EventHandler LayoutItemDrag;

        public TreeView LayoutTree = new TreeView();
        public PtzControlPanel Ptzctrlpanel = new PtzControlPanel();
        public CustomPosTreeview CustomPosTreeview = new CustomPosTreeview();
        public CommonModuleLib.BroadCastPanel.BroadCastPanel BroadCastPanel = new CommonModuleLib.BroadCastPanel.BroadCastPanel();
        public AudioDevicePanel AudioDevicePanel = new AudioDevicePanel();

        public bool bUserPtzAutho = true;
        public bool bUserAlarmOutAutho = true;
        public PTZ_ACTION LastPtzKeyAction;
        public XScreen SelectedScreen;
        public int nControllerLayout;
        public Layout LinkedMapLayout;
        public RequestObj LastResponse;

        public MenuComponent()
        {
            LayoutTree.Dock = DockStyle.Fill;
            Ptzctrlpanel.Dock = DockStyle.Bottom;
            Ptzctrlpanel.Height = 150;
            Controls.Add(LayoutTree);
            Controls.Add(Ptzctrlpanel);
            LayoutTree.NodeMouseDoubleClick += (s, e) => LoadPanoramaLayout?.Invoke(Guid.Parse(e.Node.Name));
            LayoutTree.ItemDrag += (s, e) => LayoutItemDrag?.Invoke(((TreeNode)e.Item).Name, EventArgs.Empty);
        }

        /// <summary>The whole-data reply fills the layout tree.</summary>
        public void OnResponse(RequestObj ResObj)
        {
            LastResponse = ResObj;
            if (ResObj.m_nCommand == REQ_TYPE.GET_OBJECT && ResObj.m_nSubCommand == SUB_REQ_TYPE.ALL_DATA)
            {
                LayoutTree.Nodes.Clear();
                foreach (BaseConfig config in DataCenter.GetInstance().GetConfigList(CONFIGURATION_TYPE.LAYOUT))
                    LayoutTree.Nodes.Add(config.Uuid.ToString(), config.Name);
                // The broadcast tree: each recorder with its cameras.
                TreeView audioTree = AudioDevicePanel.AudioBroadCastGroupTree.treeView;
                audioTree.Nodes.Clear();
                foreach (BaseUnit recorder in DataCenter.GetInstance().GetChannelList(CHANNEL_TYPE.RECORDER))
                {
                    TreeNode root = audioTree.Nodes.Add(recorder.Uuid.ToString(), recorder.Name);
                    foreach (BaseUnit cam in DataCenter.GetInstance().GetChannelList(CHANNEL_TYPE.CAMERA))
                        if (cam.ParentUuid == recorder.Uuid)
                            root.Nodes.Add(cam.Uuid.ToString(), cam.Name);
                }
            }
        }

        /// <summary>A broadcast notice resets the broadcast panels: m_nParam 1 ends the microphone, 2 the broadcast.</summary>
        public void OnEvent(EventObj EvtObj)
        {
            if (EvtObj.m_nCommand == EVENT_TYPE.UI_NOTIFY_BROADCAST)
                AudioDevicePanel.NotifyReset(EvtObj.m_nParam.ToString());
        }

        /// <summary>The POS panel's captions are drawn by the real control; nothing here shows them.</summary>
        public void UpdateComponentText(int nIndex, string strText) { }

        /// <summary>One root with a node for each POS terminal, named by its uid.</summary>
        public void MakeEposTree()
        {
            TreeView tree = CustomPosTreeview.treeView;
            tree.Nodes.Clear();
            TreeNode root = tree.Nodes.Add(Guid.Empty.ToString(), "POS");
            foreach (BaseUnit unit in DataCenter.GetInstance().GetChannelList(CHANNEL_TYPE.EPOS))
                root.Nodes.Add(unit.Uuid.ToString(), unit.Name);
            root.Expand();
            Controls.Add(CustomPosTreeview);
            CustomPosTreeview.Dock = DockStyle.Fill;
            CustomPosTreeview.BringToFront();
        }

        public void Req_PTZControl_KeyDown(PTZ_ACTION nAction) { LastPtzKeyAction = nAction; }

        public void SelectedMonitorChanged(XScreen screen) { SelectedScreen = screen; }

        /// <summary>The uid of the layout at the controller's 1-based layout number, or Guid.Empty.</summary>
        public Guid GetLayoutUID(int nIndex)
        {
            List<BaseConfig> lstLayout = DataCenter.GetInstance().GetConfigList(CONFIGURATION_TYPE.LAYOUT);
            return (nIndex >= 1 && nIndex <= lstLayout.Count) ? lstLayout[nIndex - 1].Uuid : Guid.Empty;
        }

        /// <summary>The live/playback mode only changes the real tree's look.</summary>
        public void Set_LayoutControlMode(int nMode) { }
        public void Set_SelectLayoutByController(int nIndex) { nControllerLayout = nIndex; }
        public void Goto_LinkedMap(MapOrder order, Layout layout) { LinkedMapLayout = layout; }
    }
}

namespace CommonModuleLib.BroadCastPanel
{
    public class BroadCastPanel : Panel
    {
        public List<string> SoundSourceList = new List<string>();

        public List<string> GetSoundSoureList() { return new List<string>(SoundSourceList); }
    }

    /// <summary>The audio devices to broadcast to; the devices checked in its tree are the targets.</summary>
    public class AudioDevicePanel : Panel
    {
        public const int MIC_USE_SUCCESS = 0;
        public const int NO_DEVICE = 1;
        public const int CAPTURE_BUFFER_CREATE_FAILED = 2;

        /// <summary>Raised when a broadcast or the microphone ends elsewhere: sender "1" microphone, "2" broadcast.</summary>
        public event EventHandler ResetEvent;

        public CustomScrollTree AudioBroadCastGroupTree = new CustomScrollTree();
        public List<Guid> BroadCastDevices = new List<Guid>();
        public List<Guid> MikeDevices = new List<Guid>();

        public AudioDevicePanel()
        {
            AudioBroadCastGroupTree.treeView.IsCheckBox = true;
            AudioBroadCastGroupTree.Dock = DockStyle.Fill;
            Controls.Add(AudioBroadCastGroupTree);
        }

        public bool DoAudioBroadCast(List<Guid> lstDevice, List<string> lstSound, bool start)
        {
            if (lstDevice.Count == 0)
                return false;
            BroadCastDevices = start ? lstDevice : new List<Guid>();
            return true;
        }

        public int RunMike(List<Guid> lstDevice, bool bstart)
        {
            if (lstDevice.Count == 0)
                return NO_DEVICE;
            MikeDevices = bstart ? lstDevice : new List<Guid>();
            return MIC_USE_SUCCESS;
        }

        public void ResetAudioBroadCast() { BroadCastDevices = new List<Guid>(); }

        public void NotifyReset(string strWhat) { ResetEvent?.Invoke(strWhat, EventArgs.Empty); }
    }
}
