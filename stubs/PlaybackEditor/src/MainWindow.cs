// Stand-in for the Playback Editor, a separate WPF tool whose source is not in this tree: the
// window PcHostGui opens (Tools > Launch Playback Editor) says that the editor is not available here and lists the OLT connections it is given.
using System.Windows;
using System.Windows.Controls;
using OltCommunicationLib;

namespace PlaybackEditor
{
    public class MainWindow : Window
    {
        public MainWindow(OltMessaging[] olts)
        {
            Title = "Playback Editor";
            Width = 420; Height = 140;
            string text = "The Playback Editor is a separate tool that is not part of this build. OLT connections given:";
            foreach (OltMessaging olt in olts)
                text += "\nOLT " + olt.OltIpAddress + ":" + olt.OltPort + " from host " + olt.HostIpAddress + ":" + olt.HostPort;
            Content = new TextBlock { Text = olts.Length == 0 ? text + " none" : text, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) };
        }
    }
}
