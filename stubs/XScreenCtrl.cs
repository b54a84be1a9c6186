// Stand-in for the maker's XScreenCtrl and XTile libraries: the video screen and its tiles. No
// video is decoded or drawn; the screen keeps the state the live view reads back (layout,
// pattern, tiles with cameras, selected screen and tile, sequence flag) and hands the media
// requests it would make to XScreen.OnMediaRequest.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommonLib;
using CommonLib.Channels;
using CommonLib.Control;
using XTile;

namespace XScreenCtrl
{
    public enum XScreenCode { XSCREEN, XTILE }

    public class TileEventArgs : EventArgs
    {
        public TileStatus Status = new TileStatus();
        public uint nScreenID;
    }

    public delegate void NotifySelectedTile(object sender, TileEventArgs args);
    public delegate void NotifyAlarmInClick(object sender, Guid uid, bool bInstantPlayer);
    public delegate void MediaRequestDelegate(XScreen screen, List<MediaReq> lstMediaReq);

    public class XScreen : UserControl
    {
        public delegate void ChangeListDelegate(MapOrder order);
        public delegate List<Layout> ReqLinkedEventMapDelegate(Guid EventUID, Guid LayoutUID);
        public delegate void NotifyPtzDelegate(Rectangle rect);

        /// <summary>Where every screen's media open requests go; the host may watch them.</summary>
        public static MediaRequestDelegate OnMediaRequest;

        public event NotifySelectedTile OnNotifySelectedTileStatus;
        public event NotifyAlarmInClick OnNotifyAlarmInClick;
        public ChangeListDelegate DeleChangeList;
        public ReqLinkedEventMapDelegate DelReqLinkedEventMap;
        public NotifyPtzDelegate DeleNotifyPtz;

        public uint nScreenID { get; set; }
        private bool m_bSelectedScreen;
        public bool bSelectedScreen { get { return m_bSelectedScreen; } set { m_bSelectedScreen = value; Invalidate(); } }
        public bool EnablePTZ { get; set; } = true;
        public bool m_bPtzKeyDown;
        public bool bAutoTrackKeyPressed;
        public bool m_bLayoutGroupLoaded;
        public Guid m_nLayoutUID;
        public bool bParentFormClosing;
        public int m_nSubViewIndex;
        public bool bSequence;
        public int nSelectedTileIndex;
        public Rectangle PanoramaPTZArea;
        /// <summary>The names of the calls the screen received that it only passes to its video engine.</summary>
        public List<string> CallLog = new List<string>();
        public List<RequestObj> m_lstResponse = new List<RequestObj>();
        public List<EventObj> m_lstEvent = new List<EventObj>();
        public List<MediaObj> m_lstMedia = new List<MediaObj>();

        private Layout m_Layout = new Layout { m_lstCamGUID = new Guid[1] };

        public XScreen()
        {
            DoubleBuffered = true;
            MouseClick += (s, e) => SelectTileAt(e.Location);
        }

        protected override void OnDragEnter(DragEventArgs e) { base.OnDragEnter(e); OnDragOver(e); }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effect = (e.Data.GetDataPresent(typeof(RequestObj)) || e.Data.GetDataPresent(typeof(Layout))) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>A dropped layout is shown; dropped media requests open from the tile under the pointer.</summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (e.Data.GetDataPresent(typeof(Layout)))
            {
                SetLayout((Layout)e.Data.GetData(typeof(Layout)));
            }
            else if (e.Data.GetDataPresent(typeof(RequestObj)))
            {
                SelectTileAt(PointToClient(new Point(e.X, e.Y)));
                List<MediaReq> lstMediaReq = ((RequestObj)e.Data.GetData(typeof(RequestObj))).m_lstData.FindAll(d => d is MediaReq).ConvertAll(d => (MediaReq)d);
                MediaOpen_FromSelectedTile(ref lstMediaReq);
            }
        }

        /// <summary>The tiles are drawn in the smallest square-ish grid that holds them.</summary>
        private void GetGrid(out int nColumn, out int nRow)
        {
            nColumn = (int)Math.Ceiling(Math.Sqrt(m_Layout.m_lstCamGUID.Length));
            nRow = (m_Layout.m_lstCamGUID.Length + nColumn - 1) / nColumn;
        }

        private void SelectTileAt(Point pt)
        {
            int nColumn, nRow;
            GetGrid(out nColumn, out nRow);
            SelectTileWithTileIndex(pt.Y * nRow / Math.Max(Height, 1) * nColumn + pt.X * nColumn / Math.Max(Width, 1));
        }

        public SCREEN_MODE nScreenMode { get { return m_Layout.m_nScreenMode; } }

        public static int GetTileCount(LAYOUT_PATTERN nPattern)
        {
            switch (nPattern)
            {
                case LAYOUT_PATTERN.LAYOUT_2_2: return 4;
                case LAYOUT_PATTERN.LAYOUT_3_3: return 9;
                case LAYOUT_PATTERN.LAYOUT_4_4: return 16;
                case LAYOUT_PATTERN.LAYOUT_5_5: return 25;
                case LAYOUT_PATTERN.LAYOUT_6_6: return 36;
                case LAYOUT_PATTERN.LAYOUT_7_7: return 49;
                case LAYOUT_PATTERN.LAYOUT_8_8: return 64;
                case LAYOUT_PATTERN.LAYOUT_5_4: return 20;
                case LAYOUT_PATTERN.LAYOUT_6_5: return 30;
                case LAYOUT_PATTERN.LAYOUT_RIGHT_TOP_2BIG6:
                case LAYOUT_PATTERN.LAYOUT_SQUARE_CENTER_2BIG6: return 6;
                case LAYOUT_PATTERN.LAYOUT_LEFT_BOTTOM_1BIG7: return 8;
                case LAYOUT_PATTERN.LAYOUT_UP21_DW8:
                case LAYOUT_PATTERN.LAYOUT_RIGHT_DW21_UP8: return 10;
                case LAYOUT_PATTERN.LAYOUT_SQUARE_CENTER_3BIG10: return 11;
                case LAYOUT_PATTERN.LAYOUT_LEFT_BOTTOM_2BIG12:
                case LAYOUT_PATTERN.LAYOUT_SQUARE_CENTER_1B10: return 12;
                case LAYOUT_PATTERN.LAYOUT_RIGHT_BOTTOM_1BIG12: return 13;
                case LAYOUT_PATTERN.LAYOUT_RIGHT_TOP_3BIG12: return 17;
                case LAYOUT_PATTERN.LAYOUT_SQUARE_CENTER_5BIG12: return 21;
                default: return 1;
            }
        }

        /// <summary>A copy of the layout the screen shows now.</summary>
        public Layout GetLayout()
        {
            Layout layout = m_Layout.Copy();
            layout.m_nScreenID = nScreenID;
            return layout;
        }

        public void SetLayout(Layout layout) { SetLayout(layout, true); }

        public void SetLayout(Layout layout, bool bOpenMedia)
        {
            m_Layout = layout.Copy();
            Array.Resize(ref m_Layout.m_lstCamGUID, Math.Max(GetTileCount(layout.m_nPattern), layout.m_lstCamGUID.Length));
            m_nLayoutUID = layout.Uuid;
            nSelectedTileIndex = 0;
            Invalidate();
        }

        public void SetLayoutPattern(LAYOUT_PATTERN nPattern)
        {
            m_Layout.m_nPattern = nPattern;
            Array.Resize(ref m_Layout.m_lstCamGUID, GetTileCount(nPattern));
            nSelectedTileIndex = Math.Min(nSelectedTileIndex, m_Layout.m_lstCamGUID.Length - 1);
            Invalidate();
        }

        public void SetSequence(bool bStart) { bSequence = bStart; }

        /// <summary>The cameras go to the tiles from the selected one on.</summary>
        public void MediaOpen_FromSelectedTile(ref List<MediaReq> lstMediaReq)
        {
            OpenMedia(lstMediaReq, nSelectedTileIndex);
        }

        /// <summary>The cameras go to the empty tiles, the first empty one first.</summary>
        public void MediaOpen_FromEmptyTile(ref List<MediaReq> lstMediaReq, bool bPopup, bool bEvent)
        {
            int nEmpty = Array.IndexOf(m_Layout.m_lstCamGUID, Guid.Empty);
            OpenMedia(lstMediaReq, nEmpty < 0 ? 0 : nEmpty);
        }

        private void OpenMedia(List<MediaReq> lstMediaReq, int nFirstTile)
        {
            int nTile = nFirstTile;
            foreach (MediaReq req in lstMediaReq)
            {
                if (nTile >= m_Layout.m_lstCamGUID.Length)
                    break;
                m_Layout.m_lstCamGUID[nTile] = req.Uuid;
                req.m_nScreenID = nScreenID;
                req.m_nTileID = (uint)(nTile + 1);
                nTile++;
            }
            OnMediaRequest?.Invoke(this, lstMediaReq);
            Invalidate();
        }

        public void MediaClose_AllTiles(bool bKeepLayout)
        {
            for (int i = 0; i < m_Layout.m_lstCamGUID.Length; i++)
                m_Layout.m_lstCamGUID[i] = Guid.Empty;
            Invalidate();
        }

        public void MediaClose_WithCamUID(Guid camUid)
        {
            for (int i = 0; i < m_Layout.m_lstCamGUID.Length; i++)
                if (m_Layout.m_lstCamGUID[i] == camUid)
                    m_Layout.m_lstCamGUID[i] = Guid.Empty;
            Invalidate();
        }

        private TileStatus GetTileStatus(int nIndex)
        {
            Guid camUid = m_Layout.m_lstCamGUID[nIndex];
            Camera cam = DataCenter.GetInstance().GetChannel(camUid) as Camera;
            TileStatus status = new TileStatus();
            status.m_nTileID = (uint)(nIndex + 1);
            status.m_CamUuid = camUid;
            status.m_bConnect = camUid != Guid.Empty;
            status.m_bMediaOpen = camUid != Guid.Empty;
            if (cam != null)
            {
                status.m_nPtzCapV2 = cam.m_nPtzCap;
                status.m_nChannelSubType = cam.ChannelSubType;
            }
            return status;
        }

        public TileStatus GetSelectedTileStatus() { return GetTileStatus(nSelectedTileIndex); }

        public TileStatus GetTileStatusFromCamUID(Guid camUid)
        {
            int nIndex = Array.IndexOf(m_Layout.m_lstCamGUID, camUid);
            return (camUid == Guid.Empty || nIndex < 0) ? null : GetTileStatus(nIndex);
        }

        public Tile GetTileFromCamUID(Guid camUid)
        {
            return GetTileStatusFromCamUID(camUid) == null ? null : new Tile();
        }

        /// <summary>Selects a tile by its 1-based id and reports the selection.</summary>
        public void SelectTileWithTileID(int nTileID) { SelectTileWithTileIndex(nTileID - 1); }

        public void SelectTileWithTileIndex(int nIndex)
        {
            if (nIndex < 0 || nIndex >= m_Layout.m_lstCamGUID.Length)
                return;
            nSelectedTileIndex = nIndex;
            bSelectedScreen = true;
            OnNotifySelectedTileStatus?.Invoke(this, new TileEventArgs { Status = GetSelectedTileStatus(), nScreenID = nScreenID });
        }

        public void SelectTileByJoystic(CONTROLLER_SUBCOMMAND nDirection)
        {
            SelectTileWithTileIndex(nSelectedTileIndex + (nDirection == CONTROLLER_SUBCOMMAND.CONTROLLER_SUBCOMMAND_UP ? -1 : 1));
        }

        /// <summary>Raised by a click on an alarm-in mark of a tile.</summary>
        public void ClickAlarmIn(Log log, bool bInstantPlayer) { OnNotifyAlarmInClick?.Invoke(log, log.Uuid, bInstantPlayer); }

        public int OnResponse(RequestObj ResObj) { m_lstResponse.Add(ResObj); return 0; }
        public int OnEvent(EventObj EvtObj) { m_lstEvent.Add(EvtObj); return 0; }
        public int OnMedia(MediaObj MedObj) { m_lstMedia.Add(MedObj); return 0; }

        public void SetPanoramaLayoutPTZArea(Rectangle rect, bool bValid) { PanoramaPTZArea = rect; Invalidate(); }

        /// <summary>No video: each tile is drawn as a box with its camera's name, the selected one outlined.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int nCount = m_Layout.m_lstCamGUID.Length;
            int nColumn, nRow;
            GetGrid(out nColumn, out nRow);
            int nWidth = Width / nColumn, nHeight = Height / nRow;
            for (int i = 0; i < nCount; i++)
            {
                Rectangle rect = new Rectangle(i % nColumn * nWidth, i / nColumn * nHeight, nWidth - 1, nHeight - 1);
                BaseUnit cam = DataCenter.GetInstance().GetChannel(m_Layout.m_lstCamGUID[i]);
                e.Graphics.DrawRectangle(bSelectedScreen && i == nSelectedTileIndex ? Pens.Orange : Pens.Gray, rect);
                e.Graphics.DrawString(cam == null ? (i + 1).ToString() : cam.Name, Font, Brushes.White, rect.X + 4, rect.Y + 4);
            }
        }

        public void HoldXScreenDisplay() { CallLog.Add("HoldXScreenDisplay"); }
        public void SetParam(int nDisplayOSD, int nDateFormat, int nTimeFormat, bool bViewCamName2, bool bKeepAspectRatio, int nEventSingleMode,
            int nUseLowVideoUID, int nFullDecChannel, int nDeblockingChannel, int nBufferingSec, bool bUseDigitSignature) { CallLog.Add("SetParam"); }
        public void BufferFlush(Guid uid, bool bForce) { CallLog.Add("BufferFlush"); }
        public void FisheyeAreaZoom_EnabledChange(PtzCtrl ptz, bool bEnable) { CallLog.Add("FisheyeAreaZoom_EnabledChange"); }
        public void FisheyeAreaZoom_X1(PtzCtrl ptz) { CallLog.Add("FisheyeAreaZoom_X1"); }
        public void FisheyePtzEvent(PtzCtrl ptz) { CallLog.Add("FisheyePtzEvent"); }
        public void FisheyePtzEventStop(PtzCtrl ptz) { CallLog.Add("FisheyePtzEventStop"); }
        public void SetFisheyePreset(PtzCtrl ptz) { CallLog.Add("SetFisheyePreset"); }
        public void StopFisheyePreset(PtzCtrl ptz) { CallLog.Add("StopFisheyePreset"); }
        public void IMVAreaZoom_EnabledChange(PtzCtrl ptz, bool bEnable) { CallLog.Add("IMVAreaZoom_EnabledChange"); }
        public void IMVAreaZoom_X1(PtzCtrl ptz) { CallLog.Add("IMVAreaZoom_X1"); }
        public void IMVPtzEvent(PtzCtrl ptz) { CallLog.Add("IMVPtzEvent"); }
        public void IMVPtzEventStop(PtzCtrl ptz) { CallLog.Add("IMVPtzEventStop"); }
        public void SetIMVPreset(PtzCtrl ptz) { CallLog.Add("SetIMVPreset"); }
        public void StopIMVPreset(PtzCtrl ptz) { CallLog.Add("StopIMVPreset"); }
        public void SetIMVPresetWithCamUID(Guid camUid, float fPan, float fTilt, float fZoom) { CallLog.Add("SetIMVPresetWithCamUID"); }
        public void SetFisheyePresetWithCamUID(Guid camUid, float fPan, float fTilt, float fZoom) { CallLog.Add("SetFisheyePresetWithCamUID"); }
        public void Req_AddBookMarkByController() { CallLog.Add("Req_AddBookMarkByController"); }
        public void SetFullScreenByController() { CallLog.Add("SetFullScreenByController"); }
        public void ResetEventStatus() { CallLog.Add("ResetEventStatus"); }
        public void XScreen_DeleteKeyDown() { CallLog.Add("XScreen_DeleteKeyDown"); }
    }
}

namespace XTile
{
    /// <summary>A tile of the screen; with no decoder, its captured frame is a blank 64x48 BGRA image.</summary>
    public class Tile
    {
        public void GetCaptureImage(ref int nWidth, ref int nHeight, ref byte[] buffer)
        {
            nWidth = 64;
            nHeight = 48;
            buffer = new byte[nWidth * nHeight * 4];
        }
    }
}
