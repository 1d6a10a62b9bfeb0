/*
 * Wraps a version string so it can be compared in two ways: equality and hashing use the raw text,
 * while the < and > operators first parse it into a System.Version with up to four numeric parts.
 * Because the two paths differ, "1.2" and "1.2.0" are unequal, yet neither is greater than the
 * other. Conversion to string is implicit and conversion from string is explicit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace MyUpdater.BI.Classes
{
    public readonly struct MyVersion : IEquatable<MyVersion>
    {
        private readonly string _version;

        public MyVersion() => _version = string.Empty;

        public MyVersion(string version) => _version = version;

        public string Version => _version;

        // Equals-related Methods

        public bool Equals(MyVersion other) => Version == other.Version;

        public override bool Equals(object obj)
        {
            if (obj is MyVersion s)
                return Equals(s);
            else
                return false;
        }

        public override int GetHashCode() => Version.GetHashCode();        

        public static bool operator ==(MyVersion left, MyVersion right) => left.Equals(right);

        public static bool operator !=(MyVersion left, MyVersion right) => !left.Equals(right);

        // BIGGER AND SMALLER THAN

        public static bool operator >(MyVersion left, MyVersion right) => ParseVersion(left) > ParseVersion(right);        
        public static bool operator <(MyVersion left, MyVersion right) => ParseVersion(left) < ParseVersion(right);

        // .NET versionitem

        public bool Equals(Version other) =>
            Version == new MyVersion(other.ToString());

        public static bool operator ==(MyVersion left, Version right) =>
            left.Equals(right);

        public static bool operator !=(MyVersion left, Version right) =>
            !left.Equals(right);

        // Other Methods

        public static implicit operator string(MyVersion v) => v.Version;

        public static explicit operator MyVersion(string s) => new MyVersion(s);

        public override string ToString() => Version;

        public static MyVersion Empty => new MyVersion();

        /// <summary>
        /// Derived from Version, so it is left out of JSON; it is true only when the text is the
        /// empty string.
        /// </summary>
        [JsonIgnore]
        public bool IsEmpty => this == Empty;

        // Private Methods

        private static Version ParseVersion(string s)
        {
            // Splitting into at most four pieces leaves any extra dots in the last piece, so
            // "1.2.3.4.5" gives "4.5", which fails to parse and becomes 0; empty pieces, as in
            // "1..2", are dropped.
            List<string> v = s.Split('.', 4, StringSplitOptions.RemoveEmptyEntries).Select(s => s).ToList();

            // A string with fewer than two groups, such as "7" or "", orders as 0.0.0.0.
            if (v.Count < 2)
                return new Version(0, 0, 0, 0);

            return new Version(
                ParsePart(v[0]),
                ParsePart(v[1]),
                v.Count > 2 ? ParsePart(v[2]) : 0,
                v.Count > 3 ? ParsePart(v[3]) : 0);
        }

        private static int ParsePart(string s)
        {
            // Non-numeric or negative parts count as 0, so "1.x" orders the same as "1.0".
            if (!int.TryParse(s, out int i) || i < 0)
                return 0;

            return i;
        }
    }        
}
