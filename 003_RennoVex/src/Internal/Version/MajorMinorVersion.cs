using System;

namespace RennoVex.Internal.Version
{
    /// <summary>
    /// A class that accurately models a Major.Minor versioning scheme with decimal representation of the minor number
    /// </summary>
    public class MajorMinorVersion
    {
        public string Major;
        public string Minor;

        public MajorMinorVersion(string versionString)
        {
            // A single-character string is read as a major version only, so "1" becomes 1.00.
            // Anything longer must have exactly one dot.
            if(versionString.Length == 1)
            {
                // backwards compatibility shim
                // previous versioning schemes were just simple ints.
                // These get translated to format of \d\.00 (eg. 1 -> 1.00)
                Major = versionString;
                Minor = "00";
            }
            else
            {
                string[] components = versionString.Split(new Char[] { '.' });
                if (components.Length != 2)
                {
                    // Thrown for inputs such as "10" or "1.2.3", which have no dot or more than
                    // one.
                    throw new ArgumentException("Version string cannot be converted into a float of the correct format!");
                }
                Major = components[0];
                Minor = components[1];
            }
        }

        /// <summary>
        /// The minor is formatted without padding, so (3, 5) becomes "3.5".
        /// </summary>
        public MajorMinorVersion(byte major, byte minor) : this(String.Format("{0}.{1}", major, minor))
        {
        }

        /// <summary>
        /// Goes through the string form of the float, so the result depends on how Convert.ToString
        /// prints the value.
        /// </summary>
        public MajorMinorVersion(float version) : this(System.Convert.ToString(version, System.Globalization.CultureInfo.InvariantCulture))
        {
            
        }

        ///
        /// This function is useful for comparing an application version pair to the application version.
        ///
        /// negative number if (this version < that), zero if (this == that), positive if (this version > that)
        ///
        public int Compare(MajorMinorVersion that)
        {
            // Major is compared as a number when both majors parse, and Minor as a string in
            // culture-aware order, matching its decimal representation. Major decides the result
            // unless the two majors are equal.
            int thisMajor, thatMajor;
            var majorComparison = int.TryParse(Major, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out thisMajor)
                && int.TryParse(that.Major, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out thatMajor)
                ? thisMajor.CompareTo(thatMajor)
                : String.Compare(Major, that.Major, StringComparison.InvariantCulture);
            if (majorComparison != 0)
            {
                return majorComparison;
            }
            var minorComparison = String.Compare (Minor, that.Minor, StringComparison.InvariantCulture);
            return minorComparison;
        }

        override public string ToString()
        {
            return String.Format("{0}.{1}", Major, Minor);
        }
    }

    /// <summary>
    /// creation of a MajorMinor interface class
    /// functions here are to allow numeric comparison against the standard numeric types
    /// this has the advantage of allowing the MajorMinorVersion class to be passed into the functions here
    /// and appropriately calling the underlying Compare function. This allows for seamlessly integrating this
    /// into existing code base which doesn't do actually all that wonderful of a job of comparing these
    /// versions of numbers
    /// </summary>
    static public class MajorMinorHelpers
    {
        public static bool IsLessThan(this MajorMinorVersion thiz, MajorMinorVersion that)
        {
            return thiz.Compare(that)  < 0;
        }
    
        public static bool IsEqual(this MajorMinorVersion thiz, MajorMinorVersion that)
        {
            return thiz.Compare(that)  == 0;
        }
    
        public static bool IsGreaterThan(this MajorMinorVersion thiz, MajorMinorVersion that)
        {
            return thiz.Compare(that)  > 0;
        }

        public static bool IsGreaterThanOrEqual(this MajorMinorVersion thiz, MajorMinorVersion that)
        {
            return thiz.Compare(that) >= 0;
        }

        public static bool IsLessThanOrEqual(this MajorMinorVersion thiz, MajorMinorVersion that)
        {
            return thiz.Compare(that) <= 0;
        }
    
        /*
         **********************************************************************************
         * Don't even look at down there it isn't important its stupid numeric wrapper crap.
         **********************************************************************************
         */
 
        public static bool IsLessThan(this MajorMinorVersion thiz, float that)
        {
            return thiz.Compare(new MajorMinorVersion(that))  < 0;
        }
    
        public static bool IsEqual(this MajorMinorVersion thiz, float that)
        {
            return thiz.Compare(new MajorMinorVersion(that))  == 0;
        }
    
        public static bool IsGreaterThan(this MajorMinorVersion thiz, float that)
        {
            return thiz.Compare(new MajorMinorVersion(that))  > 0;
        }

        public static bool IsGreaterThanOrEqual(this MajorMinorVersion thiz, float that)
        {
            return thiz.Compare(new MajorMinorVersion(that)) >= 0;
        }

        public static bool IsLessThanOrEqual(this MajorMinorVersion thiz, float that)
        {
            return thiz.Compare(new MajorMinorVersion(that)) <= 0;
        }
    }
}
