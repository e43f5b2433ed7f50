/*
 * Starts the tool: command-line arguments decide whether the settings form opens first or the
 * download form runs directly with a loaded config file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace Wiki
{
	static class Program
	{
		static bool setConfig;
		static WikiTool.DownloadConfig config;

		/// <summary>
		/// An argument equal to /set in any letter case sets the flag. Any other argument that
		/// names an existing file is loaded as a config, so with several files the last one wins.
		/// </summary>
		private static void ParseParams(string[] args)
		{
			foreach (var s in args)
			{
				if (String.Compare(s, "/set", true) == 0)
				{
					setConfig = true;
				}
				else if (File.Exists(s))
				{
					config = new WikiTool.DownloadConfig();
					config.Load(s);
				}
			}
		}

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			ParseParams(args);

			bool showForm = false;
			// With /set, or with no config file loaded, the settings form runs first, and the
			// download form follows only if that form closes with OK.
			if (setConfig)
			{
				var settingForm = new WikiTool.SettingForm(config);
				Application.Run(settingForm);
				if (settingForm.DialogResult == DialogResult.OK)
				{
					config = settingForm.GetConfig();
					showForm = true;
				}
			}
			else if (config == null)
			{
				var settingForm = new WikiTool.SettingForm(config);
				Application.Run(settingForm);
				if (settingForm.DialogResult == DialogResult.OK)
				{
					config = settingForm.GetConfig();
					showForm = true;
				}
			}
			else
			{
				showForm = true;
			}

			if (showForm && config != null)
			{
				var downloadForm = new WikiTool.DownloadForm(config);
				Application.Run(downloadForm);
			}
		}
	}
}
