/*
 * A saved setting: an integer Id and the Text holding its value.
 */
namespace Appinventario.Models
{
    public class Parameter
    {
        public int Id { get; set; }
        public string Text { get; set; }
    }
}
