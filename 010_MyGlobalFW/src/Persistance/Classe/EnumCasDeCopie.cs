/*
 * Copy cases, separating single values from lists and base types from objects.
 */
namespace MyGlobal.FW.Persistance.Classe;

public enum EnumCasDeCopie
{
    TypeDeBase,
    ListeDeTypeDeBase,
    ListeDObjet,
    TypeDObjet
}
