/*
 * Writes a tree of persistent data to a BinaryWriter in the tagged layout that
 * ConvertisseurFromBinaire reads back. The public entry point wraps the writer in BinaryWriterLog,
 * and the private dispatcher picks a writer for each type by pattern matching. A group writes its
 * header, then recurses into each child in enumeration order. Each record is an int tag and the
 * key, followed by either a child count and the children or a single value.
 */
using System.IO;

using VallaRix.FW.Classe;

using MyPersistance.FW.Persistance.Interface;

namespace MyPersistance.FW.Persistance.Classe
{
    public static class ConvertisseurToBinaire
    {
        #region Méthodes Publiques

        /// <summary>
        /// The caller keeps ownership of writer and must flush or dispose it.
        /// </summary>
        public static void ToBinaire(this DonneePersistanteBase donnee, BinaryWriter writer)
        {
            ToBinaire(donnee, new BinaryWriterLog(writer));
        }

        #endregion

        #region Méthodes Privées

        private static void ToBinaire(this DonneePersistanteBase donnee, BinaryWriterLog writer)
        {
            // Groups are matched first, through the interface, so every group type takes the group
            // path. An unknown data type throws InterneException before anything is written for
            // it.
            switch (donnee)
            {
                case IGroupePersistance groupe:
                    ToBinaire(groupe, writer);
                    break;
                case ProprieteString p:
                    ToBinaire(p, writer);
                    break;
                case ProprieteBool p:
                    ToBinaire(p, writer);
                    break;
                case ProprieteInt p:
                    ToBinaire(p, writer);
                    break;
                case ProprieteEnum p:
                    ToBinaire(p, writer);
                    break;
                case ProprieteDouble p:
                    ToBinaire(p, writer);
                    break;
                case ProprieteDateTime p:
                    ToBinaire(p, writer);
                    break;
                case ProprieteTimeSpan p:
                    ToBinaire(p, writer);
                    break;
                case ProprieteColor p:
                    ToBinaire(p, writer);
                    break;
                case ProprieteChar p:
                    ToBinaire(p, writer);
                    break;
                case ProprieteGuid p:
                    ToBinaire(p, writer);
                    break;
                default:
                    throw new InterneException("type de données inconnu " + donnee.GetType());
            }
        }

        private static void ToBinaire(this IGroupePersistance groupe, BinaryWriterLog writer)
        {
            // Tag 0 marks a keyed group and 1 marks any other group type; the reader rebuilds tag
            // 1 as a list.
            if (groupe is GroupePersistantDico)
            {
                writer.Write(0);
            }
            else
            {
                writer.Write(1);
            }
            writer.Write(groupe.Cle);
            // This count must equal the number of children enumerated next, because the reader
            // loops exactly that many times.
            writer.Write(groupe.Count);
            foreach (var donnee in groupe)
            {
                ToBinaire(donnee, writer);
            }
        }

        private static void ToBinaire(ProprieteString propriete, BinaryWriterLog writer)
        {
            writer.Write(2);
            writer.Write(propriete.Cle);
            writer.Write(propriete.Valeur);
        }

        private static void ToBinaire(ProprieteBool propriete, BinaryWriterLog writer)
        {
            writer.Write(3);
            writer.Write(propriete.Cle);
            writer.Write(propriete.Valeur);
        }

        private static void ToBinaire(ProprieteEnum propriete, BinaryWriterLog writer)
        {
            writer.Write(4);
            writer.Write(propriete.Cle);
            // The enum goes out under tag 4 as its stored number, so its type is not recorded.
            writer.Write(propriete.Valeur);
        }

        private static void ToBinaire(ProprieteChar propriete, BinaryWriterLog writer)
        {
            writer.Write(5);
            writer.Write(propriete.Cle);
            writer.Write(propriete.Valeur);
        }

        private static void ToBinaire(ProprieteColor propriete, BinaryWriterLog writer)
        {
            writer.Write(6);
            writer.Write(propriete.Cle);
            // Colour, date, time span and guid values are written as their GetValeurString text,
            // which the reader parses back.
            writer.Write(propriete.GetValeurString());
        }

        private static void ToBinaire(ProprieteDateTime propriete, BinaryWriterLog writer)
        {
            writer.Write(7);
            writer.Write(propriete.Cle);
            writer.Write(propriete.GetValeurString());
        }

        private static void ToBinaire(ProprieteDouble propriete, BinaryWriterLog writer)
        {
            writer.Write(8);
            writer.Write(propriete.Cle);
            writer.Write(propriete.Valeur);
        }

        private static void ToBinaire(ProprieteInt propriete, BinaryWriterLog writer)
        {
            // Example: a ProprieteInt with key "n" and value 5 writes tag 9 as four bytes, then
            // "n" as a one-byte length plus one byte, then 5 as four bytes. That is ten bytes in
            // all, using the default UTF-8 encoding.
            writer.Write(9);
            writer.Write(propriete.Cle);
            writer.Write(propriete.Valeur);
        }

        private static void ToBinaire(ProprieteTimeSpan propriete, BinaryWriterLog writer)
        {
            writer.Write(10);
            writer.Write(propriete.Cle);
            writer.Write(propriete.GetValeurString());
        }

        private static void ToBinaire(ProprieteGuid propriete, BinaryWriterLog writer)
        {
            writer.Write(11);
            writer.Write(propriete.Cle);
            writer.Write(propriete.GetValeurString());
        }

        #endregion
    }
}
