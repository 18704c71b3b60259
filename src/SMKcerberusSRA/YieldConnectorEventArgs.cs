/*
 * Event arguments with no data; the event itself is the whole message.
 */
using System;

namespace SMKcerberusSRA
{
    public class YieldConnectorEventArgs : EventArgs
    {
    }
}
