/*
 * Builds one running live view per test and gives tests ways around the UI. Reflection reads,
 * writes and invokes private members anywhere up the type hierarchy. Events and responses are
 * injected directly through the ILiveInput, and a message pump polls a condition until it holds.
 * The constructor resets shared static state before creating the form, and Dispose clears it again
 * and disposes every open form, not only this one. Real mouse input for drags comes from the
 * external xdotool program.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ClientHost;
using CommonLib;
using LiveViewExample;
using XScreenCtrl;

namespace DllLiveViewMan.Tests
{
    /// <summary>
    /// A LiveViewMan joined, started and fed as example/ does it, with the sample site loaded, and
    /// ways to read back what it did: the requests the master manager got, its parts and fields.
    /// </summary>
    public sealed class Live : IDisposable
    {
        /// <summary>
        /// Instance members of any visibility, so static members are not searched.
        /// </summary>
        private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public readonly LiveViewMan Form;
        public readonly MasterManager Master = new MasterManager();
        public readonly ILiveInput Input;

        public Live(bool bLogin = true, Action setup = null)
        {
            // Starting without the saved UI config file keeps settings written by one test away
            // from the next.
            File.Delete(UI_INI_CONFIG.FilePath);
            SampleSite.Fill(DataCenter.GetInstance());
            INI_VALUE.PTZ_AUTHOLIZE = false;
            // This static hook is cleared here and again in Dispose.
            XScreen.OnMediaRequest = null;
            Master.m_lstEnvironment = SampleSite.SavedEnvironment();
            // setup runs after the site and environment are in place but before the form exists,
            // so it can alter that state first.
            setup?.Invoke();
            Form = Program.CreateLiveView(Master, out Input);
            Form.StartService();
            Form.Show(1, 16);
            if (bLogin)
            {
                Program.DeliverStart(Input);
                // Login counts as done once a GET_CONFIG request has gone out and the layout no
                // longer holds exactly one camera; Pump's result is not checked here.
                Pump(() => Sent(REQ_TYPE.GET_CONFIG).Count > 0 && Screen.GetLayout().m_lstCamGUID.Length != 1);
            }
        }

        public XScreen Screen { get { return Form.xScreen; } }

        /// <summary>Runs the message loop until the condition holds or two seconds pass.</summary>
        public static bool Pump(Func<bool> until, int nMilliseconds = 2000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // The do-while pumps events and tests the condition at least once, even for a zero
            // timeout.
            do
            {
                Application.DoEvents();
                if (until())
                    return true;
                Thread.Sleep(5);
            } while (sw.ElapsedMilliseconds < nMilliseconds);
            return false;
        }

        public List<RequestObj> Sent(REQ_TYPE nCommand) { return Master.Requests.FindAll(r => r.m_nCommand == nCommand); }

        private static FieldInfo Field(Type type, string strName)
        {
            // GetField does not return private fields declared on a base type, so each base type
            // is searched in turn.
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(strName, ANY);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(strName);
        }

        public T Get<T>(string strName) { return (T)Field(Form.GetType(), strName).GetValue(Form); }
        public void Set(string strName, object value) { Field(Form.GetType(), strName).SetValue(Form, value); }
        public static T Get<T>(object obj, string strName) { return (T)Field(obj.GetType(), strName).GetValue(obj); }

        public static object Call(object obj, string strName, params object[] args)
        {
            for (Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                // Only methods declared at this level are matched, so an override is found before
                // the base version. An argument fits when it is null, an instance of the parameter
                // type, or exactly the element type of a ref or out parameter. Since a null fits
                // anything, the first declared overload of that arity wins.
                MethodInfo method = type.GetMethods(ANY | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == strName && m.GetParameters().Length == args.Length
                    && m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i]) || p.ParameterType.GetElementType() == args[i].GetType()).All(b => b));
                if (method != null)
                {
                    // The inner exception is rethrown so asserts see the method's own exception
                    // rather than the reflection wrapper.
                    try { return method.Invoke(obj, args); }
                    catch (TargetInvocationException e) { throw e.InnerException; }
                }
            }
            throw new MissingMethodException(strName);
        }

        public object Call(string strName, params object[] args) { return Call(Form, strName, args); }

        /// <summary>A click on a control, as the user makes it.</summary>
        public static void Click(Control control) { Call(control, "OnClick", EventArgs.Empty); }

        public static void MouseClick(Control control)
        {
            // Left button, one click, at client point (1,1).
            Call(control, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
        }

        private static void Xdo(string strArgs)
        {
            // Waits for xdotool to exit, so each move or press has been issued before the next
            // step.
            Process.Start(new ProcessStartInfo("xdotool", strArgs) { UseShellExecute = false }).WaitForExit();
        }

        /// <summary>
        /// A drag as the user makes it: the mouse is pressed over the target, the action starts the
        /// drag, and a second thread moves the mouse a little and releases it there.
        /// </summary>
        public static void DragOnto(Control target, Action startDrag)
        {
            // Point (10,10) of the target's client area, converted to screen coordinates for
            // xdotool.
            Point pt = target.PointToScreen(new Point(10, 10));
            Xdo(string.Format("mousemove {0} {1} mousedown 1", pt.X, pt.Y));
            // Lets the form handle the press before the drag starts.
            Pump(() => false, 200);
            Thread mover = new Thread(() =>
            {
                // The wait gives startDrag time to begin. Nine steps of 3 px end 27 px right of
                // and below the press point, and then the button is released.
                Thread.Sleep(300);
                for (int i = 1; i < 10; i++)
                {
                    Xdo(string.Format("mousemove {0} {1}", pt.X + 3 * i, pt.Y + 3 * i));
                    Thread.Sleep(50);
                }
                Thread.Sleep(200);
                Xdo("mouseup 1");
            });
            // A background thread does not keep the process alive if it hangs.
            mover.IsBackground = true;
            mover.Start();
            // startDrag runs on the calling thread while the mover works; Join makes sure the
            // release has been sent before the final pump.
            startDrag();
            mover.Join();
            Pump(() => false, 100);
        }

        public int OnEvent(EVENT_TYPE nCommand, SUB_EVENT_TYPE nSubCommand, params BaseObj[] data)
        {
            EventObj evt = new EventObj(nCommand);
            evt.m_nSubCommand = nSubCommand;
            evt.m_lstData.AddRange(data);
            // The input handler's return value is passed back unchanged.
            return Input.OnEvent(evt);
        }

        public int OnResponse(REQ_TYPE nCommand, SUB_REQ_TYPE nSubCommand, params BaseObj[] data)
        {
            RequestObj res = new RequestObj(nCommand, nSubCommand);
            res.m_lstData.AddRange(data);
            return Input.OnResponse(res);
        }

        public void Dispose()
        {
            // The key handler is found by field name and removed from the application's message
            // filters before the service stops.
            Application.RemoveMessageFilter(Get<WinMsgHandler>("m_LiveViewerKeyEventHandler"));
            Form.StopService();
            // OpenForms is copied first because disposing a form removes it from that collection
            // during the loop.
            foreach (Form frm in Application.OpenForms.Cast<Form>().ToList())
                frm.Dispose();
            XScreen.OnMediaRequest = null;
        }
    }
}
