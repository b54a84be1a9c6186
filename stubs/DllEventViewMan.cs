// Stand-in for the maker's DllEventViewMan library: the event sequence popup player. It plays
// nothing; it keeps what it is sent and sends its hide notice once each time it is hidden or
// closed while shown.
using System.Collections.Generic;
using System.Windows.Forms;
using CommonLib;

namespace CommonCustomControlLib.CustomControls.Event
{
    public delegate void DeleRequest(RequestObj ReqObj);

    public class EventSequencePopupForm : Form
    {
        private DeleRequest m_Request;
        public List<RequestObj> m_lstResponse = new List<RequestObj>();
        public List<EventObj> m_lstEvent = new List<EventObj>();

        public EventSequencePopupForm(DeleRequest request)
        {
            m_Request = request;
            Text = "Sequence";
            FormClosing += (s, e) => { if (Visible) NotifyHide(); };
            VisibleChanged += (s, e) => { if (!Visible) NotifyHide(); };
        }

        private void NotifyHide()
        {
            RequestObj ReqObj = new RequestObj(REQ_TYPE.EVT_HIDE_SEQUENCE_POPPLAYER);
            m_Request(ReqObj);
        }

        public void OnResponse(RequestObj ResObj) { m_lstResponse.Add(ResObj); }
        public void OnEvent(EventObj EvtObj) { m_lstEvent.Add(EvtObj); }
    }
}
