/*
 * Shows a plugin's settings as name and value rows in a grid where only the values can be edited.
 * This class fills the rows and stores them back into the settings. Reading and writing the
 * settings file are left to the handlers of the two events.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Ixnedex.PcHostGui.Plugin;

namespace PcHostGui
{
    /// <summary>
    /// Edits a plugin's settings (Plugins menu, "&lt;plugin&gt; Settings..."): one row per setting.
    /// Load fills the rows from settings.ini, Save writes them back; both through the events FormMain handles.
    /// </summary>
    public class SettingsEditorWindow : Form
    {
        public IPlugin Plugin { get; private set; }
        public event EventHandler LoadSettingsRequested;
        public event EventHandler SaveSettingsRequested;

        private readonly DataGridView _grid = new DataGridView();

        public SettingsEditorWindow(IPlugin plugin)
        {
            Plugin = plugin;
            Text = plugin.Name + " Settings";
            Width = 420; Height = 300;
            _grid.Dock = DockStyle.Fill;
            // With no adding or deleting of rows there stays one row per setting, which StoreRows
            // relies on.
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.Columns.Add("Name", "Name");
            _grid.Columns.Add("Value", "Value");
            _grid.Columns[0].ReadOnly = true;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            Button save = new Button { Text = "Save" };
            Button load = new Button { Text = "Load" };
            // The rows are stored into the settings before the event, so its handler writes the
            // edited values.
            save.Click += (s, e) => { StoreRows(); if (SaveSettingsRequested != null) SaveSettingsRequested(this, EventArgs.Empty); };
            // The event comes first so its handler can refresh the settings' values before the
            // rows are rebuilt from them.
            load.Click += (s, e) => { if (LoadSettingsRequested != null) LoadSettingsRequested(this, EventArgs.Empty); FillRows(); };
            buttons.Controls.Add(save);
            buttons.Controls.Add(load);
            Controls.Add(_grid);
            Controls.Add(buttons);
            // The same load-then-fill runs once when the form first loads.
            Load += (s, e) => { if (LoadSettingsRequested != null) LoadSettingsRequested(this, EventArgs.Empty); FillRows(); };
        }

        private void FillRows()
        {
            _grid.Rows.Clear();
            foreach (IPluginSetting setting in Plugin.Settings)
                _grid.Rows.Add(setting.Name, setting.Value);
        }

        private void StoreRows()
        {
            var settings = Plugin.Settings.ToList();
            // Rows and settings are paired by position, so Plugin.Settings must enumerate in the
            // order FillRows added them. Any surplus on either side is skipped.
            for (int i = 0; i < settings.Count && i < _grid.Rows.Count; i++)
                settings[i].Value = Convert.ToString(_grid.Rows[i].Cells[1].Value);
        }
    }
}
