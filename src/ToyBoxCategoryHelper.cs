/// <summary>
/// Returns true for the five listed categories. Every other value, including values added to the
/// enum later, falls to default and returns false.
/// </summary>
public static class ToyBoxCategoryHelper
{
    public static bool IsMultiActivationCategory(ToyBoxCategory toyBoxCategory)
    {
        switch (toyBoxCategory)
        {
            case ToyBoxCategory.Goodies:
            case ToyBoxCategory.Consumables:
            case ToyBoxCategory.Upgradeables:
            case ToyBoxCategory.InAppPurchase:
            case ToyBoxCategory.ConsumableStorageFillers:
                return true;

            default:
                return false;
        }
    }
}
