/*
 * An Entry subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace Appinventario.Controls
{
    public class RoundedEntry : Entry
    {
    }
}
