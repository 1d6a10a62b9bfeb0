/*
 * Renders persistent data as XML. A group becomes an element named by its key, and each property
 * becomes a child element holding its value text. In a keyed group, properties flagged
 * IsProprieteAttribut become attributes instead; a list writes every child as an element.
 */
using System.Linq;

using VallaRix.FW.Classe;

using MyPersistance.FW.Persistance.Interface;

using System.Xml.Linq;

namespace MyPersistance.FW.Persistance.Classe
{
    public static class ConvertisseurToXML
    {
        #region Méthodes Publiques

        public static string ToStringXML(this DonneePersistanteBase donnee)
        {
            return ToXML(donnee).ToString();
        }

        public static XElement ToXML(this DonneePersistanteBase donnee)
        {
            return donnee switch
            {
                IGroupePersistance groupe => ToXML(groupe),
                ProprietePersistanteBase propriete => ToXML(propriete),
                _ => throw new InterneException("type de données inconnu " + donnee.GetType())
            };
        }

        private static XElement ToXML(this IGroupePersistance groupe)
        {
            var element = new XElement(groupe.Cle);
            var isGereAttribut = groupe is GroupePersistantDico;
            if (isGereAttribut)
            {
                foreach (var donneePersistanteBase in groupe.Where(d => d.IsProprieteAttribut).OfType<ProprietePersistanteBase>())
                {
                    element.SetAttributeValue(donneePersistanteBase.Cle, donneePersistanteBase.GetValeurString());
                }
            }
            // In a list every item becomes a child element, and in a keyed group every unflagged
            // item does, in enumeration order.
            foreach (var donneePersistanteBase in groupe.Where(d => !isGereAttribut || !d.IsProprieteAttribut))
            {
                element.Add(donneePersistanteBase.ToXML());
            }
            return element;
        }

        private static XElement ToXML(this ProprietePersistanteBase propriete)
        {
            // Keys are used as XML names, so a key that is not a valid XML name makes the XElement
            // constructor throw.
            return new XElement(propriete.Cle) { Value = propriete.GetValeurString() };
        }

        #endregion
    }
}
