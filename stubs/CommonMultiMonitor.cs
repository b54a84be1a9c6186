// Stand-in for the maker's CommonMultiMonitor library: the window the client opens on each
// further monitor, with its own screen and menu.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonLib;
using CommonLib.Channels;
using CommonMenuControlLib;
using XScreenCtrl;

namespace CommonMultiMonitor
{
    /// <summary>
    /// A per-monitor window with its own screen and menu that raises ActiveKeyEventHandler when
    /// activated and otherwise mostly records what it gets; starting or stopping a sequence also
    /// calls the screen's SetSequence with true or false, and an update with no layouts stops it.
    /// </summary>
    public class MultiMonitorObj : BaseObj
    {
        public FormMultipleMonitor[] m_MultiMonitor;
    }

    public class FormMultipleMonitor : Form
    {
        public class SequenceInfo
        {
            public int nMonitorNumber;
            public bool bEnable = true;
            public int nSequence;
            public int nSequenceDuration;
            public List<Layout> lstLayout = new List<Layout>();
        }

        public event EventHandler ActiveKeyEventHandler;

        public XScreen m_xScreen = new XScreen();
        public CommonViewMenu MonitorMenu = new CommonViewMenu();
        public bool bRunningSeq;
        public bool bFullScreen;
        public SERVICE_STATUS m_nStatus;
        public UserGroup CurrentUserGroup;
        public SequenceInfo RunningSequence;
        public List<EventObj> m_lstEvent = new List<EventObj>();

        public FormMultipleMonitor(uint nScreenID)
        {
            Name = "FormMultipleMonitor";
            m_xScreen.nScreenID = nScreenID;
            m_xScreen.Dock = DockStyle.Fill;
            MonitorMenu.Dock = DockStyle.Top;
            Controls.Add(m_xScreen);
            Controls.Add(MonitorMenu);
            Activated += (s, e) => ActiveKeyEventHandler?.Invoke(this, e);
        }

        public XScreen xScreen { get { return m_xScreen; } }
        public uint nScreenID { get { return m_xScreen.nScreenID; } }

        /// <summary>The monitor window's panorama is drawn by its own screen; nothing here keeps it.</summary>
        public void SetPanoramaInfo(Guid nLayoutUID) { }
        public void SetUserGroup(UserGroup group) { CurrentUserGroup = group; }
        public void SetStatus(SERVICE_STATUS nStatus) { m_nStatus = nStatus; }
        public void OnEvent(EventObj EvtObj) { m_lstEvent.Add(EvtObj); }

        public void FullScreenChange(bool bFull)
        {
            bFullScreen = bFull;
            WindowState = bFull ? FormWindowState.Maximized : FormWindowState.Normal;
        }

        public void StartSequence(SequenceInfo seqInfo)
        {
            RunningSequence = seqInfo;
            m_xScreen.SetSequence(true);
        }

        public void StopSequence()
        {
            RunningSequence = null;
            m_xScreen.SetSequence(false);
        }

        public void UpdateSeqTag(SequenceInfo seqInfo)
        {
            if (seqInfo.lstLayout.Count == 0)
                StopSequence();
            else if (RunningSequence != null)
                RunningSequence = seqInfo;
        }
    }
}
