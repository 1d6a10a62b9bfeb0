/*
 * Parses dotted version text into major, minor and build numbers plus a free-text suffix, and
 * orders such values. The constructor splits the text and fills the fields. CompareTo orders by
 * the three numbers, then hands the suffixes to CompareSuffix, which ranks numeric suffixes, stage
 * qualifiers and the digits inside them, with CompareNumbers and GetVersionNumber as helpers. The
 * relational operators depend on CompareTo returning exactly -1, 0 or 1, while equality and
 * hashing use all five fields, including the raw text.
 */
namespace TelbeZa.Package.MyVersion {
    public readonly struct MyVersion : System.IComparable<MyVersion>, System.IEquatable<MyVersion>
    {
        private readonly int _major;

        private readonly int _minor;

        private readonly int _build;

        private readonly string _suffix;

        private readonly string _version;

        public MyVersion(string version)
        {
            _suffix = string.Empty;
            _version = version;
            System.ArgumentException.ThrowIfNullOrWhiteSpace(version, StringTable.bh(139527443));
            // The count of 4 keeps everything after the third dot together, so "1.2.3.beta.1"
            // yields suffix "beta.1"; empty and blank pieces are dropped, so "1..2" reads as major
            // 1, minor 2.
            var parts = version.Split('.', 4, System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries);
            // Text made only of dots, such as "...", passes the blank check but splits into no
            // parts, so it is rejected here.
            System.ArgumentOutOfRangeException.ThrowIfLessThan(parts.Length, 1, StringTable.bh(139527443));
            // Invariant-culture integers with optional sign and surrounding whitespace are
            // accepted; non-numeric or out-of-range parts throw, so only the fourth part may hold
            // text.
            _major = ParsePart(parts[0]);
            _minor = parts.Length >= 2 ? ParsePart(parts[1]) : 0;
            _build = parts.Length >= 3 ? ParsePart(parts[2]) : 0;
            _suffix = parts.Length == 4 ? parts[3] : StringTable.bh(139527429);
        }

        public static implicit operator string(MyVersion v) => v.Version;

        public static explicit operator MyVersion(System.Version version) => new MyVersion(version.ToString());

        public static MyVersion Empty => new MyVersion(StringTable.bh(139527437));

        /// <summary>
        /// Needs full equality with Empty, including the Version text.
        /// </summary>
        public bool IsEmpty => this == Empty;

        public int Major => _major;

        public int Minor => _minor;

        public int Build => _build;

        public string Suffix => _suffix;

        public string Version => _version;

        /// <summary>
        /// These test for exactly 1 and -1, which is why CompareTo folds the suffix result to that
        /// range.
        /// </summary>
        public static bool operator >(MyVersion left, MyVersion right) => left.CompareTo(right) == 1;

        public static bool operator <(MyVersion left, MyVersion right) => left.CompareTo(right) == -1;

        public override bool Equals(object obj) => obj is MyVersion other && this.Equals(other);

        public static bool operator ==(MyVersion left, MyVersion right) => left.Equals(right);

        /// <summary>
        /// Mixes the same five fields that Equals compares, so equal values hash alike.
        /// </summary>
        public override int GetHashCode() => ((((System.Collections.Generic.EqualityComparer<int>.Default.GetHashCode(_major) * (-1521134295)) + System.Collections.Generic.EqualityComparer<int>.Default.GetHashCode(_minor)) * (-1521134295) + System.Collections.Generic.EqualityComparer<int>.Default.GetHashCode(_build)) * (-1521134295) + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(_suffix)) * (-1521134295) + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(_version);

        /// <summary>
        /// Because the raw text takes part, "1.0" and "1.0.0" are unequal even though CompareTo
        /// returns 0 for them.
        /// </summary>
        public bool Equals(MyVersion other) => System.Collections.Generic.EqualityComparer<int>.Default.Equals(_major, other._major) && System.Collections.Generic.EqualityComparer<int>.Default.Equals(_minor, other._minor) && System.Collections.Generic.EqualityComparer<int>.Default.Equals(_build, other._build) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(_suffix, other._suffix) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(_version, other._version);

        public static bool operator !=(MyVersion left, MyVersion right) => !(left == right);

        public override string ToString() => Version;

        /// <summary>
        /// Appends each public property as a space-separated name=value pair.
        /// </summary>
        private bool PrintMembers(System.Text.StringBuilder sb)
        {
            sb.Append(" IsEmpty=");
            sb.Append(IsEmpty.ToString());
            sb.Append(" Major=");
            sb.Append(Major.ToString());
            sb.Append(" Minor=");
            sb.Append(Minor.ToString());
            sb.Append(" Build=");
            sb.Append(Build.ToString());
            sb.Append(" Suffix=");
            sb.Append(Suffix);
            sb.Append(" Version=");
            sb.Append(Version);
            return true;
        }

        public int CompareTo(MyVersion other)
        {
            if (this == other)
                return 0;
            // Identical text returns 0 before any numeric comparison.
            if (Version == other.Version)
                return 0;

            var major = Major.CompareTo(other.Major);
            if (major != 0)
                return major;

            var minor = Minor.CompareTo(other.Minor);
            if (minor != 0)
                return minor;

            var build = Build.CompareTo(other.Build);
            if (build != 0)
                return build;

            var suffix = CompareSuffix(Suffix, other.Suffix);
            if (suffix != 0)
                return suffix >= 0 ? 1 : -1;

            return 0;
        }

        private static int CompareSuffix(string x, string y)
        {
            // A null or empty suffix becomes the default that the constructor assigns, so a
            // missing suffix and an empty one compare alike.
            x = string.IsNullOrEmpty(x) ? StringTable.bh(139527429) : x;
            y = string.IsNullOrEmpty(y) ? StringTable.bh(139527429) : y;

            // Tenta converter para números, com prioridade para números >= 100 sobre qualificadores
            var isXNumber = long.TryParse(x, out var xNum);
            var isYNumber = long.TryParse(y, out var yNum);
            if (isXNumber && isYNumber)
                return CompareNumbers(xNum, yNum);
            // A lone numeric suffix of 100 or more sorts below any non-numeric suffix, and a
            // smaller one above it: "150" is less than "beta", and "5" is greater.
            if (isXNumber)
                return xNum >= 100 ? -1 : 1;
            if (isYNumber)
                return yNum >= 100 ? 1 : -1;

            // Se nenhum é numérico, compara como qualificadores
            var xQualifier = ReleaseStageParser.u(x);
            var yQualifier = ReleaseStageParser.u(y);

            if (xQualifier != yQualifier)
                return xQualifier.CompareTo(yQualifier);

            // Mesmo tipo de qualificador, compara a versão numérica se houver
            if (xQualifier == ReleaseStage.Feature)
                return string.Compare(x, y, System.StringComparison.OrdinalIgnoreCase);

            // Other suffixes at the same stage compare by their digits, so "beta2" is below
            // "beta10" (2 < 10).
            var xVersion = GetVersionNumber(x);
            var yVersion = GetVersionNumber(y);
            return xVersion.CompareTo(yVersion);
        }

        private static int CompareNumbers(long x, long y)
        {
            // Números >= 100 vêm antes dos números < 100
            if (x >= 100 && y < 100) return -1;
            if (x < 100 && y >= 100) return 1;

            return x.CompareTo(y);
        }

        private static int GetVersionNumber(string value)
        {
            // All digits are joined regardless of position, so "rc1.2" gives 12; no digits, or
            // more than an int holds, give 0.
            var digits = new string(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(value, char.IsDigit)));
            return int.TryParse(digits, out var number) ? number : 0;
        }

        private static int ParsePart(string value) => int.Parse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);
    }
}
/// <summary>
/// Values rise from Feature (-4) to Rc (-1), and CompareSuffix orders stages by these numbers.
/// </summary>
internal enum ReleaseStage
{
    Feature = (-4), 

    Alpha = (-3), 

    Beta = (-2), 

    Rc = (-1)
}
