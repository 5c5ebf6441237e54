// Stand-in for the Playback Editor, a separate WPF tool whose source is not in this tree: the
// window PcHostGui opens (Tools > Launch Playback Editor) says that the editor is not available here.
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
            Content = new TextBlock { Text = "The Playback Editor is a separate tool that is not part of this build (" + olts.Length + " OLT connection(s) open).", TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) };
        }
    }
}
