// Stand-in for the maker's CommonMenuControlLib library: the live menu, the upper view menu and
// the hide buttons. Plain WinForms controls; each event the live view subscribes to is raised
// from a button of the menu's own, so a user can click it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CommonCustomControlLib;
using CommonLib;
using XScreenCtrl;

namespace CommonMenuControlLib
{
    /// <summary>
    /// Builds the live view's two menus as rows of buttons on a flow panel, and a hide arrow that
    /// raises HideEvent with its Tag as the sender. Each menu button does one of three things:
    /// nothing, raise its event with the menu as sender, or flip a flag and raise its event with
    /// "1" or "0" for the new state. The menus otherwise only store what they are handed, such as
    /// the last response, the screen list and the login text. ActivateButtonControlState just
    /// enables or disables the capture, record and zoom buttons. CopyDataToBitmap fills a new
    /// 32-bit bitmap with raw bytes, stopping at whichever is shorter, the data or the bitmap's
    /// buffer.
    /// </summary>
    public static class CommonFunction
    {
        /// <summary>A 32-bit bitmap of the given size from BGRA bytes.</summary>
        public static Bitmap CopyDataToBitmap(int nWidth, int nHeight, byte[] data)
        {
            Bitmap bmp = new Bitmap(nWidth, nHeight, PixelFormat.Format32bppArgb);
            BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, nWidth, nHeight), ImageLockMode.WriteOnly, bmp.PixelFormat);
            Marshal.Copy(data, 0, bmpData.Scan0, Math.Min(data.Length, bmpData.Stride * nHeight));
            bmp.UnlockBits(bmpData);
            return bmp;
        }
    }

    /// <summary>A small arrow button; a click raises HideEvent with the button's Tag as the sender.</summary>
    public class HideButtonCotrol : UserControl
    {
        public event EventHandler HideEvent;

        public HideButtonCotrol() { BackColor = Color.Gray; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            HideEvent?.Invoke(Tag, e);
        }
    }

    /// <summary>Base of the two menus: a row of buttons.</summary>
    public class MenuBar : UserControl
    {
        protected FlowLayoutPanel m_ButtonPanel = new FlowLayoutPanel();
        public RequestObj LastResponse;

        public MenuBar()
        {
            m_ButtonPanel.Dock = DockStyle.Fill;
            Controls.Add(m_ButtonPanel);
        }

        protected CustomButtonEx AddButton(string strText, EventHandler handler)
        {
            CustomButtonEx bt = new CustomButtonEx();
            bt.Text = strText;
            bt.AutoSize = true;
            bt.Name = strText;
            bt.ForeColor = Color.White;
            if (handler != null)
                bt.Click += handler;
            m_ButtonPanel.Controls.Add(bt);
            return bt;
        }

        public void OnResponse(RequestObj ResObj) { LastResponse = ResObj; }
        public void OnEvent(EventObj EvtObj) { }
    }

    /// <summary>The live view's menu: screen buttons and the sequence, full screen, POS, broadcast and VMM modes.</summary>
    public class CommonViewMenu : MenuBar
    {
        public event EventHandler SequenceEvent;
        public event EventHandler ControlEvent;
        public event EventHandler StartPosEvent;
        public event EventHandler BroadCaseEvent;
        public event EventHandler VMMRunEvent;

        public CustomButtonEx ScreenSaveBt;
        public CustomButtonEx RecBt;
        public CustomButtonEx ExpansionBt;
        public CustomButtonEx ReductionBt;
        public CustomButtonEx SequenceBt;
        public CustomButtonEx FullScreenBt;
        public CustomButtonEx PosBt;
        public CustomButtonEx BroadCastBt;
        public CustomButtonEx VMMBt;

        public bool bPosOn;
        public bool bBroadCastRunning;
        public bool bVMMRunning;
        public Guid PanoramaLayoutCamUID;
        public List<XScreen> m_lstScreen;

        public CommonViewMenu()
        {
            ScreenSaveBt = AddButton("Capture", null);
            RecBt = AddButton("Record", null);
            ExpansionBt = AddButton("Zoom In", null);
            ReductionBt = AddButton("Zoom Out", null);
            SequenceBt = AddButton("Sequence", (s, e) => SequenceEvent?.Invoke(this, e));
            FullScreenBt = AddButton("Full Screen", (s, e) => ControlEvent?.Invoke(this, e));
            PosBt = AddButton("POS", (s, e) => { bPosOn = !bPosOn; StartPosEvent?.Invoke(bPosOn ? "1" : "0", e); });
            BroadCastBt = AddButton("Broadcast", (s, e) => { bBroadCastRunning = !bBroadCastRunning; BroadCaseEvent?.Invoke(bBroadCastRunning ? "1" : "0", e); });
            VMMBt = AddButton("VMM", (s, e) => { bVMMRunning = !bVMMRunning; VMMRunEvent?.Invoke(bVMMRunning ? "1" : "0", e); });
            ActivateButtonControlState(false, new TileEventArgs());
        }

        public int GetTileCount(LAYOUT_PATTERN nPattern) { return XScreen.GetTileCount(nPattern); }

        public void SetlstScreen(List<XScreen> lstScreen) { m_lstScreen = lstScreen; }
        public void SetXScreenHandle(List<XScreen> lstScreen) { m_lstScreen = lstScreen; }

        public void SetStateSequenceBt(bool bOn) { SequenceBt.ButtonToggled = bOn; }
        public void ResetBroadCastButton() { BroadCastBt.ButtonToggled = bBroadCastRunning; }
        public void ResetVMMButton() { VMMBt.ButtonToggled = bVMMRunning; }

        /// <summary>The tile buttons work only for a tile with open media.</summary>
        public void ActivateButtonControlState(bool bActivate, TileEventArgs args)
        {
            ExpansionBt.Enabled = bActivate;
            ReductionBt.Enabled = bActivate;
            RecBt.Enabled = bActivate;
            ScreenSaveBt.Enabled = bActivate;
        }
    }

    /// <summary>The upper menu: login state, menu lock, sequence popup, broadcast and VMM.</summary>
    public class CommonUpperViewMenu : MenuBar
    {
        public event EventHandler ControlEvent;
        public event EventHandler MenuLockEvent;
        public event EventHandler SeqPlayPopupEvent;
        public event EventHandler BroadCaseEvent;
        public event EventHandler VMMRunEvent;

        public HideButtonCotrol HideTopHeaderArrow = new HideButtonCotrol();
        public Label Login_ID = new Label();
        public CustomButtonEx LoginBt;
        public CustomButtonEx MenuLockBt;
        public CustomButtonEx SeqPlayPopupBt;
        public CustomButtonEx BroadCastBt;
        public CustomButtonEx VMMBt;

        public bool bBroadCastRunning;
        public bool bVMMRunning;
        public object VdmProcess { get; set; }

        public CommonUpperViewMenu()
        {
            Login_ID.AutoSize = true;
            Login_ID.Visible = false;
            m_ButtonPanel.Controls.Add(Login_ID);
            LoginBt = AddButton("Login", (s, e) => ControlEvent?.Invoke(this, e));
            MenuLockBt = AddButton("Menu Lock", (s, e) => MenuLockEvent?.Invoke(this, e));
            SeqPlayPopupBt = AddButton("Sequence Popup", (s, e) => SeqPlayPopupEvent?.Invoke(this, e));
            SeqPlayPopupBt.Enabled = false;
            BroadCastBt = AddButton("Broadcast", (s, e) => { bBroadCastRunning = !bBroadCastRunning; BroadCaseEvent?.Invoke(bBroadCastRunning ? "1" : "0", e); });
            VMMBt = AddButton("VMM", (s, e) => { bVMMRunning = !bVMMRunning; VMMRunEvent?.Invoke(bVMMRunning ? "1" : "0", e); });
            HideTopHeaderArrow.Size = new Size(17, 9);
            Controls.Add(HideTopHeaderArrow);
            // The buttons sit below the arrow's strip, so the arrow stays reachable wherever it is added back.
            Padding = new Padding(0, HideTopHeaderArrow.Height, 0, 0);
        }

        public void SetLogInoforImg(bool bLogin, string strID, string strPassword)
        {
            Login_ID.Text = strID;
            Login_ID.Visible = bLogin;
        }

        public void BtnSeqPlayPopupEnable(bool bEnable) { SeqPlayPopupBt.Enabled = bEnable; }
        public void ResetBroadCastButton() { BroadCastBt.ButtonToggled = bBroadCastRunning; }
        public void ResetVMMButton() { VMMBt.ButtonToggled = bVMMRunning; }
    }
}
