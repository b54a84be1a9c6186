// Plain stand-in for the few WPF interop types the live view names. WPF does not run under Mono
// and is not rebuilt: ElementHost is a WinForms control that only holds its Child.
using System;

namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        public object Child { get; set; }
    }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : EventArgs { }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}
