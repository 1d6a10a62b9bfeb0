/*
 * Rebuilds a tree of persistent data from the binary layout that ConvertisseurToBinaire writes.
 * Each record starts with an int tag that picks the reader. A group then holds a key, a child
 * count and that many records, read depth-first by calling back into CreerFromBinaire. A property
 * holds a key and a value; colour, date, time span and guid values are stored as strings and
 * parsed back by helper methods. A non-empty derniereCleACharger ends the read early once that key
 * has been loaded.
 */
using System.IO;

using VallaRix.FW.Classe;

using MyPersistance.FW.Persistance.Interface;

namespace MyPersistance.FW.Persistance.Classe
{
    public static class ConvertisseurFromBinaire
    {
        #region Méthodes Publiques

        /// <summary>
        /// Reads one tag and dispatches on it, so tags 0 to 11 must stay in step with the numbers
        /// written in ConvertisseurToBinaire. Any other tag throws InterneException after its four
        /// bytes have already been consumed.
        /// </summary>
        public static DonneePersistanteBase CreerFromBinaire(BinaryReader reader, string derniereCleACharger)
        {
            var type = reader.ReadInt32();
            switch (type)
            {
                case 0:
                    return CreerGroupePersistantDicoFromBinaire(reader, derniereCleACharger);
                case 1:
                    return CreerGroupePersistantListFromBinaire(reader, derniereCleACharger);
                case 2:
                    return CreerProprieteStringFromBinaire(reader);
                case 3:
                    return CreerProprieteBoolFromBinaire(reader);
                case 4:
                    return CreerProprieteEnumFromBinaire(reader);
                case 5:
                    return CreerProprieteCharFromBinaire(reader);
                case 6:
                    return CreerProprieteColorFromBinaire(reader);
                case 7:
                    return CreerProprieteDateTimeFromBinaire(reader);
                case 8:
                    return CreerProprieteDoubleFromBinaire(reader);
                case 9:
                    return CreerProprieteIntFromBinaire(reader);
                case 10:
                    return CreerProprieteTimeSpanFromBinaire(reader);
                case 11:
                    return CreerProprieteGuidFromBinaire(reader);
            }
            throw new InterneException("type de données inconnu " + type);
        }

        #endregion

        #region Méthodes Privées

        private static GroupePersistantDico CreerGroupePersistantDicoFromBinaire(BinaryReader reader, string derniereCleACharger)
        {
            // The key comes before the count, matching the write order after the tag: key, count,
            // then children.
            var groupe = new GroupePersistantDico(reader.ReadString());
            var count = reader.ReadInt32();
            // A count of zero gives an empty group and reads nothing more.
            for (var i = 0; i < count; i++)
            {
                var donnee = CreerFromBinaire(reader, derniereCleACharger);
                groupe.Add(donnee);
                // Reading stops right after the requested key, here or in a nested group, and the
                // remaining children are not consumed. Every group above then stops as well, so
                // nothing is read from the reader left mid-stream.
                if (!string.IsNullOrEmpty(derniereCleACharger) && IsCleChargee(donnee, derniereCleACharger))
                {
                    break;
                }
            }
            return groupe;
        }

        private static GroupePersistantList CreerGroupePersistantListFromBinaire(BinaryReader reader, string derniereCleACharger)
        {
            // Key and count are read before the list is built, so the count can be passed to its
            // constructor; the loop may still add fewer items when it stops early.
            var cle = reader.ReadString();
            var count = reader.ReadInt32();
            // Like the keyed group, a list stops once the requested key has been read in an item.
            var groupe = new GroupePersistantList(cle, count);
            for (var i = 0; i < count; i++)
            {
                var donnee = CreerFromBinaire(reader, derniereCleACharger);
                groupe.Add(donnee);
                if (!string.IsNullOrEmpty(derniereCleACharger) && IsCleChargee(donnee, derniereCleACharger))
                {
                    break;
                }
            }
            return groupe;
        }

        /// <summary>
        /// True when the item, or an item in it, has the requested key.
        /// </summary>
        private static bool IsCleChargee(DonneePersistanteBase donnee, string derniereCleACharger)
        {
            // Keys are compared with ordinal, case-sensitive equality, and nested groups are
            // searched depth-first. Example: the requested key "b" lies inside group "g" of the
            // root. Reading "g" stops after "b", IsCleChargee then finds "b" inside "g", and the
            // root stops before its next child.
            return donnee.Cle == derniereCleACharger || donnee is IGroupePersistance groupe && groupe.Any(d => IsCleChargee(d, derniereCleACharger));
        }

        private static ProprieteString CreerProprieteStringFromBinaire(BinaryReader reader)
        {
            var cle = reader.ReadString();
            var valeur = reader.ReadString();
            return new ProprieteString(cle, valeur);
        }

        private static ProprieteBool CreerProprieteBoolFromBinaire(BinaryReader reader)
        {
            var cle = reader.ReadString();
            var valeur = reader.ReadBoolean();
            return new ProprieteBool(cle, valeur);
        }

        private static ProprieteEnum CreerProprieteEnumFromBinaire(BinaryReader reader)
        {
            var cle = reader.ReadString();
            // An enum is stored only as its int value, so the reader gets the number back and not
            // the enum type.
            var valeur = reader.ReadInt32();
            return new ProprieteEnum(cle, valeur);
        }

        private static DonneePersistanteBase CreerProprieteIntFromBinaire(BinaryReader reader)
        {
            var cle = reader.ReadString();
            var valeur = reader.ReadInt32();
            return new ProprieteInt(cle, valeur);
        }

        private static DonneePersistanteBase CreerProprieteDoubleFromBinaire(BinaryReader reader)
        {
            var cle = reader.ReadString();
            var valeur = reader.ReadDouble();
            return new ProprieteDouble(cle, valeur);
        }

        private static DonneePersistanteBase CreerProprieteDateTimeFromBinaire(BinaryReader reader)
        {
            var cle = reader.ReadString();
            // Dates are stored as the text from GetValeurString and parsed by
            // ProprieteString.AsDateTime, so both sides must agree on that text format.
            var valeur = ProprieteString.AsDateTime(reader.ReadString());
            return new ProprieteDateTime(cle, valeur);
        }

        private static DonneePersistanteBase CreerProprieteColorFromBinaire(BinaryReader reader)
        {
            var cle = reader.ReadString();
            var valeur = reader.ReadString();
            // Colours also round-trip through text, converted back by ProprieteString.AsColor.
            return new ProprieteColor(cle, ProprieteString.AsColor(valeur));
        }

        private static DonneePersistanteBase CreerProprieteCharFromBinaire(BinaryReader reader)
        {
            var cle = reader.ReadString();
            // ReadChar decodes one character with the reader's encoding, which must match the
            // encoding of the writer.
            var valeur = reader.ReadChar();
            return new ProprieteChar(cle, valeur);
        }

        private static DonneePersistanteBase CreerProprieteTimeSpanFromBinaire(BinaryReader reader)
        {
            var cle = reader.ReadString();
            var valeur = reader.ReadString();
            // Time spans are parsed back from text; the first argument to AsTimeSpan is fixed at
            // false here.
            return new ProprieteTimeSpan(cle, ProprieteString.AsTimeSpan(false, valeur));
        }

        private static DonneePersistanteBase CreerProprieteGuidFromBinaire(BinaryReader reader)
        {
            var cle = reader.ReadString();
            // Guids are read as text and converted with ProprieteGuid.AsGuid, not with the
            // ProprieteString helpers used for the other text values.
            var valeur = ProprieteGuid.AsGuid(reader.ReadString());
            return new ProprieteGuid(cle, valeur);
        }

        #endregion
    }
}
