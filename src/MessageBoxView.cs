/*
 * Shows a bottom popup built from a JSON request and reports its life to a caller callback as JSON
 * events. One static instance holds all state, so Init, Show and Hide act on the same fields. Show
 * reads the request, builds or reuses the popup, sends the shown event and starts an auto-hide
 * timer; focus moves restart the timer. Hide runs on a Back key press, timer expiry or direct call
 * and clears the caller binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAFCommonPluginLog;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.MessageBox;
using Tizen.TV.Service.SAFSdk;
using static Tizen.TV.FLUX.Component.ComponentBase;
using Newtonsoft.Json.Linq;
namespace Tizen.TV.Service.MessageBox
{
     public class MessageBoxView
    {
        string callerName = "";
        string title = "";
        string message = "";
        string popupType = "";
        PopupBottom popup = null;
        Layout bgView = null;
        List<string> buttonList = new List<string>();
        int defaultFocus = 0;
        int buttonNum = 0;
        /// <summary>
        /// Auto-hide delay in milliseconds; a request's timer value replaces it and InitParams
        /// restores 60000.
        /// </summary>
        uint mSeconds = 60000; // default value is 1000*60 ms.
        UIPlugInEventHandler MsgBoxCallBack;
        /// <summary>
        /// Counts focus changes since the last Show, starting at -1 so the first change is not
        /// reported.
        /// </summary>
        int focusTimes = -1;
        Tizen.NUI.Timer timer = null;


        /// <summary>
        /// Single shared instance, so only one message box is tracked at a time.
        /// </summary>
        public static MessageBoxView Instance = new MessageBoxView();
        public void Init(FluxView parentView, string callerID, UIPlugInEventHandler callback = null)
        {
            PluginLogger.I("MessageBoxPluginVersion is " + CommonDefines.MessageBoxPluginVersion);
            bgView = (Layout)parentView;
            callerName = callerID;
            MsgBoxCallBack = callback;
        }
        public void Show(object viewinfo = null)
        {
            PluginLogger.I("");
            if (viewinfo == null)
            {
                return;
            }
            else
            {
                // Order matters: parameters must be read before the popup is built from them and
                // before the shown event copies them.
                SetParams(viewinfo);
                CreateMsgBox();
                JObject msgBoxEvent = new JObject();
                msgBoxEvent["popupType"] = popupType;
                msgBoxEvent["title"] = title;
                msgBoxEvent["message"] = message;
                // The shown event carries the text of the button that starts with focus, or ""
                // when no text was read for it.
                msgBoxEvent["buttonText"] = buttonList.ElementAtOrDefault(defaultFocus) ?? "";
                msgBoxEvent["eventType"] = CommonDefines.EVENT_MSGBOX_SHOWN;
                MsgBoxCallBack?.Invoke(null, msgBoxEvent) ;
                
                // Started after the event, this timer hides the popup after mSeconds unless a
                // focus move restarts it.
                StartTimer(mSeconds);
            }
            return;
        }
        /// <summary>
        /// Resets the fields before reading, so keys absent from this request fall back to defaults
        /// rather than to values from the previous Show. JObject.Parse throws on text that is not
        /// valid JSON.
        /// </summary>
        void SetParams(object mdata)
        {
            PluginLogger.I("");
            if (mdata == null)
            {
                return;
            }
            else
            {
                InitParams();
                JObject jsonRequest = JObject.Parse(mdata.ToString());
                if (jsonRequest == null)
                {
                    return;
                }
                PluginLogger.I("data: " + jsonRequest?.ToString());

                if (jsonRequest["popupType"] != null) popupType = jsonRequest["popupType"].ToString();
                if (jsonRequest["title"] != null) title = jsonRequest["title"].ToString();
                if (jsonRequest["message"] != null) message = jsonRequest["message"].ToString();
                if (jsonRequest["timer"] != null) mSeconds = (uint)jsonRequest["timer"];
                if (jsonRequest["buttonNum"] != null) buttonNum = (int)jsonRequest["buttonNum"];
                if (jsonRequest["defaultFocus"] != null) defaultFocus = (int)jsonRequest["defaultFocus"];

                // Texts come from keys button0Text, button1Text and so on; for buttonNum 2 only
                // those two keys are read. Missing keys add nothing, so buttonList can hold fewer
                // entries than buttonNum.
                for (int i = 0; i < buttonNum; i++)
                {
                    string buttonTextKey = "button" + i.ToString() + "Text";
                    if (buttonList != null && jsonRequest[buttonTextKey] != null)
                    {
                        buttonList.Add(jsonRequest[buttonTextKey].ToString());
                    }
                }
                PluginLogger.I("popupType = " + popupType + " ,title = " + title
                    + " ,message = " + message
                    + ",buttonNum = " + buttonNum.ToString()
                    + ",defaultFocus = " + defaultFocus.ToString()
                    + ", timer(ms) = " + mSeconds.ToString());
            }
            return;
        }

        /// <summary>
        /// Reuses the popup if Show runs again before Hide; the button handler is attached only
        /// when the popup is created, so it is never doubled.
        /// </summary>
        void CreateMsgBox()
        {
            PluginLogger.I("");
            if (popup == null)
            {
                popup = new PopupBottom("P_PopupBasicBottom_01");
                popup.Name = CommonDefines.NAME_POPUP_MESSAGEBOX;
                popup.ButtonEvent += ButtonEventHandler;
            }

            // Set title text.
            popup.TitleText = title;
            // Set message text.
            popup.MessageText = message;
            // Set number of buttons.
            popup.ButtonCount = buttonNum;
            // Set buttons' text.
            for (int index = 0; index < buttonNum; index++)
            {
                if (index < buttonList.Count && buttonList[index] != null)
                {
                    popup.SetButtonText(index, buttonList[index]);
                }
            }

            if (bgView != null)
            {
                // Back-key handling is attached here, once even when Show runs again, and removed
                // in Hide.
                bgView.Add(popup);
                bgView.KeyEvent -= BgViewKeyEventHandler;
                bgView.KeyEvent += BgViewKeyEventHandler;
                bgView.UpdateLayout();
            }
            popup.FocusedButtonIndex = defaultFocus;

            return;
        }
        /// <summary>
        /// Consumes only a Back key press-down and hides the popup; returning false for every other
        /// key and for key release lets them pass on to other handlers.
        /// </summary>
        bool BgViewKeyEventHandler(object source, View.KeyEventArgs e)
        {
            PluginLogger.I("e.Key.State = " + e.Key.State.ToString() + ". e.Key.KeyPressedName = " + e.Key.KeyPressedName);
            if (e.Key.State == Key.StateType.Down && e.Key.KeyPressedName.Equals("XF86Back"))
            {
                Hide();
                return true;
            }
            return false;            
        }

        /// <summary>
        /// Turns popup button events into caller events. Clicks are reported with the button index
        /// but do not hide the popup or stop the timer.
        /// </summary>
        void ButtonEventHandler(object sender, PopupBase.ButtonEventArgs e)
        {
            PopupBase popupBase = sender as PopupBase;
            if (null == popupBase)
            {
                PluginLogger.E("source is null");
                return;
            }
            if (e.EventType == PopupBase.EventTypes.ButtonClicked)
            {
                PluginLogger.I("popupType = " + popupType + ", source.Name = " + popupBase.Name + ", FocusButtonIndex = " + e.ButtonIndex.ToString());

                JObject msgBoxEvent = new JObject();
                msgBoxEvent["popupType"] = popupType;
                msgBoxEvent["eventType"] = CommonDefines.EVENT_MSGBOX_BUTTON_CLICKED;
                msgBoxEvent["FocusButtonIndex"] = e.ButtonIndex;
                MsgBoxCallBack?.Invoke(null, msgBoxEvent);
            }
            else if (e.EventType == PopupBase.EventTypes.FocusButtonChanged)
            {
                PluginLogger.I("source.Name =" + popupBase.Name + ", FocusButtonIndex =" + e.ButtonIndex.ToString());
                // Example: after Show focusTimes is -1; the first focus change makes it 0 and
                // sends nothing, the second makes it 1 and sends the focus event.
                focusTimes++;
                PluginLogger.I("focusTimes=" + focusTimes.ToString());

                // Each focus move restarts the full auto-hide delay, so the timeout counts from
                // the last move.
                StartTimer(mSeconds);

                if (focusTimes > 0)
                {
                    JObject msgBoxEvent = new JObject();
                    msgBoxEvent["popupType"] = popupType;
                    msgBoxEvent["eventType"] = CommonDefines.EVENT_MSGBOX_BUTTON_FOCUS_CHANGED;
                    msgBoxEvent["buttonText"] = buttonList.ElementAtOrDefault(e.ButtonIndex) ?? "";
                    msgBoxEvent["FocusButtonIndex"] = e.ButtonIndex;
                    MsgBoxCallBack?.Invoke(null, msgBoxEvent);
                }
            }
        }

        /// <summary>
        /// Restores every request-driven field, and the focus counter, to its starting value; the
        /// popup, parent view, callback and timer are left as they are.
        /// </summary>
        void InitParams()
        {
            PluginLogger.I("");
            popupType = "";
            title = "";
            message = "";
            if (buttonList != null && buttonList.Count > 0)
            {
                buttonList.Clear();
            }
            buttonNum = 0;
            defaultFocus = 0;
            mSeconds = 60 * 1000;
            focusTimes = -1;
        }
        /// <summary>
        /// The hidden event is sent before MsgBoxCallBack is cleared, or the caller would never
        /// receive it, and only if a popup existed, so a second Hide reports nothing. Afterwards
        /// the parent and callback stay empty until Init runs again.
        /// </summary>
        public void Hide()
        {
            PluginLogger.I("");
            if (popup != null)
            {
                popup.ButtonEvent -= ButtonEventHandler;
                // Unparent and dispose Button Popup after use.
                bgView?.Remove(popup);
                popup.Dispose();
                popup = null;

                JObject msgBoxEvent = new JObject();
                msgBoxEvent["popupType"] = popupType;
                msgBoxEvent["eventType"] = CommonDefines.EVENT_MSGBOX_HIDDEN;
                MsgBoxCallBack?.Invoke(null, msgBoxEvent);
            }
            if (bgView != null)
            {
                bgView.KeyEvent -= BgViewKeyEventHandler;
                bgView = null;
            }

            StopTimer();
            MsgBoxCallBack = null;
            callerName = "";
        }

        /// <summary>
        /// Stops any running timer first, so at most one timer is alive and a restart counts the
        /// full delay again.
        /// </summary>
        void StartTimer(uint mSeconds)
        {
            StopTimer();
            PluginLogger.I("CreateTimer! ");
            timer = new Tizen.NUI.Timer(mSeconds);
            timer.Tick += TimerTick;
            timer.Start();
        }
        /// <summary>
        /// Does nothing when no timer exists, so repeated calls are harmless; Tick is unhooked
        /// before disposal.
        /// </summary>
        public void StopTimer()
        {
            if (timer == null) return;
            timer.Stop();
            timer.Tick -= TimerTick;
            timer.Dispose();
            timer = null;
        }
        /// <summary>
        /// Fires once: Hide disposes this timer and returning false stops it from ticking again.
        /// </summary>
        private bool TimerTick(object source, EventArgs e)
        {
            PluginLogger.I("");
            Hide();
            return false;
        }
    }
}
