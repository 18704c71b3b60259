/*
 * Implements IProductService with no members of its own.
 */
namespace TellaDor.Services.ProductService
{
    public class ProductService : IProductService
    {
    }
}
