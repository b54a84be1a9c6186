/*
 * Feeds raw keyboard messages straight into WinMsgHandler.PreFilterMessage and checks what the
 * handler reports through its two delegates. Each request is flattened into one string: the key
 * names joined by "+", plus " media" or " stop" flags. That lets a whole run of presses be
 * compared as a single list. System-key notifications go to a separate list of down or up flags.
 * Each test gets a fresh handler, activated in the constructor before any message is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DllLiveViewMan;
using Xunit;

namespace DllLiveViewMan.Tests
{
    public class KeyFilterTests
    {
        private const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105;
        private readonly List<string> m_lstCall = new List<string>();
        private readonly List<bool> m_lstSystemKey = new List<bool>();
        private readonly WinMsgHandler m_Handler = new WinMsgHandler(new Form());

        public KeyFilterTests()
        {
            // The handler hands over its own live list, so each call is recorded as text.
            m_Handler.deleFunction_Request = (lstKeys, bMedia, bStop) =>
                m_lstCall.Add(string.Join("+", lstKeys.Select(k => k.ToString())) + (bMedia ? " media" : "") + (bStop ? " stop" : ""));
            m_Handler.deleSystemKeyEvent = bDown => m_lstSystemKey.Add(bDown);
            m_Handler.bActivate = true;
        }

        private void Send(int nMsg, Keys key)
        {
            // The key code goes in wParam, where the handler reads it, while the window handle and
            // lParam stay zero.
            Message m = Message.Create(IntPtr.Zero, nMsg, (IntPtr)(int)key, IntPtr.Zero);
            // Every message must come back false, so the keys still reach the form after being
            // reported.
            Assert.False(m_Handler.PreFilterMessage(ref m));
        }

        [Fact]
        public void ArrowsMakeADiagonalOfTwoAtMostAndReleaseSendsStop()
        {
            Send(WM_KEYDOWN, Keys.Left);
            Send(WM_KEYDOWN, Keys.Up);
            // Left+Up is already two keys, so a third arrow is ignored, and Left pressed again
            // while still held adds nothing either.
            Send(WM_KEYDOWN, Keys.Down);
            Send(WM_KEYDOWN, Keys.Left);
            // Releasing Up resends the remaining set, and releasing the last arrow sends an empty
            // set with stop, which records as " stop".
            Send(WM_KEYUP, Keys.Up);
            Send(WM_KEYUP, Keys.Left);
            Assert.Equal(new[] { "Left", "Left+Up", "Left", " stop" }, m_lstCall);
        }

        [Fact]
        public void ZoomIsRefusedWhileAnArrowIsHeldAndTheOppositeZoomStopsTheOld()
        {
            Send(WM_KEYDOWN, Keys.Right);
            // A zoom key while Right is held is dropped without any output.
            Send(WM_KEYDOWN, Keys.Add);
            Send(WM_KEYUP, Keys.Right);
            Send(WM_KEYDOWN, Keys.Add);
            // Pressing Subtract during Add first stops Add, recorded as "Add stop", then starts
            // Subtract.
            Send(WM_KEYDOWN, Keys.Subtract);
            Send(WM_KEYUP, Keys.Subtract);
            Assert.Equal(new[] { "Right", " stop", "Add", "Add stop", "Subtract", " stop" }, m_lstCall);
        }

        [Fact]
        public void AltDigitsEnterSendsTheDigitsAsAMediaRequest()
        {
            Send(WM_SYSKEYDOWN, Keys.Menu);
            // Digits are collected on their key-up messages, and top-row and keypad digits both
            // count.
            Send(WM_SYSKEYUP, Keys.D1);
            Send(WM_SYSKEYUP, Keys.NumPad2);
            // Enter as a system key flushes the collected digits as one media request.
            Send(WM_SYSKEYDOWN, Keys.Return);
            Send(WM_SYSKEYUP, Keys.Menu);
            // Enter without Alt sends nothing.
            Send(WM_KEYDOWN, Keys.Return);
            Assert.Equal(new[] { "D1+NumPad2 media" }, m_lstCall);
            Assert.Equal(new[] { true, false }, m_lstSystemKey);
        }

        [Fact]
        public void OnlyEnterSendsTheDigitsAndReleasingAltDropsThem()
        {
            Send(WM_SYSKEYDOWN, Keys.Menu);
            Send(WM_SYSKEYUP, Keys.D1);
            // M shares Enter's bits.
            Send(WM_SYSKEYDOWN, Keys.M);
            Send(WM_SYSKEYUP, Keys.M);
            Send(WM_SYSKEYDOWN, Keys.Return);
            // D2 comes after the flush and is thrown away when Alt is released, so it never
            // appears.
            Send(WM_SYSKEYUP, Keys.D2);
            Send(WM_SYSKEYUP, Keys.Menu);
            // Once Alt is released, arrows are accepted again.
            Send(WM_KEYDOWN, Keys.Left);
            Assert.Equal(new[] { "D1 media", "Left" }, m_lstCall);
        }

        [Fact]
        public void KeysHeldWhenTheFilterIsDeactivatedBlockNothingAfterItsReactivation()
        {
            Send(WM_KEYDOWN, Keys.Right);
            // Deactivating forgets the held Right, so the Add that follows is not refused as it is
            // in the zoom test.
            m_Handler.bActivate = false;
            m_Handler.bActivate = true;
            Send(WM_KEYDOWN, Keys.Add);
            m_Handler.bActivate = false;
            m_Handler.bActivate = true;
            // Left is likewise accepted although Add was still held.
            Send(WM_KEYDOWN, Keys.Left);
            Send(WM_SYSKEYDOWN, Keys.Menu);
            m_Handler.bActivate = false;
            m_Handler.bActivate = true;
            // The Alt state is dropped too, so D1 is not collected and the plain Enter sends
            // nothing.
            Send(WM_KEYUP, Keys.D1);
            Send(WM_KEYDOWN, Keys.Return);
            Assert.Equal(new[] { "Right", "Add", "Left" }, m_lstCall);
        }

        [Fact]
        public void AnInactiveFilterLetsKeysPass()
        {
            m_Handler.bActivate = false;
            Send(WM_KEYDOWN, Keys.Left);
            Assert.Empty(m_lstCall);
        }
    }
}
