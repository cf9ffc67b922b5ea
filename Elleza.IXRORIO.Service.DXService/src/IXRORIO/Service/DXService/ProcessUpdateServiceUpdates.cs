/*
 * Keeps a Windows update service in step with the version advertised in the tenant settings. It
 * compares that version with the file version of the installed executable, and when they differ it
 * downloads a zip, unpacks it, stops the service, backs up and overwrites its files, then starts
 * the service again. CheckforUpdateServiceUpdates drives the whole path.
 * FindUpdateServiceInstallationPath must fill the cached service name and folder before the stop,
 * start and restart helpers use them. m_serviceStatus carries the status seen at shutdown into the
 * start step, and loop checks in UpdateServiceHelper can hold an update back and send a
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;

using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using ServiceController = ServiceControlManager.ServiceController;

namespace Elleza.IXRORIO.Service.DXService
{
	/// <summary>
	/// Main Class for Services Update
	/// </summary>
	public class ProcessUpdateServiceUpdates
	{
		/// <summary>
		/// Subdirectory names that BackupAllFiles skips at every depth, so earlier backups and
		/// downloaded packages are not copied into each new backup; the match is case-sensitive.
		/// </summary>
		private readonly List<string> m_directoriesList = new List<string>() { "Backups", "Updates" };
		/// <summary>
		/// Set together with m_dxServicePath by FindUpdateServiceInstallationPath on the first
		/// matching service; the stop, start and restart helpers rely on it.
		/// </summary>
		private string m_dxServiceName;
		private string m_dxServicePath;
		/// <summary>
		/// Status recorded by ShutDownServiceForUpdate or RestartUpdateDxService; null until one of
		/// them sees the service Running or Stopped.
		/// </summary>
		private ServiceControllerStatus? m_serviceStatus;

		/// <summary>
		/// Check for DX Service Update Status
		/// </summary>
		public void CheckforUpdateServiceUpdates()
		{
			try
			{
				// Setting values are re-read at several points below rather than cached, so a
				// restart flag set while the download runs still changes the outcome.
				var settingDb = new SettingDB();
				var updateDxServiceFolderPath = FileUtil.EntryAssemblyDirectory + "\\Updates";
				// The result is not used here; the call matters for its side effect of sending a
				// loop notification for the service's own Updates folder.
				isDxServiceUpdateInALoop(updateDxServiceFolderPath, settingDb.GetSettingValue<int>("DXServiceID", 0));
				List<Elleza.IXRORIO.Core.DataContracts.Tenants.AppSetting> winServiceWatcherSettings =
					RestClient.Current.GetAllSettings();
				// Fetch Windows service watcher for services updates
				if (winServiceWatcherSettings != null && winServiceWatcherSettings.Count > 0)
				{
					string serviceCurrentVersion = "";
					string serviceVersionFileLocation = "";
					var appSetting = winServiceWatcherSettings.Find(
						t => t.AppSettingResourceKey.Trim().Equals("DxUpdateService.CurrentVersion", StringComparison.InvariantCultureIgnoreCase));
					if (appSetting != null)
					{
						serviceCurrentVersion = appSetting.AppSettingValue;
					}

					appSetting = winServiceWatcherSettings.Find(
						t => t.AppSettingResourceKey.Trim().Equals("DxUpdateService.CurrentVersion.FileLocation", StringComparison.InvariantCultureIgnoreCase));
					if (appSetting != null)
					{
						serviceVersionFileLocation = appSetting.AppSettingValue;
					}

					// Both settings must be present, otherwise the check is skipped with only a
					// debug log.
					if (string.IsNullOrEmpty(serviceCurrentVersion) || string.IsNullOrWhiteSpace(serviceVersionFileLocation))
					{
						DXLogger.Debug(
							"ProcessUpdateServiceUpdates.CheckforUpdateServiceUpdates 1 - Unable to Find the Configuration Settings for Updates in the Tenant Database, Skipping the Update Check Process for Now.",
							"");
					}
					else
					{
						// The service is looked up only once per instance; later calls reuse the
						// cached name and folder.
						if (string.IsNullOrEmpty(m_dxServicePath))
						{
							FindUpdateServiceInstallationPath();
						}

						var installedVersionCurrent =
							Version.Parse(FileVersionInfo.GetVersionInfo(m_dxServicePath + "\\Elleza.IXRORIO.Service.UpdateService.exe").FileVersion);
						var latestVersion = Version.Parse(serviceCurrentVersion);

						// Saved before the update so the same value can be written back once the
						// heartbeat is sent.
						var dxUpdateDownloadedToFetch = settingDb.GetSettingValue<bool>("DxService.Latest.DownloadedAndAvailable", false);
						var openOnHold = false;

						// Update Service update
						if (latestVersion.CompareTo(installedVersionCurrent) != 0 && !settingDb.GetSettingValue<bool>("DxService.UpdateServiceRestart", false))
						{
							try
							{
								var serverTempFileLocation = m_dxServicePath + "\\Updates";
								var serverFileLocation = serverTempFileLocation + "\\UpdateService.zip";
								// A unique name such as UpdateService_<guid>.zip lets an earlier
								// package be moved aside instead of overwritten.
								var serverFileLocationTemp =
									serverTempFileLocation + "\\UpdateService_" + Guid.NewGuid() + ".zip";
								if (!Directory.Exists(serverTempFileLocation))
								{
									Directory.CreateDirectory(serverTempFileLocation);
								}
								// True means no loop was detected and the update may proceed; it
								// also decides whether the finally block starts the service.
								openOnHold = !isUpdateServiceUpdateInALoop(serverTempFileLocation, settingDb.GetSettingValue<int>("DXServiceID", 0));
								if (openOnHold)
								{
									if (File.Exists(serverFileLocation))
									{
										var f = new FileInfo(serverFileLocation);
										f.MoveTo(serverFileLocationTemp);
									}

									var source = RestClient.Current.DownloadUpdateServiceLatestVersion();
									// ReadWriteStream closes this stream, which flushes the zip to
									// disk before extraction reads it.
									var serverFile = new FileStream(serverFileLocation, FileMode.Create,
										FileAccess.Write);
									ReadWriteStream(source, serverFile);
									// Checked again after the download, since the restart flag may
									// have been set in the meantime; if it is set, the downloaded
									// zip is discarded.
									if (!settingDb.GetSettingValue<bool>("DxService.UpdateServiceRestart", false))
									{
										string extranctedPath = ExtractUpdateFiles(serverFileLocation);
										// The service must be stopped before its files are
										// overwritten, and this records the status that
										// StartTheServiceAferUpdate checks afterwards.
										ShutDownServiceForUpdate();
										ReplaceUpdateFiles(extranctedPath, m_dxServicePath);
										// Re-reads the version from the replaced executable so the
										// heartbeat reports what is actually installed.
										var serviceCurrentVersion2 = Version.Parse(
											FileVersionInfo.GetVersionInfo(
												m_dxServicePath + "\\Elleza.IXRORIO.Service.UpdateService.exe").FileVersion).ToString();
										RestClient.Current.UpdateHeartBeat(settingDb.GetSettingValue<string>("DXServiceID", null)
											, FileUtil.GetEntryAssemblyFileVersion(),
											serviceCurrentVersion2, "");
										settingDb.UpdateSetting("DxService.Latest.DownloadedAndAvailable", dxUpdateDownloadedToFetch);
									}
									else
									{
										File.Delete(serverFileLocation);
									}
								}
								else
								{
									// A detected loop clears the availability flag instead of
									// installing.
									settingDb.UpdateSetting("DxService.Latest.DownloadedAndAvailable", false);
								}
							}
							catch (Exception ex)
							{
								DXLogger.Exception(ex, "");
							}
							finally
							{
								// Runs after failures as well, so a service stopped before a
								// failed replace is started again.
								if(openOnHold) StartTheServiceAferUpdate();
							}
						}

						// A pending restart request is honoured only when no update was attempted
						// in this call, and the flag is cleared before restarting so it fires
						// once.
						if (!openOnHold && settingDb.GetSettingValue<bool>("DxService.UpdateServiceRestart", false))
						{
							settingDb.UpdateSetting("DxService.UpdateServiceRestart", false);
							RestartUpdateDxService();
						}
					}
				}
				else
				{
					DXLogger.Debug("ProcessUpdateServiceUpdates.CheckforUpdateServiceUpdates 2 - Unable to Find the Configuration Settings for Updates in the Tenant Database, Skipping the Update Check Process for Now.",
						"");
				}
			}
			catch (Exception x)
			{
				DXLogger.Exception(x, "");
			}
		}

		/// <summary>
		/// Returns true when the helper sees a loop. The notification is sent only while the helper
		/// is not already on hold, and the time of the check is recorded then.
		/// </summary>
		private bool isDxServiceUpdateInALoop(string p_updateDxServiceFolderPath, int p_dxServiceId)
		{
			bool _willBeOpenOnHold = false;
			// this will verify if it is stuck in a loop
			if (UpdateServiceHelper.ValidateDxServiceUpdateInALoop(p_updateDxServiceFolderPath))
			{
				if (!UpdateServiceHelper.IsDxServiceUpdateOnHold)
				{
					// report the error in the message queue;
					insertMessageToQueue(p_dxServiceId, "DX Service");
					UpdateServiceHelper.LastDxServiceLoopValidation = DateTime.Now;
				}

				_willBeOpenOnHold = true;
			}

			return _willBeOpenOnHold;
		}

		private bool isUpdateServiceUpdateInALoop(string p_updateServiceFolderPath, int p_dxServiceId)
		{
			bool _willBeOpenOnHold = false;
			// this will verify if it is stuck in a loop
			if (UpdateServiceHelper.ValidateUpdateServiceInALoop(p_updateServiceFolderPath))
			{
				if (!UpdateServiceHelper.IsUpdateServiceOnHold)
				{
					// report the error in the message queue;
					insertMessageToQueue(p_dxServiceId, "Update Service");
					UpdateServiceHelper.LastUpdateServiceLoopValidation = DateTime.Now;
				}

				_willBeOpenOnHold = true;
			}

			return _willBeOpenOnHold;
		}

		/// <summary>
		/// Fills the "Update Loop Notification" template's placeholders with the service ID,
		/// machine name, account number and service type, then queues it for sending; nothing is
		/// sent when the template is not found.
		/// </summary>
		private void insertMessageToQueue(int p_dxServiceId, string p_dxServiceType)
		{
			var template = "Update Loop Notification";
			var dxServiceName = $"ID {p_dxServiceId} with name {Environment.MachineName}";
			var accountNumber = UserConfiguration.Current.AccountNumber;
			var dxServiceType = p_dxServiceType;
			MessagingTemplate message = new EquipmentDB().GetMessagingTemplateByName(template);

			if (message != null)
			{
				string emailBody = message.messageBody;
				emailBody = emailBody.Replace("[DxServiceName]", dxServiceName);
				emailBody = emailBody.Replace("[AccountNumber]", accountNumber);
				emailBody = emailBody.Replace("[DxServiceType]", dxServiceType);
				string emailSubject = message.messageSubject;
				// Only the account number is substituted in the subject.
				emailSubject = emailSubject.Replace("[AccountNumber]", accountNumber);
				message.messageBody = emailBody;
				message.messageSubject = emailSubject;

				var source = "MessageAlert";
				// default(Guid) supplies the manager's identifier argument as a string.
				Guid guid = default(Guid);
				var msgTargetManager = new Elleza.DX.Service.Communication.Messaging.MessagingTargetManager(source, guid.ToString(), "0",
						VPLCCommunicationProvider.NONE);
				msgTargetManager.InsertSendMessageRequest(message);
			}
		}

		/// <summary>
		/// Copy of Current and Set Source with Destination.
		/// </summary>
		/// <param name="readStream"></param>
		/// <param name="writeStream"></param>
		private void ReadWriteStream(Stream readStream, Stream writeStream)
		{
			// Copies in 256-byte chunks until Read returns 0, then closes both streams, so callers
			// must not use either stream afterwards.
			var length = 256;
			var buffer = new Byte[length];
			var bytesRead = readStream.Read(buffer, 0, length);
			while (bytesRead > 0)
			{
				writeStream.Write(buffer, 0, bytesRead);
				bytesRead = readStream.Read(buffer, 0, length);
			}
			readStream.Close();
			writeStream.Close();
		}

		/// <summary>
		/// This method is use to Backup the Current Files and Replace them with the latest version Files
		/// </summary>
		/// <param name="extractedFilesPath"></param>
		/// <param name="dxServicePath"></param>
		private void ReplaceUpdateFiles(string extractedFilesPath, string dxServicePath)
		{
			var existDxServiceDir = new DirectoryInfo(dxServicePath);
			// Each run gets its own folder named by the local time in
			// month-day-year-hour-minute-second-millisecond form, so earlier backups are kept.
			var backupDxServicePath = dxServicePath + "\\Backups\\" + DateTime.Now.ToString("MM-dd-yy-HH-mm-ss-fff") + "\\";
			var backupDxServiceDir = new DirectoryInfo(backupDxServicePath);

			BackupAllFiles(existDxServiceDir, backupDxServiceDir);

			var newVersionDxService = new DirectoryInfo(extractedFilesPath);
			// On failure the backup is copied back over the service folder, the extraction folder
			// is removed either way, and the exception then reaches the caller's catch and
			// finally.
			var replaced = ReplaceAllFiles(newVersionDxService, existDxServiceDir);
			if (!replaced)
			{
				// restore the files saved before the copy-over
				ReplaceAllFiles(backupDxServiceDir, existDxServiceDir);
			}
			Directory.Delete(extractedFilesPath, true);
			if (!replaced)
			{
				throw new IOException("Unable to replace the Update Service files.");
			}
		}

		/// <summary>
		/// Extracting a Zip file
		/// </summary>
		/// <param name="zipToUnpack"></param>
		/// <returns></returns>
		private string ExtractUpdateFiles(string zipToUnpack)
		{
			// The extraction folder is the zip path without ".zip"; for example
			// ...\Updates\UpdateService.zip unpacks into ...\Updates\UpdateService. Every ".zip"
			// in the path is removed.
			var extractedPath = zipToUnpack.Replace(".zip", "");
			try
			{
				if (!Directory.Exists(extractedPath))
				{
					Directory.CreateDirectory(extractedPath);
				}

				using (Ionic.Zip.ZipFile unzip = Ionic.Zip.ZipFile.Read(zipToUnpack))
				{
					foreach (Ionic.Zip.ZipEntry file in unzip)
					{
						// Entries overwrite files left from an earlier extraction into the same
						// folder.
						file.Extract(extractedPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}

			return extractedPath;
		}

		private void StartTheServiceAferUpdate()
		{
			// verify if the service is not running
			if (m_serviceStatus != ServiceControllerStatus.Running &&
				m_serviceStatus != ServiceControllerStatus.StartPending)
			{
				var sc = new ServiceController(m_dxServiceName);
				sc.Start();
				// Blocks until Running, with no timeout.
				sc.WaitForStatus(ServiceControllerStatus.Running);
			}
		}

		private void ShutDownServiceForUpdate()
		{
			var willShutDownService = true;
			// The flag is cleared at the top of the loop and never set again, so the body runs
			// once.
			while (willShutDownService)
			{
				willShutDownService = false;
				var sc = new ServiceController(m_dxServiceName);

				// Only a Running service is stopped; in any other state m_serviceStatus keeps its
				// earlier value.
				if (sc.Status == ServiceControllerStatus.Running)
				{
					m_serviceStatus = sc.Status;
					sc.Stop();
					sc.WaitForStatus(ServiceControllerStatus.Stopped);
					// Adds a two-second pause after Stopped is reported before the files are
					// touched.
					Thread.Sleep(2000);
					m_serviceStatus = sc.Status;
				}
			}
		}

		private void RestartUpdateDxService()
		{
			var willShutDownService = true;
			while (willShutDownService)
			{
				willShutDownService = false;

				var sc = new ServiceController(m_dxServiceName);

				// Running: stop, pause and start. Stopped: just start. Pending states are left
				// alone.
				if (sc.Status == ServiceControllerStatus.Running)
				{
					m_serviceStatus = sc.Status;
					sc.Stop();
					sc.WaitForStatus(ServiceControllerStatus.Stopped);
					Thread.Sleep(2000);
					sc.Start();
					sc.WaitForStatus(ServiceControllerStatus.Running);
					m_serviceStatus = sc.Status;
				}
				else if (sc.Status == ServiceControllerStatus.Stopped)
				{
					//service is already been stopped, start it
					sc.Start();
					sc.WaitForStatus(ServiceControllerStatus.Running);
					m_serviceStatus = sc.Status;
				}
			}
		}
		/// <summary>
		/// Backup Current  Files and subdirectories.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="target"></param>
		public void BackupAllFiles(DirectoryInfo source, DirectoryInfo target)
		{
			// return if same files are there to avoid infinite loop
			if (source.FullName.ToLower() == target.FullName.ToLower())
			{
				return;
			}

			if (!Directory.Exists(target.FullName))
			{
				Directory.CreateDirectory(target.FullName);
			}

			foreach (FileInfo file in source.GetFiles())
			{
				// Existing files in the target are overwritten.
				file.CopyTo(Path.Combine(target.ToString(), file.Name), true);
			}

			// Files to back in subdirectories
			foreach (DirectoryInfo subDirectory in source.GetDirectories())
			{
				// Excluded names are skipped at every level, not only directly under the service
				// folder.
				if (!m_directoriesList.Contains(subDirectory.Name))
				{
					var nextTargetSubDir = target.CreateSubdirectory(subDirectory.Name);
					BackupAllFiles(subDirectory, nextTargetSubDir);
				}
			}
		}

		/// <summary>
		/// Replace all the files and subdirectories
		/// </summary>
		/// <param name="source"></param>
		/// <param name="target"></param>
		/// <returns></returns>
		public bool ReplaceAllFiles(DirectoryInfo source, DirectoryInfo target)
		{
			try
			{
				// return if same files are there to avoid infinite loop
				if (source.FullName.ToLower() == target.FullName.ToLower())
				{
					return true;
				}

				if (!Directory.Exists(target.FullName))
				{
					Directory.CreateDirectory(target.FullName);
				}

				foreach (FileInfo file in source.GetFiles())
				{
					file.CopyTo(Path.Combine(target.ToString(), file.Name), true);
				}

				// Files to back in subdirectories
				foreach (DirectoryInfo subDirectory in source.GetDirectories())
				{
					var nextTargetSubDir = target.CreateSubdirectory(subDirectory.Name);
					if (!ReplaceAllFiles(subDirectory, nextTargetSubDir))
					{
						return false;
					}
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Scans installed services whose name contains "Elleza" (case-sensitive). It takes the
		/// first one whose executable folder contains "Update", ignoring case, and holds the update
		/// executable. If none matches, the cached fields stay unset.
		/// </summary>
		public void FindUpdateServiceInstallationPath()
		{
			foreach (ServiceController item in ServiceController.GetServices())
			{
				try
				{
					if (item.ServiceName.Contains("Elleza"))
					{
						// Quotes around the registry image path are stripped before the folder is
						// taken.
						string servicePath = Path.GetDirectoryName(GetImagePath(item.ServiceName).Replace("\"", ""));
						if (string.IsNullOrEmpty(servicePath))
						{
							continue;
						}

						if (servicePath.IndexOf("Update", 0, StringComparison.OrdinalIgnoreCase) != -1)
						{
							if (File.Exists(servicePath + "\\Elleza.IXRORIO.Service.UpdateService.exe"))
							{
								m_dxServiceName = item.ServiceName;
								m_dxServicePath = servicePath;
								break;
							}
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Reads ImagePath from HKLM\SYSTEM\CurrentControlSet\Services\&lt;name&gt; and expands
		/// environment variables such as %SystemRoot%; returns "" when the key is missing.
		/// </summary>
		private string GetImagePath(string ServiceName)
		{
			// add the registry path
			string serviceKeyPath = @"SYSTEM\CurrentControlSet\Services\" + ServiceName;
			Microsoft.Win32.RegistryKey serviceKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(serviceKeyPath);
			if (serviceKey != null)
			{
				string serviceImagePath = serviceKey.GetValue("ImagePath").ToString();
				serviceKey.Close();
			
				return Environment.ExpandEnvironmentVariables(serviceImagePath);
			}

			return "";
		}
		/// <summary>
		/// Uses the same search as FindUpdateServiceInstallationPath but only returns the folder,
		/// empty when none matches, and leaves the cached fields unchanged.
		/// </summary>
		public string GetUpdateServiceInstallationPath()
		{
			string servicePath = string.Empty;
			foreach (ServiceController item in ServiceController.GetServices())
			{
				try
				{
					if (item.ServiceName.Contains("Elleza"))
					{
						string servicePathTemp = Path.GetDirectoryName(GetImagePath(item.ServiceName).Replace("\"", ""));
						if (string.IsNullOrEmpty(servicePathTemp))
						{
							continue;
						}

						if (servicePathTemp.IndexOf("Update", 0, StringComparison.OrdinalIgnoreCase) != -1)
						{
							if (File.Exists(servicePathTemp + "\\Elleza.IXRORIO.Service.UpdateService.exe"))
							{
								servicePath = servicePathTemp;
								break;
							}
						}
					}
				}
				catch (Exception)
				{
				}
			}

			return servicePath;
		}
	}
}
