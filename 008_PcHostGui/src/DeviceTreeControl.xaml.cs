/*
 * Shows each connected session as a tab holding a live tree built from a NetworkMap snapshot: OLT,
 * PON ports, ONUs, links, unassociated links, and domains with their destinations, plus action
 * nodes. Session and StateManager events, and protection-switching events, only set an
 * AutoResetEvent. A background thread started in Grid_Loaded waits on that event, spaces refreshes
 * at least 250 ms apart, rebuilds the snapshot, and then runs SyncTreeItems on the dispatcher.
 * Each item's Sync reuses children matched by template reference, inserts new ones in CompareTo
 * order, drops any it did not visit, and then lets its PropertyNotifier raise change events for
 * rendered values that differ. Left and right clicks go to the item under the mouse, which calls
 * back into the control's helpers to act through the StateManager or the device templates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Ixnedex.Host.Messages.Base;
using Ixnedex.Host.Messages.Tip.Structures;
using Ixnedex.Resources.Common;
using Ixnedex.Utils.Internal;
using Utilities;
using PcHostGui.Templates.Domain_Templates;
using PcHostGui.Templates;
using PcHostGui.Templates.Dest_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.Link_Templates;
using OltCommunicationLib;
using PersonalityEditor;
using Microsoft.Win32;
using System.Windows.Forms.Integration;

namespace PcHostGui
{
    /// <summary>
    /// Interaction logic for DeviceTreeControl.xaml
    /// </summary>
    public partial class DeviceTreeControl : UserControl
    {
        #region Tree item base classes

        /// <summary>
        /// View-model base for every tree node. It owns the child collection, exposes the computed
        /// rendering properties the tree template binds to, and defines sibling order through
        /// CompareTo, which InsertSorted uses. Rendering properties have no backing fields, so the
        /// only change events they raise come from PropertyNotifier.UpdateValues, which each
        /// subclass calls at the end of its Sync.
        /// </summary>
        private abstract class DeviceTreeItemBase : INotifyPropertyChanged, IComparable
        {
            #region Image Sources

            /// <summary>
            /// Shared by all items and built on the first lookup, so each icon always resolves to
            /// the same ImageSource instance; PropertyNotifier depends on that when it compares
            /// images by reference.
            /// </summary>
            private static Dictionary<DeviceTreeIcon, ImageSource> imgs;

            private static Uri GetImageUri(string name)
            {
                // Builds a pack URI for a resource compiled into the named assembly under
                // DeviceTree/Images; for example "add.png" resolves to
                // .../component/DeviceTree/Images/add.png.
                return new Uri(string.Format("pack://application:,,,/PcHostGui;component/DeviceTree/Images/{0}", name));
            }

            private static ImageSource GetImageForIcon(DeviceTreeIcon icon)
            {
                // The dictionary is filled only once; every later call reuses the same BitmapImage
                // objects instead of loading the file again.
                if (imgs == null)
                {
                    imgs = new Dictionary<DeviceTreeIcon, ImageSource>();
                    imgs[DeviceTreeIcon.Green] = new BitmapImage(GetImageUri("grball.ico"));
                    imgs[DeviceTreeIcon.Red] = new BitmapImage(GetImageUri("rdball.ico"));
                    imgs[DeviceTreeIcon.Gray] = new BitmapImage(GetImageUri("gyball.ico"));
                    imgs[DeviceTreeIcon.Yellow] = new BitmapImage(GetImageUri("ylball.ico"));
                    imgs[DeviceTreeIcon.Black] = new BitmapImage(GetImageUri("bkball.ico"));
                    imgs[DeviceTreeIcon.Info] = new BitmapImage(GetImageUri("info.ico"));
                    imgs[DeviceTreeIcon.Add] = new BitmapImage(GetImageUri("add.png"));
                    imgs[DeviceTreeIcon.Delete] = new BitmapImage(GetImageUri("delete.png"));
                    imgs[DeviceTreeIcon.Clear] = new BitmapImage(GetImageUri("cross.png"));
                    imgs[DeviceTreeIcon.Left] = new BitmapImage(GetImageUri("arrow_left.png"));
                    imgs[DeviceTreeIcon.Right] = new BitmapImage(GetImageUri("arrow_right.png"));
                    imgs[DeviceTreeIcon.Split] = new BitmapImage(GetImageUri("arrow_divide.png"));
                    imgs[DeviceTreeIcon.OnuType1G1G] = new BitmapImage(GetImageUri("onutype_1G1G.png"));
                    imgs[DeviceTreeIcon.OnuType2G1G] = new BitmapImage(GetImageUri("onutype_2G1G.png"));
                    imgs[DeviceTreeIcon.OnuType2G2G] = new BitmapImage(GetImageUri("onutype_2G2G.png"));
                    imgs[DeviceTreeIcon.OnuType10G1G] = new BitmapImage(GetImageUri("onutype_10G1G.png"));
                    imgs[DeviceTreeIcon.OnuType10G10G] = new BitmapImage(GetImageUri("onutype_10G10G.png"));
                    // The leaf image comes from the Icons class instead of a file URI, but it is
                    // cached the same way.
                    imgs[DeviceTreeIcon.Leaf] = Icons.Leaf;
                }

                // None means no image and returns null. Every other enum member has an entry
                // above, so the indexer finds it; a new DeviceTreeIcon member needs an entry here
                // too, or this lookup throws KeyNotFoundException.
                return icon == DeviceTreeIcon.None ? null : imgs[icon];
            }

            #endregion

            #region Basic Properties

            /// <summary>
            /// Changed only by the Sync methods, through InsertSorted, Clear and RemoveAll, so the
            /// visible order always follows CompareTo.
            /// </summary>
            public SuspendableObservableCollection<DeviceTreeItemBase> Children { get; private set; }

            /// <summary>
            /// Built in the base constructor and refreshed by subclasses at the end of Sync;
            /// without that UpdateValues call the tree would not show new labels, icons or alarms.
            /// </summary>
            protected PropertyNotifier propertyNotifier;

            private bool isExpanded;
            /// <summary>
            /// Unlike the computed rendering properties, this raises its change event on every set,
            /// because the Expand/Collapse buttons and subclass constructors set it directly.
            /// </summary>
            public bool IsExpanded
            {
                get { return isExpanded; }
                set
                {
                    isExpanded = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsExpanded"));
                }
            }

            /// <summary>
            /// When false, TreeViewItemLeftUp marks the click as handled so the node does not
            /// become the selected node, and TreeViewItemRightUp does not select it before showing
            /// the menu.
            /// </summary>
            public virtual bool IsSelectable
            {
                get { return false; }
            }

            public virtual bool IsClickable
            {
                get { return true; }
            }

            #endregion

            #region Rendering Properties

            /// <summary>
            /// Read both by the binding and by PropertyNotifier. Subclasses return null while they
            /// have not yet been synced.
            /// </summary>
            public abstract string DisplayText { get; }

            /// <summary>
            /// Overridden to true by the OLT node, which is expanded by default and has no collapse
            /// arrow.
            /// </summary>
            public virtual bool ShouldHideExpander
            {
                get { return false; }
            }

            protected abstract DeviceTreeIcon PrimaryIcon { get; }

            /// <summary>
            /// Recomputed on every read from the subclass's PrimaryIcon, which reads the current
            /// device state.
            /// </summary>
            public ImageSource PrimaryImage
            {
                get { return GetImageForIcon(PrimaryIcon); }
            }

            /// <summary>
            /// Default is no secondary icons. The ONU node yields speed and leaf icons.
            /// </summary>
            protected virtual IEnumerable<DeviceTreeIcon> SecondaryIcons
            {
                get { return Enumerable.Empty<DeviceTreeIcon>(); }
            }

            public IEnumerable<ImageSource> SecondaryImages
            {
                // Lazy: each enumeration re-reads SecondaryIcons, which is why PropertyNotifier
                // copies it into an array.
                get { return SecondaryIcons.Select(i => GetImageForIcon(i)); }
            }

            public virtual bool HasAlarm
            {
                get { return false; }
            }

            /// <summary>
            /// Derived from CustomBackground on every read, so it flips whenever a subclass begins
            /// or stops returning a brush.
            /// </summary>
            public bool HasCustomBackground
            {
                get { return CustomBackground != null; }
            }

            public virtual Brush CustomBackground
            {
                get { return null; }
            }

            #endregion

            #region INotifyPropertyChanged Members

            public event PropertyChangedEventHandler PropertyChanged;

            #endregion

            #region Construction

            /// <summary>
            /// Children must exist before PropertyNotifier, because the notifier reads the
            /// rendering properties right away. At this point the subclass's device fields are
            /// still null, which is why every subclass getter has a null branch (null text,
            /// DeviceTreeIcon.None, no background).
            /// </summary>
            public DeviceTreeItemBase()
            {
                Children = new SuspendableObservableCollection<DeviceTreeItemBase>();
                propertyNotifier = new PropertyNotifier(this);
            }

            #endregion

            #region Methods

            public virtual void OnLeftClick(DeviceTreeControl ctrl)
            {
            }

            /// <summary>
            /// The menu items are collected into a list first so an empty sequence shows nothing.
            /// The menu opens at the mouse pointer, not at the tree node.
            /// </summary>
            public void OnRightClick(DeviceTreeControl ctrl)
            {
                var items = GetMenuItems(ctrl).ToList();
                if (items.Count > 0)
                {
                    ContextMenu mnu = new ContextMenu();
                    items.ForEach(i => mnu.Items.Add(i));
                    mnu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
                    mnu.IsOpen = true;
                }
            }

            protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
            {
                if (PropertyChanged != null) PropertyChanged(this, e);
            }

            /// <summary>
            /// The default yields nothing, so right-clicking such a node opens no menu.
            /// </summary>
            protected virtual IEnumerable<Control> GetMenuItems(DeviceTreeControl ctrl)
            {
                yield break;
            }

            /// <summary>
            /// Used by InsertSorted to place a new child among its siblings. Siblings can be of
            /// different types, so each subclass also ranks itself against the other types that can
            /// share its parent.
            /// </summary>
            public abstract int CompareTo(object other);

            #endregion

            #region Tree item child management

            /// <summary>
            /// Keeps exactly one child of type T. If none exists, a new one is created and synced
            /// before InsertSorted, so CompareTo and the notifier see its state; otherwise the
            /// existing one is only resynced. The callers' sync lambdas also add the item to their
            /// goodNodes set, which is what protects it from the RemoveAll that follows.
            /// </summary>
            protected void AddUnique<T>(Action<T> sync) where T : DeviceTreeItemBase, new()
            {
                T item = Children.OfType<T>().FirstOrDefault();
                if (item == null)
                {
                    item = new T();
                    sync(item);
                    Children.InsertSorted(item);
                }
                else
                {
                    sync(item);
                }
            }

            #endregion

            /// <summary>
            /// Remembers the last rendered values of its item. UpdateValues compares them with the
            /// current getters, raises PropertyChanged for each one that differs, and then takes a
            /// new snapshot. The constructor's snapshot is the baseline for the first Sync.
            /// </summary>
            protected class PropertyNotifier
            {
                #region Old values

                private string oldText;
                private ImageSource oldPrimaryImage;
                private ImageSource[] oldSecondaryImages;
                private bool oldHasAlarm;
                private bool oldHasCustomBackground;
                private Brush oldCustomBackground;

                /// <summary>
                /// Images are compared by identity, which works because GetImageForIcon hands out
                /// cached instances.
                /// </summary>
                static EqualityComparison<ImageSource> imageSourceComparer = new EqualityComparison<ImageSource>((a, b) => Object.ReferenceEquals(a, b));

                #endregion

                #region Properties

                public DeviceTreeItemBase Item { get; private set; }

                #endregion

                #region Construction

                public PropertyNotifier(DeviceTreeItemBase item)
                {
                    Item = item;
                    SetOldValues();
                }

                #endregion

                #region Methods

                /// <summary>
                /// The comparison must come before the new snapshot; in the other order nothing
                /// would ever differ and no change events would fire.
                /// </summary>
                public void UpdateValues()
                {
                    CheckForValuesChanged();
                    SetOldValues();
                }

                private void SetOldValues()
                {
                    oldText = Item.DisplayText;
                    oldPrimaryImage = Item.PrimaryImage;
                    // Copied into an array because SecondaryImages is lazy; keeping the sequence
                    // itself would re-read the current icons later and always compare equal.
                    oldSecondaryImages = Item.SecondaryImages.ToArray();
                    oldHasAlarm = Item.HasAlarm;
                    oldHasCustomBackground = Item.HasCustomBackground;
                    oldCustomBackground = Item.CustomBackground;
                }

                private void CheckForValuesChanged()
                {
                    // String comparison is by value. For example, a label changing from "2: X" to
                    // "3: X" after an ONU is added raises DisplayText.
                    if (oldText != Item.DisplayText)
                        Item.OnPropertyChanged(new PropertyChangedEventArgs("DisplayText"));

                    if (!Object.ReferenceEquals(oldPrimaryImage, Item.PrimaryImage))
                        Item.OnPropertyChanged(new PropertyChangedEventArgs("PrimaryImage"));

                    // Compares the saved array with a fresh enumeration, element by element, using
                    // the reference comparer. Turning speed display on, for example, adds an icon
                    // and raises SecondaryImages.
                    if (!oldSecondaryImages.IsCollectionEqual(Item.SecondaryImages, imageSourceComparer))
                        Item.OnPropertyChanged(new PropertyChangedEventArgs("SecondaryImages"));

                    if (oldHasAlarm != Item.HasAlarm)
                        Item.OnPropertyChanged(new PropertyChangedEventArgs("HasAlarm"));

                    if (oldHasCustomBackground != Item.HasCustomBackground)
                        Item.OnPropertyChanged(new PropertyChangedEventArgs("HasCustomBackground"));

                    // Compared by reference. The ONU node builds a new brush on every read, so
                    // while speed display is on this raises CustomBackground on each UpdateValues.
                    if (!Object.ReferenceEquals(oldCustomBackground, Item.CustomBackground))
                        Item.OnPropertyChanged(new PropertyChangedEventArgs("CustomBackground"));
                }

                #endregion
            }
        }

        /// <summary>
        /// Base for nodes backed by a NetworkMap.Device. The label and alarm flag come from that
        /// device, the node can be selected, and a left click raises DeviceSelected with the
        /// device's ActualTemplate.
        /// </summary>
        private abstract class DeviceTreeItemDevice : DeviceTreeItemBase
        {
            #region Basic Properties

            public abstract NetworkMap.Device GetDevice();

            #endregion

            #region Rendering Properties

            public override string DisplayText
            {
                get
                {
                    var dev = GetDevice();
                    // Null before Sync has supplied a device, matching the base constructor's
                    // first read.
                    return dev == null ? null : dev.Label;
                }
            }

            #endregion

            #region Methods

            public override bool IsSelectable
            {
                get { return true; }
            }

            public override bool HasAlarm
            {
                get
                {
                    var dev = GetDevice();
                    // With no device yet, this reports no alarm instead of throwing.
                    return dev == null ? false : dev.Alarmed;
                }
            }

            public override void OnLeftClick(DeviceTreeControl ctrl)
            {
                // GetDevice is used without a null check; nodes enter the tree only after Sync has
                // set their device.
                ctrl.OnDeviceSelected(new SimpleEventArgs<FirstClassDeviceTemplate>(GetDevice().ActualTemplate));
            }

            #endregion
        }

        #endregion

        #region Tree Items

        /// <summary>
        /// Root node for one session, shown as a tab. Its only child is the OLT node for the
        /// session's OLT in the current snapshot.
        /// </summary>
        private class DeviceTreeItemNetwork : DeviceTreeItemBase
        {
            #region Basic Properties

            public Session Session { get; private set; }

            /// <summary>
            /// The session's position in the control's list at the last sync; CompareTo orders tabs
            /// by it.
            /// </summary>
            public int SessionIndex { get; private set; } 

            public NetworkMap.Olt RootOlt { get; private set; }

            #endregion

            #region Rendering Properties

            public override string DisplayText
            {
                get
                {
                    if (Session == null)
                        return null;

                    // The tag depends on the session's protection group. A group with no SessionB
                    // is "Protected"; otherwise the group's SessionA is "OLT A" and the other is
                    // "OLT B". With no group, no tag is added. Example: "Lab [OLT A]".
                    var grp = ProtectionSwitchingControl.GetGroupForSession(Session);
                    string tag = null;
                    if (grp != null)
                    {
                        if (grp.SessionB == null)
                            tag = "Protected";
                        else if (Session == grp.SessionA)
                            tag = "OLT A";
                        else
                            tag = "OLT B";
                    }

                    string name = Session.ConnectionInfo.GetNameOrDescription();

                    if (tag != null)
                        return string.Format("{0} [{1}]", name, tag);
                    else
                        return name;
                }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.None; }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Called on the dispatcher from SyncTreeItems. A null rootOlt empties the tab.
            /// </summary>
            public void Sync(Session session, int sessionIndex, NetworkMap.Olt rootOlt)
            {
                Session = session;
                SessionIndex = sessionIndex;
                RootOlt = rootOlt;

                if (RootOlt == null)
                {
                    Children.Clear();
                }
                else
                {
                    // If the existing OLT node is for a different OLT template, it is dropped so a
                    // fresh node is built instead of reusing one whose PON and ONU children belong
                    // to another OLT. The cast holds because this method only ever adds
                    // DeviceTreeItemOlt children.
                    if (Children.Count > 0 && !Object.ReferenceEquals(((DeviceTreeItemOlt)Children[0]).Olt.ActualTemplate, RootOlt.ActualTemplate))
                        Children.Clear();

                    // After a clear, or on the first sync, the collection is empty, so this
                    // inserts the single OLT node.
                    if (Children.Count == 0)
                        Children.InsertSorted(new DeviceTreeItemOlt());

                    ((DeviceTreeItemOlt)Children[0]).Sync(Session, RootOlt);
                }
                
                // Run after the children are synced so a changed protection tag in DisplayText is
                // reported.
                propertyNotifier.UpdateValues();
            }

            public override int CompareTo(object other)
            {
                // Tabs follow session order, for example session index 0 before index 1.
                return SessionIndex.CompareTo(((DeviceTreeItemNetwork)other).SessionIndex);
            }

            #endregion
        }

        /// <summary>
        /// OLT node. Its children are one PON node per EPON port, ONUs without a PON index, and the
        /// Unassociated Links and Domains category nodes.
        /// </summary>
        private class DeviceTreeItemOlt : DeviceTreeItemDevice
        {
            #region Basic Properties

            public Session Session { get; private set; }

            public NetworkMap.Olt Olt { get; private set; }

            #endregion

            #region Rendering Properties

            public override bool ShouldHideExpander
            {
                get { return true; }
            }

            /// <summary>
            /// Maps OLT state to a ball: NotImpaired is gray; WarningDropped, Impaired, Initial and
            /// Ready are red; Registered is green when enabled and black when disabled. Any other
            /// state throws NotSupportedException, and because PropertyNotifier reads this during
            /// Sync, the throw would surface there.
            /// </summary>
            protected override DeviceTreeIcon PrimaryIcon
            {
                get
                {
                    if (Olt == null)
                        return DeviceTreeIcon.None;

                    switch (Olt.State)
                    {
                        case OltTemplate.States.NotImpaired:
                            return DeviceTreeIcon.Gray;
                        case OltTemplate.States.WarningDropped:
                        case OltTemplate.States.Impaired:
                        // The StateManager's states before the OLT is operational
                        case OltTemplate.States.Initial:
                        case OltTemplate.States.Ready:
                            return DeviceTreeIcon.Red;
                        case OltTemplate.States.Registered:
                            return Olt.Enabled ? DeviceTreeIcon.Green : DeviceTreeIcon.Black;
                        default:
                            throw new NotSupportedException();
                    }
                }
            }

            #endregion

            #region Construction

            public DeviceTreeItemOlt()
            {
                // OLT nodes start expanded, and CollapseAllButtonClicked leaves them open.
                IsExpanded = true;
            }

            #endregion

            #region Methods

            public override NetworkMap.Device GetDevice()
            {
                return Olt;
            }

            /// <summary>
            /// Rebuilds the children in place. Nodes found again are reused and resynced, new ones
            /// are inserted in order, and anything not recorded in goodNodes is removed at the end.
            /// </summary>
            public void Sync(Session session, NetworkMap.Olt olt)
            {
                Session = session;
                Olt = olt;

                HashSet<DeviceTreeItemBase> goodNodes = new HashSet<DeviceTreeItemBase>();

                // One PON node per EPON port reported by the OLT info; for example NumEponPorts =
                // 4 gives PON 0 to PON 3. A node is reused only when it belongs to the same OLT
                // template and has the same index.
                for (int i = 0; i < ((OltTemplate)Olt.ActualTemplate).Info.NumEponPorts; i++)
                {
                    // Copy of the loop counter captured by the lambda below.
                    int j = i;
                    var pon = Children.OfType<DeviceTreeItemPon>().FirstOrDefault(f => Object.ReferenceEquals(f.Olt.ActualTemplate, Olt.ActualTemplate) && f.PonIndex == j);
                    if (pon == null)
                    {
                        pon = new DeviceTreeItemPon();
                        pon.Sync(Session, Olt, i);
                        Children.InsertSorted(pon);
                    }
                    else
                    {
                        pon.Sync(Session, Olt, i);
                    }

                    goodNodes.Add(pon);
                }

                // ONUs with a null PonIndex are not tied to any port and sit directly under the
                // OLT.
                foreach (var onu in Olt.Onus.Where(o => o.PonIndex == null))
                {
                    var itm = Children.OfType<DeviceTreeItemOnu>().FirstOrDefault(f => Object.ReferenceEquals(f.Onu.ActualTemplate, onu.ActualTemplate));
                    if (itm == null)
                    {
                        itm = new DeviceTreeItemOnu();
                        itm.Sync(onu);
                        Children.InsertSorted(itm);
                    }
                    else
                    {
                        itm.Sync(onu);
                    }

                    goodNodes.Add(itm);
                }

                // The two category nodes are kept as single instances; the lambdas also mark them
                // as seen so RemoveAll keeps them.
                AddUnique<DeviceTreeItemUnassociatedLinks>(t => { t.Sync(Olt); goodNodes.Add(t); });
                AddUnique<DeviceTreeItemDomainsCategory>(t => { t.Sync(Olt); goodNodes.Add(t); });

                // Drops every child not visited in this pass, such as an ONU gone from the
                // snapshot or PON nodes above a reduced port count.
                Children.RemoveAll(itm => !goodNodes.Contains(itm));

                propertyNotifier.UpdateValues();
            }

            /// <summary>
            /// Throws on any call. The network node inserts an OLT node only into an empty child
            /// list and never gives it an OLT sibling.
            /// </summary>
            public override int CompareTo(object other)
            {
                throw new InvalidOperationException();
            }

            /// <summary>
            /// The OLT context menu. "Restore Defaults" appears only when the OLT reports NVS
            /// support; the other items always appear.
            /// </summary>
            protected override IEnumerable<Control> GetMenuItems(DeviceTreeControl ctrl)
            {
                OltTemplate olt = (OltTemplate)Olt.ActualTemplate;

                yield return ctrl.GetEditPersonalityMenuItem(olt);
                yield return new Separator();
                yield return ctrl.GetRefreshNetworkMenuItem(olt);
                yield return ctrl.GetResetMenuItem(olt);
                if (olt.Info.SupportsNvs)
                    yield return ctrl.GetEraseNvsMenuItem(olt);
                yield return ctrl.GetEnableMenuItem(olt);
                yield return ctrl.GetDisableMenuItem(olt);
                yield return ctrl.GetEnableAllLinksMenuItem(olt);
                yield return ctrl.GetDisableAllLinksMenuItem(olt);
                yield return new Separator();
                yield return ctrl.GetSaveSystemMenuItem(olt);
                yield return ctrl.GetLoadSystemMenuItem(olt);
            }

            #endregion
        }

        /// <summary>
        /// One PON port of the OLT; its children are the ONUs reporting that port index.
        /// </summary>
        private class DeviceTreeItemPon : DeviceTreeItemBase
        {
            #region Basic Properties

            public Session Session { get; private set; }

            public NetworkMap.Olt Olt { get; private set; }

            public int PonIndex { get; private set; }

            #endregion

            #region Rendering Properties

            public override string DisplayText
            {
                get
                {
                    if (Session == null || Olt == null)
                        return null;

                    var grp = ProtectionSwitchingControl.GetGroupForSession(Session);
                    string tag = null;
                    // A tag is added only when the group has both sessions. On SessionA's tab, a
                    // PON active on A reads "PON 2 [Active]"; the same PON on SessionB's tab reads
                    // "PON 2 [Standby]".
                    if (grp != null && grp.SessionB != null)
                    {
                        if (Session == grp.SessionA)
                            tag = grp[PonIndex].IsActiveOnSessionA ? "Active" : "Standby";
                        else
                            tag = grp[PonIndex].IsActiveOnSessionA ? "Standby" : "Active";
                    }

                    string name = string.Format("PON {0}", PonIndex);

                    if (tag != null)
                        return string.Format("{0} [{1}]", name, tag);
                    else
                        return name;
                }
            }

            /// <summary>
            /// Not clickable, and IsSelectable stays false, so left clicks on it are handled
            /// without selecting it.
            /// </summary>
            public override bool IsClickable
            {
                get
                {
                    return false;
                }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Split; }
            }

            #endregion

            #region Construction

            public DeviceTreeItemPon()
            {
                IsExpanded = true;
            }

            #endregion

            #region Methods

            /// <summary>
            /// PONs are ordered by index among themselves, placed after ONU nodes (which return -1
            /// against PONs), and before the category nodes. Under an OLT the order is: unported
            /// ONUs, PON 0..n, Unassociated Links, Domains.
            /// </summary>
            public override int CompareTo(object other)
            {
                if (other is DeviceTreeItemPon)
                    return PonIndex.CompareTo(((DeviceTreeItemPon)other).PonIndex);
                else if (other is DeviceTreeItemOnu)
                    return 1;
                else
                    return -1;
            }

            /// <summary>
            /// Same reuse/insert/remove pass as the OLT node, limited to ONUs whose PonIndex equals
            /// ponIndex.
            /// </summary>
            public void Sync(Session session, NetworkMap.Olt olt, int ponIndex)
            {
                Session = session;
                Olt = olt;
                PonIndex = ponIndex;

                HashSet<DeviceTreeItemBase> goodNodes = new HashSet<DeviceTreeItemBase>();

                foreach (var onu in Olt.Onus.Where(o => o.PonIndex == ponIndex))
                {
                    var itm = Children.OfType<DeviceTreeItemOnu>().FirstOrDefault(f => Object.ReferenceEquals(f.Onu.ActualTemplate, onu.ActualTemplate));
                    if (itm == null)
                    {
                        itm = new DeviceTreeItemOnu();
                        itm.Sync(onu);
                        Children.InsertSorted(itm);
                    }
                    else
                    {
                        itm.Sync(onu);
                    }

                    goodNodes.Add(itm);
                }

                Children.RemoveAll(itm => !goodNodes.Contains(itm));

                propertyNotifier.UpdateValues();
            }

            #endregion
        }

        private class DeviceTreeItemOnu : DeviceTreeItemDevice
        {
            #region Basic Properties

            public NetworkMap.Onu Onu { get; private set; }

            #endregion

            #region Rendering Properties

            /// <summary>
            /// Maps each EPON speed to a fill color; any speed not listed returns white.
            /// </summary>
            private static Color GetColorForSpeed(EponSpeeds speed)
            {
                switch (speed)
                {
                    case EponSpeeds.Eponspeed1G: return Colors.LightBlue;
                    case EponSpeeds.Eponspeed2G: return Colors.Yellow;
                    case EponSpeeds.Eponspeed10G: return Colors.LightPink;
                    default: return Colors.White;
                }
            }

            /// <summary>
            /// Built only when speed display is on. It is a new brush on every read, so the
            /// notifier reports a background change on every sync while the setting is on.
            /// </summary>
            public override Brush CustomBackground
            {
                get
                {
                    if (Settings.Current.ShowOnuSpeeds && Onu != null)
                    {
                        var col1 = GetColorForSpeed(Onu.DownstreamEponSpeed);
                        var col2 = GetColorForSpeed(Onu.UpstreamEponSpeed);

                        // Both stops sit at offset 0.5, so there is a hard split instead of a
                        // blend; with the default diagonal start and end points, one half shows
                        // the downstream color and the other the upstream color. Example: 10G down
                        // and 1G up gives LightPink and LightBlue.
                        return new LinearGradientBrush() { GradientStops = { new GradientStop(col1, 0.5), new GradientStop(col2, 0.5) } };
                    }
                    else
                        return null;
                }
            }

            public override string DisplayText
            {
                get
                {
                    var text = base.DisplayText;
                    if (text == null)
                        return null;

                    // With enumeration on, the label gets a prefix, for example "2: label" for the
                    // third ONU by MAC on its port.
                    if (Settings.Current.EnumerateDevices)
                        text = string.Format("{0}: {1}", GetEnumeratedIndex(), text);
                    return text;
                }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get
                {
                    if (Onu == null)
                        return DeviceTreeIcon.None;

                    // NotImpaired and Undiscovered are gray, Impaired and Discovering are red, and
                    // Registered is yellow for a standby ONU and green otherwise. Any other state
                    // throws NotSupportedException during Sync.
                    switch (Onu.State)
                    {
                        case OnuTemplate.States.NotImpaired:
                        case OnuTemplate.States.Undiscovered:
                            return DeviceTreeIcon.Gray;
                        case OnuTemplate.States.Impaired:
                        case OnuTemplate.States.Discovering:
                            return DeviceTreeIcon.Red;
                        case OnuTemplate.States.Registered:
                            return Onu.IsStandby ? DeviceTreeIcon.Yellow : DeviceTreeIcon.Green;
                        default:
                            throw new NotSupportedException();
                    }
                }
            }

            #endregion

            #region Methods

            /// <summary>
            /// A speed icon appears only for the five listed down/up pairs; for example 1G down
            /// with 2G up yields none. The leaf icon is independent of the speed setting and is
            /// added whenever the ONU reports green PON.
            /// </summary>
            protected override IEnumerable<DeviceTreeIcon> SecondaryIcons
            {
                get
                {
                    if (Settings.Current.ShowOnuSpeeds && Onu != null)
                    {
                        var downSpeed = Onu.DownstreamEponSpeed;
                        var upSpeed = Onu.UpstreamEponSpeed;

                        if (downSpeed == EponSpeeds.Eponspeed1G && upSpeed == EponSpeeds.Eponspeed1G)
                            yield return DeviceTreeIcon.OnuType1G1G;
                        else if (downSpeed == EponSpeeds.Eponspeed2G && upSpeed == EponSpeeds.Eponspeed1G)
                            yield return DeviceTreeIcon.OnuType2G1G;
                        else if (downSpeed == EponSpeeds.Eponspeed2G && upSpeed == EponSpeeds.Eponspeed2G)
                            yield return DeviceTreeIcon.OnuType2G2G;
                        else if (downSpeed == EponSpeeds.Eponspeed10G && upSpeed == EponSpeeds.Eponspeed1G)
                            yield return DeviceTreeIcon.OnuType10G1G;
                        else if (downSpeed == EponSpeeds.Eponspeed10G && upSpeed == EponSpeeds.Eponspeed10G)
                            yield return DeviceTreeIcon.OnuType10G10G;
                    }

                    if (Onu != null && Onu.IsGreenPon)
                        yield return DeviceTreeIcon.Leaf;
                }
            }

            public override NetworkMap.Device GetDevice()
            {
                return Onu;
            }

            /// <summary>
            /// Mirrors the ONU's link list: links are matched by template reference, new ones
            /// inserted by MAC order, and missing ones removed.
            /// </summary>
            public void Sync(NetworkMap.Onu onu)
            {
                Onu = onu;

                HashSet<DeviceTreeItemBase> goodNodes = new HashSet<DeviceTreeItemBase>();

                foreach (var link in Onu.Links)
                {
                    var itm = Children.OfType<DeviceTreeItemLink>().FirstOrDefault(f => Object.ReferenceEquals(f.Link.ActualTemplate, link.ActualTemplate));
                    if (itm == null)
                    {
                        itm = new DeviceTreeItemLink();
                        itm.Sync(link);
                        Children.InsertSorted(itm);
                    }
                    else
                    {
                        itm.Sync(link);
                    }

                    goodNodes.Add(itm);
                }

                Children.RemoveAll(itm => !goodNodes.Contains(itm));

                propertyNotifier.UpdateValues();
            }

            /// <summary>
            /// ONUs sort by MAC. Against any other node type, or an ONU node without an ONU, this
            /// returns -1, which places ONUs ahead of PON and category nodes.
            /// </summary>
            public override int CompareTo(object other)
            {
                if (other is DeviceTreeItemOnu && ((DeviceTreeItemOnu)other).Onu != null)
                    return Onu.Mac.CompareTo(((DeviceTreeItemOnu)other).Onu.Mac);
                else
                    return -1;
            }

            protected override IEnumerable<Control> GetMenuItems(DeviceTreeControl ctrl)
            {
                // "Clear ONU" is offered only when the ONU template has no links; every other item
                // always appears.
                OnuTemplate onu = (OnuTemplate)Onu.ActualTemplate;

                yield return ctrl.GetEditPersonalityMenuItem(onu);
                yield return new Separator();
                if (onu.GetAllLinks().Count == 0)
                    yield return ctrl.GetClearOnuMenuItem(onu);
                yield return ctrl.GetResetMenuItem(onu);
                yield return ctrl.GetEraseNvsMenuItem(onu);
                yield return ctrl.GetEnableUserTrafficMenuItem(onu);
                yield return ctrl.GetDisableUserTrafficMenuItem(onu);
            }

            // Gets the index of this ONU among the ONUs on the same PON, ordered by MAC address.
            private int GetEnumeratedIndex()
            {
                if (Onu == null)
                    return -1;

                // Siblings are the ONUs on the same OLT with an equal PonIndex (unported ONUs
                // compare equal on null), sorted by MAC. The result is zero-based: for MACs ...01,
                // ...05 and ...03, the ONU ...05 gets 2. If this ONU is not found, FindIndex gives
                // -1.
                var siblings = Onu.Parent.Onus.Where(o => o.PonIndex == Onu.PonIndex).OrderBy(o => o.Mac).ToList();
                return siblings.FindIndex(o => Object.ReferenceEquals(o, Onu));
            }


            #endregion
        }

        /// <summary>
        /// Leaf node for one link. It appears under an ONU or under the Unassociated Links
        /// category.
        /// </summary>
        private class DeviceTreeItemLink : DeviceTreeItemDevice
        {
            #region Base Properties

            public NetworkMap.Link Link { get; private set; }

            #endregion

            #region Rendering Properties

            protected override DeviceTreeIcon PrimaryIcon
            {
                get
                {
                    if (Link == null)
                        return DeviceTreeIcon.None;

                    // Blocked links are gray whatever their reported state.
                    if (Link.IsBlocked)
                        return DeviceTreeIcon.Gray;

                    switch (Link.State)
                    {
                        case LinkTemplate.States.NotImpaired:
                        case LinkTemplate.States.NullState:
                        case LinkTemplate.States.Blocked:
                        case LinkTemplate.States.Undiscovered:
                            return DeviceTreeIcon.Gray;

                        case LinkTemplate.States.Impaired:
                        case LinkTemplate.States.AuthFailed:
                            return DeviceTreeIcon.Red;

                        case LinkTemplate.States.Registered:
                            // A registered link is yellow in standby; otherwise it is green when
                            // enabled and black when disabled. Rediscovery and Authenticating are
                            // also yellow. Any state not listed throws NotSupportedException.
                            return Link.IsStandby ? DeviceTreeIcon.Yellow : (Link.IsEnabled ? DeviceTreeIcon.Green : DeviceTreeIcon.Black);

                        case LinkTemplate.States.Rediscovery:
                        case LinkTemplate.States.Authenticating:
                            return DeviceTreeIcon.Yellow;

                        default:
                            throw new NotSupportedException();
                    }
                }
            }

            #endregion

            #region Methods

            public override NetworkMap.Device GetDevice()
            {
                return Link;
            }

            public void Sync(NetworkMap.Link link)
            {
                Link = link;

                propertyNotifier.UpdateValues();
            }

            public override int CompareTo(object other)
            {
                // Links sort by MAC. Against anything else this returns 0, which leaves the
                // relative position to InsertSorted.
                if (other is DeviceTreeItemLink && ((DeviceTreeItemLink)other).Link != null)
                    return Link.Mac.CompareTo(((DeviceTreeItemLink)other).Link.Mac);
                else
                    return 0;
            }

            protected override IEnumerable<Control> GetMenuItems(DeviceTreeControl ctrl)
            {
                // All six link actions are always offered, whatever the current blocked or enabled
                // state.
                LinkTemplate link = (LinkTemplate)Link.ActualTemplate;

                yield return ctrl.GetBlockLinkMenuItem(link);
                yield return ctrl.GetUnblockLinkMenuItem(link);
                yield return ctrl.GetEnableLinkMenuItem(link);
                yield return ctrl.GetDisableLinkMenuItem(link);
                yield return ctrl.GetDeleteLinkProvisioningMenuItem(link);
                yield return ctrl.GetForceLinkRediscoveryMenuItem(link);
            }

            #endregion
        }

        /// <summary>
        /// Groups the OLT's links that are not attached to any ONU. It has no device of its own and
        /// is not clickable.
        /// </summary>
        private class DeviceTreeItemUnassociatedLinks : DeviceTreeItemBase
        {
            #region Basic Properties

            public NetworkMap.Olt Olt { get; private set; }

            #endregion

            #region Rendering PRoperties

            public override string DisplayText
            {
                get { return "Unassociated Links"; }
            }

            public override bool IsClickable
            {
                get
                {
                    return false;
                }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Info; }
            }

            #endregion

            #region Construction

            public DeviceTreeItemUnassociatedLinks()
            {
                IsExpanded = true;
            }

            #endregion

            #region Methods

            public void Sync(NetworkMap.Olt olt)
            {
                Olt = olt;

                HashSet<DeviceTreeItemBase> goodNodes = new HashSet<DeviceTreeItemBase>();

                // Uses the same reuse/insert/remove pattern as ONU.Sync, driven by the OLT's
                // UnassociatedLinks.
                foreach (var link in Olt.UnassociatedLinks)
                {
                    var itm = Children.OfType<DeviceTreeItemLink>().FirstOrDefault(f => Object.ReferenceEquals(f.Link.ActualTemplate, link.ActualTemplate));
                    if (itm == null)
                    {
                        itm = new DeviceTreeItemLink();
                        itm.Sync(link);
                        Children.InsertSorted(itm);
                    }
                    else
                    {
                        itm.Sync(link);
                    }

                    goodNodes.Add(itm);
                }

                Children.RemoveAll(itm => !goodNodes.Contains(itm));

                propertyNotifier.UpdateValues();
            }

            public override int CompareTo(object other)
            {
                // Comes after every sibling except the Domains category, so it sits just above
                // Domains.
                return other is DeviceTreeItemDomainsCategory ? -1 : 1;
            }

            /// <summary>
            /// Both actions work on the OLT. "Delete All Link Provisioning" goes through the OLT's
            /// unassociated links, and "Add Preprovisioned Link" asks for a MAC address.
            /// </summary>
            protected override IEnumerable<Control> GetMenuItems(DeviceTreeControl ctrl)
            {
                OltTemplate olt = (OltTemplate)Olt.ActualTemplate;

                yield return ctrl.GetDeleteLinkProvisioningMenuItem(olt);
                yield return ctrl.GetAddPreprovisionedLinkMenuItem(olt);
            }

            #endregion
        }

        /// <summary>
        /// Category node listing the OLT's domains, followed by four fixed action nodes: add,
        /// import, export and clear.
        /// </summary>
        private class DeviceTreeItemDomainsCategory : DeviceTreeItemBase
        {
            #region Basic Properties

            public NetworkMap.Olt Olt { get; private set; }

            #endregion

            #region Rendering PRoperties

            public override string DisplayText
            {
                get { return "Domains"; }
            }

            public override bool IsClickable
            {
                get
                {
                    return false;
                }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Info; }
            }

            #endregion

            #region Construction

            public DeviceTreeItemDomainsCategory()
            {
                IsExpanded = true;
            }

            #endregion

            #region Methods

            public void Sync(NetworkMap.Olt olt)
            {
                Olt = olt;

                HashSet<DeviceTreeItemBase> goodNodes = new HashSet<DeviceTreeItemBase>();

                // Domains are matched by template reference, so a domain whose fields changed
                // keeps its node and its expansion state.
                foreach (var domain in Olt.Domains)
                {
                    var itm = Children.OfType<DeviceTreeItemDomain>().FirstOrDefault(f => Object.ReferenceEquals(f.Domain.ActualTemplate, domain.ActualTemplate));
                    if (itm == null)
                    {
                        itm = new DeviceTreeItemDomain();
                        itm.Sync(domain);
                        Children.InsertSorted(itm);
                    }
                    else
                    {
                        itm.Sync(domain);
                    }

                    goodNodes.Add(itm);
                }

                // The four action nodes are created once and kept on later syncs; their CompareTo
                // values place them above the domain nodes.
                AddUnique<DeviceTreeItemDomainsAdd>(t => { t.Sync(Olt); goodNodes.Add(t); });
                AddUnique<DeviceTreeItemDomainsImport>(t => { t.Sync(Olt); goodNodes.Add(t); });
                AddUnique<DeviceTreeItemDomainsExport>(t => { t.Sync(Olt); goodNodes.Add(t); });
                AddUnique<DeviceTreeItemDomainsClear>(t => { t.Sync(Olt); goodNodes.Add(t); });

                Children.RemoveAll(itm => !goodNodes.Contains(itm));

                propertyNotifier.UpdateValues();
            }

            public override int CompareTo(object other)
            {
                // Always returns 1, so the Domains category is the last child of the OLT.
                return 1;
            }

            #endregion
        }

        /// <summary>
        /// Action node: a left click opens the domain creation dialog for this OLT.
        /// </summary>
        private class DeviceTreeItemDomainsAdd : DeviceTreeItemBase
        {
            #region Basic Properties

            public NetworkMap.Olt Olt { get; private set; }

            #endregion

            #region Rendering PRoperties

            public override string DisplayText
            {
                get { return "Add Domain"; }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Add; }
            }

            #endregion

            #region Methods

            public void Sync(NetworkMap.Olt olt)
            {
                Olt = olt;

                propertyNotifier.UpdateValues();
            }

            public override void OnLeftClick(DeviceTreeControl ctrl)
            {
                // The node is not selectable, so TreeViewItemLeftUp marks the click handled before
                // calling this.
                ctrl.AddDomain((OltTemplate)Olt.ActualTemplate);
            }

            public override int CompareTo(object other)
            {
                // Always returns -1, which puts it first under the Domains category.
                return -1;
            }

            #endregion
        }

        /// <summary>
        /// Action node: a left click offers a two-choice menu to import domains with or without
        /// their destinations.
        /// </summary>
        private class DeviceTreeItemDomainsImport : DeviceTreeItemBase
        {
            #region Basic Properties

            public NetworkMap.Olt Olt { get; private set; }

            #endregion

            #region Rendering PRoperties

            public override string DisplayText
            {
                get { return "Import Domain(s)"; }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Left; }
            }

            #endregion

            #region Methods

            public void Sync(NetworkMap.Olt olt)
            {
                Olt = olt;

                propertyNotifier.UpdateValues();
            }

            public override void OnLeftClick(DeviceTreeControl ctrl)
            {
                ctrl.ImportDomains((OltTemplate)Olt.ActualTemplate);
            }

            public override int CompareTo(object other)
            {
                // Sorts after Add and ahead of everything else, making it second.
                return other is DeviceTreeItemDomainsAdd ? 1 : -1;
            }

            #endregion
        }

        /// <summary>
        /// Action node: a left click opens the domain export dialog for this OLT.
        /// </summary>
        private class DeviceTreeItemDomainsExport : DeviceTreeItemBase
        {
            #region Basic Properties

            public NetworkMap.Olt Olt { get; private set; }

            #endregion

            #region Rendering PRoperties

            public override string DisplayText
            {
                get { return "Export Domain(s)"; }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Right; }
            }

            #endregion

            #region Methods

            public void Sync(NetworkMap.Olt olt)
            {
                Olt = olt;

                propertyNotifier.UpdateValues();
            }

            public override void OnLeftClick(DeviceTreeControl ctrl)
            {
                ctrl.ExportDomains((OltTemplate)Olt.ActualTemplate);
            }

            public override int CompareTo(object other)
            {
                // Sorts after Add and Import and ahead of the rest, making it third.
                return other is DeviceTreeItemDomainsAdd || other is DeviceTreeItemDomainsImport ? 1 : -1;
            }

            #endregion
        }

        /// <summary>
        /// Action node: a left click asks for confirmation and then deletes every domain on the
        /// OLT.
        /// </summary>
        private class DeviceTreeItemDomainsClear : DeviceTreeItemBase
        {
            #region Basic Properties

            public NetworkMap.Olt Olt { get; private set; }

            #endregion

            #region Rendering PRoperties

            public override string DisplayText
            {
                get { return "Clear All Domains"; }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Clear; }
            }

            #endregion

            #region Methods

            public void Sync(NetworkMap.Olt olt)
            {
                Olt = olt;

                propertyNotifier.UpdateValues();
            }

            public override void OnLeftClick(DeviceTreeControl ctrl)
            {
                ctrl.ClearDomains((OltTemplate)Olt.ActualTemplate);
            }

            public override int CompareTo(object other)
            {
                // Sorts before domain nodes and after the other action nodes, making it the last
                // action.
                return other is DeviceTreeItemDomain ? -1 : 1;
            }

            #endregion
        }

        /// <summary>
        /// Node for one domain. Its children are five action nodes followed by its destinations in
        /// DestID order.
        /// </summary>
        private class DeviceTreeItemDomain : DeviceTreeItemDevice
        {
            #region Basic Properties

            public NetworkMap.Domain Domain { get; private set; }

            #endregion

            #region Rendering Properties

            protected override DeviceTreeIcon PrimaryIcon
            {
                get
                {
                    if (Domain == null)
                        return DeviceTreeIcon.None;

                    // Unintegrated is red and Integrated is green; any other state throws
                    // NotSupportedException during Sync.
                    switch (Domain.State)
                    {
                        case DomainTemplate.State.Unintegrated:
                            return DeviceTreeIcon.Red;
                        case DomainTemplate.State.Integrated:
                            return DeviceTreeIcon.Green;
                        default:
                            throw new NotSupportedException();
                    }
                }
            }

            #endregion

            #region Methods

            public override NetworkMap.Device GetDevice()
            {
                return Domain;
            }

            public void Sync(NetworkMap.Domain domain)
            {
                Domain = domain;

                HashSet<DeviceTreeItemBase> goodNodes = new HashSet<DeviceTreeItemBase>();

                // Destinations are matched by template reference and reused, inserted or removed
                // in the same way as in the other Sync methods.
                foreach (var dest in Domain.Dests)
                {
                    var itm = Children.OfType<DeviceTreeItemDest>().FirstOrDefault(f => Object.ReferenceEquals(f.Dest.ActualTemplate, dest.ActualTemplate));
                    if (itm == null)
                    {
                        itm = new DeviceTreeItemDest();
                        itm.Sync(dest);
                        Children.InsertSorted(itm);
                    }
                    else
                    {
                        itm.Sync(dest);
                    }

                    goodNodes.Add(itm);
                }

                // The five action nodes are kept as single instances and bound to the current
                // domain on each sync.
                AddUnique<DeviceTreeItemDomainDelete>(t => { t.Sync(Domain); goodNodes.Add(t); });
                AddUnique<DeviceTreeItemDomainAddDests>(t => { t.Sync(Domain); goodNodes.Add(t); });
                AddUnique<DeviceTreeItemDomainImportDests>(t => { t.Sync(Domain); goodNodes.Add(t); });
                AddUnique<DeviceTreeItemDomainExportDests>(t => { t.Sync(Domain); goodNodes.Add(t); });
                AddUnique<DeviceTreeItemDomainClearDests>(t => { t.Sync(Domain); goodNodes.Add(t); });

                Children.RemoveAll(itm => !goodNodes.Contains(itm));

                propertyNotifier.UpdateValues();
            }

            public override int CompareTo(object other)
            {
                // Domains sort by DomainID among themselves, for example 3 before 7. Against
                // action nodes this returns 1, so domains always follow the actions.
                if (other is DeviceTreeItemDomain && ((DeviceTreeItemDomain)other).Domain != null)
                    return this.Domain.DomainID.CompareTo(((DeviceTreeItemDomain)other).Domain.DomainID);
                else
                    return 1;
            }

            #endregion
        }

        /// <summary>
        /// Action node: a left click deletes this domain through the session's StateManager with no
        /// confirmation.
        /// </summary>
        private class DeviceTreeItemDomainDelete : DeviceTreeItemBase
        {
            #region Basic Properties

            public NetworkMap.Domain Domain { get; private set; }

            #endregion

            #region Rendering PRoperties

            public override string DisplayText
            {
                get { return "Delete Domain"; }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Delete; }
            }

            #endregion

            #region Methods

            public void Sync(NetworkMap.Domain domain)
            {
                Domain = domain;

                propertyNotifier.UpdateValues();
            }

            public override void OnLeftClick(DeviceTreeControl ctrl)
            {
                ctrl.DeleteDomain((DomainTemplate)Domain.ActualTemplate);
            }

            public override int CompareTo(object other)
            {
                // Always returns -1, so Delete Domain is the first child under a domain.
                return -1;
            }

            #endregion
        }

        /// <summary>
        /// Action node: a left click opens the destination creation popup for this domain.
        /// </summary>
        private class DeviceTreeItemDomainAddDests : DeviceTreeItemBase
        {
            #region Basic Properties

            public NetworkMap.Domain Domain { get; private set; }

            #endregion

            #region Rendering PRoperties

            public override string DisplayText
            {
                get { return "Add Destination(s)"; }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Add; }
            }

            #endregion

            #region Methods

            public void Sync(NetworkMap.Domain domain)
            {
                Domain = domain;

                propertyNotifier.UpdateValues();
            }

            public override void OnLeftClick(DeviceTreeControl ctrl)
            {
                ctrl.AddDest((DomainTemplate)Domain.ActualTemplate);
            }

            public override int CompareTo(object other)
            {
                // Sorts after Delete Domain and ahead of the rest.
                return other is DeviceTreeItemDomainDelete ? 1 : -1;
            }

            #endregion
        }

        /// <summary>
        /// Action node: a left click opens the destination import dialog for this domain.
        /// </summary>
        private class DeviceTreeItemDomainImportDests : DeviceTreeItemBase
        {
            #region Basic Properties

            public NetworkMap.Domain Domain { get; private set; }

            #endregion

            #region Rendering PRoperties

            public override string DisplayText
            {
                get { return "Import Destination(s)"; }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Left; }
            }

            #endregion

            #region Methods

            public void Sync(NetworkMap.Domain domain)
            {
                Domain = domain;

                propertyNotifier.UpdateValues();
            }

            public override void OnLeftClick(DeviceTreeControl ctrl)
            {
                ctrl.ImportDests((DomainTemplate)Domain.ActualTemplate);
            }

            public override int CompareTo(object other)
            {
                // Sorts after Delete and Add, making it third.
                return other is DeviceTreeItemDomainDelete || other is DeviceTreeItemDomainAddDests ? 1 : -1;
            }

            #endregion
        }

        /// <summary>
        /// Action node: a left click opens the destination export dialog for this domain.
        /// </summary>
        private class DeviceTreeItemDomainExportDests : DeviceTreeItemBase
        {
            #region Basic Properties

            public NetworkMap.Domain Domain { get; private set; }

            #endregion

            #region Rendering PRoperties

            public override string DisplayText
            {
                get { return "Export Destination(s)"; }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Right; }
            }

            #endregion

            #region Methods

            public void Sync(NetworkMap.Domain domain)
            {
                Domain = domain;

                propertyNotifier.UpdateValues();
            }

            public override void OnLeftClick(DeviceTreeControl ctrl)
            {
                ctrl.ExportDests((DomainTemplate)Domain.ActualTemplate);
            }

            public override int CompareTo(object other)
            {
                // Sorts before Clear and the destinations and after the other actions, making it
                // fourth.
                return other is DeviceTreeItemDomainClearDests || other is DeviceTreeItemDest ? -1 : 1;
            }

            #endregion
        }

        /// <summary>
        /// Action node: a left click deletes every destination in this domain, with no confirmation
        /// prompt.
        /// </summary>
        private class DeviceTreeItemDomainClearDests : DeviceTreeItemBase
        {
            #region Basic Properties

            public NetworkMap.Domain Domain { get; private set; }

            #endregion

            #region Rendering Properties

            public override string DisplayText
            {
                get { return "Clear All Destinations"; }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Clear; }
            }

            #endregion

            #region Methods

            public void Sync(NetworkMap.Domain domain)
            {
                Domain = domain;

                propertyNotifier.UpdateValues();
            }

            public override void OnLeftClick(DeviceTreeControl ctrl)
            {
                ctrl.ClearDests((DomainTemplate)Domain.ActualTemplate);
            }

            public override int CompareTo(object other)
            {
                // Placed before destinations and after the other actions, so it is the last action
                // above the list of destinations.
                return other is DeviceTreeItemDest ? -1 : 1;
            }

            #endregion
        }

        /// <summary>
        /// Node for one destination. Its only child is the Delete Destination action.
        /// </summary>
        private class DeviceTreeItemDest : DeviceTreeItemDevice
        {
            #region Basic Properties

            public NetworkMap.Dest Dest { get; private set; }

            #endregion

            #region Rendering Properties

            protected override DeviceTreeIcon PrimaryIcon
            {
                get
                {
                    if (Dest == null)
                        return DeviceTreeIcon.None;

                    // Unintegrated is red and Integrated is green; any other state throws
                    // NotSupportedException.
                    switch (Dest.State)
                    {
                        case DestTemplate.State.Unintegrated:
                            return DeviceTreeIcon.Red;
                        case DestTemplate.State.Integrated:
                            return DeviceTreeIcon.Green;
                        default:
                            throw new NotSupportedException();
                    }
                }
            }

            #endregion

            #region Methods

            public override NetworkMap.Device GetDevice()
            {
                return Dest;
            }

            public void Sync(NetworkMap.Dest dest)
            {
                Dest = dest;

                HashSet<DeviceTreeItemBase> goodNodes = new HashSet<DeviceTreeItemBase>();

                // The single delete node is rebound to the current destination on every sync;
                // RemoveAll then clears out anything else.
                AddUnique<DeviceTreeItemDestDelete>(t => { t.Sync(Dest); goodNodes.Add(t); });

                Children.RemoveAll(itm => !goodNodes.Contains(itm));

                propertyNotifier.UpdateValues();
            }

            public override int CompareTo(object other)
            {
                // Destinations sort by DestID, for example 2 before 9; against action nodes this
                // returns 1, so they follow the actions.
                if (other is DeviceTreeItemDest && ((DeviceTreeItemDest)other).Dest != null)
                    return this.Dest.DestID.CompareTo(((DeviceTreeItemDest)other).Dest.DestID);
                else
                    return 1;
            }

            #endregion
        }

        private class DeviceTreeItemDestDelete : DeviceTreeItemBase
        {
            #region Basic Properties

            public NetworkMap.Dest Dest { get; private set; }

            #endregion

            #region Rendering PRoperties

            public override string DisplayText
            {
                get { return "Delete Destination"; }
            }

            protected override DeviceTreeIcon PrimaryIcon
            {
                get { return DeviceTreeIcon.Delete; }
            }

            #endregion

            #region Methods

            public void Sync(NetworkMap.Dest dest)
            {
                Dest = dest;

                propertyNotifier.UpdateValues();
            }

            public override void OnLeftClick(DeviceTreeControl ctrl)
            {
                // Deletes through the StateManager of the session that owns this destination's
                // OLT.
                ctrl.DeleteDest((DestTemplate)Dest.ActualTemplate);
            }

            public override int CompareTo(object other)
            {
                // Always returns 0; this node is a destination's only child.
                return 0;
            }

            #endregion
        }

        #endregion

        #region Enumerations

        /// <summary>
        /// Each member other than None has an image in GetImageForIcon; None renders no image.
        /// </summary>
        public enum DeviceTreeIcon
        {
            None,
            Green,
            Red,
            Gray,
            Yellow,
            Black,
            Info,
            Add,
            Delete,
            Clear,
            Left,
            Right,
            Split,
            OnuType1G1G,
            OnuType2G1G,
            OnuType2G2G,
            OnuType10G1G,
            OnuType10G10G,
            Leaf
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised on the UI thread by a left click on a device node, carrying the device's
        /// ActualTemplate.
        /// </summary>
        public event SimpleEventHandler<FirstClassDeviceTemplate> DeviceSelected;
        /// <summary>
        /// Raised from the StateManager handler on whichever thread that manager raises
        /// DeviceRemoved; it is not marshalled to the dispatcher.
        /// </summary>
        public event SimpleEventHandler<FirstClassDeviceTemplate> DeviceRemoved;

        #endregion

        #region Fields

        /// <summary>
        /// 250 ms written in microseconds so it can be compared directly with StopWatch.Ticks_us
        /// differences.
        /// </summary>
        private const long MinRefreshWaitUs = 1000 * 250; // 250ms

        /// <summary>
        /// Items source for the tab control, holding one network node per session in SessionIndex
        /// order. It is changed only inside the dispatcher callback in SyncTreeItems.
        /// </summary>
        private SuspendableObservableCollection<DeviceTreeItemNetwork> treeItems = new SuspendableObservableCollection<DeviceTreeItemNetwork>();
        /// <summary>
        /// Created and loaded from the TKP folder on the first personality edit, then reused.
        /// </summary>
        private ProfileDb profileDB;
        /// <summary>
        /// Sessions whose events are currently subscribed; AttachSession adds a session only when
        /// it has a StateManager.
        /// </summary>
        private HashSet<Session> attachedSessions = new HashSet<Session>();
        /// <summary>
        /// Replaced as a whole by SetSessions. Its order sets SessionIndex and so the tab order,
        /// and lookups by device search it.
        /// </summary>
        private List<Session> sessions = new List<Session>();
        /// <summary>
        /// Rebuilt by the refresh thread on every pass and read on the dispatcher through
        /// GetSnapShot.
        /// </summary>
        private NetworkMap snapshot;
        private Thread refreshThread;
        /// <summary>
        /// An AutoResetEvent, so several Set calls before the thread wakes lead to a single refresh
        /// pass.
        /// </summary>
        private AutoResetEvent refreshEvent;
        private bool refreshThreadDisposing;
        /// <summary>
        /// Suspend depth; the refresh thread skips passes while it is non-zero.
        /// </summary>
        private int suspendRefresh;
        private StopWatch stopWatch;
        /// <summary>
        /// Time of the previous wake, used to space refreshes at least MinRefreshWaitUs apart.
        /// </summary>
        private long lastUpdateTimeUs;

        /// <summary>
        /// Keys of StateManager errors the user asked not to see again for the lifetime of this
        /// control.
        /// </summary>
        private HashSet<string> errorsToIngore = new HashSet<string>();

        #endregion

        #region Construction

        public DeviceTreeControl()
        {
            InitializeComponent();

            tabsMain.ItemsSource = treeItems;

            // Protection group changes alter the tab and PON tags, so they request a refresh.
            ProtectionSwitchingControl.GroupsChanged += (sender, e) => SignalRefreshWanted();
            ProtectionSwitchingControl.AnyGroupSwitched += (sender, e) => SignalRefreshWanted();
        }

        #endregion

        #region Methods

        #region Accessors

        public IEnumerable<Session> GetSessions()
        {
            // Returns a copy so callers cannot change the list the control iterates.
            return sessions.ToList();
        }

        /// <summary>
        /// Throws ArgumentNullException for a null sequence. The list is copied, sessions are
        /// attached or detached to match, and a refresh is requested so tabs are added or removed.
        /// </summary>
        public void SetSessions(IEnumerable<Session> sessions)
        {
            if (sessions == null)
                throw new ArgumentNullException();

            this.sessions = new List<Session>(sessions);
            SyncSessions();
            SignalRefreshWanted();
        }

        #endregion

        #region Common

        /// <summary>
        /// Only re-evaluates attach and detach for the current list. Attaching subscribes to
        /// events, which then request refreshes.
        /// </summary>
        public void SignalSessionsChanged()
        {
            SyncSessions();
        }

        public void SuspendUpdates()
        {
            suspendRefresh++;
        }

        /// <summary>
        /// Decrements but never below zero. It always signals, so the refresh skipped while
        /// suspended is run now; with two suspends and one resume the counter is still 1 and this
        /// wake is skipped as well.
        /// </summary>
        public void ResumeUpdates()
        {
            if (suspendRefresh > 0)
                suspendRefresh--;
            SignalRefreshWanted();
        }

        public void FullRefresh()
        {
            SignalRefreshWanted();
        }

        protected void OnDeviceSelected(SimpleEventArgs<FirstClassDeviceTemplate> e)
        {
            if (DeviceSelected != null)
                DeviceSelected(this, e);
        }

        protected void OnDeviceRemoved(SimpleEventArgs<FirstClassDeviceTemplate> e)
        {
            if (DeviceRemoved != null)
                DeviceRemoved(this, e);
        }

        /// <summary>
        /// First detaches attached sessions no longer in the list, then lets SyncSession attach or
        /// detach each remaining session according to its Connected flag. The ToList snapshot
        /// allows removing from attachedSessions during the loop.
        /// </summary>
        private void SyncSessions()
        {
            // Detach any sessions that were removed
            foreach (var s in attachedSessions.Where(s => !sessions.Contains(s)).ToList())
            {
                DetachSession(s);
                attachedSessions.Remove(s);
            }

            // Attach / detach / resync any sessions that are still there
            foreach (var s in sessions)
                SyncSession(s);
        }

        /// <summary>
        /// Removes every handler AttachSession added. The StateManager itself is left running.
        /// </summary>
        private void DetachSession(Session session)
        {
            if (attachedSessions.Contains(session))
            {
                // Remove our listeners
                session.BatchChangesEnded -= SessionBatchChangesEnded;

                var stateMan = session.StateManager;
                if (stateMan != null)
                {
                    stateMan.DeviceStateChanged -= StateMan_DeviceStateChanged;
                    stateMan.DeviceRemoved -= StateMan_DeviceRemoved;
                    stateMan.DeviceAlarmSet -= StateMan_DeviceAlarmSet;
                    stateMan.DeviceAlarmCleared -= StateMan_DeviceAlarmCleared;
                    stateMan.DeviceStatisticAlarmSet -= StateMan_DeviceStatisticAlarmSet;
                    stateMan.DeviceStatisticAlarmCleared -= StateMan_DeviceStatisticAlarmCleared;
                    stateMan.NewOltProductIdEncountered -= StateMan_NewOltProductIdEncountered;
                    stateMan.NewOnuProductIdEncountered -= StateMan_NewOnuProductIdEncountered;
                    stateMan.ErrorEncountered -= StateMan_ErrorEncountered;
                }

                attachedSessions.Remove(session);
            }
        }

        /// <summary>
        /// Subscribes to batch-end and to every StateManager event this control handles, and starts
        /// the manager if needed. The session counts as attached only when it has a StateManager.
        /// </summary>
        private void AttachSession(Session session)
        {
            if (!attachedSessions.Contains(session))
            {
                // Mark us as interested in receiving events for when anything changes
                session.BatchChangesEnded += SessionBatchChangesEnded;

                var stateMan = session.StateManager;
                if (stateMan != null)
                {
                    stateMan.DeviceStateChanged += StateMan_DeviceStateChanged;
                    stateMan.DeviceRemoved += StateMan_DeviceRemoved;
                    stateMan.DeviceAlarmSet += StateMan_DeviceAlarmSet;
                    stateMan.DeviceAlarmCleared += StateMan_DeviceAlarmCleared;
                    stateMan.DeviceStatisticAlarmSet += StateMan_DeviceStatisticAlarmSet;
                    stateMan.DeviceStatisticAlarmCleared += StateMan_DeviceStatisticAlarmCleared;
                    stateMan.NewOltProductIdEncountered += StateMan_NewOltProductIdEncountered;
                    stateMan.NewOnuProductIdEncountered += StateMan_NewOnuProductIdEncountered;
                    stateMan.ErrorEncountered += StateMan_ErrorEncountered;

                    // The manager is started here so that connecting a session is enough for its
                    // devices to be tracked.
                    if (!stateMan.IsRunning)
                        stateMan.Start();

                    attachedSessions.Add(session);
                }
            }
        }

        /// <summary>
        /// Connected sessions get attached and disconnected ones detached; a session already in the
        /// right state is left as it is.
        /// </summary>
        private void SyncSession(Session session)
        {
            if (attachedSessions.Contains(session))
            {
                // If the session we're attached to is no longer connected, we need to detach it
                if (!session.Connected)
                {
                    DetachSession(session);
                    return;
                }
            }
            else
            {
                // If the session we're not attached to is now connected, we need to attach it
                if (session.Connected)
                {
                    AttachSession(session);
                }
            }
        }

        private Session GetSessionForDevice(FirstClassDeviceTemplate template)
        {
            // Finds the session whose OLT equals the device's OLT. It returns null when no session
            // matches, and callers then get a null StateManager.
            return sessions.Find(s => s.Olt == template.Olt);
        }

        private StateManager GetStateManagerForDevice(FirstClassDeviceTemplate template)
        {
            var session = GetSessionForDevice(template);
            return session == null ? null : session.StateManager;
        }

        private NetworkMap GetSnapShot()
        {
            // Lazily builds a snapshot if the refresh thread has not made one yet.
            if (snapshot == null)
                RefreshSnapshot();

            return snapshot;
        }

        private void RefreshSnapshot()
        {
            // Always builds a new map from live session data, handing it its own copy of the
            // session list. Runs on the refresh thread.
            snapshot = new NetworkMap();
            snapshot.LoadFromLiveNetwork(new List<Session>(sessions));
        }

        private void SessionBatchChangesEnded(object sender, EventArgs e)
        {
            SignalRefreshWanted();
        }

        private void StateMan_DeviceStateChanged(object sender, DeviceChangedEventArgs e)
        {
            SignalRefreshWanted();
        }

        private void StateMan_DeviceRemoved(object sender, DeviceChangedEventArgs e)
        {
            // Forwarded immediately to DeviceRemoved subscribers; the tree itself updates on the
            // next refresh.
            OnDeviceRemoved(new SimpleEventArgs<FirstClassDeviceTemplate>(e.Device));
        }

        /// <summary>
        /// Depth-first, parent before children, over the whole subtree.
        /// </summary>
        private static void RecurseTreeItems(IEnumerable<DeviceTreeItemBase> items, Action<DeviceTreeItemBase> action)
        {
            foreach (var itm in items)
            {
                action(itm);
                RecurseTreeItems(itm.Children, action);
            }
        }

        private void RecurseTreeItems(Action<DeviceTreeItemBase> action)
        {
            // Starts from every tab's root node.
            RecurseTreeItems(treeItems.Cast<DeviceTreeItemBase>(), action);
        }

        private void ExpandAllButtonClicked(object sender, RoutedEventArgs e)
        {
            // Setting IsExpanded raises its change event at once, so the tree expands without
            // waiting for a refresh.
            RecurseTreeItems(i => { i.IsExpanded = true; });
        }

        private void CollapseAllButtonClicked(object sender, RoutedEventArgs e)
        {
            RecurseTreeItems(i =>
                {
                    // Don't collapse the root-level OLT items
                    if (!(i is DeviceTreeItemOlt))
                        i.IsExpanded = false;
                });
        }

        #endregion

        #region Tree Item Mouse Events

        /// <summary>
        /// The sender is an element inside the item template, so the loop walks up the visual tree
        /// to its TreeViewItem, whose Header is the bound node.
        /// </summary>
        private void TreeViewItemLeftUp(object sender, MouseButtonEventArgs e)
        {
            // Find the associated tree item for this event
            DependencyObject src = (DependencyObject)sender;
            while (!(src is TreeViewItem))
                src = VisualTreeHelper.GetParent(src);

            // Headers that are not tree nodes are ignored.
            var itm = ((TreeViewItem)src).Header as DeviceTreeItemBase;
            if (itm != null)
            {
                // Mark the event as handled if the item for this tree view node can't be the selected node
                if (!itm.IsSelectable)
                    e.Handled = true;

                // Let the item handle the click
                itm.OnLeftClick(this);
            }
        }

        /// <summary>
        /// Selectable device nodes are selected first, so the menu applies to the visibly selected
        /// node.
        /// </summary>
        private void TreeViewItemRightUp(object sender, MouseButtonEventArgs e)
        {
            // Find the associated tree item for this event
            DependencyObject src = (DependencyObject)sender;
            while (!(src is TreeViewItem))
                src = VisualTreeHelper.GetParent(src);

            var itm = ((TreeViewItem)src).Header as DeviceTreeItemBase;
            if (itm != null)
            {
                if (itm.IsSelectable)
                    ((TreeViewItem)src).IsSelected = true;

                // Show a context popup with the relevant operations
                itm.OnRightClick(this);
            }
        }

        #endregion

        #region Snapshot Synchronization

        /// <summary>
        /// Does nothing until Grid_Loaded has created the event; signals sent before then are lost,
        /// but the event is created in the signalled state.
        /// </summary>
        private void SignalRefreshWanted()
        {
            if (refreshEvent != null)
                refreshEvent.Set();
        }

        /// <summary>
        /// Any alarm change only requests a refresh; the device argument is not used.
        /// </summary>
        private void OnAnyAlarm(FirstClassDeviceTemplate device)
        {
            SignalRefreshWanted();
        }

        private void StateMan_DeviceAlarmSet(object sender, DeviceAlarmEventArgs e)
        {
            OnAnyAlarm(e.Device);
        }

        private void StateMan_DeviceAlarmCleared(object sender, DeviceAlarmEventArgs e)
        {
            OnAnyAlarm(e.Device);
        }

        private void StateMan_DeviceStatisticAlarmSet(object sender, DeviceStatisticAlarmEventArgs e)
        {
            OnAnyAlarm(e.Device);
        }

        private void StateMan_DeviceStatisticAlarmCleared(object sender, DeviceStatisticAlarmEventArgs e)
        {
            OnAnyAlarm(e.Device);
        }

        private void StateMan_NewOltProductIdEncountered(object sender, OltProductIDEventArgs e)
        {
            // Dispatcher.Invoke blocks the StateManager's calling thread until the dialog closes
            // and the chosen mapping is stored.
            this.Dispatcher.Invoke(new Action(() =>
            {
                DialogNewProductId dlg = new DialogNewProductId(e.ProductID, typeof(OltProductIds));
                dlg.ShowDialog();
                PcHostGui.Templates.ProductIdMapping.Instance.SetMapping(e.ProductID, dlg.SelectedProductId);
            }));
        }

        private void StateMan_NewOnuProductIdEncountered(object sender, OnuProductIDEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // The dialog appears only when the NewOam flag is set in OamTypes; otherwise the
                // event is ignored.
                if ((e.OamTypes & OnuProductIDEventArgs.OamType.NewOam) != 0)
                {
                    DialogNewProductId dlg = new DialogNewProductId(e.ProductID, typeof(OnuProductIds));
                    dlg.ShowDialog();
                    PcHostGui.Templates.ProductIdMapping.Instance.SetMapping(e.ProductID, dlg.SelectedProductId);
                }
            }));
        }

        private void StateMan_ErrorEncountered(object sender, SkippableErrorEventArgs e)
        {
            // Checked before marshalling, so an ignored key shows no dialog at all.
            if (errorsToIngore.Contains(e.Key))
                return;

            this.Dispatcher.Invoke(new Action(() =>
            {
                var frm = new ErrorEncounteredForm(e.Message);
                frm.ShowDialog();

                // The key is recorded only when the user asked to ignore further errors of this
                // kind.
                if (frm.IgnoreFurtherErrors)
                    errorsToIngore.Add(e.Key);
            }));
        }

        /// <summary>
        /// Loop of the background refresh thread. Each wake either exits, is skipped while
        /// suspended, or builds a snapshot and syncs the tree on the UI thread.
        /// </summary>
        private void RefreshThreadMain()
        {
            while (!refreshThreadDisposing)
            {
                // Wait for the refresh event
                refreshEvent.WaitOne();
                // Checked again after waking so a shutdown signal does not start one more refresh.
                if (refreshThreadDisposing)
                    break;

                // The wake is used up without a refresh; ResumeUpdates signals again when the
                // count drops.
                if (suspendRefresh != 0)
                    continue;

                // Stall for a bit to prevent a flood of refreshes (but only if it hasn't been a while since the last refresh request)
                var currentUpdateTimeUs = stopWatch.Ticks_us;
                var deltaTimeUs = currentUpdateTimeUs - lastUpdateTimeUs;
                // Records the wake time, not the end of the refresh, so the spacing is measured
                // between wakes.
                lastUpdateTimeUs = currentUpdateTimeUs;

                if (deltaTimeUs < MinRefreshWaitUs)
                    Thread.Sleep((int)((MinRefreshWaitUs - deltaTimeUs)/1000));

                // Refresh our internal data cache
                RefreshSnapshot();

                // Tell our tree items to synchronize from the data cache
                SyncTreeItems();
            }
        }

        private void SyncTreeItems()
        {
            // Invoke blocks the refresh thread until the tree is updated, so two passes never
            // overlap.
            this.Dispatcher.Invoke(new Action(() =>
                {
                    // Do not sync if an OLT is computing batched changes.
                    if (sessions.Exists(s => s.BatchChangesRequested))
                        return;

                    // Rebuild the tree item list (while trying to maintain proper items if possible)
                    var snap = GetSnapShot();

                    var goodNodes = new HashSet<DeviceTreeItemNetwork>();

                    for (int i = 0; i < sessions.Count; i++)
                    {
                        var sess = sessions[i];

                        // Matches by template identity. rootOlt is null when this session's OLT is
                        // not in the snapshot, and its tab is then shown empty.
                        var rootOlt = snap.Olts.FirstOrDefault(o => Object.ReferenceEquals(((NetworkMap.Device)o).ActualTemplate, sess.Olt));
                        // Tabs are matched to sessions by reference, so a session keeps its tab
                        // and expansion state across refreshes.
                        var itm = treeItems.FirstOrDefault(f => f.Session == sess);

                        if (itm == null)
                        {
                            itm = new DeviceTreeItemNetwork();
                            itm.Sync(sess, i, rootOlt);
                            treeItems.InsertSorted(itm);
                        }
                        else
                            itm.Sync(sess, i, rootOlt);

                        goodNodes.Add(itm);
                    }

                    // Removes tabs for sessions no longer in the list.
                    treeItems.RemoveAll(n => !goodNodes.Contains(n));

                    // Select the first if it didn't seem to occur automatically.
                    if (tabsMain.SelectedItem == null && treeItems.Count > 0)
                        tabsMain.SelectedIndex = 0;
                }));
        }

        #endregion

        #endregion

        #region UI event handlers

        /// <summary>
        /// Looks for a TKP profile whose Id matches the device's product ID and returns the first
        /// match. Failing that, it asks for a file and returns its path, or null when the dialog is
        /// cancelled.
        /// </summary>
        private string GetTkpForDevice(PhysicalDeviceTemplate device)
        {
            if (profileDB == null)
            {
                profileDB = new ProfileDb();
                profileDB.Refresh(PcHostGuiCommon.TkpFolder);
            }

            foreach (var idVer in profileDB.GetAll())
                if (idVer.Id == device.GetProductID())
                    return profileDB[idVer.Id, idVer.Version];

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select a TKP File";
            dlg.Filter = "TKP Files (*.tkp)|*.tkp|All Files (*.*)|*.*";

            var ret = dlg.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true counts as a chosen file.
            return ret.GetValueOrDefault() && ret.HasValue ? dlg.FileName : null;
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Skipped in the designer so no background thread runs at design time.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                lastUpdateTimeUs = 0;
                stopWatch = new StopWatch();
                // Created in the signalled state so the thread runs its first refresh at once.
                refreshEvent = new AutoResetEvent(true);
                refreshThread = new Thread(RefreshThreadMain);
                refreshThread.Name = "Control Tree Refresh";
                // A background thread does not keep the process alive on exit.
                refreshThread.IsBackground = true;
                refreshThread.Start();
            }
        }

        private void AddDomain(OltTemplate parent)
        {
            // A null result means the dialog was cancelled and nothing is added.
            var dia = DomainCreationDialog.Show(parent);
            if (dia != null)
            {
                var stateMan = GetStateManagerForDevice(parent);

                // When asked, the OLT is disabled while the domain is added and re-enabled
                // afterwards, each change applied at once.
                if (dia.EnableDisableOlt)
                {
                    parent.Enabled.Enabled = false;
                    parent.Enabled.Apply();

                    stateMan.AddDomain(dia.Domain);

                    parent.Enabled.Enabled = true;
                    parent.Enabled.Apply();
                }
                else
                {
                    stateMan.AddDomain(dia.Domain);
                }
            }
        }

        /// <summary>
        /// Shows a two-item menu at the mouse pointer. Each item carries the OLT in its Tag and
        /// calls the overload below with or without destinations.
        /// </summary>
        private void ImportDomains(OltTemplate olt)
        {
            ContextMenu mnu = new ContextMenu();

            var menOnly = new MenuItem() { Header = "Import Domain(s) Only" };
            menOnly.Tag = olt;
            menOnly.Click += (sender, e) =>
            {
                var o = (OltTemplate)((MenuItem)sender).Tag;
                ImportDomains(o, false);
            };
            mnu.Items.Add(menOnly);

            var menFull = new MenuItem() { Header = "Import Domain(s) (Including Destinations)" };
            menFull.Tag = olt;
            menFull.Click += (sender, e) =>
            {
                var o = (OltTemplate)((MenuItem)sender).Tag;
                ImportDomains(o, true);
            };
            mnu.Items.Add(menFull);

            mnu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
            mnu.IsOpen = true;
        }

        private void ImportDomains(OltTemplate olt, bool includeDests)
        {
            var dlg = new DomainImportDialog(GetStateManagerForDevice(olt), includeDests);
            // Nothing is imported unless the dialog returns OK.
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            dlg.FullyImportDomains();
        }

        private void ExportDomains(OltTemplate olt)
        {
            var dlg = new DomainExportDialog(olt);
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            // Only the domains picked in the dialog are exported, and only after OK.
            dlg.ExportSelectedDomains();
        }

        private void DeleteDomain(DomainTemplate domain)
        {
            var stateMan = GetStateManagerForDevice(domain);
            stateMan.DeleteDomain(domain);
        }

        private void ClearDomains(OltTemplate olt)
        {
            // Deletion goes ahead only when the user confirms with OK.
            var ret = MessageBox.Show("Are you sure you want to clear all existing domain provisioning?  This cannot be undone.", "Clear All Domains", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (ret == MessageBoxResult.OK)
            {
                var stateMan = GetStateManagerForDevice(olt);
                stateMan.DeleteAllDomains();
            }
        }

        private void AddDest(DomainTemplate parent)
        {
            DestCreationPopup popup = new DestCreationPopup();
            // Each destination returned by the popup is added to the domain through its OLT's
            // StateManager.
            var dests = popup.Show(parent);

            var stateManager = GetStateManagerForDevice(parent);

            foreach (var dest in dests)
                stateManager.AddDestSetInitialOnly(dest, parent);
        }

        private void ImportDests(DomainTemplate domain)
        {
            var dlg = new DestImportDialog(GetStateManagerForDevice(domain), domain);
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            dlg.FullyImportDests();
        }

        private void ExportDests(DomainTemplate domain)
        {
            var dlg = new DestExportDialog(domain);
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            dlg.ExportSelectedDests();
        }

        private void DeleteDest(DestTemplate dest)
        {
            var stateMan = GetStateManagerForDevice(dest);
            stateMan.DeleteDest(dest);
        }

        private void ClearDests(DomainTemplate domain)
        {
            var stateMan = GetStateManagerForDevice(domain);
            stateMan.DeleteAllDests(domain);
        }

        /// <summary>
        /// Opens a modeless personality editor over the device's messaging connection. ONUs are
        /// opened by MAC; OLTs are not. Nothing opens when no TKP file is found or chosen.
        /// </summary>
        private void EditPersonality(PhysicalDeviceTemplate device)
        {
            OltMessaging comm = device.Comm.Comm;
            string tkp = GetTkpForDevice(device);

            if (tkp == null)
                return;

            FormPrimary frm;
            if (device is OnuTemplate)
                frm = new FormPrimary(tkp, comm, ((OnuTemplate)device).Mac);
            else
                frm = new FormPrimary(tkp, comm);

            frm.Show();
        }

        /// <summary>
        /// Each menu factory returns a new item whose click handler captures the given template.
        /// The underscore in a header marks the access key.
        /// </summary>
        private MenuItem GetEditPersonalityMenuItem(PhysicalDeviceTemplate device)
        {
            var men = new MenuItem() { Header = "_Edit Personality" };
            men.Click += (sender, e) => EditPersonality(device);
            return men;
        }

        private MenuItem GetRefreshNetworkMenuItem(OltTemplate olt)
        {
            var men = new MenuItem() { Header = "Re_fresh Network" };
            men.Click += (sender, e) =>
            {
                // Resolves the StateManager at click time, so it uses the session that owns the
                // OLT when the item is chosen.
                GetStateManagerForDevice(olt).RediscoverOlt();
            };
            return men;
        }

        private MenuItem GetResetMenuItem(OltTemplate olt)
        {
            var men = new MenuItem() { Header = "_Reset OLT" };
            men.Click += (sender, e) =>
            {
                GetStateManagerForDevice(olt).ResetOlt();
            };
            return men;
        }

        private MenuItem GetResetMenuItem(OnuTemplate onu)
        {
            var men = new MenuItem() { Header = "_Reset ONU" };
            men.Click += (sender, e) =>
            {
                GetStateManagerForDevice(onu).ResetOnu(onu);
            };
            return men;
        }

        private MenuItem GetEraseNvsMenuItem(OltTemplate olt)
        {
            var men = new MenuItem() { Header = "Restore _Defaults" };
            men.Click += (sender, e) =>
            {
                // Calls the template's RestoreDefaults function directly rather than going through
                // the StateManager.
                olt.Functions.RestoreDefaults();
            };
            return men;
        }

        private MenuItem GetEraseNvsMenuItem(OnuTemplate onu)
        {
            var men = new MenuItem() { Header = "Restore _Defaults" };
            men.Click += (sender, e) =>
            {
                onu.Functions.RestoreDefaults();
            };
            return men;
        }

        private MenuItem GetEnableMenuItem(OltTemplate olt)
        {
            var men = new MenuItem() { Header = "_Enable OLT" };
            men.Click += (sender, e) =>
            {
                // Sets the flag and applies it at once; the tree picks up the new state on a later
                // refresh.
                olt.Enabled.Enabled = true;
                olt.Enabled.Apply();
            };
            return men;
        }

        private MenuItem GetDisableMenuItem(OltTemplate olt)
        {
            var men = new MenuItem() { Header = "_Disable OLT" };
            men.Click += (sender, e) =>
            {
                olt.Enabled.Enabled = false;
                olt.Enabled.Apply();
            };
            return men;
        }

        private MenuItem GetEnableAllLinksMenuItem(OltTemplate olt)
        {
            var men = new MenuItem() { Header = "Enable All Links" };
            men.Click += (sender, e) =>
            {
                // Sets and applies each link's enabled state one by one.
                foreach (var lnk in olt.GetAllLinks())
                {
                    lnk.LinkState.Enabled = true;
                    lnk.LinkState.Apply();
                }
            };
            return men;
        }

        private MenuItem GetDisableAllLinksMenuItem(OltTemplate olt)
        {
            var men = new MenuItem() { Header = "Disable All Links" };
            men.Click += (sender, e) =>
            {
                foreach (var lnk in olt.GetAllLinks())
                {
                    lnk.LinkState.Enabled = false;
                    lnk.LinkState.Apply();
                }
            };
            return men;
        }

        private MenuItem GetSaveSystemMenuItem(OltTemplate olt)
        {
            MenuItem men = new MenuItem() { Header = "_Save System" };
            men.Click += (sender, e) =>
            {
                StateManager stateManager = GetStateManagerForDevice(olt);
                SaveSystemWindow win = new SaveSystemWindow(stateManager);
                // Lets keyboard input reach the modeless WPF window when it is shown alongside a
                // Windows Forms message loop.
                System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(win);
                win.Show();
            };
            return men;
        }

        private MenuItem GetLoadSystemMenuItem(OltTemplate olt)
        {
            MenuItem men = new MenuItem() { Header = "_Load System" };
            men.Click += (sender, e) =>
            {
                StateManager stateManager = GetStateManagerForDevice(olt);
                LoadSystemWindow win = new LoadSystemWindow(stateManager);
                System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(win);
                win.Show();
            };
            return men;
        }

        private MenuItem GetClearOnuMenuItem(OnuTemplate onu)
        {
            MenuItem men = new MenuItem() { Header = "_Clear ONU" };
            men.Click += (sender, e) =>
            {
                // Offered only for ONUs with no links (see the ONU menu).
                GetStateManagerForDevice(onu).ClearOnu(onu);
            };
            return men;
        }

        private MenuItem GetEnableUserTrafficMenuItem(OnuTemplate onu)
        {
            MenuItem men = new MenuItem() { Header = "_Enable User Traffic" };
            men.Click += (sender, e) =>
            {
                onu.Functions.EnableUserTraffic();
            };
            return men;
        }

        private MenuItem GetDisableUserTrafficMenuItem(OnuTemplate onu)
        {
            MenuItem men = new MenuItem() { Header = "_Disable User Traffic" };
            men.Click += (sender, e) =>
            {
                onu.Functions.DisableUserTraffic();
            };
            return men;
        }

        private MenuItem GetBlockLinkMenuItem(LinkTemplate link)
        {
            MenuItem men = new MenuItem() { Header = "_Block Link" };
            men.Click += (sender, e) =>
            {
                GetStateManagerForDevice(link).BlockLink(link);
            };
            return men;
        }

        private MenuItem GetUnblockLinkMenuItem(LinkTemplate link)
        {
            MenuItem men = new MenuItem() { Header = "_Unblock Link" };
            men.Click += (sender, e) =>
            {
                GetStateManagerForDevice(link).UnblockLink(link);
            };
            return men;
        }

        private MenuItem GetEnableLinkMenuItem(LinkTemplate link)
        {
            MenuItem men = new MenuItem() { Header = "_Enable Link" };
            men.Click += (sender, e) =>
            {
                link.LinkState.Enabled = true;
                link.LinkState.Apply();
            };
            return men;
        }

        private MenuItem GetDisableLinkMenuItem(LinkTemplate link)
        {
            MenuItem men = new MenuItem() { Header = "_Disable Link" };
            men.Click += (sender, e) =>
            {
                link.LinkState.Enabled = false;
                link.LinkState.Apply();
            };
            return men;
        }

        private MenuItem GetDeleteLinkProvisioningMenuItem(LinkTemplate link)
        {
            MenuItem men = new MenuItem() { Header = "Delete Link Provisioning" };
            men.Click += (sender, e) =>
            {
                GetStateManagerForDevice(link).DeleteLinkProvisioning(link);
            };
            return men;
        }

        private MenuItem GetDeleteLinkProvisioningMenuItem(OltTemplate olt)
        {
            MenuItem men = new MenuItem() { Header = "Delete All Link Provisioning" };
            men.Click += (sender, e) =>
            {
                var stateMan = GetStateManagerForDevice(olt);
                // Deletes provisioning for each link the OLT currently reports as unassociated.
                foreach (var link in olt.GetUnassociatedLinks())
                    stateMan.DeleteLinkProvisioning(link);
            };
            return men;
        }

        private MenuItem GetForceLinkRediscoveryMenuItem(LinkTemplate link)
        {
            MenuItem men = new MenuItem() { Header = "Force Link Rediscovery" };
            men.Click += (sender, e) =>
            {
                link.Functions.ForceRediscovery();
            };
            return men;
        }

        private MenuItem GetAddPreprovisionedLinkMenuItem(OltTemplate olt)
        {
            MenuItem men = new MenuItem() { Header = "Add Preprovisioned Link" };
            men.Click += (sender, e) =>
            {
                MacAddress mac = null;

                // Prompts again until the text parses as a MAC address. A null from InputForm
                // means Cancel and ends the handler with nothing added.
                while (mac == null)
                {
                    string macStr = InputForm.Show("Please enter the link MAC address:", "Enter Link MAC Address", false);
                    if (macStr == null)
                        return; // Cancel pressed

                    // Any parse exception is caught and answered with a message before the next
                    // prompt.
                    try
                    {
                        mac = MacAddress.Parse(macStr);
                    }
                    catch
                    {
                        MessageBox.Show("Incorrectly formatted MAC address! Please try again!", "Incorrectly Formatted MAC Address", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }

                // The StateManager reports failure with false, which is shown to the user together
                // with the MAC.
                if (!GetStateManagerForDevice(olt).AddPreprovisionedLink(mac))
                    MessageBox.Show(string.Format("Error! Could not add link with MAC address {0}", mac), "Could Not Add Link", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            };
            return men;
        }

        #endregion
    }
}
