using System;
using System.Collections.Generic;
using AnalyzerInterface;

namespace OptionsCache
{
    /// <summary>
    /// Treats instruments as equal when their expirations match, which groups a chain by date.
    /// </summary>
    public class ExpirationEqualityComparer : IEqualityComparer<IInstrument>
    {
        public bool Equals(IInstrument x, IInstrument y)
        {

            //Check whether the compared objects reference the same data.
            if (ReferenceEquals(x, y))
                return true;

            //Check whether any of the compared objects is null.
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            //Check whether the products' properties are equal.
            return x.Expiration.Value==y.Expiration.Value;
        }

        // If Equals() returns true for a pair of objects 
        // then GetHashCode() must return the same value for these objects.
        public int GetHashCode(IInstrument r)
        {
            //Check whether the object is null
            if (ReferenceEquals(r, null)) return 0;
            return r.Expiration.Value.GetHashCode();
        }
    }

    /// <summary>
    /// Treats instruments as equal when their strikes match, whatever their type or expiration.
    /// </summary>
    public class StrikeEqualityComparer : IEqualityComparer<IInstrument>
    {
        public bool Equals(IInstrument x, IInstrument y)
        {

            //Check whether the compared objects reference the same data.
            if (ReferenceEquals(x, y))
                return true;

            //Check whether any of the compared objects is null.
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            //Check whether the products' properties are equal.
            return x.Strike.Value == y.Strike.Value;
        }

        // If Equals() returns true for a pair of objects 
        // then GetHashCode() must return the same value for these objects.
        public int GetHashCode(IInstrument r)
        {
            //Check whether the object is null
            if (ReferenceEquals(r, null)) return 0;
            return r.Strike.Value.GetHashCode();
        }
    }
    /// <summary>
    /// Treats instruments as equal when their option types match, so a call and a put differ.
    /// </summary>
    public class TypeEqualityComparer : IEqualityComparer<IInstrument>
    {
        public bool Equals(IInstrument x, IInstrument y)
        {

            //Check whether the compared objects reference the same data.
            if (ReferenceEquals(x, y))
                return true;

            //Check whether any of the compared objects is null.
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            //Check whether the products' properties are equal.
            return x.OptType.Value == y.OptType.Value;
        }

        // If Equals() returns true for a pair of objects 
        // then GetHashCode() must return the same value for these objects.
        public int GetHashCode(IInstrument r)
        {
            //Check whether the object is null
            if (ReferenceEquals(r, null)) return 0;
            return r.OptType.Value.GetHashCode();
        }
    }
    /// <summary>
    /// Equal only when both expiration and strike match.
    /// </summary>
    public class ExpirationStrikeEqualityComparer : IEqualityComparer<IInstrument>
    {
        public bool Equals(IInstrument x, IInstrument y)
        {
            return ec.Equals(x, y) && sc.Equals(x, y);
        }

        // If Equals() returns true for a pair of objects 
        // then GetHashCode() must return the same value for these objects.
        public int GetHashCode(IInstrument r)
        {
            return ec.GetHashCode() ^ sc.GetHashCode();
        }

        private ExpirationEqualityComparer ec = new ExpirationEqualityComparer();
        private StrikeEqualityComparer sc = new StrikeEqualityComparer();
    }
    /// <summary>
    /// Equal only when both strike and option type match. The hash XORs the two field hashes, so
    /// instruments that are equal get equal hashes.
    /// </summary>
    public class StrikeTypeEqualityComparer : IEqualityComparer<IInstrument>
    {
        public bool Equals(IInstrument x, IInstrument y)
        {
            return sc.Equals(x, y) && tc.Equals(x, y);
        }

        // If Equals() returns true for a pair of objects 
        // then GetHashCode() must return the same value for these objects.
        public int GetHashCode(IInstrument r)
        {
            return sc.GetHashCode(r) ^ tc.GetHashCode(r);
        }

        private StrikeEqualityComparer sc = new StrikeEqualityComparer();
        private TypeEqualityComparer tc = new TypeEqualityComparer();
    }
    /// <summary>
    /// Equal only when expiration, strike and option type all match.
    /// </summary>
    public class ExpirationStrikeTypeEqualityComparer : IEqualityComparer<IInstrument>
    {
        public bool Equals(IInstrument x, IInstrument y)
        {
            return ec.Equals(x, y) && sc.Equals(x, y) && tc.Equals(x, y);
        }

        // If Equals() returns true for a pair of objects 
        // then GetHashCode() must return the same value for these objects.
        public int GetHashCode(IInstrument r)
        {
            return ec.GetHashCode() ^ sc.GetHashCode() ^ tc.GetHashCode();
        }

        private ExpirationEqualityComparer ec = new ExpirationEqualityComparer();
        private StrikeEqualityComparer sc = new StrikeEqualityComparer();
        private TypeEqualityComparer tc = new TypeEqualityComparer();
    }
    /// <summary>
    /// Orders by ascending strike. x and y are dereferenced without a null check.
    /// </summary>
    public class StrikeComparer : IComparer<IInstrument>
    {
        public int Compare(IInstrument x, IInstrument y)
        {
            if (x.Strike.Value > y.Strike.Value) return 1;
            if (x.Strike.Value < y.Strike.Value) return -1;
            return 0;
        }
    }

    /// <summary>
    /// Ordering comes from strike alone. Equal strikes return 0 whether or not the types match.
    /// </summary>
    public class StrikeTypeComparer : IComparer<IInstrument>
    {
        public int Compare(IInstrument x, IInstrument y)
        {
            if ((x.Strike.Value == y.Strike.Value)&&
                (x.OptType.Value == y.OptType.Value))
                return 0; //equals
            if (x.Strike.Value > y.Strike.Value) return 1;
            if (x.Strike.Value < y.Strike.Value) return -1;
            return 0;
        }
    }
}
