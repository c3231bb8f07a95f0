/*
 * Three enumerations whose members take implicit values from zero upward, so reordering members
 * changes their underlying integers.
 */
namespace EvviRex.ObjectRenderer
{
    public enum ViewMode
    {
        /// <summary>
        /// FreeRotate is value zero, the default of an unset ViewMode field.
        /// </summary>
        FreeRotate,
        Left,
        Right,
        Front,
        Back,
        Top,
        Bottom,
    }

    public enum RenderNodes
    {
        NonAlpha,
        Alpha,
        Shadow
    }

    public enum RenderMode
    {
        Wireframe,
        Colored,
        Textured,
        Textured_Night,
        Normal_Inspect,
        TexMap_Inspect
    }
}
