/*
 * Forwards string, int, bool, double and char writes to a wrapped BinaryWriter, so the binary
 * converter can emit only those five value kinds through it.
 */
using System.IO;

namespace MyPersistance.FW.Persistance.Classe
{
    public sealed class BinaryWriterLog
    {
        #region Champs

        /// <summary>
        /// Held but never disposed here: whoever created the BinaryWriter keeps ownership and must
        /// flush or close it.
        /// </summary>
        private readonly BinaryWriter _Writer;

        #endregion

        #region Constructeurs

        public BinaryWriterLog(BinaryWriter writer)
        {
            _Writer = writer;
        }

        #endregion

        #region Méthodes Publiques

        public void Write(string value)
        {
            _Writer.Write(value);
        }

        public void Write(int value)
        {
            _Writer.Write(value);
        }

        public void Write(bool value)
        {
            _Writer.Write(value);
        }

        public void Write(double value)
        {
            _Writer.Write(value);
        }

        public void Write(char value)
        {
            _Writer.Write(value);
        }

        #endregion
    }
}
