// Stand-in for the platform library Tizen.TV.FLUX (layouts and popup components): only what
// src/ uses, plus PressFocusedButton and the texts the popup keeps, for the host's part.
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX
{
    public class FluxView : View { }

    public class Layout : FluxView
    {
        public void UpdateLayout() { }
    }
}

namespace Tizen.TV.FLUX.Component
{
    public class ComponentBase : FluxView { }

    public class PopupBase : ComponentBase
    {
        public enum EventTypes { ButtonClicked, FocusButtonChanged }
        public class ButtonEventArgs : EventArgs
        {
            public EventTypes EventType { get; set; }
            public int ButtonIndex { get; set; }
        }

        int focusedButtonIndex;
        public event EventHandler<ButtonEventArgs> ButtonEvent;

        /// <summary>Setting it raises ButtonEvent with FocusButtonChanged and the index.</summary>
        public int FocusedButtonIndex
        {
            get => focusedButtonIndex;
            set
            {
                focusedButtonIndex = value;
                ButtonEvent?.Invoke(this, new ButtonEventArgs { EventType = EventTypes.FocusButtonChanged, ButtonIndex = value });
            }
        }
        /// <summary>What the remote's OK key does: raises ButtonClicked with the focused index.</summary>
        public void PressFocusedButton()
        {
            ButtonEvent?.Invoke(this, new ButtonEventArgs { EventType = EventTypes.ButtonClicked, ButtonIndex = focusedButtonIndex });
        }
    }

    public class PopupBottom : PopupBase
    {
        /// <summary>The style name picks a look on the TV; nothing is drawn here.</summary>
        public PopupBottom(string style) { }
        public string TitleText { get; set; }
        public string MessageText { get; set; }
        public string[] ButtonTexts { get; private set; } = new string[0];
        public int ButtonCount
        {
            get => ButtonTexts.Length;
            set
            {
                var texts = ButtonTexts;
                Array.Resize(ref texts, value);
                ButtonTexts = texts;
            }
        }
        public void SetButtonText(int index, string text)
        {
            ButtonTexts[index] = text;
        }
    }
}
