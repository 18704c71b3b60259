/*
 * Scene service that counts infractions by category and by id, notifies subscribers of each one,
 * and stores a flag for showing infractions.
 */
using System;

namespace TellaDor.Services.Infraction
{
    public interface IInfractionService : ISceneService
    {
        int Count(Category category);

        int Count(InfractionId id);

        void SubscribeAnyInfraction(Action<InfractionEventData> callback);

        void UnSubscribeAnyInfraction(Action<InfractionEventData> callback);

        void SetDisplayInfractions(bool display);

        bool GetDisplayInfractions();
    }
}
