/*
 * Turns encrypted license data into license levels and feature lists, and enforces them on running
 * equipment. Equipment licenses are read from the database, decrypted and deserialized from XML
 * into EquipmentLicense. The account license is a decrypted list of name-to-count pairs, where an
 * EXPIRATION entry is a timestamp. ValidateAccountEquipmentLicenses compares that list with the
 * equipment in the Opened state in SCommandPool and stops equipment through
 * SCommandPool.StopCommand. StopCollectingDataErrorMsg is shared static state: while it is
 * non-empty, every expression check fails.
 */
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.DX.Service.License;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Security;
using AppSetting = Elleza.IXRORIO.Service.DXDB.Entities.AppSetting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.DX.Service.License
{    
	public class SLicenseBroker
	{
		/// <summary>
		/// Set to the number of started equipment at the start of each
		/// ValidateAccountEquipmentLicenses call and decremented for each stop. If it still equals
		/// the started count at the settings check, nothing was stopped by the NoLicense pass.
		/// </summary>
		private static int g_prevStartedEquipments;

		public static string StopCollectingDataErrorMsg { get; set; }

		/// <summary>
		/// Returns NoLicense for an empty ID or an unknown equipment. Any exception also yields
		/// NoLicense after being logged: a non-numeric ID failing int.Parse, a decrypt or XML
		/// failure, or a license name with no matching enum member.
		/// </summary>
		public static LicenseType GetEquipmentLicense(string equipmentID)
		{

			try
			{

				if (string.IsNullOrEmpty(equipmentID))
				{
					return LicenseType.NoLicense;
				}

				//first look from the database
				EquipmentDB equipmentDB = new EquipmentDB();
				var eq = equipmentDB.GetEquipmentByID(int.Parse(equipmentID));

				// return something to kill the equipment
				if (eq == null)
				{
					return LicenseType.NoLicense;
				}

				var licenseData = eq.licenseLevel;
				// The XML namespace attribute is stripped so the stored XML deserializes into
				// EquipmentLicense.
				var decryptedlicenseData = SecurityHelper.Decrypt(licenseData).Replace("xmlns=\"http://schemas.datacontract.org/2004/07/Elleza.IXRORIO.Client.WPFClient.Model\"", "");
				EquipmentLicense eqLic = decryptedlicenseData.FromXml<EquipmentLicense>();
				// Enum.Parse cannot match a name containing a space, so the display text is mapped
				// to the member name.
				if (eqLic.License == "View Only")
					eqLic.License = "ViewOnly";
				var licType = Enum.Parse(typeof(LicenseType), eqLic.License, true);


				return (LicenseType)licType;



			}
			catch (Exception ex)
			{
				Elleza.DX.Common.Logging.DXLogger.Equipment(ex, equipmentID);
				return LicenseType.NoLicense;
			}
		}

		public static List<LicenseFeature> GetEquipmentLicenseFeatures(string equipmentID)
		{
			// This default is returned on every failure path. It is replaced only when the license
			// has a non-null Features list, and an empty list then yields an empty result.
			List<LicenseFeature> result = new List<LicenseFeature> { LicenseFeature.ScriptOnly }; // Default

            try
			{

				if (string.IsNullOrEmpty(equipmentID))
				{
					return result;
				}

				//first look from the database
				EquipmentDB equipmentDB = new EquipmentDB();
				var eq = equipmentDB.GetEquipmentByID(int.Parse(equipmentID));

				// return something to kill the equipment
				if (eq == null)
				{
					return result;
				}

				var licenseData = eq.licenseLevel;
				var decryptedlicenseData = SecurityHelper.Decrypt(licenseData).Replace("xmlns=\"http://schemas.datacontract.org/2004/07/Elleza.IXRORIO.Client.WPFClient.Model\"", "");
				EquipmentLicense eqLic = decryptedlicenseData.FromXml<EquipmentLicense>();
				if (eqLic.Features != null)
				{
						// Each stored name is mapped to an enum member name before a
						// case-insensitive parse. One unparsable name throws before result is
						// reassigned, so the catch still returns the default.
						result = eqLic.Features
								.Select(x => (LicenseFeature)Enum.Parse(typeof(LicenseFeature), LicenseEnums.GetLicenseFeatureNameFromTypeName(x), true))
								.ToList<LicenseFeature>();
				}


				return result;

			}
			catch (Exception ex)
			{
				Elleza.DX.Common.Logging.DXLogger.Equipment(ex, equipmentID);
				return result;
			}
		}

		/// <summary>
		/// License levels are tiered. Equipment holding a level accepts expressions at that level
		/// or below: ProExecute accepts BasicReadWrite and ProExecute but rejects
		/// HistoryAndDataStorage. ViewOnly accepts any expression level except NoLicense.
		/// </summary>
		public static bool ValidateEquipmentExpressionLicense(CExpressionWDC expression, LicenseType equipmentLicense)
		{

			var expressionLicense = Elleza.DX.Common.CCommonUtil.GetExpressionLicense(expression);
			// A non-empty stop message overrides the equipment license so the check below fails.
			if (!string.IsNullOrEmpty(StopCollectingDataErrorMsg))
				equipmentLicense = LicenseType.NoLicense;

			if (equipmentLicense == LicenseType.NoLicense || expressionLicense == LicenseType.NoLicense)
			{
				return false;
			}


			switch (equipmentLicense)
			{
				case LicenseType.BasicReadWrite:
					return (expressionLicense == LicenseType.BasicReadWrite);
				case LicenseType.ProExecute:
					return (expressionLicense == LicenseType.BasicReadWrite || expressionLicense == LicenseType.ProExecute);
				case LicenseType.HistoryAndDataStorage:
					return (expressionLicense == LicenseType.BasicReadWrite || expressionLicense == LicenseType.ProExecute || expressionLicense == LicenseType.HistoryAndDataStorage);
				case LicenseType.ViewOnly:
						return true;
				default:
					break;//won't be here...
			};


			return false;
		}

		/// <summary>
		/// The account license is checked for expiry first, and on expiry all started equipment is
		/// stopped and nothing else runs. The method then stops started equipment whose license is
		/// NoLicense. Pool limits are enforced only when the account license text changed or
		/// something was just stopped.
		/// </summary>
		public static void ValidateAccountEquipmentLicenses(string accountLicense, List<Elleza.IXRORIO.Core.DataContracts.Tenants.Equipment> newEquipments, List<Elleza.IXRORIO.Service.DXDB.Entities.Equipment> localEquipmentList)
		{
			string oldAccountLicense;
			SettingDB settingDB = new SettingDB();
			AppSetting setting = settingDB.GetSettingByKey("AccountLicense");
			oldAccountLicense = setting.appSettingValue;

			// Only equipment whose communication state is Opened counts as started.
			List<CCommandManager> lstStartedEquipments = Elleza.DX.Service.Communication.SCommandPool.GetEquipmentList()
																							 .Where(t => t.CommunicationState == Common.VPLCCommunicationState.Opened).ToList();
			g_prevStartedEquipments = lstStartedEquipments.Count;
			if (IsAccountLicenseExpired(accountLicense, localEquipmentList, lstStartedEquipments))
				return;

			// Preprocess arrays
			List<EqLic> lstEqLic = new List<EqLic>();
			foreach (var eq in newEquipments)
			{
				var lic = SecurityHelper.Decrypt(eq.LicenseLevel).FromXml<EquipmentLicense>();
				lic.Account = 0;    // Ignore account level license
				// Status starts false and is set true only for equipment found among the started
				// commands.
				lstEqLic.Add(new EqLic { EquipmentID = lic.ID, License = lic.License, Features = lic.Features , Status = false});

			}

			foreach (var startedEquipment in lstStartedEquipments)
			{
				//find the equipment and check the license level
				var eqLic = lstEqLic.FirstOrDefault(t => t.EquipmentID.ToString() == startedEquipment.EquipmentID);
				if (eqLic != null)
				{
                    eqLic.Status = true;
					eqLic.GUID = startedEquipment.GUID;
				}
			}

			// Then stop unlicensed equipments
			if (lstStartedEquipments != null && lstStartedEquipments.Count > 0)
			{
				foreach (var startedEquipment in lstStartedEquipments)
				{
					//find the equipment and check the license level
					var eqLic = lstEqLic.FirstOrDefault(t => t.EquipmentID.ToString() == startedEquipment.EquipmentID);
					if (eqLic != null)
					{
						eqLic.Status = true;
						eqLic.GUID = startedEquipment.GUID;
						// The license is compared with the enum member name text, so only the
						// exact spelling NoLicense matches.
						if(eqLic.License == LicenseType.NoLicense.ToString())
						{
							Elleza.DX.Service.Communication.SCommandPool.StopCommand(eqLic.GUID);
							g_prevStartedEquipments--;
						}
					}
				}
			}

			//lets not need to change the existing settings every time it runs
			if (oldAccountLicense == accountLicense && lstStartedEquipments.Count == g_prevStartedEquipments)
			{
				return;
			}

			setting.appSettingValue = accountLicense;
			settingDB.UpdateSetting(setting);

            // Get license pools
			var licenses = SecurityHelper.Decrypt(accountLicense).FromXml<List<KeyValuePair<string, long>>>();
			foreach (var license in licenses)
			{
                // Enable max usage of license A, B, C,
                string licName = license.Key;

                // Do not exceed the license allowed usage
                long licMax = license.Value;

				// Get the equipment that uses this license level
				var lstEQ = lstEqLic.Where(t => t.License == licName && t.Status == true).ToList();

				if (lstEQ.Count > licMax)
				{
					DXLogger.Debug(String.Format("Hearbeat service: Too few {0} licenses: {1} used, {2} allowed. Therefore:", licName, lstEQ.Count, licMax));
					// Stop equipments that exceedes the license amount
					for (int i = 0; i < (lstEQ.Count - licMax); i++)
					{
						Elleza.DX.Service.Communication.SCommandPool.StopCommand(lstEQ[i].GUID);
						g_prevStartedEquipments--;
						DXLogger.Debug(String.Format("   Equipment ID {0}, GUID {1} has been stopped.", lstEQ[i].EquipmentID, lstEQ[i].GUID));
					}
				}
			}
		}

		/// <summary>
		/// With no started equipment it returns false without decrypting. Otherwise, on expiry it
		/// stops every started command. It logs against the equipment name only when the ID parses
		/// and appears in the local list, and writes a debug line for each stopped command.
		/// </summary>
		private static bool IsAccountLicenseExpired(string p_accountLicense, List<Elleza.IXRORIO.Service.DXDB.Entities.Equipment> p_lstEquipment, List<CCommandManager> p_startedEquipments)
		{
			bool IsExpired = false;

			if (p_startedEquipments == null || p_startedEquipments.Count == 0)
			{
				return IsExpired;
			}

			IsExpired = IsAccountLicenseExpired(p_accountLicense);

			if (IsExpired)
			{
				foreach (CCommandManager equipment in p_startedEquipments)
				{
					//Stop the equipments
					Elleza.DX.Service.Communication.SCommandPool.StopCommand(equipment.GUID);

					int eqId = 0;
					if (int.TryParse(equipment.EquipmentID, out eqId))
					{
						var eq = p_lstEquipment.Where(x => x.equipmentID == eqId).FirstOrDefault();

						if (eq != null)
						{
							Elleza.DX.Common.Logging.DXLogger.Equipment("License has been Expired.", eq.equipmentName, Common.Logging.LogHelper.EquipmentAppenderType.Error, equipment.GUID);
						}
					}

					Elleza.DX.Common.Logging.DXLogger.Debug("License has been Expired Equipment ID " + equipment.EquipmentID + ", GUID " + equipment.GUID + " has been stopped.");
				}
			}

			return IsExpired;
		}

		/// <summary>
		/// Finds the EXPIRATION key case-insensitively and reads its value as Unix milliseconds
		/// compared with the current UTC time. A null list, a missing key or a value of 0 or less
		/// means not expired. For example, a value of 1000 is one second after 1970, so it has
		/// expired.
		/// </summary>
		public static bool IsAccountLicenseExpired(string p_accountLicense)
		{
			bool IsExpired = false;
			var licenses = SecurityHelper.Decrypt(p_accountLicense).FromXml<List<KeyValuePair<string, long>>>();

			if (licenses == null)
			{
				return IsExpired;
			}

			var expKeyValue = licenses.FirstOrDefault(x => x.Key.ToString().ToUpperInvariant().Equals("EXPIRATION"));

			// FirstOrDefault gives the default pair (null key, 0) when no key matches, so the
			// comparison detects a missing entry.
			if (!expKeyValue.Equals(new KeyValuePair<string, long>()) && expKeyValue.Value > 0)
			{
				IsExpired = (DateTimeOffset.FromUnixTimeMilliseconds(expKeyValue.Value).UtcDateTime < DateTime.UtcNow);
			}

			return IsExpired;
		}
	}
}
