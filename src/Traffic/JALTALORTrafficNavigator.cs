/// <summary>
/// Route of a pooled traffic car; a reused car starts with no reservations and calculations on.
/// </summary>
public class JALTALORTrafficNavigator : TSNavigation
{
    public void Initialize()
    {
        reservedPoints.Clear();
        EnableCalculations(true);
    }
}
