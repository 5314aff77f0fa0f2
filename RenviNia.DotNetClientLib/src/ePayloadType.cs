/*
 * Lists payload kinds; only None has an explicit value, so each later member counts up by one.
 */
namespace RenviNia.DotNetClientLib
{
    public enum ePayloadType
    {
        PayloadType_None = 0,

        PayloadType_DisplayImage,

        PayloadType_MatchTemplate,

        PayloadType_EnrollTemplate,

        PayloadType_SwipeBuffer,

        PayloadType_CloneBlob,

        PayloadType_ApplicationPayload,

        PayloadType_UserInfo,

        PayloadType_SizeData,

        PayloadType_BackupData,

        PayloadType_UpdatedTemplate,

        PayloadType_UpdatedTemplateIndex,

        PayloadType_MigrTemplates,

        /// <summary>
        /// Because values are implicit, inserting a member shifts every later number; SpecialData
        /// is currently 13.
        /// </summary>
        PayloadType_SpecialData,
    }
}
