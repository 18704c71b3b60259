/*
 * Creates a GameObject instance of the entity named by a string.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public interface IAbstractEntityFactory
    {
        GameObject CreateInstance(string entityName);
    }
}
