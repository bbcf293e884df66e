using System;

namespace RenreNia.Net
{
    public class TerminatedEventArgs : EventArgs
    {
    }
}
