/*
 * Empty event args type for the Initialized event, carrying no data.
 */
using System;

namespace RenreNia.Net
{
    public class InitializedEventArgs : EventArgs
    {
    }
}
