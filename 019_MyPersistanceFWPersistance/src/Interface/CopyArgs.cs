/*
 * Immutable set of three copy flags; the defaults are identifier on, fields on and empty off.
 */
namespace MyPersistance.FW.Persistance.Interface
{
    public readonly struct CopyArgs
    {
        public CopyArgs(bool isAvecIdentifiant = true, bool isAvecChamp = true, bool isVide = false)
        {
            IsAvecIdentifiant = isAvecIdentifiant;
            IsAvecChamp = isAvecChamp;
            IsVide = isVide;
        }

        static CopyArgs()
        {
            // default(CopyArgs), or new CopyArgs() with no arguments, gives all three flags false,
            // not these values.
            Defaut = new CopyArgs(true, true, false);
        }

        public bool IsAvecIdentifiant { get; }

        public bool IsAvecChamp { get; }

        public bool IsVide { get; }

        public static CopyArgs Defaut { get; }
    }
}
