/*
 * When a material is shown: always, or only while Control is held.
 */
namespace Library.Logic.Enums
{
    public enum ShowMaterialType
    {
        Always = 1,

        OnControlPressed = 2,
    }
}
