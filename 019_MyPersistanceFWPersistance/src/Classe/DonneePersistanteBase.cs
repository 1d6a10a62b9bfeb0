/*
 * Abstract base for every persistent item. It holds the key that groups and properties share, and
 * it offers conversions to XML text and to the compressed binary form. The KnownType list lets
 * data-contract serialization resolve each concrete subtype.
 */
using System.Diagnostics;

using MyPersistance.FW.Persistance.Interface;

using System.Runtime.Serialization;

using VallaRix.FW.Interface;

namespace MyPersistance.FW.Persistance.Classe
{
    [KnownType(typeof(GroupePersistantDico))]
    [KnownType(typeof(GroupePersistantList))]
    [KnownType(typeof(ProprieteString))]
    [KnownType(typeof(ProprieteInt))]
    [KnownType(typeof(ProprieteDouble))]
    [KnownType(typeof(ProprieteBool))]
    [KnownType(typeof(ProprieteDateTime))]
    [KnownType(typeof(ProprieteTimeSpan))]
    [KnownType(typeof(ProprieteColor))]
    [KnownType(typeof(ProprieteEnum))]
    [KnownType(typeof(ProprieteChar))]
    [KnownType(typeof(ProprieteGuid))]
    [DebuggerDisplay("Type = {GetType()}, Cle = {Cle}")]
    public abstract class DonneePersistanteBase : IMyKeyedItem<string>
    {
        /// <summary>
        /// Serialized under the name "Key". It starts as an empty string, so an item built with the
        /// parameterless constructor still has a non-null key.
        /// </summary>
        [DataMember(Name = "Key")]
        protected string _Cle = "";

        #region Constructeurs

        protected DonneePersistanteBase()
        {
        }

        protected DonneePersistanteBase(string cle) : this()
        {
            _Cle = cle;
        }

        #endregion

        #region Propriétés Abstraites

        public abstract bool IsProprieteAttribut { get; }

        public abstract DonneePersistanteBase Clone();

        #endregion

        #region Propriétés Publiques

        public string Cle => _Cle;

        /// <summary>
        /// Builds the full XML for this item and all its children each time it is read.
        /// </summary>
        public string DebugXMLTest => this.ToStringXML();

        #endregion

        #region Méthodes Publiques

        public string GetKey()
        {
            return Cle;
        }

        /// <summary>
        /// Encodes the item at once into the compressed binary form.
        /// </summary>
        public GroupePersistantBinaire ToGroupePersistantBinaire()
        {
            return new(this);
        }

        #endregion
    }
}
