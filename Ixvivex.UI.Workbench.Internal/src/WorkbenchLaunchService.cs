/*
 * Runs launch actions contributed as extensions once the workbench has opened its first window.
 * StartCore subscribes to WindowOpened; the first such event unsubscribes, runs the first-start
 * actions if no earlier start is recorded, then the every-start actions. StopCore records the
 * start in the workbench preference store, so a run that never reaches StopCore counts as a first
 * start again next time.
 */
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Workbench;
using Ixvivex.UI.Workbench.Internal.Properties;

namespace Ixvivex.UI.Workbench.Internal
{
	[Service(typeof(IWorkbenchLaunchService), typeof(WorkbenchLaunchService), ServiceId, "ixvivex.ui.workbench.internal", Name = OriginalName)]
	internal class WorkbenchLaunchService : Service, IWorkbenchLaunchService
	{
		public const string OriginalName = "WorkbenchLaunchService";
    
		public const string ServiceId = "ixvivex.ui.workbench.internal.workbenchLaunchService";
    
		public WorkbenchLaunchService(IWorkbench workbench, IExtensionRegistry extensionRegistry, IPreferenceService preferenceService)
		{
			m_Workbench = workbench;
			m_ExtensionRegistry = extensionRegistry;
			m_PreferenceService = preferenceService;
		}

		public void HandleExtensionsOnWorkbenchStart()
		{
			ProcessExtensions("ixvivex.ui.workbench.workbenchStartActions");
		}

		public void HandleExtensionsOnFirstWorkbenchStart()
		{
			if (WorkbenchHasBeenStartedBefore)
			{
				return;
			}
			ProcessExtensions("ixvivex.ui.workbench.workbenchFirstStartActions");
		}

		protected override void StartCore()
		{
			base.StartCore();
			m_Workbench.WindowOpened += ApplicationHasLaunched;
		}

		protected override void StopCore()
		{
			base.StopCore();
			DeregisterFromWorkbench();
			WorkbenchHasBeenStartedBefore = true;
		}

		/// <summary>
		/// A start is recorded by storing the FirstLaunchIndicator app setting (default "done") in
		/// the preferences; changing that setting makes the stored value stop matching, so
		/// first-start actions run again. The setter writes the indicator or an empty string and
		/// saves only when the value changes.
		/// </summary>
		private bool WorkbenchHasBeenStartedBefore
		{
			get
			{
				var appSetting = Utils.ReadAppSetting("FirstLaunchIndicator", "done");
				var store = GetSettings(out var settings);
				return settings.WorkbenchHasBeenStartedBefore == appSetting;
			}
			set
			{
				var store = GetSettings(out var settings);
				if (WorkbenchHasBeenStartedBefore != value)
				{
					var appSetting = Utils.ReadAppSetting("FirstLaunchIndicator", "done");
					settings.WorkbenchHasBeenStartedBefore = value ? appSetting : "";
					store.Save();
				}
			}
		}
    
		private IPreferenceStore GetSettings(out Settings settings)
		{
			var preferences = m_PreferenceService.GetStore("ixvivex.ui.workbench.configuration");
			settings = (Settings) preferences.GetInnerPreferences();
			return preferences;
		}

		private void DeregisterFromWorkbench()
		{
			m_Workbench.WindowOpened -= ApplicationHasLaunched;
		}

		private void ApplicationHasLaunched(object sender, WorkbenchWindowOpenedEventArgs e)
		{
			// Unsubscribed first so later windows don't rerun the actions; first-start actions
			// come before the every-start ones.
			DeregisterFromWorkbench();
			HandleExtensionsOnFirstWorkbenchStart();
			HandleExtensionsOnWorkbenchStart();
		}
    
		/// <summary>
		/// Extensions without an implementation are skipped; all actions are built before any runs,
		/// then executed by ascending OrderIndex, with ties kept in registry order because OrderBy
		/// is stable.
		/// </summary>
		private void ProcessExtensions(string extensionPoint)
		{
			var actions = new List<IWorkbenchLaunchAction>();
			foreach (var extension in m_ExtensionRegistry.GetExtensions(extensionPoint))
			{
				if (extension.HasImplementation)
				{
					actions.Add(extension.BuildTransient<IWorkbenchLaunchAction>());
				}
			}
			foreach (var action in actions.OrderBy(action => action.OrderIndex))
			{
				action.Execute();
			}
		}

		private readonly IWorkbench m_Workbench;
		private readonly IExtensionRegistry m_ExtensionRegistry;
		private readonly IPreferenceService m_PreferenceService;
	}
}
