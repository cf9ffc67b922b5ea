/*
 * Computes parts-per-hour figures from a cycle time and a time window. CalcPPH derives the rate,
 * calls CalcPPHPlan for the planned count and turns an actual count into a percentage of plan. The
 * remaining helpers pick a start time or round a value.
 */
using System;

namespace Elleza.IXRORIO.Core;

public class PPHHelper {
  /// <summary>
  /// Returns all three values null unless the cycle time is positive. A missing stop time means
  /// now. Example: cycle 2, a 3600 s window, 600 s downtime, 20 parts gives PPH 30, plan 25 and
  /// percent 80.0.
  /// </summary>
  public static DataContracts.Generic.PartsPerHourData CalcPPH(decimal? p_cycleTime, DateTimeOffset p_partStart, double p_downTimeSum, int p_activePartNumberCount, DateTimeOffset? p_partStop = null) {
    var v_result = new DataContracts.Generic.PartsPerHourData() {
      PPH = null,
      PPHPlan = null,
      PPHPct = null
    };

    if (p_cycleTime != null && p_cycleTime > 0) {
      if (p_partStop == null) {
        p_partStop = DateTimeOffset.Now;
      }

      v_result.PPH = (60d) / (double)p_cycleTime.Value;

      //Plan
      v_result.PPHPlan = CalcPPHPlan(p_cycleTime, p_partStart, p_partStop, p_downTimeSum);

      if (v_result.PPHPlan != 0) {
        //Performance
        v_result.PPHPct = (p_activePartNumberCount / (double)v_result.PPHPlan) * 100;
        v_result.PPHPct = System.Math.Round(v_result.PPHPct.Value, 1);
      } else {
        // A plan of 0 gives 0 percent and avoids dividing by zero.
        v_result.PPHPct = 0;
      }
    }

    return v_result;
  }

  /// <summary>
  /// Net seconds divided by 60 and by the cycle time, so the cycle time counts as minutes per part.
  /// The int cast drops the fraction. p_partStop must be set here, which CalcPPH ensures.
  /// </summary>
  public static int? CalcPPHPlan(decimal? p_cycleTime, DateTimeOffset p_partStart, DateTimeOffset? p_partStop, double p_downTimeSum) {
    int? v_result = null;
    if (p_cycleTime == null || p_cycleTime == 0) {
      return v_result;
    }

    var v_totalSeconds = (p_partStop!.Value - p_partStart).TotalSeconds - p_downTimeSum;

    v_result = (int)(v_totalSeconds / 60d / (double)p_cycleTime.Value);
    return v_result;
  }

  /// <summary>
  /// Returns the later of the part start and the shift start, or the shift start when the part
  /// start is null. On a tie the shift start wins, so its offset is kept.
  /// </summary>
  public static DateTimeOffset CalcPartStartUseDateOffset(DateTimeOffset? p_partStart, DateTimeOffset p_shiftStart) {
    DateTimeOffset? v_partStartUse = p_partStart;
    if (v_partStartUse == null) {
      v_partStartUse = p_shiftStart;
    }
    else {
      if (p_shiftStart >= v_partStartUse) {
        v_partStartUse = p_shiftStart;
      }
    }

    return v_partStartUse.Value;
  }

  public static DateTime CalcPartStartUseDate(DateTime? p_partStart, DateTime p_shiftStart) {
    DateTime? v_partStartUse = p_partStart;
    if (v_partStartUse == null) {
      v_partStartUse = p_shiftStart;
    }
    else {
      if (p_shiftStart >= v_partStartUse) {
        v_partStartUse = p_shiftStart;
      }
    }

    return v_partStartUse.Value;
  }

  /// <summary>
  /// Math.Round without a MidpointRounding argument rounds halves to even.
  /// </summary>
  public static double GetRounded(double p_dValue, int p_decimals) {
    double v_value = System.Math.Round(p_dValue, p_decimals);
    return v_value;
  }
}
