namespace Library.Domain.Models
{
    /// <summary>
    /// Геометрическая форма объекта.
    /// None = не определена.
    /// </summary>
    public enum ItemForm
    {
        /// <summary>
        /// Zero is the default value, so an unset form reads as None.
        /// </summary>
        None = 0,
        Circle = 1,
        Oval = 2,
        Square = 3,
        Rectangle = 4,
        Triangle = 5,
        Rhombus = 6,
        Polygon = 7,
        Star = 8,
        Angular = 9,
        Shapeless = 10,
    }
}
