/*
 * Enumerates six item use modes; IScriptGenerator.GenerateAsync and
 * ISendToMaxService.DropItemAsync both take one as a parameter.
 */
namespace Library.Logic.ScriptGenerators.Enums
{
    public enum ItemUseType
    {
        DragAndDrop,

        SendTo3dsMax,

        EnvironmentMap,

        ToSelectedObjects,

        ToSlateMaterialEditor,

        ToCompactMaterialEditor
    }
}
