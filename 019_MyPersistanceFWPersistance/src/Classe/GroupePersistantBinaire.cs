/*
 * Holds a persistent tree as one string: the ToBinaire layout, deflate-compressed, then
 * Base64-encoded. Building the struct from data encodes it at once. The To methods decompress and
 * rebuild the whole tree on every call, with no stop key.
 */
using System.IO;

using MyPersistance.FW.Persistance.Helper;

namespace MyPersistance.FW.Persistance.Classe
{
    public readonly struct GroupePersistantBinaire
    {
        private readonly string _Message;

        /// <summary>
        /// The default struct value, whose message is null; IsEmpty treats null and an empty string
        /// alike.
        /// </summary>
        public static readonly GroupePersistantBinaire Empty = new GroupePersistantBinaire();

        public GroupePersistantBinaire(DonneePersistanteBase gp)
        {
            // A null item gives an empty message instead of throwing.
            if (gp == null)
            {
                _Message = string.Empty;
                return;
            }

            using (var memoryStream = new MemoryStream())
            {
                using (var writer = new BinaryWriter(memoryStream))
                {
                    gp.ToBinaire(writer);
                    // Rewinding does not change the result, because Compresser copies the whole
                    // buffer whatever the position.
                    memoryStream.Position = 0;
                    _Message = CompressionHelper.Compresser(memoryStream);
                }
            }
        }

        public GroupePersistantBinaire(string message)
        {
            _Message = message;
        }

        public string GetMessagePourProto()
        {
            return _Message;
        }

        public static GroupePersistantBinaire GetGroupePersistantBinairePourProto(string message)
        {
            return new GroupePersistantBinaire(message);
        }

        public GroupePersistantDico ToGroupePersistantDico()
        {
            // The cast throws InvalidCastException when the stored root is a list;
            // ToGroupePersistantList throws in the opposite case.
            return (GroupePersistantDico)ToDonneePersistanteBase();
        }

        public GroupePersistantList ToGroupePersistantList()
        {
            return (GroupePersistantList)ToDonneePersistanteBase();
        }

        private DonneePersistanteBase ToDonneePersistanteBase()
        {
            using (var memoryStream = CompressionHelper.DecompresserToStream(_Message))
            {
                using (var reader = new BinaryReader(memoryStream))
                {
                    return ConvertisseurFromBinaire.CreerFromBinaire(reader, string.Empty);
                }
            }
        }

        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(_Message);
        }

        public string GetMessage()
        {
            return _Message;
        }
    }
}
