/*
 * Message outcome states, each with a Description attribute giving its display text.
 */
using System.ComponentModel;

namespace VGEntity
{
    public enum MessageStatus
    {
        [Description("None")]
        None,

        [Description("Error")]
        Error,

        [Description("Success")]
        Success
    }
}
