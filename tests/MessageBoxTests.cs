/*
 * Drives the plug-in only through UIPlugIn, as a host does, and records every callback event in a
 * queue. The tests check the popup that Show builds from a JSON string, the events sent on
 * showing, focus changes, clicks, the back key, the timer and Hide, and the popup's removal from
 * parentView.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.MessageBox;
using Tizen.TV.Service.SAFSdk;
using Xunit;

// MessageBoxView.Instance is shared: every test is in this one class, so none run at once.
public class MessageBoxTests : IDisposable
{
    /// <summary>
    /// The object is left unclosed so tests can append "}" or extra keys such as ",'timer':200}".
    /// </summary>
    const string TwoButtons = "{'popupType':'exit','title':'Exit','message':'Leave?','buttonNum':2,'button0Text':'Yes','button1Text':'No','defaultFocus':1";
    readonly UIPlugIn plugin;
    readonly Layout parentView = new Layout();
    /// <summary>
    /// Concurrent because events can arrive from another thread, which the timer test waits for.
    /// </summary>
    readonly ConcurrentQueue<JObject> events = new ConcurrentQueue<JObject>();

    public MessageBoxTests()
    {
        // As a host does: the UIPlugIn class in the plug-in's assembly.
        var type = typeof(MessageBoxView).Assembly.GetTypes().Single(t => t.IsSubclassOf(typeof(UIPlugIn)));
        plugin = (UIPlugIn)Activator.CreateInstance(type);
        plugin.Init(parentView, "tests", (sender, data) => events.Enqueue((JObject)data));
    }

    /// <summary>
    /// xUnit calls Dispose after each test, so each test starts with no popup.
    /// </summary>
    public void Dispose() => plugin.Hide();

    PopupBottom Popup => parentView.FindChildByName(CommonDefines.NAME_POPUP_MESSAGEBOX) as PopupBottom;
    /// <summary>
    /// Enumerable.Last throws when no event has arrived.
    /// </summary>
    JObject Last => events.Last();
    bool SendKey(string name, Key.StateType state = Key.StateType.Down) => parentView.SendKey(new Key { State = state, KeyPressedName = name });

    [Fact]
    public void ShowBuildsThePopupAndSendsShown()
    {
        plugin.Show(TwoButtons + "}");

        Assert.Equal("Exit", Popup.TitleText);
        Assert.Equal("Leave?", Popup.MessageText);
        Assert.Equal(new[] { "Yes", "No" }, Popup.ButtonTexts);
        Assert.Equal(1, Popup.FocusedButtonIndex);
        var shown = Assert.Single(events);
        // buttonText is the focused button's text: defaultFocus 1 gives button1Text "No".
        Assert.Equal(JObject.Parse("{'popupType':'exit','title':'Exit','message':'Leave?','buttonText':'No','eventType':'event_msgbox_shown'}"), shown, JToken.EqualityComparer);
    }

    [Fact]
    public void ShowReadsOnlyTheKeysGivenAndSkipsMissingButtonTexts()
    {
        plugin.Show(null);
        Assert.Empty(events);
        Assert.Null(Popup);

        plugin.Show(TwoButtons + "}");
        // Keys not given reset their fields, so the title becomes "" and focus 0. Missing texts
        // are skipped: 'A' fills slot 0, button1Text is absent, 'C' fills slot 1, and slot 2 stays
        // null.
        plugin.Show("{'buttonNum':3,'button0Text':'A','button2Text':'C'}");

        Assert.Equal(new[] { "A", "C", null }, Popup.ButtonTexts);
        Assert.Equal(0, Popup.FocusedButtonIndex);
        Assert.Equal("", Popup.TitleText);
        Assert.Equal("", (string)Last["popupType"]);
        Assert.Equal("A", (string)Last["buttonText"]);

        // No text for the focused button: shown still goes out, with an empty text.
        plugin.Show("{'title':'Note','defaultFocus':1}");
        Assert.Equal(CommonDefines.EVENT_MSGBOX_SHOWN, (string)Last["eventType"]);
        Assert.Equal("", (string)Last["buttonText"]);
    }

    [Fact]
    public void FocusChangesAreReportedAfterTheFirst()
    {
        plugin.Show(TwoButtons + "}");
        // Only this change is reported, not the focus set by Show, so there are two events: shown
        // and this one.
        Popup.FocusedButtonIndex = 0;

        Assert.Equal(CommonDefines.EVENT_MSGBOX_BUTTON_FOCUS_CHANGED, (string)Last["eventType"]);
        Assert.Equal("Yes", (string)Last["buttonText"]);
        Assert.Equal(0, (int)Last["FocusButtonIndex"]);
        Assert.Equal(2, events.Count);

        plugin.Show("{'buttonNum':2,'button0Text':'A'}");
        Popup.FocusedButtonIndex = 1;
        // Button 1 has no text in this payload, so the event carries an empty text.
        Assert.Equal("", (string)Last["buttonText"]);
        Assert.Equal(1, (int)Last["FocusButtonIndex"]);
    }

    [Fact]
    public void PressingAButtonSendsClicked()
    {
        plugin.Show(TwoButtons + "}");
        // The click reports the focused index, 1 from defaultFocus, and leaves the popup shown.
        Popup.PressFocusedButton();

        Assert.Equal(CommonDefines.EVENT_MSGBOX_BUTTON_CLICKED, (string)Last["eventType"]);
        Assert.Equal(1, (int)Last["FocusButtonIndex"]);
        Assert.NotNull(Popup);
    }

    [Fact]
    public void BackKeyDownHidesAndOtherKeysPassOn()
    {
        plugin.Show(TwoButtons + "}");

        // Only XF86Back on key down is consumed; other keys and key up pass on.
        Assert.False(SendKey("Right"));
        Assert.False(SendKey("XF86Back", Key.StateType.Up));
        Assert.NotNull(Popup);

        Assert.True(SendKey("XF86Back"));
        Assert.Null(Popup);
        Assert.Equal(CommonDefines.EVENT_MSGBOX_HIDDEN, (string)Last["eventType"]);
    }

    [Fact]
    public void ThePopupHidesItselfWhenItsTimerEnds()
    {
        plugin.Show(TwoButtons + ",'timer':200}");

        // SpinUntil polls for up to 10 seconds for the hidden event from the 200 ms timer.
        Assert.True(SpinWait.SpinUntil(() => events.Any(e => (string)e["eventType"] == CommonDefines.EVENT_MSGBOX_HIDDEN), 10000));
        Assert.Null(Popup);
        Assert.Equal("exit", (string)Last["popupType"]);
    }

    [Fact]
    public void HideSendsHiddenAndDropsTheCallback()
    {
        plugin.Show(TwoButtons + "}");
        plugin.Hide();

        Assert.Null(Popup);
        Assert.Equal(CommonDefines.EVENT_MSGBOX_HIDDEN, (string)Last["eventType"]);
        var count = events.Count;
        plugin.Show(TwoButtons + "}");
        // Hide drops the callback, so a later Show sends no events.
        Assert.Equal(count, events.Count);
    }
}
