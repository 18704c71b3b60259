/*
 * Substitution keys for strings; Remarks is the only one.
 */
namespace TellaDor.Services
{
    public enum StringSubstitutionKeys
    {
        Remarks
    }
}
