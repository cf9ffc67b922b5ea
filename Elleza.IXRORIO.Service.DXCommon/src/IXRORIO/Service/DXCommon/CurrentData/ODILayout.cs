/*
 * Describes the card layout of one equipment's current-data display. It exposes a full card and a
 * data-only card, each filled with default mappings the first time it is read. Each mapping's
 * ResourceKey and MappingId come from attributes on the Mappings enum, read through reflection by
 * GetResourceKey and GetMappingId, and GetMappingsFromMappingId does the reverse lookup. The
 * display mode given to the constructor decides whether the full card's plan and percentage labels
 * use per-hour or per-minute keys, and that choice is applied on every read of EquipmentCard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
    [DataContract]
    public class ODILayout
    {
        #region -- properties ---------------------------------------------
        private IList<CardMapping> g_EquipmentCard;
        private IList<CardMapping> g_EquipmentCardDataOnly;
        /// <summary>
        /// When DataContract deserialization creates the object, no constructor runs, so this stays
        /// null and setLabelsForDisplayAs leaves the labels unchanged.
        /// </summary>
        private string m_displayAs;

        [DataMember(EmitDefaultValue = false)]
        public int EquipmentID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<CardMapping> EquipmentCard
        {
            // Serialization reads this getter too, so the property is never null, and a layout
            // with no assigned card serializes with the ten default entries.
            get
            {
                // Construct default layout
                if (g_EquipmentCard == null)
                {
                    // The position and priority of each default entry equal its enum value, 1 to
                    // 10, in the order listed.
                    g_EquipmentCard = new List<CardMapping>();
                    g_EquipmentCard.Add(CreateCardMapping(ODILayout.Mappings.EquipmentStatus, 1, 1));
                    g_EquipmentCard.Add(CreateCardMapping(ODILayout.Mappings.EquipmentStatusDuration, 2, 2));
                    g_EquipmentCard.Add(CreateCardMapping(ODILayout.Mappings.EquipmentStatusStartTime, 3, 3));
                    g_EquipmentCard.Add(CreateCardMapping(ODILayout.Mappings.User, 4, 4));
                    g_EquipmentCard.Add(CreateCardMapping(ODILayout.Mappings.PartNumber, 5, 5));
                    g_EquipmentCard.Add(CreateCardMapping(ODILayout.Mappings.WorkOrder, 6, 6));
                    g_EquipmentCard.Add(CreateCardMapping(ODILayout.Mappings.PPHPlan, 7, 7));
                    g_EquipmentCard.Add(CreateCardMapping(ODILayout.Mappings.GoodParts, 8, 8));
                    g_EquipmentCard.Add(CreateCardMapping(ODILayout.Mappings.PPHPct, 9, 9));
                    g_EquipmentCard.Add(CreateCardMapping(ODILayout.Mappings.ScrapParts, 10, 10));
                }

                // Runs on every read, so a list assigned through the setter is rewritten in place
                // to match this instance's display mode.
                setLabelsForDisplayAs();

                return g_EquipmentCard;
            }
            set
            {
                g_EquipmentCard = value;
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public IList<CardMapping> EquipmentDataOnlyCard
        {
            get
            {
                // Uses the Id-only builder, so these entries have no ResourceKey. Duration comes
                // before status here, the reverse of their order on the full card.
                if(g_EquipmentCardDataOnly == null)
                {
                    g_EquipmentCardDataOnly = new List<CardMapping>();
                    g_EquipmentCardDataOnly.Add(CreateCardMappingIdOnly(ODILayout.Mappings.EquipmentStatusDuration, 1, 1));
                    g_EquipmentCardDataOnly.Add(CreateCardMappingIdOnly(ODILayout.Mappings.EquipmentStatus, 2, 2));
                }
                return g_EquipmentCardDataOnly;
            }
            set
            {
                g_EquipmentCardDataOnly = value;
            }
        }
        #endregion -- properties ---------------------------------------------

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_equipmentId"></param>
        /// <param name="p_displayAs"></param>
        public ODILayout(int p_equipmentId, string p_displayAs) : this(p_displayAs)
        {
            EquipmentID = p_equipmentId;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_displayAs"></param>
        public ODILayout(string p_displayAs)
        {
            // Example: null or "" becomes PPHDisplayAs.Hour.ToString(). Any other text is kept as
            // given, and a value matching neither Hour nor Minute leaves the labels untouched.
            m_displayAs = string.IsNullOrEmpty(p_displayAs) ? PPHDisplayAs.Hour.ToString() : p_displayAs;
        }

        /// <summary>
        /// Sets the labels for PPS or PPM depending on the selected equipment's configuration
        /// </summary>
        private void setLabelsForDisplayAs()
        {
            // The PPH keys are found by comparing with enum names, which works because the
            // ResourceKey attributes of PPHPlan and PPHPct equal those names.
            if (m_displayAs == PPHDisplayAs.Minute.ToString())
            {
                // The percentage key is switched only when a plan entry is present, so a card
                // holding PPHPct without PPHPlan keeps its per-hour label.
                if (g_EquipmentCard.Any(x => x.ResourceKey == ODILayout.Mappings.PPHPlan.ToString()))
                {
                    // ToList forces the Select lambdas to run; the resulting list is discarded,
                    // and only the in-place ResourceKey changes matter. Example: under Minute,
                    // PPHPlan becomes PPMPlan and PPHPct becomes PPMPct.
                    g_EquipmentCard.Where(x => x.ResourceKey == ODILayout.Mappings.PPHPlan.ToString()).Select(x =>
                    {
                        x.ResourceKey = "PPMPlan";
                        return x;
                    }).ToList();

                    g_EquipmentCard.Where(x => x.ResourceKey == ODILayout.Mappings.PPHPct.ToString()).Select(x =>
                    {
                        x.ResourceKey = "PPMPct";
                        return x;
                    }).ToList();
                }
            }
            else if (m_displayAs == PPHDisplayAs.Hour.ToString())
            {
                // Reverses the Minute rewrite for lists that arrive with per-minute keys, under
                // the same plan-first condition.
                if (g_EquipmentCard.Any(x => x.ResourceKey == "PPMPlan"))
                {
                    g_EquipmentCard.Where(x => x.ResourceKey == "PPMPlan").Select(x =>
                    {
                        x.ResourceKey = ODILayout.Mappings.PPHPlan.ToString();
                        return x;
                    }).ToList();

                    g_EquipmentCard.Where(x => x.ResourceKey == "PPMPct").Select(x =>
                    {
                        x.ResourceKey = ODILayout.Mappings.PPHPct.ToString();
                        return x;
                    }).ToList();
                }
            }
        }

        /// <summary>
        /// Constructs the cardmapping object per individual OEE Status
        /// </summary>
        /// <param name="p_Mapping"></param>
        /// <param name="p_Position"></param>
        /// <param name="p_Priority"></param>
        /// <returns></returns>
        public static CardMapping CreateCardMapping(ODILayout.Mappings p_Mapping, int p_Position, int p_Priority)
        {
            // Sets position, priority and MappingId first, then adds the label key. For PartNumber
            // this gives ResourceKey StatusType.PartNumber and MappingId
            // PartNumberData.partNumber.
            var objectToReturn = ODILayout.CreateCardMappingIdOnly(p_Mapping, p_Position, p_Priority);
            objectToReturn.ResourceKey = GetResourceKey(p_Mapping);
            return objectToReturn;
        }

        /// <summary>
        /// Constructs the cardmapping object per individual OEE Status - ID ONLY
        /// </summary>
        /// <param name="p_Mapping"></param>
        /// <param name="p_Position"></param>
        /// <param name="p_Priority"></param>
        /// <returns></returns>
        public static CardMapping CreateCardMappingIdOnly(ODILayout.Mappings p_Mapping, int p_Position, int p_Priority)
        {
            // ResourceKey is left unset here.
            return new CardMapping()
            {
                Position = p_Position,
                Priority = p_Priority,
                MappingId = ODILayout.GetMappingId(p_Mapping)
            };
        }

        /// <summary>
        /// Get's the Resource Key for the passed enum
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="p_enumValue"></param>
        /// <returns></returns>
        public static string GetResourceKey<T>(T p_enumValue) where T : struct
        {
            // The struct constraint admits any value type, so the enum check happens at run time;
            // passing an int throws ArgumentException.
            Type enumType = p_enumValue.GetType();
            if (!enumType.IsEnum)
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");

            //Tries to find a ResourceKeyAttribute for enum value
            var memberInfo = enumType.GetMember(p_enumValue.ToString());
            // GetMember looks up the value's name. An undefined value such as (Mappings)99 prints
            // as 99, finds no member, and falls through to return the text 99.
            if (memberInfo != null && memberInfo.Length > 0)
            {
                var attrib = memberInfo[0].GetCustomAttributes(typeof(ResourceKeyAttribute), false);
                if (attrib != null && attrib.Length > 0)
                {
                    // Only the first ResourceKeyAttribute is used, and inherited attributes are
                    // not searched.
                    return ((ResourceKeyAttribute)attrib[0]).Name;
                }
            }

            //we will return the original value back...
            return p_enumValue.ToString();
        }

        /// <summary>
        /// Retrieves the MappingId of the passed enum.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="p_enumValue"></param>
        /// <returns></returns>
        public static string GetMappingId<T>(T p_enumValue) where T : struct
        {
            // Same lookup as GetResourceKey, but it reads MappingIdAttribute. NONE has no
            // attribute, so it maps to the text NONE.
            Type enumType = p_enumValue.GetType();
            if (!enumType.IsEnum)
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");

            //Tries to find a MappingIdAttribute for enum value
            var memberInfo = enumType.GetMember(p_enumValue.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                var attrib = memberInfo[0].GetCustomAttributes(typeof(MappingIdAttribute), false);
                if (attrib != null && attrib.Length > 0)
                {
                    return ((MappingIdAttribute)attrib[0]).Name;
                }
            }

            //we will return the original value back...
            return p_enumValue.ToString();
        }

        /// <summary>
        /// Convert the passed string into an ODO Mapping enum
        /// </summary>
        /// <param name="p_mappingId">The string value to check against the ODO enum</param>
        /// <returns>The ODO enum that matches the string value</returns>
        public static ODILayout.Mappings GetMappingsFromMappingId(string p_mappingId)
        {
            // Null or empty input maps straight to NONE without scanning.
            if (string.IsNullOrEmpty(p_mappingId))
                return ODILayout.Mappings.NONE;

            // Scans every enum value and compares MappingId attributes ignoring case, so
            // partnumberdata.PARTNUMBER yields PartNumber. NONE has no attribute and is skipped,
            // so any unmatched text falls through to NONE.
            foreach(ODILayout.Mappings enumVal in Enum.GetValues(typeof(ODILayout.Mappings)))
            {
                var memberInfo = enumVal.GetType().GetMember(enumVal.ToString());
                if (memberInfo != null && memberInfo.Length > 0)
                {
                    var attrib = memberInfo[0].GetCustomAttributes(typeof(MappingIdAttribute), false);
                    if (attrib != null && attrib.Length > 0)
                    {
                        if(string.Compare(((MappingIdAttribute)attrib[0]).Name, p_mappingId, true) == 0)
                        {
                            return enumVal;
                        }

                    }
                }
            }

            return ODILayout.Mappings.NONE;
        }
        #region ------------------------------------- Enums ---------------------------------------- 

        /// <summary>
        /// Enum of the current data fields for the ODI
        /// </summary>
        public enum Mappings
        {
            /// <summary>
            /// Has no attributes; it is the fallback that GetMappingsFromMappingId returns.
            /// </summary>
            NONE = 0,

            [ResourceKeyAttribute("Status"), MappingId("EquipmentStatus.SpecificStatus")]		        //EquipmentStatusCode
            EquipmentStatus = 1,

            [ResourceKeyAttribute("StatusDuration"), MappingId("EquipmentStatus.Duration")]		    //EquipmentStatusTime
            EquipmentStatusDuration = 2,

            [ResourceKeyAttribute("StatusStartTime"), MappingId("EquipmentStatus.StartTime")]		    //EquipmentStatusTime
            EquipmentStatusStartTime = 3,

            [ResourceKeyAttribute("User"), MappingId("UserData.ActiveUserName")]                             //UserNumberName
            User = 4,

            [ResourceKeyAttribute("StatusType.PartNumber"), MappingId("PartNumberData.partNumber")]	//PartNumberName
            PartNumber = 5,

            [ResourceKeyAttribute("WorkOrder"), MappingId("WorkOrderData.WorkOrderNumber")]		    //WorkOrderNumber
            WorkOrder = 6,

            [ResourceKeyAttribute("PPHPlan"), MappingId("PPHData.PPHPlan")]			                //Current Parts Per hour
            PPHPlan = 7,

            [ResourceKeyAttribute("GoodParts"), MappingId("PartNumberData.GoodPartCount")]                   //Good Parts Count
            GoodParts = 8,

            [ResourceKeyAttribute("PPHPct"), MappingId("PPHData.PPHPct")]                      //Parts Per hour Percent
            PPHPct = 9,

            [ResourceKeyAttribute("ScrapParts"), MappingId("PartNumberData.ScrapPartCount")]                          //Scrap Parts Count
            ScrapParts = 10
        }

        #endregion

    }
}
