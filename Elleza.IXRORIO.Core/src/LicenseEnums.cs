/*
 * Defines the license enums, whose members carry category, feature, status and description
 * attributes, and static lookups that read those attributes by reflection to translate between
 * license type names, feature names and feature descriptions. Most lookups list an enum's fields,
 * filter them on an attribute, parse each field name back to its value and key a dictionary by
 * that name. GetLicenseTypeNamesAndFeatureDescriptionsByActiveStatus builds on
 * GetLicenseFeatureNamesByActiveStatus, and GetLicenseTypeNameFromFeatureDescription chains two
 * lookups. LicenseType and LicenseFeature must therefore stay linked through each type's
 * LicenseFeatureAttribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Elleza.IXRORIO.Core
{
   public class LicenseEnums
   {
      #region enums
      #region LicenseType
      /// <summary>
      /// Values are implicit after None = 0: Bronze is 1, Platinum 4, the four CGTech members 5 to
      /// 8, Expiration 9 and SilverNoADSAdapter 16. Inserting a member shifts every later value.
      /// Each member needs both attributes, because the lookups below select members by them.
      /// </summary>
      public enum LicenseType
      {
         //level
         [LicenseCategoryAttribute( LicenseCategory.None )]
         [LicenseFeatureAttribute( LicenseFeature.None )]
         None = 0,
         [LicenseCategoryAttribute(LicenseCategory.Level)]
         [LicenseFeatureAttribute(LicenseFeature.None)]
         Bronze,
         [LicenseCategoryAttribute(LicenseCategory.Level)]
         [LicenseFeatureAttribute(LicenseFeature.None)]
         Silver,
         [LicenseCategoryAttribute(LicenseCategory.Level)]
         [LicenseFeatureAttribute(LicenseFeature.None)]
         Gold,
         [LicenseCategoryAttribute(LicenseCategory.Level)]
         [LicenseFeatureAttribute(LicenseFeature.None)]
         Platinum,
         //features
         [LicenseCategoryAttribute(LicenseCategory.Feature)]
         [LicenseFeatureAttribute(LicenseFeature.MaintenanceData)]
         CGTechVericutMaintenanceData,
         [LicenseCategoryAttribute(LicenseCategory.Feature)]
         [LicenseFeatureAttribute(LicenseFeature.DCIHistorical)]
         CGTechVericutPlayback,
         [LicenseCategoryAttribute(LicenseCategory.Feature)]
         [LicenseFeatureAttribute(LicenseFeature.DCIPrecheck)]
         CGTechVericutPrecheck,
         [LicenseCategoryAttribute(LicenseCategory.Feature)]
         [LicenseFeatureAttribute(LicenseFeature.DCIStreaming)]
         CGTechVericutStreaming,
         //temporally
         [LicenseCategoryAttribute(LicenseCategory.Temporally)]
         [LicenseFeatureAttribute(LicenseFeature.None)]
         Expiration,
         //level
         [LicenseCategoryAttribute(LicenseCategory.None)]
         [LicenseFeatureAttribute(LicenseFeature.None)]
         NoLicense,
         /// <summary>
         /// ViewOnly through SilverNoADSAdapter are Level members, so
         /// GetLicenseNamesByCategoryLevelOrNone returns them along with Bronze to Platinum and the
         /// None-category members None and NoLicense.
         /// </summary>
         [LicenseCategoryAttribute(LicenseCategory.Level)]
         [LicenseFeatureAttribute(LicenseFeature.None)]
         ViewOnly,
         [LicenseCategoryAttribute(LicenseCategory.Level)]
         [LicenseFeatureAttribute(LicenseFeature.None)]
         BasicReadWrite,
         [LicenseCategoryAttribute(LicenseCategory.Level)]
         [LicenseFeatureAttribute(LicenseFeature.None)]
         ProExecute,
         [LicenseCategoryAttribute(LicenseCategory.Level)]
         [LicenseFeatureAttribute(LicenseFeature.None)]
         HistoryAndDataStorage,
         [LicenseCategoryAttribute(LicenseCategory.Level)]
         [LicenseFeatureAttribute(LicenseFeature.None)]
         SilverADSAdapter,
         [LicenseCategoryAttribute(LicenseCategory.Level)]
         [LicenseFeatureAttribute(LicenseFeature.None)]
         SilverNoADSAdapter,
      }
      #endregion

      #region LicenseFeature

      /// <summary>
      /// Values are powers of two so they can be combined. Only members with a
      /// LicenseStatusAttribute and a non-empty Description can come out of
      /// GetLicenseFeatureNamesByActiveStatus, so ScriptOnly through XML_Interface never do.
      /// </summary>
      [Flags]
      public enum LicenseFeature
      {
         [Description( "" )]
         [LicenseStatusAttribute(LicenseStatus.Active)]
         None = 0,
         [Description( "CGTech VERICUT Precheck" )]
         [LicenseStatusAttribute(LicenseStatus.Active)]
         DCIPrecheck = 1,
         [Description( "CGTech VERICUT All Inclusive" )]
         [LicenseStatusAttribute(LicenseStatus.Active)]
         DCIStreaming = 2,
         [Description( "CGTech VERICUT Playback" )]
         [LicenseStatusAttribute(LicenseStatus.Inactive)]
         DCIHistorical = 4,
         [Description( "CGTech VERICUT Maintenance Data" )]
         [LicenseStatusAttribute(LicenseStatus.Inactive)]
         MaintenanceData = 8,
         ScriptOnly = 16,
         Basic = 32,
         DCI = 64,
         DCI_Standard_ReadData = 128,
         DataExchange = 256,
         DataSubscription = 512,
         IntelligentExchange = 1024,
         Playback = 2048,
         Program = 4096,
         ProgramData = 8192,
         ProgramSwapper = 16384,
         XML_Interface = 32768,
      }
      #endregion

      #region LicenseCategory
      public enum LicenseCategory
      {
         None = 0,
         Level = 1,
         Feature = 2,
         Temporally = 3
      }
      #endregion

      #region LicenseStatus
      /// <summary>
      /// Active is 0, so an uninitialized LicenseStatus reads as Active.
      /// </summary>
      public enum LicenseStatus
      {
         Active,
         Inactive
      }
      #endregion

      #region DCIEquipmentLicenseType
      /// <summary>
      /// Numbering starts at 1 with no zero member, so default(DCIEquipmentLicenseType) matches no
      /// named value.
      /// </summary>
      public enum DCIEquipmentLicenseType
      {
         Precheck = 1,
         Streaming = 2,
         VoyaSentry = 3,
         VoyaRanger = 4
      }
      #endregion

      #region methods

      /// <summary>
      /// Maps feature name to description for each LicenseFeature field whose status equals
      /// p_status and whose Description is non-empty. GetFields also yields the enum's public
      /// value__ instance field, which carries no attributes and is dropped by the filters. With
      /// Active the keys are DCIPrecheck and DCIStreaming; with Inactive they are DCIHistorical and
      /// MaintenanceData.
      /// </summary>
      public static Dictionary<string, string> GetLicenseFeatureNamesByActiveStatus(LicenseStatus p_status)
      {
         return typeof (LicenseFeature).GetFields()
            .Where(x => x.GetAttributes<LicenseStatusAttribute>().Any(y => y.Status == p_status))
            .Where(x => x.GetAttributes<DescriptionAttribute>().Any(y => !string.IsNullOrEmpty(y.Description)))
            .Select(x => (LicenseFeature)System.Enum.Parse(typeof (LicenseFeature), x.Name))
            .ToList()
            .Select(x => new KeyValuePair<string, string>(x.ToString(), x.GetDescription<LicenseFeature>()))
            .ToDictionary(x => x.Key, x => x.Value);
      }

      /// <summary>
      /// Keeps every LicenseType member except the four CGTech features and Expiration, keyed by
      /// member name. The value is whatever GetDescription returns for the member, since
      /// LicenseType members declare no Description attribute.
      /// </summary>
      public static Dictionary<string, string> GetLicenseNamesByCategoryLevelOrNone()
      {
         return typeof (LicenseType).GetFields()
             .Where(x => x.GetAttributes<LicenseCategoryAttribute>().Any(y => y.Category == LicenseCategory.Level || y.Category == LicenseCategory.None))
           .Select(x => (LicenseType)System.Enum.Parse(typeof(LicenseType), x.Name))
           .ToList()
           .Select(x => new KeyValuePair<string, string>(x.ToString(), x.GetDescription<LicenseType>()))
           .ToDictionary(x => x.Key, x => x.Value);
      }

      /// <summary>
      /// A LicenseType field is kept when the name of its LicenseFeatureAttribute feature is a key
      /// of the status lookup. Its value is the description whose key equals GetFeature for that
      /// type. With Active the keys are CGTechVericutPrecheck and CGTechVericutStreaming; with
      /// Inactive they are CGTechVericutPlayback and CGTechVericutMaintenanceData.
      /// </summary>
      public static Dictionary<string, string> GetLicenseTypeNamesAndFeatureDescriptionsByActiveStatus(LicenseStatus p_status)
      {
         var licenseTypeNames = GetLicenseFeatureNamesByActiveStatus(p_status);

         return typeof (LicenseType).GetFields()
            .Where(x => x.GetAttributes<LicenseFeatureAttribute>().Any(y => licenseTypeNames.Keys.Contains(y.Feature.ToString())))
            .Select(x => (LicenseType)System.Enum.Parse(typeof(LicenseType), x.Name))
            .ToList()
            .Select(x => new KeyValuePair<string, string>(x.ToString(), licenseTypeNames.First(y => y.Key == x.GetFeature<LicenseType>()).Value))
            .ToDictionary(x => x.Key, x => x.Value);
      }

      /// <summary>
      /// Matches descriptions exactly. When nothing matches, FirstOrDefault yields
      /// default(LicenseFeature), which is 0, so the result is "None".
      /// </summary>
      public static string GetLicenseFeatureNameFromDescription(string p_description)
      {
         return
            System.Enum.GetValues(typeof (LicenseFeature))
                .Cast<LicenseFeature>()
                .FirstOrDefault(x => x.GetDescription<LicenseFeature>() == p_description)
                .ToString();
      }

      /// <summary>
      /// Returns the name of the first LicenseType field whose feature name equals p_name, so
      /// "DCIStreaming" gives "CGTechVericutStreaming". p_name must be a feature attached to some
      /// field, because Name is read straight from the FirstOrDefault result.
      /// </summary>
      public static string GetLicenseTypeNameFromFeatureName(string p_name)
      {
         return ((LicenseType)System.Enum.Parse(typeof(LicenseType), typeof (LicenseType).GetFields()
            .FirstOrDefault(x => x.GetAttributes<LicenseFeatureAttribute>().Any(y => y.Feature.ToString() == p_name)).Name)).ToString();
      }

      /// <summary>
      /// Parsing ignores case, so "cgtechvericutprecheck" is accepted. Enum.Parse throws
      /// ArgumentException for a name that is no LicenseType member.
      /// </summary>
      public static string GetLicenseFeatureNameFromTypeName(string p_name)
      {
         return
            ((LicenseType)System.Enum.Parse(typeof (LicenseType), p_name, true)).GetFeature<LicenseType>();
      }

      /// <summary>
      /// Description to feature name first, then feature name to the first LicenseType that carries
      /// it.
      /// </summary>
      public static string GetLicenseTypeNameFromFeatureDescription(string p_description)
      {
         return GetLicenseTypeNameFromFeatureName(GetLicenseFeatureNameFromDescription(p_description));
      }
      #endregion
      #endregion

   }
}
