/*
 * File kinds the text readers handle; NONE marks every other extension.
 */
namespace BusinessLayers.Enums
{
    public enum ExtensionEnum
    {
        TXT,

        PDF,

        DOCX,

        NONE
    }
}
