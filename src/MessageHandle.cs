/*
 * Filters window key messages to drive camera control from the keyboard and routes manager
 * callbacks into LiveViewMan. WinMsgHandler watches key-down and key-up messages only while
 * activated. It keeps the held arrow keys, the held numpad plus/minus key, or the digits typed
 * under Alt in one shared list, and reports that list through deleFunction_Request as PTZ moves,
 * zoom, or an Alt+digits+Enter media request. Every path of PreFilterMessage returns false, so the
 * keys still reach the focused controls. ILiveInput forwards responses and events to LiveViewMan,
 * queuing them with PushMessage when called off the UI thread, and passes media straight through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using CommonLib;
using CommonModuleLib;
using LogLib;
using XScreenCtrl;
using CommonCustomControlLib;
using CommonLib.Control;
using CommonLib.Channels;
using CommonLib.Channels.Entities; // for postype enum

namespace DllLiveViewMan
{
    internal class WinMsgHandler : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WM_SYSKEYUP = 0x105;
        private const int VK_RETURN = 13;

        private const int VK_SHIFT = 16;
        private const int VK_MENU = 18;
        private const int VK_CONTROL = 17;
        private const int VK_LCONTROL = 162;
        private const int VK_RCONTROL = 163;
        private const int VK_NUMPAD0 = 96;
        private const int VK_NUMPAD1 = 97;
        private const int VK_NUMPAD2 = 98;
        private const int VK_NUMPAD3 = 99;
        private const int VK_NUMPAD4 = 100;
        private const int VK_NUMPAD5 = 101;
        private const int VK_NUMPAD6 = 102;
        private const int VK_NUMPAD7 = 103;
        private const int VK_NUMPAD8 = 104;
        private const int VK_NUMPAD9 = 105;


        /// <summary>
        /// Invoked with true when Alt goes down and false when Alt comes up, whatever the other key
        /// state is.
        /// </summary>
        public delegate void DeleSystemKeyEvent(bool IsDown);
        public DeleSystemKeyEvent deleSystemKeyEvent;

        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern short GetKeyState(int keyCode);

        /// <summary>
        /// Holds at most two arrow or zoom keys while PTZ or zoom is in progress, or the digits
        /// typed while Alt is held; it is cleared on Alt press, Alt or Enter release, and
        /// deactivation.
        /// </summary>
        private List<Keys> m_lstKeys = new List<Keys>();
        /// <summary>
        /// bMedia is true only for the Alt+Enter request carrying the collected digits; bStop is
        /// true when a movement or zoom ends and the list passed is the keys being stopped or what
        /// remains.
        /// </summary>
        public delegate void DeleFunction_Request(List<Keys> lstKeys, bool bMedia, bool bStop);
        public DeleFunction_Request deleFunction_Request;
        public delegate void DeleMediaOpen_Request(int nNum);
        public DeleMediaOpen_Request deleMediaOpen_Request;

        Form m_hWndCtrl;
        /// <summary>
        /// Starts false, so the filter ignores every message until bActivate is set to true.
        /// </summary>
        private bool m_bActivate;
        /// <summary>
        /// Deactivating drops held keys with their PTZ, zoom and Alt state, so a key held before
        /// neither acts on nor blocks the keys pressed after reactivation.
        /// </summary>
        public bool bActivate
        {
            set
            {
                m_bActivate = value;

                if (!m_bActivate)
                {
                    m_lstKeys.Clear();
                    m_bUsePtz = false;
                    m_bZoom = false;
                    m_bAltKeyPressed = false;
                }
            }
        }

        private bool m_bAltKeyPressed = false;
        private bool m_bEnter = false;

        private bool m_bUsePtz = false;
        /// <summary>
        /// Each blocks the other: zoom keys are ignored while arrows drive PTZ, and arrows are
        /// ignored while a zoom key is held.
        /// </summary>
        private bool m_bZoom = false;

        public WinMsgHandler(Form ctrl)
        {
            m_hWndCtrl = ctrl;
        }

        public void Dispose()
        {
            if (m_hWndCtrl != null)
            {
                m_hWndCtrl = null;
            }
        }

        public bool PreFilterMessage(ref System.Windows.Forms.Message m)
        {
            if (m_bActivate == false)
                return false;

            // The Win32 virtual-key codes for the numeric keypad plus and minus keys.
            const int VK_NUMPAD_PLUS = 107;
            const int VK_NUMPAD_DASH = 109;

            int nKey;
            Keys key;

            if (m.Msg == WM_SYSKEYDOWN || m.Msg == WM_KEYDOWN)
            {
                // For key messages WParam carries the virtual-key code.
                nKey = m.WParam.ToInt32();
                key = (Keys)nKey;

                if (nKey == VK_MENU && deleSystemKeyEvent != null)
                {
                    deleSystemKeyEvent(true);
                }

                // Keys.Left to Keys.Down span the four arrow keys.
                if (nKey >= (int)Keys.Left && nKey <= (int)Keys.Down)
                {
                    // Auto-repeat sends repeated key-downs, so an already held arrow is not added
                    // again; two arrows make a diagonal. For example, with Left and Up held the
                    // list is [Left, Up] and a third arrow is ignored.
                    if (!m_lstKeys.Contains(key) && m_lstKeys.Count < 2 && !m_bZoom && !m_lstKeys.Contains((Keys)VK_NUMPAD_PLUS) && !m_lstKeys.Contains((Keys)VK_NUMPAD_DASH))
                    {
                        m_lstKeys.Add(key);
                        if (deleFunction_Request != null)
                        {
                            m_bUsePtz = true;
                            deleFunction_Request(m_lstKeys, false, false);
                        }
                    }
                }
                else if (nKey == VK_NUMPAD_PLUS || nKey == VK_NUMPAD_DASH)
                {
                    // Switching zoom direction first stops the other one: holding plus and
                    // pressing minus sends a stop with [plus], clears the list, then adds minus
                    // and starts zooming out.
                    if (!m_bUsePtz)
                    {
                        if (m_lstKeys.Contains((Keys)VK_NUMPAD_PLUS))
                        {
                            if (nKey != VK_NUMPAD_PLUS)
                            {
                                if (deleFunction_Request != null)
                                {
                                    deleFunction_Request(m_lstKeys, false, true);
                                }
                                m_lstKeys.Clear();
                            }
                        }
                        else if (m_lstKeys.Contains((Keys)VK_NUMPAD_DASH))
                        {
                            if (nKey != VK_NUMPAD_DASH)
                            {
                                if (deleFunction_Request != null)
                                {
                                    deleFunction_Request(m_lstKeys, false, true);
                                }
                                m_lstKeys.Clear();
                            }
                        }


                        if (!m_lstKeys.Contains(key) && m_lstKeys.Count < 2)
                        {
                            m_lstKeys.Add(key);
                            if (deleFunction_Request != null)
                            {
                                m_bZoom = true;
                                deleFunction_Request(m_lstKeys, false, false);
                            }
                        }
                    }
                }
                else
                {
                    // Enter is checked right below; an Enter without Alt held just resets
                    // m_bEnter.
                    if (key == Keys.Return)
                    {
                        m_bEnter = true;
                    }

                    // Pressing Alt discards any earlier keys so the digit sequence starts empty.
                    if (nKey == VK_MENU)
                    {
                        if (m_lstKeys.Count != 0)
                        {
                            m_lstKeys.Clear();
                        }

                        m_bAltKeyPressed = true;
                    }

                    // For example, Alt down, 1 pressed and released, 2 pressed and released, then
                    // Enter down sends the request with [D1, D2] and bMedia true, then clears the
                    // list.
                    if (m_bEnter == true)
                    {
                        m_bEnter = false;
                        if (m_bAltKeyPressed == true)
                        {
                            if (deleFunction_Request != null)
                            {
                                deleFunction_Request(m_lstKeys, true, false);
                                m_lstKeys.Clear();
                            }
                        }
                    }
                }

            }
            else if (m.Msg == WM_SYSKEYUP || m.Msg == WM_KEYUP)
            {

                nKey = m.WParam.ToInt32();
                key = (Keys)nKey;


                if (nKey == VK_MENU && deleSystemKeyEvent != null)
                {
                    deleSystemKeyEvent(false);
                }

                // Releasing an arrow either resends the remaining direction, e.g. [Left, Up] minus
                // Up sends [Left], or, when none remain, ends PTZ and sends a stop with the empty
                // list.
                if (nKey >= (int)Keys.Left && nKey <= (int)Keys.Down)
                {
                    if (m_lstKeys.Contains(key))
                    {
                        m_lstKeys.Remove(key);
                    }

                    if (m_lstKeys.Count == 0)
                    {
                        m_bUsePtz = false;
                        deleFunction_Request(m_lstKeys, false, true);
                    }
                    else
                    {
                        if (deleFunction_Request != null)
                        {
                            deleFunction_Request(m_lstKeys, false, false);
                        }
                    }
                }
                else if (nKey == VK_NUMPAD_PLUS || nKey == VK_NUMPAD_DASH)
                {
                    if (m_lstKeys.Contains(key))
                    {
                        m_lstKeys.Remove(key);
                    }

                    // Zoom ends only when no zoom key remains held.
                    if (m_lstKeys.Count == 0)
                    {
                        m_bZoom = false;
                        deleFunction_Request(m_lstKeys, false, true);
                    }
                }
                else
                {
                    // Digits are collected on key-up so auto-repeat does not duplicate them; D0 to
                    // D9 and the numpad digits both count, and the early return keeps them from
                    // being cleared below.
                    if ((nKey >= (int)Keys.D0 && nKey <= (int)Keys.D9) || (nKey >= VK_NUMPAD0 && nKey <= VK_NUMPAD9))
                    {
                        if (m_bAltKeyPressed == true)
                        {
                            m_lstKeys.Add(key);
                            return false;
                        }
                    }

                    // Releasing Enter or Alt ends the sequence and discards collected digits, so
                    // the next Alt+Enter needs new digits.
                    if (key == Keys.Return)
                    {
                        m_bEnter = false;
                        m_lstKeys.Clear();
                    }
                    else if (nKey == VK_MENU)
                    {
                        m_bAltKeyPressed = false;
                        m_lstKeys.Clear();
                    }
                }
            }

            return false;
        }


    }

    /// <summary>
    /// Registers itself as the WIN_LCM manager and passes calls addressed to nDestManType into the
    /// wrapped LiveViewMan.
    /// </summary>
    public class ILiveInput : CommonLib.IManager.IManInput
    {
        public ILiveInput(CommonLib.IManager.IBaseMan IMan, MAN_TYPE nDestManType)
            : base()
        {
            m_nManType = MAN_TYPE.WIN_LCM;
            m_nDestManType = nDestManType;
            m_BaseMan = IMan;
        }

        public override int OnResponse(RequestObj ResObj)
        {
            int ErrCode = 0;

            // Off the UI thread the response is queued for the form and 0 is returned at once, so
            // the caller never sees the handler's error code in that case.
            if ((m_BaseMan as LiveViewMan).InvokeRequired)
            {
                (m_BaseMan as LiveViewMan).PushMessage(ResObj);
                return ErrCode;
            }
            ErrCode = m_BaseMan.OnResponse(ResObj);

            return ErrCode;
        }

        public override int OnEvent(EventObj EvtObj)
        {
          
            int ErrCode = 0;

            if ((m_BaseMan as LiveViewMan).InvokeRequired)
            {
                (m_BaseMan as LiveViewMan).PushMessage(EvtObj);
                return ErrCode;
            }

            ErrCode = m_BaseMan.OnEvent(EvtObj);

            return ErrCode;
        }

        /// <summary>
        /// Media is handed on without a thread check, so it is handled on the calling thread.
        /// </summary>
        public override int OnMedia(MediaObj MedObj)
        {

            return m_BaseMan.OnMedia(MedObj);
        }


    }
}
