using System;

namespace Elleza.IXRORIO.Service.DXCommon.Heidenhain
{

    /// <summary>
    /// One entry of the control's tool table. Non-nullable numbers and flags read as 0 or false
    /// when not filled, so a real zero cannot be told from a missing value. The nullable members
    /// (RadiusOffset, SpindleSpeedMax, AFC levels, LastCallDateTime, ReplacementToolNumber,
    /// TouchProbeNumber) keep "not set" distinct from zero. Wear limits (the Delta fields),
    /// sensitivities (LTOL/RTOL/R2TOL) and breakage limits (LBREAK/RBREAK) are separate fields;
    /// keep them apart when mapping.
    /// </summary>
    public class HeidenhainToolInfo
    {
        //
        // Zusammenfassung:
        //     Toolnummer
        public int id { get; set; }
        //
        // Zusammenfassung:
        //     Toolname
        public string Name { get; set; }
        //
        // Zusammenfassung:
        //     Länge
        public double Length { get; set; }
        //
        // Zusammenfassung:
        //     Radius
        public double Radius { get; set; }
        //
        // Zusammenfassung:
        //     Radius2 Torusfräser
        public double RadiusToroidCutter { get; set; }
        //
        // Zusammenfassung:
        //     Längentoleranz für Verschleiß
        public double LengthDelta { get; set; }
        //
        // Zusammenfassung:
        //     Radientoleranz für Verschleiß
        public double RadiusDelta { get; set; }
        //
        // Zusammenfassung:
        //     Radius2-Toleranz (Fräser) für Verschleiß
        public double RadiusToroidCutterDelta { get; set; }
        //
        // Zusammenfassung:
        //     Gibt an, ob das Tool geblockt (true) oder freigegeben (false) ist.
        public bool IsToolLocked { get; set; }
        //
        // Zusammenfassung:
        //     Nummer Ersatzwerkzeug
        public int? ReplacementToolNumber { get; set; }
        //
        // Zusammenfassung:
        //     Max. Standzeit (TMAX)
        public double ToolLifeMax { get; set; }
        //
        // Zusammenfassung:
        //     Max. Standzeit bei TOOL CALL (TCH)
        public double ToolLifeDuringCallMax { get; set; }
        //
        // Zusammenfassung:
        //     Aktuelle Standzeit (TIME1)
        public double ToolAge { get; set; }
        //
        // Zusammenfassung:
        //     Werkzeugtyp Spindel-Tabelle (TRANSMIT-TYPE)
        public int ToolType { get; set; }
        //
        // Zusammenfassung:
        //     Kommentar (String)
        public string Comment { get; set; }
        //
        // Zusammenfassung:
        //     Programmable-Logic-Controller-Status für das Werkzeug
        public int ProgrammableLogicControllerStatus { get; set; }
        //
        // Zusammenfassung:
        //     Länge der Schneide (LCUTS)
        public double LengthCuttingEdge { get; set; }
        //
        // Zusammenfassung:
        //     Eintauchwinkel (ANGLE) des Bohrerspitzenkegels
        public double PlungeAngleMax { get; set; }
        //
        // Zusammenfassung:
        //     Anzahl der Schneiden (CUT)
        public int TeethCount { get; set; }
        //
        // Zusammenfassung:
        //     Schnitttdatenwerkstoff für Schnittdatenberechnung (MAT)
        public string Material { get; set; }
        //
        // Zusammenfassung:
        //     Schnittdatentabelle für Schnittdatenberechnung (DOC)
        public string CuttingDataTable { get; set; }
        //
        // Zusammenfassung:
        //     Wert der Längeempfindlichkeit für Verschleißkontrolle (LTOL)
        public double LengthWearTolerance { get; set; }
        //
        // Zusammenfassung:
        //     Wert der Radiusempfindlichkeit für Verschleißkontrolle (RTOL)
        public double RadiusWearTolerance { get; set; }
        //
        // Zusammenfassung:
        //     Wert der Radius2-Empfindlichkeit für Verschleißkontrolle der Torusfräser (R2TOL)
        public double ToroidCutterToleranceRadius { get; set; }
        //
        // Zusammenfassung:
        //     Fräsrichtung (DIRECT)
        public int CuttingDirection { get; set; }
        //
        // Zusammenfassung:
        //     Wert des für das Tool ermittelten Radiusoffsets (R-OFFS)
        public double? RadiusOffset { get; set; }
        //
        // Zusammenfassung:
        //     Wert des für das Tool ermittelten Längenoffsets (L-OFFS)
        public double LengthOffset { get; set; }
        //
        // Zusammenfassung:
        //     Tooltoleranz der Maschine (LBREAK)
        public double LengthBreakageTolerance { get; set; }
        //
        // Zusammenfassung:
        //     Radiustoleranz der Maschine (RBREAK)
        public double RadiusBreakageTolerance { get; set; }
        //
        // Zusammenfassung:
        //     Maximale Drehzahl (NMAX)
        public double? SpindleSpeedMax { get; set; }
        //
        // Zusammenfassung:
        //     Freigabe des automatischen Zustellens bei aktivem Operation-Monitoring (LIFTOFF)
        public bool IsRetractAllowed { get; set; }
        //
        // Zusammenfassung:
        //     Für Werkzeugtyp Messtaster - Eindeutige Nummer des Messtasters (TP_NO)
        public int? TouchProbeNumber { get; set; }
        //
        // Zusammenfassung:
        //     Spitzenwinkel (T-ANGLE)
        public double PointAngle { get; set; }
        //
        // Zusammenfassung:
        //     Steigung des Gewindes (PITCH)
        public double ThreadPitch { get; set; }
        //
        // Zusammenfassung:
        //     Adaptive Vorschubregelung Ein/Ausschalten (AFC)
        public string AdaptiveFeedrateControl { get; set; }
        //
        // Zusammenfassung:
        //     Vergleichsleistung Prozess Spindel für Adaptive Vorschubregelung (AFC)
        public double? AdaptiveFeedRateControlReferencePower { get; set; }
        //
        // Zusammenfassung:
        //     Leistungsschwelle Spindel Vorwarnung für Adaptive Vorschubregelung (AFC)
        public double? AdaptiveFeedRateControlOverloadWarningLevel { get; set; }
        //
        // Zusammenfassung:
        //     Leistungsschwelle Spindel Abschalten für Adaptive Vorschubregelung (AFC)
        public double? AdaptiveFeedRateControlOverloadSwitchOffLevel { get; set; }
        //
        // Zusammenfassung:
        //     Letzter Aufruf im NC-Programm (Datum und Uhrzeit)
        public DateTime? LastCallDateTime { get; set; }
        //
        // Zusammenfassung:
        //     Werkzeugtyp Tasche-Tabelle (PTYP)
        public int PocketTableToolType { get; set; }
        //
        // Zusammenfassung:
        //     Active Chatter Control-aktiv (AFC.CTC)
        public bool IsActiveChatterControlActive { get; set; }
        /// <summary>
        /// Free text as read; no format is checked here.
        /// </summary>
        public string Kinematics { get; set; }
        //
        // Zusammenfassung:
        //     Zeiger auf eine Tabelle mit Delta-Werten für Radius2 (Toroidfräser) (TABLE
        //     DEPENDENT-Funktion)
        public string RadiusToroidCutterDeltaCompValueTable { get; set; }
        /// <summary>
        /// Nullable, so null means no value was read, not zero.
        /// </summary>
        public int? Overtime { get; set; }
    }
}
