namespace DllLiveViewMan
{
    public partial class LiveViewMan
    {
        #region Windows Form 디자이너에서 생성한 코드

        /// <summary> 
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.ScrollLockBt = new CommonCustomControlLib.CustomButtonEx();
            this.ThumbnailListBt = new CommonCustomControlLib.CustomButtonEx();
            this.SearchDataDelBt = new CommonCustomControlLib.CustomButtonEx();
            this.LiveTab = new CommonCustomControlLib.CustomTextButtonEx();
            this.HideTopHeaderArrow = new CommonMenuControlLib.HideButtonCotrol();
            this.m_TopHeaderPanel = new System.Windows.Forms.Panel();
            this.ViewMenu = new CommonMenuControlLib.CommonUpperViewMenu();
            this.m_HorTopFrame = new System.Windows.Forms.SplitContainer();
            this.m_VerTreeFrame = new System.Windows.Forms.SplitContainer();
            this.LiveMenu = new CommonMenuControlLib.CommonViewMenu();
            this.m_xScreen = new XScreenCtrl.XScreen();
            this.pic_VerticalFramedevider = new System.Windows.Forms.PictureBox();
            this.pic_HorFramedevider = new System.Windows.Forms.PictureBox();
            this.pic_HorFramedeviderLine = new System.Windows.Forms.PictureBox();
            this.LivePanel = new System.Windows.Forms.Panel();
            this.RealTimeEvtScrollTree = new CommonCustomControlLib.CustomScrollTree();
            this.m_DataListView = new CommonCustomControlLib.DataListViewEx();
            this.m_FrameLeft = new CommonMenuControlLib.HideButtonCotrol();
            this.m_Framedown = new CommonMenuControlLib.HideButtonCotrol();
            this.FullPanel = new System.Windows.Forms.Panel();
            this.FormUpper = new System.Windows.Forms.Panel();
            this.BottomFrameBgPanel = new System.Windows.Forms.Panel();
            this.ThumbnailList = new CommonCustomControlLib.CustomThumbnailList();
            this.m_LiveSplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_EventSplitContainer = new System.Windows.Forms.SplitContainer();
            this.FormHeader.SuspendLayout();
            this.FormBody.SuspendLayout();
            this.m_HorTopFrame.Panel1.SuspendLayout();
            this.m_HorTopFrame.Panel2.SuspendLayout();
            this.m_HorTopFrame.SuspendLayout();
            this.m_VerTreeFrame.Panel2.SuspendLayout();
            this.m_VerTreeFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_VerticalFramedevider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_HorFramedevider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_HorFramedeviderLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_LiveSplitContainer)).BeginInit();
            this.m_LiveSplitContainer.Panel1.SuspendLayout();
            this.m_LiveSplitContainer.Panel2.SuspendLayout();
            this.m_LiveSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_EventSplitContainer)).BeginInit();
            this.m_EventSplitContainer.Panel1.SuspendLayout();
            this.m_EventSplitContainer.Panel2.SuspendLayout();
            this.m_EventSplitContainer.SuspendLayout();
            this.LivePanel.SuspendLayout();
            this.FormUpper.SuspendLayout();
            this.SuspendLayout();
            // 
            // FormHeader
            // 
            this.FormHeader.BackColor = System.Drawing.Color.Transparent;
            this.FormHeader.Location = new System.Drawing.Point(0, 0);

            this.FormHeader.Size = new System.Drawing.Size(1152, 29);
            this.FormHeader.Controls.SetChildIndex(this.MinimizeButton, 0);
            this.FormHeader.Controls.SetChildIndex(this.MaximizeButton, 0);
            this.FormHeader.Controls.SetChildIndex(this.CloseButton, 0);
            this.FormHeader.Controls.SetChildIndex(this.RestoreButton, 0);
            // 
            // FormBody
            // 
            this.FormBody.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(59)))), ((int)(((byte)(59)))));
            this.FormBody.Controls.Add(this.m_Framedown);
            this.FormBody.Controls.Add(this.m_FrameLeft);
            this.FormBody.Controls.Add(this.m_HorTopFrame);
            this.FormBody.Controls.Add(this.BottomFrameBgPanel);
            this.FormBody.Location = new System.Drawing.Point(0, 29);
            this.FormBody.Size = new System.Drawing.Size(1152, 835);
            this.FormBody.Paint += new System.Windows.Forms.PaintEventHandler(this.FormBody_Paint);
            this.FormBody.SizeChanged += new System.EventHandler(this.FormBody_SizeChanged);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(997, 5);
            // 
            // MaximizeButton
            // 
            this.MaximizeButton.Location = new System.Drawing.Point(976, 5);
            // 
            // RestoreButton
            // 
            this.RestoreButton.Location = new System.Drawing.Point(976, 5);
            // 
            // MinimizeButton
            // 
            this.MinimizeButton.Location = new System.Drawing.Point(955, 5);
            // 
            // ScrollLockBt
            // 
            this.ScrollLockBt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ScrollLockBt.BackgroundImageSet = new System.Drawing.Image[] { null, null, null, DllLiveViewMan.Properties.Resources.bottomframe_search_hold_btn };
            this.ScrollLockBt.BtnSelected = false;
            this.ScrollLockBt.ButtonState = CommonCustomControlLib.CustomButton.State.NORMAL;
            this.ScrollLockBt.ButtonToggled = false;
            this.ScrollLockBt.ISToggle = false;
            this.ScrollLockBt.Location = new System.Drawing.Point(975, 28);
            this.ScrollLockBt.ManualStateChange = false;
            this.ScrollLockBt.MaximumSize = new System.Drawing.Size(27, 23);
            this.ScrollLockBt.MinimumSize = new System.Drawing.Size(27, 23);
            this.ScrollLockBt.Name = "ScrollLockBt";
            this.ScrollLockBt.Size = new System.Drawing.Size(27, 23);
            this.ScrollLockBt.Style = CommonCustomControlLib.CustomButtonEx.Type.TOGGLE;
            this.ScrollLockBt.TabIndex = 25;
            this.ScrollLockBt.Text = "customButtonEx1";
            this.ScrollLockBt.ToggleON = false;
            this.ScrollLockBt.ToolTipText = "";
            this.ScrollLockBt.UseVisualStyleBackColor = true;
            this.ScrollLockBt.Click += new System.EventHandler(this.ScrollLockBt_Click);
            // 
            // ThumbnailListBt
            // 
            this.ThumbnailListBt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ThumbnailListBt.BackgroundImageSet = new System.Drawing.Image[] { null, null, null, DllLiveViewMan.Properties.Resources.Thumbnail };
            this.ThumbnailListBt.BtnSelected = false;
            this.ThumbnailListBt.ButtonState = CommonCustomControlLib.CustomButton.State.NORMAL;
            this.ThumbnailListBt.ButtonToggled = false;
            this.ThumbnailListBt.ISToggle = false;
            this.ThumbnailListBt.Location = new System.Drawing.Point(975, 5);
            this.ThumbnailListBt.ManualStateChange = false;
            this.ThumbnailListBt.MaximumSize = new System.Drawing.Size(27, 23);
            this.ThumbnailListBt.MinimumSize = new System.Drawing.Size(27, 23);
            this.ThumbnailListBt.Name = "ThumbnailListBt";
            this.ThumbnailListBt.Size = new System.Drawing.Size(27, 23);
            this.ThumbnailListBt.Style = CommonCustomControlLib.CustomButtonEx.Type.TOGGLE;
            this.ThumbnailListBt.TabIndex = 25;
            this.ThumbnailListBt.Text = "customButtonEx1";
            this.ThumbnailListBt.ToggleON = false;
            this.ThumbnailListBt.ToolTipText = "";
            this.ThumbnailListBt.UseVisualStyleBackColor = true;
            this.ThumbnailListBt.Click += new System.EventHandler(this.ThumbnailListBt_Click);
            // 
            // SearchDataDelBt
            // 
            this.SearchDataDelBt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SearchDataDelBt.BackgroundImageSet = new System.Drawing.Image[] { null, null, null, DllLiveViewMan.Properties.Resources.bottomframe_search_all_delete_btn };
            this.SearchDataDelBt.BtnSelected = false;
            this.SearchDataDelBt.ButtonState = CommonCustomControlLib.CustomButton.State.NORMAL;
            this.SearchDataDelBt.ButtonToggled = false;
            this.SearchDataDelBt.ISToggle = false;
            this.SearchDataDelBt.Location = new System.Drawing.Point(975, 51);
            this.SearchDataDelBt.ManualStateChange = false;
            this.SearchDataDelBt.MaximumSize = new System.Drawing.Size(27, 23);
            this.SearchDataDelBt.MinimumSize = new System.Drawing.Size(27, 23);
            this.SearchDataDelBt.Name = "SearchDataDelBt";
            this.SearchDataDelBt.Size = new System.Drawing.Size(27, 23);
            this.SearchDataDelBt.Style = CommonCustomControlLib.CustomButtonEx.Type.TOGGLE;
            this.SearchDataDelBt.TabIndex = 8;
            this.SearchDataDelBt.Text = "customButtonEx1";
            this.SearchDataDelBt.ToggleON = false;
            this.SearchDataDelBt.ToolTipText = "";
            this.SearchDataDelBt.UseVisualStyleBackColor = true;
            this.SearchDataDelBt.Click += new System.EventHandler(this.SearchDataDelBt_Click);
            // 
            // LiveTab
            // 
            this.LiveTab.BackColor = System.Drawing.Color.Transparent;
            this.LiveTab.ButtonState = CommonCustomControlLib.CustomTextButton.State.NORMAL;
            this.LiveTab.ButtonToggled = false;
            this.LiveTab.ForeColor = System.Drawing.Color.White;
            this.LiveTab.Location = new System.Drawing.Point(2, 6);
            this.LiveTab.ManualStateChange = false;
            this.LiveTab.Name = "LiveTab";
            this.LiveTab.Size = new System.Drawing.Size(123, 28);
            this.LiveTab.Style = CommonCustomControlLib.CustomTextButtonEx.Type.TOGGLE;
            this.LiveTab.TabIndex = 46;
            this.LiveTab.Text = "Live Event";
            this.LiveTab.TextBounds = new System.Drawing.Rectangle(-10, 8, 80, 15);
            this.LiveTab.TransparentColor = System.Drawing.Color.Empty;
            this.LiveTab.UseVisualStyleBackColor = false;
            this.LiveTab.Font = new System.Drawing.Font("Tahoma", 9F);
            this.LiveTab.Visible = false;
            // 
            // HideTopHeaderArrow
            // 
            this.HideTopHeaderArrow.BackColor = System.Drawing.Color.Transparent;
            this.HideTopHeaderArrow.Location = new System.Drawing.Point(512, 0);
            this.HideTopHeaderArrow.Name = "HideTopHeaderArrow";
            this.HideTopHeaderArrow.Size = new System.Drawing.Size(17, 9);
            this.HideTopHeaderArrow.TabIndex = 0;
            // 
            // m_TopHeaderPanel
            // 
            this.m_TopHeaderPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_TopHeaderPanel.BackgroundImage = global::DllLiveViewMan.Properties.Resources.top_header_bg;
            this.m_TopHeaderPanel.Location = new System.Drawing.Point(0, 0);
            this.m_TopHeaderPanel.Name = "m_TopHeaderPanel";
            this.m_TopHeaderPanel.Size = new System.Drawing.Size(1022, 38);
            this.m_TopHeaderPanel.TabIndex = 1;
            // 
            // ViewMenu
            // 
            this.ViewMenu.BackColor = System.Drawing.Color.Transparent;
            this.ViewMenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ViewMenu.Location = new System.Drawing.Point(0, 0);
            this.ViewMenu.Name = "ViewMenu";
            this.ViewMenu.Size = new System.Drawing.Size(1022, 38);
            this.ViewMenu.TabIndex = 0;
            this.ViewMenu.VdmProcess = null;
            // 
            // m_HorTopFrame
            // 
            this.m_HorTopFrame.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(39)))), ((int)(((byte)(39)))));
            this.m_HorTopFrame.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.m_HorTopFrame.ForeColor = System.Drawing.Color.Transparent;
            this.m_HorTopFrame.Location = new System.Drawing.Point(12, 52);
            this.m_HorTopFrame.Name = "m_HorTopFrame";
            this.m_HorTopFrame.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_HorTopFrame.Panel1
            // 
            this.m_HorTopFrame.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.m_HorTopFrame.Panel1.Controls.Add(this.m_VerTreeFrame);
            this.m_HorTopFrame.Panel1MinSize = 450;
            // 
            // m_HorTopFrame.Panel2
            // 
            this.m_HorTopFrame.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(39)))), ((int)(((byte)(39)))));
            this.m_HorTopFrame.Panel2.Controls.Add(this.pic_HorFramedevider);
            this.m_HorTopFrame.Panel2.Controls.Add(this.pic_HorFramedeviderLine);
            this.m_HorTopFrame.Panel2.Controls.Add(this.LivePanel);
            this.m_HorTopFrame.Panel2.Controls.Add(this.LiveTab);
            this.m_HorTopFrame.Panel2.Controls.Add(this.ScrollLockBt);
            this.m_HorTopFrame.Panel2.Controls.Add(this.ThumbnailListBt);
            this.m_HorTopFrame.Panel2.Controls.Add(this.SearchDataDelBt);
            this.m_HorTopFrame.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.m_HorTopFrame_Panel2_Paint);
            this.m_HorTopFrame.Panel2MinSize = 150;
            this.m_HorTopFrame.Size = new System.Drawing.Size(1000, 688);
            this.m_HorTopFrame.SplitterDistance = 495;
            this.m_HorTopFrame.SplitterWidth = 3;
            this.m_HorTopFrame.TabIndex = 2;
            this.m_HorTopFrame.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.m_HorTopFrame_SplitterMoved);
            // 
            // m_VerTreeFrame
            // 
            this.m_VerTreeFrame.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.m_VerTreeFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_VerTreeFrame.Location = new System.Drawing.Point(0, 0);
            this.m_VerTreeFrame.Name = "m_VerTreeFrame";
            // 
            // m_VerTreeFrame.Panel1
            // 
            this.m_VerTreeFrame.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.m_VerTreeFrame.Panel1MinSize = 245;
            // 
            // m_VerTreeFrame.Panel2
            // 
            this.m_VerTreeFrame.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.m_VerTreeFrame.Panel2.Controls.Add(this.m_LiveSplitContainer);
            this.m_VerTreeFrame.Panel2.Controls.Add(this.LiveMenu);
            this.m_VerTreeFrame.Panel2.Controls.Add(this.pic_VerticalFramedevider);
            this.m_VerTreeFrame.Size = new System.Drawing.Size(1000, 519);
            this.m_VerTreeFrame.SplitterDistance = 245;
            this.m_VerTreeFrame.SplitterWidth = 3;
            this.m_VerTreeFrame.TabIndex = 0;
            this.m_VerTreeFrame.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.m_VerTreeFrame_SplitterMoved);
            this.m_VerTreeFrame.Panel2.SizeChanged += new System.EventHandler(this.Panel2_SizeChanged);
            // 
            // m_LiveSplitContainer
            // 
            this.m_LiveSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_LiveSplitContainer.Location = new System.Drawing.Point(3, 34);
            this.m_LiveSplitContainer.Name = "m_LiveSplitContainer";
            this.m_LiveSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_LiveSplitContainer.Panel1
            // 
            this.m_LiveSplitContainer.Panel1.Controls.Add(this.m_xScreen);
            this.m_LiveSplitContainer.Panel1MinSize = 50;
            this.m_LiveSplitContainer.Panel2MinSize = 120;
            this.m_LiveSplitContainer.Size = new System.Drawing.Size(874, 419);
            this.m_LiveSplitContainer.SplitterDistance = 304;
            this.m_LiveSplitContainer.TabIndex = 51;
            // 
            // LiveMenu
            // 
            this.LiveMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.LiveMenu.Location = new System.Drawing.Point(5, 0);
            this.LiveMenu.Name = "LiveMenu";
            this.LiveMenu.Size = new System.Drawing.Size(792, 33);
            this.LiveMenu.TabIndex = 0;
            // 
            // m_xScreen
            // 
            this.m_xScreen.AllowDrop = true;
            this.m_xScreen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_xScreen.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.m_xScreen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_xScreen.bSelectedScreen = false;
            this.m_xScreen.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_xScreen.Location = new System.Drawing.Point(3, 34);
            this.m_xScreen.Margin = new System.Windows.Forms.Padding(0);
            this.m_xScreen.Name = "m_xScreen";
            this.m_xScreen.Size = new System.Drawing.Size(750, 479);
            this.m_xScreen.TabIndex = 0;
            // 
            // pic_VerticalFramedevider
            // 
            this.pic_VerticalFramedevider.BackgroundImage = global::DllLiveViewMan.Properties.Resources.frame_devider_vertical;
            this.pic_VerticalFramedevider.Location = new System.Drawing.Point(0, 210);
            this.pic_VerticalFramedevider.Name = "pic_VerticalFramedevider";
            this.pic_VerticalFramedevider.Size = new System.Drawing.Size(2, 11);
            this.pic_VerticalFramedevider.TabIndex = 0;
            this.pic_VerticalFramedevider.TabStop = false;
            // 
            // pic_HorFramedevider
            // 
            this.pic_HorFramedevider.BackgroundImage = global::DllLiveViewMan.Properties.Resources.frame_devider_horizontal;
            this.pic_HorFramedevider.Location = new System.Drawing.Point(0, 0);
            this.pic_HorFramedevider.Margin = new System.Windows.Forms.Padding(0);
            this.pic_HorFramedevider.Name = "pic_HorFramedevider";
            this.pic_HorFramedevider.Size = new System.Drawing.Size(10, 3);
            this.pic_HorFramedevider.TabIndex = 0;
            this.pic_HorFramedevider.TabStop = false;
            // 
            // pic_HorFramedeviderLine
            // 
            this.pic_HorFramedeviderLine.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pic_HorFramedeviderLine.BackgroundImage = global::DllLiveViewMan.Properties.Resources.bottomframe_top_bg;
            this.pic_HorFramedeviderLine.Location = new System.Drawing.Point(0, 560);
            this.pic_HorFramedeviderLine.Margin = new System.Windows.Forms.Padding(0);
            this.pic_HorFramedeviderLine.Name = "pic_HorFramedeviderLine";
            this.pic_HorFramedeviderLine.Size = new System.Drawing.Size(1152, 0);
            this.pic_HorFramedeviderLine.TabIndex = 0;
            this.pic_HorFramedeviderLine.TabStop = false;
            this.pic_HorFramedeviderLine.Visible = false;
            // 
            // LivePanel
            // 
            this.LivePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LivePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.LivePanel.Controls.Add(this.RealTimeEvtScrollTree);
            this.LivePanel.Controls.Add(this.m_EventSplitContainer);
            this.LivePanel.Location = new System.Drawing.Point(2, 4);
            this.LivePanel.Name = "LivePanel";
            this.LivePanel.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.LivePanel.Size = new System.Drawing.Size(970, 182);
            this.LivePanel.TabIndex = 0;
            this.LivePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.LivePanel_Paint);
            // 
            // RealTimeEvtScrollTree
            // 
            this.RealTimeEvtScrollTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.RealTimeEvtScrollTree.BackColor = System.Drawing.SystemColors.ControlDark;
            this.RealTimeEvtScrollTree.bUseHscroll = true;
            this.RealTimeEvtScrollTree.CheckedBoxNode = ((CommonCustomControlLib.CustomTreeView.NODETYPE)(((((CommonCustomControlLib.CustomTreeView.NODETYPE.HEADER | CommonCustomControlLib.CustomTreeView.NODETYPE.ROOT)
                        | CommonCustomControlLib.CustomTreeView.NODETYPE.CHILD)
                        | CommonCustomControlLib.CustomTreeView.NODETYPE.GRANDCHILD)
                        | CommonCustomControlLib.CustomTreeView.NODETYPE.GRANDDCHILD)));
            this.RealTimeEvtScrollTree.Location = new System.Drawing.Point(3, 3);
            this.RealTimeEvtScrollTree.Name = "RealTimeEvtScrollTree";
            this.RealTimeEvtScrollTree.SetStyle = CommonCustomControlLib.CustomScrollTree.Type.ISVISIBLE;
            this.RealTimeEvtScrollTree.Size = new System.Drawing.Size(199, 175);
            this.RealTimeEvtScrollTree.TabIndex = 13;
            this.RealTimeEvtScrollTree.treeView.IsCheckBox = true;
            this.RealTimeEvtScrollTree.UseUnCheck = true;
            this.RealTimeEvtScrollTree.treeView.Font = new System.Drawing.Font("Tahoma", 8F);
            // 
            // m_EventSplitContainer
            // 
            this.m_EventSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_EventSplitContainer.Location = new System.Drawing.Point(205, 3);
            this.m_EventSplitContainer.Name = "m_EventSplitContainer";
            this.m_EventSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_EventSplitContainer.Panel1
            // 
            this.m_EventSplitContainer.Panel1.Controls.Add(this.ThumbnailList);
            this.m_EventSplitContainer.Panel1MinSize = 85;
            // 
            // m_EventSplitContainer.Panel2
            // 
            this.m_EventSplitContainer.Panel2.Controls.Add(this.m_DataListView);
            this.m_EventSplitContainer.Panel2MinSize = 0;
            this.m_EventSplitContainer.Size = new System.Drawing.Size(760, 175);
            this.m_EventSplitContainer.SplitterDistance = 85;
            this.m_EventSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.m_EventSplitContainer.IsSplitterFixed = true;
            this.m_EventSplitContainer.TabIndex = 51;
            this.m_EventSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // m_DataListView
            // 
            this.m_DataListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataListView.Location = new System.Drawing.Point(0, 0);
            this.m_DataListView.Size = new System.Drawing.Size(788, 130);
            // 
            // ThumbnailList
            // 
            this.ThumbnailList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ThumbnailList.Location = new System.Drawing.Point(0, 0);
            this.ThumbnailList.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.ThumbnailList.Name = "ThumbnailList";
            this.ThumbnailList.Size = new System.Drawing.Size(788, 130);
            this.ThumbnailList.TabIndex = 99;
            this.ThumbnailList.Visible = true;
            this.ThumbnailList.ThumbnailDoubleClick += new System.EventHandler(this.ThumbnailList_ThumbnailDoubleClick);
            this.ThumbnailList.ViewThumbnailClick += new System.EventHandler(this.ThumbnailList_ViewThumbnailClick);
            this.ThumbnailList.HideViewThumnail += new System.EventHandler(this.ThumbnailList_HideViewThumnail);
            // 
            // m_FrameLeft
            // 
            this.m_FrameLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.m_FrameLeft.Location = new System.Drawing.Point(2, 355);
            this.m_FrameLeft.Name = "m_FrameLeft";
            this.m_FrameLeft.Size = new System.Drawing.Size(10, 14);
            this.m_FrameLeft.TabIndex = 3;
            // 
            // m_Framedown
            // 
            this.m_Framedown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Framedown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(39)))), ((int)(((byte)(39)))));
            this.m_Framedown.Location = new System.Drawing.Point(514, 740);
            this.m_Framedown.Name = "m_Framedown";
            this.m_Framedown.Size = new System.Drawing.Size(20, 10);
            this.m_Framedown.TabIndex = 4;
            // 
            // FullPanel
            // 
            this.FullPanel.BackColor = System.Drawing.Color.Transparent;
            this.FullPanel.ForeColor = System.Drawing.Color.Transparent;
            this.FullPanel.Location = new System.Drawing.Point(8, 101);
            this.FullPanel.Margin = new System.Windows.Forms.Padding(0);
            this.FullPanel.Name = "FullPanel";
            this.FullPanel.Size = new System.Drawing.Size(1, 1);
            this.FullPanel.TabIndex = 99;
            this.FullPanel.Visible = false;
            // 
            // FormUpper
            // 
            this.FormUpper.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FormUpper.BackgroundImage = global::DllLiveViewMan.Properties.Resources.top_header_bg_active;
            this.FormUpper.Controls.Add(this.ViewMenu);
            this.FormUpper.Location = new System.Drawing.Point(0, 29);
            this.FormUpper.Name = "FormUpper";
            this.FormUpper.Size = new System.Drawing.Size(1152, 38);
            this.FormUpper.TabIndex = 3;
            // 
            // BottomFrameBgPanel
            // 
            this.BottomFrameBgPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.BottomFrameBgPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(39)))), ((int)(((byte)(39)))));
            this.BottomFrameBgPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(39)))), ((int)(((byte)(39)))));
            this.BottomFrameBgPanel.Location = new System.Drawing.Point(1, 495);
            this.BottomFrameBgPanel.Margin = new System.Windows.Forms.Padding(0);
            this.BottomFrameBgPanel.Name = "BottomFrameBgPanel";
            this.BottomFrameBgPanel.Size = new System.Drawing.Size(1022, 10);
            this.BottomFrameBgPanel.TabIndex = 38;
            this.BottomFrameBgPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.BottomFrameBgPanel_Paint);
            // 
            // LiveViewMan
            // 
            this.Icon = global::DllLiveViewMan.Properties.Resources.dalbeRex;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.ClientSize = new System.Drawing.Size(1152, 864);
            this.CloseButtonImageSet = DllLiveViewMan.Properties.Resources.window_close;
            this.Controls.Add(this.FormUpper);
            this.Controls.Add(this.FullPanel);
            this.KeyPreview = true;
            this.MaximizeButtonImageSet = DllLiveViewMan.Properties.Resources.window_max;
            this.MinimizeButtonImageSet = DllLiveViewMan.Properties.Resources.window_mini;
            this.MinimumSize = new System.Drawing.Size(1024, 768);
            this.Name = "LiveViewMan";
            this.RestoreButtonImageSet = DllLiveViewMan.Properties.Resources.window_max;
            this.SizeChangeMode = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LiveViewForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(LiveViewMan_KeyDown);


            this.Controls.SetChildIndex(this.FullPanel, 0);
            this.Controls.SetChildIndex(this.FormBody, 0);
            this.Controls.SetChildIndex(this.FormUpper, 0);
            this.Controls.SetChildIndex(this.FormHeader, 0);
            this.FormHeader.ResumeLayout(false);
            this.FormBody.ResumeLayout(false);
            this.m_HorTopFrame.Panel1.ResumeLayout(false);
            this.m_HorTopFrame.Panel2.ResumeLayout(false);
            this.m_HorTopFrame.ResumeLayout(false);
            this.m_VerTreeFrame.Panel2.ResumeLayout(false);
            this.m_VerTreeFrame.ResumeLayout(false);
            this.m_LiveSplitContainer.Panel1.ResumeLayout(false);
            this.m_LiveSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_LiveSplitContainer)).EndInit();
            this.m_LiveSplitContainer.ResumeLayout(false);
            this.m_EventSplitContainer.Panel1.ResumeLayout(false);
            this.m_EventSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_EventSplitContainer)).EndInit();
            this.m_EventSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pic_VerticalFramedevider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_HorFramedevider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_HorFramedeviderLine)).EndInit();
            this.LivePanel.ResumeLayout(false);
            this.FormUpper.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
