// Stand-in for the maker's VirtualMatrixControl library: the mini virtual-matrix (VMM) panel. It
// drives no video wall; it keeps what it is told and raises a click on a monitor cell.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonLib;
using CommonLib.Channels;

namespace VirtualMatrixControl
{
    public class MiniVirualMatrixManager : UserControl
    {
        /// <summary>A monitor cell was clicked; the sender is the uid of the camera it shows.</summary>
        public event EventHandler MonitorCellClicked;

        public int nMonIndex { get; set; } = 1;
        public Guid UserGroupId;
        public List<string> CallLog = new List<string>();
        public List<RequestObj> m_lstResponse = new List<RequestObj>();
        public List<EventObj> m_lstEvent = new List<EventObj>();

        public void OnResponse(RequestObj ResObj) { m_lstResponse.Add(ResObj); }
        public void OnEvent(EventObj EvtObj) { m_lstEvent.Add(EvtObj); }
        public void SetUserGroupId(Guid uid) { UserGroupId = uid; }

        public void ClickMonitorCell(Guid camUid) { MonitorCellClicked?.Invoke(camUid, EventArgs.Empty); }

        public void SetLayoutBySystemKeyboard(Layout layout) { CallLog.Add("SetLayoutBySystemKeyboard " + layout.Uuid); }
        public void SetLayoutPatternBySystemKeyboard(int nDisplayMode) { CallLog.Add("SetLayoutPatternBySystemKeyboard " + nDisplayMode); }
        public void MediaOpen(Guid camUid) { CallLog.Add("MediaOpen " + camUid); }
        public void EventAllClearBySystemKeyboard() { CallLog.Add("EventAllClearBySystemKeyboard"); }
        public void MoveTileSelection(CONTROLLER_SUBCOMMAND nDirection) { CallLog.Add("MoveTileSelection " + nDirection); }
        public void SetVMTile(int nIndex) { CallLog.Add("SetVMTile " + nIndex); }
        public void SelectWallMonitor(int nIndex) { CallLog.Add("SelectWallMonitor " + nIndex); }
        public void SelectedPreWallMonitor() { CallLog.Add("SelectedPreWallMonitor"); }
        public void SelectedNextWallMonitor() { CallLog.Add("SelectedNextWallMonitor"); }
    }
}
