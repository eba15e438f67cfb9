/*
 * Loads the registered-provider settings from an XML file under the configuration folder and
 * exposes them through a read-only property.
 */
using System;
using Tanagra.BMU;
using Tanagra.DataClad;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.Providers;
using Tanagra.Utility;
using Gartelix.Client.DriveDetection;
using XMLSettings;

namespace Gartelix.Client
{
	public class GartelixClientConfigFacade : IGartelixClientConfigFacade, IDisposable
	{
		/// <summary>
		/// Stays null until LoadRegisteredProviders runs, so RegisteredProviders must be read only
		/// after that call.
		/// </summary>
		private Settings mRegisteredProviders;
		public Settings RegisteredProviders{get{return mRegisteredProviders;}}

		public GartelixClientConfigFacade()
		{
		}

		public void LoadRegisteredProviders()
		{
			// The relative path is resolved by the ConfigManager singleton; the verbatim string
			// keeps the backslash literal.
			string path = ConfigManager.Instance.PathToConfig(@"providers\RegisteredProviders.xml");
			mRegisteredProviders = RegisteredProvider.LoadRegisteredProviderSettings(path);
		}

		public bool ValidateJobName(string jobName)
		{
			return true;

		}

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion

	}
}
