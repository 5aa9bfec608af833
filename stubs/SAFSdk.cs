// Stand-in for the platform's plug-in base (SAFSdk): the class a host loads and the caller's
// callback. The host program itself is not rebuilt; example/ plays its part.
using Tizen.TV.FLUX;

namespace Tizen.TV.Service.SAFSdk
{
    public delegate void UIPlugInEventHandler(object sender, object data);

    public abstract class UIPlugIn
    {
        public abstract void Init(FluxView parentView, string callerID, UIPlugInEventHandler callback = null);
        public abstract void Show(object viewinfo = null);
        public abstract void Hide(object viewinfo = null);
        public abstract void Render(object viewinfo = null);
        public abstract void Pause(object viewinfo = null);
        public abstract void Destroy(object viewinfo = null);
        public abstract void Resume(object viewinfo = null);
        public abstract void Active(object viewinfo = null);
        public abstract void Deactive(object viewinfo = null);
        public abstract void SetData(object mdata);
        public abstract object GetData();
        public abstract void SetFocus(object viewinfo = null);
    }
}
