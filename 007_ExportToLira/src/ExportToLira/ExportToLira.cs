/*
 * Helpers of the export command that turn Revit parameters into numbers and strings.
 * CalcParameterF evaluates a named value through BaseCalc_Evaluate2 and applies the fallbacks and
 * sign checks chosen by a DimLimitEnum. CalcParameterS builds text by joining quoted literals,
 * other string parameters expanded recursively, and numbers from CalcParameterF. ConvertToSi reads
 * a Revit parameter and multiplies its stored double by a factor picked from its data type.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace RalriZo // File Export Add-in
{
    public partial class ExportToLira : IExternalCommand
    {
        /// <summary>
        /// Groups an element id, the element, its family symbol and a facing-flipped flag, which
        /// defaults to false.
        /// </summary>
        internal struct RevitFamilyReference
        {
            public ElementId PartId;
            public Element El;
            public FamilySymbol Symbol;
            public bool FacingFlipped;
            public RevitFamilyReference(ElementId id, Element e, FamilySymbol s, bool f = false)
            {
                PartId = id;
                El = e;
                Symbol = s;
                FacingFlipped = f;
            }
        }
        /// <summary>
        /// Chooses CalcParameterF's behaviour. The DefIs0 and DefIs1 kinds tolerate a failed
        /// evaluation and yield 0 or 1; the other kinds throw on failure. Only kNonNegative and
        /// kPositive also check the sign of the result.
        /// </summary>
        private enum DimLimitEnum
        {
            kAny = -1,
            kNonNegative = 0,
            kPositive,
            kNonNegative_DefIs0,
            kAny_DefIs0,
            kAny_DefIs1,
        }
        #region Member Variables
        /// <summary>
        /// These are static, so every ExportToLira instance shares them.
        /// </summary>
        private static RvtComparer m_s_RvtComparer = new RvtComparer();
        private static ErrorsForm m_s_ErrorsForm = null;
        private static ExportToLiraForm m_s_Frm = null;
        private static Options m_GeomOps = null;
        #endregion 

        /// <summary>
        /// Evaluates strRetPar against the parameter text strPars, which is passed by ref to the
        /// evaluator, and narrows the result to float. Example: with kPositive, a value of 0 throws
        /// "Wrong value"; with kAny_DefIs0, a failed evaluation returns 0.
        /// </summary>
        private float CalcParameterF(string strRetPar, ref string strPars, DimLimitEnum eLimits)
        {
            double dIn = 0.0;
            // A negative return counts as failure. kAny_DefIs1 then forces 1.0, the DefIs0 kinds
            // keep dIn as it stands, and every other kind throws.
            if (RalriZo.ExportToLira.BaseCalc_Evaluate2(ref strPars, strRetPar, ref dIn) < 0)
            {
                if (eLimits == DimLimitEnum.kAny_DefIs1) dIn = 1.0;
                else if (!(eLimits == DimLimitEnum.kNonNegative_DefIs0 || eLimits == DimLimitEnum.kAny_DefIs0 || eLimits == DimLimitEnum.kAny_DefIs1)) throw (new Exception("Failed to evaluate parameter " + strRetPar));
            }
            // && binds tighter than ||, so these are two separate checks: below zero for
            // kNonNegative, and zero or below for kPositive.
            if (eLimits == DimLimitEnum.kNonNegative && dIn < 0 || eLimits == DimLimitEnum.kPositive && dIn <= 0) throw (new Exception("Wrong value of parameter " + strRetPar));
            return ((float)dIn);
        }
        /// <summary>
        /// Returns "" when strPar is not a string parameter. Otherwise it splits its value on
        /// '&amp;' and joins the pieces in order. strParValsF supplies the numeric parameters for
        /// any piece that must be evaluated.
        /// </summary>
        private string CalcParameterS(string strPar, Dictionary<string, string> ParValsS, ref string strParValsF)
        {
            if (!ParValsS.ContainsKey(strPar)) return ("");
            string strRes = "";
            foreach (string strPartOfPar in ParValsS[strPar].Split('&'))
            {
                // A piece that is empty after trimming adds nothing.
                string strRP = strPartOfPar.Trim();
                int iLength = strRP.Length;
                int iLength1 = iLength - 1;
                if (iLength == 0) continue;
                // A piece whose first and last characters are quote marks, of either kind and
                // possibly mixed, is a literal. All surrounding quote characters are stripped from
                // it. A lone "'" is a literal too and contributes "". A name of another string
                // parameter is expanded recursively.
                if ((strRP[0] == '"' || strRP[0] == '\'') && (strRP[iLength1] == '"' || strRP[iLength1] == '\'')) strRes += strRP.Trim(new char[] { '"', '\'' });
                else if (ParValsS.ContainsKey(strRP)) strRes += CalcParameterS(strRP, ParValsS, ref strParValsF);
                else
                {
                    try
                    {
                        // kAny applies no sign check but throws if evaluation fails. The catch
                        // then appends the raw piece instead.
                        float fVal = CalcParameterF(strRP, ref strParValsF, DimLimitEnum.kAny);
                        double d = 0;
                        // If the piece is itself a number, as read by Utility.TryParseC, and
                        // equals the evaluated float, its own spelling is kept, so "2.50" stays
                        // "2.50". Otherwise the value is formatted by Utility.ToStringC_G, so a
                        // name such as H is replaced by its value.
                        if (Utility.TryParseC(strRP, ref d) && fVal == (float)d) strRes += strRP;
                        else strRes += Utility.ToStringC_G(fVal);
                    }
                    catch { strRes += strRP; }
                }
            }
            return (strRes);
        }
        private double ConvertToSi(Parameter Par)
        {
            // A null parameter, one without a value, or a string parameter gives 0. Integers are
            // returned as stored, and element ids go through Value. Only doubles reach the
            // conversion below.
            if (Par == null) return (0.0);
            if (!Par.HasValue) return (0.0);
            if (Par.StorageType == StorageType.String) return (0.0);
            if (Par.StorageType == StorageType.Integer) return (Par.AsInteger());
            if (Par.StorageType == StorageType.ElementId) return (Value(Par.AsElementId()));
            // For storage type Double
            double dCoeff = 1.0; // Default for coeff to SI
            ForgeTypeId forgeTypeId = Par.Definition.GetDataType();
            // The first matching branch sets the factor. Lengths use 12 × 2.54 / 100 = 0.3048,
            // areas 144 × 6.4516 / 10000 = 0.09290304, and volumes, including SectionModulus,
            // 0.028316846592. MomentOfInertia uses 0.3048⁴ and WarpingConstant 0.3048⁶. The later
            // branches use fixed literal factors, and several of them share the same value.
            if (forgeTypeId == SpecTypeId.Length || forgeTypeId == SpecTypeId.DuctSize ||
                forgeTypeId == SpecTypeId.HvacRoughness || forgeTypeId == SpecTypeId.PipingRoughness ||
                forgeTypeId == SpecTypeId.WireDiameter || forgeTypeId == SpecTypeId.DecimalSheetLength ||
                forgeTypeId == SpecTypeId.CableTraySize || forgeTypeId == SpecTypeId.ConduitSize ||
                forgeTypeId == SpecTypeId.ReinforcementLength || forgeTypeId == SpecTypeId.DuctInsulationThickness ||
                forgeTypeId == SpecTypeId.DuctLiningThickness || forgeTypeId == SpecTypeId.PipeInsulationThickness ||
                forgeTypeId == SpecTypeId.BarDiameter || forgeTypeId == SpecTypeId.CrackWidth ||
                forgeTypeId == SpecTypeId.Displacement || forgeTypeId == SpecTypeId.ReinforcementCover ||
                forgeTypeId == SpecTypeId.ReinforcementSpacing || forgeTypeId == SpecTypeId.SectionDimension ||
                forgeTypeId == SpecTypeId.SectionProperty || forgeTypeId == SpecTypeId.SheetLength ||
                forgeTypeId == SpecTypeId.PipeDimension ) // Feet to m
                dCoeff = 12.0 * 2.54 / 100;
            else if (forgeTypeId == SpecTypeId.Area || forgeTypeId == SpecTypeId.CrossSection ||
                forgeTypeId == SpecTypeId.ReinforcementArea || forgeTypeId == SpecTypeId.SectionArea ) // Feet2 to m2
                dCoeff = 144.0 * 6.4516 / 10000.0;
            else if (forgeTypeId == SpecTypeId.Volume || forgeTypeId == SpecTypeId.PipingVolume ||
                forgeTypeId == SpecTypeId.ReinforcementVolume || forgeTypeId == SpecTypeId.SectionModulus ) // Feet3 to m3
                dCoeff = 1728.0 * 16.387064 / 1000000.0;
            else if (forgeTypeId == SpecTypeId.MomentOfInertia ) // Feet4 to m4
                dCoeff = Math.Pow(12.0 * 2.54 / 100, 4.0);
            else if (forgeTypeId == SpecTypeId.WarpingConstant ) // Feet6 to m6
                dCoeff = Math.Pow(12.0 * 2.54 / 100, 6.0);
            else if (forgeTypeId == SpecTypeId.HvacDensity || forgeTypeId == SpecTypeId.PipingDensity ||
                forgeTypeId == SpecTypeId.MassDensity)
                dCoeff = 35.3146667214886;
            else if (forgeTypeId == SpecTypeId.HvacEnergy || forgeTypeId == SpecTypeId.Energy)
                dCoeff = 0.0929030400000002;
            else if (forgeTypeId == SpecTypeId.HvacFriction || forgeTypeId == SpecTypeId.PipingPressure ||
                forgeTypeId == SpecTypeId.AreaSpringCoefficient)
                dCoeff = 10.7639104167097;
            else if (forgeTypeId == SpecTypeId.HvacPower || forgeTypeId == SpecTypeId.HeatGain ||
                forgeTypeId == SpecTypeId.ElectricalPower || forgeTypeId == SpecTypeId.ApparentPower ||
                forgeTypeId == SpecTypeId.CoolingLoad || forgeTypeId == SpecTypeId.HeatingLoad ||
                forgeTypeId == SpecTypeId.Wattage)
                dCoeff = 0.0929030400000002;
            else if (forgeTypeId == SpecTypeId.HvacPressure || forgeTypeId == SpecTypeId.LineSpringCoefficient)
                dCoeff = 3.28083989501312;
            else if (forgeTypeId == SpecTypeId.ElectricalPotential)
                dCoeff = 0.0929030400000002;
            else if (forgeTypeId == SpecTypeId.Illuminance)
                dCoeff = 10.7639104167097;
            else if (forgeTypeId == SpecTypeId.Force || forgeTypeId == SpecTypeId.Weight)
                dCoeff = 12.0 * 2.54 / 100;
            else if (forgeTypeId == SpecTypeId.Moment)
                dCoeff = 0.0929030400000002;
            else if (forgeTypeId == SpecTypeId.LinearForceScale)
                dCoeff = 12.0 * 2.54 / 100;
            else if (forgeTypeId == SpecTypeId.AreaForceScale)
                dCoeff = 0.0929030400000002;
            else if (forgeTypeId == SpecTypeId.MomentScale)
                dCoeff = 3.28083989501312;
            else if (forgeTypeId == SpecTypeId.Flow ||  forgeTypeId ==  SpecTypeId.PipingFriction  ||  forgeTypeId ==  SpecTypeId.AirFlow)
                dCoeff = 0.028316846592;
            else if (forgeTypeId == SpecTypeId.PipingVelocity || forgeTypeId == SpecTypeId.HvacVelocity) // fps to m/s
                dCoeff = 12.0 * 2.54 / 100;
            else if (forgeTypeId == SpecTypeId.PipingViscosity ||  forgeTypeId == SpecTypeId.PipeSize ||  forgeTypeId == SpecTypeId.HvacViscosity)
                dCoeff = 3.28083989501312;
            else if (forgeTypeId == SpecTypeId.Stress || forgeTypeId == SpecTypeId.AreaForce)
                dCoeff = 3.28083989501312;
            else if (forgeTypeId == SpecTypeId.UnitWeight)
                dCoeff = 10.7639104167097;
            else if (forgeTypeId == SpecTypeId.LinearMoment)
                dCoeff = 12.0 * 2.54 / 100;
            else if (forgeTypeId == SpecTypeId.RotationalPointSpringCoefficient)
                dCoeff = 0.0929030400000002;
            else if (forgeTypeId == SpecTypeId.RotationalLineSpringCoefficient)
                dCoeff = 12.0 * 2.54 / 100;
            else if (forgeTypeId == SpecTypeId.AirFlowDensity)
                dCoeff = 12.0 * 2.54 / 100;
            else if (forgeTypeId == SpecTypeId.CoolingLoadDividedByVolume || forgeTypeId == SpecTypeId.HeatingLoadDividedByVolume)
                dCoeff = 3.28083989501312;
            else if (forgeTypeId == SpecTypeId.AirFlowDividedByCoolingLoad)
                dCoeff = 12.0 * 2.54 / 100;
            else if (forgeTypeId == SpecTypeId.Efficacy)
                dCoeff = 10.7639104167097;
            else if (forgeTypeId == SpecTypeId.Luminance)
                dCoeff = 10.7639104167097;
            else if (forgeTypeId == SpecTypeId.ThermalMass)
                dCoeff = 0.0929030400000002;
            else if (forgeTypeId == SpecTypeId.Acceleration) // ft/sec2 to mps2
                dCoeff = 12.0 * 2.54 / 100;
            else if (forgeTypeId == SpecTypeId.MassPerUnitLength || forgeTypeId == SpecTypeId.PipeMassPerUnitLength)
                dCoeff = 3.28083989501312;
            else if (forgeTypeId == SpecTypeId.SurfaceAreaPerUnitLength || forgeTypeId == SpecTypeId.ReinforcementAreaPerUnitLength || forgeTypeId == SpecTypeId.StructuralVelocity) // ft2/ft to m2/m
                dCoeff = 12.0 * 2.54 / 100;
            else if (forgeTypeId == SpecTypeId.ThermalConductivity)
                dCoeff = 12.0 * 2.54 / 100;
            else if (forgeTypeId == SpecTypeId.SpecificHeat)
                dCoeff = 0.0929030400000002;
            else if (forgeTypeId == SpecTypeId.SpecificHeatOfVaporization)
                dCoeff = 0.0929030400000002;
            else if (forgeTypeId == SpecTypeId.Permeability)
                dCoeff = 3.28083989501312;
            else if (forgeTypeId == SpecTypeId.ElectricalResistivity)
                dCoeff = 0.028316846592;
            else if (forgeTypeId == SpecTypeId.MassPerUnitArea)
                dCoeff = 10.7639104167097;
            // The stored double is scaled by the chosen factor. For example, a Length stored as
            // 10.0 returns 10.0 × 0.3048 = 3.048.
            return (Par.AsDouble() * dCoeff);
        }
    }
}
