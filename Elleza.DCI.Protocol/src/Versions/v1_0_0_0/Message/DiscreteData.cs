/*
 * Holds one snapshot of controller state: text fields plus sequences of alarms, axis values and
 * spindle readings, written to JSON in a fixed key order. HasData reports whether any field
 * carries a value. AddDataFrom merges a newer snapshot into this one. Text fields take the
 * incoming non-empty value, while sequences are appended to what is already held, so repeated
 * merges build up collection entries. A subscription list can limit which fields are merged, and
 * CheckVersion tests whether a subscription item falls within a protocol version's bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
   #region DiscreteData
   public class DiscreteData
   {
      #region Json Props

      /// <summary>
      /// Orders 1 through 30 fix the key order in the JSON output. NullValueHandling.Include writes
      /// a null property as a JSON null, so each key appears even when the controller reported
      /// nothing for it.
      /// </summary>
      [JsonProperty(Order= 1, NullValueHandling = NullValueHandling.Include)]
      public IEnumerable<Alarm> ActiveAlarms { get; set; }

      [JsonProperty(Order = 2, NullValueHandling = NullValueHandling.Include)]
      public string PathFeedRate { get; set; }

      [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Include)]
      public string AxisFeedType { get; set; }

      /// <summary>
      /// The property shares its name with its element type; inside generic arguments such as the
      /// one in AddDataFrom, the name resolves to the type.
      /// </summary>
      [JsonProperty(Order = 4, NullValueHandling = NullValueHandling.Include)]
      public IEnumerable<AxisPositions> AxisPositions { get; set; }

      [JsonProperty(Order = 5, NullValueHandling = NullValueHandling.Include)]
      public string EstopState { get; set; }

      [JsonProperty(Order = 6, NullValueHandling = NullValueHandling.Include)]
      public string FeedRateOverride { get; set; }

      [JsonProperty(Order = 7, NullValueHandling = NullValueHandling.Include)]
      public string Line { get; set; }

      [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Include)]
      public string LineNumber { get; set; }

      [JsonProperty(Order = 9, NullValueHandling = NullValueHandling.Include)]
      public string MainProgram { get; set; }

      [JsonProperty(Order = 10, NullValueHandling = NullValueHandling.Include)]
      public string ControllerMode { get; set; }

      [JsonProperty(Order = 11, NullValueHandling = NullValueHandling.Include)]
      public string RapidOverride { get; set; }

      [JsonProperty(Order = 12, NullValueHandling = NullValueHandling.Include)]
      public string RunningState { get; set; }

      [JsonProperty(Order = 13, NullValueHandling = NullValueHandling.Include)]
      public IEnumerable<string> SpindleDirections { get; set; }

      [JsonProperty(Order = 14, NullValueHandling = NullValueHandling.Include)]
      public IEnumerable<string> SpindleLoads { get; set; }

      [JsonProperty(Order = 15, NullValueHandling = NullValueHandling.Include)]
      public IEnumerable<string> SpindleOverrides { get; set; }

      [JsonProperty(Order = 16, NullValueHandling = NullValueHandling.Include)]
      public IEnumerable<string> SpindleSpeeds { get; set; }

      [JsonProperty(Order = 17, NullValueHandling = NullValueHandling.Include)]
      public string SubProgram { get; set; }

      [JsonProperty(Order = 18, NullValueHandling = NullValueHandling.Include)]
      public string ToolId { get; set; }

      [JsonProperty(Order = 19, NullValueHandling = NullValueHandling.Include)]
      public string ToolLengthOffset { get; set; }

      [JsonProperty(Order = 20, NullValueHandling = NullValueHandling.Include)]
      public string ToolDiameterOffset { get; set; }

      [JsonProperty(Order = 21, NullValueHandling = NullValueHandling.Include)]
      public string WorkOffset { get; set; }

      [JsonProperty(Order = 22, NullValueHandling = NullValueHandling.Include)]
      public string CycleStatus { get; set; }

      [JsonProperty(Order = 23, NullValueHandling = NullValueHandling.Include)]
      public IEnumerable<AxisFeedrate> AxisFeedRates { get; set; }

      [JsonProperty(Order = 24, NullValueHandling = NullValueHandling.Include)]
      public string SingleBlock { get; set; }

      [JsonProperty(Order = 25, NullValueHandling = NullValueHandling.Include)]
      public string BlockSkip { get; set; }

      [JsonProperty(Order = 26, NullValueHandling = NullValueHandling.Include)]
      public string CoolantOnOff { get; set; }

      /// <summary>
      /// Unlike every other property here, OptionalStop uses NullValueHandling.Ignore, so its key
      /// is left out of the JSON entirely when the value is null.
      /// </summary>
      [JsonProperty(Order = 27, NullValueHandling = NullValueHandling.Ignore)]
      public string OptionalStop { get; set; }

      [JsonProperty(Order = 28, NullValueHandling = NullValueHandling.Include)]
      public string DryRun { get; set; }

      [JsonProperty(Order = 29, NullValueHandling = NullValueHandling.Include)]
      public string ProgramStop { get; set; }

      [JsonProperty(Order = 30, NullValueHandling = NullValueHandling.Include)]
      public string ProgramName { get; set; }

      #endregion

      /// <summary>
      /// This value is computed from the other properties and is marked JsonIgnore, so it never
      /// appears in serialized output.
      /// </summary>
      [JsonIgnore]
      public virtual bool HasData
      {
         get
         {
            // A sequence counts as empty when it is null or has no elements, because a null
            // ?.Any() result is not equal to true. A string counts as empty when it is null or "".
            // For example, a snapshot whose only value is ToolId = "" gives false, while one
            // holding SpindleSpeeds = ["0"] gives true.
            if (ActiveAlarms?.Any() != true && String.IsNullOrEmpty(PathFeedRate) && AxisFeedRates?.Any() != true &&
                String.IsNullOrEmpty(AxisFeedType) && AxisPositions?.Any() != true && String.IsNullOrEmpty(BlockSkip) &&
                String.IsNullOrEmpty(ControllerMode) && String.IsNullOrEmpty(CoolantOnOff) && String.IsNullOrEmpty(CycleStatus) && String.IsNullOrEmpty(DryRun) &&
                String.IsNullOrEmpty(EstopState) && String.IsNullOrEmpty(FeedRateOverride) && String.IsNullOrEmpty(Line) && String.IsNullOrEmpty(LineNumber) &&
                String.IsNullOrEmpty(MainProgram) && String.IsNullOrEmpty(OptionalStop) && String.IsNullOrEmpty(ProgramName) && String.IsNullOrEmpty(ProgramStop) &&
                String.IsNullOrEmpty(RapidOverride) && String.IsNullOrEmpty(RunningState) && String.IsNullOrEmpty(SingleBlock) &&
                SpindleDirections?.Any() != true && SpindleLoads?.Any() != true && SpindleOverrides?.Any() != true && SpindleSpeeds?.Any() != true && String.IsNullOrEmpty(SubProgram) &&
                String.IsNullOrEmpty(ToolId) && String.IsNullOrEmpty(ToolLengthOffset) && String.IsNullOrEmpty(ToolDiameterOffset) && String.IsNullOrEmpty(WorkOffset))
               return false;
            // This is reached as soon as any single field in the condition above holds a value.
            return true;
         }
      }

      /// <summary>
      /// When p_items is null, every field is eligible to merge. Otherwise a field is copied only
      /// if its matching subscription item is in p_items. If p_discrete is null, each
      /// null-conditional test yields null or false, so nothing changes.
      /// </summary>
      public virtual void AddDataFrom(DiscreteData p_discrete, IEnumerable<DCIStreamedDataSubscription> p_items = null)
      {
         // When the source sequence is null, Count() is skipped and null > 0 is false. A non-null
         // sequence is fully enumerated here to count it, and enumerated again when it is
         // concatenated.
         if (p_discrete?.ActiveAlarms?.Count() > 0 && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.ActiveAlarms)))
         {
            // Enumerable.Concat throws on a null first sequence, so an empty list is put in place
            // before appending.
            if (ActiveAlarms == null)
               ActiveAlarms = new List<Alarm>();

            // Concat is deferred, so the property becomes a chained view over both sequences
            // rather than a copied list. Enumerating it later reads the source collections as they
            // are at that time, and each further merge wraps one more layer.
            ActiveAlarms = ActiveAlarms.Concat(p_discrete.ActiveAlarms);
         }

         // A text field is overwritten only by a non-empty incoming value, so a null or "" can
         // never clear what is held. For example, if the current value is "100" and the incoming
         // value is "", the field stays "100". Subscription item names do not always match field
         // names; here PathFeedRate is gated by PathFeedRates.
         if (!String.IsNullOrEmpty(p_discrete?.PathFeedRate) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.PathFeedRates)))
            PathFeedRate = p_discrete.PathFeedRate;

         if (p_discrete?.AxisFeedRates?.Count() > 0 && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.AxisFeedRates)))
         {
            if (AxisFeedRates == null)
               AxisFeedRates = new List<AxisFeedrate>();

            AxisFeedRates = AxisFeedRates.Concat(p_discrete.AxisFeedRates);
         }

         if (!String.IsNullOrEmpty(p_discrete?.AxisFeedType) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.AxisFeedType)))
            AxisFeedType = p_discrete.AxisFeedType;

         if (p_discrete?.AxisPositions?.Count() > 0 && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.AxisPositions)))
         {
            // Inside the generic argument, AxisPositions names the element type, not the property.
            if (AxisPositions == null)
               AxisPositions = new List<AxisPositions>();

            AxisPositions = AxisPositions.Concat(p_discrete.AxisPositions);
         }

         if (!String.IsNullOrEmpty(p_discrete?.BlockSkip) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.BlockSkip)))
            BlockSkip = p_discrete.BlockSkip;

         if (!String.IsNullOrEmpty(p_discrete?.ControllerMode) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.ControllerMode)))
            ControllerMode = p_discrete.ControllerMode;

         if (!String.IsNullOrEmpty(p_discrete?.CoolantOnOff) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.CoolantOnOff)))
            CoolantOnOff = p_discrete.CoolantOnOff;

         if (!String.IsNullOrEmpty(p_discrete?.CycleStatus) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.CycleStatus)))
            CycleStatus = p_discrete.CycleStatus;

         if (!String.IsNullOrEmpty(p_discrete?.DryRun) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.DryRun)))
            DryRun = p_discrete.DryRun;

         if (!String.IsNullOrEmpty(p_discrete?.EstopState) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.EstopState)))
            EstopState = p_discrete.EstopState;

         // FeedRateOverride is gated by the plural FeedRateOverrides item.
         if (!String.IsNullOrEmpty(p_discrete?.FeedRateOverride) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.FeedRateOverrides)))
            FeedRateOverride = p_discrete.FeedRateOverride;

         if (!String.IsNullOrEmpty(p_discrete?.Line) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.Line)))
            Line = p_discrete.Line;

         if (!String.IsNullOrEmpty(p_discrete?.LineNumber) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.LineNumber)))
            LineNumber = p_discrete.LineNumber;

         if (!String.IsNullOrEmpty(p_discrete?.MainProgram) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.MainProgram)))
            MainProgram = p_discrete.MainProgram;

         if (!String.IsNullOrEmpty(p_discrete?.OptionalStop) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.OptionalStop)))
            OptionalStop = p_discrete.OptionalStop;

         if (!String.IsNullOrEmpty(p_discrete?.ProgramName) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.ProgramName)))
            ProgramName = p_discrete.ProgramName;

         if (!String.IsNullOrEmpty(p_discrete?.ProgramStop) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.ProgramStop)))
            ProgramStop = p_discrete.ProgramStop;

         if (!String.IsNullOrEmpty(p_discrete?.RapidOverride) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.RapidOverride)))
            RapidOverride = p_discrete.RapidOverride;

         if (!String.IsNullOrEmpty(p_discrete?.RunningState) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.RunningState)))
            RunningState = p_discrete.RunningState;

         if (!String.IsNullOrEmpty(p_discrete?.SingleBlock) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.SingleBlock)))
            SingleBlock = p_discrete.SingleBlock;

         // The four spindle sequences follow the same append rule as the alarms. Entries from
         // successive merges stack up in merge order instead of replacing earlier readings.
         if (p_discrete?.SpindleDirections?.Count() > 0 && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.SpindleDirections)))
         {
            if (SpindleDirections == null)
               SpindleDirections = new List<string>();

            SpindleDirections = SpindleDirections.Concat(p_discrete.SpindleDirections);
         }

         if (p_discrete?.SpindleLoads?.Count() > 0 && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.SpindleLoads)))
         {
            if (SpindleLoads == null)
               SpindleLoads = new List<string>();

            SpindleLoads = SpindleLoads.Concat(p_discrete.SpindleLoads);
         }

         if (p_discrete?.SpindleOverrides?.Count() > 0 && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.SpindleOverrides)))
         {
            if (SpindleOverrides == null)
               SpindleOverrides = new List<string>();

            SpindleOverrides = SpindleOverrides.Concat(p_discrete.SpindleOverrides);
         }

         if (p_discrete?.SpindleSpeeds?.Count() > 0 && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.SpindleSpeeds)))
         {
            if (SpindleSpeeds == null)
               SpindleSpeeds = new List<string>();

            SpindleSpeeds = SpindleSpeeds.Concat(p_discrete.SpindleSpeeds);
         }

         if (!String.IsNullOrEmpty(p_discrete?.SubProgram) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.SubProgram)))
            SubProgram = p_discrete.SubProgram;

         if (!String.IsNullOrEmpty(p_discrete?.ToolId) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.ToolId)))
            ToolId = p_discrete.ToolId;

         // ToolLengthOffset here and ToolDiameterOffset below are both gated by the single
         // ToolOffsets item, so that one subscription brings in both offsets.
         if (!String.IsNullOrEmpty(p_discrete?.ToolLengthOffset) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.ToolOffsets)))
            ToolLengthOffset = p_discrete.ToolLengthOffset;

         if (!String.IsNullOrEmpty(p_discrete?.ToolDiameterOffset) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.ToolOffsets)))
            ToolDiameterOffset = p_discrete.ToolDiameterOffset;

         // WorkOffset is gated by the plural WorkOffsets item.
         if (!String.IsNullOrEmpty(p_discrete?.WorkOffset) && (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.WorkOffsets)))
            WorkOffset = p_discrete.WorkOffset;
      }

      public static bool CheckVersion(DCIStreamedDataSubscription p_enum, Version p_version)
      {
         return p_version >= p_enum.GetMinimumVersion() && p_version <= p_enum.GetMaximumVersion();
      }
   }
   #endregion
}
