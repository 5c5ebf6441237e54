/*
 * Builds FormMain's device tree as one of two implementations behind IDeviceTree. When the
 * WindowsFormsIntegration and PresentationFramework types both resolve, it uses the WPF
 * DeviceTreeControl wrapped in an ElementHost; otherwise it docks a WinForms ControlDeviceTree
 * straight into the host. The caller handles either tree the same way through the interface. The
 * availability test runs once and is cached. The methods that name WPF types are kept from
 * inlining, so the JIT only needs those types when such a method is actually called.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PcHostGui.Templates;
using Utilities;

namespace PcHostGui
{
    /// <summary>
    /// What FormMain uses of its device tree: the WPF DeviceTreeControl where WPF loads, else
    /// (Mono) its WinForms twin ControlDeviceTree.
    /// </summary>
    public interface IDeviceTree
    {
        event SimpleEventHandler<FirstClassDeviceTemplate> DeviceSelected;
        event SimpleEventHandler<FirstClassDeviceTemplate> DeviceRemoved;
        void SetSessions(IEnumerable<Session> sessions);
        void SuspendUpdates();
        void ResumeUpdates();
        void FullRefresh();
    }

    public partial class DeviceTreeControl : IDeviceTree { }

    public partial class ControlDeviceTree : IDeviceTree
    {
        public void SetSessions(IEnumerable<Session> sessions)
        {
            // Copies the sequence into a new list, so the caller's collection is enumerated once,
            // here.
            this.Sessions = new List<Session>(sessions);
        }
    }

    /// <summary>
    /// The WPF parts of FormMain. Only touched when WPF and WindowsFormsIntegration load (not
    /// under Mono), so their types are never resolved there.
    /// </summary>
    internal static class WpfHosting
    {
        private static bool? _available;

        public static bool Available
        {
            get
            {
                // Null means not yet tested. After the first call the answer holds for the rest of
                // the process, and an exception during the test counts as unavailable.
                if (_available == null)
                {
                    try
                    {
                        // Type.GetType returns null when the assembly or type cannot be found, so
                        // both lookups must succeed for WPF hosting to be used.
                        _available = Type.GetType("System.Windows.Forms.Integration.ElementHost, WindowsFormsIntegration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null
                            && Type.GetType("System.Windows.Controls.UserControl, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null;
                    }
                    catch (Exception)
                    {
                        _available = false;
                    }
                }
                return _available.Value;
            }
        }

        /// <summary>The device tree for FormMain's left pane, filling <paramref name="host"/>.</summary>
        public static IDeviceTree CreateDeviceTree(Control host)
        {
            if (Available)
                return CreateWpfDeviceTree(host);
            // Fallback path. This method never names a WPF type, so it can be compiled under Mono.
            ControlDeviceTree tree = new ControlDeviceTree();
            tree.Dock = DockStyle.Fill;
            host.Controls.Add(tree);
            return tree;
        }

        /// <summary>
        /// NoInlining keeps ElementHost and DeviceTreeControl out of CreateDeviceTree's compiled
        /// body. Their types are then resolved only once Available has returned true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDeviceTree CreateWpfDeviceTree(Control host)
        {
            DeviceTreeControl tree = new DeviceTreeControl();
            host.Controls.Add(new System.Windows.Forms.Integration.ElementHost { Dock = DockStyle.Fill, Child = tree });
            return tree;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowModeless(System.Windows.Window window)
        {
            // Must run before Show so that a modeless WPF window opened from a WinForms message
            // loop receives keyboard input.
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(window);
            window.Show();
        }
    }
}
