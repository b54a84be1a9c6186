// The host example: does for the live view what the client program does, and no more. It loads
// the sample site, creates LiveViewMan, joins it to the stand-in master manager (which prints
// every request), starts the service, shows the window on monitor 1, delivers SERVICE_START,
// LOGIN and the whole-data reply, and runs the message loop.
using System;
using System.Linq;
using System.Windows.Forms;
using ClientHost;
using CommonLib;
using DllLiveViewMan;
using XScreenCtrl;

namespace LiveViewExample
{
    public static class Program
    {
        /// <summary>Joins a new live view to the master manager the way the client does.</summary>
        public static LiveViewMan CreateLiveView(MasterManager master, out ILiveInput liveInput)
        {
            LiveViewMan live = new LiveViewMan();
            liveInput = new ILiveInput(live, MAN_TYPE.LVM);
            master.LiveInput = liveInput;
            foreach (MAN_TYPE nType in new[] { MAN_TYPE.DASVIEW, MAN_TYPE.LVM, MAN_TYPE.MONITOR_ENV })
                live.AddInput(new IManager.IManInput(master, nType));
            return live;
        }

        /// <summary>Service start, login and the whole-data reply, as the client sends them.</summary>
        public static void DeliverStart(ILiveInput liveInput)
        {
            liveInput.OnEvent(new EventObj(EVENT_TYPE.SERVICE_START));
            liveInput.OnEvent(SampleSite.LoginEvent());
            liveInput.OnResponse(new RequestObj(REQ_TYPE.GET_OBJECT, SUB_REQ_TYPE.ALL_DATA));
        }

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            SampleSite.Fill(DataCenter.GetInstance());

            MasterManager master = new MasterManager();
            master.m_lstEnvironment = SampleSite.SavedEnvironment();
            XScreen.OnMediaRequest = (screen, lstReq) => Console.WriteLine("MEDIA OPEN screen {0}: {1}", screen.nScreenID,
                string.Join(", ", lstReq.Select(r => r.Uuid + " tile " + r.m_nTileID)));

            ILiveInput liveInput;
            LiveViewMan live = CreateLiveView(master, out liveInput);
            live.StartService();
            live.Show(1, 16);
            DeliverStart(liveInput);
            Application.Run(live);
        }
    }
}
