// Stand-in for the maker's CommonCustomControlLib library: the docking manager form, custom
// buttons, trees, the event list, the thumbnail list, the event-log manager and the receipt list.
// Written from the calls DllLiveViewMan makes; only those members.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CommonCustomControlLib.CustomControls.Event;
using CommonLib;
using CommonLib.Channels;
using CommonLib.Control;

namespace CommonCustomControlLib
{
    public class CustomButton
    {
        public enum State { NORMAL, OVER, DOWN }
    }

    public class CustomButtonEx : Button
    {
        public enum Type { NORMAL, TOGGLE }

        public bool ButtonToggled { get; set; }
        public string ToolTipText { get; set; }
        public Image[] BackgroundImageSet { get; set; }
        public bool BtnSelected { get; set; }
        public CustomButton.State ButtonState { get; set; }
        public bool ISToggle { get; set; }
        public bool ManualStateChange { get; set; }
        public Type Style { get; set; }
        public bool ToggleON { get; set; }
    }

    public class CustomTextButton
    {
        public enum State { NORMAL, OVER, DOWN }
    }

    public class CustomTextButtonEx : Button
    {
        public enum Type { NORMAL, TOGGLE }

        public CustomTextButton.State ButtonState { get; set; }
        public bool ButtonToggled { get; set; }
        public bool ManualStateChange { get; set; }
        public Type Style { get; set; }
        public Rectangle TextBounds { get; set; }
        public Color TransparentColor { get; set; }
    }

    public class CustomTreeView : TreeView
    {
        [Flags]
        public enum NODETYPE { NONE = 0, HEADER = 1, ROOT = 2, CHILD = 4, GRANDCHILD = 8, GRANDDCHILD = 16 }

        public bool IsCheckBox { get { return CheckBoxes; } set { CheckBoxes = value; } }
    }

    public class CustomScrollTree : UserControl
    {
        public enum Type { ISVISIBLE, ISHIDDEN }

        public CustomTreeView treeView = new CustomTreeView();
        public bool bUseHscroll { get; set; }
        public CustomTreeView.NODETYPE CheckedBoxNode { get; set; }
        public Type SetStyle { get; set; }
        public bool UseUnCheck { get; set; }

        public CustomScrollTree()
        {
            treeView.Dock = DockStyle.Fill;
            Controls.Add(treeView);
        }

        public void ChangeTreeSize() { treeView.Width = Width; }
    }

    /// <summary>The event list: one row a log, its Tag the log's EventLogTagObj.</summary>
    public class DataListViewEx : DataGridView
    {
        public event DataGridViewCellMouseEventHandler DataListViewEx_ColumnHeaderMouseClick;
        public event DataGridViewCellMouseEventHandler DataListViewEx_CellMouseClick;
        /// <summary>A row dragged with the left button; the sender is the row.</summary>
        public event EventHandler RowDrag;
        /// <summary>The selected log dragged with the right button.</summary>
        public event EventHandler LogDrag;

        public int TimeFormatType { get; set; }
        public int DateFormatType { get; set; }
        public bool ScrollLock { get; set; }
        public int ItemHeight { get { return RowTemplate.Height; } set { RowTemplate.Height = value; } }
        public float FontSize { get { return Font.Size; } set { Font = new Font(Font.FontFamily, value); } }

        public DataListViewEx()
        {
            AllowUserToAddRows = false;
            ReadOnly = true;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            for (int i = 0; i < 13; i++)
                Columns.Add("LIVE_COLUMN_" + i, "");
        }

        public object SelectedTag { get { return (CurrentRow == null || CurrentRow.Tag == null) ? "Empty_Cells" : CurrentRow.Tag; } }

        public void Update_Language(string[] arrHeader)
        {
            for (int i = 0; i < arrHeader.Length && i < Columns.Count; i++)
                Columns[i].HeaderText = arrHeader[i];
        }

        /// <summary>The system column is shown only for a federation.</summary>
        public void SetFederationConfiguration(bool bFederation) { Columns[1].Visible = bFederation; }

        public int GetColumnCount() { return Columns.Count; }
        public string GetColumnHeaderTag(int nIndex) { return Columns[nIndex].Name; }
        public int GetColumnWidth(int nIndex) { return Columns[nIndex].Width; }

        public void Clear() { Rows.Clear(); }

        public void AddLogTag(EventLogTagObj tag)
        {
            int nRow = Rows.Add(Rows.Count + 1, "", tag.m_strStatusText ?? tag.m_strStatus, tag.m_nType, "", tag.m_nDevUID, tag.m_strUser,
                tag.DtOccurrencePCTime, tag.DtOccurrenceDeviceTime, "", "", tag.m_strKeyword, tag.m_strConFirmDescription);
            Rows[nRow].Tag = tag;
            if (!ScrollLock)
                FirstDisplayedScrollingRowIndex = nRow;
        }

        /// <summary>Shows a confirmation on the log's row; false when the log is not listed.</summary>
        public bool Update(EventLogTagObj tag)
        {
            foreach (DataGridViewRow row in Rows)
            {
                EventLogTagObj rowTag = row.Tag as EventLogTagObj;
                if (rowTag == null || rowTag.m_nUID != tag.m_nUID || rowTag.m_nLogUid != tag.m_nLogUid)
                    continue;
                rowTag.m_strStatus = tag.m_strStatus;
                rowTag.m_strStatusText = tag.m_strStatusText;
                rowTag.m_strKeyword = tag.m_strKeyword;
                rowTag.m_strUser = tag.m_strUser;
                rowTag.DtConfirmTime = tag.DtConfirmTime;
                rowTag.m_strConFirmDescription = tag.m_strConFirmDescription;
                tag.nConfirmCount = ++rowTag.nConfirmCount;
                tag.m_nType = rowTag.m_nType;
                row.Cells[2].Value = tag.m_strStatusText;
                row.Cells[6].Value = tag.m_strUser;
                row.Cells[9].Value = tag.DtConfirmTime;
                row.Cells[11].Value = tag.m_strKeyword;
                row.Cells[12].Value = tag.m_strConFirmDescription;
                return true;
            }
            return false;
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            DataListViewEx_ColumnHeaderMouseClick?.Invoke(this, e);
        }

        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseClick(e);
            DataListViewEx_CellMouseClick?.Invoke(this, e);
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseDown(e);
            if (e.RowIndex < 0)
                return;
            CurrentCell = Rows[e.RowIndex].Cells[Math.Max(e.ColumnIndex, 0)];
            if (e.Button == MouseButtons.Left)
                RowDrag?.Invoke(Rows[e.RowIndex], EventArgs.Empty);
            else if (e.Button == MouseButtons.Right && (ModifierKeys & Keys.Control) == Keys.Control)
                LogDrag?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Thumbnails of detect and emergency events; each thumbnail's Tag is its log's EventLogTagObj.</summary>
    public class CustomThumbnailList : FlowLayoutPanel
    {
        public event EventHandler ThumbnailDoubleClick;
        public event EventHandler ViewThumbnailClick;
        public event EventHandler HideViewThumnail;

        public bool IsFixScroll { get; set; }

        public CustomThumbnailList() { AutoScroll = true; WrapContents = false; }

        public void OnEvent(EventObj EvtObj)
        {
            Log log = null;
            foreach (BaseObj obj in EvtObj.m_lstData)
            {
                if (obj is Log)
                    log = (Log)obj;
                else if (obj is EventActionInfo)
                    log = ((EventActionInfo)obj).m_MetaInfo.m_Log;
            }
            if (log == null)
                return;

            PictureBox thumbnail = new PictureBox();
            thumbnail.Size = new Size(100, 75);
            thumbnail.BackColor = Color.Black;
            thumbnail.Image = new Bitmap(100, 75);
            thumbnail.Tag = new EventLogTagObj { Uuid = log.Uuid, m_nUID = log.Uuid, m_nDevUID = log.m_DeviceUuid, m_nLogUid = log.m_nLogID, m_nType = log.m_nType };
            thumbnail.DoubleClick += (s, e) => ThumbnailDoubleClick?.Invoke(thumbnail.Tag, e);
            thumbnail.Click += (s, e) => ViewThumbnailClick?.Invoke(thumbnail.Image, e);
            thumbnail.MouseLeave += (s, e) => HideViewThumnail?.Invoke(thumbnail, e);
            Controls.Add(thumbnail);
            if (!IsFixScroll)
                ScrollControlIntoView(thumbnail);
        }

        /// <summary>Thumbnail images come from the server in the real client; none are decoded here.</summary>
        public void OnResponse(RequestObj ResObj) { }

        public void DeleteAllThumbnail() { Controls.Clear(); }
    }

    /// <summary>
    /// The base of the client's manager windows: a header with its window buttons, a body, the
    /// inputs of other managers by type, sequence ids and the message thread.
    /// </summary>
    public class DockingCustomForm : Form, IManager.IBaseMan
    {
        protected Panel FormHeader = new Panel();
        protected Panel FormBody = new Panel();
        protected CustomButtonEx CloseButton = new CustomButtonEx();
        protected CustomButtonEx MinimizeButton = new CustomButtonEx();
        protected CustomButtonEx MaximizeButton = new CustomButtonEx();
        protected CustomButtonEx RestoreButton = new CustomButtonEx();

        public SERVICE_STATUS m_nStatus;
        public MAN_TYPE m_nManType;
        private bool m_bFullScreen;
        /// <summary>Full screen on or off; the header then shows Restore or Maximize.</summary>
        public bool bFullScreen { get { return m_bFullScreen; } set { m_bFullScreen = value; PerformLayout(); } }
        public bool IsClosed;
        public bool SizeChangeMode { get; set; }

        public event EventHandler UnDoFullScreenEvent;

        private Dictionary<MAN_TYPE, IManager.IManInput> m_dicInput = new Dictionary<MAN_TYPE, IManager.IManInput>();
        private int m_nSeqID;
        private Queue<BaseObj> m_MsgQueue = new Queue<BaseObj>();
        private object m_MsgThreadToken;

        public DockingCustomForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            Controls.Add(FormBody);
            Controls.Add(FormHeader);
            FormHeader.Controls.AddRange(new System.Windows.Forms.Control[] { CloseButton, MinimizeButton, MaximizeButton, RestoreButton });
            foreach (CustomButtonEx bt in FormHeader.Controls)
                bt.Size = new Size(19, 19);
            CloseButton.Click += (s, e) => Close();
            MinimizeButton.Click += (s, e) => WindowState = FormWindowState.Minimized;
            MaximizeButton.Click += (s, e) => WindowState = FormWindowState.Maximized;
            RestoreButton.Click += (s, e) =>
            {
                if (bFullScreen)
                    UnDoFullScreenEvent?.Invoke(this, EventArgs.Empty);
                else
                    WindowState = FormWindowState.Normal;
            };
        }

        /// <summary>The header spans the form and the body fills the rest; of Maximize and Restore only the one that applies shows.</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            FormHeader.SetBounds(0, 0, ClientSize.Width, FormHeader.Height);
            FormBody.SetBounds(0, FormHeader.Height, ClientSize.Width, ClientSize.Height - FormHeader.Height);
            RestoreButton.Visible = WindowState == FormWindowState.Maximized || bFullScreen;
            MaximizeButton.Visible = !RestoreButton.Visible;
            base.OnLayout(levent);
        }

        public Image CloseButtonImageSet { get { return CloseButton.Image; } set { CloseButton.Image = value; } }
        public Image MinimizeButtonImageSet { get { return MinimizeButton.Image; } set { MinimizeButton.Image = value; } }
        public Image MaximizeButtonImageSet { get { return MaximizeButton.Image; } set { MaximizeButton.Image = value; } }
        public Image RestoreButtonImageSet { get { return RestoreButton.Image; } set { RestoreButton.Image = value; } }

        /// <summary>Paints the strip below the bottom frame from nY down, or hides it.</summary>
        public void DrawBottomBackground(int nY, bool bShow)
        {
            FormBody.Invalidate(new Rectangle(0, nY, FormBody.Width, Math.Max(FormBody.Height - nY, 0)));
        }

        public virtual void Show(int nMonitorIndex, int nMaxTileCount) { Show(); }

        /// <summary>The host hands over the input of another manager, kept under its type.</summary>
        public void AddInput(IManager.IManInput Input) { lock (m_dicInput) { m_dicInput[Input.m_nDestManType] = Input; } }

        public IManager.IManInput GetInput(MAN_TYPE nManType)
        {
            IManager.IManInput Input;
            lock (m_dicInput) { return m_dicInput.TryGetValue(nManType, out Input) ? Input : null; }
        }

        public uint GetNextSeqID() { return (uint)Interlocked.Increment(ref m_nSeqID); }

        public virtual int Request(ref RequestObj ReqObj) { return 0; }
        public virtual int OnResponse(RequestObj ResObj) { return 0; }
        public virtual int OnEvent(EventObj EvtObj) { return 0; }
        public virtual int OnMedia(MediaObj MedObj) { return 0; }
        public virtual int StartService() { return 0; }
        public virtual int StopService() { return 0; }
        public virtual int AcceptInput(IManager.IManInput Input) { return 0; }

        /// <summary>Asks the client to show or hide this viewer; the client's answer code is returned.</summary>
        public int ShowViewer(MAN_TYPE nManType, bool bShow)
        {
            RequestObj ReqObj = new RequestObj(REQ_TYPE.SHOW_VIEWER);
            ReqObj.m_lstData.Add(new ShowViewer { m_nManType = nManType, m_bShow = bShow });
            return Request(ref ReqObj);
        }

        public virtual void Release()
        {
            StopMsgThread();
            lock (m_dicInput) { m_dicInput.Clear(); }
        }

        public void StartMsgThread()
        {
            object token = new object();
            lock (m_MsgQueue) { m_MsgThreadToken = token; }
            Thread thread = new Thread(() => MsgThreadProc(token));
            thread.IsBackground = true;
            thread.Start();
        }

        public void StopMsgThread()
        {
            lock (m_MsgQueue)
            {
                m_MsgThreadToken = null;
                Monitor.PulseAll(m_MsgQueue);
            }
        }

        public void PushMessage(RequestObj ResObj) { Enqueue(ResObj); }
        public void PushMessage(EventObj EvtObj) { Enqueue(EvtObj); }

        private void Enqueue(BaseObj obj)
        {
            lock (m_MsgQueue)
            {
                m_MsgQueue.Enqueue(obj);
                Monitor.PulseAll(m_MsgQueue);
            }
        }

        private void MsgThreadProc(object token)
        {
            while (true)
            {
                BaseObj obj;
                lock (m_MsgQueue)
                {
                    while (m_MsgThreadToken == token && (m_MsgQueue.Count == 0 || !IsHandleCreated))
                        Monitor.Wait(m_MsgQueue, 50);
                    if (m_MsgThreadToken != token)
                        return;
                    obj = m_MsgQueue.Dequeue();
                }
                try
                {
                    BeginInvoke(new Action(() =>
                    {
                        if (obj is RequestObj)
                            OnResponse((RequestObj)obj);
                        else
                            OnEvent((EventObj)obj);
                    }));
                }
                catch (InvalidOperationException)
                {
                    return;
                }
            }
        }
    }
}

namespace CommonCustomControlLib.CustomControls
{
    /// <summary>The enlarged view of a thumbnail.</summary>
    public class ThumbnailViewForm : Form
    {
        public ThumbnailViewForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            BackgroundImageLayout = ImageLayout.Zoom;
            Size = new Size(320, 240);
        }
    }
}

namespace CommonCustomControlLib.Class
{
    /// <summary>The event-type tree of the live event list.</summary>
    public static class EventType
    {
        /// <summary>One checked node for each event type of the event table, named by its type id.</summary>
        public static void InsertCustomTreeNode(ref CustomScrollTree tree)
        {
            tree.treeView.Nodes.Clear();
            foreach (EventInfo info in DataCenter.GetInstance().EvtTable.GetList())
            {
                TreeNode node = tree.treeView.Nodes.Add(info.m_nType.ToString(), info.Name);
                node.Tag = info;
                node.Checked = UI_INI_CONFIG.GetInitValue("LIVE_VIEWER", "EVENT_" + info.m_nType) != "0";
            }
        }

        public static void SaveNodeCheckStatus(ref CustomScrollTree tree, string strSection)
        {
            foreach (TreeNode node in tree.treeView.Nodes)
                UI_INI_CONFIG.SetIniValue(strSection, "EVENT_" + node.Name, node.Checked ? "1" : "0");
        }
    }
}

namespace CommonCustomControlLib.CustomControls.Event
{
    public class EventLogTagObj : BaseObj
    {
        public uint m_nType;
        public Guid m_nUID;
        public Guid m_nDevUID;
        public ulong m_nLogUid;
        public DateTime DtOccurrencePCTime;
        public DateTime DtOccurrenceDeviceTime;
        public DateTime DtConfirmTime;
        public SYSTEM_TIME DeviceTime;
        public decimal m_DeviceTick;
        public ulong PlayTimeTick;
        public Rectangle MonitorRect;
        public string m_strStatus;
        public string m_strStatusText;
        public string m_strUser = "";
        public string m_strConFirmDescription = "";
        public string m_strKeyword = "";
        public int nConfirmCount;
    }

    /// <summary>Counts of logs and of confirmations for each event type.</summary>
    public class CountingEvent
    {
        public Dictionary<uint, int> m_dicCount = new Dictionary<uint, int>();
        public Dictionary<uint, int> m_dicConfirmCount = new Dictionary<uint, int>();

        public void AddCount(uint nType)
        {
            int nCount;
            m_dicCount.TryGetValue(nType, out nCount);
            m_dicCount[nType] = nCount + 1;
        }

        public void UpdtaeConfirmCount(uint nType, uint nUnitType)
        {
            int nCount;
            m_dicConfirmCount.TryGetValue(nType, out nCount);
            m_dicConfirmCount[nType] = nCount + 1;
        }

        public void Clear()
        {
            m_dicCount.Clear();
            m_dicConfirmCount.Clear();
        }
    }

    /// <summary>The event-log manager: adds logs to the event list, keeps their counts in the type tree.</summary>
    public class InsertLog
    {
        public CountingEvent m_EvtCount = new CountingEvent();
        private DataListViewEx m_DataListView;
        private CustomScrollTree m_EventTypeTree;
        private CustomThumbnailList m_ThumbnailList;

        public InsertLog(DataListViewEx dataListView, CustomScrollTree eventTypeTree, CustomThumbnailList thumbnailList)
        {
            m_DataListView = dataListView;
            m_EventTypeTree = eventTypeTree;
            m_ThumbnailList = thumbnailList;
        }

        public void OnResponse(RequestObj ResObj)
        {
            if (ResObj.m_nCommand == REQ_TYPE.GET_OBJECT && ResObj.m_nSubCommand == SUB_REQ_TYPE.ALL_DATA)
            {
                CommonCustomControlLib.Class.EventType.InsertCustomTreeNode(ref m_EventTypeTree);
                UpdateEventTypeTreeText();
            }
        }

        /// <summary>Logs reach the list through AddLog; other events leave it as it is.</summary>
        public void OnEvent(EventObj EvtObj) { }

        /// <summary>Lists the log when its event type is checked in the type tree, and counts it.</summary>
        public void AddLog(Log log, bool bNew)
        {
            TreeNode[] nodes = m_EventTypeTree.treeView.Nodes.Find(log.m_nType.ToString(), false);
            if (nodes.Length > 0 && !nodes[0].Checked)
                return;

            EventLogTagObj tag = new EventLogTagObj();
            tag.Uuid = log.Uuid;
            tag.m_nUID = log.Uuid;
            tag.m_nDevUID = log.m_DeviceUuid;
            tag.m_nLogUid = log.m_nLogID;
            tag.m_nType = log.m_nType;
            tag.m_strUser = log.m_strUser;
            tag.m_strKeyword = log.m_strKeyword;
            tag.m_strConFirmDescription = log.m_strDescription;
            tag.m_strStatus = log.m_nStatus == CONFIRM_STATUS.NONE ? "Log" : (log.m_nStatus == CONFIRM_STATUS.CONFIRM ? "Confirmed" : "New");
            tag.m_strStatusText = tag.m_strStatus;
            tag.DtOccurrencePCTime = DateTime.Now;
            tag.DtOccurrenceDeviceTime = CommUtil.ConvertTimeTToDateTime((long)log.m_nDeviceTime, DateTimeKind.Local);
            m_DataListView.AddLogTag(tag);
            m_EvtCount.AddCount(log.m_nType);
            SetEventTypeTreeText(new List<Log>() { log });
        }

        public void AddEventTableInfo(EventInfo info)
        {
            if (m_EventTypeTree.treeView.Nodes.Find(info.m_nType.ToString(), false).Length == 0)
                m_EventTypeTree.treeView.Nodes.Add(info.m_nType.ToString(), info.Name).Tag = info;
        }

        public void DeleteEventTableInfo(EventInfo info)
        {
            m_EventTypeTree.treeView.Nodes.RemoveByKey(info.m_nType.ToString());
        }

        public void UpdateEventTypeTreeText()
        {
            foreach (TreeNode node in m_EventTypeTree.treeView.Nodes)
                SetNodeText(node);
        }

        public void SetEventTypeTreeText(List<Log> lstLog)
        {
            foreach (Log log in lstLog)
                foreach (TreeNode node in m_EventTypeTree.treeView.Nodes.Find(log.m_nType.ToString(), false))
                    SetNodeText(node);
        }

        private void SetNodeText(TreeNode node)
        {
            EventInfo info = node.Tag as EventInfo;
            uint nType = uint.Parse(node.Name);
            int nCount, nConfirm;
            m_EvtCount.m_dicCount.TryGetValue(nType, out nCount);
            m_EvtCount.m_dicConfirmCount.TryGetValue(nType, out nConfirm);
            node.Text = string.Format("{0} ({1}/{2})", info == null ? node.Name : Language.GetInstance().GetText(info.Name), nConfirm, nCount);
        }

        public void Clear()
        {
            m_DataListView.Clear();
            m_EvtCount.Clear();
            UpdateEventTypeTreeText();
        }

        /// <summary>The time zone of the recorder the device belongs to.</summary>
        public TimeZoneInfo2 GetDeviceTzi(Guid uid)
        {
            Recorder recorder = Search_DeviceInfo(uid);
            return recorder == null ? null : recorder.m_TimeZone;
        }

        public Recorder Search_DeviceInfo(Guid uid)
        {
            BaseUnit unit = DataCenter.GetInstance().GetChannel(uid);
            if (unit == null)
                return null;
            return unit as Recorder ?? DataCenter.GetInstance().GetChannel(unit.ParentUuid) as Recorder;
        }
    }
}

namespace CommonCustomControlLib.WPFControls.ReceiptControls
{
    public class Receipt
    {
        public string POSID;
        public string POSName;
        public string Text;
        public ulong EventTimeTick;
        public ulong PlayTimeTick;
        public DateTime Time;
        public DateTime FrameTime;
        public DateTime PlayTime;
    }
}

namespace CommonCustomControlLib.WPFControls.ReceiptControls.EventArguments
{
    public class ReceiptSelectedEventArgs : EventArgs
    {
        public Receipt Receipt;
    }

    public class ReceiptRemovedEventArgs : EventArgs
    {
        public Receipt Receipt;
    }
}

namespace CommonCustomControlLib.WPFControls.ReceiptControls.View
{
    using CommonCustomControlLib.WPFControls.ReceiptControls.EventArguments;

    /// <summary>Plain stand-in for the WPF receipt list: keeps its receipts and raises its events.</summary>
    public class ReceiptListControl
    {
        public List<Receipt> Receipts = new List<Receipt>();

        public event EventHandler<ReceiptSelectedEventArgs> Notify_ReceiptSelected;
        public event EventHandler<ReceiptRemovedEventArgs> Notify_ReceiptRemoved;
        public event System.Windows.Input.MouseButtonEventHandler MouseDoubleClick;

        /// <summary>The receipt text is the metadata; its time stamp is in seconds since 1970.</summary>
        public void AddReceipt(string strPosID, string strPosName, MetaFrame metadata)
        {
            DateTime time = CommUtil.ConvertTimeTToDateTime((long)metadata.m_nTimeStamp, DateTimeKind.Local);
            Receipts.Add(new Receipt
            {
                POSID = strPosID, POSName = strPosName, Text = System.Text.Encoding.UTF8.GetString(metadata.m_btFrame),
                EventTimeTick = metadata.m_nTimeStamp, PlayTimeTick = metadata.m_nTimeStamp, Time = time, FrameTime = time, PlayTime = time
            });
        }

        public void SelectReceipt(int nIndex)
        {
            Notify_ReceiptSelected?.Invoke(this, new ReceiptSelectedEventArgs { Receipt = Receipts[nIndex] });
        }

        public void DoubleClickReceipt() { MouseDoubleClick?.Invoke(this, new System.Windows.Input.MouseButtonEventArgs()); }
    }
}
