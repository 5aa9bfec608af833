/*
 * Shared constants for the message box: a version string logged at init, the popup's view name,
 * and the eventType values sent to the caller's callback.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using static Tizen.TV.FLUX.Component.ComponentBase;

namespace Tizen.TV.Service.MessageBox
{
    public static class CommonDefines
    {
        public static readonly string MessageBoxPluginVersion = "3.22.09230";
        public const string NAME_POPUP_MESSAGEBOX = "MessageBoxPopup";
        /// <summary>
        /// Each of these goes under the eventType key of an event.
        /// </summary>
        public const string EVENT_MSGBOX_HIDDEN = "event_msgbox_hidden";
        public const string EVENT_MSGBOX_SHOWN = "event_msgbox_shown";
        public const string EVENT_MSGBOX_BUTTON_FOCUS_CHANGED = "event_msgbox_button_focus_changed";
        public const string EVENT_MSGBOX_BUTTON_CLICKED = "event_msgbox_button_clicked";
    }
}
