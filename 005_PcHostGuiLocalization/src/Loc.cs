/*
 * Localizes Windows Forms text by replacing each {key} placeholder in control text, list items,
 * column headers, tooltips and tool strip items with a string from an embedded resource table. The
 * resource manager is created on the first lookup and then shared by all calls. ProcessControlText
 * picks a strategy by control type, rewrites the tooltip, then recurses into child controls.
 * ProcessToolStripText walks tool strip items and their menu drop-downs. Every path goes through
 * SearchAndReplace, which returns null when nothing changed, so callers assign only text that
 * actually changed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using Utilities;
using SharedControls;
using System.Text.RegularExpressions;



namespace PcHostGui.Localization
{
    public static class Loc
    {
        /// <summary>
        /// Stays null until HasStr or Str first needs it and calls Populate.
        /// </summary>
        static ResourceManager _m = null;
       

        static void Populate()
        {
            // Lookups through this manager resolve against the current UI culture, falling back to
            // the neutral resources.
            _m = new ResourceManager("PcHostGui.Localization.PcHostGui", System.Reflection.Assembly.GetExecutingAssembly());
        }

       

        // Str - get a localized string
        public static bool HasStr(String pName)
        {
            if ( _m == null )
                Populate();

            // GetString yields null for an unknown name, so a missing key reports false instead of
            // throwing as Str does.
            return _m.GetString(pName) != null;
        }

        public static String Str(String pName, params object[] pParams)
        {

            if ( _m == null )
                Populate();

            // Resource text stores escapes literally; the replacements below turn backslash-t,
            // backslash-r, backslash-n and backslash-quote into real characters and collapse a
            // doubled quote to one, so Say ""hi""\n becomes Say "hi" followed by a newline.
            String pattern = _m.GetString(pName);

            if (pattern != null)
            {

                String result = pattern;
                result = result.Replace("\\t", "\t");
                result = result.Replace("\\r", "\r");
                result = result.Replace("\\n", "\n");
                result = result.Replace("\\\"", "\"");
                result = result.Replace("\"\"", "\"");

                // Indexed holes such as {0} are filled from pParams; a hole whose index exceeds
                // the supplied arguments makes String.Format throw FormatException.
                return String.Format(result, pParams);
            }
            else
            {
                // An unknown key aborts the caller, so one bad {key} in control text stops
                // ProcessControlText or ProcessToolStripText partway through.
                throw new ApplicationException(String.Format("The database does not contain an entry for {0}!",pName));
            }
           
        }

        public static String Str(String pName)
        {
            // Only the first colon splits name from arguments. For example, Items:3,foo gives
            // baseName Items and args 3 and foo, so {0} becomes 3 and {1} becomes foo. Later
            // colons stay inside the arguments.
            int commaPosition = pName.IndexOf(':');

            if (commaPosition >= 0)
            {

                String baseName = pName.Substring(0, commaPosition);
                String argsString = pName.Substring(commaPosition + 1);

                String[] args = argsString.Split(',');

                // The string array is passed as the whole params array through array covariance,
                // so each element becomes its own format argument instead of a single argument.
                return Str(baseName,args);
            }
            else
            {
                return Str(pName, new object[] { });
            }

        }

        public static void ProcessControlText(Control pControl)
        {

            ProcessControlText(pControl, true,null);

        }

        public static void ProcessControlText(Control pControl, bool pRecursive,ToolTip pToolTip)
        {
            // Layout is suspended only around this control's own edits; children are visited after
            // ResumeLayout and each suspends its own layout.
            pControl.SuspendLayout();

            // The ILocalizable check comes first, so a custom control uses its own value list even
            // if it also derives from one of the types below. The ListView and ListBox branches
            // leave the control's Text untouched.
            if (pControl is ILocalizable)
            {
                LocalizeILocalizable((ILocalizable)pControl);
            }
            else if (pControl is ListView)
            {
                LocalizeListView((ListView)pControl);
            }
            else if (pControl is ListBox)
            {
                LocalizeListBox((ListBox)pControl);
            }
            else if (pControl is ComboBox)
            {
                LocalizeComboBox((ComboBox)pControl);
            }
            else if (pControl is DomainUpDown)
            {
                LocalizeDomainUpDown((DomainUpDown)pControl);
            }
            else
            {
                LocalizeGenericCtrl(pControl);
            }

            if (pToolTip != null)
            {
                // When no tooltip is set, the text carries no placeholder, so SearchAndReplace
                // returns null and the tooltip is not reassigned.
                String tip = pToolTip.GetToolTip(pControl);

                if (tip != null)
                {
                    tip = SearchAndReplace(tip);

                    if (tip != null)
                    {

                        pToolTip.SetToolTip(pControl, tip);
                    }

                }
            }

            pControl.ResumeLayout();

            if (pRecursive)
            {
                // Children receive the same tooltip component and recursion flag, so the whole
                // subtree is localized depth first.
                foreach (Control childCtrl in pControl.Controls)
                {
                    ProcessControlText(childCtrl,pRecursive,pToolTip);
                }
            }
        }

       

        public static void ProcessToolStripText(ToolStrip strip)
        {
            ProcessToolStripText(strip, null);
        }

      

        public static void ProcessToolStripText(ToolStrip strip,StatusBarTextProvider statusBarText)
        {
            // Only top-level items are visited here; menu drop-downs are reached through the
            // recursive flag passed as true.
            foreach (ToolStripItem itm in strip.Items)
            {
                ProcessToolStripItemText(itm, true, statusBarText);
            }
        }

      

         public static void ProcessToolStripItemText(ToolStripItem itm, bool recursive, StatusBarTextProvider statusBarText)
         {
             String txt = SearchAndReplace(itm.Text);

             if (txt != null)
             {
                 itm.Text = txt;
             }

             if (itm.ToolTipText != null)
             {
                 String tip = SearchAndReplace(itm.ToolTipText);

                 if (tip != null)
                 {
                     itm.ToolTipText = tip;
                 }
             }

             if (statusBarText != null)
             {

                 // Status bar text is kept by the provider rather than on the item, so it is read,
                 // localized and written back through it.
                 String statusText = statusBarText.GetStatusBarText(itm);

                 if (statusText != null)
                 {
                     statusText = SearchAndReplace(statusText);

                     if (statusText != null)
                     {
                         statusBarText.SetStatusBarText(itm, statusText);
                     }
                 }

             }

             // Only ToolStripMenuItem drop-downs are descended into; other item types with
             // children are not visited.
             if (recursive && itm is ToolStripMenuItem)
             {
                 foreach (ToolStripItem sub_itm in ((ToolStripMenuItem)itm).DropDownItems)
                 {
                     ProcessToolStripItemText(sub_itm, recursive, statusBarText);
                 }
             }

         }


        static String SearchAndReplace(String pTxt)
        {
            // Each brace pair without an inner closing brace is one placeholder. For example, Save
            // {File:1} now passes File:1 to the evaluator.
            String newTxt = Regex.Replace(pTxt, @"\{([^\}]*)\}", new MatchEvaluator(SearchAndReplaceEvaluator),RegexOptions.Compiled);

            // This compares string values, so a replacement identical to the original also counts
            // as no change and yields null.
            if (newTxt != pTxt)
            {
                return newTxt;
            }
            else
            {
                return null;
            }
        }

        static String SearchAndReplaceEvaluator(Match pMatch)
        {
            if ( pMatch.Groups.Count > 1 )
            {
                // The one-argument Str is used so the captured key can carry a colon and
                // comma-separated arguments.
                String localized = Loc.Str(pMatch.Groups[1].Value);

                if ( localized != null )
                {
                    return localized;
                }
            }

            return pMatch.Value;
        }

       

        static void LocalizeILocalizable(ILocalizable pCtrl)
        {
            // The array is edited in place and assigned back once, only if some element changed,
            // so the setter runs at most once per control.
            String[] values = pCtrl.LocalizableValues;

            bool changed = false;

            for (int i = 0; i < values.Length; i++)
            {
                String val = SearchAndReplace(values[i]);
                
                if ( val != null )
                {
                    values[i] = val;
                    changed = true;
                }
            }

            if (changed)
            {
                pCtrl.LocalizableValues = values;
            }

        }

        static void LocalizeListView(ListView pCtrl)
        {
            foreach (ColumnHeader column in pCtrl.Columns)
            {
                String txt = SearchAndReplace(column.Text);

                if ( txt != null )
                {
                    column.Text = txt;
                }
            }

            foreach (ListViewItem item in pCtrl.Items)
            {
                // Every subitem is processed, including the first, which holds the item's own
                // text.
                foreach (ListViewItem.ListViewSubItem sitem in item.SubItems)
                {
                    String txt = SearchAndReplace(sitem.Text);

                    if ( txt != null )
                    {
                        sitem.Text = txt;
                    }
                }
            }
        }

        static void LocalizeListBox(ListBox pCtrl)
        {
            // Non-string items are skipped; assigning by index replaces the stored item with the
            // localized string.
            for (int i = 0; i < pCtrl.Items.Count; i++)
            {
                if (pCtrl.Items[i] is String)
                {
                    String txt = SearchAndReplace((String)pCtrl.Items[i]);

                    if (txt != null)
                    {
                        pCtrl.Items[i] = txt;
                    }

                }
            }
        }

        static void LocalizeComboBox(ComboBox pCtrl)
        {
            // The combo box's own Text is localized first, then its string items, in the same way
            // as a ListBox.
            LocalizeGenericCtrl(pCtrl);

            for (int i = 0; i < pCtrl.Items.Count; i++)
            {
                if (pCtrl.Items[i] is String)
                {
                    String txt = SearchAndReplace((String)pCtrl.Items[i]);

                    if (txt != null)
                    {
                        pCtrl.Items[i] = txt;
                    }

                }
            }
        }

        static void LocalizeDomainUpDown(DomainUpDown pCtrl)
        {
            // As with ComboBox, the control text and then each string item in the domain list are
            // localized.
            LocalizeGenericCtrl(pCtrl);

            for (int i = 0; i < pCtrl.Items.Count; i++)
            {
                if (pCtrl.Items[i] is String)
                {
                    String txt = SearchAndReplace((String)pCtrl.Items[i]);

                    if (txt != null)
                    {
                        pCtrl.Items[i] = txt;
                    }

                }
            }
        }

        static void LocalizeGenericCtrl(Control pCtrl)
        {
            String txt = SearchAndReplace(pCtrl.Text);

            if (txt != null)
            {
                pCtrl.Text = txt;
            }
        }

    }
}
