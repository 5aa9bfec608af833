/*
 * Adapts the plug-in lifecycle to the shared MessageBoxView instance: Init, Show and Hide forward
 * to it, and the other lifecycle, data and focus calls do nothing.
 */
using Tizen.TV.Service.SAFCommonPluginLog;
using Tizen.TV.FLUX;
using Tizen.TV.Service.MessageBox;
using Tizen.TV.Service.SAFSdk;

namespace Tizen.TV.Service.MessageBox
{
    class MessageBoxPlugin : UIPlugIn
    {

        public MessageBoxPlugin()
        {
            PluginLogger.I("MessageBoxPlugin constructor");
        }

        /// <summary>
        /// Must run before each Show, because Hide clears the parent view and callback held by the
        /// shared view.
        /// </summary>
        public override void Init(FluxView parentView, string callerID, UIPlugInEventHandler callback = null)
        {
            PluginLogger.I("");
            MessageBoxView.Instance.Init(parentView, callerID, callback);
        }
        /// <summary>
        /// Without Init since the last Hide, the popup is built but not attached and no events
        /// reach a caller.
        /// </summary>
        public override void Show(object viewinfo = null)
        {
            PluginLogger.I("");
            MessageBoxView.Instance.Show(viewinfo);
            return;
        }
        public override void Hide(object viewinfo = null)
        {
            PluginLogger.I("");
            MessageBoxView.Instance.Hide();
            return;
        }

        public override void Render(object viewinfo = null)
        {
        }
        public override void Pause(object viewinfo = null)
        {
        }
        public override void Destroy(object viewinfo = null)
        {
        }
        public override void Resume(object viewinfo = null)
        {
        }
        public override void Active(object viewinfo = null)
        {
        }
        public override void Deactive(object viewinfo = null)
        {
        }
        public override void SetData(object mdata)
        {
        }
        /// <summary>
        /// Returns null; results reach the caller through the events sent to the Init callback
        /// instead.
        /// </summary>
        public override object GetData()
        {
            return null;
        }
        public override void SetFocus(object viewinfo = null)
        {
        }

    }
}
