// Plays the host's part for the plug-in on the stand-ins from stubs/: loads the UIPlugIn class,
// then runs one command a line from standard input (see README.md) and prints the screen.
using System;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.MessageBox;
using Tizen.TV.Service.SAFSdk;

// Finds the single concrete UIPlugIn subclass in the assembly that holds MessageBoxView; Single
// throws if there is no such class or more than one.
var pluginType = typeof(MessageBoxView).Assembly.GetTypes().Single(type => type.IsSubclassOf(typeof(UIPlugIn)));
var plugin = (UIPlugIn)Activator.CreateInstance(pluginType);
var parentView = new Layout();
// The popup is looked up by name on each call instead of being kept, because commands attach it to
// parentView or remove it; the call returns null while none is attached.
PopupBottom Popup() => parentView.FindChildByName(CommonDefines.NAME_POPUP_MESSAGEBOX) as PopupBottom;

string line;
while ((line = Console.ReadLine()) != null)
{
    // Splits at the first space only, so "show {...}" keeps a JSON payload with spaces whole in
    // rest.
    var words = line.Trim().Split(' ', 2);
    var rest = words.Length > 1 ? words[1] : "";
    var popup = Popup();
    try
    {
        switch (words[0])
        {
            case "init":
                // Each event from the plug-in is printed as one line of JSON.
                plugin.Init(parentView, "example", (sender, data) => Console.WriteLine(((JObject)data).ToString(Formatting.None)));
                break;
            case "show": plugin.Show(rest); break;
            case "hide": plugin.Hide(); break;
            case "key":
                var key = new Key { State = Key.StateType.Down, KeyPressedName = rest };
                Console.WriteLine("key " + rest + (parentView.SendKey(key) ? ": consumed" : ": not consumed"));
                break;
            // The when guards send focus and click to the popup only if one exists; otherwise the
            // next case reports it. Bad numbers make int.Parse throw.
            case "focus" when popup != null: popup.FocusedButtonIndex = int.Parse(rest); break;
            case "click" when popup != null: popup.PressFocusedButton(); break;
            case "focus" or "click": Console.WriteLine("no popup is shown to " + words[0]); break;
            case "wait": Thread.Sleep(int.Parse(rest)); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }
    catch (Exception error)
    {
        Console.WriteLine(words[0] + " failed: " + error.Message);
    }
    // Read again because the command may have shown, replaced or hidden the popup.
    popup = Popup();
    Console.WriteLine(popup == null ? "[no popup]" : "[popup] title: " + popup.TitleText + " | message: " + popup.MessageText
        + " | buttons: " + string.Join(", ", popup.ButtonTexts) + " | focused: " + popup.FocusedButtonIndex);
}
