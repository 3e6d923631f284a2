/*
 * Checks the option filters and comparers over Instrument objects built by the Option helper.
 * Category filters are driven by ShowOptionCategory flags, and OptionsFilter adds an underlying
 * whitelist on top of those flags. VIXCalculationOptionFilter picks options relative to a
 * reference date. ChainProximityFilter trims a chain, given as one list per expiration, to the
 * expirations and strikes nearest a price. The equality and ordering comparers are checked field
 * by field, including their use by LINQ grouping and sorting.
 */
using AnalyzerInterface;
using OptionsCache;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace OptionsCache.Tests
{
    public class FilterTests
    {
        private static readonly DateTime Jan = new DateTime(2027, 1, 15);
        private static readonly DateTime Feb = new DateTime(2027, 2, 19);

        /// <summary>
        /// Builds an option on underlying XYZ whose symbol is "XYZ" plus the strike, so options
        /// with equal strikes share a symbol. The InstrumentType is derived from the OptionType so
        /// both fields agree, and the expiry type defaults to Quaterly as the enum spells it.
        /// </summary>
        private static Instrument Option(DateTime expiration, double strike, OptionType type = OptionType.Call, ExpiryType expiry = ExpiryType.Quaterly)
        {
            Instrument i = InstrumentsTests.Make(null, "XYZ" + strike, type == OptionType.Call ? InstrumentType.Call : InstrumentType.Put, "XYZ", strike);
            i.Expiration.Value = expiration;
            i.OptType.Value = type;
            i.ExpirType.Value = expiry;
            return i;
        }

        [Fact]
        public void CategoryFiltersHideTheCategoriesWhoseFlagIsOff()
        {
            // Both standard flags are set so an ordinary quarterly option passes. Weekly,
            // AtExpiration, EndOfMonth and Mini are not set, so each of those kinds is expected to
            // be rejected below.
            ShowOptionCategory standards = ShowOptionCategory.Standard | ShowOptionCategory.NON_Standard;
            Instrument quarterly = Option(Jan, 100);
            Instrument weekly = Option(Jan, 100, OptionType.Call, ExpiryType.Weekly);
            Instrument am = Option(Jan, 100, OptionType.Call, ExpiryType.AM);
            Instrument endOfMonth = Option(Jan, 100, OptionType.Call, ExpiryType.EndOfMonth);
            Instrument mini = Option(Jan, 100);
            mini.MiniOption.Value = true;
            Instrument other = Option(Jan, 100);
            other.UnderlyingSymbol.Value = "ABC";

            OptionCategoryFilter few = new OptionCategoryFilter(standards);
            Assert.True(few.Match(quarterly));
            Assert.False(few.Match(weekly));
            Assert.False(few.Match(am));
            Assert.False(few.Match(endOfMonth));
            Assert.False(few.Match(mini));
            OptionCategoryFilter all = new OptionCategoryFilter(standards | ShowOptionCategory.Weekly | ShowOptionCategory.AtExpiration | ShowOptionCategory.EndOfMonth | ShowOptionCategory.Mini);
            Assert.True(new[] { weekly, am, endOfMonth, mini }.All(all.Match));

            // With Underlyings unset the filter accepts the ABC option. Once Underlyings lists
            // XYZ, ABC is rejected, while the category flags still reject the weekly option.
            OptionsFilter xyz = new OptionsFilter(standards);
            Assert.True(xyz.Match(other));
            xyz.Underlyings = new string[] { "XYZ" };
            Assert.True(xyz.Match(quarterly));
            Assert.False(xyz.Match(other));
            Assert.False(xyz.Match(weekly));
            Assert.True(new EmptyFilter().Match(weekly));
        }

        [Fact]
        public void StandardAndNonStandardFlagsShowTheirOwnKind()
        {
            Instrument standard = Option(Jan, 100);
            Instrument nonStandard = Option(Jan, 100);
            // A deliverable text other than the default marks this option non-standard for the
            // category filters.
            nonStandard.Deliverable.Value = "100 XYZ + cash";

            OptionCategoryFilter standards = new OptionCategoryFilter(ShowOptionCategory.Standard | ShowOptionCategory.Mini);
            Assert.True(standards.Match(standard));
            Assert.False(standards.Match(nonStandard));
            OptionCategoryFilter others = new OptionCategoryFilter(ShowOptionCategory.NON_Standard | ShowOptionCategory.Mini);
            Assert.False(others.Match(standard));
            Assert.True(others.Match(nonStandard));
        }

        [Fact]
        public void VixFilterKeepsStandardMonthlyOptionsAfterTheWeekAhead()
        {
            // Jan is the reference date. An option expiring on it is rejected, while Feb options
            // pass, whether Quaterly or EndOfMonth, call or put. Weekly, non-standard and mini Feb
            // options are all rejected.
            VIXCalculationOptionFilter filter = new VIXCalculationOptionFilter(Jan);
            Instrument nonStandard = Option(Feb, 100);
            nonStandard.Deliverable.Value = "100 XYZ + cash";
            Instrument mini = Option(Feb, 100);
            mini.MiniOption.Value = true;

            Assert.True(filter.Match(Option(Feb, 100)));
            Assert.True(filter.Match(Option(Feb, 100, OptionType.Put, ExpiryType.EndOfMonth)));
            Assert.False(filter.Match(Option(Jan, 100)));
            Assert.False(filter.Match(Option(Feb, 100, OptionType.Call, ExpiryType.Weekly)));
            Assert.False(filter.Match(nonStandard));
            Assert.False(filter.Match(mini));
        }

        private static List<Instrument> Strikes(DateTime expiration, params double[] strikes)
        {
            return strikes.Select(s => Option(expiration, s)).ToList();
        }

        [Fact]
        public void ProximityKeepsNearestExpirationsAndStrikesAroundThePrice()
        {
            // Three expirations: Jan and Feb with five strikes each, and a third month with a
            // single strike at 100.
            List<Instrument>[] chain = { Strikes(Jan, 90, 95, 100, 105, 110), Strikes(Feb, 90, 95, 100, 105, 110), Strikes(Feb.AddMonths(1), 100) };

            // Only two of the three expirations are expected back. For Feb around price 101, the
            // expected strikes are 95 and 100 below the price and 105 and 110 above it, two on
            // each side.
            List<IEnumerable<IInstrument>> near = new ChainProximityFilter(101, 2, 2, 2).Filter(chain).ToList();

            Assert.Equal(2, near.Count);
            Assert.Equal(new[] { 95.0, 100, 105, 110 }, near[1].Select(i => i.Strike.Value));
        }

        [Fact]
        public void ProximityWithFewerStrikesBelowThanAskedStartsAtTheLowest()
        {
            // filterGroup is applied directly to one expiration's list. Price 92 has only the 90
            // strike below it, so the expected window of three strikes starts at the lowest,
            // giving 90, 95, 100.
            ChainProximityFilter filter = new ChainProximityFilter(92, 2, 2, 1);

            Assert.Equal(new[] { 90.0, 95, 100 }, filter.filterGroup(Strikes(Jan, 90, 95, 100, 105)).Select(i => i.Strike.Value));
        }

        [Fact]
        public void ComparersCompareTheirFields()
        {
            Instrument call = Option(Jan, 100);
            Instrument put = Option(Jan, 100, OptionType.Put);
            Instrument febCall = Option(Feb, 100);
            Instrument call105 = Option(Jan, 105);

            // A comparison with null is expected to return false rather than throw.
            Assert.True(new ExpirationEqualityComparer().Equals(call, call));
            Assert.False(new ExpirationEqualityComparer().Equals(call, febCall));
            Assert.False(new ExpirationEqualityComparer().Equals(call, null));
            // Each comparer looks only at its own fields. Strike ignores call/put, Type ignores
            // expiration, and the combined comparers need every listed field to match.
            Assert.True(new StrikeEqualityComparer().Equals(call, put));
            Assert.False(new StrikeEqualityComparer().Equals(call, call105));
            Assert.True(new TypeEqualityComparer().Equals(call, febCall));
            Assert.False(new TypeEqualityComparer().Equals(call, put));
            Assert.False(new ExpirationStrikeEqualityComparer().Equals(call, febCall));
            Assert.False(new ExpirationStrikeEqualityComparer().Equals(call, call105));
            Assert.True(new StrikeTypeEqualityComparer().Equals(call, febCall));
            Assert.False(new StrikeTypeEqualityComparer().Equals(call, put));
            Assert.False(new ExpirationStrikeTypeEqualityComparer().Equals(call, put));
            // Both ordering comparers are expected to place strike 100 before 105 for two calls of
            // the same expiration.
            Assert.Equal(new[] { call, call105 }, new[] { call105, call }.OrderBy(i => i, new StrikeComparer()));
            Assert.Equal(new[] { call, call105 }, new[] { call105, call }.OrderBy(i => i, new StrikeTypeComparer()));
        }

        [Fact]
        public void ExpirationComparerGroupsAChainByDate()
        {
            Instrument[] chain = { Option(Jan, 95), Option(Jan, 100), Option(Feb, 100) };

            // GroupBy uses the comparer's GetHashCode as well as Equals. The expected group sizes
            // of 2 and 1 therefore need separate instances with the same date to hash alike.
            Assert.Equal(new[] { 2, 1 }, chain.GroupBy(i => i, new ExpirationEqualityComparer()).Select(g => g.Count()));
            // A newly built option equals chain[1], so the comparer reads field values, not
            // references.
            Assert.True(new ExpirationStrikeTypeEqualityComparer().Equals(chain[1], Option(Jan, 100)));
        }
    }
}
