/*
 * Wraps one value of a fixed type, with its Cle, as persisted data. Each concrete class fixes the
 * type and keeps the value read-only. GetValeurString gives the value as invariant-culture text,
 * and the static As helpers parse that text back. Dates, colours, time spans and Guids are written
 * in forms their parser reads, so a value that is saved and then loaded keeps its value.
 */
using System;
using System.Drawing;
using System.Globalization;

using MyPersistance.FW.Persistance.Helper;

namespace MyPersistance.FW.Persistance.Classe
{
    public abstract class ProprietePersistanteBase : DonneePersistanteBase
    {
        protected ProprietePersistanteBase(string cle) : base(cle)
        {
        }

        /// <summary>
        /// Whether this datum is written as an attribute is decided by InjecteurDependance from Cle
        /// alone, not from the value or its type.
        /// </summary>
        public override bool IsProprieteAttribut => InjecteurDependance.IsProprieteAttribut(Cle);

        /// <summary>
        /// The text written to XML (and to binary for dates, colours, time spans and Guids); invariant culture.
        /// </summary>
        public abstract string GetValeurString();
    }

    public abstract class ProprietePersistante<T> : ProprietePersistanteBase
    {
        protected ProprietePersistante(string cle, T valeur) : base(cle)
        {
            Valeur = valeur;
        }

        public T Valeur { get; }

        /// <summary>
        /// string.Format with the invariant culture keeps the text the same on every machine: 1.5
        /// gives "1.5", never "1,5", and true gives "True".
        /// </summary>
        public override string GetValeurString() => string.Format(CultureInfo.InvariantCulture, "{0}", Valeur);

        /// <summary>
        /// MemberwiseClone is shallow: a clone shares Valeur with its source, which matters only
        /// for a reference-type T; string, Color and the value types used here cannot be changed
        /// through it.
        /// </summary>
        public override DonneePersistanteBase Clone() => (DonneePersistanteBase)MemberwiseClone();
    }

    public sealed class ProprieteString(string cle, string valeur) : ProprietePersistante<string>(cle, valeur)
    {
        /// <summary>
        /// RoundtripKind pairs with the "o" format of ProprieteDateTime, so the Kind (UTC or local)
        /// comes back along with the ticks.
        /// </summary>
        public static DateTime AsDateTime(string valeur) => DateTime.Parse(valeur, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

        /// <summary>
        /// Reads the int that ProprieteColor.GetValeurString writes: opaque red is written as
        /// -65536 and comes back with the same ARGB, but as an unnamed colour, so it is not ==
        /// Color.Red.
        /// </summary>
        public static Color AsColor(string valeur) => Color.FromArgb(int.Parse(valeur, CultureInfo.InvariantCulture));

        /// <summary>
        /// With isZeroSiInvalide, text that is not a time span gives TimeSpan.Zero instead of a FormatException.
        /// </summary>
        public static TimeSpan AsTimeSpan(bool isZeroSiInvalide, string valeur) =>
            isZeroSiInvalide && !TimeSpan.TryParse(valeur, CultureInfo.InvariantCulture, out _) ? TimeSpan.Zero : TimeSpan.Parse(valeur, CultureInfo.InvariantCulture);
    }

    public sealed class ProprieteBool(string cle, bool valeur) : ProprietePersistante<bool>(cle, valeur);

    public sealed class ProprieteInt(string cle, int valeur) : ProprietePersistante<int>(cle, valeur);

    public sealed class ProprieteDouble(string cle, double valeur) : ProprietePersistante<double>(cle, valeur);

    public sealed class ProprieteChar(string cle, char valeur) : ProprietePersistante<char>(cle, valeur);

    /// <summary>
    /// An enum kept as its int value.
    /// </summary>
    public sealed class ProprieteEnum(string cle, int valeur) : ProprietePersistante<int>(cle, valeur);

    /// <summary>
    /// With no override, the text is TimeSpan's invariant "c" form, for example 1.02:03:04 for one
    /// day, two hours, three minutes and four seconds, which AsTimeSpan parses back.
    /// </summary>
    public sealed class ProprieteTimeSpan(string cle, TimeSpan valeur) : ProprietePersistante<TimeSpan>(cle, valeur);

    public sealed class ProprieteDateTime(string cle, DateTime valeur) : ProprietePersistante<DateTime>(cle, valeur)
    {
        public override string GetValeurString() => Valeur.ToString("o", CultureInfo.InvariantCulture);
    }

    public sealed class ProprieteColor(string cle, Color valeur) : ProprietePersistante<Color>(cle, valeur)
    {
        public override string GetValeurString() => Valeur.ToArgb().ToString(CultureInfo.InvariantCulture);
    }

    public sealed class ProprieteGuid(string cle, Guid valeur) : ProprietePersistante<Guid>(cle, valeur)
    {
        /// <summary>
        /// Reads back the hyphenated form that the inherited GetValeurString writes; text that is
        /// not a Guid throws a FormatException.
        /// </summary>
        public static Guid AsGuid(string valeur) => Guid.Parse(valeur);
    }
}
