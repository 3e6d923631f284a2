/*
 * Narrows an option chain, given as groups of instruments, to a window: the first groups in the
 * given order, and within each group a band of strikes around the underlying price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnalyzerInterface;

namespace OptionsCache
{
    public class ChainProximityFilter
    {
        private double Price { get; set; }

        private int StrikesProximityBelow { get; set; }
        private int StrikesProximityAbove { get; set; }
        private int ExpirationsProximity { get; set; }

        public ChainProximityFilter(double UnderlyingPrice, int strikesProximityBelow, int strikesProximityAbove, int expirationsProximity)
        {
            Price = UnderlyingPrice;
            StrikesProximityBelow = strikesProximityBelow;
            StrikesProximityAbove = strikesProximityAbove;
            ExpirationsProximity = expirationsProximity;
        }
        public IEnumerable<IEnumerable<IInstrument>> Filter(IEnumerable<IEnumerable<IInstrument>> all)
        {
            return all.Take(ExpirationsProximity)
                      .Select(group=>filterGroup(group));
        }

        public IEnumerable<IInstrument> filterGroup(IEnumerable<IInstrument> group)
        {
            int atOrBelowPrice = group.Where(i => i.Strike.Value <= Price).Count();
            // Caps the count below at the strikes that exist; e.g. with 4 at or below and a limit
            // of 3, it skips 1 and takes 3 plus the above count.
            int below = atOrBelowPrice > StrikesProximityBelow ? StrikesProximityBelow : atOrBelowPrice;

            // This assumes ascending strikes within the group, so the skipped items are the ones
            // farthest below the price.
            return group.Skip(atOrBelowPrice - below)
                        .Take(below + StrikesProximityAbove);
        }
    }
}
