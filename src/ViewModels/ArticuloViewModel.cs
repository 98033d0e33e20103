/*
 * Adds no members; everything it has comes from BaseViewModel.
 */
namespace Appinventario.ViewModels
{
    public class ArticuloViewModel : BaseViewModel
    {
    }
}
