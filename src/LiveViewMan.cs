/*
 * A docking form hosts the live-view screens along with the event list, a device tree and three
 * side modes: audio broadcast, ePOS receipts and the mini VMM. Entering broadcast mode moves the
 * live split container into the broadcast splitter, and leaving the mode moves it back. The mini
 * VMM and ePOS modes each block broadcast mode from starting. Broadcast and microphone buttons
 * turn the audio panel on and off for the checked devices in its group tree, and the returned
 * codes set which buttons are enabled. ePOS metadata streams are opened and closed by requests.
 * Open responses store a media ID per terminal in mediaIdDictionary, and both kinds of response
 * check or uncheck the terminal's tree node through CheckTreeControl.
 */
using CommonCustomControlLib;
using CommonCustomControlLib.CustomControls;
using CommonCustomControlLib.CustomControls.Event;
using CommonCustomControlLib.WPFControls.ReceiptControls;
using CommonCustomControlLib.WPFControls.ReceiptControls.View;
using CommonLib;
using CommonLib.Channels;
using CommonLib.Control;
using CommonMenuControlLib;
using CommonMessageForms;
using CommonModuleLib;
using CommonModuleLib.BroadCastPanel;
using CommonMultiMonitor;
using LogLib;
using PanoramaLayout;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VirtualMatrixControl;
using XScreenCtrl;

namespace DllLiveViewMan
{
    public partial class LiveViewMan : DockingCustomForm
    {
        private CustomButtonEx m_btnStartBroadCast;

        private CustomButtonEx m_btnStopBroadCast;

        private CustomButtonEx m_btnMike;

        private Panel m_ContentPanel;

        private SplitContainer m_BroadCastSplitter;

        private Panel SoundControlPanel;

        /// <summary>
        /// Set by broadcast-mode message "1" and cleared by "0" in ViewMenu_BroadCaseEvent. The
        /// broadcast splitter's resize handler acts only while it is true.
        /// </summary>
        private bool m_bBroadCastOn = false;

        private MenuComponent m_BroadCastCtrl;

        /// <summary>
        /// The single warning box that ShowMessageBox reuses, or recreates once its handle is gone.
        /// </summary>
        private OneBtnForm AppWarningForm;

        /// <summary>
        /// These three result codes are copied from AudioDevicePanel in the constructor.
        /// m_btnMike_MouseClick compares RunMike's return value against them.
        /// </summary>
        private readonly int NO_DEVICE;

        private readonly int MIC_USE_SUCCESS;

        private readonly int CAPTURE_BUFFER_CREATE_FAILED;

        /// <summary>
        /// True while the microphone runs. The mike button toggles it, and ResetButton clears it
        /// with message "1".
        /// </summary>
        private bool m_MikeOn = false;

        /// <summary>
        /// True only while CheckTreeControl sets a node's check state from a request response.
        /// </summary>
        private bool changeByResponse;

        /// <summary>
        /// The terminal used by ShowInstantPlayer as the receipt event's UID. It is looked up as an
        /// Epos to find its parent recorder.
        /// </summary>
        private Guid m_nPosID = Guid.Empty;

        /// <summary>
        /// While set, a request to enter broadcast mode is refused with a warning.
        /// </summary>
        private bool m_bPosOn = false;

        private DateTime selectedReceiptTime = DateTime.MinValue;

        private DateTime selectedReceiptFrameTime = DateTime.MinValue;

        private DateTime selectedReceiptPlayTime = DateTime.MinValue;

        private SplitContainer m_PosContainer;

        private MenuComponent m_EPosCtrl;

        private ElementHost m_ElementHostReceiptList;

        private ReceiptListControl m_ReceiptListControl;

        /// <summary>
        /// Maps an Epos Uuid to the media ID returned by its metadata-open response. An entry is
        /// removed when the close response arrives. A terminal with an entry is not opened again,
        /// and a close request carries the stored ID.
        /// </summary>
        private Dictionary<Guid, uint> mediaIdDictionary = new Dictionary<Guid, uint>();

        private bool bCreated = false;

        /// <summary>
        /// This tick and the play tick below are copied into the receipt event tag by
        /// ShowInstantPlayer. That happens only when the terminal's parent recorder has a time
        /// zone.
        /// </summary>
        private ulong selectedEventTimeTick = 0uL;

        private ulong selectedPlayTimeTick = 0uL;

        public bool m_bCheckLoginState = true;

        public bool m_bIsOpenSideMenu = false;

        public bool m_bIsOpenBelowList = false;

        public bool m_bIsOpenAboveMenu = false;

        private Rectangle m_rectCurrentMonitor = default(Rectangle);

        private int m_nMonitorIndex = 0;

        private int m_nMaxTileCount = 0;

        private Language CommonLanguage = Language.GetInstance();

        private int m_InitFormWidth = 0;

        private int m_InitFormHeight = 0;

        private Point m_InitFormPoint = default(Point);

        private UserGroup CurrentUserGroup = null;

        private CountingEvent EvtCount;

        private int m_nMonitorCount = 0;

        private InsertLog m_LogManager;

        private System.Windows.Forms.Timer m_FormSeqTimer = null;

        private bool m_bSequenceOn = false;

        private USER_CAP m_UserCap;

        private uint m_xScreenID = 2;

        private bool m_bIsMax = false;

        private LANGUAGE_TYPE m_nCurLanguageType;

        private Dictionary<uint, bool> m_dicXScreenID = new Dictionary<uint, bool>();

        private FormMultipleMonitor[] m_frmMonitor = null;

        private int m_PreSubMonitorNum = 0;

        /// <summary>
        /// The main screen is added in the constructor. AddEposChannels copies the list under a
        /// lock on the list itself and opens cameras on element 0.
        /// </summary>
        private List<XScreen> m_lstScreen = new List<XScreen>();

        public bool m_bIshavePtzAuth = true;

        public bool m_bIshaveAlarmOutAuth = true;

        /// <summary>
        /// The width, height and position below are saved when broadcast mode starts. Only the
        /// position is restored on leaving, because the size is recomputed from the right panel.
        /// </summary>
        private int m_nOrgxScreenWidth = 0;

        private int m_nOrgxScreenHeight = 0;

        private Point m_ptOrgxScreenPos;

        private bool m_bLiveViewerAuth = true;

        public uint m_nSelectedScreenID = 0u;

        public uint m_nSelectedTileID = 0u;

        private FormWindowState mLastState;

        private EventSequencePopupForm m_SeqPopup = null;

        private PanoramaLayoutMediator m_PanoramaLayoutMediator = null;

        public EventListLanguage LangStrings = new EventListLanguage();

        private IContainer components = null;

        private MenuComponent m_TreeCtrl;

        private CommonViewMenu LiveMenu;

        private ContextMenuStrip m_ContextMenu;

        private XScreen m_xScreen = null;

        private SplitContainer m_VerTreeFrame;

        private CommonUpperViewMenu ViewMenu;

        private HideButtonCotrol m_FrameLeft;

        private HideButtonCotrol m_Framedown;

        private PictureBox pic_VerticalFramedevider;

        private PictureBox pic_HorFramedeviderLine;

        private PictureBox pic_HorFramedevider;

        private SplitContainer m_HorTopFrame;

        private Panel m_TopHeaderPanel;

        private HideButtonCotrol HideTopHeaderArrow;

        private Panel FullPanel;

        private Panel FormUpper;

        private Panel BottomFrameBgPanel;

        private Panel LivePanel;

        private CustomScrollTree RealTimeEvtScrollTree;

        private CustomTextButtonEx LiveTab;

        private CustomButtonEx ScrollLockBt;

        private CustomButtonEx ThumbnailListBt;

        private CustomButtonEx SearchDataDelBt;

        private DataListViewEx m_DataListView;

        private CustomThumbnailList ThumbnailList;

        private SplitContainer m_LiveSplitContainer;

        private SplitContainer m_EventSplitContainer;

        private DataCenter m_DataCenter;

        private SplitContainer m_miniVMMSplitContainer;

        private MiniVirualMatrixManager m_MiniVMM;

        /// <summary>
        /// While set, a request to enter broadcast mode is refused with a warning naming the VM
        /// Controller.
        /// </summary>
        private bool m_bOnMiniVmm = false;

        protected Guid m_SiteID;

        private WinMsgHandler m_LiveViewerKeyEventHandler;

        private bool bConfirmMenuItem = false;

        private bool m_bWait = false;

        private object waitLocker = new object();

        private Guid m_CurrentPanoramaCamUID;

        private bool m_bRunningSeq = false;

        private bool m_bSeqPlayPopupShown = false;

        private OneBtnForm RecordingErrorMsgBox;

        private bool bFirstLoadLayout = true;

        private bool bPtzMovePending = false;

        private Rectangle RequiredRect = default(Rectangle);

        private PtzCtrl RequiredPtzCtrl = null;

        private float RequiredZoom = 0f;

        private bool m_bGetAbsPtz = true;

        private OneBtnForm WarningMsg = null;

        /// <summary>
        /// A single preview window, created on first use and again after it has been disposed.
        /// </summary>
        private ThumbnailViewForm m_ThumbnailPreviewForm;

        /// <summary>
        /// Builds the screens, the tree, the event list and the three mode panels. It wires their
        /// events to this form's handlers and registers a keyboard message filter.
        /// </summary>
        public LiveViewMan()
        {
            // The mode containers exist before the designer code, whose resize handlers lay them out.
            m_miniVMMSplitContainer = new SplitContainer();
            m_PosContainer = new SplitContainer();
            m_BroadCastSplitter = new SplitContainer();

            // The designer code creates m_xScreen, m_DataListView, LiveMenu, ViewMenu and the
            // frames that the following lines use.
            InitializeComponent();

            m_nManType = MAN_TYPE.LVM;
            m_DataCenter = DataCenter.GetInstance();

            // The main screen is screen 1 and always the first of m_lstScreen.
            m_xScreen.nScreenID = 1;
            m_lstScreen.Add(m_xScreen);
            // The main screen reports tile selection, alarm-in clicks, linked-map requests and PTZ
            // notifications back to this form.
            m_xScreen.OnNotifySelectedTileStatus += new NotifySelectedTile(OnSelectedTile);
            m_xScreen.OnNotifyAlarmInClick += new NotifyAlarmInClick(m_xScreen_OnNotifyAlarmInClick);
            m_xScreen.DeleChangeList = new XScreen.ChangeListDelegate(Goto_LinkedMap);
            m_xScreen.DelReqLinkedEventMap = new XScreen.ReqLinkedEventMapDelegate(Req_LinkedEventMap);
            m_xScreen.DeleNotifyPtz = new XScreen.NotifyPtzDelegate(NotifyPtz);

            // 좌측 트리와 PTZ 패널
            m_TreeCtrl = new MenuComponent();
            m_TreeCtrl.Dock = DockStyle.Fill;
            m_TreeCtrl.LoadPanoramaLayout += new DeleLoadPanoramaLayout(LoadPanoramaLayout);
            m_TreeCtrl.LayoutItemDrag += new EventHandler(LayoutItemDrag);
            m_VerTreeFrame.Panel1.Controls.Add(m_TreeCtrl);

            // 이벤트 리스트: the column widths, row height, font size and thumbnail toggle saved by SaveUIStatus
            for (int i = 0; i < m_DataListView.GetColumnCount(); i++)
            {
                // Each column looks up its saved width under its header tag. If nothing was saved,
                // it keeps the width the designer gave it.
                m_DataListView.Columns[i].Width = GetDataListViewIntValue(m_DataListView.GetColumnHeaderTag(i), m_DataListView.GetColumnWidth(i));
            }
            m_DataListView.ItemHeight = GetDataListViewIntValue("LIVE_LIST_HEIGHT", m_DataListView.ItemHeight);
            m_DataListView.FontSize = GetDataListViewFloatValue("LIVE_LIST_FONT_SIZE", m_DataListView.FontSize);
            // The saved value 1 means the thumbnail list is shown. The default 0 hides it, because
            // the next line collapses Panel1 whenever the button is not toggled.
            ThumbnailListBt.ButtonToggled = GetDataListViewIntValue("THUMBNAIL_BUTTONTOGGLED", 0) == 1;
            m_EventSplitContainer.Panel1Collapsed = !ThumbnailListBt.ButtonToggled;
            // InsertLog is given the list view, the scroll tree and the thumbnail list that
            // incoming events are written to.
            m_LogManager = new InsertLog(m_DataListView, RealTimeEvtScrollTree, ThumbnailList);
            SetFederationConfiguration();
            m_DataListView.DataListViewEx_ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(m_DataListView_DataListViewEx_ColumnHeaderMouseClick);
            m_DataListView.DataListViewEx_CellMouseClick += new DataGridViewCellMouseEventHandler(ShowContextMenu);
            m_DataListView.RowDrag += new EventHandler(EventListItemDrag);
            m_DataListView.LogDrag += new EventHandler(OnLogListDrag);

            // Item texts are set in SetComponentLanguage.
            m_ContextMenu = new ContextMenuStrip();
            // Item 0 opens the instant player and item 1 opens the instant viewer, both from the
            // clicked list row.
            m_ContextMenu.Items.Add("", null, new EventHandler(ShowInstantPlayer));
            m_ContextMenu.Items.Add("", null, new EventHandler(ShowInstantViewer));

            LiveMenu.SequenceEvent += new EventHandler(LiveMenu_SequenceEvent);
            LiveMenu.ControlEvent += new EventHandler(LiveMenu_ControlEvent);
            LiveMenu.StartPosEvent += new EventHandler(OnLiveMenuStartPosEvent);
            LiveMenu.BroadCaseEvent += new EventHandler(ViewMenu_BroadCaseEvent);
            LiveMenu.VMMRunEvent += new EventHandler(ViewMenu_VMMRunEvent);
            ViewMenu.ControlEvent += new EventHandler(ViewMenu_ControlEvent);
            ViewMenu.MenuLockEvent += new EventHandler(MenuLock_Event);
            ViewMenu.SeqPlayPopupEvent += new EventHandler(ViewMenu_SeqPlayPopupEvent);
            ViewMenu.BroadCaseEvent += new EventHandler(ViewMenu_BroadCaseEvent);
            ViewMenu.VMMRunEvent += new EventHandler(ViewMenu_VMMRunEvent);
            this.UnDoFullScreenEvent += new EventHandler(LiveViewMan_UnDoFullScreenEvent);

            // 메뉴 숨기기 버튼: each raises HideEvent with its Tag
            ViewMenu.HideTopHeaderArrow.Tag = "Above";
            m_Framedown.Tag = "Below";
            m_FrameLeft.Tag = "Side";
            ViewMenu.HideTopHeaderArrow.HideEvent += new EventHandler(HideWindow_HideEvent);
            m_Framedown.HideEvent += new EventHandler(HideWindow_HideEvent);
            m_FrameLeft.HideEvent += new EventHandler(HideWindow_HideEvent);

            // 음성방송
            NO_DEVICE = AudioDevicePanel.NO_DEVICE;
            MIC_USE_SUCCESS = AudioDevicePanel.MIC_USE_SUCCESS;
            CAPTURE_BUFFER_CREATE_FAILED = AudioDevicePanel.CAPTURE_BUFFER_CREATE_FAILED;
            m_BroadCastCtrl = new MenuComponent();
            m_BroadCastCtrl.Dock = DockStyle.Fill;
            m_BroadCastCtrl.AudioDevicePanel.Dock = DockStyle.Fill;
            m_BroadCastCtrl.Controls.Add(m_BroadCastCtrl.AudioDevicePanel);
            m_BroadCastCtrl.AudioDevicePanel.BringToFront();
            m_BroadCastCtrl.AudioDevicePanel.ResetEvent += new EventHandler(ResetButton);
            // The three buttons are 27 by 23 pixels at x = 0, 30 and 60, which leaves 3 pixels
            // between them. They sit in a 25-pixel strip docked at the bottom.
            m_btnStartBroadCast = new CustomButtonEx();
            m_btnStartBroadCast.Image = Properties.Resources.AudioBroadCast_player_Play;
            m_btnStartBroadCast.Size = new Size(27, 23);
            m_btnStartBroadCast.MouseClick += new MouseEventHandler(m_btnStartBroadCast_MouseClick);
            m_btnStopBroadCast = new CustomButtonEx();
            m_btnStopBroadCast.Image = Properties.Resources.AudioBroadCast_player_Stop;
            m_btnStopBroadCast.Size = new Size(27, 23);
            m_btnStopBroadCast.Location = new Point(30, 0);
            m_btnStopBroadCast.MouseClick += new MouseEventHandler(m_btnStopBroadCast_MouseClick);
            m_btnMike = new CustomButtonEx();
            m_btnMike.Image = Properties.Resources.AudioBroadCast_player_Mic;
            m_btnMike.Size = new Size(27, 23);
            m_btnMike.Location = new Point(60, 0);
            m_btnMike.MouseClick += new MouseEventHandler(m_btnMike_MouseClick);
            SoundControlPanel = new Panel();
            SoundControlPanel.Dock = DockStyle.Bottom;
            SoundControlPanel.Height = 25;
            SoundControlPanel.Controls.AddRange(new Control[] { m_btnStartBroadCast, m_btnStopBroadCast, m_btnMike });
            SoundControlPanel.Paint += new PaintEventHandler(SoundControlPanel_Paint);
            // The broadcast splitter's left panel holds the audio controls and the button strip.
            // Its right panel takes the live split container while broadcast mode is on.
            m_BroadCastSplitter.Panel1.Controls.Add(m_BroadCastCtrl);
            m_BroadCastSplitter.Panel1.Controls.Add(SoundControlPanel);
            m_BroadCastSplitter.Panel2.SizeChanged += new EventHandler(m_BroadCastSplitter_SizeChanged);

            // ePOS: the terminal tree with the receipt list under it
            m_EPosCtrl = new MenuComponent();
            m_EPosCtrl.Dock = DockStyle.Fill;
            m_ReceiptListControl = new ReceiptListControl();
            m_ElementHostReceiptList = new ElementHost();
            m_ElementHostReceiptList.Child = m_ReceiptListControl;
            m_ElementHostReceiptList.Dock = DockStyle.Bottom;
            // The receipt list is a WPF control hosted in a 200-pixel strip at the bottom of the
            // ePOS tree.
            m_ElementHostReceiptList.Height = 200;
            m_EPosCtrl.Controls.Add(m_ElementHostReceiptList);
            // BeforeCheck sees every check change, including those CheckTreeControl makes while
            // changeByResponse is set.
            m_EPosCtrl.CustomPosTreeview.treeView.BeforeCheck += new TreeViewCancelEventHandler(OnEposTreeViewBeforeCheck);
            m_EPosCtrl.CustomPosTreeview.treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(OnEposTreeViewNodeMouseDoubleClick);
            m_EPosCtrl.CustomPosTreeview.NodeDrag += new DeleNodeDrag(OnTreeViewNodeDrag);
            m_ReceiptListControl.Notify_ReceiptSelected += OnReceiptListControlNotify_ReceiptSelected;
            m_ReceiptListControl.Notify_ReceiptRemoved += OnReceiptListControlNotify_ReceiptRemoved;
            m_ReceiptListControl.MouseDoubleClick += OnReceiptListControlMouseDoubleClick;
            m_PosContainer.Panel1.SizeChanged += new EventHandler(OnPosContainerSizeChanged);

            // 미니 VMM
            m_MiniVMM = new MiniVirualMatrixManager();
            m_MiniVMM.MonitorCellClicked += new EventHandler(VMController_MonitorCellClicked);
            m_PanoramaLayoutMediator = new PanoramaLayoutMediator();

            // 키보드: PTZ keys and Alt+digits shortcuts reach the form through its message filter
            m_LiveViewerKeyEventHandler = new WinMsgHandler(this);
            m_LiveViewerKeyEventHandler.deleFunction_Request = new WinMsgHandler.DeleFunction_Request(LiveViewMan_KeyDown);
            m_LiveViewerKeyEventHandler.deleSystemKeyEvent = new WinMsgHandler.DeleSystemKeyEvent(LiveViewMan_SystemKeyEvent);
            // An application message filter sees messages before they are dispatched to any
            // control, so keys reach the handler whichever control has focus.
            Application.AddMessageFilter(m_LiveViewerKeyEventHandler);

            // The remaining screen IDs and the default font are set up after all controls exist.
            InitializeAvailableXScreenID();
            SetDefaultFont();
        }

        /// <summary>
        /// The mode containers are sized only here, once the designer layout and the body size are
        /// final.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The frames follow the body, then the mode containers take their place beside the tree.
            FormBody_SizeChanged(FormBody, e);
            // The broadcast splitter starts 34 pixels down the right panel, below the menu. Fixing
            // Panel1 at 250 pixels keeps the audio controls' width when the form is resized.
            m_BroadCastSplitter.Size = new Size(m_VerTreeFrame.Panel2.Width, m_VerTreeFrame.Panel2.Height - 34);
            m_BroadCastSplitter.Location = new Point(3, 34);
            m_BroadCastSplitter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_BroadCastSplitter.SplitterDistance = 250;
            m_BroadCastSplitter.FixedPanel = FixedPanel.Panel1;
            // The POS container fixes Panel2 instead, so its SplitterDistance of width minus 250
            // keeps a 250-pixel right panel. For a 1000-pixel container the splitter sits at 750.
            m_PosContainer.Size = new Size(m_VerTreeFrame.Panel2.Width - 3, m_VerTreeFrame.Panel2.Height - 34);
            m_PosContainer.Location = new Point(3, 34);
            m_PosContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_PosContainer.SplitterDistance = m_PosContainer.Width - 250;
            m_PosContainer.FixedPanel = FixedPanel.Panel2;
            CreateVMMContainer();

            // base.OnLoad raises the Load event, so Load handlers see the containers already
            // sized.
            base.OnLoad(e);
        }

        private void FormBody_Paint(object sender, PaintEventArgs e)
        {
        }

        private void m_HorTopFrame_Panel2_Paint(object sender, PaintEventArgs e)
        {
        }

        private void BottomFrameBgPanel_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Lays out the lower hide button and the top frame inside the body, then repeats the
        /// splitter-moved layout.
        /// </summary>
        private void FormBody_SizeChanged(object sender, EventArgs e)
        {
            // The lower hide button keeps its Designer size at the body's bottom; the frame fills the
            // body above it inside the Designer's margins.
            m_Framedown.SetBounds((FormBody.Width - 20) / 2, FormBody.Height - m_Framedown.Height, 20, m_Framedown.Height);
            m_HorTopFrame.SetBounds(12, m_HorTopFrame.Top, FormBody.Width - 24, m_Framedown.Top - m_HorTopFrame.Top);
            // The bottom frame and the mode containers follow the body as when the splitter moves.
            m_HorTopFrame_SplitterMoved(sender, null);
        }

        /// <summary>
        /// Moving the tree splitter resizes the right panel, so the same layout as a size change is
        /// applied.
        /// </summary>
        private void m_VerTreeFrame_SplitterMoved(object sender, SplitterEventArgs e)
        {
            Panel2_SizeChanged(sender, e);
        }

        /// <summary>
        /// Sizes the three mode containers to the right panel, 38 pixels shorter than the panel. A
        /// 1000 by 700 panel gives 1000 by 662 for the mini VMM and broadcast containers, and 997
        /// by 662 for POS.
        /// </summary>
        private void Panel2_SizeChanged(object sender, EventArgs e)
        {
            // The mode containers below LiveMenu fill the right panel, as after a hide toggle.
            m_miniVMMSplitContainer.Size = new Size(m_VerTreeFrame.Panel2.Width, m_VerTreeFrame.Panel2.Height - 38);
            m_PosContainer.Size = new Size(m_VerTreeFrame.Panel2.Width - 3, m_VerTreeFrame.Panel2.Height - 38);
            m_BroadCastSplitter.Size = new Size(m_VerTreeFrame.Panel2.Width, m_VerTreeFrame.Panel2.Height - 38);
            // The live area fits the right panel below LiveMenu, as when a mode is left.
            if (m_LiveSplitContainer.Parent == m_VerTreeFrame.Panel2)
                m_LiveSplitContainer.Size = new Size(m_VerTreeFrame.Panel2.Width - 2, m_VerTreeFrame.Panel2.Height - LiveMenu.Height - 3);
        }

        /// <summary>
        /// The sender is the event tag itself. Any other sender is ignored.
        /// </summary>
        private void ThumbnailList_ThumbnailDoubleClick(object sender, EventArgs e)
        {
            // The thumbnail's event opens in the instant player on this form's monitor.
            EventLogTagObj evtTag = sender as EventLogTagObj;
            if (evtTag == null)
                return;

            // MonitorRect is taken from the screen that holds most of this form, so the player
            // opens on the same monitor.
            evtTag.MonitorRect = Screen.FromControl(this).Bounds;
            RequestObj req = new RequestObj();
            req.m_lstData.Add(evtTag);
            req.m_nCommand = REQ_TYPE.PLAY_EVENT_MESSAGE;
            Request(ref req);
        }

        /// <summary>
        /// A sender that is not an Image leaves the preview with no background image. The window
        /// opens at the cursor's screen position.
        /// </summary>
        private void ThumbnailList_ViewThumbnailClick(object sender, EventArgs e)
        {
            // One preview window is reused; it shows the clicked thumbnail's image.
            if (m_ThumbnailPreviewForm == null || m_ThumbnailPreviewForm.IsDisposed)
            {
                m_ThumbnailPreviewForm = new ThumbnailViewForm();
            }
            m_ThumbnailPreviewForm.BackgroundImage = sender as Image;
            m_ThumbnailPreviewForm.Location = Cursor.Position;
            m_ThumbnailPreviewForm.Show();
        }

        private void ThumbnailList_HideViewThumnail(object sender, EventArgs e)
        {
            if (m_ThumbnailPreviewForm != null)
            {
                m_ThumbnailPreviewForm.Hide();
            }
        }

        /// <summary>
        /// Shows a topmost error box without stacking a new one for each message. If the open box
        /// already shows the same text, nothing happens. New text replaces the old text and
        /// activates the box. A box whose handle is gone is disposed and rebuilt.
        /// </summary>
        public void ShowMessageBox(string strText)
        {
            if (AppWarningForm == null)
            {
                AppWarningForm = new OneBtnForm(Language.GetInstance().GetText("IDS_CMS_WARNING"), MSG_IMAGE_TYPE.IMAGE_TYPE_ERROR, Screen.FromControl(this));
                AppWarningForm.MessageText = strText;
                AppWarningForm.TopMost = true;
                AppWarningForm.Show();
            }
            else if (AppWarningForm.IsHandleCreated)
            {
                if (strText != AppWarningForm.MessageText)
                {
                    AppWarningForm.MessageText = strText;
                    AppWarningForm.Activate();
                    AppWarningForm.Show();
                }
            }
            else
            {
                AppWarningForm.Dispose();
                AppWarningForm = null;
                AppWarningForm = new OneBtnForm(Language.GetInstance().GetText("IDS_CMS_WARNING"), MSG_IMAGE_TYPE.IMAGE_TYPE_ERROR, Screen.FromControl(this));
                AppWarningForm.MessageText = strText;
                AppWarningForm.ParentScreeen = Screen.FromControl(this);
                AppWarningForm.TopMost = true;
                AppWarningForm.Show();
            }
        }

        /// <summary>
        /// Collects the GUIDs of checked nodes exactly one level below each root. Checked roots and
        /// deeper descendants are not included. For a root with children B (checked) and C
        /// (unchecked), the result is B's GUID only.
        /// </summary>
        public List<Guid> DeviceSelectionCheck(TreeNodeCollection _node)
        {
            List<Guid> SelectedDeviceList = new List<Guid>();
            foreach (TreeNode item in _node)
            {
                GetChildrenNode(item, ref SelectedDeviceList);
            }
            return SelectedDeviceList;
        }

        public void GetChildrenNode(TreeNode _node, ref List<Guid> m_LstChildrenNode)
        {
            // GetNodeCount(false) counts direct children only. Each checked child's Name must
            // parse as a GUID, or Guid.Parse throws a FormatException.
            for (int i = 0; i < _node.GetNodeCount(includeSubTrees: false); i++)
            {
                if (_node.Nodes[i].Checked)
                {
                    m_LstChildrenNode.Add(Guid.Parse(_node.Nodes[i].Name));
                }
            }
        }

        /// <summary>
        /// Sends the alarm sound list and the checked broadcast devices to the audio panel. The
        /// panel's true or false result decides the button state in the click handlers.
        /// </summary>
        public bool StartAudioBroadCast()
        {
            List<string> alarmSoundList = m_BroadCastCtrl.BroadCastPanel.GetSoundSoureList();
            return m_BroadCastCtrl.AudioDevicePanel.DoAudioBroadCast(DeviceSelectionCheck(m_BroadCastCtrl.AudioDevicePanel.AudioBroadCastGroupTree.treeView.Nodes), alarmSoundList, start: true);
        }

        public bool StopAudioBroadCast()
        {
            List<string> alarmSoundList = m_BroadCastCtrl.BroadCastPanel.GetSoundSoureList();
            return m_BroadCastCtrl.AudioDevicePanel.DoAudioBroadCast(DeviceSelectionCheck(m_BroadCastCtrl.AudioDevicePanel.AudioBroadCastGroupTree.treeView.Nodes), alarmSoundList, start: false);
        }

        /// <summary>
        /// Returns the audio panel's result code for starting the microphone on the checked
        /// devices. The caller compares it with MIC_USE_SUCCESS, NO_DEVICE and
        /// CAPTURE_BUFFER_CREATE_FAILED.
        /// </summary>
        public int StartMike()
        {
            m_BroadCastCtrl.BroadCastPanel.GetSoundSoureList();
            return m_BroadCastCtrl.AudioDevicePanel.RunMike(DeviceSelectionCheck(m_BroadCastCtrl.AudioDevicePanel.AudioBroadCastGroupTree.treeView.Nodes), bstart: true);
        }

        public int StopMike()
        {
            m_BroadCastCtrl.BroadCastPanel.GetSoundSoureList();
            return m_BroadCastCtrl.AudioDevicePanel.RunMike(DeviceSelectionCheck(m_BroadCastCtrl.AudioDevicePanel.AudioBroadCastGroupTree.treeView.Nodes), bstart: false);
        }

        public void ResetAudioBroadCast()
        {
            m_BroadCastCtrl.AudioDevicePanel.ResetAudioBroadCast();
        }

        /// <summary>
        /// A successful stop re-enables the mike button and releases the start toggle. A failure
        /// leaves both buttons as they were and shows a warning.
        /// </summary>
        private void m_btnStopBroadCast_MouseClick(object sender, MouseEventArgs e)
        {
            if (StopAudioBroadCast())
            {
                m_btnMike.Enabled = true;
                m_btnStartBroadCast.ButtonToggled = false;
            }
            else
            {
                ShowMessageBox(CommonLanguage.GetText("IDS_BROADCAST_NOT_EXIST"));
            }
        }

        private void m_btnStartBroadCast_MouseClick(object sender, MouseEventArgs e)
        {
            // The mike button stays disabled while a broadcast runs. The stop handler enables it
            // again.
            if (StartAudioBroadCast())
            {
                m_btnMike.Enabled = false;
                m_btnStartBroadCast.ButtonToggled = true;
            }
            else
            {
                ShowMessageBox(CommonLanguage.GetText("IDS_BROADCAST_NOT_EXIST"));
            }
        }

        private void m_BroadCastSplitter_SizeChanged(object sender, EventArgs e)
        {
            // This runs only in broadcast mode and only when FullPanel is not hosting the live
            // split container. The live container is then kept 3 pixels narrower than its panel,
            // matching the size set when broadcast mode starts.
            if (m_bBroadCastOn && (FullPanel.Controls.Count <= 0 || !(FullPanel.Controls[0].GetType() == typeof(SplitContainer))))
            {
                m_xScreen.HoldXScreenDisplay();
                // The handler is attached only to the splitter's Panel2, so the sender is always
                // that panel.
                m_LiveSplitContainer.SetBounds(0, 0, ((SplitterPanel)sender).Bounds.Width - 3, ((SplitterPanel)sender).Bounds.Height);
            }
        }

        /// <summary>
        /// The click toggles the microphone. MIC_USE_SUCCESS locks out both broadcast buttons until
        /// the mike is turned off. NO_DEVICE and CAPTURE_BUFFER_CREATE_FAILED leave the mike off
        /// and show a message. Any other code changes nothing.
        /// </summary>
        private void m_btnMike_MouseClick(object sender, MouseEventArgs e)
        {
            if (!m_MikeOn)
            {
                int result = StartMike();
                if (result == MIC_USE_SUCCESS)
                {
                    m_btnStartBroadCast.Enabled = false;
                    m_btnStopBroadCast.Enabled = false;
                    m_MikeOn = true;
                    m_btnMike.ButtonToggled = true;
                }
                else if (result == NO_DEVICE)
                {
                    m_MikeOn = false;
                    m_btnMike.ButtonToggled = false;
                    ShowMessageBox(CommonLanguage.GetText("IDS_BROADCAST_NOT_EXIST_DEVICE"));
                }
                else if (result == CAPTURE_BUFFER_CREATE_FAILED)
                {
                    m_MikeOn = false;
                    m_btnMike.ButtonToggled = false;
                    m_btnStartBroadCast.Enabled = true;
                    m_btnStopBroadCast.Enabled = true;
                    string strError = Language.GetInstance().GetText("IDS_CMS_MIC_CONNECT_ERR");
                    // The resource text holds backslash-n pairs, which are turned into real line
                    // breaks for the message box.
                    strError = strError.Replace("\\n", "\n");
                    ShowMessageBox(strError);
                }
            }
            else
            {
                // Turning the mike off updates the state and the buttons whatever StopMike
                // returns.
                m_MikeOn = false;
                m_btnMike.ButtonToggled = false;
                StopMike();
                m_btnStartBroadCast.Enabled = true;
                m_btnStopBroadCast.Enabled = true;
            }
        }

        /// <summary>
        /// Enters or leaves broadcast mode on the string "1" or "0" sent by either menu. Mini VMM
        /// and ePOS modes take priority: the request is refused, and the broadcast button of
        /// whichever menu is in use is reset. With docking that is LiveMenu, otherwise ViewMenu.
        /// </summary>
        private void ViewMenu_BroadCaseEvent(object sender, EventArgs e)
        {
            if (m_bOnMiniVmm)
            {
                ShowMessageBox(string.Format(Language.GetInstance().GetText("IDS_CMS_WARNING_MODE"), "VM Controller"));
                if (m_DataCenter.SysInfo.m_bUseDocking)
                {
                    LiveMenu.bBroadCastRunning = false;
                    LiveMenu.ResetBroadCastButton();
                }
                else
                {
                    ViewMenu.bBroadCastRunning = false;
                    ViewMenu.ResetBroadCastButton();
                }
            }
            else if (m_bPosOn)
            {
                ShowMessageBox(string.Format(Language.GetInstance().GetText("IDS_CMS_WARNING_MODE"), $"{Language.GetInstance().GetText("IDS_CMS_SHOW_EPOS")} {Language.GetInstance().GetText("IDS_CMS_MODE")}"));
                if (m_DataCenter.SysInfo.m_bUseDocking)
                {
                    LiveMenu.bBroadCastRunning = false;
                    LiveMenu.ResetBroadCastButton();
                }
                else
                {
                    ViewMenu.bBroadCastRunning = false;
                    ViewMenu.ResetBroadCastButton();
                }
            }
            else if (sender is string strMessage)
            {
                if (strMessage == "0")
                {
                    // Leaving the mode reverses the move. The splitter and the live container are
                    // taken out, the live container returns to the right panel, and it gets the
                    // same size Panel2_SizeChanged gives it, at the position saved on entry.
                    m_VerTreeFrame.Panel2.Controls.Remove(m_BroadCastSplitter);
                    m_BroadCastSplitter.Panel2.Controls.Remove(m_LiveSplitContainer);
                    m_VerTreeFrame.Panel2.Controls.Add(m_LiveSplitContainer);
                    m_LiveSplitContainer.Size = new Size(m_VerTreeFrame.Panel2.Width - 2, m_VerTreeFrame.Panel2.Height - LiveMenu.Height - 3);
                    m_LiveSplitContainer.Location = m_ptOrgxScreenPos;
                    m_bBroadCastOn = false;
                }
                else if (strMessage == "1")
                {
                    m_bBroadCastOn = true;
                    // The current size and position are saved before the container is moved to 0,0
                    // and resized to the broadcast splitter's right panel, 3 pixels narrower than
                    // that panel.
                    m_nOrgxScreenWidth = m_LiveSplitContainer.Size.Width;
                    m_nOrgxScreenHeight = m_LiveSplitContainer.Size.Height;
                    m_ptOrgxScreenPos.X = m_LiveSplitContainer.Location.X;
                    m_ptOrgxScreenPos.Y = m_LiveSplitContainer.Location.Y;
                    m_xScreen.HoldXScreenDisplay();
                    m_LiveSplitContainer.Location = new Point(0, 0);
                    m_LiveSplitContainer.Size = new Size(m_BroadCastSplitter.Panel2.Width - 3, m_BroadCastSplitter.Panel2.Height);
                    m_VerTreeFrame.Panel2.Controls.Remove(m_LiveSplitContainer);
                    m_BroadCastSplitter.Panel2.Controls.Add(m_LiveSplitContainer);
                    m_VerTreeFrame.Panel2.Controls.Add(m_BroadCastSplitter);
                }
            }
        }

        /// <summary>
        /// Reset messages from the audio panel may come from another thread, so they are marshalled
        /// to the UI thread with Invoke first. "1" turns the mike state off. "2" resets the
        /// broadcast and frees the mike button.
        /// </summary>
        public void ResetButton(object sender, EventArgs e)
        {
            if (m_btnMike.InvokeRequired)
            {
                Del_ResetButton d = ResetButton;
                Invoke(d, sender, e);
            }
            else if (sender is string strMessage)
            {
                if (strMessage == "1")
                {
                    m_MikeOn = false;
                    m_btnMike.ButtonToggled = false;
                    m_btnStartBroadCast.Enabled = true;
                    m_btnStopBroadCast.Enabled = true;
                }
                else if (strMessage == "2")
                {
                    ResetAudioBroadCast();
                    m_btnStartBroadCast.ButtonToggled = false;
                    m_btnMike.Enabled = true;
                }
            }
        }

        private void SoundControlPanel_Paint(object sender, PaintEventArgs e)
        {
        }

        public void AddDevice()
        {
        }

        /// <summary>
        /// Builds a display name from Name, or from Name2 when SysInfo asks for it, followed by the
        /// peer address in parentheses. Only a Camera or an exact Recorder is named. Any other
        /// channel, an unknown UID or missing SysInfo gives null.
        /// </summary>
        public string GetOccurDeviceName(Guid _uid)
        {
            string strName = null;
            BaseUnit channel = m_DataCenter.GetChannel(_uid);
            SystemInfo info = DataCenter.GetInstance().SysInfo;
            if (channel != null && channel is Camera)
            {
                Camera cam = (Camera)channel;
                cam.NetInfo.GetAddress(ADDRESS_TYPE.AT_PEER, out string addr, out ushort port);
                if (info != null)
                {
                    strName = ((!info.m_bViewCamName2) ? $"{cam.Name}({cam.PeerAddress})" : $"{cam.Name2}({cam.PeerAddress})");
                }
            }
            else if (channel != null && channel.GetType() == typeof(Recorder))
            {
                Recorder recorder = (Recorder)channel;
                recorder.NetInfo.GetAddress(ADDRESS_TYPE.AT_PEER, out string addr, out ushort port);
                if (info != null)
                {
                    strName = ((!info.m_bViewCamName2) ? $"{recorder.Name}({recorder.PeerAddress})" : $"{recorder.Name2}({recorder.PeerAddress})");
                }
            }
            return strName;
        }

        /// <summary>
        /// The receipt is added on the UI thread. EndInvoke blocks the caller until the action has
        /// run there. A channel that is not an Epos is listed with an empty name.
        /// </summary>
        private void AddPosReceipt(Guid posId, MetaFrame metadata)
        {
            Action action = delegate
            {
                string posName = string.Empty;
                if (m_DataCenter.GetChannel(posId) is Epos epos)
                {
                    posName = epos.Name;
                }
                m_ReceiptListControl.AddReceipt(posId.ToString(), posName, metadata);
            };
            EndInvoke(BeginInvoke(action));
        }

        /// <summary>
        /// Asks for the metadata stream of the terminal under its parent. The media ID comes back
        /// in the response handled by OnResponseMetadataOpen.
        /// </summary>
        private void RequestMetaDataOpen(Epos epos)
        {
            RequestObj refReq = new RequestObj();
            refReq.m_nCommand = REQ_TYPE.REQ_META_DATA_OPEN;
            MediaReq bufMediaReqObj = new MediaReq();
            bufMediaReqObj.Uuid = epos.Uuid;
            bufMediaReqObj.ParentUuid = epos.ParentUuid;
            bufMediaReqObj.m_nStreamType = STREAM_TYPE.ST_META;
            refReq.m_lstData.Add(bufMediaReqObj);
            Request(ref refReq);
        }

        private void RequestMetaDataClose(Epos epos)
        {
            RequestObj refReq = new RequestObj();
            refReq.m_nCommand = REQ_TYPE.REQ_META_DATA_CLOSE;
            MediaReq bufMediaReqObj = new MediaReq();
            bufMediaReqObj.Uuid = epos.Uuid;
            bufMediaReqObj.ParentUuid = epos.ParentUuid;
            bufMediaReqObj.m_nStreamType = STREAM_TYPE.ST_META;
            // Without a stored media ID the request carries the MediaReq default.
            if (mediaIdDictionary.ContainsKey(epos.Uuid))
            {
                bufMediaReqObj.m_nMediaID = mediaIdDictionary[bufMediaReqObj.Uuid];
            }
            refReq.m_lstData.Add(bufMediaReqObj);
            Request(ref refReq);
        }

        /// <summary>
        /// On success, each returned MediaReq stores its media ID under its Uuid, and a later entry
        /// for the same Uuid overwrites the earlier one. The tree is updated in every case, though
        /// CheckTreeControl acts only on success. The return value is always 0.
        /// </summary>
        public uint OnResponseMetadataOpen(RequestObj ResObj)
        {
            if (ResObj.m_nResCode == RES_CODE.RES_SUCCESS)
            {
                foreach (BaseObj item in ResObj.m_lstData)
                {
                    if (item.GetType() == typeof(MediaReq))
                    {
                        MediaReq mediaReqObj = (MediaReq)item;
                        mediaIdDictionary[mediaReqObj.Uuid] = mediaReqObj.m_nMediaID;
                    }
                }
            }
            CheckTreeControl(ResObj);
            return 0u;
        }

        /// <summary>
        /// On success, each returned MediaReq's entry is removed, so the terminal can be opened
        /// again by RequestOpenCheckedPosMetadata.
        /// </summary>
        public uint OnResponseMetadataClose(RequestObj response)
        {
            if (response.m_nResCode == RES_CODE.RES_SUCCESS)
            {
                foreach (BaseObj item in response.m_lstData)
                {
                    if (item.GetType() == typeof(MediaReq))
                    {
                        MediaReq mediaReqObj = (MediaReq)item;
                        mediaIdDictionary.Remove(mediaReqObj.Uuid);
                    }
                }
            }
            CheckTreeControl(response);
            return 0u;
        }

        /// <summary>
        /// Updates the ePOS tree from a response on the UI thread. This happens only when the
        /// response succeeded, the tree has a selected node and data is present. Only the first
        /// data item is used, and it must be a MediaReq. The node is found by the item's Uuid
        /// string as its key.
        /// </summary>
        public void CheckTreeControl(RequestObj ReqObj)
        {
            if (InvokeRequired)
            {
                DelegateCheckTreeControl method = CheckTreeControl;
                Invoke(method, ReqObj);
                return;
            }
            if (ReqObj.m_nResCode == RES_CODE.RES_SUCCESS && m_EPosCtrl.CustomPosTreeview.treeView.SelectedNode != null)
            {
                if (ReqObj.m_lstData.Count == 0)
                {
                    return;
                }
                MediaReq mobj = (MediaReq)ReqObj.m_lstData[0];
                TreeNode[] nodeFinds = m_EPosCtrl.CustomPosTreeview.treeView.Nodes.Find(mobj.Uuid.ToString(), searchAllChildren: true);
                if (nodeFinds.Length > 0)
                {
                    // An open response checks the node and a close response unchecks it. Other
                    // commands leave the node as it is. The flag marks this change as the
                    // response's, and is cleared after it even when the node kept its state.
                    changeByResponse = true;
                    // Setting Checked raises the tree's BeforeCheck event, handled by
                    // OnEposTreeViewBeforeCheck, while changeByResponse is true.
                    if (ReqObj.m_nCommand == REQ_TYPE.REQ_META_DATA_OPEN)
                    {
                        nodeFinds[0].Checked = true;
                    }
                    else if (ReqObj.m_nCommand == REQ_TYPE.REQ_META_DATA_CLOSE)
                    {
                        nodeFinds[0].Checked = false;
                    }
                    changeByResponse = false;
                }
            }
        }

        /// <summary>
        /// Opens the given cameras, all under one parent, starting from the selected tile of the
        /// main screen. Nothing is opened for an empty or null list, without a current user group,
        /// or when no screen exists.
        /// </summary>
        private void AddEposChannels(Guid parentUid, List<Guid> cameraUidList)
        {
            if (cameraUidList == null || cameraUidList.Count <= 0)
            {
                return;
            }
            XScreen[] arrScreens = null;
            // The list is copied under its own lock, and the copy is what the rest of the method
            // uses.
            lock (m_lstScreen)
            {
                arrScreens = m_lstScreen.ToArray();
            }
            UserGroup _group = CurrentUserGroup;
            if (_group == null || arrScreens.Length == 0)
            {
                return;
            }
            List<MediaReq> lstTemp = new List<MediaReq>();
            foreach (Guid camUid in cameraUidList)
            {
                MediaReq req = new MediaReq();
                req.Uuid = camUid;
                req.ParentUuid = parentUid;
                lstTemp.Add(req);
            }
            if (lstTemp.Count > 0)
            {
                arrScreens[0].MediaOpen_FromSelectedTile(ref lstTemp);
            }
        }

        /// <summary>
        /// Builds a POS receipt event tag for m_nPosID, with the frame time as PC time and the
        /// event time as device time. It sends the tag as an event-log insert with parameter 1.
        /// </summary>
        private void ShowInstantPlayer(DateTime eventTime, DateTime frameTime, DateTime playTime)
        {
            EventLogTagObj eventLogTagObj = new EventLogTagObj();
            new SYSTEM_TIME(eventTime.Year, eventTime.Month, eventTime.Day, eventTime.Hour, eventTime.Minute, eventTime.Second, 0);
            eventLogTagObj.m_nType = LOG_TYPE.MT_EVENT_POS_RECEIPT;
            eventLogTagObj.m_nUID = m_nPosID;
            eventLogTagObj.DtOccurrencePCTime = frameTime;
            eventLogTagObj.DtOccurrenceDeviceTime = eventTime;
            // The parent device UID is set whenever the terminal is an Epos. The selected ticks
            // are added only when that parent is a Recorder with a time zone.
            if (m_DataCenter.GetChannel(m_nPosID) is Epos epos)
            {
                BaseUnit channel = m_DataCenter.GetChannel(epos.ParentUuid);
                if (channel != null && channel is Recorder)
                {
                    TimeZoneInfo2 timeZoneInfo = (channel as Recorder).m_TimeZone;
                    if (timeZoneInfo != null)
                    {
                        TimeZoneInfo deviceTimeZone = timeZoneInfo.GetTimeZoneInfo();
                        double localOffsetSeconds = TimeZoneInfo.Local.BaseUtcOffset.TotalSeconds;
                        double deviceOffsetSeconds = deviceTimeZone.BaseUtcOffset.TotalSeconds;
                        eventLogTagObj.m_DeviceTick = selectedEventTimeTick;
                        eventLogTagObj.PlayTimeTick = selectedPlayTimeTick;
                    }
                }
                eventLogTagObj.m_nDevUID = epos.ParentUuid;
            }
            RequestObj refReq = new RequestObj();
            refReq.m_lstData.Add(eventLogTagObj);
            refReq.m_nParam = 1;
            refReq.m_nCommand = REQ_TYPE.REQ_EVENT_LOG_TAG_INSERT;
            Request(ref refReq);
        }

        /// <summary>
        /// Returns the time zone of the recorder itself, or of a channel's parent recorder. It
        /// returns null for an unknown UID, for a parent that is not exactly a Recorder, or for a
        /// recorder with no time zone.
        /// </summary>
        private TimeZoneInfo2 GetDeviceTimeZone(Guid uid)
        {
            TimeZoneInfo2 timeZoneInfo = null;
            BaseUnit channel = m_DataCenter.GetChannel(uid);
            if (channel != null)
            {
                Recorder recorder = null;
                if (channel.ChannelType == CHANNEL_TYPE.CT_RECORDER)
                {
                    recorder = (Recorder)channel;
                }
                else
                {
                    recorder = (m_DataCenter.GetChannel(channel.ParentUuid) as Recorder);
                }
                if (recorder != null && recorder.GetType() == typeof(Recorder))
                {
                    timeZoneInfo = recorder.m_TimeZone;
                }
            }
            return timeZoneInfo;
        }

        /// <summary>
        /// After an event arrives, opens metadata for checked terminals whose parent recorder is
        /// one of the event's recorder channels. Only children of the first tree root are examined.
        /// Terminals that already have a media ID are skipped. For example, if recorder R is in the
        /// event, a checked terminal under R that is not yet open gets one open request.
        /// </summary>
        private void RequestOpenCheckedPosMetadata(EventObj eventObject)
        {
            List<Guid> eventPosUuidList = new List<Guid>();
            if (eventObject.m_lstData != null && eventObject.m_lstData.Count > 0)
            {
                foreach (BaseUnit datum in eventObject.m_lstData)
                {
                    if (datum.ChannelType == CHANNEL_TYPE.CT_RECORDER)
                    {
                        eventPosUuidList.Add(datum.Uuid);
                    }
                }
            }
            if (eventPosUuidList.Count <= 0 || m_EPosCtrl.CustomPosTreeview.treeView.Nodes.Count <= 0 || m_EPosCtrl.CustomPosTreeview.treeView.Nodes[0].Nodes.Count <= 0)
            {
                return;
            }
            foreach (TreeNode node in m_EPosCtrl.CustomPosTreeview.treeView.Nodes[0].Nodes)
            {
                if (!(m_DataCenter.GetChannel(Guid.Parse(node.Name)) is Epos epos) || !node.Checked || !eventPosUuidList.Contains(epos.ParentUuid) || mediaIdDictionary.ContainsKey(epos.Uuid))
                {
                    continue;
                }
                RequestMetaDataOpen(epos);
            }
        }

        /// <summary>
        /// Sends a close request for each checked Epos under the first root, whether or not it has
        /// a stored media ID. Dictionary entries are removed only when the close responses arrive.
        /// </summary>
        private void RequestCloseCheckedPosMetadata()
        {
            if (m_EPosCtrl.CustomPosTreeview.treeView.Nodes.Count <= 0 || m_EPosCtrl.CustomPosTreeview.treeView.Nodes[0].Nodes.Count <= 0)
            {
                return;
            }
            foreach (TreeNode node in m_EPosCtrl.CustomPosTreeview.treeView.Nodes[0].Nodes)
            {
                if (node.Checked && m_DataCenter.GetChannel(Guid.Parse(node.Name)) is Epos epos)
                {
                    RequestMetaDataClose(epos);
                }
            }
        }
    }
}
