/// <summary>
/// A component that checks its own set-up.
/// </summary>
public interface IValidation
{
    ValidationInfo Validate();
}
