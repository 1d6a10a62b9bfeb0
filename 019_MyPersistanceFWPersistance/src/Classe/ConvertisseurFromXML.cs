/*
 * Turns an XML document into persistent groups and properties, either as a new root keyed group or
 * by filling a group the caller supplies. Attributes become string properties of their element's
 * group. Recursif walks the child elements depth-first and makes each one a keyed group, a list or
 * a string property, depending on its shape. Every value read here comes back as ProprieteString,
 * whatever type was written. When derniereCleACharger is given, each step returns false once that
 * key is loaded, and every caller up the recursion stops in turn.
 */
using System;
using System.IO;
using System.Linq;

using MyPersistance.FW.Persistance.Interface;

using System.Xml;

using System.Xml.Linq;

namespace MyPersistance.FW.Persistance.Classe
{
    public static class ConvertisseurFromXML
    {
        #region Méthodes Privées

        /// <summary>
        /// Adds one ProprieteString per attribute in document order. It returns false right after
        /// the attribute whose name equals derniereCleACharger, ignoring case; a null key never
        /// matches, so all attributes load.
        /// </summary>
        private static bool TraiterAttributs(IGroupePersistance groupe, XElement element, string derniereCleACharger = null)
        {
            foreach (var attribute in element.Attributes())
            {
                var cle = attribute.Name.ToString();
                groupe.Add(new ProprieteString(cle, attribute.Value));
                if (cle.Equals(derniereCleACharger, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Méthodes Publiques

        /// <summary>
        /// An empty stream gives false without parsing. Otherwise the whole document is loaded and
        /// every element at any depth is compared by name. Reading Length needs a seekable stream.
        /// </summary>
        public static bool IsContainsKey(Stream fichierconfiguration, string keyToFind)
        {
            return fichierconfiguration.Length != 0 && XDocument.Load(fichierconfiguration)
                .Descendants()
                .Any(d => d.Name == keyToFind);
        }

        /// <summary>
        /// An element with children becomes a keyed group when all child names differ:
        /// &lt;a&gt;&lt;b/&gt;&lt;c/&gt;&lt;/a&gt; has 2 children and 2 names. With a repeated
        /// name, as in &lt;a&gt;&lt;b/&gt;&lt;b/&gt;&lt;/a&gt; (2 children, 1 name), it becomes a
        /// list. A leaf element becomes a string property unless it has attributes.
        /// </summary>
        private static bool Recursif(IGroupePersistance groupe, XElement element, string derniereCleACharger, bool autoriseCleIdentique)
        {
            foreach (var childElement in element.Elements())
            {
                if (childElement.HasElements)
                {
                    if (childElement.Elements().Count() == childElement.Elements().Select(e => e.Name.ToString()).Distinct().Count())
                    {
                        var nomChildElement = childElement.Name.ToString();
                        // Renaming applies only under a keyed parent. If the parent already holds
                        // "x", the child is tried as "x0", then "x1", and so on until a name is
                        // free.
                        if (autoriseCleIdentique)
                        {
                            var parentGroupePersistantDico = groupe as GroupePersistantDico;
                            var nomChildElement1 = nomChildElement;
                            var i = 0;
                            while (parentGroupePersistantDico != null && parentGroupePersistantDico.Contains(nomChildElement1))
                            {
                                nomChildElement1 = nomChildElement + "" + i++;
                            }
                            nomChildElement = nomChildElement1;
                        }
                        var childGroupePersistantDico = new GroupePersistantDico(nomChildElement);
                        groupe.Add(childGroupePersistantDico);
                        // Attributes load before child elements, so a stop key on an attribute
                        // ends the walk before any child of that element is read.
                        if (!TraiterAttributs(childGroupePersistantDico, childElement, derniereCleACharger))
                        {
                            return false;
                        }
                        if (!Recursif(childGroupePersistantDico, childElement, derniereCleACharger, autoriseCleIdentique))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (!childElement.HasAttributes)
                        {
                            var childGroupePersistantList = new GroupePersistantList(childElement.Name.ToString());
                            groupe.Add(childGroupePersistantList);
                            if (!Recursif(childGroupePersistantList, childElement, derniereCleACharger, autoriseCleIdentique))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // An element with attributes and repeated child names becomes a keyed
                            // group holding its attributes, plus a nested list of the same name
                            // for the children.
                            var childGroupePersistantDico = new GroupePersistantDico(childElement.Name.ToString());
                            groupe.Add(childGroupePersistantDico);
                            if (!TraiterAttributs(childGroupePersistantDico, childElement, derniereCleACharger))
                            {
                                return false;
                            }
                            var childGroupePersistantList = new GroupePersistantList(childElement.Name.ToString());
                            childGroupePersistantDico.Add(childGroupePersistantList);
                            if (!Recursif(childGroupePersistantList, childElement, derniereCleACharger, autoriseCleIdentique))
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    if (childElement.HasAttributes)
                    {
                        var childGroupePersistantDico = new GroupePersistantDico(childElement.Name.ToString());
                        groupe.Add(childGroupePersistantDico);
                        if (!TraiterAttributs(childGroupePersistantDico, childElement, derniereCleACharger))
                        {
                            return false;
                        }
                        // An attributed leaf keeps its text as a property named after the element,
                        // inside the element's own group; empty text adds nothing.
                        if (!string.IsNullOrEmpty(childElement.Value))
                        {
                            childGroupePersistantDico.Add(new ProprieteString(childElement.Name.ToString(), childElement.Value));
                        }
                    }
                    else
                    {
                        groupe.Add(new ProprieteString(childElement.Name.ToString(), childElement.Value));
                    }
                }
                // Checked only after the element has been fully loaded. The name must match
                // exactly, including case, unlike the attribute check.
                if (childElement.Name == derniereCleACharger)
                {
                    return false;
                }
            }

            return true;
        }

        public static void RemplirFromXML(this IGroupePersistance groupe, string xmlData, string derniereCleACharger = null)
        {
            using (var stream = GenerateStreamFromString(xmlData))
            {
                RemplirFromXML(groupe, stream, derniereCleACharger);
            }
        }

        private static Stream GenerateStreamFromString(string s)
        {
            // The StreamWriter is flushed but not disposed, because disposing it would close the
            // MemoryStream. The position is reset so that XDocument.Load reads from the first
            // byte.
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Returns null for a zero-length stream or a document with no root. Otherwise the root's
        /// local name, without its namespace, becomes the new group's key.
        /// </summary>
        public static GroupePersistantDico GroupeFromXML(Stream reader, string derniereCleACharger, bool autoriseCleIdentique)
        {
            if (reader.Length == 0)
            {
                return null;
            }
            var loadDocument = XDocument.Load(reader);
            if (loadDocument.Root is null)
            {
                return null;
            }
            var groupePersistantDico = new GroupePersistantDico(loadDocument.Root.Name.LocalName);
            // When the stop key is a root attribute, the children are skipped and the partial
            // group is returned.
            if (TraiterAttributs(groupePersistantDico, loadDocument.Root, derniereCleACharger))
            {
                Recursif(groupePersistantDico, loadDocument.Root, derniereCleACharger, autoriseCleIdentique);
            }
            return groupePersistantDico;
        }

        public static GroupePersistantDico GroupeFromXML(XmlReader reader, string derniereCleACharger, bool autoriseCleIdentique)
        {
            // MoveToContent returns None when the reader has no content; that case gives null,
            // like an empty stream.
            if (reader.MoveToContent() == XmlNodeType.None)
            {
                return null;
            }
            var loadDocument = XDocument.Load(reader);
            if (loadDocument.Root is null)
            {
                return null;
            }
            var groupePersistantDico = new GroupePersistantDico(loadDocument.Root.Name.LocalName);
            if (TraiterAttributs(groupePersistantDico, loadDocument.Root, derniereCleACharger))
            {
                Recursif(groupePersistantDico, loadDocument.Root, derniereCleACharger, autoriseCleIdentique);
            }
            return groupePersistantDico;
        }

        /// <summary>
        /// Fills the given group with the root's attributes and children; the root element's own
        /// name is not added. Duplicate names are never renamed here, because autoriseCleIdentique
        /// is passed as false.
        /// </summary>
        public static void RemplirFromXML(this IGroupePersistance groupe, Stream fichierconfiguration, string derniereCleACharger = null)
        {
            if (fichierconfiguration.Length == 0)
            {
                return;
            }

            var loadDocument = XDocument.Load(fichierconfiguration);
            if (loadDocument.Root is null)
            {
                return;
            }

            if (TraiterAttributs(groupe, loadDocument.Root, derniereCleACharger))
            {
                Recursif(groupe, loadDocument.Root, derniereCleACharger, false);
            }
        }

        /// <summary>
        /// Works like the stream overload, but checks for content with MoveToContent instead of the
        /// stream length.
        /// </summary>
        public static void RemplirFromXML(this IGroupePersistance groupe, XmlReader reader, string derniereCleACharger)
        {
            if (reader.MoveToContent() == XmlNodeType.None)
            {
                return;
            }

            var loadDocument = XDocument.Load(reader);
            if (loadDocument.Root is null)
            {
                return;
            }

            if (TraiterAttributs(groupe, loadDocument.Root, derniereCleACharger))
            {
                Recursif(groupe, loadDocument.Root, derniereCleACharger, false);
            }
        }

        #endregion
    }
}
