using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using FTM.Data;
using FTM.Shared;
using FTM.Plugins.External;
using FTM.Shared.UI.Controls.Buttons;

namespace FTM.Plugins
{
	/// <summary>
	/// Summary description for PluginManagerForm.
	/// </summary>
	public class PluginManagerForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Selecting any installed entry counts as a modification, even if nothing is changed.
		/// </summary>
		public PluginManagerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			EventHandler onModified = new EventHandler(this.ModifiedHandler);
			this.listboxInstalled.SelectedIndexChanged += onModified;
		}
		
		#region EventHandlers for modification flags and modification actions
		
		/// <summary>
		/// Copies the selected plugin's enabled state and location into the detail controls.
		/// </summary>
		private void ModifiedHandler(object sender, EventArgs e)
		{
			ListBox listbox = sender as ListBox;
			if(listbox != null && listbox.SelectedIndex >=0)
			{
				this._itemWasModified = true;
				
				//Sender is not null
				this._selectedPlugin = listbox.SelectedItem as PluginWrapper;
				
				//Now synchronize the controls with the selected plugin
				//Enabled
				if(this._selectedPlugin != null)
				{
					// Index 0 is the "True" item and index 1 is "False", in the order added in
					// InitializeComponent.
					this.listboxEnabled.SelectedIndex = this._selectedPlugin.Enabled == true ? 0 : 1;
					this.txtLocation.Text = this._selectedPlugin.Location;
				}
				else
				{
					//Clear out controls
					this.listboxEnabled.SelectedIndex = -1;
					this.txtLocation.Text = string.Empty;		
				}
			}
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region User Interface
		/// <summary>
		/// Plug-ins added by Browse join the caller's list only here, so Cancel installs none.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			foreach(PluginWrapper plugin in this.listboxInstalled.Items)
			{
				if(!this._plugins.ContainsKey(plugin.Name))
				{
					this._plugins.Add(plugin.Name, plugin);
				}
			}
			this.DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Only an existing file is read. A missing file shows a message instead. Each plug-in the
		/// file names that is not installed yet is listed as a new wrapper, flagged Modified so the
		/// controller loads it after OK. As in the plug-in folder's files, an empty location means
		/// the DLL sits beside the file; a file that can't be read adds nothing.
		/// </summary>
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			using(OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.DefaultExt = ".xml";
				dlg.Filter = FTM.Plugins.Properties.Resources.PlugInConfigurationFiles + "|*.config;*.xml" + "|" + FTM.Plugins.Properties.Resources.AllFiles + "|*.*";
				if(dlg.ShowDialog() == DialogResult.OK)
				{
					//File has to exist!  Make sure this is true.
					if(this.ConfigurationFileExists(dlg.FileName) == true)
					{
						try
						{
							XmlDocument doc = new XmlDocument();
							doc.Load(dlg.FileName);
							foreach(XmlNode pluginNode in doc.SelectNodes("plugins/plugin"))
							{
								string name = pluginNode.Attributes["name"].InnerText;
								if(name.Length > 0 && !this._plugins.ContainsKey(name))
								{
									PluginWrapper plugin = new PluginWrapper();
									plugin.XmlFilename = dlg.FileName;
									plugin.Name = name;
									plugin.Location = pluginNode.Attributes["location"].InnerText;
									if(plugin.Location.Length == 0)
									{
										plugin.Location = Path.GetDirectoryName(dlg.FileName);
									}
									plugin.Dll = pluginNode.Attributes["dll"].InnerText;
									bool active = false;
									plugin.Enabled = bool.TryParse(pluginNode.Attributes["active"].InnerText, out active) && active;
									plugin.Modified = true;
									this.listboxInstalled.Items.Add(plugin);
									this._itemWasModified = true;
								}
							}
						}
						catch {}
					}
				}
			}

		}
		#endregion

		#region Initialize View of Plugins
			
		/// <summary>
		/// The list holds the caller's wrapper objects, so edits to them reach the controller; the
		/// dictionary is kept for the plug-ins that Browse adds.
		/// </summary>
		public void SetPlugins(Dictionary<string,PluginWrapper> plugins)
		{
			this._plugins = plugins;
			//Configure list in the this.listboxInstalled
			foreach(KeyValuePair<string, PluginWrapper> plugin in plugins)
			{
				this.listboxInstalled.Items.Add(plugin.Value);
			}
		}
		#endregion

		#region Validators for plugin install
		/// <summary>
		/// Reports a missing file itself, so callers should not show a second message.
		/// </summary>
		public bool ConfigurationFileExists(string fileName)
		{
			//If I use XmlValidation before this, the message will be displayed twice.  IT must be FILE NOT FOUND.
			bool retVal = false;
			if(File.Exists(fileName))
			{
				retVal = true;
			}
			else
			{
				MessageBox.Show(fileName + " " + GlobalStrings.CouldNotBeFound, GlobalStrings.FileError);	
			}
			return retVal;
		}

		
		#endregion

		#region Properties
		/// <summary>
		/// True once any installed entry has been selected or Browse has added a plug-in.
		/// ModuleController reads it after OK.
		/// </summary>
		public bool ItemWasModified
		{
			get{ return this._itemWasModified;}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PluginManagerForm));
			this.btnCancel = new FTMBaseButton();
			this.btnOk = new FTMBaseButton();
			this.btnBrowse = new FTMBaseButton();
            this.btnConfig = new FTMBaseButton();
            this.btnHelp = new FTMBaseButton();
			this.listboxInstalled = new ListBox();
            this.listboxEnabled = new ListBox();
			this.txtLocation = new TextBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.SuspendLayout();

			// 
			// listboxEnabled
			// 
			
			this.listboxEnabled.DisplayMember = "Value";
			resources.ApplyResources(this.listboxEnabled, "listboxEnabled");
			this.listboxEnabled.Items.AddRange(new object[] {
																 "True",
																 "False"});
			this.listboxEnabled.Name = "listboxEnabled";
			this.listboxEnabled.ValueMember = "Enabled";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabStop = false;
			this.btnCancel.UseWithOKBGImage = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseWithOKBGImage = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.TabStop = false;
			this.btnBrowse.UseWithOKBGImage = false;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnConfig
			// 
			resources.ApplyResources(this.btnConfig, "btnConfig");
			this.btnConfig.Name = "btnConfig";
			this.btnConfig.TabStop = false;
			this.btnConfig.UseWithOKBGImage = false;
			this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.TabStop = false;
            this.btnHelp.UseWithOKBGImage = false;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// listboxInstalled
			// 
			resources.ApplyResources(this.listboxInstalled, "listboxInstalled");
			this.listboxInstalled.Name = "listboxInstalled";
			// 
			// txtLocation
			// 
			this.txtLocation.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.txtLocation, "txtLocation");
			this.txtLocation.Name = "txtLocation";
			this.txtLocation.ReadOnly = true;
			this.txtLocation.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// PluginManagerForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtLocation);
			this.Controls.Add(this.listboxInstalled);
			this.Controls.Add(this.listboxEnabled);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnConfig);
            this.Controls.Add(this.btnHelp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PluginManagerForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion  Windows Form Designer generated code

		/// <summary>
		/// Configure is called only for entries with a loaded plugin. Other entries do nothing.
		/// </summary>
		private void btnConfig_Click(object sender, EventArgs e)
		{
			//Configure Selected Plugin
			if(listboxInstalled.SelectedItem != null)
			{
				PluginWrapper p = listboxInstalled.SelectedItem as PluginWrapper;
				if(p != null && p.Plugin != null)
				{
					p.Plugin.Configure();
				}
			}
		}

        /// <summary>
        /// The path is built from the current working directory.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            //Open help file for plugin manager.
            System.Diagnostics.Process.Start(Environment.CurrentDirectory + @"\plugins\ReadMe.html");
        }


		#region Private Members

		#region Controls
		private FTMBaseButton btnCancel;
		private FTMBaseButton btnOk;
		private FTMBaseButton btnBrowse;
        private FTMBaseButton btnConfig;
		private FTMBaseButton btnHelp;
		private ListBox listboxInstalled;
        private ListBox listboxEnabled;
		private TextBox txtLocation;
		private Label label1;
		private Label label2;
		private Label label3;
		#endregion Controls
		
		private PluginWrapper _selectedPlugin = null;
		private Dictionary<string,PluginWrapper> _plugins = null;
		private bool _itemWasModified = false;
		private System.ComponentModel.Container components = null;
		#endregion Private Members
	}
}
