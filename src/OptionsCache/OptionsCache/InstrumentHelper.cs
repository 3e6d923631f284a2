/*
 * Extension methods on IInstrument that classify an instrument by type, deliverable and mini flag,
 * and read its implied and historical volatility with their status. Each reads the instrument's
 * Value properties directly and keeps no state.
 */
using System;
using AnalyzerInterface;

namespace OptionsCache
{
    public static class InstrumentHelper
    {
        //is this an option?
        public static bool IsOption(this IInstrument i)
        {
            return i.Type.Value == InstrumentType.Call || i.Type.Value == InstrumentType.Put;
        }

        public static bool IsStockOrIndex(this IInstrument i)
        {
            return i.Type.Value == InstrumentType.Stock || i.Type.Value == InstrumentType.Index;
        }
        
		//
		//how about IV OK?
		//
		public static bool IsIvOK(this IInstrument i)
        {
            return i.Volatility.Value.Status == IVStatus.Ok;
        }

		public static bool IsBidAskZero(this IInstrument i)
        {
            // Both sides must round to zero at four decimals, so a bid of 0.00004 with an ask of 0
            // counts as zero, while a bid of 0.001 does not.
            return System.Math.Round(i.Bid.Value, 4) == 0 && System.Math.Round(i.Ask.Value, 4) == 0;
        }

		//
		//get the IV
		//
		public static double GetIV(this IInstrument i)
        {
            return i.Volatility.Value.Data;
        }


		//
		// how about historical volatility?
		//
		public static bool IsHistVolatilityOK(this IInstrument i)
        {
            return i.HstVolatility.Value.Status == CalcStatus.Ok;
        }


		//
		//get the historical volatility
		//
		public static double GetHistVolatility(this IInstrument i)
        {
            return i.HstVolatility.Value.Data;
        }


		public static bool IsStandardOption(this IInstrument ins)
        {
            // A null or empty deliverable, or exactly "Mini" (case-sensitive), counts as standard;
            // any other deliverable string does not.
            return String.IsNullOrEmpty(ins.Deliverable.Value) || ins.Deliverable.Value == "Mini";
        }


		public static bool IsMini(this IInstrument ins)
        {
            // This reads a separate flag from Deliverable, so an instrument can be both mini here
            // and standard above.
            return ins.MiniOption.Value;
        }
    }
}
