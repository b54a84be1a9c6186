// Stand-in for the client program's master manager, the other end of the live view's requests.
// It prints every request it gets (command, sub-command, data) and answers, from a worker thread
// as the client does, the ones whose replies drive the live view: the saved environment, POS
// metadata open/close and PTZ authority. The environment it answers with is the one last saved.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CommonLib;
using CommonLib.Channels;
using CommonLib.Control;

namespace ClientHost
{
    public class MasterManager : IManager.IBaseMan
    {
        /// <summary>The live view's input, where the replies go.</summary>
        public IManager.IManInput LiveInput;
        public List<Layout> m_lstEnvironment = new List<Layout>();
        public int m_nMonitorCount;
        private List<RequestObj> m_lstRequest = new List<RequestObj>();
        private uint m_nMediaID;

        public List<RequestObj> Requests { get { lock (m_lstRequest) { return new List<RequestObj>(m_lstRequest); } } }

        public int Request(ref RequestObj ReqObj)
        {
            Console.WriteLine("REQUEST {0} {1} [{2}]", ReqObj.m_nCommand, ReqObj.m_nSubCommand,
                string.Join(", ", ReqObj.m_lstData.Select(d => d.GetType().Name + " " + d.Uuid)));
            lock (m_lstRequest) { m_lstRequest.Add(ReqObj); }

            RequestObj ResObj = null;
            if (ReqObj.m_nCommand == REQ_TYPE.SAVE_CONFIG && ReqObj.m_nSubCommand == SUB_REQ_TYPE.ENVIRONMENT)
            {
                m_lstEnvironment = ReqObj.m_lstData.OfType<Layout>().ToList();
            }
            else if (ReqObj.m_nCommand == REQ_TYPE.GET_CONFIG && ReqObj.m_nSubCommand == SUB_REQ_TYPE.ENVIRONMENT)
            {
                ResObj = new RequestObj(REQ_TYPE.GET_ENVIRONMENT, SUB_REQ_TYPE.ENVIRONMENT);
                ResObj.m_nParam = m_nMonitorCount;
                ResObj.m_lstData.AddRange(m_lstEnvironment);
            }
            else if (ReqObj.m_nCommand == REQ_TYPE.OPEN_METADATA || ReqObj.m_nCommand == REQ_TYPE.CLOSE_METADATA)
            {
                ResObj = new RequestObj(ReqObj.m_nCommand);
                foreach (MediaReq req in ReqObj.m_lstData.OfType<MediaReq>())
                {
                    ResObj.m_lstData.Add(new MediaReq { Uuid = req.Uuid, ParentUuid = req.ParentUuid, m_nStreamType = req.m_nStreamType,
                        m_nMediaID = ReqObj.m_nCommand == REQ_TYPE.OPEN_METADATA ? ++m_nMediaID : req.m_nMediaID });
                }
            }
            else if (ReqObj.m_nCommand == REQ_TYPE.PTZ_AUTHORITY)
            {
                ResObj = new RequestObj(REQ_TYPE.PTZ_AUTHORITY, ReqObj.m_nSubCommand);
                foreach (BaseObj obj in ReqObj.m_lstData)
                    ResObj.m_lstData.Add(new PtzAuthority { Uuid = obj.Uuid, m_resCode = RES_CODE.SUCESS });
            }

            if (ResObj != null && LiveInput != null)
            {
                ResObj.m_nResCode = RES_CODE.SUCESS;
                ThreadPool.QueueUserWorkItem(state => LiveInput.OnResponse(ResObj));
            }
            return 0;
        }

        public int OnResponse(RequestObj ResObj) { return 0; }
        public int OnEvent(EventObj EvtObj) { return 0; }
        public int OnMedia(MediaObj MedObj) { return 0; }
    }
}
