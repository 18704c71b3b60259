namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// Tells whether a pallet of the exercise stands inside one of its triggers.
    /// </summary>
    public interface IIsInsideTriggerHelper
    {
        bool IsInsideTrigger(string triggerName, string palletName);
    }
}
